/*
 * Extends a parameter port with Override, ParentName and two library Guids, UserFbDefFbIdFromLib
 * and UserFbDefPpIdFromLib. Loading runs the base child-node reading first and adds its own
 * elements only if that succeeded; the owning block's library id, reached through ParameterPorts,
 * decides whether the two Guids are required. Writing likewise runs the base checks first, which
 * write nothing, then checks its own required values and emits the whole Element with the base
 * fields, its own fields and finally the optional Comment. Override is kept as a nullable field so
 * an empty or unparsable value can be told apart from false.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbParameterPort : FbParameterPort
    {
        /// <summary>
        /// Through the as-cast this is null when Parent is not a UserFbParameterPorts; Load and
        /// Write dereference it without a check.
        /// </summary>
        public UserFbParameterPorts ParameterPorts { get { return this.Parent as UserFbParameterPorts; } }

        private const string XML_ELEMENT_NAME_OVERRIDE = "Override";
        private const string XML_ELEMENT_NAME_PARENTNAME = "ParentName";
        private const string XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB = "UserFbDefFbIdFromLib";
        private const string XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB = "UserFbDefPpIdFromLib";

        /// <summary>
        /// Null means Override was absent, empty or failed to parse; true or false is stored only
        /// from a successful XmlConvert.ToBoolean.
        /// </summary>
        private bool? mOverride = null;

        #region Properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool OverrideSpecified
        {
            get
            {
                return mOverride != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool Override
        {
            get
            {
                // An unset Override reads as false, so callers must check OverrideSpecified to
                // tell unset from false.
                if (!OverrideSpecified) return false;
                return (bool)mOverride;
            }
            internal set
            {
                mOverride = value;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool ParentNameSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ParentName);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string ParentName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool UserFbDefFbIdFromLibSpecified
        {
            get
            {
                return UserFbDefFbIdFromLib != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public Guid? UserFbDefFbIdFromLib
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool UserFbDefPpIdFromLibSpecified
        {
            get
            {
                return UserFbDefPpIdFromLib != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public Guid? UserFbDefPpIdFromLib
        {
            get;
            internal set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Represents the <UserFbParameterPort> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public UserFbParameterPort(UserFbParameterPorts parent)
            : base(parent)
        {
        }
        #endregion

        #region Check and Load
        private void Initialize()
        {
            this.mOverride = null;
            this.ParentName = null;
            UserFbDefFbIdFromLib = null;
            UserFbDefPpIdFromLib = null;
        }

        /// <summary>
        /// Checks and loads the element.
        /// </summary>
        /// <param name="node">Am XmlNode from XmlDocument.</param>
        protected override void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // The base reading of Name, PortName, Value and Comment comes first; a failure there
            // skips every element of this class.
            base.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList nodeList = null;

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_OVERRIDE);
            if (nodeList.Count > 0)
            {
                // Empty text is skipped, so an empty or whitespace-only Override leaves mOverride
                // null without a parse report; the count check below still passes because the
                // element exists, and Write then reports Override as missing.
                if (!string.IsNullOrEmpty(nodeList[0].InnerText.Trim()))
                {
                    // XmlConvert accepts only "true", "false", "1" or "0". Any other text is
                    // reported as a parse failure.
                    try
                    {
                        this.mOverride = XmlConvert.ToBoolean(nodeList[0].InnerText.Trim());
                    }
                    catch
                    {
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OVERRIDE, nodeList[0].InnerText.Trim(), typeof(bool));
                    }
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_OVERRIDE, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_PARENTNAME);
            if (nodeList.Count > 0)
            {
                // ParentName is required on load and stored trimmed; whitespace-only text passes
                // the count check but fails ParentNameSpecified on write.
                this.ParentName = nodeList[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PARENTNAME, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB);
            if (nodeList.Count > 0)
            {
                try
                {
                    UserFbDefFbIdFromLib = XmlConvert.ToGuid(nodeList[0].InnerText.Trim());
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB, nodeList[0].InnerText.Trim(), typeof(Guid));
                }
            }
            // A library id on the owning block makes each Guid required with bounds 1 and 1;
            // without it each is optional with bounds 0 and 1. For example, a block with a library
            // id and a port lacking UserFbDefPpIdFromLib fails at the second count check.
            if (ParameterPorts.UserFunctionBlock.UserFbLibIdSpecified)
            {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB, nodeList, 1, 1);
            }
            else
            {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB, nodeList, 0, 1);
            }
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB);
            if (nodeList.Count > 0)
            {
                try
                {
                    UserFbDefPpIdFromLib = XmlConvert.ToGuid(nodeList[0].InnerText.Trim());
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB, nodeList[0].InnerText.Trim(), typeof(Guid));
                }
            }
            if (ParameterPorts.UserFunctionBlock.UserFbLibIdSpecified)
            {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB, nodeList, 1, 1);
            }
            else
            {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB, nodeList, 0, 1);
            }
            if (result.Failed)
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Checks the loaded information and writes it to an XmlDocument
        /// </summary>
        /// <param name="result"></param>
        /// <param name="writer"></param>
        /// <param name="version"></param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Base Write checks version, Id, Name, PortName and Value and writes nothing, so a
            // port missing any of these fails before any output.
            base.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }

            if (!this.OverrideSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_OVERRIDE);
            }
            if (!this.ParentNameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PARENTNAME);
            }
            if (result.Failed)
            {
                return;
            }

            // The element and attribute names come from FbParameterPort, so the element is written
            // as Element; the order is Name, PortName, Value, Override, ParentName, the two Guids
            // and Comment.
            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
            writer.WriteElementString(XML_ELEMENT_NAME_PORTNAME, this.PortName);
            writer.WriteElementString(XML_ELEMENT_NAME_VALUE, this.Value);
            // XmlConvert.ToString gives "true" or "false", which ToBoolean reads back on load.
            writer.WriteElementString(XML_ELEMENT_NAME_OVERRIDE, XmlConvert.ToString(this.Override));
            writer.WriteElementString(XML_ELEMENT_NAME_PARENTNAME, this.ParentName);
            // With a library id both Guids must be set before either is written; without one, any
            // set Guid is reported under the name UserFbLibId.
            if (ParameterPorts.UserFunctionBlock.UserFbLibIdSpecified)
            {
                if (!this.UserFbDefFbIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB);
                }
                if (!this.UserFbDefPpIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB);
                }
                if (result.Failed)
                {
                    return;
                }
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFFBIDFROMLIB, XmlConvert.ToString((Guid)this.UserFbDefFbIdFromLib));
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFPPIDFROMLIB, XmlConvert.ToString((Guid)this.UserFbDefPpIdFromLib));
            }
            else
            {
                if (this.UserFbDefFbIdFromLibSpecified || this.UserFbDefPpIdFromLibSpecified)
                {
                    ExportMessages.MissingNonOptionalSetting(result, this, "UserFbLibId");
                }
                if (result.Failed)
                {
                    return;
                }
            }
            // Comment is optional and written last, only when it holds non-whitespace text.
            if (this.CommentSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, this.Comment);
            }

            writer.WriteEndElement();
        }
    }
}
