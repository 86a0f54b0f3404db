/*
 * Reads and writes a target system element that carries a BaseId attribute plus optional
 * SafeAddress and IoPath child elements. Load clears all fields, reads the attribute and then the
 * children, stopping at the first failure recorded in result. Write needs format version 0.30 or
 * later and a non-empty BaseId, and writes SafeAddress and IoPath only when they are present. The
 * element is a leaf, so Children is always empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{    
    public class Tc3XmlMsTargetSystem : SerializationIdElement
    {
        #region Xml names
        public const string XML_NAME = "TargetSystem";
        private const string XML_ATTRIBUTE_NAME_BASEID = "BaseId";
        private const string XML_ELEMENT_NAME_SAFEADDRESS = "SafeAddress";
        private const string XML_ELEMENT_NAME_IOPATH = "IoPath";

        /// <summary>
        /// Null until SafeAddress parses, so SafeAddressSpecified can tell an absent address from
        /// 0.
        /// </summary>
        private int? mSafeAddress;
        #endregion // Xml names

        #region 
        /// <summary>
        /// Null when the parent is not a Tc3XmlMsProjectData.
        /// </summary>
        public Tc3XmlMsProjectData ProjectData
        {
            get
            {
                return this.Parent as Tc3XmlMsProjectData;
            }
        }

        /// <summary>
        /// Uses IsNullOrEmpty, but Load trims the attribute first, so an attribute of only spaces
        /// becomes "" and still counts as missing.
        /// </summary>
        public bool BaseIdSpecified
        {
            get
            {
                return (!string.IsNullOrEmpty(this.BaseId));
            }
        }

        public string BaseId
        {
            get;
            internal set;
        }

        public bool SafeAddressSpecified
        {
            get
            {
                return (this.mSafeAddress.HasValue);
            }
        }

        /// <summary>
        /// Returns 0 when unset; check SafeAddressSpecified to tell an absent address from an
        /// address of 0.
        /// </summary>
        public int SafeAddress
        {
            get
            {
                if (!this.mSafeAddress.HasValue)
                {
                    return 0;
                }

                return this.mSafeAddress.Value;
            }
            internal set
            {
                this.mSafeAddress = value;
            }
        }

        /// <summary>
        /// Whitespace-only paths count as absent and are not written.
        /// </summary>
        public bool IoPathSpecified
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(this.IoPath));
            }
        }

        public string IoPath
        {
            get;
            internal set;
        }
        #endregion

        #region SerializationElement
        /// <summary>
        /// Returns a new empty list on each call because the target system has no child
        /// serialization elements.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                return new List<SerializationElement>();
            }
        }

        public Tc3XmlMsTargetSystem(Tc3XmlMsProjectData parent) : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets Id as well, so a reload carries over no identifier from an earlier node.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;
            this.BaseId = null;
            this.mSafeAddress = null;
            this.IoPath = null;
        }

        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }

            this.LoadAttributes(result, node);
            if (result.Failed)
            {
                return;
            }

            this.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadAttributes(ConversionMessages result, System.Xml.XmlNode node)
        {
            // BaseId
            XmlAttribute baseIdAttribute = node.Attributes.GetNamedItem(Tc3XmlMsTargetSystem.XML_ATTRIBUTE_NAME_BASEID) as XmlAttribute;
            if (baseIdAttribute != null)
            {
                // Stored trimmed, e.g. " T1 " becomes "T1".
                this.BaseId = (baseIdAttribute.Value.Trim());
            }
            SerializationElement.CheckAttributeCount(result, node, Tc3XmlMsTargetSystem.XML_ATTRIBUTE_NAME_BASEID, baseIdAttribute, false);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            System.Xml.XmlNodeList childNodes;

            // SafeAddress
            childNodes = node.SelectNodes(Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_SAFEADDRESS);
            if (childNodes.Count > 0)
            {
                int value;
                // Text that fails to parse is reported with the int type and leaves the address
                // unset, so Write then omits the element.
                if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out value))
                {
                    this.SafeAddress = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_SAFEADDRESS, childNodes[0].InnerText.Trim(), value.GetType());
                }
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_SAFEADDRESS, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            // IoPath
            childNodes = node.SelectNodes(Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_IOPATH);
            if (childNodes.Count > 0)
            {
                // Only the first IoPath is read, trimmed; the count check with bounds 0 and 1
                // follows.
                this.IoPath = childNodes[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_IOPATH, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // An older version is reported, but the BaseId check still runs, so both messages can
            // be recorded before the single failure test.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // mandatory settings
            if (!this.BaseIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BASEID);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(Tc3XmlMsTargetSystem.XML_NAME);

            writer.WriteAttributeString(Tc3XmlMsTargetSystem.XML_ATTRIBUTE_NAME_BASEID, this.BaseId);
            
            if (this.SafeAddressSpecified)
            {
                // Written in decimal by XmlConvert, e.g. 5 becomes "5".
                writer.WriteElementString(Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_SAFEADDRESS, XmlConvert.ToString(this.SafeAddress));
            }

            if (this.IoPathSpecified)
            {
                writer.WriteElementString(Tc3XmlMsTargetSystem.XML_ELEMENT_NAME_IOPATH, this.IoPath);
            }
            
            writer.WriteEndElement();
        }
        #endregion // SerializationElement
    }
}
