/*
 * Represents the BackupRestore element of a target system configuration: three attributes on the
 * element itself and a list of IdRef child elements, each carrying a reference text and four
 * boolean flags. The attributes are held in nullable fields so that an attribute absent from the
 * XML can be told apart from one set to false or zero, which the *Specified properties report.
 * Load parses the attributes first and then turns the IdRef children into
 * SafetyAliasDeviceBackupRestoreImpExpObject entries. Write checks that Activated and
 * MinNumberOfMatchingCrcs are set and emits everything back. AddRefId lets other code fill the
 * list without XML.
 */
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class BackupRestore : SerializationElement
    {
        #region Members
        #region const member
        public const string XML_NAME = "BackupRestore";
        private const string XML_ATTRIBUTE_NAME_ACTIVATED = "Activated";
        private const string XML_ATTRIBUTE_NAME_RESTOREUSERADMINISTRATION = "RestoreUserAdministration";
        private const string XML_ATTRIBUTE_NAME_MINNUMBEROFMATCHINGCRCS = "NumberOfDevicesWithMatchingCRC";
        private const string XML_ELEMENT_ID = "IdRef";
        private const string XML_ATTRIBUTE_NAME_STOREPROJECTCRCINSLAVE = "StoreProjectCrcInSlave";
        private const string XML_ATTRIBUTE_NAME_STORESLAVEPROJECTCRCINMASTER = "StoreSlaveProjectCrcInMaster";
        private const string XML_ATTRIBUTE_NAME_STOREMASTERPROJECTINSLAVE = "StoreMasterProjectCrcInSlave";
        private const string XML_ATTRIBUTE_NAME_READPROJECTCRCFROMMASTER = "ReadProjectCrcFromMaster";
        #endregion

        #region attribute members
        /// <summary>
        /// Null means the attribute was not given. The public getters return false or 0 in that
        /// case, so callers that need the difference must test the matching Specified property.
        /// </summary>
        private bool? mActivated;
        private bool? mRestoreUserAdministration;
        private int? mMinNumberOfMatchingCrcs;
        #endregion

        #region base/extended element members
        /// <summary>
        /// Holds the parsed IdRef entries. They are plain objects, not serialization elements,
        /// which is why Children stays empty.
        /// </summary>
        private List<SafetyAliasDeviceBackupRestoreImpExpObject> mRefIds;
        #endregion
        #endregion

        #region public properties
        public bool ActivatedSpecified { get { return mActivated.HasValue; } }
        public bool Activated {
            get { return (mActivated.HasValue) ? mActivated.Value : default(bool); }
            internal set { mActivated = value; }
        }

        public bool RestoreUserAdministrationSpecified { get { return mRestoreUserAdministration.HasValue; } }
        public bool RestoreUserAdministration {
            get { return (mRestoreUserAdministration.HasValue) ? mRestoreUserAdministration.Value : default(bool); }
            internal set { mRestoreUserAdministration = value; }
        }

        public bool MinNumberOfMatchingCrcsSpecified { get { return mMinNumberOfMatchingCrcs.HasValue; } }
        public int MinNumberOfMatchingCrcs {
            get { return (mMinNumberOfMatchingCrcs.HasValue) ? mMinNumberOfMatchingCrcs.Value : default(int); }
            internal set { mMinNumberOfMatchingCrcs = value; }
        }
        
        /// <summary>
        /// True once at least one entry exists; when it is false, Write writes no IdRef elements.
        /// </summary>
        public bool RefIdsSpecified { get { return (mRefIds.Count > 0); } }
        public IEnumerable<SafetyAliasDeviceBackupRestoreImpExpObject> RefIds { get { return mRefIds; } }
        #endregion

        #region element collections
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                return new List<SerializationElement>();
            }
        }
        #endregion

        #region initialization
        public BackupRestore(TargetSystemConfiguration parent)
            : base(parent)
        {
            Initialize();
        }
        /// <summary>
        /// Load starts here, so a reload drops earlier attribute values and entries instead of
        /// merging them.
        /// </summary>
        private void Initialize()
        {
            mActivated = null;
            mRestoreUserAdministration = null;
            mMinNumberOfMatchingCrcs = null;
            mRefIds = new List<SafetyAliasDeviceBackupRestoreImpExpObject>();
        }
        #endregion

        #region serialization
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            { ImportMessages.InvalidArgumentNull(result, GetType().Name, "node"); }

            if (result.Failed)
            { return; }

            LoadAttributes(result, node);

            if (result.Failed)
            { return; }

            LoadChildNodes(result, node);

            if (result.Failed)
            { return; }
        }
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // A value that fails to parse is reported and the property stays unset, but the
            // attribute count check still runs before the failure test.
            XmlAttribute att = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ACTIVATED) as XmlAttribute;
            if (att != null)
            {
                bool value;
                if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out value))
                { Activated = value; }
                else
                { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ACTIVATED, att.Value, typeof(bool)); }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ACTIVATED, att, false);
            if (result.Failed)
            { return; }

            // read attributes
            att = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_RESTOREUSERADMINISTRATION) as XmlAttribute;
            if (att != null)
            {
                bool value;
                if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out value))
                { mRestoreUserAdministration = value; }
                else
                { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_RESTOREUSERADMINISTRATION, att.Value, typeof(bool)); }
            }
            // This call passes true where Activated and the count pass false. On export,
            // RestoreUserAdministration is the only one of the three attributes that may be left
            // out.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_RESTOREUSERADMINISTRATION, att, true);
            if (result.Failed)
            { return; }

            att = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_MINNUMBEROFMATCHINGCRCS) as XmlAttribute;
            if (att != null)
            {
                int value;
                // The text is trimmed before TryParseHexDecValue is called; the two boolean
                // attributes above are passed untrimmed to TryParseBool.
                if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(att.Value.Trim(), out value))
                { MinNumberOfMatchingCrcs = value; }
                else
                { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_MINNUMBEROFMATCHINGCRCS, att.Value, typeof(int)); }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_MINNUMBEROFMATCHINGCRCS, att, false);
            if (result.Failed)
            { return; }
        }
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList childNodes = node.SelectNodes(XML_ELEMENT_ID);
            foreach (XmlNode childNode in childNodes)
            {
                // Each IdRef element's trimmed text becomes RefId, and each of the four flags
                // defaults to false when its attribute is missing.
                string value = childNode.InnerText.Trim();
                bool storeProjectCrcInSlave = false;
                bool storeSlaveProjectCrcInMaster = false;
                bool storeMasterProjectCrcInSlave = false;
                bool readProjectCrcFromMaster = false;

                XmlAttribute att = childNode.Attributes[XML_ATTRIBUTE_NAME_STOREPROJECTCRCINSLAVE];
                if (att != null)
                {
                    // A flag that fails to parse is reported, but the entry is still built and
                    // added; the failure only stops loading after the loop.
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out storeProjectCrcInSlave))
                    { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_STOREPROJECTCRCINSLAVE, att.Value, typeof(bool)); }
                }

                att = childNode.Attributes[XML_ATTRIBUTE_NAME_STORESLAVEPROJECTCRCINMASTER];
                // This flag has its own rules. An empty value is skipped and stays false, and a
                // value TryParseBool accepts is taken as is. Other text is tried as a ushort: if
                // that succeeds the flag is true whatever the number, and a value beyond 65535,
                // such as 70000, is reported as a failed bool.
                if (att != null && !string.IsNullOrEmpty(att.Value))
                {
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out storeSlaveProjectCrcInMaster))
                    { 
                        // try parsing the value as an integer
                        ushort newValue;
                        if (!ushort.TryParse(att.Value, out newValue))
                        {
                            ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_STORESLAVEPROJECTCRCINMASTER, att.Value, typeof(bool));
                        }
                        else
                        {
                            storeSlaveProjectCrcInMaster = true;
                        }
                    }
                }

                att = childNode.Attributes[XML_ATTRIBUTE_NAME_STOREMASTERPROJECTINSLAVE];
                if (att != null)
                {
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out storeMasterProjectCrcInSlave))
                    { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_STOREMASTERPROJECTINSLAVE, att.Value, typeof(bool)); }
                }

                att = childNode.Attributes[XML_ATTRIBUTE_NAME_READPROJECTCRCFROMMASTER];
                if (att != null)
                {
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(att.Value, out readProjectCrcFromMaster))
                    { ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_READPROJECTCRCFROMMASTER, att.Value, typeof(bool)); }
                }


                SafetyAliasDeviceBackupRestoreImpExpObject obj = new SafetyAliasDeviceBackupRestoreImpExpObject();
                obj.StoreProjectCrcInSlave = storeProjectCrcInSlave;
                obj.StoreSlaveProjectCrcInMaster = storeSlaveProjectCrcInMaster;
                obj.StoreMasterProjectCrcInSlave = storeMasterProjectCrcInSlave;
                obj.ReadProjectCrcFromMaster = readProjectCrcFromMaster;
                obj.RefId = value;

                mRefIds.Add(obj);
            }
            // With no IdRef children the loop adds nothing and RefIds stays empty; the count check
            // is given 0 as its bound.
            CheckElementCount(result, node, XML_ELEMENT_ID, childNodes, 0);
            if (result.Failed)
            { return; }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Export needs format 0.22 or later, and Activated and MinNumberOfMatchingCrcs must
            // both be set. All three problems are collected before the single failure check.
            if (version < new System.Version(0, 22))
            { ExportMessages.NotSupportedVersionNumber(result, this, version); }

            if (!ActivatedSpecified)
            { ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ACTIVATED); }

            if (!MinNumberOfMatchingCrcsSpecified)
            { ExportMessages.MissingNonOptionalSetting(result, this, "MinNumberOfMatchingCrcs"); }

            if (result.Failed)
            { return; }

            writer.WriteStartElement(XML_NAME);
            // XmlConvert writes booleans as "true" or "false".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ACTIVATED, XmlConvert.ToString(Activated));

            if (RestoreUserAdministrationSpecified)
            { writer.WriteAttributeString(XML_ATTRIBUTE_NAME_RESTOREUSERADMINISTRATION, XmlConvert.ToString(RestoreUserAdministration)); }

            // XmlConvert writes the count as a plain decimal number, for example 2 as "2".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_MINNUMBEROFMATCHINGCRCS, XmlConvert.ToString(MinNumberOfMatchingCrcs));

            if (RefIdsSpecified)
            {
                foreach (SafetyAliasDeviceBackupRestoreImpExpObject backupRestoreElement in RefIds)
                {
                    writer.WriteStartElement(XML_ELEMENT_ID);

                    writer.WriteAttributeString(XML_ATTRIBUTE_NAME_STOREPROJECTCRCINSLAVE, XmlConvert.ToString(backupRestoreElement.StoreProjectCrcInSlave));
                    // A false StoreSlaveProjectCrcInMaster is written as an empty attribute rather
                    // than "false". Load skips empty values and keeps false, so the flag
                    // round-trips, while the other three flags are always written as true or
                    // false.
                    if (backupRestoreElement.StoreSlaveProjectCrcInMaster)
                    {
                        writer.WriteAttributeString(XML_ATTRIBUTE_NAME_STORESLAVEPROJECTCRCINMASTER, XmlConvert.ToString(backupRestoreElement.StoreSlaveProjectCrcInMaster));
                    }
                    else
                    {
                        writer.WriteAttributeString(XML_ATTRIBUTE_NAME_STORESLAVEPROJECTCRCINMASTER, string.Empty);
                    }
                    writer.WriteAttributeString(XML_ATTRIBUTE_NAME_STOREMASTERPROJECTINSLAVE, XmlConvert.ToString(backupRestoreElement.StoreMasterProjectCrcInSlave));
                    writer.WriteAttributeString(XML_ATTRIBUTE_NAME_READPROJECTCRCFROMMASTER, XmlConvert.ToString(backupRestoreElement.ReadProjectCrcFromMaster));

                    // The reference is written as the element's text content after its attributes,
                    // which is where Load reads RefId from.
                    writer.WriteString(backupRestoreElement.RefId);
                    writer.WriteEndElement(); // end element
                }
            }
            writer.WriteEndElement(); // end element
        }
        #endregion

        #region public methods

        /// <summary>
        /// Appends without any check for null or duplicate references. Entries added here are
        /// written by Write like loaded ones and are dropped by the next Load.
        /// </summary>
        internal void AddRefId(SafetyAliasDeviceBackupRestoreImpExpObject refId)
        {
            mRefIds.Add(refId);
        }

        #endregion
    }

    /// <summary>
    /// Plain data holder for one IdRef entry: RefId is the element text and the four flags mirror
    /// its attributes; nothing here validates them.
    /// </summary>
    public class SafetyAliasDeviceBackupRestoreImpExpObject
    {
        public string RefId { get; set; }
        public bool StoreProjectCrcInSlave { get; set; }
        public bool StoreSlaveProjectCrcInMaster { get; set; }
        public bool StoreMasterProjectCrcInSlave { get; set; }
        public bool ReadProjectCrcFromMaster { get; set; }
    }

}
