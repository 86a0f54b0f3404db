/*
 * Holds an alias device's safety-communication settings and reads and writes them as XML. These
 * settings are the linking mode, connection type and mode, watchdog, safe address, mapping flags,
 * error-acknowledge data and safe-timer use. Several getters combine a raw field with the owning
 * directory's target system config, so LinkingMode, ObjectId, MapState, MapDiag and
 * UseAsSafeTimerReference can report something other than what was stored. Loading picks a loader
 * by the stored format version; each loader calls the previous one and then reads the elements its
 * version added, and from 1.2 on everything is first reset to defaults. WriteXmlStart opens a
 * SafetyAliasDevice element after the base content and WriteXmlEnd closes it, so the two run as a
 * pair. Parameter, safe-parameter-byte and auto-link operations report unsupported unless a
 * subclass overrides them.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Base for alias devices that talk over a safety connection; subclasses supply the allowed
    /// connection combinations, capability flags and hardware mapping.
    /// </summary>
    public abstract class SafetyAliasDevice : AliasDevice
    {
        /// <summary>
        /// Raw stored combination; the ConnectionTypeAndMode getter can replace it when it is not
        /// in the allowed list.
        /// </summary>
        protected ConnectionTypeAndModeEnum mConnectionTypeAndMode;
        /// <summary>
        /// Raw object id; the ObjectId getter only exposes it while the effective linking mode is
        /// Automatic.
        /// </summary>
        private uint mObjectId;
        /// <summary>
        /// Only read by the obsolete IsExternal property, which ORs it with the target system
        /// config's external flag.
        /// </summary>
        private bool mIsExternal;
        /// <summary>
        /// Raw linking mode as set or loaded; the LinkingMode getter may downgrade it to Manual.
        /// </summary>
        private LinkingModeEnum mLinkingMode;
        /// <summary>
        /// Raw flag; only reported as true while the device also provides a safe timer.
        /// </summary>
        private bool mUseAsSafeTimerReference;
        /// <summary>
        /// Raw flag; hidden as false while the effective linking mode is Local, but kept so it
        /// returns if the mode changes back.
        /// </summary>
        private bool mMapDiag;
        private bool mMapState;

        /// <summary>
        /// List of supported connection types and modes.
        /// Empty list if not set.
        /// </summary>
        public abstract ReadOnlyCollection<ConnectionTypeAndModeEnum> PossibleConnectionTypeAndModes { get; }

        /// <summary>
        /// Decides whether the ComErrAck element is read on load and written on save.
        /// </summary>
        public abstract bool IsComErrAckSupported { get; }

        /// <summary>The TC safety device this device is mapped onto; null while no mapping is made.</summary>
        public AliasDeviceMapping AliasDeviceMapping { get; set; }

        /// <summary>Whether this device is the TC safety device that others are mapped onto.</summary>
        public bool IsTcSafetyDevice { get; set; }
        /// <summary>
        /// Decides whether the dynamic-portion safe address is read on load and written on save.
        /// </summary>
        public abstract bool IsDynamicPortionSafetyAddressSupported { get; }

        /// <summary>
        /// Creates a new communication between this and the given process image.
        /// </summary>
        /// <param name="producedXml">Process image in XML data.</param>
        /// <returns>'True' in case of success, 'false' otherwise</returns>
        public abstract bool CreateMappingTo(string producedXml);

        /// <summary>
        /// Gets target station address of the physical device.
        /// </summary>
        /// <param name="hardwareAddress">Determined address.</param>
        /// <returns>'True' in case of success, 'false' otherwise.</returns>
        public abstract bool GetHardwareAddress(out uint hardwareAddress);

        /// <summary>
        /// Returns whether the version of the loaded alias device needs to be upgraded.
        /// </summary>
        internal override bool IsUpgradeNecessary
        {
            // True only when the loaded format is older than 1.6 and the base class also asks for
            // an upgrade. Loaded 1.5 with a base upgrade gives true; loaded 1.6 or newer always
            // gives false.
            get
            {
                return VersionLoaded < new Version(1, 6) && base.IsUpgradeNecessary;
            }
        }

        /// <summary>
        /// Alias Device is an external device (i.e. device from another project)?
        /// </summary>
        [Obsolete(
            message:"'SafetyAliasDevice.IsExternal' property will be removed soon. Please use the property 'SafetyAliasDevice.LinkingMode' instead.",
            error: true)]
        public virtual bool IsExternal
        {
            // External when either the own flag is set or the directory's target system config
            // says external; a missing directory or config counts as not external.
            get
            {
				if (mIsExternal)
					return true;
				return AliasDeviceDirectory?.TargetSystemConfig != null && AliasDeviceDirectory.TargetSystemConfig.IsExternal;
            }
            set
            {
                mIsExternal = value;
            }
        }

        /// <summary>
        /// The getter reports an effective mode derived from the stored one; Load, CopyFrom and
        /// WriteXmlStart all go through this derived value except where they assign the field
        /// directly.
        /// </summary>
        public override LinkingModeEnum LinkingMode
        {
            get
            {
                // An Automatic device in an external target system cannot be linked automatically,
                // so it is reported as Manual while the stored value stays Automatic.
                if (LinkingModeEnum.Automatic == mLinkingMode
                    && AliasDeviceDirectory?.TargetSystemConfig != null 
                    && AliasDeviceDirectory.TargetSystemConfig.IsExternal)
                {
                    return LinkingModeEnum.Manual;
                }
                // A Local device whose Type the target's supported local configurations reject is
                // reported as Manual. If no such configuration list exists, Local is kept.
                if (LinkingModeEnum.Local == mLinkingMode
                    && AliasDeviceDirectory?.TargetSystemConfig != null
                    && AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations != null
                    && !AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(this.Type))
                {
                    return LinkingModeEnum.Manual;
                }
                return mLinkingMode;
            }
            set
            {
                // Connection numbers depend on which devices are local, so they are recalculated
                // only when the change crosses the Local boundary. For example, Manual to Local
                // recalculates and Automatic to Manual does not. The comparison uses the raw
                // field, not the effective value.
                bool recalc = (value == LinkingModeEnum.Local) != (mLinkingMode == LinkingModeEnum.Local);
                mLinkingMode = value;
                if (recalc)
                {
                    AliasDeviceDirectory?.RecalcConnectionNos();
                }
            }
        }

        public virtual int ConnectionId { get; set; }

        public ConnectionModeEnum ConnectionMode
        {
            get
            {
                // The low 8 bits of the combined value hold the mode. For example, 0x00000201
                // gives mode 0x01.
                return (ConnectionModeEnum)((uint)this.ConnectionTypeAndMode & 0xFF);
            }

            protected set
            {
                // The current type (upper bits) is ORed with the new mode, so the old mode bits
                // are dropped. The result goes through the ConnectionTypeAndMode setter and is
                // rejected if that combination is not allowed.
                this.ConnectionTypeAndMode = (ConnectionTypeAndModeEnum)((uint)this.ConnectionType | (uint)value);
            }
        }

        public ConnectionTypeEnum ConnectionType
        {
            get
            {
                // The upper 24 bits hold the type. For example, 0x00000201 gives type 0x00000200.
                return (ConnectionTypeEnum)((uint)this.ConnectionTypeAndMode & 0xFFFFFF00);
            }

            protected set
            {
                // Keeps the current mode in the low byte and combines it with the new type; the
                // combined value must be in the allowed list.
                this.ConnectionTypeAndMode = (ConnectionTypeAndModeEnum)((uint)this.ConnectionMode | (uint)value);
            }
        }

        public virtual ConnectionTypeAndModeEnum ConnectionTypeAndMode
        {
            get
            {
                // A stored value not in the allowed list is replaced by the first allowed entry,
                // so this getter can change state. A null list skips the check and returns the
                // stored value.
                if (this.PossibleConnectionTypeAndModes != null && !this.PossibleConnectionTypeAndModes.Contains(this.mConnectionTypeAndMode))
                {
                    mConnectionTypeAndMode = this.PossibleConnectionTypeAndModes[0];
                }
                return this.mConnectionTypeAndMode;
            }

            set
            {
                // Only combinations listed in PossibleConnectionTypeAndModes are accepted;
                // anything else throws ArgumentException with the offending value in the message.
                if (!this.PossibleConnectionTypeAndModes.Contains(value))
                {
                    throw new ArgumentException(string.Format(ErrorLists.SafetyAliasDevice_ConnectionTypeAndMode_NotInTheListAllowedValue, value));
                }

                if (value != this.mConnectionTypeAndMode)
                {
                    this.mConnectionTypeAndMode = value;
                }
            }
        }

        /// <summary>
        /// Get the safety type (standard or high demand) of this alias device.
        /// </summary>
        public override IoSafetyType SafetyType => ConnectionTypeEnumConverter.ToIoSafetyType(ConnectionType);

        /// <summary>
        /// Starts at 0 after construction; the 1.2 loader resets it to DefaultWatchdog before
        /// reading the stored value.
        /// </summary>
        public virtual int Watchdog { get; set; }
        /// <summary>
        /// Set to 100 by the constructor; subclasses can change it, together with the optional
        /// limits below.
        /// </summary>
        public int DefaultWatchdog { get; protected set; }
        public int? MinWatchdog { get; protected set; }
        public int? MaxWatchdog { get; protected set; }

        /// <summary>
        /// Stored as uint, but on load only values from 0 through int.MaxValue are accepted.
        /// </summary>
        public virtual uint SafeAddress { get; set; }

        /// <summary>
        /// Map the 'State' of the safety device?
        /// </summary>
        public bool MapState
        {
            get
            {
                // Local devices never map State, whatever was stored.
                if (this.LinkingMode == LinkingModeEnum.Local)
                {
                    return false;
                }

                return this.mMapState;
            }

            set
            {
                this.mMapState = value;
            }
        }

        /// <summary>
        /// Map the 'Diag' of the safety device?
        /// </summary>
        public bool MapDiag
        {
            get
            {
                // Local devices never map Diag, whatever was stored.
                if (this.LinkingMode == LinkingModeEnum.Local)
                {
                    return false;
                }

                return this.mMapDiag;
            }

            set
            {
                this.mMapDiag = value;
            }
        }

        public virtual bool MapInputs { get; set; }
        public virtual bool MapOutputs { get; set; }

        public SafetyExchangeModes ExchangeMode
        {
            // Send for output devices, Receive otherwise, following IsOutput.
            get { return IsOutput ? SafetyExchangeModes.Send : SafetyExchangeModes.Receive; }
        }

        /// <summary>
        /// In for a device whose data type has input bits, Out for one with outputs only.
        /// </summary>
        public IoDirection Direction
        {
            get
            {
                // In when the data type can report a hardware input bit size and that size is
                // above zero; otherwise Out, including when the size cannot be determined.
                var target = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.HardwareInputT;
                return DataType.CanGetBitSize(target) && DataType.GetBitSize(target) > 0 ? IoDirection.In : IoDirection.Out;
            }
        }

        /// <summary>
        /// Bits of the device's data in its <see cref="Direction"/>.
        /// </summary>
        public uint Size
        {
            get
            {
                // Uses the hardware input bit size for In devices and the hardware output bit size
                // for Out devices.
                return DataType.GetBitSize(Direction == IoDirection.In
                    ? Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.HardwareInputT
                    : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.HardwareOutputT);
            }
        }

        /// <summary>
        /// MapLocalInputsInfo determines if source data info (e.g. language, source code...) should be generated when local input variables are mapped (XTS or XTI can be generated)
        /// and in which IEC61131-3 programming language (ST or FBD).
        /// </summary>
        public virtual MapIoInfoDataMode MapLocalInputsInfoDataMode => MapIoInfoDataMode.None;

        /// <summary>
        /// MapLocalOutputsInfo determines if source data info (e.g. language, source code...) should be generated when local output variables are mapped (XTS can be generated)
        /// and in which IEC61131-3 programming language (ST).
        /// </summary>
        public virtual MapIoInfoDataMode MapLocalOutputsInfoDataMode => MapIoInfoDataMode.None;

        public int ConnectionNo
        {
            get
            {
                // Delegates to the owning directory, whose RecalcConnectionNos is triggered by
                // Local linking changes; a directory must be assigned.
                return (this.AliasDeviceDirectory.GetConnectionNo(this));
            }
        }

        public virtual uint ObjectId
        {
            get
            {
                // Reads 0 unless the effective linking mode is Automatic, and WriteXmlStart writes
                // this getter, so Manual and Local devices persist 0. The raw value is kept.
                if (LinkingModeEnum.Automatic == LinkingMode)
                {
                    return mObjectId;
                }
                return 0;
            }

            set
            {
                mObjectId = value;
            }
        }

        public bool ModuleFaultIsComErr { get; set; }

        /// <summary>
        /// Hides the base XPath by appending the SafetyAliasDevice element. The loaders evaluate it
        /// against the whole owner document, not relative to the node passed in.
        /// </summary>
        protected string XPath
        {
            get
            {
                return String.Format("{0}/{1}", base.XPath, XML_ROOT);
            }
        }

        public SafetyAliasDeviceComErrAck ComErrAck { get; set; }
        public virtual bool SupportsStoreProjectCrcInSlave => false;
        public virtual bool SupportsStoreSlaveProjectCrcInMaster => false;
        public virtual bool SupportsStoreMasterProjectCrcInSlave => false;
        public virtual bool SupportsReadProjectCrcFromMaster => false;
        public virtual bool CanProvideSafeTimer => false;
        public virtual bool ProvidesSafeTimer => false;
        public virtual bool CanPublishSafeTimer => false;
        public virtual bool PublishesSafeTimer => false;
        public bool UseAsSafeTimerReference
        {
            // True only when set and the device also ProvidesSafeTimer, which the base class
            // reports as false.
            get => mUseAsSafeTimerReference && ProvidesSafeTimer;
            set => mUseAsSafeTimerReference = value;
        }

        /// <summary>
        /// Applied by the 1.2 loader to every stored mode other than Local.
        /// </summary>
        protected virtual LinkingModeEnum DefaultLinkingMode => LinkingModeEnum.Automatic;
        public SafetyAliasDeviceComErrAck DynamicPortionSafetyAddress { get; set; }

        private const string XML_ROOT = "SafetyAliasDevice";
        /// <summary>
        /// Only read on load as a legacy flag; WriteXmlStart never writes it.
        /// </summary>
        private const string XML_ISEXTERNAL = "IsExternalDevice";
        private const string XML_LINKINGMODE = "LinkingMode";
        private const string XML_OBJECTID = "ObjectId";
        private const string XML_CONNID = "ConnectionId";
        private const string XML_CONNMODE = "ConnectionMode";
        private const string XML_CONNTYPE = "ConnectionType";
        private const string XML_MAPDIAG = "MapDiag";
        private const string XML_MAPINPUTS = "MapInputs";
        private const string XML_MAPOUTPUTS = "MapOutputs";
        private const string XML_MAPSTATE = "MapState";
        private const string XML_MODULEFAULTISCOMERR = "ModuleFaultIsComErr";
        private const string XML_SAFEADDR = "SafeAddress";
        private const string XML_WATCHDOG = "Watchdog";
        private const string XML_COMERRACK = "ComErrAck";
        private const string XML_USEASSAFETIMERREFERENCE = "UseAsSafeTimerReference";
        private const string XML_DYNPORTSAFEADDR = "DynPortSafeAddress";
        private const string XML_INCREMENTALDOWNLOADENABLED = "IncrementalDownloadEnabled";

        /// <summary>
        /// Enable incremental download for the device.
        /// </summary>
        public virtual bool IncrementalDownloadEnabled { get; internal set; }

        /// <summary>
        /// Both ack objects start as fresh defaults so they are never null after construction. The
        /// watchdog defaults to 100 with no lower or upper limit.
        /// </summary>
        protected SafetyAliasDevice()
        {
            ComErrAck = new SafetyAliasDeviceComErrAck();
            DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck();

            DefaultWatchdog = 100;
            MinWatchdog = null;
            MaxWatchdog = null;
        }

        /// <summary>
        /// Callers check this first; the base reports false and UpdateITcSmTreeItem throws unless a
        /// subclass overrides both.
        /// </summary>
        public virtual bool CanUpdateITcSmTreeItem()
        {
            return false;
        }

        public virtual bool UpdateITcSmTreeItem()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same pairing as the tree item update: the base reports false and UpdateTerminal throws.
        /// </summary>
        public virtual bool CanUpdateTerminal()
        {
            return false;
        }

        public virtual bool UpdateTerminal()
        {
            throw new NotImplementedException();
        }

        protected override void Load(XmlNode xnode)
        {
            // The base class loads first and sets VersionLoaded, which picks the loader below.
            base.Load(xnode);

            // Versions are matched exactly, major and minor. Each loader calls the next older one,
            // so for example 1.5 runs the 1.2, 1.4 and 1.5 reading steps.
            if (this.VersionLoaded == new Version(1, 0))
            {
                Load_1_0(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 1))
            {
                Load_1_1(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 2))
            {
                Load_1_2(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 3))
            {
                Load_1_3(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 4))
            {
                Load_1_4(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 5))
            {
                Load_1_5(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 6))
            {
                Load_1_6(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 7))
            {
                Load_1_7(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 8))
            {
                Load_1_8(xnode);
            }
            else if (this.VersionLoaded == new Version(1, 9))
            {
                Load_1_9(xnode);
            }
            else if (VersionLoaded == VersionWriting)
            {
                // Reached only for a VersionWriting not listed above; it reads like 1.9.
                Load_VersionWriting(xnode);
            }
            else
            {
                // Unknown format versions abort loading; the message shows the version as
                // major.minor.
                throw new NotImplementedException(String.Format(ErrorLists.SafetyAliasDevice_Load_LoadSdsFileVersionNotImplement, VersionLoaded.ToString(2)));
            }
        }

        protected override void CopyFrom(AliasDevice copyFrom)
        {
            // Only safety alias devices can be copied, because the settings below exist only here.
            if (!(copyFrom is SafetyAliasDevice))
            {
                throw new ArgumentException(ErrorLists.SafetyAliasDevice_CopyFrom_HasToBeSafetyAliasDevice);
            }

            base.CopyFrom(copyFrom);

            SafetyAliasDevice cast = copyFrom as SafetyAliasDevice;

            // Copies the source's effective linking mode into the field, so a source reported as
            // Manual becomes Manual here. Assigning the field skips the connection number
            // recalculation.
            this.mLinkingMode = cast.LinkingMode;
            this.ConnectionId = cast.ConnectionId;
            // The setter validates against this device's allowed list, so copying a combination
            // this device does not support throws.
            this.ConnectionTypeAndMode = cast.ConnectionTypeAndMode;
            this.Watchdog = cast.Watchdog;
            this.SafeAddress = cast.SafeAddress;
            // MapState, MapDiag and ObjectId copy the source's effective values, so a Local source
            // yields false flags and a non-Automatic source yields id 0.
            this.MapState = cast.MapState;
            this.MapDiag = cast.MapDiag;
            this.MapInputs = cast.MapInputs;
            this.MapOutputs = cast.MapOutputs;
            this.ObjectId = cast.ObjectId;
            this.ModuleFaultIsComErr = cast.ModuleFaultIsComErr;
            // Both ack objects are built with the copy constructor rather than shared with the
            // source.
            this.ComErrAck = new SafetyAliasDeviceComErrAck(cast.ComErrAck);
            this.DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck(cast.DynamicPortionSafetyAddress);
            // An ack that needs an upgrade is upgraded against the source's directory and the
            // source project's application language.
            if (this.ComErrAck.IsUpgradeNeeded)
            {
                AliasDeviceDirectory dir = copyFrom.AliasDeviceDirectory;
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl alang = cast.AliasDeviceDirectory.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;
                this.ComErrAck.Upgrade(dir, alang);
            }
            this.UseAsSafeTimerReference = cast.UseAsSafeTimerReference;
            this.IncrementalDownloadEnabled = cast.IncrementalDownloadEnabled;

        }

        private void Load_VersionWriting(XmlNode xnode)
        {
            Load_1_9(xnode);
        }

        private void Load_1_0(XmlNode xnode)
        {
        }

        private void Load_1_1(XmlNode xnode)
        {
        }

        /// <summary>
        /// Every setting is reset first, so elements missing from the file end up at defaults
        /// rather than keeping earlier values. A stored Local mode survives the reset; any other
        /// becomes DefaultLinkingMode.
        /// </summary>
        private void Load_1_2(XmlNode xnode)
        {
            if (this.mLinkingMode != LinkingModeEnum.Local)
                this.mLinkingMode = this.DefaultLinkingMode;
            this.ObjectId = 0;
            this.ConnectionId = 0;
            // Relies on the allowed list having at least one entry.
            this.ConnectionTypeAndMode = this.PossibleConnectionTypeAndModes[0];
            this.MapDiag = false;
            this.MapInputs = false;
            this.MapOutputs = false;
            this.MapState = false;
            this.ModuleFaultIsComErr = false;
            this.ComErrAck = new SafetyAliasDeviceComErrAck();
            this.SafeAddress = 0;
            this.Watchdog = this.DefaultWatchdog;
            this.UseAsSafeTimerReference = false;

            // Without a SafetyAliasDevice element the defaults set above remain.
            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(this.XPath);
            if (rootNode != null)
            {
                // Type and mode are collected separately because the file stores them as two
                // elements, then combined below.
                ConnectionTypeEnum eConnType = this.ConnectionType;
                ConnectionModeEnum eConnMode = this.ConnectionMode;

                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case XML_ISEXTERNAL:
                            bool external;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out external))
                            {
                                // Goes through the LinkingMode setter, so switching into or out of
                                // Local here recalculates connection numbers.
                                LinkingMode =  external ? LinkingModeEnum.Manual : LinkingModeEnum.Automatic;
                            }
                            break;
                        case XML_OBJECTID:
                            uint objId;
                            if (uint.TryParse(node.InnerText, out objId))
                            {
                                this.ObjectId = objId;
                            }
                            break;
                        case XML_CONNID:
                            int id;
                            if (int.TryParse(node.InnerText, out id))
                            {
                                this.ConnectionId = id;
                            }
                            break;
                        case XML_CONNMODE:
                            ConnectionModeEnum mode;
                            if (Enum.TryParse(node.InnerText, out mode))
                            {
                                eConnMode = mode;
                            }
                            break;
                        case XML_CONNTYPE:
                            ConnectionTypeEnum type;
                            if (Enum.TryParse(node.InnerText, out type))
                            {
                                eConnType = type;
                            }
                            break;
                        case XML_MAPDIAG:
                            bool mapDiag;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out mapDiag))
                            {
                                this.MapDiag = mapDiag;
                            }
                            break;
                        case XML_MAPINPUTS:
                            bool mapIn;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out mapIn))
                            {
                                this.MapInputs = mapIn;
                            }
                            break;
                        case XML_MAPOUTPUTS:
                            bool mapOut;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out mapOut))
                            {
                                this.MapOutputs = mapOut;
                            }
                            break;
                        case XML_MAPSTATE:
                            bool mapState;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out mapState))
                            {
                                this.MapState = mapState;
                            }
                            break;
                        case XML_MODULEFAULTISCOMERR:
                            bool err;
                            if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(node.InnerText, out err))
                            {
                                this.ModuleFaultIsComErr = err;
                            }
                            break;
                        case XML_SAFEADDR:
                            int intAddr;
                            // Negative numbers or ones above int.MaxValue fail this check and
                            // leave SafeAddress at 0.
                            if (int.TryParse(node.InnerText, out intAddr) && intAddr >= 0)
                            {
                                this.SafeAddress = (uint)intAddr;
                            }
                            break;
                        case XML_WATCHDOG:
                            int wd;
                            if (int.TryParse(node.InnerText, out wd))
                            {
                                this.Watchdog = wd;
                            }
                            break;
                        case XML_COMERRACK:
                            // Ack data is ignored for devices that do not support it; the fresh
                            // default from the reset stays.
                            if (this.IsComErrAckSupported)
                            {
                                this.ComErrAck = new SafetyAliasDeviceComErrAck(node);
                            }
                            break;
                    }

                    // Recombined after every child element, bypassing the setter's list check. The
                    // ConnectionTypeAndMode getter later replaces an unsupported combination with
                    // the first allowed one. With no child elements this line never runs and the
                    // reset value stays.
                    this.mConnectionTypeAndMode = (ConnectionTypeAndModeEnum)((uint)eConnType | (uint)eConnMode);
                }
            }
        }

        private void Load_1_3(XmlNode xnode)
        {
            this.Load_1_2(xnode);
        }

        private void Load_1_4(XmlNode xnode)
        {
            this.Load_1_3(xnode);

            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(this.XPath);

            if (rootNode != null)
            {
                // Format 1.4 added an explicit linking mode, which overrides whatever the legacy
                // IsExternalDevice flag produced in the 1.2 step.
                if (rootNode.SelectSingleNode(XML_LINKINGMODE) is XmlElement elementLinkingMode
                    && Enum.TryParse(elementLinkingMode.InnerText, out LinkingModeEnum linkingMode))
                {
                    // Uses the setter, so crossing the Local boundary recalculates connection
                    // numbers.
                    LinkingMode = linkingMode;
                }
            }
        }

        private void Load_1_5(XmlNode xnode)
        {
            this.Load_1_4(xnode);

            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(this.XPath);

            if (rootNode != null)
            {
                // The stored flag is kept even if the device does not provide a safe timer; the
                // getter then still reports false.
                XmlElement elementUseAsSafeTimerReference = rootNode.SelectSingleNode(
                    XML_USEASSAFETIMERREFERENCE) as XmlElement;
                if (elementUseAsSafeTimerReference != null)
                {
                    bool useAsSafeTimerReference;
                    if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(elementUseAsSafeTimerReference.InnerText,
                        out useAsSafeTimerReference))
                    {
                        UseAsSafeTimerReference = useAsSafeTimerReference;
                    }
                }

                // For supporting devices, a missing element yields a fresh default, so any earlier
                // value is replaced. Non-supporting devices keep what they had.
                if (IsDynamicPortionSafetyAddressSupported)
                {
                    XmlElement elementDynPortSafeAddr = rootNode.SelectSingleNode(
                        XML_DYNPORTSAFEADDR) as XmlElement;
                    if (elementDynPortSafeAddr != null)
                    {
                        DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck(elementDynPortSafeAddr);
                    }
                    else
                    {
                        DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck();
                    }
                }
            }
        }

        private void Load_1_6(XmlNode xnode)
        {
            this.Load_1_5(xnode);
        }

        private void Load_1_7(XmlNode xnode)
        {
            this.Load_1_6(xnode);
        }

        private void Load_1_8(XmlNode xnode)
        {
            this.Load_1_7(xnode);

            // Reset first so a file without the element leaves incremental download off. The
            // writer only stores the element when the mode is Local and the flag is true.
            this.IncrementalDownloadEnabled = false;

            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(this.XPath);

            if (rootNode != null)
            {
                XmlElement existingElement = rootNode.SelectSingleNode(
                    XML_INCREMENTALDOWNLOADENABLED) as XmlElement;
                if (existingElement != null)
                {
                    bool isIncrementalDownloadEnabled;
                    if (TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(existingElement.InnerText,
                        out isIncrementalDownloadEnabled))
                    {
                        IncrementalDownloadEnabled = isIncrementalDownloadEnabled;
                    }
                }
            }
        }

        private void Load_1_9(XmlNode xnode)
        {
            Load_1_8(xnode);
        }

        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            // The base writes its content first; this element is nested inside it and left open
            // for WriteXmlEnd.
            bool result = base.WriteXmlStart(xmlWriter);

            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                xmlWriter.WriteElementString(XML_OBJECTID, XmlConvert.ToString(this.ObjectId));
                // Writes the effective mode, so an Automatic device in an external target is saved
                // as Manual.
                xmlWriter.WriteElementString(XML_LINKINGMODE, LinkingMode.ToString());
                xmlWriter.WriteElementString(XML_CONNID, XmlConvert.ToString(this.ConnectionId));
                xmlWriter.WriteElementString(XML_CONNMODE, this.ConnectionMode.ToString());
                xmlWriter.WriteElementString(XML_CONNTYPE, this.ConnectionType.ToString());
                xmlWriter.WriteElementString(XML_MAPDIAG, XmlConvert.ToString(this.MapDiag));
                xmlWriter.WriteElementString(XML_MAPINPUTS, XmlConvert.ToString(this.MapInputs));
                xmlWriter.WriteElementString(XML_MAPOUTPUTS, XmlConvert.ToString(this.MapOutputs));
                xmlWriter.WriteElementString(XML_MAPSTATE, XmlConvert.ToString(this.MapState));
                xmlWriter.WriteElementString(XML_MODULEFAULTISCOMERR, XmlConvert.ToString(this.ModuleFaultIsComErr));
                xmlWriter.WriteElementString(XML_SAFEADDR, XmlConvert.ToString(this.SafeAddress));
                // Optional elements are written only for supporting devices, matching the loader's
                // checks. Nested write results are ANDed into the result.
                if (IsDynamicPortionSafetyAddressSupported && this.DynamicPortionSafetyAddress != null)
                {
                    xmlWriter.WriteStartElement(XML_DYNPORTSAFEADDR);
                    result &= this.DynamicPortionSafetyAddress.WriteXml(AliasDevice.VersionWriting, xmlWriter);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteElementString(XML_WATCHDOG, XmlConvert.ToString(this.Watchdog));
                if (this.IsComErrAckSupported)
                {
                    xmlWriter.WriteStartElement(XML_COMERRACK);
                    result &= this.ComErrAck.WriteXml(AliasDevice.VersionWriting, xmlWriter);
                    xmlWriter.WriteEndElement();
                }
                // Written only when the device can and does provide a safe timer; otherwise the
                // element is absent on load and the 1.2 reset value false remains.
                if (CanProvideSafeTimer && ProvidesSafeTimer)
                {
                    xmlWriter.WriteElementString(XML_USEASSAFETIMERREFERENCE, XmlConvert.ToString(this.UseAsSafeTimerReference));
                }

                // Written only when the mode is Local and the flag is true; every other case loads
                // back as false.
                if (LinkingMode == LinkingModeEnum.Local && this.IncrementalDownloadEnabled)
                {
                    xmlWriter.WriteElementString(XML_INCREMENTALDOWNLOADENABLED, XmlConvert.ToString(this.IncrementalDownloadEnabled));
                }


            }
            catch
            {
                // Any writer exception turns into a false result instead of propagating, which may
                // leave the XML partly written.
                result = false;
            }

            return result;
        }

        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool result = true;

            try
            {
                // Closes this class's SafetyAliasDevice element before the base closes its own,
                // mirroring the order in WriteXmlStart.
                xmlWriter.WriteEndElement();
                result = base.WriteXmlEnd(xmlWriter);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Check before calling GetSafeParameterBytes, which throws in the base class.
        /// </summary>
        public virtual bool CanGetSafeParameterBytes()
        {
            return false;
        }
        public virtual byte[] GetSafeParameterBytes()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same pairing for the local variant: the base reports false and
        /// GetLocalSafeParameterBytes throws.
        /// </summary>
        public virtual bool CanGetLocalSafeParameterBytes()
        {
            return false;
        }
        public virtual byte[] GetLocalSafeParameterBytes()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each Can and Do method for import, export and documentation reports false in the base
        /// class, and the export and documentation ones give null outputs.
        /// </summary>
        public virtual bool CanImportParameters(IEnumerable<string> parameters)
        {
            return false;
        }

        public virtual bool ImportParameters(IEnumerable<string> parameters)
        {
            return false;
        }

        public virtual bool CanImportParameters(byte[] parameters)
        {
            return false;
        }

        public virtual bool ImportParameters(byte[] parameters)
        {
            return false;
        }

        public virtual bool CanExportParameters(out IList<string> parameters)
        {
            parameters = null;
            return false;
        }

        public virtual bool ExportParameters(out IList<string> parameters, out IList<string> paramNames)
        {
            parameters = null;
            paramNames = null;
            return false;
        }

        public virtual bool CanExportParameters(out byte[] parameters)
        {
            parameters = null;
            return false;
        }

        public virtual bool ExportParameters(out byte[] parameters)
        {
            parameters = null;
            return false;
        }

        public virtual bool CanGetDocumentationParameters()
        {
            return false;
        }

        public virtual bool GetDocumentationParameters(out IList<string> parameters, out IList<string> paramNames)
        {
            parameters = null;
            paramNames = null;
            return false;
        }

        public virtual bool CanGetMultiSettingParameters()
        {
            return false;
        }

        public virtual bool GetMultiSettingParameters(out IList<Tuple<string, string, object, IEnumerable<object>>> parameters)
        {
            parameters = null;
            return false;
        }

        /// <summary>
        /// Setting is allowed exactly when getting is, unless a subclass overrides this.
        /// </summary>
        public virtual bool CanSetMultiSettingParameter()
        {
            return CanGetMultiSettingParameters();
        }

        public virtual bool SetMultiSettingParameter(string name, object value)
        {
            // The base applies nothing and returns the Can result, which is false by default.
            return CanSetMultiSettingParameter();
        }

        public virtual CheckAutoLinkTargetResult CheckAutoLinkedTarget()
        {
            // The base offers no auto-link check and always reports Error_NotImplemented.
            return CheckAutoLinkTargetResult.Error_NotImplemented;
        }

        public virtual CheckAutoLinkTargetResult CheckAutoLinkedTarget(out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos, out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos)
        {
            // Both info lists are null, not empty, in the base class.
            txPdoAutoLinkInfos = null;
            rxPdoAutoLinkInfos = null;
            return CheckAutoLinkTargetResult.Error_NotImplemented;
        }

    }
}
