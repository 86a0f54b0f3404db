/*
 * Maps one TargetSystemConfiguration XML element to an object and back, as a child of a
 * TwinCATExport. Load first clears the instance through Initialize, then reads the attributes and
 * then the child elements in a fixed order, and after each step it stops once the shared
 * ConversionMessages result reports failure. Nested BackupRestore, ProjectDTSConfiguration, TxPdo
 * and RxPdo objects are created with this instance as parent and load themselves. Most scalar
 * settings live in nullable fields, so each getter can return a default while a matching Specified
 * property records whether the value was present. Write first checks the export version and the
 * required Id, SafeAddress and user version number, then emits only the specified values, in the
 * same order that Load reads them.
 */
using System;
using System.Collections.Generic;
using System.Xml;


using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter {
    public class TargetSystemConfiguration : SerializationIdElement {

        #region XML names
        public const String XML_NAME = "TargetSystemConfiguration";

        private const String XML_ATTRIBUTE_NAME_ID = "Id";
        private const String XML_ATTRIBUTE_NAME_TYPE = "Type";
        private const String XML_ATTRIBUTE_NAME_SUBTYPE = "SubType";
        private const String XML_ATTRIBUTE_NAME_ISEXTERNAL = "IsExternal";

        private const String XML_ELEMENT_NAME_SAFEADDRESS = "SafeAddress";
        [Obsolete("Do not use it anywhere else except for importing old projects.")]
        private const String XML_ELEMENT_NAME_TAKEFSOECONNADDRESS = "TakeFsoeConnAddress";
        private const String XML_ELEMENT_NAME_IOPATH = "IoPath";
        private const String XML_ELEMENT_NAME_PRODUCTCODE = "ProductCode";
        private const String XML_ELEMENT_NAME_REVISIONNO = "RevisionNo";
        /// <summary>
        /// The XML element is named VersionNumber, while the property and the missing-setting
        /// message in Write use the name UserVersionNumber.
        /// </summary>
        private const String XML_ELEMENT_NAME_USERVERSIONNUMBER = "VersionNumber";
        private const String XML_ELEMENT_NAME_MAPPROJECTCRC = "MapProjectCRC";
        private const String XML_ELEMENT_NAME_MAPSERIALNUMBER = "MapSerialNumber";
        private const String XML_ELEMENT_NAME_CONNECTIONINFODATACONFIGOLD = "ConnectionInfoDataConfigOld";
        private const String XML_ELEMENT_NAME_TAKEOVERSAFETYALIASDEVICENAMESINPROCESSIMAGE = "TakeOverSafetyAliasDeviceNamesInProcessImage";
        private const String XML_ELEMENT_NAME_TAKEOVERSTANDARDALIASDEVICENAMESINPROCESSIMAGE = "TakeOverStandardAliasDeviceNamesInProcessImage";
        #endregion

        #region public enums
        /// <summary>
        /// None is the unset state: TypeSpecified is false for it, so Write then omits the Type
        /// attribute. Import matches member names with Enum.TryParse and export writes them with
        /// ToString, so renaming a member changes the XML that is accepted and produced.
        /// </summary>
        public enum TypeEnum {
            None,
            Hardware,
            Software
        }
        #endregion

        #region members
        /// <summary>
        /// A null in any of these nullable fields means the value was absent from the imported XML.
        /// The public getters turn null into a default, so only the Specified properties can tell
        /// an absent value from a stored default such as false or 0.
        /// </summary>
        private bool? mIsExternal = null;
        [Obsolete("Do not use it anywhere else except for importing old projects.")]
        private bool? mTakeFsoeConnAddress = null;
        private Int32? mSafeAddress = null;
        private Int32? mProductCode = null;
        private Int32? mRevisionNo = null;
        private UInt16? mUserVersionNumber = null;
        private BackupRestore mBackupRestore = null;
        private ProjectDTSConfiguration mProjectDTSConfiguration = null;
        private Boolean? mMapProjectCrc = null;
        private Boolean? mMapSerialNumber = null;
        private Boolean? mConnectionInfoDataConfigOld = null;
        private Boolean? mTakeOverSafetyAliasDeviceNamesInProcessImage = null;
        private Boolean? mTakeOverStandardAliasDeviceNamesInProcessImage = null;
        /// <summary>
        /// Initialize creates both lists empty, and the constructor calls it, so neither list is
        /// null afterwards. Load appends to them in document order.
        /// </summary>
        private List<TxPdo> mTxPdos;
        private List<RxPdo> mRxPdos;
        #endregion

        #region properties

        public TwinCATExport TwinCATExport {
            get {
                // Uses as rather than a cast, so the result is null if the parent is some other
                // element type.
                return Parent as TwinCATExport;
            }
        }

        public Boolean TypeSpecified {
            get {
                return Type != TypeEnum.None;
            }
        }

        public TypeEnum Type {
            get;
            internal set;
        }

        public Boolean SubTypeSpecified {
            get {
                // The string "None" that Initialize sets is the unset marker, and the comparison
                // is ordinal. An imported SubType="None" is therefore also treated as unset and is
                // not written back.
                return "None" != SubType;
            }
        }

        public String SubType {
            get;
            internal set;
        }

        public Boolean IsExternalSpecified {
            get {
                return mIsExternal != null;
            }
        }

        public Boolean IsExternal {
            get {
                if (null == mIsExternal) {
                    return false; //Default value
                }
                return (Boolean)mIsExternal;
            }
            internal set {
                mIsExternal = value;
            }
        }

        [Obsolete("Do not use it anywhere else except for importing old projects.")]
        public Boolean TakeFsoeConnAddressSpecified {
            get {
                return mTakeFsoeConnAddress != null;
            }
        }

        [Obsolete("Do not use it anywhere else except for importing old projects.")]
        public Boolean TakeFsoeConnAddress {
            get {
                if (null == mTakeFsoeConnAddress) {
                    return false; //Default value
                }
                return (Boolean)mTakeFsoeConnAddress;
            }
            internal set {
                mTakeFsoeConnAddress = value;
            }
        }

        /// <summary>
        /// Required on export: Write records a missing setting when this is false.
        /// </summary>
        public Boolean SafeAddressSpecified {
            get {
                return mSafeAddress != null;
            }
        }

        /// <summary>
        /// Returns 0 when the value is unset, so callers that need to know whether an address
        /// exists must check SafeAddressSpecified instead of testing for 0.
        /// </summary>
        public Int32 SafeAddress {
            get {
                if (null == mSafeAddress) {
                    return 0; //Default value
                }
                return (Int32)mSafeAddress;
            }
            internal set {
                mSafeAddress = value;
            }
        }

        public Boolean IoPathSpecified {
            get {
                // Null, empty and whitespace-only paths all count as unspecified, so Write omits
                // IoPath for them. For example, an IoPath element that holds only spaces imports
                // as an empty string after Trim and is not exported.
                return !String.IsNullOrWhiteSpace(IoPath);
            }
        }

        public String IoPath {
            get;
            internal set;
        }

        public Boolean ProductCodeSpecified {
            get {
                return mProductCode != null;
            }
        }

        public Int32 ProductCode {
            get {
                if (null == mProductCode) {
                    return 0; //default value
                }
                return (Int32)mProductCode;
            }
            internal set {
                mProductCode = value;
            }
        }

        public Boolean RevisionNoSpecified {
            get {
                return mRevisionNo != null;
            }
        }

        public Int32 RevisionNo {
            get {
                if (null == mRevisionNo) {
                    return 0; //default value
                }
                return (Int32)mRevisionNo;
            }
            internal set {
                mRevisionNo = value;
            }
        }

        public Boolean UserVersionNumberSpecified {
            get {
                return mUserVersionNumber != null;
            }
        }

        /// <summary>
        /// Required on export just like SafeAddress, so the 0 default from the getter never stands
        /// in for a missing value in the output, because Write records the missing setting first.
        /// </summary>
        public UInt16 UserVersionNumber {
            get {
                if (null == mUserVersionNumber) {
                    return 0; //default value
                }
                return (UInt16)mUserVersionNumber;
            }
            internal set {
                mUserVersionNumber = value;
            }
        }

        public Boolean BackupRestoreSpecified {
            get {
                return mBackupRestore != null;
            }
        }

        public BackupRestore BackupRestore {
            get {
                return mBackupRestore;
            }
            internal set {
                mBackupRestore = value;
            }
        }

        /// <summary>
        /// Unlike BackupRestore, this has no Specified property; Children and Write test it for
        /// null directly.
        /// </summary>
        public ProjectDTSConfiguration ProjectDTSConfiguration {
            get {
                return mProjectDTSConfiguration;
            }
            internal set {
                mProjectDTSConfiguration = value;
            }
        }

        public Boolean MapProjectCrcSpecified {
            get {
                return mMapProjectCrc != null;
            }
        }

        public Boolean MapProjectCrc {
            get {
                if (null == mMapProjectCrc) {
                    return false; //default value
                }
                return (Boolean)mMapProjectCrc;
            }
            internal set {
                mMapProjectCrc = value;
            }
        }

        public Boolean MapSerialNumberSpecified {
            get {
                return mMapSerialNumber != null;
            }
        }

        public Boolean MapSerialNumber {
            get {
                if (null == mMapSerialNumber) {
                    return false; //default value
                }
                return (Boolean)mMapSerialNumber;
            }
            internal set {
                mMapSerialNumber = value;
            }
        }

        /// <summary>Indicates whether the safe connections uses old connection old configuration (without CcError or Master in the path)</summary>
        public Boolean ConnectionInfoDataConfigOldSpecified {
            get {
                return mConnectionInfoDataConfigOld != null;
            }
        }

        /// <summary>Indicates whether the safe connections uses old connection old configuration (without CcError or Master in the path)</summary>
        public Boolean ConnectionInfoDataConfigOld {
            get {
                if (null == mConnectionInfoDataConfigOld) {
                    return false; //default value
                }
                return (Boolean)mConnectionInfoDataConfigOld;
            }
            internal set {
                mConnectionInfoDataConfigOld = value;
            }
        }

        public Boolean TakeOverSafetyAliasDeviceNamesInProcessImageSpecified {
            get {
                return mTakeOverSafetyAliasDeviceNamesInProcessImage != null;
            }
        }

        public Boolean TakeOverSafetyAliasDeviceNamesInProcessImage {
            get {
                if (null == mTakeOverSafetyAliasDeviceNamesInProcessImage) {
                    return false; //default value
                }
                return (Boolean)mTakeOverSafetyAliasDeviceNamesInProcessImage;
            }
            internal set {
                mTakeOverSafetyAliasDeviceNamesInProcessImage = value;
            }
        }

        public Boolean TakeOverStandardAliasDeviceNamesInProcessImageSpecified {
            get {
                return mTakeOverStandardAliasDeviceNamesInProcessImage != null;
            }
        }

        public Boolean TakeOverStandardAliasDeviceNamesInProcessImage {
            get {
                if (null == mTakeOverStandardAliasDeviceNamesInProcessImage) {
                    return false; //default value
                }
                return (Boolean)mTakeOverStandardAliasDeviceNamesInProcessImage;
            }
            internal set {
                mTakeOverStandardAliasDeviceNamesInProcessImage = value;
            }
        }

        public Boolean TxPdosSpecified {
            get {
                // Relies on mTxPdos never being null, which Initialize ensures from construction
                // on.
                return mTxPdos.Count > 0;
            }
        }

        public IEnumerable<TxPdo> TxPdos {
            get {
                // Returns the live list, not a copy. A later Load calls Initialize, which swaps in
                // a new list, so references taken earlier still hold the old items.
                return mTxPdos;
            }
        }

        public Boolean RxPdosSpecified {
            get {
                return mRxPdos.Count > 0;
            }
        }

        public IEnumerable<RxPdo> RxPdos {
            get {
                return mRxPdos;
            }
        }

        public override IEnumerable<SerializationElement> Children {
            get {
                // Built fresh on each call, in the same order that Write emits the nested objects:
                // BackupRestore, ProjectDTSConfiguration, then all TxPdos, then all RxPdos. Scalar
                // settings are not children.
                var children = new List<SerializationElement>();

                if (BackupRestoreSpecified) {
                    children.Add(BackupRestore);
                }
                if (null != ProjectDTSConfiguration) {
                    children.Add(ProjectDTSConfiguration);
                }
                if (null != mTxPdos) {
                    children.AddRange(mTxPdos);
                }
                if (null != mRxPdos) {
                    children.AddRange(mRxPdos);
                }
                return children;
            }
        }
        #endregion

        #region Constructors
        public TargetSystemConfiguration(TwinCATExport parent) : base(parent) {
            Initialize();
        }

        /// <summary>
        /// Clears Id, the type attributes, the scalar settings and BackupRestore, and allocates new
        /// PDO lists. Load calls it first so that these values from an earlier import on the same
        /// instance are gone before reading starts.
        /// </summary>
        private void Initialize() {
            Id = null;
            Type = TypeEnum.None;
            // Must match the literal that SubTypeSpecified compares against, or an unset SubType
            // would be exported.
            SubType = "None";
            mIsExternal = null;
            mTakeFsoeConnAddress = null;
            mSafeAddress = null;
            IoPath = null;
            mProductCode = null;
            mRevisionNo = null;
            mUserVersionNumber = null;
            mBackupRestore = null;
            mMapProjectCrc = null;
            mMapSerialNumber = null;
            mConnectionInfoDataConfigOld = null;
            mTakeOverSafetyAliasDeviceNamesInProcessImage = null;
            mTakeOverStandardAliasDeviceNamesInProcessImage = null;
            mRxPdos = new List<RxPdo>();
            mTxPdos = new List<TxPdo>();
        }
        #endregion

        #region Import/export
        /// <summary>
        /// Attributes are read before child elements, and each later stage runs only if result has
        /// not failed after the one before it.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node) {
            Initialize();

            if (null == node) {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            if (result.Failed) {
                return;
            }

            LoadAttributes(result, node);
            if (result.Failed) {
                return;
            }

            LoadChildNodes(result, node);
            if (result.Failed) {
                return;
            }
        }

        private void LoadAttributes(ConversionMessages result, XmlNode node) {
            // Each attribute is looked up with GetNamedItem, applied if present and parseable, and
            // then passed with its lookup result to CheckAttributeCount. A parse failure is only
            // recorded in result; the Failed test that follows decides whether reading continues.
            XmlAttribute attrib = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (null != attrib) {
                // Trimmed, so an attribute value of " T1 " is stored as "T1".
                Id = attrib.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attrib, false);
            if (result.Failed) {
                return;
            }

            attrib = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_TYPE) as XmlAttribute;
            if (null != attrib) {
                TypeEnum value;
                // Enum.TryParse is case-sensitive here, so "Hardware" sets Type while "hardware"
                // is reported as a parse failure; it also accepts numeric text, so "2" yields
                // Software.
                if (Enum.TryParse(attrib.Value, out value)) {
                    Type = value;
                }
                else {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_TYPE, attrib.Value, typeof(TypeEnum));
                }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_TYPE, attrib, true);
            if (result.Failed) {
                return;
            }

            attrib = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_SUBTYPE) as XmlAttribute;
            // An empty value leaves SubType at "None", so SubType="" reads as unspecified.
            if (null != attrib && !String.IsNullOrEmpty(attrib.Value)) {
                SubType = attrib.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_SUBTYPE, attrib, true);
            if (result.Failed) {
                return;
            }

            attrib = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ISEXTERNAL) as XmlAttribute;
            if (null != attrib) {
                bool value;
                if (StringParsing.TryParseBool(attrib.Value, out value)) {
                    IsExternal = value;
                }
                else {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ISEXTERNAL, attrib.Value, typeof(bool));
                }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ISEXTERNAL, attrib, true);
            if (result.Failed) {
                return;
            }
        }

        /// <summary>
        /// SelectNodes with a bare name matches direct child elements with that name only. Each
        /// scalar takes the trimmed inner text of the first match, and the full list is then passed
        /// with its bounds to CheckElementCount. Parse failures are recorded in result and leave
        /// the field null.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node) {
            XmlNodeList list;

            list = node.SelectNodes(XML_ELEMENT_NAME_SAFEADDRESS);
            if (list.Count > 0) {
                int value;
                // If parsing fails, the field stays null, and the count check below still runs
                // before Failed is tested. The value.GetType() in the message is Int32 because
                // value is declared as int, whatever the parse did.
                if (StringParsing.TryParseHexDecValue(list[0].InnerText.Trim(), out value)) {
                    SafeAddress = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SAFEADDRESS, list[0].InnerText.Trim(), value.GetType());
                }
            }
            // Bounds 1 and 1 are used here, unlike the 0 and 1 of the optional elements below,
            // which matches Write treating SafeAddress as required.
            CheckElementCount(result, node, XML_ELEMENT_NAME_SAFEADDRESS, list, 1, 1);
            if (result.Failed) {
                return;
            }

