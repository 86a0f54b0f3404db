/*
 * Extends the alias device element with a safe address, a watchdog, an optional connection GUID
 * and an optional nested safe-parameter block. Load resets all fields and reads the attributes.
 * LoadChildNodes then lets the base class read its children before this class reads its own
 * elements in a fixed order. Each numeric or GUID setting sits in a nullable backing field, so its
 * Specified property can tell an absent element from a zero value. Write lets the base class write
 * first, then emits this element with only the settings that are present.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsSafetyAliasDevice : Tc3XmlMsAliasDevice
    {
        #region Xml names
        public new const string XML_NAME = "SafetyAliasDevice";
        private const string XML_ELEMENT_NAME_SAFEADDRESS = "SafeAddress";
        private const string XML_ELEMENT_NAME_WATCHDOG = "Watchdog";
        private const string XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID = "CustomFsoeConnectionGuid";
        #endregion // Xml names

        #region 
        /// <summary>
        /// Null until a SafeAddress element parses, so SafeAddressSpecified can tell an absent
        /// address from 0.
        /// </summary>
        private int? mSafeAddress;

        public bool SafeAddressSpecified
        {
            get
            {
                return (this.mSafeAddress.HasValue);
            }
        }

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

        private ushort? mWatchdog;

        public bool WatchdogSpecified
        {
            get
            {
                return (this.mWatchdog.HasValue);
            }
        }

        /// <summary>
        /// Returns 0 when unset; check WatchdogSpecified to tell an absent watchdog from 0.
        /// </summary>
        public ushort Watchdog
        {
            get
            {
                if (!this.mWatchdog.HasValue)
                {
                    return 0;
                }

                return this.mWatchdog.Value;
            }
            internal set
            {
                this.mWatchdog = value;
            }
        }
        
        private Guid? mCustomFsoeConnectionGuid;

        public bool CustomFsoeConnectionGuidSpecified
        {
            get
            {
                return (this.mCustomFsoeConnectionGuid.HasValue);
            }
        }

        /// <summary>
        /// Never returns null, because an unset GUID reads as Guid.Empty inside a nullable; callers
        /// must test CustomFsoeConnectionGuidSpecified rather than HasValue.
        /// </summary>
        public Guid? CustomFsoeConnectionGuid
        {
            get
            {
                return new Guid?((this.mCustomFsoeConnectionGuid.HasValue) ? (this.mCustomFsoeConnectionGuid.Value) : (Guid.Empty));
            }
            internal set
            {
                this.mCustomFsoeConnectionGuid = value;
            }
        }

        /// <summary>
        /// True once a SafeParameters element has been loaded or the property set; both Children
        /// and Write rely on it.
        /// </summary>
        public bool SafeParametersSpecified
        {
            get
            {
                return (this.SafeParameters != null);
            }
        }

        public Tc3XmlMsSafeParameters SafeParameters
        {
            get;
            internal set;
        }
        #endregion

        #region SerializationElement
        /// <summary>
        /// Lists only the nested safe-parameter block, and only when it is present; a new list is
        /// built on each call.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();
                if (this.SafeParametersSpecified)
                {
                    children.Add(this.SafeParameters);
                }

                return children;
            }
        }

        public Tc3XmlMsSafetyAliasDevice(Tc3XmlMsAliasDevices parent) : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Also clears BaseId and IoPath, which this class's Write reads, so a reload keeps no
        /// values from an earlier node.
        /// </summary>
        private void Initialize()
        {
            this.BaseId = null;
            this.mSafeAddress = null;
            this.mWatchdog = null;
            this.IoPath = null;
            this.mCustomFsoeConnectionGuid = null;
            this.SafeParameters = null;
        }

        public override void Load(ConversionMessages result, XmlNode node)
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

        protected override void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // The base class reads its own children first, and a failure there stops this override
            // before any of its own elements are read.
            base.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }

            System.Xml.XmlNodeList childNodes;

            // SafeAddress
            childNodes = node.SelectNodes(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_SAFEADDRESS);
            if (childNodes.Count > 0)
            {
                int value;
                // On a successful parse the value is stored; otherwise a message records the
                // trimmed text and the int type, and mSafeAddress stays null.
                if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out value))
                {
                    this.SafeAddress = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_SAFEADDRESS, childNodes[0].InnerText.Trim(), value.GetType());
                }
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_SAFEADDRESS, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            // Watchdog
            childNodes = node.SelectNodes(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_WATCHDOG);
            if (childNodes.Count > 0)
            {
                ushort value;
                if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out value))
                {
                    this.Watchdog = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_WATCHDOG, childNodes[0].InnerText.Trim(), value.GetType());
                }
            }
            // Unlike the SafeAddress step, no failure test follows here or after the GUID step;
            // the later steps still run, and a failure from either is caught by the test after
            // SafeParameters.
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_WATCHDOG, childNodes, 0, 1);

            // CustomFsoeConnectionGuid
            childNodes = node.SelectNodes(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID);
            if (childNodes.Count > 0)
            {
                Guid value;
                // Guid.TryParse accepts the usual textual forms, such as 32 hex digits with or
                // without hyphens or braces; other text is reported and the field stays null.
                if (Guid.TryParse(childNodes[0].InnerText.Trim(), out value))
                {
                    this.CustomFsoeConnectionGuid = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, childNodes[0].InnerText.Trim(), value.GetType());
                }
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, childNodes, 0, 1);

            // SafeParameters
            childNodes = node.SelectNodes(Tc3XmlMsSafeParameters.XML_NAME);
            // Only the first SafeParameters element is loaded, into a new object whose parent is
            // this device.
            if (childNodes.Count > 0)
            {
                this.SafeParameters = new Tc3XmlMsSafeParameters(this);
                this.SafeParameters.Load(result, childNodes[0]);
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafeParameters.XML_NAME, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // The base Write runs before this element is opened; if it fails, nothing of this
            // element is written.
            base.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(Tc3XmlMsSafetyAliasDevice.XML_NAME);

            // BaseId is written as an attribute on every export, with no Specified check.
            writer.WriteAttributeString(Tc3XmlMsSafetyAliasDevice.XML_ATTRIBUTE_NAME_BASEID, this.BaseId);

            if (this.SafeAddressSpecified)
            {
                // Written in decimal by XmlConvert, e.g. 18 becomes "18", whatever notation the
                // imported text used.
                writer.WriteElementString(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_SAFEADDRESS, XmlConvert.ToString(this.SafeAddress));
                
            }

            if (this.WatchdogSpecified)
            {
                writer.WriteElementString(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_WATCHDOG, XmlConvert.ToString(this.Watchdog));
            }

            if (this.IoPathSpecified)
            {
                writer.WriteElementString(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_IOPATH, this.IoPath);
                
            }

            if (this.CustomFsoeConnectionGuidSpecified)
            {
                // Guid.ToString gives the hyphenated 36-character form.
                writer.WriteElementString(Tc3XmlMsSafetyAliasDevice.XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, this.CustomFsoeConnectionGuid.Value.ToString());
            }
            
            if (this.SafeParametersSpecified)
            {
                // The nested block writes itself inside this element, and the end element is
                // written only if result shows no failure afterwards.
                this.SafeParameters.Write(result, writer, version);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteEndElement();
        }
        #endregion // SerializationElement
    }
}
