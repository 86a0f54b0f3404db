/*
 * Holds one connection as it is read from and written to the converter's XML: a set of scalar
 * settings plus five child elements (Vars, SafeUserPara, LinkedInVar, LinkedOutVar, InfoDataVar).
 * Load first resets every field through Initialize. LoadChildNodes then reads each named child
 * element, parses numeric text and records problems in the shared ConversionMessages, returning
 * early at most points once that reports failure. Scalar settings sit in nullable fields, so each
 * XxxSpecified property can tell an absent value from zero, while the plain getters return 0,
 * false or null. Write checks the version and the required settings, then emits the elements in a
 * fixed order; some parts are written only for external devices or when low flag bits are set.
 */
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Xml;
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class Connection : SerializationElement
    {
        #region Public Properties
        /// <summary>
        /// Element name that Connections.LoadChildNodes selects for each connection and that Write
        /// opens, so reading and writing must agree on it.
        /// </summary>
        public const string XML_NAME = "Connection";
        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// The same constants are used to select elements on load, to write them and to name them
        /// in messages, so renaming one changes both the accepted input and the produced output.
        /// </summary>
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_ID = "Id";
        private const string XML_ELEMENT_NAME_GROUPID = "GroupId";
        private const string XML_ELEMENT_NAME_SADDRESS = "SAddress";
        private const string XML_ELEMENT_NAME_SWATCHDOG = "SWatchdog";
        private const string XML_ELEMENT_NAME_SSIL = "SSIL";
        private const string XML_ELEMENT_NAME_CONID = "ConId";
        private const string XML_ELEMENT_NAME_TREEITEMID = "TreeItemId";
        private const string XML_ELEMENT_NAME_FLAGS = "Flags";
        private const string XML_ELEMENT_NAME_MODE = "Mode";
        private const string XML_ELEMENT_NAME_MANUAL = "Manual";
        private const string XML_ELEMENT_NAME_VENDORID = "VendorId";
        private const string XML_ELEMENT_NAME_MODULEIDENT = "ModuleIdent";

        /// <summary>
        /// Created empty in Initialize and replaced when a matching element is read; the properties
        /// below wrap these fields, and their setters also raise the matching Specified flag.
        /// </summary>
        private Vars mVars;
        private SafeUserPara mSafeUserPara;

        private LinkedInVar mLinkedInVar;
        private LinkedOutVar mLinkedOutVar;

        /// <summary>
        /// Not set or used by Load or Write, and Initialize leaves it unchanged.
        /// </summary>
        public SafetyAliasDevice SafetyAliasDevice { get; set; }

        //InfoData
        private InfoDataVar mInfoDataVar;

        /// <summary>
        /// Null means the value was neither read nor set; the Specified properties report this,
        /// while the getters hide it by returning 0.
        /// </summary>
        private int? mModuleIdent;
        private int? mVendorId;
        private int? mManual, mId, mSdsId, mGroupId, mSAddress, mTreeItemId;
        private ushort? mSWatchdog;
        private uint? mConId, mConNo;
        private int? mFlags;
        private bool? mExternalDevice;
        #endregion Private Properties

        #region Getters/Setters
        /// <summary>
        /// The owning collection, or null when the parent given to the base is not a Connections.
        /// </summary>
        public Connections Connections
        {
            get
            {
                return Parent as Connections;
            }
        }

        /// <summary>
        /// Name, SSIL and Mode count as specified only when they hold non-whitespace text, so an
        /// element that contains only blanks is treated as missing at Write.
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                return !String.IsNullOrWhiteSpace(Name);
            }
        }

        public string Name { get; internal set; }

        public bool IdSpecified
        {
            get
            {
                return mId.HasValue;
            }
        }

        /// <summary>
        /// Returns 0 when unset, so a caller that must tell an unset Id from a real 0 has to check
        /// IdSpecified first, as Write does.
        /// </summary>
        public int Id
        {
            get
            {
                if (!mId.HasValue)
                    return 0;

                return mId.Value;
            }
            internal set
            {
                mId = value;
            }
        }

        public bool SdsIdSpecified
        {
            get
            {
                return mSdsId.HasValue;
            }
        }

        public int SdsId
        {
            get
            {
                if (!mSdsId.HasValue)
                    return 0;

                return mSdsId.Value;
            }
            internal set
            {
                mSdsId = value;
            }
        }

        public bool GroupIdSpecified
        {
            get
            {
                return mGroupId.HasValue;
            }
        }

        public int GroupId
        {
            get
            {
                if (!mGroupId.HasValue)
                    return 0;

                return mGroupId.Value;
            }
            internal set
            {
                mGroupId = value;
            }
        }

        public bool SAddressSpecified
        {
            get
            {
                return mSAddress.HasValue;
            }
        }
        public int SAddress
        {
            get
            {
                if (!mSAddress.HasValue)
                    return 0;

                return mSAddress.Value;
            }
            internal set
            {
                mSAddress = value;
            }
        }

        /// <summary>
        /// Stored as ushort, which matches the ushort parse in LoadChildNodes and the ushort
        /// overload of XmlConvert used in Write.
        /// </summary>
        public bool SWatchdogSpecified
        {
            get
            {
                return mSWatchdog.HasValue;
            }
        }
        public ushort SWatchdog
        {
            get
            {
                if (!mSWatchdog.HasValue)
                    return 0;

                return mSWatchdog.Value;
            }
            internal set
            {
                mSWatchdog = value;
            }
        }

        public bool SSILSpecified
        {
            get
            {
                return !String.IsNullOrWhiteSpace(SSIL);
            }
        }
        public string SSIL { get; internal set; }

        public bool ConIdSpecified
        {
            get
            {
                return mConId.HasValue;
            }
        }
        /// <summary>
        /// Unsigned, like ConNo; both return 0 when unset.
        /// </summary>
        public uint ConId
        {
            get
            {
                if (!mConId.HasValue)
                    return 0;

                return mConId.Value;
            }
            internal set
            {
                mConId = value;
            }
        }

        public bool ConNoSpecified
        {
            get
            {
                return mConNo.HasValue;
            }
        }
        /// <summary>
        /// No XML element is read into ConNo here, and Write does not emit it; it is assigned from
        /// outside through the internal setter.
        /// </summary>
        public uint ConNo
        {
            get
            {
                if (!mConNo.HasValue)
                    return 0;

                return mConNo.Value;
            }
            internal set
            {
                mConNo = value;
            }
        }

        public bool TreeItemIdSpecified
        {
            get
            {
                return mTreeItemId.HasValue;
            }
        }
        public int TreeItemId
        {
            get
            {
                if (!mTreeItemId.HasValue)
                    return 0;

                return mTreeItemId.Value;
            }
            internal set
            {
                mTreeItemId = value;
            }
        }

        public bool FlagsSpecified
        {
            get
            {
                return mFlags.HasValue;
            }
        }
        public int Flags
        {
            get
            {
                if (!mFlags.HasValue)
                    return 0;

                return mFlags.Value;
            }
            internal set
            {
                mFlags = value;
            }
        }

        public bool ModeSpecified
        {
            get
            {
                return !String.IsNullOrWhiteSpace(Mode);
            }
        }
        public string Mode { get; internal set; }

        public bool ManualSpecified
        {
            get
            {
                return mManual.HasValue;
            }
        }
        public int Manual
        {
            get
            {
                if (!mManual.HasValue)
                    return 0;

                return mManual.Value;
            }
            internal set
            {
                mManual = value;
            }
        }

        public bool VendorIdSpecified
        {
            get
            {
                return mVendorId.HasValue;
            }
        }
        public int VendorId
        {
            get
            {
                if (!mVendorId.HasValue)
                    return 0;

                return mVendorId.Value;
            }
            internal set
            {
                mVendorId = value;
            }
        }

        public bool ModuleIdentSpecified
        {
            get
            {
                return mModuleIdent.HasValue;
            }
        }

        public int ModuleIdent
        {
            get
            {
                if (!mModuleIdent.HasValue)
                    return 0;

                return mModuleIdent.Value;
            }
            internal set
            {
                mModuleIdent = value;
            }
        }

        public bool ExternalDeviceSpecified
        {
            get
            {
                return mExternalDevice.HasValue;
            }
        }

        /// <summary>
        /// An unset value reads as false, so Write then leaves out Manual, LinkedInVar and
        /// LinkedOutVar.
        /// </summary>
        public bool ExternalDevice
        {
            get
            {
                if (!mExternalDevice.HasValue)
                    return false;

                return mExternalDevice.Value;
            }
            internal set
            {
                mExternalDevice = value;
            }
        }

        /// <summary>
        /// Only the Vars setter turns this on; the instance that Initialize creates is assigned
        /// straight to the field and does not count as specified.
        /// </summary>
        public bool VarsSpecified { get; private set; }

        public Vars Vars
        {
            get
            {
                return mVars;
            }
            internal set
            {
                mVars = value;
                VarsSpecified = true;
            }
        }

        public bool SafeUserParaSpecified { get; private set; }

        public SafeUserPara SafeUserPara
        {
            get
            {
                return mSafeUserPara;
            }
            internal set
            {
                mSafeUserPara = value;
                SafeUserParaSpecified = true;
            }
        }

        public bool LinkedInVarSpecified { get; private set; }

        public LinkedInVar LinkedInVar
        {
            get
            {
                return mLinkedInVar;
            }
            internal set
            {
                mLinkedInVar = value;
                LinkedInVarSpecified = true;
            }
        }

        public bool LinkedOutVarSpecified { get; private set; }

        public LinkedOutVar LinkedOutVar
        {
            get
            {
                return mLinkedOutVar;
            }
            internal set
            {
                mLinkedOutVar = value;
                LinkedOutVarSpecified = true;
            }
        }

        public bool InfoDataVarSpecified { get; private set; }

        public InfoDataVar InfoDataVar
        {
            get
            {
                return mInfoDataVar;
            }
            internal set
            {
                mInfoDataVar = value;
                InfoDataVarSpecified = true;
            }
        }

        /// <summary>
        /// Group, ITcSmTreeItem and AliasDeviceIO are not read or written by Load or Write; they
        /// are assigned through their internal setters.
        /// </summary>
        public Group Group { get; internal set; }

        public ITcSmTreeItem ITcSmTreeItem { get; internal set; }

        public IAliasDeviceIO AliasDeviceIO { get; internal set; }

        /// <summary>
        /// Lists the sub-elements in the fixed order Vars, SafeUserPara, LinkedInVar, LinkedOutVar,
        /// InfoDataVar and skips any that is null. Initialize creates all five, so they appear here
        /// even when the XML lacked them.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> Result = new List<SerializationElement>();

                if (Vars != null)
                {
                    Result.Add(Vars);
                }
                if (SafeUserPara != null)
                {
                    Result.Add(SafeUserPara);
                }
                if (LinkedInVar != null)
                {
                    Result.Add(LinkedInVar);
                }
                if (LinkedOutVar != null)
                {
                    Result.Add(LinkedOutVar);
                }
                if (InfoDataVar != null)
                {
                    Result.Add(InfoDataVar);
                }
                return Result;
            }
        }
        #endregion Getters/Setters

        #region Constructor/Destructor
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        public Connection(Connections parent) : base(parent)
        {
            // A new connection starts with every setting unset, the same state Load starts from.
            Initialize();
        }
        #endregion Constructor/Destructor

        #region Member methods
        /// <summary>
        /// Sets every scalar to null and replaces the five sub-elements with new empty instances
        /// owned by this connection. Because the fields are written directly, the sub-element
        /// Specified flags are left untouched.
        /// </summary>
        private void Initialize()
        {
            Name = null;
            mId = null;
            mGroupId = null;
            mSAddress = null;
            mSWatchdog = null;
            SSIL = null;
            mConId = null;
            mConNo = null;
            mTreeItemId = null;
            mFlags = null;
            Mode = null;
            mManual = null;
            mVendorId = null;
            mModuleIdent = null;
            mExternalDevice = null;

            // With these empty instances in place, Write can call Vars.Write and
            // SafeUserPara.Write without null checks even when no matching element was read.
            mVars = new Vars(this);
            mSafeUserPara = new SafeUserPara(this);

            mLinkedInVar = new LinkedInVar(this);
            mLinkedOutVar = new LinkedOutVar(this);
            mInfoDataVar = new InfoDataVar(this);
        }

        /// <summary>
        /// Starts from a cleared state, so values from an earlier Load are not carried into this
        /// one, and then reads the child elements.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            // Whether a null node stops here depends on the message added above marking the result
            // as failed; LoadChildNodes calls SelectNodes on node without checking it.
            if (result.Failed)
                return;

            LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        /// <summary>
        /// Reads each setting by selecting direct children with its element name and uses only the
        /// first match; the count check that follows handles how many matches there were. At most
        /// points the method returns as soon as result has failed, so later elements are not read
        /// and their fields stay unset.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (xmlNodeListName.Count > 0)
            {
                // The text is trimmed, so whitespace around it in the XML does not end up in Name.
                Name = xmlNodeListName[0].InnerText.Trim();
            }
            // The bounds 0 and 1 make Name optional on load, even though Write reports it as
            // missing when it is unset.
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, xmlNodeListName, 0, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_ID);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                // Text that does not parse leaves Id unset and adds a parsing message with the
                // element name, the trimmed text and the target type. The count check still runs
                // afterwards.
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    Id = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }
            // Checked with the bounds 1 and 1, like GroupId, SAddress, SWatchdog, ConId and Flags.
            CheckElementCount(result, node, XML_ELEMENT_NAME_ID, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_GROUPID);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    GroupId = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_GROUPID, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_GROUPID, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_SADDRESS);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    SAddress = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SADDRESS, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SADDRESS, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_SWATCHDOG);
            if (xmlNodeListName.Count > 0)
            {
                ushort parseUshort;
                // Parsed into a ushort to match SWatchdog's type; a failed parse is reported with
                // typeof(ushort).
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseUshort))
                {
                    SWatchdog = parseUshort;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SWATCHDOG, xmlNodeListName[0].InnerText.Trim(), typeof(ushort));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SWATCHDOG, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_SSIL);
            if (xmlNodeListName.Count > 0)
            {
                // SSIL is kept as trimmed text and is not parsed. The bounds 0 and 1 make it
                // optional on load, while Write requires it.
                SSIL = xmlNodeListName[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SSIL, xmlNodeListName, 0, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_CONID);
            if (xmlNodeListName.Count > 0)
            {
                // ConId is unsigned, so the uint overload of the parser is used, and a failure is
                // reported with typeof(uint).
                uint parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    ConId = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONID, xmlNodeListName[0].InnerText.Trim(), typeof(uint));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_CONID, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            // TreeItemId has no count check and no failed-result return after it, so the Flags
            // element is still read after a parse failure here.
            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_TREEITEMID);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    TreeItemId = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TREEITEMID, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_FLAGS);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    Flags = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FLAGS, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_FLAGS, xmlNodeListName, 1, 1);

            if (result.Failed)
                return;

            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_MODE);
            if (xmlNodeListName.Count > 0)
            {
                // Mode is kept as trimmed text, like SSIL: optional on load, required by Write.
                Mode = xmlNodeListName[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MODE, xmlNodeListName, 0, 1);

            if (result.Failed)
                return;

            //Manual check
            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_MANUAL);
            // Manual, VendorId and ModuleIdent are read without count checks or early returns, so
            // their parse messages are recorded but reading continues to the sub-elements.
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    Manual = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MANUAL, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }

            //VendorID check
            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_VENDORID);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    VendorId = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VENDORID, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }

            //ModuleIdent check
            xmlNodeListName = node.SelectNodes(XML_ELEMENT_NAME_MODULEIDENT);
            if (xmlNodeListName.Count > 0)
            {
                int parseInt;
                if (StringParsing.TryParseHexDecValue(xmlNodeListName[0].InnerText.Trim(), out parseInt))
                {
                    ModuleIdent = parseInt;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MODULEIDENT, xmlNodeListName[0].InnerText.Trim(), typeof(int));
                }
            }

            //Vars
            xmlNodeListName = node.SelectNodes(Vars.XML_NAME);
            // A matching element replaces the empty instance from Initialize through the setter,
            // which also marks Vars as specified; the new instance then loads itself from the
            // node.
            if (xmlNodeListName.Count > 0)
            {
                Vars = new Vars(this);
                Vars.Load(result, xmlNodeListName[0]);
            }
            CheckElementCount(result, node, Vars.XML_NAME, xmlNodeListName, 0, 1);

            if (result.Failed)
                return;

            //Safe User Parameters
            xmlNodeListName = node.SelectNodes(SafeUserPara.XML_NAME);
            if (xmlNodeListName.Count > 0)
            {
                SafeUserPara = new SafeUserPara(this);
                SafeUserPara.Load(result, xmlNodeListName[0]);
            }
            CheckElementCount(result, node, SafeUserPara.XML_NAME, xmlNodeListName, 0, 1);

            if (result.Failed)
                return;

            // LinkedInVar, LinkedOutVar and InfoDataVar are loaded the same way but without count
            // checks, and any failure they record is left for Load's check after this method
            // returns.
            xmlNodeListName = node.SelectNodes(LinkedInVar.XML_NAME);
            if (xmlNodeListName.Count > 0)
            {
                LinkedInVar = new LinkedInVar(this);
                LinkedInVar.Load(result, xmlNodeListName[0]);
            }

            xmlNodeListName = node.SelectNodes(LinkedOutVar.XML_NAME);
            if (xmlNodeListName.Count > 0)
            {
                LinkedOutVar = new LinkedOutVar(this);
                LinkedOutVar.Load(result, xmlNodeListName[0]);
            }

            xmlNodeListName = node.SelectNodes(InfoDataVar.XML_NAME);
            if (xmlNodeListName.Count > 0)
            {
                InfoDataVar = new InfoDataVar(this);
                InfoDataVar.Load(result, xmlNodeListName[0]);
            }
        }

        /// <summary>
        /// Validation comes first: an unsupported version or a missing required setting is
        /// reported, and XML is written only if result has not failed by then.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Versions below 1204.0 are reported as unsupported. The method does not return here,
            // so the setting checks below also add their messages.
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // Every required check runs before result.Failed is tested, so a single call reports
            // each missing setting instead of stopping at the first. Manual is not among these
            // checks; it is written only when ExternalDevice is true.
            if (!NameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            }
            if (!IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);
            }
            if (!GroupIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_GROUPID);
            }
            if (!SAddressSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SADDRESS);
            }
            if (!SWatchdogSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SWATCHDOG);
            }
            if (!SSILSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SSIL);
            }
            if (!ConIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_CONID);
            }
            if (!TreeItemIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TREEITEMID);
            }
            if (!FlagsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_FLAGS);
            }
            if (!ModeSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_MODE);
            }
            if (!VendorIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_VENDORID);
            }
            if (!ModuleIdentSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_MODULEIDENT);
            }

            if (result.Failed)
                return;

            // The element order below is fixed and differs from the order LoadChildNodes reads in.
            // Load selects by name, so order does not matter there, but changing the order here
            // changes the produced XML.
            writer.WriteStartElement(XML_NAME);

            writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            // XmlConvert formats numbers independently of culture; for example, Id 1234 is written
            // as 1234 with no group separator.
            writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));

            // Vars and SafeUserPara are written whatever their Specified flags say; when nothing
            // was read, the empty instances from Initialize are written.
            Vars.Write(result, writer, version);

            writer.WriteElementString(XML_ELEMENT_NAME_MODE, Mode);
            writer.WriteElementString(XML_ELEMENT_NAME_GROUPID, XmlConvert.ToString(GroupId));

            writer.WriteElementString(XML_ELEMENT_NAME_SADDRESS, XmlConvert.ToString(SAddress));
            writer.WriteElementString(XML_ELEMENT_NAME_SWATCHDOG, XmlConvert.ToString(SWatchdog));
            writer.WriteElementString(XML_ELEMENT_NAME_SSIL, SSIL);
            writer.WriteElementString(XML_ELEMENT_NAME_CONID, XmlConvert.ToString(ConId));
            writer.WriteElementString(XML_ELEMENT_NAME_TREEITEMID, XmlConvert.ToString(TreeItemId));

            SafeUserPara.Write(result, writer, version);

            writer.WriteElementString(XML_ELEMENT_NAME_FLAGS, XmlConvert.ToString(Flags));
            writer.WriteElementString(XML_ELEMENT_NAME_VENDORID, XmlConvert.ToString(VendorId));
            writer.WriteElementString(XML_ELEMENT_NAME_MODULEIDENT, XmlConvert.ToString(ModuleIdent));

            //Export Module Vars only for External devices
            if (ExternalDevice == true)
            {
                // Manual is written through its getter, so an unset Manual comes out as 0.
                writer.WriteElementString(XML_ELEMENT_NAME_MANUAL, XmlConvert.ToString(Manual));

                LinkedInVar.Write(result, writer, version);
                LinkedOutVar.Write(result, writer, version);
            }

            //Export Info Data Vars only if one of the lower four flag bits is set
            if ((Flags & 15) > 0)
            {
                // Flags & 15 keeps the low four bits. For example, Flags 0x12 (18) gives 2, so
                // InfoDataVar is written; Flags 0x10 (16) gives 0, so it is skipped.
                InfoDataVar.Write(result, writer, version);
            }

            if (result.Failed)
                return;

            writer.WriteEndElement();
        }
        #endregion Member methods
    }
}