#pragma warning disable 618
            // Warning 618, the use of an Obsolete member, is disabled around this block so the
            // TakeFsoeConnAddress constant and property can be used during import.
            list = node.SelectNodes(XML_ELEMENT_NAME_TAKEFSOECONNADDRESS);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    TakeFsoeConnAddress = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TAKEFSOECONNADDRESS, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_TAKEFSOECONNADDRESS, list, 0, 1);
            if (result.Failed) {
                return;
            }
#pragma warning restore 618

            list = node.SelectNodes(XML_ELEMENT_NAME_IOPATH);
            if (list.Count > 0) {
                // Stored trimmed and not validated further. Text that is empty after trimming
                // leaves IoPathSpecified false.
                IoPath = list[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_IOPATH, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_PRODUCTCODE);
            if (list.Count > 0) {
                Int32 value;
                if (StringParsing.TryParseHexDecValue(list[0].InnerText.Trim(), out value)) {
                    ProductCode = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PRODUCTCODE, list[0].InnerText.Trim(), value.GetType());
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PRODUCTCODE, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_REVISIONNO);
            if (list.Count > 0) {
                Int32 value;
                if (StringParsing.TryParseHexDecValue(list[0].InnerText.Trim(), out value)) {
                    RevisionNo = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_REVISIONNO, list[0].InnerText.Trim(), value.GetType());
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_REVISIONNO, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_USERVERSIONNUMBER);
            if (list.Count > 0) {
                UInt16 value;
                // The out variable is UInt16, so parsing targets UInt16 here, unlike the Int32
                // elements above.
                if (StringParsing.TryParseHexDecValue(list[0].InnerText.Trim(), out value)) {
                    UserVersionNumber = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_USERVERSIONNUMBER, list[0].InnerText.Trim(), typeof(UInt16));
                }
            }
            // Bounds 1 and 1 again, as for SafeAddress; Write also requires this value.
            CheckElementCount(result, node, XML_ELEMENT_NAME_USERVERSIONNUMBER, list, 1, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(BackupRestore.XML_NAME);
            if (list.Count > 0) {
                // The nested object is assigned before its Load runs. Even if that load fails,
                // BackupRestore stays set and BackupRestoreSpecified is true; the Failed test
                // after the count check then ends loading.
                BackupRestore = new BackupRestore(this);
                BackupRestore.Load(result, list[0]);
            }
            CheckElementCount(result, node, BackupRestore.XML_NAME, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(ProjectDTSConfiguration.XML_NAME);
            if (list.Count > 0) {
                ProjectDTSConfiguration = new ProjectDTSConfiguration(this);
                ProjectDTSConfiguration.Load(result, list[0]);
            }
            CheckElementCount(result, node, ProjectDTSConfiguration.XML_NAME, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_MAPPROJECTCRC);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    MapProjectCrc = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPPROJECTCRC, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MAPPROJECTCRC, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_MAPSERIALNUMBER);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    MapSerialNumber = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPSERIALNUMBER, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MAPSERIALNUMBER, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_CONNECTIONINFODATACONFIGOLD);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    ConnectionInfoDataConfigOld = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONNECTIONINFODATACONFIGOLD, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_CONNECTIONINFODATACONFIGOLD, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_TAKEOVERSAFETYALIASDEVICENAMESINPROCESSIMAGE);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    TakeOverSafetyAliasDeviceNamesInProcessImage = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TAKEOVERSAFETYALIASDEVICENAMESINPROCESSIMAGE, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_TAKEOVERSAFETYALIASDEVICENAMESINPROCESSIMAGE, list, 0, 1);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(XML_ELEMENT_NAME_TAKEOVERSTANDARDALIASDEVICENAMESINPROCESSIMAGE);
            if (list.Count > 0) {
                bool value;
                if (StringParsing.TryParseBool(list[0].InnerText.Trim(), out value)) {
                    TakeOverStandardAliasDeviceNamesInProcessImage = value;
                }
                else {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TAKEOVERSTANDARDALIASDEVICENAMESINPROCESSIMAGE, list[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_TAKEOVERSTANDARDALIASDEVICENAMESINPROCESSIMAGE, list, 0, 1);
            if (result.Failed) {
                return;
            }

            // PDOs

            list = node.SelectNodes(TxPdo.XML_NAME);
            // Every matching child becomes a TxPdo appended in document order, even if its own
            // Load reported a failure, since result is tested only after the loop. Only the lower
            // bound 0 is passed to the count check.
            foreach (XmlNode child in list) {
                TxPdo item = new TxPdo(this);
                item.Load(result, child);
                mTxPdos.Add(item);
            }
            CheckElementCount(result, node, TxPdo.XML_NAME, list, 0);
            if (result.Failed) {
                return;
            }

            list = node.SelectNodes(RxPdo.XML_NAME);
            // Same pattern as the TxPdos, with RxPdo children kept in their own list.
            foreach (XmlNode child in list) {
                RxPdo item = new RxPdo(this);
                item.Load(result, child);
                mRxPdos.Add(item);
            }
            CheckElementCount(result, node, RxPdo.XML_NAME, list, 0);
            if (result.Failed) {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version) {
            // The check runs together with the required-value checks below before the single
            // Failed test, so one call can record several problems at once. For example,
            // Version(0, 21) is below Version(0, 22) and is reported, while 0.22 and 1.0 pass.
            if (version < new Version(0, 22)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (!IdSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            }
            if (!SafeAddressSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SAFEADDRESS);
            }
            if (!UserVersionNumberSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, "UserVersionNumber");
            }
            if (result.Failed) {
                return;
            }

            writer.WriteStartElement(XML_NAME);
            // Id is written as stored; on import it was trimmed.
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
            if (TypeSpecified) {
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_TYPE, Type.ToString());
            }
            if (SubTypeSpecified) {
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_SUBTYPE, SubType.ToString());
            }
            if (IsExternalSpecified) {
                // XmlConvert writes a bool as lowercase "true" or "false".
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ISEXTERNAL, XmlConvert.ToString(IsExternal));
            }
            // Written as invariant decimal text, whatever textual form the imported value had.
            writer.WriteElementString(XML_ELEMENT_NAME_SAFEADDRESS, XmlConvert.ToString(SafeAddress));
