/*
 * Holds one project data entry of a multi-setting: an Id attribute, an optional project CRC, a
 * required target system, optional alias device and function block parameter lists, and an
 * optional comment. Load resets every value, reads the Id attribute, then reads the child elements
 * in a fixed order, creating child objects for the nested parts. It stops once the shared
 * ConversionMessages reports failure. Write checks the version, Id and target system, then writes
 * the Id attribute and the children in the order CRC, target system, alias devices, parameters,
 * comment.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsProjectData : SerializationIdElement
    {
        #region // Definitions

        public new const string XML_NAME = "ProjectData";

        private const string XML_ATTRIBUTE_NAME_ID = "Id";

        private const string XML_ELEMENT_NAME_PROJECT_CRC = "ProjectCRC";
        private const string XML_ELEMENT_NAME_TARGETSYSTEM = "TargetSystem";
        private const string XML_ELEMENT_NAME_SAFETYALIASDEVICES = "SafetyAliasDevices";
        private const string XML_ELEMENT_NAME_FBPARAMETERS = "FbParameters";
        private const string XML_ELEMENT_NAME_COMMENT = "Comment";

        #endregion // Definitions

        #region // Properties

        /// <summary>
        /// An 'as' cast, so it is null when the parent passed to the constructor is not a
        /// Tc3XmlMultiSetting.
        /// </summary>
        public Tc3XmlMultiSetting MultiSetting { get { return Parent as Tc3XmlMultiSetting; } }

        #region // ProjectCrc

        #region // Read only

        /// <summary>
        /// Null means no ProjectCRC element was read, or its text failed to parse. A CRC of 0 still
        /// counts as specified.
        /// </summary>
        public bool ProjectCrcSpecified { get { return ProjectCrc != null; } }

        #endregion // Read only
        public uint? ProjectCrc { get; internal set; }

        #endregion // ProjectCrc
        #region // TargetSystem

        #region // Read only

        public bool TargetSystemSpecified { get { return TargetSystem != null; } }

        #endregion // Read only
        /// <summary>
        /// Loaded as a child object. Write calls it directly and requires it to be present.
        /// </summary>
        public Tc3XmlMsTargetSystem TargetSystem { get; internal set; }

        #endregion // TargetSystem
        #region // AliasDevices

        #region // Read only

        public bool AliasDevicesSpecified { get { return AliasDevices != null; } }

        #endregion // Read only
        public Tc3XmlMsAliasDevices AliasDevices { get; internal set; }

        #endregion // AliasDevices
        #region // FbParameters

        #region // Read only

        public bool FbParametersSpecified { get { return FbParameters != null; } }

        #endregion // Read only
        public Tc3XmlMsFbParameters FbParameters { get; internal set; }

        #endregion // FbParameters
        #region // Comment

        #region // Read only

        public bool CommentSpecified { get { return !String.IsNullOrWhiteSpace(Comment); } }

        #endregion // Read only
        public string Comment { get; internal set; }

        #endregion // Comment

        /// <summary>
        /// Lists only the nested objects, in the same order Write uses. ProjectCrc and Comment are
        /// plain values and are not included, and absent parts are skipped, so the list can be
        /// empty.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();

                if (TargetSystemSpecified)
                {
                    children.Add(TargetSystem);
                }
                if (AliasDevicesSpecified)
                {
                    children.Add(AliasDevices);
                }
                if (FbParametersSpecified)
                {
                    children.Add(FbParameters);
                }

                return children;
            }
        }

        #endregion // Properties

        #region // Constructor

        public Tc3XmlMsProjectData(SerializationElement parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        /// <summary>
        /// Also clears Id, which LoadAttributes sets from the Id attribute, so a reload starts from
        /// nothing.
        /// </summary>
        private void Initialize()
        {
            Id = null;
            ProjectCrc = null;
            TargetSystem = null;
            AliasDevices = null;
            FbParameters = null;
            Comment = null;
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            if (result.Failed) return;

            #region // Attributes

            LoadAttributes(result, node);
            if (result.Failed) return;

            #endregion // Attributes

            #region // Load element node child nodes

            LoadChildNodes(result, node);
            if (result.Failed) return;

            #endregion // Load element node child nodes
        }

        #region // LoadAttributes

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            #region // Id

            // A missing Id attribute leaves Id null and passes null to the count check.
            XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attribute != null) Id = attribute.Value.Trim();
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attribute, false);
            if (result.Failed) return;

            #endregion // Id
        }

        #endregion // LoadAttributes

        #region // LoadChildNodes

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            #region // ProjectCrc

            // Only the first ProjectCRC element supplies the value.
            XmlNodeList innerNodes = node.SelectNodes(XML_ELEMENT_NAME_PROJECT_CRC);
            if (innerNodes.Count > 0)
            {
                UInt32 convertedValue;
                // try parse value as hex or dec
                if (StringParsing.TryParseHexDecValue( innerNodes[0].InnerText.Trim(), out convertedValue))
                {
                	// Assigned only when parsing succeeds. Otherwise ProjectCrc stays null from
                	// Initialize, and a parsing message names the element and the UInt32 target
                	// type.
                	ProjectCrc = convertedValue;
                }
                else
                {
                    // Passes the untrimmed text, so the message shows the element content exactly
                    // as found.
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PROJECT_CRC, innerNodes[0].InnerText, typeof(UInt32));
                }
            }
            // Runs even after a parse failure, so a bad value and a wrong element count can both
            // be reported.
            CheckElementCount(result, node, XML_ELEMENT_NAME_PROJECT_CRC, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // ProjectCrc

            #region // TargetSystem
            innerNodes = node.SelectNodes(XML_ELEMENT_NAME_TARGETSYSTEM);

            if (innerNodes.Count > 0)
            {
                // Only the first TargetSystem is loaded, and it is created before the count check
                // runs. Its own Load failure is acted on only after that check.
                TargetSystem = new Tc3XmlMsTargetSystem(this);
                TargetSystem.Load(result, innerNodes[0]);
            }
            // Passes limits 1 and 1, where the other elements here get 0 and 1. Write also treats
            // TargetSystem as non-optional.
            CheckElementCount(result, node, XML_ELEMENT_NAME_TARGETSYSTEM, innerNodes, 1, 1);
            if (result.Failed) return;

            #endregion // TargetSystem

            #region // AliasDevices

            #region // Load node

            // Looked up by Tc3XmlMsAliasDevices.XML_NAME, so the element name is defined in that
            // class and matches what its Write emits.
            innerNodes = node.SelectNodes(Tc3XmlMsAliasDevices.XML_NAME);

            if (innerNodes.Count > 0)
            {
                AliasDevices = new Tc3XmlMsAliasDevices(this);
                AliasDevices.Load(result, innerNodes[0]);
            }
            CheckElementCount(result, node, Tc3XmlMsAliasDevices.XML_NAME, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // Load node

            #endregion // AliasDevices
            #region // FbParameters

            #region // Load node

            // Read with the local constant, while FbParameters.Write emits
            // Tc3XmlMsFbParameters.XML_NAME. Both hold "FbParameters", and changing one without
            // the other would make Load and Write disagree.
            innerNodes = node.SelectNodes(XML_ELEMENT_NAME_FBPARAMETERS);

            if (innerNodes.Count > 0)
            {
                FbParameters = new Tc3XmlMsFbParameters(this);
                FbParameters.Load(result, innerNodes[0]);
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_FBPARAMETERS, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // Load node

            #endregion // FbParameters

            #region // Comment

            innerNodes = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            // Trimmed like the other text values. Whitespace-only text becomes "" and so counts as
            // unspecified.
            if (innerNodes.Count > 0) Comment = innerNodes[0].InnerText.Trim();
            CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // Comment
        }

        #endregion // LoadChildNodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            // All three checks run before the single return, so one Write can report several
            // missing settings at once.
            if (!IdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            if (!TargetSystemSpecified) ExportMessages.MissingNonOptionalSetting(result,this, XML_ELEMENT_NAME_TARGETSYSTEM);
            if (result.Failed) return;

            writer.WriteStartElement(XML_NAME);
            #region // Id

            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);

            #endregion // Id
            #region // ProjectCrc

            // Uppercase hex without padding. For example, 255 is written as "0xFF" and 0 as "0x0".
            if (ProjectCrcSpecified) writer.WriteElementString(XML_ELEMENT_NAME_PROJECT_CRC, string.Format("0x{0:X}", ProjectCrc.Value));

            #endregion // ProjectCrc
            #region // TargetSystem

            // Called without a null test. It relies on the TargetSystem check above having ended
            // the call when the value is missing.
            TargetSystem.Write(result, writer, version);
            if (result.Failed) return;

            #endregion // TargetSystem
            #region // AliasDevices

            if (AliasDevicesSpecified)
            {
                AliasDevices.Write(result, writer, version);
            }
            // result is tested outside the if, so a failure from AliasDevices.Write stops the
            // parameters and comment from being written.
            if (result.Failed) return;

            #endregion // AliasDevices
            #region // FbParameters

            if (FbParametersSpecified)
            {
                FbParameters.Write(result, writer, version);
            }
            if (result.Failed) return;

            #endregion // FbParameters
            #region // Comment

            // A blank comment is left out. After a reload, Comment is then null rather than empty.
            if (CommentSpecified) writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, Comment);

            #endregion // Comment
            writer.WriteEndElement();
        }

        #endregion // Write
    }
}
