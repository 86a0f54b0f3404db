/*
 * Models the legacy KL1904 and KL2904 FSoE terminals as alias devices whose only connection type
 * and mode is FSoE master. A device is built from its subtype, which fixes a table of bit-packed
 * safe parameters. Load restores parameters and any stored IOs from versioned project XML, then
 * Initialize rebuilds the process image IOs; WriteXmlStart and WriteXmlEnd write the same Params
 * and Messages elements back. The parameter table feeds byte and string import/export,
 * documentation and multi-setting views, while the TwinCAT configuration tree and ADS are used to
 * validate the ObjectId target, build automatic link infos and read the terminal's hardware
 * address.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using EnvDTE;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using static Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.ByteArrayHelper;
using static Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// FSoE-capable slaves that were available before the variable redesign in TC3.
    /// Not to be mistaken with the TwinCAT2-KL-FSoE-Master which is not based on the Alias Device concept
    /// </summary>
    public class LegacyKlFsoeAliasDevice : FsoeAliasDevice
    {
        /// <summary>
        /// Supported versions and sub types of this legacy device within the Alias Device concept
        /// </summary>
        public enum LegacyKlFsoeAliasDeviceSubType
        {
            /// <summary>
            /// 4 channel digital input terminal 24V DC
            /// </summary>
            KL1904 = 19,

            /// <summary>
            /// 4 channel digital output terminal 24V DC
            /// </summary>
            KL2904 = 29
        }

        #region overriden Attributes

        /// <summary>
        /// Upgrade is requested only for files written before version 1.6, and then only when the
        /// base class also asks for it; from 1.6 on, the stored IO list is read back by Load_1_6.
        /// </summary>
        internal override bool IsUpgradeNecessary
        {
            get
            {
                // all data was reset in version 1.6
                return VersionLoaded < new Version(1, 6) && base.IsUpgradeNecessary;
            }
        }

        /// <summary>
        /// <see cref="ReadOnlyCollection{T}"/> to <see cref="ConnectionTypeAndModeEnum"/> as this device only supports FSoE master use
        /// </summary>
        public override ReadOnlyCollection<ConnectionTypeAndModeEnum> PossibleConnectionTypeAndModes
        {
            get
            {
                return mPossibleConnectionTypeAndModes;
            }
        }

        /// <summary>
        /// Legacy KL 19xx/29xx slaves support the ComErrAck for TwinSAFE's FB_Fsoe_Master instances
        /// </summary>
        public override bool IsComErrAckSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Legacy KL 19xx/29xx slaves do not support dynamically created safety addresses
        /// </summary>
        public override bool IsDynamicPortionSafetyAddressSupported
        {
            get { return false; }
        }

        /// <summary>
        /// <see cref="IAliasDeviceIO"/> objects associated with the port as <see cref="List{T}"/>
        /// </summary>
        public override List<IAliasDeviceIO> IOs
        {
            get
            {
                // Cast and ToList build a new list on each call, so adding to or removing from the
                // returned list leaves mIOs unchanged, while the IO objects themselves are shared.
                return mIOs.Cast<IAliasDeviceIO>().ToList();
            }
        }

        /// <summary>
        /// <see cref="IAliasDeviceChannel"/> objects associated with the port as <see cref="List{T}"/>
        /// </summary>
        public override List<IAliasDeviceChannel> Channels
        {
            get
            {
                // Like IOs, a fresh list over the single channel created in the constructor.
                return mChannels.Cast<IAliasDeviceChannel>().ToList();
            }
        }

        /// <summary>
        /// <see cref="IAliasDeviceIO"/> objects associated with the internal part of the port as <see cref="List{T}"/>.
        /// Legacy KL 19xx/29xx slaves do not have internal IOs.
        /// </summary>
        public override List<IAliasDeviceIO> InternalIOs
        {
            get
            {
                // A new empty list per call, consistent with CanHaveInternalIOs returning false.
                return new List<IAliasDeviceIO>();
            }
        }

        /// <summary>
        /// <see cref="IAliasDeviceChannel"/> objects associated with the internal part of the port as <see cref="List{T}"/>
        /// Legacy KL 19xx/29xx slaves do not have internal IOs, and thus no internal channels
        /// </summary>
        public override List<IAliasDeviceChannel> InternalChannels
        {
            get
            {
                return new List<IAliasDeviceChannel>();
            }
        }

        /// <summary>
        /// Whether the <see cref="AliasDevice"/> supports <see cref="IAliasDeviceIO"/>s that 
        /// belong to its internal port. Legacy KL 19xx/29xx slaves do not.
        /// </summary>
        public override bool CanHaveInternalIOs
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Single-entry list: FSoE master is the one connection type and mode offered for these
        /// terminals.
        /// </summary>
        private ReadOnlyCollection<ConnectionTypeAndModeEnum> mPossibleConnectionTypeAndModes = new ReadOnlyCollection<ConnectionTypeAndModeEnum>(new[] { ConnectionTypeAndModeEnum.FSoE_master });

        #endregion overriden Attributes

        /// <summary>
        /// Return all <see cref="LegacyKlFsoeAliasDeviceParameter"/>
        /// </summary>
        public List<LegacyKlFsoeAliasDeviceParameter> SafeParameters { get { return mSafeParameters; } }

        /// <summary>
        /// Initialize directly from subType. Used by the device db.
        /// </summary>
        /// <param name="subType"></param>
        public LegacyKlFsoeAliasDevice(int subType) : base()
        {
            // Type must be set first, because InitializeParameters, InitializeIO,
            // CreateTemplateFilename and GetTreeItemSubType all switch on Type.SubType; a subtype
            // other than 19 or 29 makes InitializeParameters throw NotImplementedException here.
            // CreateTemplateFilename later also requires Type.VendorId to be 0.
            this.Type = new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, subType, 0);
            mChannels = new List<IAliasDeviceChannel>();
            // One channel object per device, holding a reference back to it.
            mChannels.Add(new LegacyKlFsoeAliasDeviceChannel(this));
            // Starts empty; InitializeIO builds the layout, which is reached through Initialize at
            // the end of Load.
            mIOs = new List<LegacyKlFsoeAliasDeviceIO>();
            // Creates the default parameter table and sets mLengthOfSafeUserParameters, which
            // GetSafeUserParameterBytes needs to size its buffer.
            InitializeParameters();
        }

        #region Icon

        /// <summary>
        /// Builds the icon from the current IO list, so the counts reflect whatever InitializeIO or
        /// loading left in mIOs.
        /// </summary>
        internal override AliasDeviceIconSettings GetIconSettings()
        {
            var iconSettings = new AliasDeviceIconSettings();
            iconSettings.Icon = AliasDeviceIconGenerator.IconBase.Safe;
            // Only IOs flagged with some safety type and carrying a non-blank name are counted, so
            // entries without a name are left out.
            var safeIOs = IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.Name));

            var inputs = safeIOs.Where(io => io.Direction == IoDirection.In).Count();
            var outputs = safeIOs.Where(io => io.Direction == IoDirection.Out).Count();

            //add number of its safe input and output signals to icon
            iconSettings.Decorators.Add(AliasDeviceIconGenerator.GetInputsNumberIconDecorator(inputs));
            // The count decorators are added even when a count is zero; the input and output
            // rectangles below appear only for non-zero counts.
            iconSettings.Decorators.Add(AliasDeviceIconGenerator.GetOutputsNumberIconDecorator(outputs));
            //add input/output symbols to icon if the device has input/output safe signals
            if (inputs > 0)
            {
                iconSettings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.InputsIconRectangle);
            }
            if (outputs > 0)
            {
                iconSettings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.OutputsIconRectangle);
            }

            // FileCrcMismatch adds a further marker on top of the IO decorators.
            if (FileCrcMismatch)
            {
                iconSettings.Decorators.Add(AliasDeviceIconGenerator.IconDecorator.CrcMismatch);
            }
            return iconSettings;
        }

        #endregion Icon

        #region Template

        /// <summary>
        /// Looks for the fixed template of this subtype under templateSearchFolder\Safety\KBus, for
        /// a KL1904 that is ...\Safety\KBus\4 digital inputs (KBus).sds, and hands it to the base
        /// overload with non-strict matching.
        /// </summary>
        internal override bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null,
            string vsdirItemDescription = null, uint vsdirItemPriority = 99)
        {
            bool ok = false;
            templateFilename = null;
            try
            {
                string searchDir = Path.Combine(templateSearchFolder, "Safety", "KBus");
                // check fixed list
                string defaultTemplateName = CreateTemplateFilename();
                // CreateTemplateFilename returns null when the type is not LegacyKL or the vendor
                // id is not 0.
                if (string.IsNullOrWhiteSpace(defaultTemplateName))
                {
                    // no default template defined / available
                    return false;
                }

                defaultTemplateName = Path.Combine(searchDir, defaultTemplateName);
                bool strict = false; //use .ext as it might be not sds, might be info or sdsinf
                ok = TryCreateTemplate(defaultTemplateName, strict, out templateFilename, vsdirItemName, vsdirItemDescription, vsdirItemPriority);
            }
            catch (Exception ex)
            {
                var x = ex?.Message ?? string.Empty;
            }
            // Any exception, including NotImplementedException for an unknown subtype from
            // CreateTemplateFilename, leaves ok false.
            return ok;
        }

        /// <summary>
        /// Maps the subtype to a template file name: KL1904 gives "4 digital inputs (KBus).sds" and
        /// KL2904 gives "4 digital outputs (KBus).sds". Returns null for other device types or a
        /// non-zero vendor id, and throws for any other subtype.
        /// </summary>
        private string CreateTemplateFilename()
        {
            string subName = string.Empty;
            if (Type.Type != AliasDeviceTypeEnum.LegacyKL || Type.VendorId != 0)
            {
                return null;
            }
            var subType = (LegacyKlFsoeAliasDeviceSubType)Type.SubType;
            switch (subType)
            {
                case LegacyKlFsoeAliasDeviceSubType.KL1904:
                    subName = "4 digital inputs (KBus)";
                    break;

                case LegacyKlFsoeAliasDeviceSubType.KL2904:
                    subName = "4 digital outputs (KBus)";
                    break;

                default:
                    throw new NotImplementedException(subType.ToString());
            }
            return subName + ".sds";
        }

        #endregion Template

        #region GetParameterBytes

        /// <summary>
        /// Builds the parameter block bit by bit: each InsertBits call returns the array the next
        /// call writes into, and offset advances by the bits just written. Layout is bits 0-15 the
        /// constant 2, bits 16-31 the first 16 bits of Watchdog's bytes, bits 32-47 those of
        /// mLengthOfSafeUserParameters, then the user parameter bytes. With 4 user bytes the data
        /// spans 6 + 4 = 10 bytes; with Watchdog 100, bytes 2-3 hold 0x64, 0x00 on a little-endian
        /// host.
        /// </summary>
        public override byte[] GetNonSraParameterBytes()
        {
            var content = new byte[0];
            byte[] data;

            int offset = 0, length = 0;

            length = 16;
            // The cast to UInt16 makes GetBytes return exactly the two bytes this 16-bit field
            // takes.
            data = BitConverter.GetBytes((UInt16)2);
            var cidBytes = content.InsertBits(offset, data, 0, length);
            offset += length;

            length = 16;
            data = BitConverter.GetBytes(Watchdog);
            var watchdogBytes = cidBytes.InsertBits(offset, data, 0, length);
            offset += length;

            length = 16;
            data = BitConverter.GetBytes(mLengthOfSafeUserParameters);
            var lengthOfParametersBytes = watchdogBytes.InsertBits(offset, data, 0, length);
            offset += length;

            data = GetSafeUserParameterBytes();
            // Length in bits of the packed user parameters; 4 bytes give 32.
            length = data.Length * 8;
            var paramBytes = lengthOfParametersBytes.InsertBits(offset, data, 0, length);
            offset += length;

            return paramBytes;
        }

        /// <summary>
        /// Starts from a zeroed buffer of mLengthOfSafeUserParameters bytes and writes each
        /// parameter's Data at its BitOffs, BitSize bits long. For KL1904 that fills bits 0-3
        /// (channel active), 8-11 (sensor test) and 16-17 (two-channel logic) and leaves the rest
        /// zero; KL2904 fills only bits 0-3. Parameters are written in list order, so with
        /// overlapping offsets the later one would win.
        /// </summary>
        public override byte[] GetSafeUserParameterBytes()
        {
            var parmBytes = new byte[mLengthOfSafeUserParameters];
            foreach (var par in SafeParameters)
            {
                parmBytes = parmBytes.InsertBits(par.BitOffs, par.Data, 0, par.BitSize);
            }
            return parmBytes;
        }

        /// <summary>
        /// Inverse of GetSafeUserParameterBytes: cuts each parameter's BitSize bits out of the
        /// buffer at its BitOffs into a new array of (BitSize + 7) / 8 bytes, so a 1-bit flag gets
        /// one byte. The buffer must be exactly as long as the current packed value, 4 bytes here;
        /// otherwise nothing changes and false is returned.
        /// </summary>
        private bool SetSafeUserParameterBytes(byte[] parameters)
        {
            bool ok = false;
            // The current packed value serves both as the length reference and as the backup
            // written back if a parameter cannot be set.
            var currentValues = GetSafeUserParameterBytes();
            if (parameters.Length != currentValues.Length)
            {
                return ok;
            }
            try
            {
                foreach (var par in SafeParameters)
                {
                    var tmpIn = new byte[(par.BitSize + 7) / 8];
                    tmpIn = tmpIn.InsertBits(0, parameters, par.BitOffs, par.BitSize);
                    par.Data = tmpIn;
                }
                ok = true;
            }
            catch
            {
                // try to restore old values
                SetSafeUserParameterBytes(currentValues);
                ok = false;
            }
            return ok;
        }

        #endregion GetParameterBytes

        #region Mapping

        /// <summary>
        /// Takes the XML produced for a configuration tree item and keeps only its ObjectId, parsed
        /// by TryParseHexDecValue; GetHardwareAddress and CheckAutoLinkedTarget later look this id
        /// up in the tree.
        /// </summary>
        public override bool CreateMappingTo(string producedXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(producedXml);
            try
            {
                // A missing ObjectId text node gives false and leaves ObjectId unchanged.
                var txt = doc.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
                if (txt == null)
                    return false;

                if (!TryParseHexDecValue(txt.Value, out int objId))
                    return false;

                // The parsed int is cast to uint; elsewhere ObjectId 0 means unset.
                ObjectId = (uint)objId;
            }
            catch(Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the terminal's hardware address over ADS. It needs a non-zero ObjectId, a target
        /// in Config or Stop state, and an enabled tree item of type 6 with the matching subtype
        /// under an enabled parent of type 5 that is an EtherCAT slave. A failed check returns
        /// false with address 0; exceptions are traced and give the same result.
        /// </summary>
        public override bool GetHardwareAddress(out uint hardwareAddress)
        {
            bool ok = false;
            hardwareAddress = 0;
            if (ObjectId == 0)
            {
                return ok;
            }

            // Checked before touching the tree, so no ADS reads on the terminal are tried while
            // the target is in any other state.
            if (!TargetSystemIsInConfigModeOrStopped())
            {
                return ok;
            }

            try
            {
                //get traget netID
                if (AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
                {
                    return ok;
                }
                TCatSysManagerLib.ITcSysManager5 sysMan = AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
                if (sysMan == null)
                {
                    return ok;
                }

                //iterate over configs
                TCatSysManagerLib.ITcSmTreeItem item = sysMan.LookupTreeItemById(0, (int)ObjectId);
                if (item == null)
                {
                    return ok;
                }
                if (item.Disabled != 0)
                {
                    return ok;
                }
                // GetTreeItemSubType gives 1904 or 2904, so the item must be the same terminal
                // kind as this device.
                if (item.ItemType != 6 || item.ItemSubType != GetTreeItemSubType())
                {
                    return false;
                }
                TCatSysManagerLib.ITcSmTreeItem parent = item.Parent;
                if (parent.ItemType != 5)
                {
                    return ok;
                }
                if (parent.Disabled != 0)
                {
                    return ok;
                }
                // index becomes the item's 1-based position among the enabled children of the
                // parent: each disabled child met before the item subtracts one, and reaching the
                // item adds its position i, which makes index positive and ends the loop. Example:
                // children [enabled, disabled, item] give -1 after i = 2 and -1 + 3 = 2 at i = 3,
                // so the item is the second enabled terminal.
                int index = 0;
                for (int i = 1; i <= (int)parent.ChildCount; i++)
                {
                    TCatSysManagerLib.ITcSmTreeItem child = parent[i];
                    if (child == item)
                    {
                        index += i;
                    }
                    else if (child.Disabled != 0)
                    {
                        index--;
                    }
                    if (index > 0)
                    {
                        break;
                    }
                }

                if (index <= 0)
                {
                    //index not found
                    return ok;
                }

                if (!(parent is TCatSysManagerLib.ITcEtherCATSlave))
                {
                    return ok;
                }
                // The slave's own XML holds the AoE NetId used to reach the terminals behind it.
                string etherCatSlave = parent.ProduceXml(true);
                var doc = new XmlDocument();
                doc.LoadXml(etherCatSlave);
                var netIdNodes = doc.SelectNodes("/TreeItem/EtherCAT/Slave/Mailbox/AoE/NetId/text()");
                // Exactly one NetId text node is required; none or several abort with false.
                if (netIdNodes.Count != 1 || !(netIdNodes[0] is XmlText))
                {
                    return ok;
                }
                var netId = new AmsNetId(((XmlText)netIdNodes[0]).Value);
                // A relative NetId is resolved against the target's NetId before connecting.
                if (netId.IsRelative())
                {
                    netId = netId.ResolveRelative(sysMan.GetTargetNetId());
                }
                int port = 100; //ecat base port

                var adr = new AmsAddress(netId, port);
                // The using block disposes the client after both reads, also on the early returns
                // inside it.
                using (var client = new TcAdsClient())
                {
                    client.Connect(adr);
                    //kl-specific: read slave device type
                    {
                        var buffer = new byte[2];
                        ushort slaveType = 0;
                        using (var ads = new AdsStream(buffer))
                        {
                            uint idxGrp = 0;
                            int slaveTypeOffset = 9;
                            // The terminal position goes into the low 16 bits and 9 into the high
                            // 16 bits of the index offset; for index 2 this is 2 | (9 << 16) =
                            // 589826 (0x00090002).
                            uint idxOffs = (uint)(index | (slaveTypeOffset << 16));
                            int read = 0;
                            AdsErrorCode errorCode = client.TryRead(idxGrp, idxOffs, ads, out read);
                            if (errorCode == AdsErrorCode.NoError)
                            {
                                // A short read leaves slaveType at 0, which then fails the
                                // comparison below.
                                if (read == buffer.Length)
                                {
                                    slaveType = BitConverter.ToUInt16(buffer, 0);
                                }
                            }
                            else
                            {
                                hardwareAddress = 0;
                                ok = false;
                                return ok;
                            }
                        }
                        // The type the hardware reports must equal the item's subtype (1904 or
                        // 2904), so a different terminal at this position yields no address.
                        if (slaveType != item.ItemSubType)
                        {
                            return ok;
                        }
                    }
                    //get slave address
                    {
                        var buffer = new byte[2];
                        using (var ads = new AdsStream(buffer))
                        {
                            uint idxOffs = 1;
                            int read = 0;
                            // Here the terminal position is the index group and 1 the offset; the
                            // two bytes read become the address.
                            AdsErrorCode errorCode = client.TryRead((uint)index, idxOffs, ads, out read);
                            if (errorCode == AdsErrorCode.NoError)
                            {
                                // Only a full two-byte read sets ok; a short read leaves ok false
                                // and the address 0.
                                if (read == buffer.Length)
                                {
                                    UInt16 result = BitConverter.ToUInt16(buffer, 0);
                                    hardwareAddress = result;
                                    ok = true;
                                }
                            }
                            else
                            {
                                hardwareAddress = 0;
                                ok = false;
                                return ok;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                hardwareAddress = 0;
                ok = false;
                Trace.WriteLine($"Failed in getting the hardware address of the AliasDevice \"{Name}\". Error Message: {ex.Message}");
            }
            return ok;
        }


        #endregion Mapping

        #region Initialization

        /// <summary>
        /// Load calls this last, so the IO layout is rebuilt after parameters and stored IOs have
        /// been read.
        /// </summary>
        protected override void Initialize()
        {
            InitializeIO();
        }

        /// <summary>
        /// Initialize wrapper.
        /// </summary>
        internal void InitializeIO()
        {
            // Inputs first, then outputs; each call keeps the other direction's entries, so the
            // second call leaves the input entries built by the first in place.
            InitializeIO(IoDirection.In);
            InitializeIO(IoDirection.Out);
        }

        /// <summary>
        /// Rebuilds the IO entries of one direction from the subtype and appends them after the
        /// other direction's entries. Per direction: an 8-bit USINT command at bit 0, one BIT per
        /// channel at 8 + i, an alignment entry filling the rest of that byte, a 16-bit UINT CRC_0
        /// at bit 16 and a 16-bit UINT ConnID at bit 32. KL1904 inputs get channels at bits 8-11
        /// and a 4-bit alignment at 12; its outputs get no channels and an 8-bit alignment at 8.
        /// </summary>
        private void InitializeIO(IoDirection direction)
        {
            LegacyKlFsoeAliasDeviceIO newIO = null;
            // The old list is kept so user-defined channel names can be carried over into the new
            // entries.
            List<LegacyKlFsoeAliasDeviceIO> oldIOs = mIOs;

            // create a copy and delete all elements in the copy with the correct direction. All elements left belong to the other direction
            mIOs = new List<LegacyKlFsoeAliasDeviceIO>();
            mIOs.AddRange(oldIOs.Where(io => io.Direction != direction));

            // keep only the old entries of the current direction
            oldIOs.RemoveAll(io => io.Direction != direction);

            var subType = (LegacyKlFsoeAliasDeviceSubType)Type.SubType;

            // Command Output
            newIO = new LegacyKlFsoeAliasDeviceIO(this, direction, keepOldNameIfCompatible: true, "USINT", 8, 0, -1, "FSoE Cmd");
            // Command, CRC_0 and ConnID pass keepOldNameIfCompatible: true, while channels pass
            // false and have a user-defined name copied explicitly below.
            mIOs.Add(newIO);

            int numCh = 0;
            switch (subType)
            {
                case LegacyKlFsoeAliasDeviceSubType.KL1904:
                    // KL1904 has four input channels and none on the output side; KL2904 the
                    // reverse.
                    numCh = direction == IoDirection.In ? 4 : 0;
                    break;

                case LegacyKlFsoeAliasDeviceSubType.KL2904:
                    numCh = direction == IoDirection.Out ? 4 : 0;
                    break;

                default:
                    throw new NotImplementedException(subType.ToString());
            }

            int i;
            for (i = 0; i < numCh; ++i)
            {
                string name = string.Format("Channel {0}", i + 1);
                // Channel Output
                newIO = new LegacyKlFsoeAliasDeviceIO(this, direction, keepOldNameIfCompatible: false, "BIT", 1, 8 + i, i, name);
                mIOs.Add(newIO);

                // A previous entry matches when size, data bit offset and direction agree, for
                // example the old 1-bit entry at bit 9 for Channel 2.
                var searchIO = oldIOs.FirstOrDefault(ioTmp => ioTmp.BitSize == newIO.BitSize && ioTmp.BitOffsData == newIO.BitOffsData && ioTmp.Direction == newIO.Direction);
                // Only a name the user set replaces the generated "Channel n" name.
                if (searchIO != null && searchIO.HasUserDefinedName)
                {
                    newIO.Name = searchIO.Name;
                }
            }

            // With 4 channels the loop ends with i = 4, giving a 4-bit alignment at bit 12; with
            // none, an 8-bit one at bit 8; eight channels would need none.
            if (i < 8)
            {
                // Align (Bit)
                newIO = new LegacyKlFsoeAliasDeviceIO(this, direction, false, null, 8 - i, 8 + i, i, null);
                mIOs.Add(newIO);
            }

            // CRC_0 Output
            newIO = new LegacyKlFsoeAliasDeviceIO(this, direction, keepOldNameIfCompatible: true, "UINT", 16, 16, -1, "FSoE CRC_0");
            mIOs.Add(newIO);

            // ConnID Output
            newIO = new LegacyKlFsoeAliasDeviceIO(this, direction, keepOldNameIfCompatible: true, "UINT", 16, 32, -1, "FSoE ConnID");
            mIOs.Add(newIO);
        }

        /// <summary>
        /// Builds the default parameter table for the subtype. Each parameter gets an index, a
        /// 1-based subindex, default data, type BIT, one bit and a bit offset into the 4-byte user
        /// block, plus English (1033) and German (1031) names.
        /// </summary>
        private void InitializeParameters()
        {
            mSafeParameters = new List<LegacyKlFsoeAliasDeviceParameter>();
            LegacyKlFsoeAliasDeviceParameter param = null;

            var subType = (LegacyKlFsoeAliasDeviceSubType)Type.SubType;
            
            switch (subType)
            {
                case LegacyKlFsoeAliasDeviceSubType.KL1904:
                {
                    // Both subtypes use a 4-byte user parameter block, although the highest bit
                    // used here is 17.
                    mLengthOfSafeUserParameters = 4;
                    for (UInt32 iCh = 1; iCh <= 4; ++iCh)
                    {
                        // Channels default to active (data 1); subindex iCh sits at bit iCh - 1,
                        // so Channel 3 is bit 2.
                        param = new LegacyKlFsoeAliasDeviceParameter(32768, iCh, new byte[] { 1 }, "BIT", 1, (int)(iCh - 1));
                        param.AddName(1033, $"Channel {iCh} active");
                        param.AddName(1031, $"Kanal {iCh} aktiv");
                        mSafeParameters.Add(param);
                    }
                    for (UInt32 iCh = 1; iCh <= 4; ++iCh)
                    {
                        // Sensor test flags start at bit 8: Channel 1 at 8 through Channel 4 at
                        // 11.
                        var pOffs = (int)(iCh - 1 + 8);
                        param = new LegacyKlFsoeAliasDeviceParameter(32769, iCh, new byte[] { 1 }, "BIT", 1, pOffs);
                        param.AddName(1033, $"Sensor Test Channel {iCh} active");
                        param.AddName(1031, $"Sensortest Kanal {iCh} aktiv");
                        mSafeParameters.Add(param);

                    }
                    for (int i = 1; i <= 2; ++i)
                    {
                        // The two-channel flags default to 0 (new byte[1]) and sit at bits 16 and
                        // 17.
                        param = new LegacyKlFsoeAliasDeviceParameter(32770, (uint)i, new byte[1], "BIT", 1, (16 + i - 1));
                        // Pairs adjacent channels: i = 1 gives channels 1 and 2, i = 2 gives 3 and
                        // 4.
                        uint ch = (uint)((i - 1) * 2 + 1);
                        param.AddName(1033, $"Two Channel Logic between Channel {ch} and {ch + 1} active");
                        param.AddName(1031, $"Zweikanalige Auswertung von Kanal {ch} und {ch + 1} aktiv");
                        mSafeParameters.Add(param);
                    }
                    break;
                }

                case LegacyKlFsoeAliasDeviceSubType.KL2904:
                {
                    // KL2904 has only the four channel active flags at bits 0-3.
                    mLengthOfSafeUserParameters = 4;
                    for (UInt32 iCh = 1; iCh <= 4; ++iCh)
                    {
                        param = new LegacyKlFsoeAliasDeviceParameter(32768, iCh, new byte[] { 1 }, "BIT", 1, (int)(iCh - 1));
                        param.AddName(1033, $"Channel {iCh} active");
                        param.AddName(1031, $"Kanal {iCh} aktiv");
                        mSafeParameters.Add(param);
                    }
                    break;
                }

                default:
                    throw new NotImplementedException(subType.ToString());
            }
        }

        #endregion Initialization

        #region Cloning

        /// <summary>
        /// The new instance gets the default parameters and channel from the constructor, then
        /// CopyFrom overwrites values and IOs.
        /// </summary>
        public override object Clone()
        {
            var clone = new LegacyKlFsoeAliasDevice(Type.SubType);
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Copies base state first, then parameter values matched by Index and SubIndex, then the
        /// IO list.
        /// </summary>
        protected override void CopyFrom(AliasDevice copyFrom)
        {
            if ((copyFrom as LegacyKlFsoeAliasDevice) == null)
            {
                throw new ArgumentException("\"copyFrom\" has to be a LegacyKlFsoeAliasDevice");
            }

            base.CopyFrom(copyFrom);

            var copyFromLegacyKlFsoe = copyFrom as LegacyKlFsoeAliasDevice;
            foreach (var paramToCopy in copyFromLegacyKlFsoe.SafeParameters)
            {
                // Source parameters without a counterpart in this instance are skipped.
                var param = SafeParameters.FirstOrDefault(p => p.Index == paramToCopy.Index && p.SubIndex == paramToCopy.SubIndex);
                if (param != null)
                {
                    // Clearing first zero-fills any bytes the source does not cover; copying stops
                    // at the shorter array.
                    Array.Clear(param.Data, 0, param.Data.Length);
                    Array.Copy(paramToCopy.Data, param.Data, Math.Min(paramToCopy.Data.Length, param.Data.Length));
                }
            }

            mIOs = new List<LegacyKlFsoeAliasDeviceIO>();
            foreach (var ioToCopy in copyFromLegacyKlFsoe.mIOs)
            {
                // Each IO is recreated with this device as owner, so the clone does not share IO
                // objects with the source.
                var io = new LegacyKlFsoeAliasDeviceIO(this, ioToCopy);
                mIOs.Add(io);
            }
        }

        #endregion Cloning

        #region FromXml / ToXml

        /// <summary>
        /// base.Load runs first and VersionLoaded is read afterwards to pick the reader; unknown
        /// versions throw NotImplementedException. The readers chain backwards: 1.1 reads as 1.0,
        /// 1.3-1.5 as 1.2, and 1.7-1.9 and VersionWriting as 1.6. Initialize then rebuilds the IO
        /// layout, keeping user-defined channel names from whatever Load_1_6 read.
        /// </summary>
        protected override void Load(XmlNode xnode)
        {
            base.Load(xnode);

            if (VersionLoaded == new Version(1, 0))
            {
                Load_1_0(xnode);
            }
            else if (VersionLoaded == new Version(1, 1))
            {
                Load_1_1(xnode);
            }
            else if (VersionLoaded == new Version(1, 2))
            {
                Load_1_2(xnode);
            }
            else if (VersionLoaded == new Version(1, 3))
            {
                Load_1_3(xnode);
            }
            else if (VersionLoaded == new Version(1, 4))
            {
                Load_1_4(xnode);
            }
            else if (VersionLoaded == new Version(1, 5))
            {
                Load_1_5(xnode);
            }
            else if (VersionLoaded == new Version(1, 6))
            {
                Load_1_6(xnode);
            }
            else if (VersionLoaded == new Version(1, 7))
            {
                Load_1_7(xnode);
            }
            else if (VersionLoaded == new Version(1, 8))
            {
                Load_1_8(xnode);
            }
            else if (VersionLoaded == new Version(1, 9))
            {
                Load_1_9(xnode);
            }
            else if (VersionLoaded == AliasDevice.VersionWriting)
            {
                Load_VersionWriting(xnode);
            }
            else
            {
                throw new NotImplementedException();
            }

            Initialize(); // overridden method
        }

        protected void Load_VersionWriting(XmlNode xnode)
        {
            Load_1_9(xnode);
        }

        /// <summary>
        /// Reads the 1.0/1.1 format, a flat list of Param elements under /SafetyDeviceDesc/Values,
        /// each with Name and Value. All properties first get defaults so values absent from the
        /// file keep them: connection id 1, FSoE master, automatic linking, watchdog 100 and
        /// nothing mapped.
        /// </summary>
        protected void Load_1_0(XmlNode xnode)
        {
            ComErrAck = new SafetyAliasDeviceComErrAck();
            ConnectionId = 1;
            ConnectionMode = ConnectionModeEnum.master;
            ConnectionType = ConnectionTypeEnum.FSoE;
            LinkingMode = LinkingModeEnum.Automatic;
            MapDiag = false;
            MapInputs = false;
            MapOutputs = false;
            MapState = false;
            ModuleFaultIsComErr = false;
            ObjectId = 0;
            SafeAddress = 0;
            Watchdog = 100;

            // The {0} placeholder takes the parameter name; the path is absolute, so it is
            // evaluated from the document root of xnode.
            string xPath_ParamValue = "/SafetyDeviceDesc/Values/Param[Name/text() = '{0}']/Value/text()";
            // upper and lowercase required as multi variant devices (X3Ds) have different cases. BI xml could be replaced with Regexs
            try
            {
                var xPath = string.Format(xPath_ParamValue, "SDSID");
                var txt = xnode.SelectSingleNode(xPath) as XmlText;
                SdsId = int.Parse(txt.Value);

                xPath = string.Format(xPath_ParamValue, "ConnectionId");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    ConnectionId = int.Parse(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "Mode");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    ConnectionMode = (ConnectionModeEnum)Enum.Parse(typeof(ConnectionModeEnum), txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "IsExternalDevice");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    // IsExternalDevice true switches to External linking; false keeps Automatic.
                    LinkingMode = ParseBool(txt.Value) ? LinkingModeEnum.External : LinkingModeEnum.Automatic;
                }

                xPath = string.Format(xPath_ParamValue, "FSOEAdd");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    SafeAddress = uint.Parse(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "Watchdog");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    Watchdog = int.Parse(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "MapDiag");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    MapDiag = ParseBool(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "MapInputs");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    MapInputs = ParseBool(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "MapOutputs");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    MapOutputs = ParseBool(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "MapState");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    MapState = ParseBool(txt.Value);
                }

                xPath = string.Format(xPath_ParamValue, "ModuleFault");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    ModuleFaultIsComErr = ParseBool(txt.Value);
                }

                // translate upper-cases a-f in the stored name, so names written with lowercase
                // hex digits still match the uppercase X format below.
                var xPath_ParamValueIgnoreCase = xPath_ParamValue.Replace("Name/text()", "translate(Name/text(), 'abcdef', 'ABCDEF')");
                foreach (var param in SafeParameters)
                {
                    if (param.Index != 0)
                    {
                        //0x8001:01
                        var name = string.Format("#x{0:X4}{1:X2}", param.Index, param.SubIndex);
                        // Index 32769 with subindex 1 formats as #x800101.
                        xPath = string.Format(xPath_ParamValueIgnoreCase, name);
                        txt = xnode.SelectSingleNode(xPath) as XmlText;
                        if (txt != null)
                        {
                            // Parsed as unsigned and cast to int before SetData.
                            var setVal = (int)uint.Parse(txt.Value);
                            param.SetData(setVal);
                        }
                    }
                }

                xPath = string.Format(xPath_ParamValue, "MAPPINGINFO_ITEMID");
                txt = xnode.SelectSingleNode(xPath) as XmlText;
                if (txt != null)
                {
                    // The mapping item id becomes ObjectId, as CreateMappingTo does for newer
                    // data.
                    ObjectId = (uint)ParseHexDecValue(txt.Value);
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected void Load_1_1(XmlNode xnode)
        {
            Load_1_0(xnode);
        }

        /// <summary>
        /// From 1.2 on, parameters are stored as Param elements with decimal Index and SubIndex
        /// attributes and BinHex content under XPath, as WriteXmlStart writes them. The query runs
        /// on the owner document, not relative to xnode.
        /// </summary>
        protected void Load_1_2(XmlNode xnode)
        {
            var xnodePar = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (xnodePar != null)
            {
                foreach (XmlNode xChild in xnodePar.ChildNodes)
                {
                    if (xChild.Name == XML_PARAMETER)
                    {
                        uint index;
                        uint subIndex;
                        var xIndex = xChild.Attributes.GetNamedItem(XML_PARAMETERINDEX) as XmlAttribute;
                        var xSubIndex = xChild.Attributes.GetNamedItem(XML_PARAMETERSUBINDEX) as XmlAttribute;
                        // Entries with index 0, unparsable attributes or invalid hex are skipped.
                        if (uint.TryParse(xIndex.Value, out index) &&
                            index != 0 &&
                            uint.TryParse(xSubIndex.Value, out subIndex) &&
                            TryParseHexBinary(xChild.InnerText, out Byte[] data))
                        {
                            // Replaces the Data array of the parameter with the same index and
                            // subindex.
                            SafeParameters.Find(p => p.Index == index && p.SubIndex == subIndex).Data = data;
                        }
                    }
                }
            }
        }

        private void Load_1_3(XmlNode xnode)
        {
            Load_1_2(xnode);
        }


        private void Load_1_4(XmlNode xnode)
        {
            Load_1_3(xnode);
        }

        private void Load_1_5(XmlNode xnode)
        {
            Load_1_4(xnode);
        }

        /// <summary>
        /// Adds the IO list stored under Messages; when present it replaces mIOs, and Initialize
        /// later uses it for channel names.
        /// </summary>
        private void Load_1_6(XmlNode xnode)
        {
            Load_1_5(xnode);

            // Messages sits inside Params, as WriteXmlStart writes it.
            string xPathMessages = $"{XPath}/{XML_MESSAGES}";
            var xMessages = xnode.OwnerDocument.SelectSingleNode(xPathMessages);
            if (xMessages != null)
            {
                mIOs = new List<LegacyKlFsoeAliasDeviceIO>();
                foreach (XmlNode xIO in xMessages.ChildNodes)
                {
                    // Only IO elements are read; other child nodes are ignored.
                    if (xIO.Name == "IO")
                    {
                        var io = LegacyKlFsoeAliasDeviceIO.FromXml(this, xIO);
                        mIOs.Add(io);
                    }
                }
            }
        }

        private void Load_1_7(XmlNode xnode)
        {
            Load_1_6(xnode);
        }

        private void Load_1_8(XmlNode xnode)
        {
            Load_1_7(xnode);
        }

        private void Load_1_9(XmlNode xnode)
        {
            Load_1_8(xnode);
        }

        #region Writing

        /// <summary>
        /// Appends the Params element name to the base path, so it addresses the element
        /// WriteXmlStart opens.
        /// </summary>
        protected string XPath
        {
            get
            {
                return $"{base.XPath}/{XML_ROOT}";
            }
        }

        /// <summary>
        /// Opens Params and leaves it open after writing the parameters and the Messages list;
        /// WriteXmlEnd closes it, so the two must be called as a pair. Parameters with index 0 are
        /// not written, matching Load_1_2, which skips them.
        /// </summary>
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            var ok = base.WriteXmlStart(xmlWriter);
            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                foreach (var param in SafeParameters)
                {
                    if (param.Index != 0)
                    {
                        xmlWriter.WriteStartElement(XML_PARAMETER);
                        xmlWriter.WriteAttributeString(XML_PARAMETERINDEX, param.Index.ToString());
                        xmlWriter.WriteAttributeString(XML_PARAMETERSUBINDEX, param.SubIndex.ToString());
                        // Data is written as BinHex text, which Load_1_2 reads back with
                        // TryParseHexBinary.
                        xmlWriter.WriteBinHex(param.Data, 0, param.Data.Length);
                        xmlWriter.WriteEndElement();
                    }
                }

                xmlWriter.WriteStartElement(XML_MESSAGES);
                foreach (var io in mIOs)
                {
                    io.WriteXml(xmlWriter);
                }
                xmlWriter.WriteEndElement();
            }
            catch
            {
                // Any writer exception turns the result false, even if the base start succeeded.
                ok = false;
            }
            return ok;
        }

        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ok = true;
            try
            {
                // Closes the Params element opened in WriteXmlStart before the base end is
                // written.
                xmlWriter.WriteEndElement(); // ROOT
                ok = base.WriteXmlEnd(xmlWriter);
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        #endregion Writing

        #endregion FromXml / ToXml

        #region Helper

        // The parsers the XML reading calls by their plain names.
        private static bool TryParseHexDecValue(string str, out int val) => StringParsing.TryParseHexDecValue(str, out val);
        private static int ParseHexDecValue(string str) => StringParsing.ParseHexDecValue(str);
        private static bool ParseBool(string str) => StringParsing.ParseBool(str);
        private static bool TryParseHexBinary(string str, out byte[] val) => StringParsing.TryParseHexBinary(str, out val);

        /// <summary>
        /// Connects to the target's NetId on port 10000 and reads its ADS state. Returns true only
        /// for Config or Stop; a missing system manager, a blank NetId or any exception gives
        /// false.
        /// </summary>
        private bool TargetSystemIsInConfigModeOrStopped()
        {
            bool isConfig = false;
            try
            {
                if (AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
                {
                    return isConfig;
                }
                TCatSysManagerLib.ITcSysManager5 sysMan = AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
                if (sysMan == null)
                {
                    return isConfig;
                }

                var targetNetId = sysMan.GetTargetNetId();
                if (string.IsNullOrWhiteSpace(targetNetId))
                {
                    return isConfig;
                }
                var net = new AmsNetId(targetNetId);
                var port = 10000; //system control and monitoring service port

                using (var client = new TcAdsClient())
                {
                    client.Connect(net, port);
                    var sysState = client.ReadState();
                    // Config and Stop both count; Run or any other state makes GetHardwareAddress
                    // give up.
                    isConfig = sysState.AdsState == AdsState.Config || sysState.AdsState == AdsState.Stop;
                }
            }
            catch (AdsException)
            {
                isConfig = false;
            }
            catch (Exception)
            {
                isConfig = false;
            }
            return isConfig;
        }

        /// <summary>
        /// Get the TreeItemSubType for the FB_FsoeMaster in ADS
        /// </summary>
        /// <returns></returns>
        private int GetTreeItemSubType()
        {
            // 1904 and 2904 are compared with ITcSmTreeItem.ItemSubType and, in
            // GetHardwareAddress, with the type the terminal reports.
            var subType = (LegacyKlFsoeAliasDeviceSubType)Type.SubType;
            switch (subType)
            {
                case LegacyKlFsoeAliasDeviceSubType.KL1904:
                    return 1904;

                case LegacyKlFsoeAliasDeviceSubType.KL2904:
                    return 2904;

                default:
                    throw new NotImplementedException(((LegacyKlFsoeAliasDeviceSubType)Type.SubType).ToString());
            }
        }

        #endregion Helper

        #region Parameter Import / Export

        /// <summary>
        /// Byte import needs exactly the packed length, 4 bytes for either subtype; null or any
        /// other length is refused.
        /// </summary>
        public override bool CanImportParameters(byte[] parameters)
        {
            if (parameters == null)
            {
                return false;
            }
            var length = GetSafeUserParameterBytes().Length;

            if (parameters.Length != length)
            {
                return false;
            }
            return true;
        }

        public override bool ImportParameters(byte[] parameters)
        {
            // Delegates to SetSafeUserParameterBytes, which rechecks the length and restores the
            // old values on failure.
            return SetSafeUserParameterBytes(parameters);
        }

        public override bool CanImportParameters(IEnumerable<string> parameters)
        {
            // String import needs one string per parameter in SafeParameters order: 10 for KL1904,
            // 4 for KL2904.
            return parameters != null && SafeParameters.Count == parameters.Count();
        }

        /// <summary>
        /// Imports the strings pairwise in SafeParameters order. Before each import the parameter's
        /// current ExportData string is saved, so on an exception every parameter touched so far,
        /// the failing one included, is set back.
        /// </summary>
        public override bool ImportParameters(IEnumerable<string> parameters)
        {
            bool ok = false;
            var currentValues = new List<Tuple<LegacyKlFsoeAliasDeviceParameter, string>>();
            try
            {
                // Count() enumerates the sequence here and Zip enumerates it again, so the
                // sequence must yield the same items both times.
                if (SafeParameters.Count != parameters.Count())
                {
                    return ok;
                }

                // Zip pairs the n-th string with the n-th parameter.
                foreach (var param in SafeParameters.Zip(parameters, (p, s) => Tuple.Create(p, s)))
                {
                    currentValues.Add(new Tuple<LegacyKlFsoeAliasDeviceParameter, string>(param.Item1, param.Item1.ExportData()));
                    // throws exception
                    param.Item1.ImportData(param.Item2);
                }
                ok = true;
                return ok;
            }
            catch
            {
                // try to reset the old value
                foreach (var param in currentValues)
                {
                    // does not throw an exception as the only exception case is an import with an invalid string
                    param.Item1.ImportData(param.Item2);
                }
                ok = false;

                return ok;
            }
        }

        public override bool CanExportParameters(out byte[] parameters)
        {
            // Reports that export is possible; the out value carries no data here.
            parameters = null;
            return true;
        }

        public override bool ExportParameters(out byte[] parameters)
        {
            // Exports the same packed bytes that CanImportParameters and ImportParameters expect
            // back.
            parameters = GetSafeUserParameterBytes();
            return parameters != null;
        }

        public override bool CanExportParameters(out IList<string> parameters)
        {
            parameters = null;
            return true;
        }

        /// <summary>
        /// Values and names come out in SafeParameters order, the order
        /// ImportParameters(IEnumerable&lt;string&gt;) expects.
        /// </summary>
        public override bool ExportParameters(out IList<string> parameters, out IList<string> paramNames)
        {
            parameters = new List<string>();
            paramNames = new List<string>();
            foreach (var param in SafeParameters)
            {
                parameters.Add(param.ExportData());
                paramNames.Add(param.Name);
            }
            return true;
        }

        public override bool CanGetDocumentationParameters()
        {
            return true;
        }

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
                foreach (var param in SafeParameters)
                {
                    // GetDataString gives the display text, whereas string export uses ExportData.
                    parameters.Add(param.GetDataString());
                    paramNames.Add(param.Name);
                }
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
            return true;
        }

        /// <summary>
        /// Lists each parameter as (id, name, value, value list). The id joins Index, SubIndex,
        /// BitSize and BitOffs, for example 32768_1_1_0 for Channel 1 active. Value and list stay
        /// null unless the parameter is an enum.
        /// </summary>
        public override bool GetMultiSettingParameters(out IList<Tuple<string, string, object, IEnumerable<object>>> parameters)
        {
            if (!CanGetMultiSettingParameters())
            {
                parameters = null;
                return false;
            }

            try
            {
                parameters = new List<Tuple<string, string, object, IEnumerable<object>>>();
                foreach (var param in SafeParameters)
                {
                    string paramId = string.Format("{0}_{1}_{2}_{3}", param.Index, param.SubIndex, param.BitSize, param.BitOffs);
                    string paramName = param.Name;
                    object paramValue = null;
                    IEnumerable<object> paramValueList = null;

                    if (param.IsEnum)
                    {
                        var valueList = new List<string>();
                        foreach (var strValue in param.EnumDictionary.Values)
                        {
                            var val = strValue.Trim();
                            valueList.Add(val);
                        }
                        paramValueList = valueList;

                        // The data is zero-padded or cut to four bytes and read as an Int32 key,
                        // so a 1-byte value {1} becomes key 1 on a little-endian host. A key
                        // missing from EnumDictionary throws, and the whole call returns false
                        // with null.
                        byte[] padData = new byte[4];
                        byte[] origData = param.Data;
                        Array.Clear(padData, 0, 4);
                        Array.Copy(origData, padData, Math.Min(4, origData.Length));
                        int paramKey = BitConverter.ToInt32(padData, 0);
                        paramValue = param.EnumDictionary[paramKey].Trim();
                    }

                    var paramObj = Tuple.Create(paramId, paramName, paramValue, paramValueList);
                    parameters.Add(paramObj);
                }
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
        /// Matches on the parameter Name, not on the id built by GetMultiSettingParameters, and
        /// imports value.ToString() into the first match; an unknown name returns false.
        /// </summary>
        public override bool SetMultiSettingParameter(string name, object value)
        {
            if (CanSetMultiSettingParameter())
            {
                foreach (var param in SafeParameters)
                {
                    string paramId = string.Format("{0}_{1}_{2}_{3}", param.Index, param.SubIndex, param.BitSize, param.BitOffs);
                    string paramName = param.Name;
                    if (name != param.Name)
                    {
                        continue;
                    }

                    var newVal = value.ToString();
                    param.ImportData(newVal);
                    return true;
                }
            }
            return false;
        }

        #endregion Parameter Import / Export

        #region Automatic Linking

        /// <summary>
        /// Checks the target without building link infos.
        /// </summary>
        public override CheckAutoLinkTargetResult CheckAutoLinkedTarget()
        {
            bool createAutoLinkInfo = false;
            return CheckAutoLinkedTarget(createAutoLinkInfo, out _, out _);
        }

        /// <summary>
        /// Checks the target and, for a valid one, also builds the link infos.
        /// </summary>
        public override CheckAutoLinkTargetResult CheckAutoLinkedTarget(out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos, out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos)
        {
            bool createAutoLinkInfo = true;
            return CheckAutoLinkedTarget(createAutoLinkInfo, out txPdoAutoLinkInfos, out rxPdoAutoLinkInfos);
        }

        /// <summary>
        /// This method will check whether a valid configuration tree item for its <see cref="AliasDevice.ObjectId"/> is available
        /// and, if requested, creates the link infos for its process data.
        /// </summary>
        /// <param name="createAutoLinkInfos">Whether the link infos are to be created</param>
        /// <param name="txPdoAutoLinkInfos">Link infos of the input process data (<code>Null</code> if not created)</param>
        /// <param name="rxPdoAutoLinkInfos">Link infos of the output process data (<code>Null</code> if not created)</param>
        /// <returns>
        /// One of the <see cref="CheckAutoLinkTargetResult"/>
        /// </returns>
        private CheckAutoLinkTargetResult CheckAutoLinkedTarget(bool createAutoLinkInfos,
            out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos,
            out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos)
        {
            txPdoAutoLinkInfos = null;
            rxPdoAutoLinkInfos = null;

            // Checks run in order: Automatic linking mode, ObjectId set, system manager reachable,
            // tree item found; the first failure decides the result.
            LinkingModeEnum linkingMode = LinkingMode;
            if (linkingMode != LinkingModeEnum.Automatic)
            {
                return CheckAutoLinkTargetResult.InvalidLinkingMode;
            }

            if (ObjectId == 0)
            {
                return CheckAutoLinkTargetResult.UnsetObjectId;
            }

            uint objId = ObjectId;

            if (AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
            {
                return CheckAutoLinkTargetResult.Error_SysManNotAvailable;
            }

            try
            {
                // If the hierarchy object does not implement ITcSysManager11, the result is
                // Error_SysManNotAvailable.
                ITcSysManager11 sysMan = AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy() as ITcSysManager11;
                if (sysMan == null)
                {
                    return CheckAutoLinkTargetResult.Error_SysManNotAvailable;
                }

                ITcSmTreeItem item = null;
                try
                {
                    // A lookup that throws counts the same as a missing item.
                    item = sysMan.LookupTreeItemById(0, (int)objId);
                }
                catch { }

                if (item == null)
                {
                    return CheckAutoLinkTargetResult.InvalidObjectId;
                }

                // Valid means item type 6 and the subtype from GetTreeItemSubType; any other item
                // gives NoAutoLinkTarget.
                bool isValidAutoLinkTarget = item.ItemType == 6 && GetTreeItemSubType() == item.ItemSubType;
                if (isValidAutoLinkTarget && createAutoLinkInfos)
                {
                    // If building the infos fails, the result still reports Ok, but both outputs
                    // are null.
                    if (!TryGetLinkToTargets(item, out txPdoAutoLinkInfos, out rxPdoAutoLinkInfos))
                    {
                        txPdoAutoLinkInfos = null;
                        rxPdoAutoLinkInfos = null;
                    }
                }
                return isValidAutoLinkTarget ? CheckAutoLinkTargetResult.Ok : CheckAutoLinkTargetResult.NoAutoLinkTarget;
            }
            catch (Exception)
            {
                return CheckAutoLinkTargetResult.Error_Exception;
            }
        }

        /// <summary>
        /// Builds one link info per direction from the target item: the first variable of group 0
        /// feeds the tx link and that of group 1 the rx link, each with this ObjectId and a fixed
        /// area number. Each group must hold exactly one variable; otherwise, or on an exception,
        /// the result is false with null outputs.
        /// </summary>
        private bool TryGetLinkToTargets(ITcSmTreeItem device, out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos, out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos)
        {
            txPdoAutoLinkInfos = null;
            rxPdoAutoLinkInfos = null;
            if (6 != device.ItemType)
            {
                return false;
            }

            try
            {
                int targetId = (int)ObjectId;
                int rxPdoAreaNo = 5632;
                int txPdoAreaNo = 6656;
                
                if (device.get_VarCount(0) != 1)
                {
                    return false;
                }
                string txBitIsSafeSensorName1 = device.get_Var(0, 1).Name;
                string txBitIsSafeSensorLinkPath1 = device.get_Var(0, 1).PathName;
                
                if (device.get_VarCount(1) != 1)
                {
                    return false;
                }
                string rxBitIsSafeSensorName1 = device.get_Var(1, 1).Name;
                string rxBitIsSafeSensorLinkPath1 = device.get_Var(1, 1).PathName;


                rxPdoAutoLinkInfos = (new[]
                {
                    new AliasDeviceAutoLinkInfo
                    {
                        LinkOTCID = targetId,
                        LinkAreaNo = rxPdoAreaNo,
                        LinkSymbolName = rxBitIsSafeSensorName1,
                        LinkFullPath = rxBitIsSafeSensorLinkPath1
                    }
                }.AsEnumerable());
                txPdoAutoLinkInfos = (new[]
                {
                    new AliasDeviceAutoLinkInfo
                    {
                        LinkOTCID = targetId,
                        LinkAreaNo = txPdoAreaNo,
                        LinkSymbolName = txBitIsSafeSensorName1,
                        LinkFullPath = txBitIsSafeSensorLinkPath1
                    }
                }.AsEnumerable());

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Automatic Linking

        #region Constants

        /// <summary>
        /// Element and attribute names shared by WriteXmlStart, Load_1_2 and Load_1_6; changing one
        /// stops existing project files from being read back.
        /// </summary>
        private const string XML_ROOT = "Params";
        private const string XML_PARAMETER = "Param";
        private const string XML_PARAMETERINDEX = "Index";
        private const string XML_PARAMETERSUBINDEX = "SubIndex";
        private const string XML_MESSAGES = "Messages";

        #endregion Constants

        #region Private Members

        private List<IAliasDeviceChannel> mChannels;
        /// <summary>
        /// After InitializeIO, holds the entries of both directions, inputs first, then outputs, in
        /// the order InitializeIO appends them.
        /// </summary>
        private List<LegacyKlFsoeAliasDeviceIO> mIOs;
        /// <summary>
        /// Built once by InitializeParameters; loading and import change the Data of these objects
        /// rather than replacing the list.
        /// </summary>
        private List<LegacyKlFsoeAliasDeviceParameter> mSafeParameters;
        /// <summary>
        /// Packed size in bytes of the user parameters, 4 for both subtypes; it sizes
        /// GetSafeUserParameterBytes and is written as a 16-bit field by GetNonSraParameterBytes.
        /// </summary>
        private int mLengthOfSafeUserParameters;

        #endregion Private Members
    }
}