#pragma warning disable 618
            // Written only when the value is specified and true, so an imported false is dropped.
            // Re-importing still gives the same getter value, because an absent element also reads
            // as false.
            if (TakeFsoeConnAddressSpecified && TakeFsoeConnAddress) {
                writer.WriteElementString(XML_ELEMENT_NAME_TAKEFSOECONNADDRESS, XmlConvert.ToString(TakeFsoeConnAddress));
            }
#pragma warning restore 618
            if (IoPathSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_IOPATH, IoPath);
            }
            if (ProductCodeSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_PRODUCTCODE, XmlConvert.ToString(ProductCode));
            }
            if (RevisionNoSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_REVISIONNO, XmlConvert.ToString(RevisionNo));
            }
            writer.WriteElementString(XML_ELEMENT_NAME_USERVERSIONNUMBER, XmlConvert.ToString(UserVersionNumber));
            // Nested objects write themselves inside this element and can report errors, so Failed
            // is tested after each one. The scalar element writes above do not touch result.
            if (BackupRestoreSpecified) {
                BackupRestore.Write(result, writer, version);
            }
            if (result.Failed) {
                return;
            }
            if (null != ProjectDTSConfiguration) {
                ProjectDTSConfiguration.Write(result, writer, version);
            }
            if (result.Failed) {
                return;
            }
            if (MapProjectCrcSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_MAPPROJECTCRC, XmlConvert.ToString(MapProjectCrc));
            }
            if (MapSerialNumberSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_MAPSERIALNUMBER, XmlConvert.ToString(MapSerialNumber));
            }
            if (ConnectionInfoDataConfigOldSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_CONNECTIONINFODATACONFIGOLD, XmlConvert.ToString(ConnectionInfoDataConfigOld));
            }
            if (TakeOverSafetyAliasDeviceNamesInProcessImageSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_TAKEOVERSAFETYALIASDEVICENAMESINPROCESSIMAGE, XmlConvert.ToString(TakeOverSafetyAliasDeviceNamesInProcessImage));
            }
            if (TakeOverStandardAliasDeviceNamesInProcessImageSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_TAKEOVERSTANDARDALIASDEVICENAMESINPROCESSIMAGE, XmlConvert.ToString(TakeOverStandardAliasDeviceNamesInProcessImage));
            }
            // Each PDO writes its own element in list order, and writing stops at the first PDO
            // whose Write leaves result failed.
            if (TxPdosSpecified) {
                foreach (TxPdo pdo in TxPdos) {
                    pdo.Write(result, writer, version);
                    if(result.Failed) {
                        return ;
                    }
                }
            }
            if (RxPdosSpecified) {
                foreach (RxPdo pdo in RxPdos) {
                    pdo.Write(result, writer, version);
                    if (result.Failed) {
                        return;
                    }
                }
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
