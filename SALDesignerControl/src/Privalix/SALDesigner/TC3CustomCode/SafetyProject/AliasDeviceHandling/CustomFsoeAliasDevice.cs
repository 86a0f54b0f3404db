/*
 * Models a configurable FSoE alias device whose process image is built from protocol fields plus
 * user-defined safe data I/Os. Message sizes set through InputMessageSize and OutputMessageSize,
 * or bit sizes given through the customizable process image interface, drive the InitializeIO
 * overloads. Each of those rebuilds one direction of the shared mIOs list and keeps the other.
 * Safe user parameters, watchdog and connection type feed the parameter bytes and the import,
 * export and documentation members, most of which apply only in FSoE master mode with
 * Tc2ConnectionType 0. Load dispatches on the stored file version, and WriteXmlStart and
 * WriteXmlEnd write a Messages element with attributes and IO child elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Offers only FSoE master or slave modes, manual linking, one channel and no internal I/Os.
    /// Every I/O lives in mIOs, which holds the protocol fields and data fields of both directions.
    /// Each direction's block is appended sorted by message bit offset whenever it is rebuilt.
    /// </summary>
    public class CustomFsoeAliasDevice : FsoeAliasDevice, ICustomizableProcessImageAliasDevice
    {
        // Values for VS Designer
        private const string XML_ROOT = "Messages";
        /// <summary>
        /// Attribute names on the Messages element, written by WriteXmlStart and read back by
        /// LoadVersion1_2 and LoadVersion1_7; renaming them stops existing files from loading these
        /// values.
        /// </summary>
        private const string XML_INPUTMESSAGESIZE = "InputMessageSize";
        private const string XML_OUTPUTMESSAGESIZE = "OutputMessageSize";
        private const string XML_TC2CONNECTIONTYPE = "Tc2ConnectionType";
        private const string XML_CUSTOMFSOECONNECTIONGUID = "CustomFSoEConnectionId";
        private const string XML_CUSTOMSAFEUSERPARAMETER = "CustomSafeUserParameters";
        /// <summary>
        /// Upper bound for the generated message sizes. The constructor also caps at 1500, so 255
        /// is the effective limit, and that largest size gives (255 - 3) / 2 = 126 data bytes.
        /// </summary>
        private const int MaxSizeExternalFSoEConnection = 255;

        /// <summary>
        /// Set by CreateMappingTo(Guid), copied by CopyFrom and persisted only when it is not
        /// Guid.Empty.
        /// </summary>
        private Guid mCustomFsoeConnectionGuid;

        /// <summary>
        /// Created lazily by AutoLinkingHelper once the project package can be reached.
        /// </summary>
        private CustomFsoeAliasDeviceAutomaticLinkingHelper mAutoLinkingHelper;
        /// <summary>
        /// Cached on the first read of PossibleConnectionTypeAndModes.
        /// </summary>
        private ReadOnlyCollection<ConnectionTypeAndModeEnum> mPossibleConnectionTypeAndModes;
        /// <summary>
        /// Holds the single channel created in the constructor.
        /// </summary>
        private List<IAliasDeviceChannel> mChannels;
        /// <summary>
        /// Every I/O of both directions: protocol fields (Cmd, CRCs, ConnID) and data fields. The
        /// InitializeIO overloads replace this reference with a new list, so keeping the old list
        /// does not track later changes.
        /// </summary>
        private List<CustomSafetyAliasDeviceIO> mIOs;
        private FsoeDataType mDataType;
        /// <summary>
        /// Allowed FSoE message sizes in bytes: 6, then 7, 11, 15 and so on in steps of 4 up to
        /// 255. Each step of 4 adds two data bytes and one 2-byte CRC.
        /// </summary>
        private ReadOnlyCollection<int> mPossibleMessageSizes;

        /// <summary>
        /// Stored safe user parameters. SafeUserParameters hands out this list only in FSoE master
        /// mode with Tc2ConnectionType 0.
        /// </summary>
        private List<byte> mCustomSafeUserParameters;

        /// <summary>
        /// Built on first use by CustomizeProcessImageDataTypes.
        /// </summary>
        private List<CustomizeProcessImageDataType> mCustomizeProcessImageDataTypes;

        /// <summary>
        /// Return a list of possible payload data frame sizes.
        /// </summary>
        public ReadOnlyCollection<int> PossibleMessageSizes { get { return new ReadOnlyCollection<int>(this.mPossibleMessageSizes); } }

        /// <summary>
        /// Return the max. size in bytes of the safe user in data.
        /// </summary>
        /// <remarks>
        /// Will result in an ArgumentException if set to an invalid value
        /// 
        /// Should be set prior to Output Message Size as the I/Os might get recreated.
        /// </remarks>
        public int InputMessageSize
        {
            // The size is derived from the I/Os, not stored: all In I/Os are summed, protocol
            // fields included. Example for size 7: Cmd 8 + CRC 16 + ConnID 16 + data 16 = 56 bits,
            // and (56 + 7) / 8 = 7 bytes. A null list gives 6, while an empty list, as right after
            // construction, gives 0.
            get
            {
                if (this.mIOs == null)
                { return 6; }
                return (this.mIOs.Where(io => io.Direction == IoDirection.In)
                    .Sum(io => io.BitSize) + 7) / 8; // Size in bytes (rounded up)
            }
            // Validation runs before the comparison, so an invalid value throws even when nothing
            // would change. A valid value equal to the current size leaves the I/Os untouched; any
            // other valid value rebuilds only the In direction.
            set
            {
                // A null list counts as 48 bits, the 6-byte minimum.
                var oValue = this.mIOs == null ? 48 : this.mIOs.Where(io => io.Direction == IoDirection.In)
                    .Sum(io => io.BitSize); // Size in bits
                oValue = (oValue + 7) / 8; // Size in bytes (rounded up)
                if (!this.mPossibleMessageSizes.Contains(value))
                { throw new ArgumentException(string.Format("'{0}' is not a valid FSoE message size.", value)); }
                if (value != oValue)
                { InitializeIO(IoDirection.In, value); }
            }
        }
        /// <summary>
        /// Return the max. size in bytes of the safe user out data.
        /// </summary>
        /// <remarks>
        /// Will result in an ArgumentException if set to an invalid value
        /// 
        /// Should be set prior to Output Message Size as the I/Os might get recreated.
        /// </remarks>
        public int OutputMessageSize
        {
            // Same derivation as InputMessageSize, summed over the Out I/Os.
            get
            {
                if (this.mIOs == null)
                { return 6; }
                return (this.mIOs.Where(io => io.Direction == IoDirection.Out)
                    .Sum(io => io.BitSize) + 7) / 8; // Size in bytes (rounded up)
            }
            // Mirrors the InputMessageSize setter for the Out direction; the rebuild carries the
            // In I/Os over unchanged.
            set
            {
                var oValue = this.mIOs == null ? 48 : this.mIOs.Where(io => io.Direction == IoDirection.Out)
                    .Sum(io => io.BitSize); // Size in bits
                oValue = (oValue + 7) / 8; // Size in bytes (rounded up)
                if (!this.mPossibleMessageSizes.Contains(value))
                { throw new ArgumentException(string.Format("'{0}' is not a valid FSoE message size.", value)); }
                if (value != oValue)
                { InitializeIO(IoDirection.Out, value); }
            }
        }

        /// <summary>
        /// Connection type which will be used on target system.
        /// </summary>
        public int Tc2ConnectionType { get; set; }

        /// <summary>
        /// Get/Set an user defined safe user parameter configuration.
        /// </summary>
        public List<byte> SafeUserParameters
        {
            // Three cases. Any mode other than FSoE master gets a fresh empty list. A nonzero
            // Tc2ConnectionType gets a fresh list of four zero bytes. Otherwise the stored list is
            // returned, created empty if null. Only in that last case does changing the result
            // change the device, and WriteXmlStart tests for that case by reference equality.
            get
            {
                if (ConnectionTypeAndModeEnum.FSoE_master != this.ConnectionTypeAndMode)
                { return new List<byte>(); }
                if (this.Tc2ConnectionType != 0)
                { return new List<byte>(new byte[4]); }
                if (this.mCustomSafeUserParameters == null)
                { this.mCustomSafeUserParameters = new List<byte>(); }
                return this.mCustomSafeUserParameters;
            }
            // Stores the reference as given, including null; the getter replaces a null with an
            // empty list on its next read in master mode with type 0.
            set
            {
                this.mCustomSafeUserParameters = value;
            }
        }

        public override bool CanProvideSafeTimer
        {
            get { return true; }
        }
        /// <summary>
        /// True when at least one In I/O is flagged as safe timer; false while mIOs is null.
        /// </summary>
        public override bool ProvidesSafeTimer
        {
            get { return mIOs != null && mIOs.Any(io => io.IsSafeTimer && io.Direction == IoDirection.In); }
        }

        public override bool CanPublishSafeTimer
        {
            get { return true; }
        }
        /// <summary>
        /// Returns true if any IO is an SafeTimer output.
        /// </summary>
        public override bool PublishesSafeTimer
        {
            get { return mIOs != null && mIOs.Any(io => io.IsSafeTimer && IoDirection.Out == io.Direction); }
        }

        /// <summary>
        /// Assigned only by CreateMappingTo(Guid), CopyFrom and LoadVersion1_2/LoadVersion1_7.
        /// </summary>
        public Guid CustomFsoeConnectionGuid
        {
            get { return mCustomFsoeConnectionGuid; }
            private set
            {
                mCustomFsoeConnectionGuid = value;
            }
        }

        /// <summary>
        /// Sets up the size list, one channel and an empty I/O list, but no protocol fields yet.
        /// I/Os are filled in later through Initialize, a Load or a size setter. The subType is
        /// kept in Type so Clone can recreate the same variant.
        /// </summary>
        public CustomFsoeAliasDevice(int subType)
        {
            this.LinkingMode = LinkingModeEnum.Manual;
            this.Type = new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, subType);

            var oPossibleMessageSizes = new List<int>();
            oPossibleMessageSizes.Add(6);
            // Starting at 7 in steps of 4, the loop yields 7, 11, ..., 255, so with the leading 6
            // the list has 64 entries.
            for (int i = 7; i <= Math.Min(MaxSizeExternalFSoEConnection, 1500); i += 4)
            {
                oPossibleMessageSizes.Add(i);
            }
            this.mPossibleMessageSizes = new ReadOnlyCollection<int>(oPossibleMessageSizes);

            this.mChannels = new List<IAliasDeviceChannel>();
            // The channel is bound to this device; Channels returns copies of this one-element
            // list.
            this.mChannels.Add(new CustomSafetyAliasDeviceChannel(this));
            this.mIOs = new List<CustomSafetyAliasDeviceIO>();
        }

        /// <summary>
        /// Looks up this device's connection type string by Tc2ConnectionType. Support is reported
        /// when that string contains any entry of TargetSystemHSafetyPLCSubTypes as a substring and
        /// the device is in master mode. AliasDeviceDirectory, its project node and a package of
        /// type SafetyApplicationLanguagePackage must be present, otherwise the getter throws.
        /// </summary>
        public override bool SupportsStoreProjectCrcInSlave
        {
            get
            {
                var oImplementedByDevice = false;
                var oSafetyApplicationLanguageExtensionPackage = ((SafetyApplicationLanguagePackage)this.AliasDeviceDirectory.SafetyProjectNode.Package);
                string connectionType = oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[Tc2ConnectionType];
                // A null or empty type string skips the search and leaves the result false.
                if (!string.IsNullOrEmpty(connectionType))
                {
                    foreach (var targetSystemHSafetyPlcSubtype in oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes)
                    {
                        if (connectionType.Contains(targetSystemHSafetyPlcSubtype))
                        {
                            oImplementedByDevice = true;
                            break;
                        }
                    }
                }

                // Using &= means the mode check can only clear a match, never create one.
                oImplementedByDevice &= this.ConnectionMode == ConnectionModeEnum.master;

                return oImplementedByDevice;
            }
        }
        
        /// <summary>
        /// Uses the LogicType2 subtype list instead and requires master mode. It also needs the
        /// stored target system configuration to support backup and restore for user
        /// administration.
        /// </summary>
        public override bool SupportsStoreSlaveProjectCrcInMaster
        {
            get
            {
                var oImplementedByDevice = false;
                var oSafetyApplicationLanguageExtensionPackage = ((SafetyApplicationLanguagePackage)this.AliasDeviceDirectory.SafetyProjectNode.Package);
                string connectionType = oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[Tc2ConnectionType];
                if (!string.IsNullOrEmpty(connectionType))
                {
                    foreach (var targetSystemHSafetyPlcSubtype in oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypesLogicType2())
                    {
                        if (connectionType.Contains(targetSystemHSafetyPlcSubtype))
                        {
                            oImplementedByDevice = true;
                            break;
                        }
                    }
                }

                oImplementedByDevice &= this.ConnectionMode == ConnectionModeEnum.master;
                // SafetyFileNode.ProjectMgr must be a SafetyProjectNode whose target system
                // handler holds a stored configuration.
                oImplementedByDevice &= ((SafetyProjectNode)this.SafetyFileNode.ProjectMgr).TargetSystemHandler.StoredTargetSystemConfig.IsSupportedBackupRestoreForUserAdmin;

                return oImplementedByDevice;
            }
        }

        /// <summary>
        /// Same subtype list as SupportsStoreProjectCrcInSlave, but it requires slave mode and also
        /// the backup and restore check.
        /// </summary>
        public override bool SupportsStoreMasterProjectCrcInSlave
        {
            get
            {
                var oImplementedByDevice = false;
                var oSafetyApplicationLanguageExtensionPackage = ((SafetyApplicationLanguagePackage)this.AliasDeviceDirectory.SafetyProjectNode.Package);
                string connectionType = oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[Tc2ConnectionType];
                if (!string.IsNullOrEmpty(connectionType))
                {
                    foreach (var targetSystemHSafetyPlcSubtype in oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes)
                    {
                        if (connectionType.Contains(targetSystemHSafetyPlcSubtype))
                        {
                            oImplementedByDevice = true;
                            break;
                        }
                    }
                }

                oImplementedByDevice &= this.ConnectionMode == ConnectionModeEnum.slave;
                oImplementedByDevice &= ((SafetyProjectNode)this.SafetyFileNode.ProjectMgr).TargetSystemHandler.StoredTargetSystemConfig.IsSupportedBackupRestoreForUserAdmin;

                return oImplementedByDevice;
            }
        }

        /// <summary>
        /// LogicType2 subtype list, slave mode and the backup and restore check: the slave
        /// counterpart of SupportsStoreSlaveProjectCrcInMaster.
        /// </summary>
        public override bool SupportsReadProjectCrcFromMaster
        {
            get
            {
                var oImplementedByDevice = false;
                var oSafetyApplicationLanguageExtensionPackage = ((SafetyApplicationLanguagePackage)this.AliasDeviceDirectory.SafetyProjectNode.Package);
                string connectionType = oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[Tc2ConnectionType];
                if (!string.IsNullOrEmpty(connectionType))
                {
                    foreach (var targetSystemHSafetyPlcSubtype in oSafetyApplicationLanguageExtensionPackage.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypesLogicType2())
                    {
                        if (connectionType.Contains(targetSystemHSafetyPlcSubtype))
                        {
                            oImplementedByDevice = true;
                            break;
                        }
                    }
                }

                oImplementedByDevice &= this.ConnectionMode == ConnectionModeEnum.slave;
                oImplementedByDevice &= ((SafetyProjectNode)this.SafetyFileNode.ProjectMgr).TargetSystemHandler.StoredTargetSystemConfig.IsSupportedBackupRestoreForUserAdmin;

                return oImplementedByDevice;
            }
        }

        /// <summary>
        /// List containing the possible connection types.
        /// </summary>
        public override ReadOnlyCollection<ConnectionTypeAndModeEnum> PossibleConnectionTypeAndModes
        {
            // Built once; every later read returns the same read-only instance.
            get
            {
                if (this.mPossibleConnectionTypeAndModes == null)
                {
                    this.mPossibleConnectionTypeAndModes = new ReadOnlyCollection<ConnectionTypeAndModeEnum>
                    (
                        new List<ConnectionTypeAndModeEnum>
                        {
                            ConnectionTypeAndModeEnum.FSoE_master,
                            ConnectionTypeAndModeEnum.FSoE_slave
                        }
                    );
                }
                return this.mPossibleConnectionTypeAndModes;
            }
        }

		/// <summary>
		/// Returns true if it is possible to map to "ComErrAck" bit of target system.
		/// </summary>
		public override bool IsComErrAckSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true if
		/// 
		/// - The device is an FSoE slave
		/// - The compiler can decide on its own whether it has to be handled with or without Extended Safety Address.
		/// 
		/// </summary>
		public override bool IsDynamicPortionSafetyAddressSupported
		{
			get
			{
				return ConnectionMode == ConnectionModeEnum.slave;
			}
		}

        /// <summary>
        /// Return the list of all safe IO bit entries for user defined I/Os.
        /// </summary>
        public override List<IAliasDeviceIO> IOs
        {
            // Returns a new list on each call, so adding or removing entries in the result does
            // not change the device; the I/O objects themselves are shared.
            get
            {
                return this.mIOs.Cast<IAliasDeviceIO>().ToList();
            }
        }

        /// <summary>
        /// Return a list of all channels of this device.
        /// </summary>
        /// <remarks>Every safe IO bit entry has a safe state channel</remarks>
        public override List<IAliasDeviceChannel> Channels { get { return this.mChannels.Cast<IAliasDeviceChannel>().ToList(); } }

        /// <summary>
        /// Returns a list of all safe IO bit entries of the safe slave connection.
        /// </summary>
        /// <remarks>The returned list contains cloned elements and is not synchronized!</remarks>
        public override List<IAliasDeviceIO> InternalIOs
        {
            // Always empty, in line with CanHaveInternalIOs returning false.
            get { return new List<IAliasDeviceIO>(); }
        }

        /// <summary>
        /// Return a list of all channels of the safety slave connection of this device.
        /// </summary>
        /// <remarks>Every safe IO bit entry has a safe state channel</remarks>
        public override List<IAliasDeviceChannel> InternalChannels { get { return new List<IAliasDeviceChannel>(); } }

        public override bool CanHaveInternalIOs { get { return false; } }

        public override AliasDeviceDataType DataType 
        { 
            // Created on first read and reused afterwards.
            get 
            {
                if (this.mDataType == null)
                { this.mDataType = new FsoeDataType(this); }
                return this.mDataType;
            } 
        }

        #region Serialization

        /// <summary>
        /// Declared without override, so it hides the base member. Calls through this type, as in
        /// LoadVersion1_2 and LoadVersion1_7, get the base path with /Messages appended.
        /// </summary>
        public string XPath
        {
            get
            {
                return string.Format("{0}/{1}", base.XPath, XML_ROOT);
            }
        }

        #endregion

        /// <summary>
        /// Returns true if current device type is created only by the Privalix Scan !
        /// </summary>
        [Obsolete("'CustomFsoeAliasDevice.IsExternal' property will be removed soon. " +
                  "Please use the property 'CustomFsoeAliasDevice.LinkingMode' instead.", error: true)]
        public override bool IsExternal
        {
            // Marked obsolete with error: true, so any compiled reference to this property fails.
            // The getter reports true and the setter only forces manual linking.
            get { return true; }
            set { LinkingMode = LinkingModeEnum.Manual; }
        }
        /// <summary>
        /// The getter reports Manual whatever the setter passed on to the base.
        /// </summary>
        public override LinkingModeEnum LinkingMode
        {
            get { return LinkingModeEnum.Manual; }
            set { base.LinkingMode = value; }
        }
        protected override LinkingModeEnum DefaultLinkingMode
        {
            get { return LinkingModeEnum.Manual; }
        }

        /// <summary>
        /// Get/Set the watchdog time in milliseconds.
        /// </summary>
        public override int Watchdog
        {
            get
            {
                return base.Watchdog;
            }
            // Values outside 0..65535 are dropped without error and the previous watchdog stays.
            // For values set here, this keeps the ushort cast in GetNonSraParameterBytes lossless.
            set
            {
                if (0 <= value && value <= UInt16.MaxValue) // restrict to UINT16
                {
                    base.Watchdog = value;
                }
            }
        }

        /// <summary>
        /// Returns the byte representation of the user defined parameters or null if not supported.
        /// </summary>
        /// <returns></returns>
        public override byte[] GetNonSraParameterBytes()
        {
            // Builds a little-endian block: a 2-byte version 2, a 2-byte watchdog, a 2-byte
            // parameter length, then the parameter bytes. Example: watchdog 100 with four user
            // bytes gives 02 00 64 00 04 00 followed by the four bytes, 10 bytes in total.
            byte[] parameterBytes = this.GetSafeUserParameterBytes();

            ushort wordParameterSADVersion = 2;
            ushort wordWatchDogTime = (ushort)this.Watchdog;
            ushort wordSafeUserParameterSize = (ushort)parameterBytes.Length;

            byte[] arrayByteParameterSADVersion = BitConverter.GetBytes(wordParameterSADVersion);
            // BitConverter follows the machine byte order; reversing on big-endian hosts keeps the
            // output little-endian on every host.
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(arrayByteParameterSADVersion, 0, arrayByteParameterSADVersion.Length);
            }
            byte[] arrayByteWatchDogTime = BitConverter.GetBytes(wordWatchDogTime);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(arrayByteWatchDogTime, 0, arrayByteWatchDogTime.Length);
            }
            byte[] arrayByteSafeUserParameterSize = BitConverter.GetBytes(wordSafeUserParameterSize);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(arrayByteSafeUserParameterSize);
            }

            // The buffer holds the three 2-byte words plus the parameters, and nextOffset walks
            // the pieces in that fixed order.
            byte[] convertedParameterBytes = new Byte[arrayByteParameterSADVersion.Length + arrayByteWatchDogTime.Length
              + arrayByteSafeUserParameterSize.Length + parameterBytes.Length];
            int nextOffset = 0;
            arrayByteParameterSADVersion.CopyTo(convertedParameterBytes, nextOffset);
            nextOffset += arrayByteParameterSADVersion.Length;
            arrayByteWatchDogTime.CopyTo(convertedParameterBytes, nextOffset);
            nextOffset += arrayByteWatchDogTime.Length;
            arrayByteSafeUserParameterSize.CopyTo(convertedParameterBytes, nextOffset);
            nextOffset += arrayByteSafeUserParameterSize.Length;
            parameterBytes.CopyTo(convertedParameterBytes, nextOffset);
            nextOffset += parameterBytes.Length;

            return convertedParameterBytes;
        }

        /// <summary>
        /// Returns the safe user parameters object (b) for Appparameters object (a).
        /// </summary>
        /// <returns>null, if the device has no safe user parameters or (a).</returns>
        /// <remarks>(b) is obsolete if (a) is unset</remarks>
        public override byte[] GetSafeUserParameterBytes()
        {
            // Copies the current SafeUserParameters into a new array. It is therefore empty
            // outside FSoE master mode and four zero bytes when Tc2ConnectionType is nonzero.
            return SafeUserParameters.ToArray();
        }

        /// <summary>
        /// Sets all configuration parameters from the given list.
        /// </summary>
        /// <param name="parameters">an array of bytes</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">params do not fit device type</exception>
        private bool SetSafeUserParameterBytes(byte[] parameters)
        {
            // Stores the bytes in every mode. The return value only reports whether they are used,
            // which is the case in FSoE master mode with Tc2ConnectionType 0.
            SafeUserParameters = new List<byte>(parameters);
            // if not known => ignore
            return ConnectionTypeAndModeEnum.FSoE_master == this.ConnectionTypeAndMode && Tc2ConnectionType == 0;
        }

        /// <summary>
        /// Create a mapping on the PLC level between this device and an output of a productive device
        /// </summary>
        /// <param name="producedXml">The xml description of the produced data</param>
        /// <returns>true, if the device envelope an produced data packet</returns>
        public override bool CreateMappingTo(string producedXml)
        {
            // This device never maps through produced XML; mapping goes through the Guid overload.
            return false;
        }
        /// <summary>
        /// Create a mapping on the PLC level between this device and an output of a productive device
        /// </summary>
        /// <param name="customFsoeConnectionGuid">The xml description of the produced data</param>
        /// <returns>true, if the device envelope an produced data packet</returns>
        internal bool CreateMappingTo(Guid customFsoeConnectionGuid)
        {
            // Stores the identifier, which WriteXmlStart then persists, and always reports
            // success.
            CustomFsoeConnectionGuid = customFsoeConnectionGuid;
            return true;
        }
        /// <summary>
        /// Get the target system HW address of this device if it is an PROFIsafe device and its HW address is fixed.
        /// </summary>
        /// <param name="hardwareAddress">0 or PROFIsafe HW address (independent of its byte order)</param>
        public override bool GetHardwareAddress(out uint hardwareAddress)
        {
            // This device type has no fixed hardware address, so the out value is 0 and the result
            // is false.
            hardwareAddress = 0;
            return false;
        }

        /// <summary>
        /// Returns the name of the xml file, that contains a description of this device type
        /// </summary>
        internal override bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null,
            uint vsdirItemPriority = 99u)
        {
            // Places the template under templateSearchFolder/Safety/EtherCAT with a fixed file
            // name and lets the base create it as not hidden. Any exception is caught and the
            // method reports false.
            bool templatesSuccessfullyCreated = false;
            templateFilename = null;
            try
            {
                String vsdirTemplateFilePath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(templateSearchFolder, "Safety"), "EtherCAT"), "Custom FSoE Connection.sds");
                bool hidden = false;
                templatesSuccessfullyCreated = base.TryCreateTemplate(vsdirTemplateFilePath, hidden, out templateFilename, vsdirItemName, vsdirItemDescription, vsdirItemPriority);
            }
            catch (Exception ex)
            {
                var exceptionMessage = ex == null || ex.Message == null ? string.Empty : ex.Message;
            }
            return templatesSuccessfullyCreated;
        }

        protected override void Initialize()
        {
            // Rebuilds In first, then Out. Each call keeps the other direction's I/Os, so reading
            // OutputMessageSize after the In rebuild still sees the unchanged Out I/Os.
            this.InitializeIO();
        }

        /// <summary>
        /// Returns a deep copy of this device type
        /// </summary>
        public override object Clone()
        {
            // A fresh device with the same subtype receives all state through CopyFrom, so
            // whatever CopyFrom copies is cloned too.
            CustomFsoeAliasDevice loCloneResult = new CustomFsoeAliasDevice(Type.SubType);
            loCloneResult.CopyFrom(this);
            return loCloneResult;
        }
        /// <summary>
        /// Apply a copy of all the other properties to this object.
        /// </summary>
        protected override void CopyFrom(AliasDevice copyFrom)
        {
            // Other device types are rejected before anything is changed.
            if (!(copyFrom is CustomFsoeAliasDevice))
            { throw new ArgumentException("\"copyFrom\" has to be CustomFsoeAliasDevice"); }
            CustomFsoeAliasDevice loCopyFrom = copyFrom as CustomFsoeAliasDevice;

            Tc2ConnectionType = loCopyFrom.Tc2ConnectionType;
            // The parameters are copied into a new list so the two devices never share it; a null
            // source yields an empty list.
            this.mCustomSafeUserParameters = new List<byte>();
            if (loCopyFrom.mCustomSafeUserParameters != null)
            {
                this.mCustomSafeUserParameters.AddRange(loCopyFrom.mCustomSafeUserParameters);
            }
            CustomFsoeConnectionGuid = loCopyFrom.CustomFsoeConnectionGuid;

            // The I/O list is replaced after the base copy. Each custom I/O is copied and bound to
            // this device, and I/Os of any other type are dropped.
            base.CopyFrom(copyFrom);
            
            mIOs.Clear();
            foreach (var loIo in loCopyFrom.IOs)
            {
                CustomSafetyAliasDeviceIO loIoCustom = loIo as CustomSafetyAliasDeviceIO;
                if (loIoCustom != null)
                {
                    var loNewIo = new CustomSafetyAliasDeviceIO(this, loIoCustom);
                    mIOs.Add(loNewIo);
                }
            }
        }
        
        /// <summary>
        /// Same as CopyFrom, but inverses the transmit / receive direction
        /// </summary>
        internal void ConfigureAsCounterPartOf(CustomFsoeAliasDevice other)
        {
            // Starts from a full copy, then replaces the copied I/Os with ones whose direction is
            // swapped. The other device's input data becomes this device's output data, and the
            // two message sizes trade places.
            CopyFrom(other);

            mIOs.Clear();
            foreach (var loIo in other.IOs)
            {
                CustomSafetyAliasDeviceIO loIoCustom = loIo as CustomSafetyAliasDeviceIO;
                if (loIoCustom != null)
                {
                    var loNewIo = new CustomSafetyAliasDeviceIO(this, loIoCustom);
                    // Inverse transmitting / receiving
                    loNewIo.Direction = loIoCustom.Direction == IoDirection.In 
                        ? IoDirection.Out : IoDirection.In;

                    mIOs.Add(loNewIo);
                }
            }

            // Inverse master/ slave
            switch (other.ConnectionMode)
            {
                // Master becomes slave and slave becomes master; any other mode throws, after the
                // I/Os have already been replaced.
                case ConnectionModeEnum.master:
                    this.ConnectionMode = ConnectionModeEnum.slave;
                    break;
                case ConnectionModeEnum.slave:
                    this.ConnectionMode = ConnectionModeEnum.master;
                    break;
                default:
                    throw new NotImplementedException(String.Format("Case '{0}' not implemented (yet).", other.ConnectionMode));
            }
        }

        /// <summary>
        /// Picks the safe or standard base icon from SafetyType. It adds the input or output
        /// decorator only when the device has I/Os of that direction that are neither ProtocolData
        /// nor Standard, and adds a CRC mismatch marker when FileCrcMismatch is set.
        /// </summary>
        internal override AliasDeviceIconSettings GetIconSettings()
        {
            var result = new AliasDeviceIconSettings();
            if ((this.SafetyType & IoSafetyType.SafetyAny) != 0)
            {
                result.Icon = AliasDeviceIconGenerator.IconBase.Safe;
            } 
            else
            {
                result.Icon = AliasDeviceIconGenerator.IconBase.Standard;
            }
			var ioList = IOs.Where(io => io.SafetyType != IoSafetyType.ProtocolData && io.SafetyType != IoSafetyType.Standard);
			int inCount = ioList.Where(io => io.Direction == IoDirection.In).Count();
			int outCount = ioList.Where(io => io.Direction == IoDirection.Out).Count();
			if (inCount > 0)
            {
                result.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.InputsIconRectangle);
            }
			if (outCount > 0)
            {
                result.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.OutputsIconRectangle);
            }
            if (this.FileCrcMismatch)
            {
                result.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.CrcMismatch);
            }

            return result;
        }



        /// <summary>
        /// The base load runs first and sets VersionLoaded, which selects the reader here. Any
        /// version not listed, 1.1 included, throws NotImplementedException.
        /// </summary>
        protected override void Load(XmlNode xnode)
        {
            base.Load(xnode);

            if (this.VersionLoaded == new Version(1, 0))
            { LoadVersion1_0(xnode); }
            else if (this.VersionLoaded == new Version(1, 2))
            { LoadVersion1_2(xnode); }
            else if (this.VersionLoaded == new Version(1, 3))
            { LoadVersion1_3(xnode); }
            else if (this.VersionLoaded == new Version(1, 4))
            { LoadVersion1_4(xnode); }
            else if (this.VersionLoaded == new Version(1, 5))
            { LoadVersion1_5(xnode); }
            else if (this.VersionLoaded == new Version(1, 6))
            { LoadVersion1_6(xnode); }
            else if (this.VersionLoaded == new Version(1, 7))
            { LoadVersion1_7(xnode); }
            else if (this.VersionLoaded == new Version(1, 8))
            { LoadVersion1_8(xnode); }
            else if (this.VersionLoaded == new Version(1, 9))
            { LoadVersion1_9(xnode); }
            else if (this.VersionLoaded == VersionWriting)
            { LoadVersionWriting(xnode); }
            else
            { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Opens the Messages element and leaves it open, so WriteXmlEnd must follow to close it.
        /// Attributes are written before the IO child elements, as XmlWriter requires. Any
        /// exception makes the result false; otherwise the base result is returned.
        /// </summary>
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool oSuccess = base.WriteXmlStart(xmlWriter);
            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                //
                xmlWriter.WriteAttributeString(XML_INPUTMESSAGESIZE, XmlConvert.ToString(InputMessageSize));
                xmlWriter.WriteAttributeString(XML_OUTPUTMESSAGESIZE, XmlConvert.ToString(OutputMessageSize));
                xmlWriter.WriteAttributeString(XML_TC2CONNECTIONTYPE, this.Tc2ConnectionType.ToString());
                // An empty Guid is omitted; LoadVersion1_7 then leaves the Guid empty because the
                // attribute is missing.
                if (Guid.Empty != this.CustomFsoeConnectionGuid)
                {
                    xmlWriter.WriteAttributeString(XML_CUSTOMFSOECONNECTIONGUID, XmlConvert.ToString(this.CustomFsoeConnectionGuid));
                }
                // The reference comparison is true only when the getter returned the stored list,
                // which happens in FSoE master mode with Tc2ConnectionType 0. The empty or
                // four-zero lists the getter builds in other cases are therefore never written.
                if (this.SafeUserParameters != null && this.SafeUserParameters == this.mCustomSafeUserParameters && this.SafeUserParameters.Count > 0)
                {
                    xmlWriter.WriteAttributeString(XML_CUSTOMSAFEUSERPARAMETER, ByteArrayHelper.ToHexBinaryString(this.SafeUserParameters.ToArray()));
                }
                // IOs yields a copy, and only CustomSafetyAliasDeviceIO entries write themselves,
                // in list order.
                foreach (var loAliasDeviceIo in this.IOs)
                {
                    CustomSafetyAliasDeviceIO loIo = loAliasDeviceIo as CustomSafetyAliasDeviceIO;
                    if (loIo != null)
                    {
                        loIo.WriteXml(xmlWriter);
                    }
                }
            }
            catch
            { oSuccess = false; }

            return oSuccess;
        }
        /// <summary>
        /// Closes the Messages element before the base closes its own elements; in the reverse
        /// order the base would close the wrong element.
        /// </summary>
        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool oSuccess = true;
            try
            {
                xmlWriter.WriteEndElement();
                oSuccess = base.WriteXmlEnd(xmlWriter);
            }
            catch
            { oSuccess = false; }

            return oSuccess;
        }

        /// <summary>
        /// Byte import needs non-null input, FSoE master mode and Tc2ConnectionType 0; the
        /// parameter contents are not checked here.
        /// </summary>
        public override bool CanImportParameters(byte[] parameters)
        {
            return parameters != null
                && this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master && this.Tc2ConnectionType == 0;
        }

        /// <summary>
        /// The previous parameters are copied out first so they can be written back when setting
        /// reports failure or throws.
        /// </summary>
        public override bool ImportParameters(byte[] parameters)
        {
            var result = false;
            if (!CanImportParameters(parameters))
            { return result; }
            byte[] oOldValues = this.GetSafeUserParameterBytes();
            try
            {
                if (this.SetSafeUserParameterBytes(parameters))
                {
                    result = true;
                }
                else
                {
                    this.SetSafeUserParameterBytes(oOldValues);
                }
            }
            catch
            {
                this.SetSafeUserParameterBytes(oOldValues);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Accepts at most one string; an empty sequence is allowed and means no parameters.
        /// </summary>
        public override bool CanImportParameters(IEnumerable<string> parameters)
        {
            return parameters != null
                && this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master && this.Tc2ConnectionType == 0
                && !(parameters.Count() > 1);
        }

        /// <summary>
        /// Parses the single hex string into bytes, rejects unparsable text and anything over 32
        /// bytes, then stores the result.
        /// </summary>
        public override bool ImportParameters(IEnumerable<string> parameters)
        {
            var result = false;
            if (!CanImportParameters(parameters))
            { return result; }

            IList<string> oOldValues;
            if(!this.CanExportParameters(out oOldValues))
            { return result; }

            try
            {
                String hexValue = null;
                // A missing string is treated like an empty one.
                if (parameters.Count() > 1)
                { return result; }
                else if (parameters.Count() == 1)
                { hexValue = parameters.ElementAt(0); }

                byte[] userParameters;
                // Null or empty text becomes a zero-length array, which clears the stored
                // parameters.
                if (String.IsNullOrEmpty(hexValue))
                { userParameters = new byte[0]; }
                else if (!hexValue.TryParseHexBinary(out userParameters))
                { return result; }

                // FSoE does not allow more than 32 byte user params
                if (userParameters.Length > 32)
                { return result; }

                if (this.SetSafeUserParameterBytes(userParameters))
                {
                    result = true;
                }
                else
                {
                    this.ImportParameters(oOldValues);
                }
            }
            catch
            {
                this.ImportParameters(oOldValues);
                result = false;
            }
            return result;
        }

        public override bool CanExportParameters(out byte[] parameters)
        {
            parameters = null;
            return this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master && Tc2ConnectionType == 0;
        }
        /// <summary>
        /// Fills parameters from GetSafeParameterBytes only when CanExportParameters allows it;
        /// otherwise the result is false and the output stays null.
        /// </summary>
        public override bool ExportParameters(out byte[] parameters)
        {
            if (!CanExportParameters(out parameters))
            { return false; }

            parameters = GetSafeParameterBytes();
            return true;
        }
        public override bool CanExportParameters(out IList<string> parameters)
        {
            parameters = null;
            return this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master && Tc2ConnectionType == 0;
        }
        /// <summary>
        /// Returns a single hex string under the name UserParams. When export is not allowed, both
        /// outputs stay null.
        /// </summary>
        public override bool ExportParameters(out IList<string> parameters, out IList<string> paramNames)
        {
            parameters = null;
            paramNames = null;
            if (!CanExportParameters(out parameters))
            { return false; }

            parameters = new List<string>();
            paramNames = new List<String>();

            String paramValue = ByteArrayHelper.ToHexBinaryString(this.GetSafeUserParameterBytes());
            parameters.Add(paramValue);
            paramNames.Add("UserParams");

            return true;
        }

        /// <summary>
        /// Unlike import and export, documentation does not depend on Tc2ConnectionType.
        /// </summary>
        public override bool CanGetDocumentationParameters()
        {
            return this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master;
        }
        /// <summary>
        /// Produces two name and value pairs. Type comes from the connection type table indexed by
        /// Tc2ConnectionType, and Application parameter is the current parameters as hex. Any
        /// exception, such as a failed table lookup, returns false with both outputs null.
        /// </summary>
        public override bool GetDocumentationParameters(out IList<string> parameters, out IList<string> paramNames)
        {
            if (!CanGetDocumentationParameters())
            {
                parameters = null;
                paramNames = null;
                return false;
            }
            try
            {
                parameters = new List<string>();
                paramNames = new List<string>();

                string paramValue = ((SafetyApplicationLanguagePackage)this.AliasDeviceDirectory.SafetyProjectNode.Package).TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[Tc2ConnectionType];
                // Two combined type strings are shown with a slash between the two device names;
                // any other string passes through unchanged.
                if (paramValue == "EL6900EL6930")
                {
                    paramValue = "EL6900/EL6930";
                }
                else if (paramValue == "EL6910EJ6910")
                {
                    paramValue = "EL6910/EJ6910";
                }
                parameters.Add(paramValue);
                paramNames.Add("Type");

                string appParameterValue = ByteArrayHelper.ToHexBinaryString(GetSafeUserParameterBytes());
                parameters.Add(appParameterValue);
                paramNames.Add("Application parameter");
                return true;
            }
            catch
            {
                parameters = null;
                paramNames = null;
                return false;
            }
        }

        public override bool CanGetMultiSettingParameters()
        {
            return this.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master;
        }
        /// <summary>
        /// Exposes one editable setting, ApplicationParameter, whose value is the current
        /// parameters as hex. The last tuple item stays null.
        /// </summary>
        public override bool GetMultiSettingParameters(out IList<Tuple<String, String, Object, IEnumerable<Object>>> parameters)
        {
            if (!CanGetMultiSettingParameters())
            {
                parameters = null;
                return false;
            }

            try
            {
                parameters = new List<Tuple<String, String, Object, IEnumerable<Object>>>();

                var oName = "ApplicationParameter";
                var oDescription = "Application parameter";
                Object oValue = null;
                IEnumerable<Object> oValues = null;

                oValue = ByteArrayHelper.ToHexBinaryString(GetSafeUserParameterBytes());

                var loParameter = Tuple.Create(oName, oDescription, oValue, oValues);
                parameters.Add(loParameter);
                return true;
            }
            catch
            {
                parameters = null;
                return false;
            }
        }
        public override bool CanSetMultiSettingParameter()
        {
            return CanGetMultiSettingParameters();
        }
        /// <summary>
        /// Only the name ApplicationParameter with a string value is handled. It goes through
        /// ImportParameters, so the same hex parsing, 32-byte limit and mode conditions apply;
        /// anything else returns false.
        /// </summary>
        public override bool SetMultiSettingParameter(String name, Object value)
        {
            var oResult = false;
            if (CanSetMultiSettingParameter())
            {
                if (name == "ApplicationParameter")
                {
                    if (value is String)
                    {
                        oResult = this.ImportParameters(new List<String>() { (String)value });
                    }
                }
            }
            return oResult;
        }
        #region ICustomizableProcessImageAliasDevice

        /// <summary>
        /// Turns each message size into its data payload of (s - 3) / 2 bytes: Cmd takes 1 byte,
        /// ConnID 2, and each two data bytes carry a 2-byte CRC. Examples: 6 gives 1 byte (8 bits),
        /// 7 gives 2 (16), 255 gives 126 (1008). The direction is ignored.
        /// </summary>
        IEnumerable<int> ICustomizableProcessImageAliasDevice.GetPossibleMessageDataSizes(IoDirection direction,
            bool inBitsInsteadOfBytes)
        {
            if(inBitsInsteadOfBytes)
                return PossibleMessageSizes.Select(s => (s - 3) / 2 * 8);
            return PossibleMessageSizes.Select(s => (s - 3) / 2);
        }

        /// <summary>
        /// Built once and returned as the same list instance, so callers of GetPossibleDataTypes
        /// share it. UINT appears twice; the second entry carries the extra true flag.
        /// </summary>
        List<CustomizeProcessImageDataType> CustomizeProcessImageDataTypes
        {
            get
            {
                if (mCustomizeProcessImageDataTypes == null)
                {
                    mCustomizeProcessImageDataTypes = new List<CustomizeProcessImageDataType>(new[]
                    {
                        new CustomizeProcessImageDataType("BIT", 1
                        ),
                        new CustomizeProcessImageDataType("BYTE", 8
                        ),
                        new CustomizeProcessImageDataType("UINT", 16
                        ),
                        new CustomizeProcessImageDataType("INT", 16
                        ),
                        new CustomizeProcessImageDataType("UDINT", 32
                        ),
                        new CustomizeProcessImageDataType("DINT", 32
                        ),
                        new CustomizeProcessImageDataType("UINT", 16, true // Block WORDs
                        )
                    });
                }

                return mCustomizeProcessImageDataTypes;
            }
        }

        IEnumerable<CustomizeProcessImageDataType> ICustomizableProcessImageAliasDevice.GetPossibleDataTypes(IoDirection direction)
        {
            return CustomizeProcessImageDataTypes;
        }

        /// <summary>
        /// Rounds the proposal up to the field's alignment. 1-bit fields stay put, 8-bit fields
        /// move to the next multiple of 8, and 16- and 32-bit fields move to the next multiple of
        /// 16. Example: proposal 13 gives 16 for both 8 and 16 bits, and 17 with 16 bits gives 32.
        /// Other bit sizes and negative proposals yield -1.
        /// </summary>
        int ICustomizableProcessImageAliasDevice.GetNextPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize)
        {
            int nextPossibleBitOffsData = -1;

            if (bitOffsDataProposal < 0)
            { return nextPossibleBitOffsData; }

            // The limit is the largest payload over all message sizes, 1008 bits, not the current
            // size of this direction.
            int maxDataBits = ((ICustomizableProcessImageAliasDevice)this).GetPossibleMessageDataSizes(direction, true).Max();

            if (bitSize == 1)
            {
                nextPossibleBitOffsData = bitOffsDataProposal;
            }
            else if (bitSize == 8)
            {
                nextPossibleBitOffsData = (bitOffsDataProposal + (8 - 1)) & (~7);
            }
            else if (bitSize == 16 || bitSize == 32)
            {
                nextPossibleBitOffsData = (bitOffsDataProposal + (16 - 1)) & (~15);
            }
            // A field that would end past the limit yields -1. Example: proposal 1000 with 16 bits
            // aligns to 1008, and 1008 + 16 exceeds 1008.
            if (nextPossibleBitOffsData >= 0 && nextPossibleBitOffsData + bitSize > maxDataBits)
            {
                return -1;
            }

            return nextPossibleBitOffsData;
        }

        /// <summary>
        /// Counterpart that rounds down. A proposal that would overrun 1008 bits is first pulled
        /// back to 1008 minus the size, then masked. Example: 1005 with 16 bits becomes 992, and 13
        /// with 8 bits becomes 8. Other sizes and negative proposals give -1.
        /// </summary>
        int ICustomizableProcessImageAliasDevice.GetPreviousPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize)
        {
            int prevPossibleBitOffsData = -1;

            if (bitOffsDataProposal < 0)
            { return prevPossibleBitOffsData; }

            int maxDataBits = ((ICustomizableProcessImageAliasDevice)this).GetPossibleMessageDataSizes(direction, true).Max();

            if (bitOffsDataProposal + bitSize > maxDataBits)
            {
                bitOffsDataProposal = maxDataBits - bitSize;
            }

            if (bitSize == 1)
            {
                prevPossibleBitOffsData = bitOffsDataProposal;
            }
            else if (bitSize == 8)
            {
                prevPossibleBitOffsData = (bitOffsDataProposal) & (~7);
            }
            else if (bitSize == 16 || bitSize == 32)
            {
                prevPossibleBitOffsData = (bitOffsDataProposal) & (~15);
            }

            return prevPossibleBitOffsData;
        }

        IEnumerable<IAliasDeviceIO> ICustomizableProcessImageAliasDevice.GetDataIOs(IoDirection direction)
        {
            // Only I/Os with a SafetyAny flag set count as data I/Os; other entries of the
            // direction are left out.
            return mIOs.Where(io => direction == io.Direction && (io.SafetyType & IoSafetyType.SafetyAny) != 0);
        }

        void ICustomizableProcessImageAliasDevice.SetDataIOs(IoDirection direction, int nSafeDataBits, IEnumerable<IAliasDeviceIO> newSafeUserIOs)
        {
            // Turns each supplied I/O into a data I/O of this device and derives its message
            // offset from its data offset. Each 16 data bits occupy a 32-bit slot after the 8-bit
            // Cmd, so data bit 20 lands at 8 + 32 + 4 = 44. Each new I/O takes the supplied I/O's
            // own Direction. ToList fixes the sequence before InitializeIO walks it repeatedly.
            var ios = newSafeUserIOs.Select(io => new CustomSafetyAliasDeviceIO(this, io.Direction, false, io.DataType, io.BitSize,
                8 + (io.BitOffsData / 16) * 32 + (io.BitOffsData % 16), io.BitOffsData, io.Name, io.IsSafeTimer)).ToList()
                as IEnumerable<CustomSafetyAliasDeviceIO>;
            
            // If nSafeDataBits is not one of the allowed payload sizes, InitializeIO returns
            // without changes.
            InitializeIO(direction, nSafeDataBits, ios);
        }

        /// <summary>
        /// Creates Cmd at byte 0, the CRC fields and ConnID in the last two bytes, each with the
        /// true flag and data offset -1. Example for messageSize 11: 4 data bytes, 2 CRCs at bytes
        /// 3 and 7, ConnID at byte 9. Any connection type other than FSoE throws.
        /// </summary>
        IEnumerable<CustomSafetyAliasDeviceIO> CreateProtocolIOs(IoDirection direction, int messageSize)
        {
            var result = new List<CustomSafetyAliasDeviceIO>();

            if (ConnectionType == ConnectionTypeEnum.FSoE)
            {
                var io = new CustomSafetyAliasDeviceIO(this, direction, true,
                    "USINT", 8, 0, -1,
                    "FSoE Cmd");
                result.Add(io);

                // One CRC field per two data bytes: (messageSize - 3) / 2 data bytes, halved and
                // rounded up. Example: messageSize 7 gives 2 data bytes and 1 CRC; messageSize 6
                // gives 1 data byte and 1 CRC.
                var crcs = (messageSize - 3) / 2;
                crcs = (crcs + 1) / 2;
                for (int crc = 0; crc < crcs; crc++)
                {
                    // CRCs are placed counting back from the end, each 4 bytes before the next.
                    // Example: messageSize 7, crcs 1: CRC_0 at byte 7 - 4 = 3, following the
                    // 2-byte data, 2-byte CRC stride starting after the 1-byte Cmd.
                    int bitOffsMessage = (messageSize - (crcs - crc) * 4) * 8;
                    var name = String.Format("FSoE CRC_{0}", crc);
                    io = new CustomSafetyAliasDeviceIO(this, direction, true,
                        "UINT", 16, bitOffsMessage, -1,
                        name);
                    result.Add(io);
                }
                // Example: size 6 puts ConnID at byte 4, right after CRC_0 at bytes 2 and 3.
                io = new CustomSafetyAliasDeviceIO(this, direction, true,
                    "UINT", 16, (messageSize - 2) * 8, -1,
                    "FSoE ConnID");
                result.Add(io);

            }
            else
            {
                throw new NotImplementedException();
            }

            return result;
        }

        /// <summary>
        /// Rebuilds both directions at the sizes the current I/Os imply.
        /// </summary>
        void InitializeIO()
        {
            InitializeIO(IoDirection.In, InputMessageSize);
            InitializeIO(IoDirection.Out, OutputMessageSize);
        }

        /// <summary>
        /// Rebuilds one direction for a message size in bytes and keeps the other direction's I/Os.
        /// Fresh protocol fields are created, then the data area is walked in order. An old safety
        /// I/O is reused only where it starts at the same data and message offset and still fits.
        /// Gaps are filled with 1-bit BIT I/Os named by byte and bit. mIOs must not be null.
        /// </summary>
        void InitializeIO(IoDirection direction, int messageSize)
        {
            // to know which is the current safe user io
            var currentSafeUserIOs = this.mIOs;

            // mIOs gets a new list. The old one, reduced in place to this direction, serves only
            // as the pool of reusable I/Os.
            mIOs = new List<CustomSafetyAliasDeviceIO>();
            // retain the I/Os of the other direction
            mIOs.AddRange(currentSafeUserIOs.Where(io => io.Direction != direction));
            // keep only the elements of the given direction
            currentSafeUserIOs.RemoveAll(io => io.Direction != direction);

            List<CustomSafetyAliasDeviceIO> ios  = new List<CustomSafetyAliasDeviceIO>();

            // runtime I/Os (ProtocolData, Cmd, Crc, ConnID, Safetimer[, Diag1, Operation Mode]) which
            // were part of the EtherCAT process data
            currentSafeUserIOs.RemoveAll(io => (io.SafetyType & IoSafetyType.SafetyAny) == 0);
            ios.AddRange(CreateProtocolIOs(direction, messageSize));
            

            currentSafeUserIOs = currentSafeUserIOs.OrderBy(io => io.BitOffsMessage).ToList();
            var nBitOffsData = 0;

            // get number of safety bits
            var nSafeDataBits = 0;
            if (ConnectionType == ConnectionTypeEnum.FSoE)
            {
                // Example: messageSize 11 gives (11 - 3) / 2 = 4 data bytes, i.e. 32 bits.
                nSafeDataBits = (messageSize - 3) / 2;
            }
            else
            {
                throw new NotImplementedException();
            }
            nSafeDataBits = nSafeDataBits * 8;

            // create virtual safe user ios
            while (nBitOffsData < nSafeDataBits)
            {
                int bitOffsMessage = 0;
                if (ConnectionType == ConnectionTypeEnum.FSoE)
                {
                    bitOffsMessage = 8 + (nBitOffsData / 16) * 32 + (nBitOffsData % 16);
                }
                else
                {
                    throw new NotImplementedException();
                }
                // The fit check drops an old I/O that would cross the new end. Shrinking from 32
                // to 16 data bits replaces a 32-bit field at offset 0 with sixteen 1-bit fields.
                var currentSafeUserIo = currentSafeUserIOs.FirstOrDefault(io =>
                    io.BitOffsData == nBitOffsData
                    && io.BitOffsMessage == bitOffsMessage
                    && io.BitSize + nBitOffsData <= nSafeDataBits);
                if (currentSafeUserIo == null)
                {
                    var name = string.Format("Safe Data Byte {0}[{1}]", nBitOffsData / 8, nBitOffsData % 8);
                    // Bit I/O
                    currentSafeUserIo = new CustomSafetyAliasDeviceIO(this, direction, false,
                        "BIT", 1, bitOffsMessage, nBitOffsData, name);
                }
                ios.Add(currentSafeUserIo);

                // Advancing by the chosen I/O's size skips the bits it covers, so a reused 16-bit
                // field moves the walk straight to data bit 16.
                nBitOffsData += currentSafeUserIo.BitSize;
            }

            // Update the list for next user interaction
            ios = ios.OrderBy(io => io.BitOffsMessage).ToList();

            // update list
            mIOs.AddRange(ios);
        }

        /// <summary>
        /// Used by SetDataIOs. It takes the payload in bits and derives the message size as bits /
        /// 8 * 2 + 3, with a floor of 6: 8 bits gives 6, 16 gives 7, 32 gives 11. The supplied I/Os
        /// are then laid into the data area. Sizes not returned by GetPossibleMessageDataSizes are
        /// ignored without error.
        /// </summary>
        void InitializeIO(IoDirection direction, int nSafeDataBits, IEnumerable<CustomSafetyAliasDeviceIO> ios)
        {
            if (!((ICustomizableProcessImageAliasDevice)this).GetPossibleMessageDataSizes(direction, true).Contains(nSafeDataBits))
            {
                return;
            }
            // to know which is the current safe user io
            var currentSafeUserIOs = this.mIOs;

            mIOs = new List<CustomSafetyAliasDeviceIO>();
            // retain the I/Os of the other direction
            mIOs.AddRange(currentSafeUserIOs.Where(io => io.Direction != direction));
            // keep only the elements of the given direction
            currentSafeUserIOs.RemoveAll(io => io.Direction != direction);

            var allIOs = new List<CustomSafetyAliasDeviceIO>();

            // runtime I/Os (ProtocolData, Cmd, Crc, ConnID, Safetimer[, Diag1, Operation Mode]) which
            // were part of the EtherCAT process data
            currentSafeUserIOs.RemoveAll(io => (io.SafetyType & IoSafetyType.SafetyAny) == 0);

            var messageSize = Math.Max(6, nSafeDataBits / 8 * 2 + 3);
            allIOs.AddRange(CreateProtocolIOs(direction, messageSize));

            // Data fields
            var nBitOffsData = 0;

            while (nBitOffsData < nSafeDataBits)
            {
                int bitOffsMessage = 0;
                if (ConnectionType == ConnectionTypeEnum.FSoE)
                {
                    bitOffsMessage = 8 + (nBitOffsData / 16) * 32 + (nBitOffsData % 16);
                }
                else
                {
                    throw new NotImplementedException();
                }

                // Find the current IO
                var currentSafeUserIo = ios.FirstOrDefault(io =>
                    io.BitOffsData == nBitOffsData
                    && io.BitOffsMessage == bitOffsMessage
                    && io.BitSize + nBitOffsData <= nSafeDataBits);
                // check if given io list contains the next field
                if (currentSafeUserIo == null)
                {
                    // no, init a dummy io of the correct size
                    var currentBitStreamLength = 0;
                    // calculate end of possible size of current block
                    var nextBitOffsData = ios.FirstOrDefault(io => io.BitOffsData >= nBitOffsData);
                    // define data block length
                    if (nextBitOffsData != null)
                    {
                        // A gap runs up to the first supplied I/O at or after the current bit, in
                        // the sequence's order, or else to the end. Example with 32 bits and one
                        // UINT at data bit 16: the filler covers bits 0 to 15 and the UINT
                        // follows.
                        currentBitStreamLength = nextBitOffsData.BitOffsData - nBitOffsData;
                    }
                    else
                    {
                        currentBitStreamLength = nSafeDataBits - nBitOffsData;
                    }

                    //new IO
                    currentSafeUserIo = new CustomSafetyAliasDeviceIO(this, direction, false,
                        string.Empty, currentBitStreamLength, bitOffsMessage, nBitOffsData);
                }
        
                // match one virtual io to get the machting bit size and then write back the merge result to the list
                var oSafetyIoContainer = currentSafeUserIOs.FirstOrDefault(io =>
                    io.BitOffsData == nBitOffsData
                    && io.BitOffsMessage == bitOffsMessage
                    && io.BitSize + nBitOffsData <= nSafeDataBits);
                if (oSafetyIoContainer == null)
                {
                    var name = string.Format("Safe Data Byte {0}[{1}]", nBitOffsData / 8, nBitOffsData % 8);
                    // Bit I/O
                    oSafetyIoContainer = new CustomSafetyAliasDeviceIO(this, direction, false,
                        "BIT", 1, bitOffsMessage, nBitOffsData, name);
                }
                if (oSafetyIoContainer != null)
                    oSafetyIoContainer.CopyFrom(currentSafeUserIo);
                // The list receives currentSafeUserIo itself, and the walk advances by its size.
                allIOs.Add(currentSafeUserIo);

                nBitOffsData += currentSafeUserIo.BitSize;
            }

            // Update the list for next user interaction
            allIOs = allIOs.OrderBy(io => io.BitOffsMessage).ToList();

            // update list
            mIOs.AddRange(allIOs);
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_0()
        /// </summary>
        private void LoadVersion1_0(XmlNode xnode)
        {
            // default
            this.ConnectionId = 1;
            // Defaults are set before parsing so that entries absent from the description keep
            // them.
            this.ConnectionMode = ConnectionModeEnum.master;
            this.ConnectionType = ConnectionTypeEnum.FSoE;
            this.LinkingMode = LinkingModeEnum.Manual;
            this.MapDiag = false;
            this.MapInputs = false;
            this.MapOutputs = false;
            this.MapState = false;
            this.ModuleFaultIsComErr = false;
            this.ObjectId = 0;
            this.SafeAddress = 0;
            this.Watchdog = 100;

            this.Tc2ConnectionType = 0;
            // Parameters start as an empty list and are extended below.
            mCustomSafeUserParameters = new List<byte>();

            // Earlier I/Os are dropped; the InitializeIO calls at the end rebuild both directions.
            this.mIOs.Clear();


            // Deserialize
            string xPath = "/SafetyDeviceDesc/Values/Param[Name/text() = '{0}']/Value/text()";
            try
            {
                string objId = null;

                // Required properties
                objId = String.Format(xPath, "SDSID");
                XmlText xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                // SDSID is required; a missing value throws and the load fails.
                this.SdsId = Int32.Parse(xtext.Value);


                // Optional Properties
                objId = String.Format(xPath, "ConnectionId");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    // Each optional value is read only if present; Int32.Parse throws on malformed
                    // text, which ends the load.
                    this.ConnectionId = Int32.Parse(xtext.Value);
                }


                objId = String.Format(xPath, "TwinSAFEMode");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    // Enum.Parse throws on a name that is not a ConnectionModeEnum member.
                    this.ConnectionMode = (ConnectionModeEnum)Enum.Parse(typeof(ConnectionModeEnum), xtext.Value);
                }
                else
                {
                    this.ConnectionMode = ConnectionModeEnum.master;
                }


                this.ConnectionType = ConnectionTypeEnum.FSoE;
                
                // successReadingProfiSafeMode becomes true when either entry is missing or
                // unparsable. The NotSupportedException is raised only when both entries parsed
                // and ProfiSafeMode is true.
                bool successReadingProfiSafeMode = false;
                bool profiSafeMode = false;
                bool profiSafeSlaveMode = false;

                objId = String.Format(xPath, "ProfiSafeMode");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext == null || !xtext.Value.TryParseBool(out profiSafeMode))
                { successReadingProfiSafeMode = true; }

                objId = String.Format(xPath, "ProfiSafeSlaveMode");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext == null || !xtext.Value.TryParseBool(out profiSafeSlaveMode))
                { successReadingProfiSafeMode = true; }

                if (!successReadingProfiSafeMode && profiSafeMode)
                { throw new NotSupportedException(string.Format(ErrorLists.CustomFsoeAliasDevice_Load_1_0_PROFIsafeConnectionNotSupport,
                    GetType().Name)); }

                objId = String.Format(xPath, "FSOEAdd");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.SafeAddress = UInt32.Parse(xtext.Value);
                }

                objId = String.Format(xPath, "Watchdog");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.Watchdog = Int32.Parse(xtext.Value);
                }

                objId = String.Format(xPath, "MapDiag");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.MapDiag = StringParsing.ParseBool(xtext.Value);
                }

                objId = String.Format(xPath, "MapInputs");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.MapInputs = StringParsing.ParseBool(xtext.Value);
                }

                objId = String.Format(xPath, "MapOutputs");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.MapOutputs = StringParsing.ParseBool(xtext.Value);
                }

                objId = String.Format(xPath, "MapState");
                xtext = 
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.MapState = StringParsing.ParseBool(xtext.Value);
                }

                objId = String.Format(xPath, "ModuleFault");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                if (xtext != null)
                {
                    this.ModuleFaultIsComErr = StringParsing.ParseBool(xtext.Value);
                }

                objId = String.Format(xPath, "DeviceType");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;
                int connectionType;
                // DeviceType maps to Tc2ConnectionType; malformed text is ignored and the default
                // 0 stays.
                if (xtext != null && int.TryParse(xtext.Value, out connectionType))
                {
                    this.Tc2ConnectionType = connectionType;
                }

                // The element is selected rather than its text so an empty element can be told
                // apart from a missing one. Text gives the parsed hex bytes, an empty element
                // gives no bytes, and no element gives four zero bytes.
                objId = String.Format(xPath, "TwinSAFEUserParams");
                objId = objId.Replace("/text()", "");
                XmlElement xelem =
                    xnode.SelectSingleNode(objId) as XmlElement;
                if (xelem != null)
                {
                    xtext = xelem.SelectSingleNode("text()") as XmlText;
                    if (xtext != null)
                    {
                        string hexParameterString = xtext.Value.Trim();
                        mCustomSafeUserParameters.AddRange(ByteArrayHelper.FromHexBinaryString(hexParameterString));
                    }
                    else
                    {
                        this.mCustomSafeUserParameters.AddRange(new Byte[0]);
                    }
                }
                else
                {
                    this.mCustomSafeUserParameters.AddRange(new Byte[4]);
                }

                // Process image
                //
                // Process image sizes
                xPath = "/SafetyDeviceDesc/CustomTmiDataStructure/Total{0}putBitSize/text()";

                // Missing or unparsable total bit sizes default to 48 bits, which (48 + 7) / 8
                // turns into the 6-byte minimum.
                int bitSizeOut = 0;
                int bitSizeIn = 0;
                objId = String.Format(xPath, "Out");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;

                if (xtext == null || !int.TryParse(xtext.Value, out bitSizeOut))
                {
                    bitSizeOut = 48;
                }
                objId = String.Format(xPath, "In");
                xtext =
                    xnode.SelectSingleNode(objId) as XmlText;

                if (xtext == null || !int.TryParse(xtext.Value, out bitSizeIn))
                {
                    bitSizeIn = 48;
                }

                // Change the message size so that the I/Os are loaded correctly
                InitializeIO(IoDirection.In, (bitSizeOut + 7) / 8);
                InitializeIO(IoDirection.Out, (bitSizeIn + 7) / 8);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_2()
        /// </summary>
        private void LoadVersion1_2(XmlNode xnode)
        {
            // Type, parameters and Guid are reset first so that values absent from the file do not
            // carry over from earlier state.
            this.Tc2ConnectionType = 0;
            this.SafeUserParameters = new List<byte>();
            this.CustomFsoeConnectionGuid = Guid.Empty;

            this.mIOs.Clear();

            // The Messages element is looked up from the owning document via XPath, not relative
            // to xnode. If it is missing, the I/O list stays empty.
            XmlNode xRoot = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (xRoot != null)
            {
                foreach (XmlAttribute attr in xRoot.Attributes)
                {
                    switch (attr.Name)
                    {
                        case XML_TC2CONNECTIONTYPE:
                            int tc2ConnectionType = 0;
                            // Malformed text leaves the 0 that TryParse writes.
                            int.TryParse(attr.Value, out tc2ConnectionType);
                            this.Tc2ConnectionType = tc2ConnectionType; 
                            break;
                        case XML_CUSTOMSAFEUSERPARAMETER:
                            // Appends to whatever SafeUserParameters returns, which is the stored
                            // list only in FSoE master mode with Tc2ConnectionType 0.
                            SafeUserParameters.AddRange(ByteArrayHelper.FromHexBinaryString(attr.Value));
                            break;
                    }
                }
                foreach (XmlNode node in xRoot.ChildNodes)
                {
                    if (node.Name == "IO")
                    {
                        // Each IO child is parsed by CustomSafetyAliasDeviceIO.FromXml with this
                        // device as owner and kept in file order.
                        var newIO = CustomSafetyAliasDeviceIO.FromXml(this, node.OuterXml);
                        mIOs.Add(newIO);
                    }
                }
                // Change the message size so that the I/Os are loaded correctly
                if (this.mIOs.Count(io => io.Direction == IoDirection.In) == 0)
                { InitializeIO(IoDirection.In, 6); }
                // As for In just above, a direction with no saved I/Os gets a fresh 6-byte layout,
                // so a file lacking one direction still loads with protocol fields for it.
                if (this.mIOs.Count(io => io.Direction == IoDirection.Out) == 0)
                { InitializeIO(IoDirection.Out, 6); }
            }
        }

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_3()
        /// </summary>
        private void LoadVersion1_3(XmlNode xnode)
        {
            // Versions 1.3 to 1.6 only delegate to the previous reader, down to 1.2.
            this.LoadVersion1_2(xnode);
        }

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_4()
        /// </summary>
        private void LoadVersion1_4(XmlNode xnode)
        {
            this.LoadVersion1_3(xnode);
        }

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_5()
        /// </summary>
        private void LoadVersion1_5(XmlNode xnode)
        {
            this.LoadVersion1_4(xnode);
        }
        /// <summary>
        /// Deserializes an xml string given by SerializeV1_6()
        /// </summary>
        private void LoadVersion1_6(XmlNode xnode)
        {
            this.LoadVersion1_5(xnode);
        }

        /// <summary>
        /// Deserializes an xml string given by SerializeV1_7()
        /// </summary>
        private void LoadVersion1_7(XmlNode xnode)
        {
            // Reads everything 1.2 reads, then the optional connection Guid; Guid.Parse throws on
            // malformed text.
            this.LoadVersion1_6(xnode);

            XmlNode xRoot = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (xRoot != null)
            {
                var consumerId = xRoot.Attributes.GetNamedItem(XML_CUSTOMFSOECONNECTIONGUID) as XmlAttribute;
                if (consumerId != null)
                {
                    Guid connectionIdTmp = Guid.Parse(consumerId.Value);
                    this.CustomFsoeConnectionGuid = connectionIdTmp;
                }
            }
        }

        private void LoadVersion1_8(XmlNode xnode)
        {
            // 1.8, 1.9 and the current writing version all end in the 1.7 reader.
            this.LoadVersion1_7(xnode);
        }

        private void LoadVersion1_9(XmlNode xnode)
        {
            this.LoadVersion1_8(xnode);
        }

        private void LoadVersionWriting(XmlNode xnode)
        {
            this.LoadVersion1_9(xnode);
        }
        #endregion
        #region Properties

        internal CustomFsoeAliasDeviceAutomaticLinkingHelper AutoLinkingHelper
        {
            get
            {
                // Created on first access once AliasDeviceDirectory, its project node and a
                // SafetyApplicationLanguagePackage can be reached. Until then it returns null, and
                // the next access tries again.
                if (this.mAutoLinkingHelper == null)
                {
                    var safetyProjectNodePackage = this.AliasDeviceDirectory != null 
                        && this.AliasDeviceDirectory.SafetyProjectNode != null
                        ? this.AliasDeviceDirectory.SafetyProjectNode.Package as SafetyApplicationLanguagePackage
                        : null;
                    if (safetyProjectNodePackage != null)
                    {
                        this.mAutoLinkingHelper = new CustomFsoeAliasDeviceAutomaticLinkingHelper(safetyProjectNodePackage);
                    }
                }
                return mAutoLinkingHelper;
            }
        }

        #endregion
    }
}
