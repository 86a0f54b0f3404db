/*
 * Maps one <Link> XML element to a set of nullable fields and back. Load resets every field, then
 * reads child elements by name. It parses integers with StringParsing.TryParseHexDecValue and
 * reports bad values or wrong element counts into the shared ConversionMessages, stopping at the
 * first check that leaves result failed. Each value keeps a nullable backing field, so the
 * matching Specified property can tell a missing element from a real zero. Write first reports
 * every missing required setting, then emits required elements unconditionally and optional ones
 * only when specified.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// Leaf node of the converter tree, owned by a Links list that creates one per &lt;Link&gt;
    /// child.
    /// </summary>
    public class Link : SerializationElement
    {
        public const string XML_NAME = @"Link";

        private const string XML_ELEMENT_NAME_ALIAS = "Alias";
        private const string XML_ELEMENT_NAME_KINDOFLINK = "KindOfLink";
        private const string XML_ELEMENT_NAME_KINDOFLINKID = "KindOfLinkId";
        private const string XML_ELEMENT_NAME_DIRECTION = "Direction";
        private const string XML_ELEMENT_NAME_OWNERID = "OwnerId";
        private const string XML_ELEMENT_NAME_OWNERVARID = "OwnerVarId";
        private const string XML_ELEMENT_NAME_PARENTID = "ParentId";
        private const string XML_ELEMENT_NAME_VARID = "VarId";
        private const string XML_ELEMENT_NAME_SLOTID = "SlotId";
        private const string XML_ELEMENT_NAME_CHANNEL = "Channel";
        private const string XML_ELEMENT_NAME_TREEITEMID = "TreeItemId";
        private const string XML_ELEMENT_NAME_STANDARDVARNAME = "StandardVarName";

        /// <summary>
        /// Nullable backing fields: null means the element was absent on load or never set. The
        /// public getters turn null into 0 or into the enum default.
        /// </summary>
        private KindOfLink? mKindOfLink;
        private int? mOwnerId;
        private int? mOwnerVarId;
        private int? mParentId;
        private int? mVarId;
        private int? mSlotId;
        private int? mChannel;
        private int? mTreeItemId;

        public Links Links
        {
            // Returns null if the parent is not a Links, because of the as cast.
            get { return Parent as Links; }
        }

        public bool AliasSpecified
        {
            // Whitespace-only text counts as unspecified, so an Alias of "  " fails the Write
            // check just like null.
            get { return !String.IsNullOrWhiteSpace(Alias); }
        }

        public string Alias { get; internal set; }

        public bool KindOfLinkSpecified
        {
            get { return mKindOfLink.HasValue; }
        }

        public KindOfLink KindOfLink
        {
            // Reading KindOfLink on an unset link yields the enum's zero value; use
            // KindOfLinkSpecified to tell that apart from a loaded value.
            get { return mKindOfLink ?? default(KindOfLink); }
            internal set { mKindOfLink = value; }
        }

        public bool DirectionSpecified
        {
            get { return !String.IsNullOrWhiteSpace(Direction); }
        }

        public string Direction { get; internal set; }

        public bool OwnerIdSpecified
        {
            get { return mOwnerId.HasValue; }
        }

        public int OwnerId
        {
            // Example: with no OwnerId element loaded, OwnerId returns 0 and OwnerIdSpecified is
            // false. After the setter stores 0, the getter still returns 0 but OwnerIdSpecified
            // becomes true.
            get { return mOwnerId ?? 0; }
            internal set { mOwnerId = value; }
        }

        public bool OwnerVarIdSpecified
        {
            get { return mOwnerVarId.HasValue; }
        }

        public int OwnerVarId
        {
            get { return mOwnerVarId ?? 0; }
            internal set { mOwnerVarId = value; }
        }

        public bool ParentIdSpecified
        {
            get { return mParentId.HasValue; }
        }

        public int ParentId
        {
            get { return mParentId ?? 0; }
            internal set { mParentId = value; }
        }

        public bool VarIdSpecified
        {
            get { return mVarId.HasValue; }
        }

        public int VarId
        {
            get { return mVarId ?? 0; }
            internal set { mVarId = value; }
        }

        public bool SlotIdSpecified
        {
            get { return mSlotId.HasValue; }
        }

        public int SlotId
        {
            get { return mSlotId ?? 0; }
            internal set { mSlotId = value; }
        }

        public bool ChannelSpecified
        {
            get { return mChannel.HasValue; }
        }

        public int Channel
        {
            get { return mChannel ?? 0; }
            internal set { mChannel = value; }
        }

        public bool TreeItemIdSpecified
        {
            get { return mTreeItemId.HasValue; }
        }

        public int TreeItemId
        {
            get { return mTreeItemId ?? 0; }
            internal set { mTreeItemId = value; }
        }

        public bool StandardVarNameSpecified
        {
            get { return !String.IsNullOrWhiteSpace(StandardVarName); }
        }

        public string StandardVarName { get; internal set; }

        /// <summary>
        /// Position, LinkedTo, SysManPath, AliasDeviceIO and Group are neither read by Load nor
        /// written by Write. They hold only what callers set through the internal setters.
        /// </summary>
        public string Position { get; internal set; }

        public string LinkedTo { get; internal set; }

        public string SysManPath { get; internal set; }

        public IAliasDeviceIO AliasDeviceIO { get; internal set; }

        public Group Group { get; internal set; }

        public override IEnumerable<SerializationElement> Children
        {
            // Returns a new empty list on each call, because a Link has no child serialization
            // elements.
            get { return new List<SerializationElement>(); }
        }

        public Link(Links parent) : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets to the unloaded state so a second Load on the same instance keeps nothing from
        /// the first. Position and StandardVarName become empty strings, not null, and an empty
        /// StandardVarName still counts as unspecified.
        /// </summary>
        private void Initialize()
        {
            this.Alias = null;
            this.mKindOfLink = null;
            this.mOwnerId = null;
            this.mOwnerVarId = null;
            this.mParentId = null;
            this.mVarId = null;
            this.mSlotId = null;
            this.mChannel = null;
            this.mTreeItemId = null;
            this.Position = String.Empty;
            this.StandardVarName = String.Empty;
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // The reset happens before the node is validated, so even a failed load leaves no
            // stale values.
            this.Initialize();

            // Relies on the reported message setting result.Failed, so the return below runs
            // before LoadChildNodes would dereference a null node.
            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            if (result.Failed)
                return;

            this.LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        /// <summary>
        /// Reads each known child by name in a fixed order; SelectNodes with a bare name matches
        /// direct child elements only. For each element the first match is taken and trimmed, then
        /// CheckElementCount validates how many were found. The method returns as soon as result is
        /// failed, so no later element is read after an earlier error.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList subNodes;

            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_ALIAS);
            if (subNodes.Count > 0)
            {
                // The value is stored before the count check, so with two Alias elements the first
                // is kept even though the check below fails.
                this.Alias = subNodes[0].InnerText.Trim();
            }
            // Limits 0 and 1 make Alias optional on load, although Write treats it as required.
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_ALIAS, subNodes, 0, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_KINDOFLINKID);
            if (subNodes.Count > 0)
            {
                int output;
                // A value is accepted only if it parses and is a defined member of KindOfLink. A
                // number outside the enum is reported the same way as text that does not parse,
                // with typeof(int) as the expected type.
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output) &&
                    Enum.IsDefined(typeof (KindOfLink), output))
                    this.KindOfLink = (KindOfLink) output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_KINDOFLINKID, subNodes[0].InnerText.Trim(), typeof(int));
            }
            // Limits 1 and 1 require KindOfLinkId exactly once. Only this numeric id is read; the
            // KindOfLink name element that Write emits is not read back.
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_KINDOFLINKID, subNodes, 1, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_DIRECTION);
            if (subNodes.Count > 0)
            {
                Direction = subNodes[0].InnerText.Trim();
            }
            // Direction is optional on load (0 or 1 occurrence) but is one of the settings Write
            // requires.
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_DIRECTION, subNodes, 0, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_OWNERID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.OwnerId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OWNERID, subNodes[0].InnerText.Trim(), typeof(int));
            }
            // OwnerId and OwnerVarId are required exactly once, matching the checks in Write.
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_OWNERID, subNodes, 1, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_OWNERVARID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.OwnerVarId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OWNERVARID, subNodes[0].InnerText.Trim(), typeof(int));
            }
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_OWNERVARID, subNodes, 1, 1);
            if (result.Failed)
                return;


            // ParentId, VarId, SlotId, Channel and TreeItemId get no count check. A missing one
            // stays unspecified, extras beyond the first are ignored, and a parse failure is
            // reported without an immediate return; the next failure test comes after the
            // StandardVarName count check.
            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_PARENTID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.ParentId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PARENTID, subNodes[0].InnerText.Trim(), typeof(int));
            }


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_VARID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.VarId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VARID, subNodes[0].InnerText.Trim(), typeof(int));
            }


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_SLOTID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.SlotId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SLOTID, subNodes[0].InnerText.Trim(), typeof(int));
            }


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_CHANNEL);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.Channel = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CHANNEL, subNodes[0].InnerText.Trim(), typeof(int));
            }


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_TREEITEMID);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.TreeItemId = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TREEITEMID, subNodes[0].InnerText.Trim(), typeof(int));
            }


            subNodes = node.SelectNodes(Link.XML_ELEMENT_NAME_STANDARDVARNAME);
            if (subNodes.Count > 0)
            {
                // The field is initialized to empty, so when the element is absent StandardVarName
                // stays empty rather than null.
                this.StandardVarName = subNodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, Link.XML_ELEMENT_NAME_STANDARDVARNAME, subNodes, 0, 1);
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Writes one &lt;Link&gt; element; only versions of at least 1204.0 are accepted.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // A version older than 1204.0, such as 1100.0, records a message but does not return
            // here. The single result.Failed test after the checks stops the write.
            if (version < new Version(1204, 0))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            // check
            if (!AliasSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ALIAS);
            if (!KindOfLinkSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_KINDOFLINK);
            if (!DirectionSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_DIRECTION);
            if (!OwnerIdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_OWNERID);
            if (!OwnerVarIdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_OWNERVARID);
            // Tested once after all checks, so one call reports every missing required setting
            // together and writes nothing if any check failed.
            if (result.Failed)
                return;

            // write
            writer.WriteStartElement(Link.XML_NAME);

            writer.WriteElementString(Link.XML_ELEMENT_NAME_ALIAS, this.Alias);
            // KindOfLink is written twice: as its name through the enum's TypeDescriptor
            // converter, and as its integer value. For example, a member with value 2 gives
            // KindOfLinkId 2.
            writer.WriteElementString(Link.XML_ELEMENT_NAME_KINDOFLINK, System.ComponentModel.TypeDescriptor.GetConverter(typeof(KindOfLink)).ConvertToString(KindOfLink));
            writer.WriteElementString(Link.XML_ELEMENT_NAME_KINDOFLINKID, XmlConvert.ToString((int)this.KindOfLink));
            writer.WriteElementString(Link.XML_ELEMENT_NAME_DIRECTION, this.Direction);
            // The element order here differs from the read order in LoadChildNodes. Reading
            // selects by name, so the order does not affect a reload.
            if (ParentIdSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_PARENTID, XmlConvert.ToString(this.ParentId));
            if (SlotIdSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_SLOTID, XmlConvert.ToString(this.SlotId));
            if (ChannelSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_CHANNEL, XmlConvert.ToString(this.Channel));
            if (VarIdSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_VARID, XmlConvert.ToString(this.VarId));
            // OwnerId and OwnerVarId are written without a Specified test because the checks above
            // already require them.
            writer.WriteElementString(
                Link.XML_ELEMENT_NAME_OWNERID, XmlConvert.ToString(this.OwnerId));
            writer.WriteElementString(
                Link.XML_ELEMENT_NAME_OWNERVARID, XmlConvert.ToString(this.OwnerVarId));
            // Empty or whitespace-only names are skipped, so the default empty StandardVarName
            // produces no element.
            if (StandardVarNameSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_STANDARDVARNAME, this.StandardVarName);
            if (TreeItemIdSpecified)
                writer.WriteElementString(
                    Link.XML_ELEMENT_NAME_TREEITEMID, XmlConvert.ToString(this.TreeItemId));

            writer.WriteEndElement();
        }
    }
}
