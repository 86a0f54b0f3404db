/*
 * Backs up, restores, checks logins for, reads the download history of, and updates the firmware
 * of one EtherCAT slave reached over ADS, using CoE object reads and writes and FoE downloads. A
 * backup reads project objects into an ordered list of index/subindex/data records, interleaved
 * with login, delete and logout records, and encrypts that list with AES-CBC. A restore decrypts
 * the list, checks the recorded conditions against the live device, then writes every record back
 * in the same order. Update walks an EfwFilesGraph step by step, downloading decrypted firmware
 * images while switching EtherCAT states. mEfwStepName, mOldState and mRetryUpdatePossible survive
 * between calls so that a later Update can resume. Credentials from SetLogin feed the logins and
 * the backup key, and changing the address, graph or login discards the resume state.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using global::TwinCAT.Ads;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal.GeneratedCode;
    /// <summary>
    /// Base for updaters of one device generation; derived classes only choose the EtherCAT state
    /// used for downloads through UpdateState. The rest of the protocol, including object layouts,
    /// CRCs and state handling, lives here.
    /// </summary>
    internal abstract class Gen1FwUpdaterBase : IFwUpdater, Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.IFwUpdater {
        /// <summary>
        /// Receivers for every Log call; Log skips null entries, so adding null is harmless.
        /// </summary>
        private List<IFwUpdateLogger> mLoggers;
        /// <summary>
        /// Conditions set by SetRestoreCoeConditions. Each one names an object whose current
        /// content a backup reads and stores, so a restore can refuse a device that does not match.
        /// It stays null until SetRestoreCoeConditions is called, and then the backup stores no
        /// conditions.
        /// </summary>
        private List<CoeCondition> mRestoreCoeConditions;
        private string mUser;
        /// <summary>
        /// MD5 hash of the password given to SetLogin, never the plain text. It is sent in login
        /// records and also salts the backup key, so backup and restore must use the same password.
        /// </summary>
        private byte[] mPassword;
        /// <summary>
        /// Serial number passed to SetLogin, used in login records and in the backup key.
        /// CreateDataBackup separately reads the device's own serial number for the records it
        /// stores.
        /// </summary>
        protected uint mSerialNo;
        private AmsAddress mAmsAddress;
        private EfwFilesGraph mEfwFilesGraph;
        /// <summary>
        /// Set to true just before the first FoE download of a run. While it is true, Update skips
        /// the state precheck and the login test and continues from mEfwStepName. It is cleared by
        /// a Success action or by SetRetryUpdateImpossible.
        /// </summary>
        protected bool mRetryUpdatePossible;
        /// <summary>
        /// EtherCAT state (low four bits) captured before the first download. After a successful
        /// update, Update returns the device to this state. It is kept after a failed call so the
        /// next attempt restores the original state rather than the state the failure left.
        /// </summary>
        protected ushort? mOldState;
        /// <summary>
        /// Timeouts in milliseconds, handed to FoeDownload. In Update, 1 bounds reaching PreOp or
        /// the update state, 3 bounds reaching Init, and 2 scales the wait for SafeOp or Op at the
        /// end.
        /// </summary>
        protected readonly ushort mTimeoutStateChange1 = 60000;
        protected readonly ushort mTimeoutStateChange2 = 30000;
        protected readonly ushort mTimeoutStateChange3 = 30000;
        protected readonly ushort mTimeoutStateChange4 = 300;
        /// <summary>
        /// Name of the graph step to download next. Null means start at the graph's StartStep. An
        /// error action leaves the next step here, so a later call resumes at that step.
        /// </summary>
        private string mEfwStepName;
        /// <summary>
        /// Target EtherCAT state for downloads. Update accepts only 2 (PreOp) and 3 (Bootstrap),
        /// and 3 also switches FoeDownload into bootstrap mode.
        /// </summary>
        protected abstract ushort UpdateState { get; }
        public Gen1FwUpdaterBase() {
            this.mLoggers = new List<IFwUpdateLogger>();
        }
        public AmsAddress AmsAddress {
            get {
                return this.mAmsAddress;
            }
            set {
                // A different target invalidates any half-finished update, so the resume state is
                // dropped.
                if(value != this.mAmsAddress) {
                    this.mAmsAddress = value;
                    this.SetRetryUpdateImpossible();
                }
            }
        }
        public EfwFilesGraph EfwFilesGraph {
            get {
                return this.mEfwFilesGraph;
            }
            set {
                // A different firmware graph makes the stored step name and retry flag meaningless
                // for the new graph, so resumption is disabled.
                if(value != this.mEfwFilesGraph) {
                    this.mEfwFilesGraph = value;
                    this.SetRetryUpdateImpossible();
                }
            }
        }
        public string FromFwVersion { get; private set; }
        public IEnumerable<IFwUpdateLogger> Loggers { get { return this.mLoggers; } }
        public string ToFwVersion { get; private set; }
        /// <summary>
        /// PhysAddr and AutoIncrAddr are copied into every EtherCATSlaveState and FoeDownload this
        /// class creates, to address the slave behind the AMS address.
        /// </summary>
        public ushort PhysAddr { get; set; }
        public ushort? AutoIncrAddr { get; set; }
        /// <summary>
        /// The three events report progress as a percentage, with a message string as user state.
        /// They are raised through the protected On methods at the end of the class.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> BackupProgressChanged;
        public event EventHandler<ProgressChangedEventArgs> RestoreProgressChanged;
        public event EventHandler<ProgressChangedEventArgs> FwUpdateProgressChanged;
        public void AddLogger(IFwUpdateLogger logger) {
            this.mLoggers.Add(logger);
        }
        /// <summary>
        /// CoE object indexes, subindexes and byte sizes of the device's objects. Some entries
        /// share an index and differ only by subindex. Login and logout are both 0xFE00, with
        /// subindex 1 and 2. Safe address, serial number and project CRC are all 0xF980, with
        /// subindex 1, 2 and 3.
        /// </summary>
        private static class Constants {
            public const uint LogicStateIndex = 0xF100;
            public const uint LoginIndex = 0xFE00;
            public const uint LogoutIndex = 0xFE00;
            public const uint ClearingIndex = 0xFE01;
            public const uint DeleteProjectIndex = 0xFE02;
            public const uint UserIndex = 0xFE09;
            public const uint LogicIndex = 0xFE10;
            public const uint InputMappingIndex = 0xFE11;
            public const uint OutputMappingIndex = 0xFE12;
            public const uint ParameterIndex = 0xFE13;
            public const uint ReplacementIndex = 0xFE14;
            public const uint InfoIndex = 0xFE15;
            public const uint CustomizeGroupsIndex = 0xFE20;
            public const uint ProjectHistoryIndex = 0xFE21;
            public const uint ChangeFbParamsIndex = 0xFE23;
            public const uint StoreSlaveBackupRestoreCrcIndex = 0xFE24;
            public const uint ChangeUserParamsIndex = 0xFE25;
            public const uint SafeAddressIndex = 0xF980;
            public const uint SerialNumberIndex = 0xF980;
            public const uint ProjectCrcIndex = 0xF980;
            public const uint LogicStateSubIndex = 0x01;
            public const uint LoginSubIndex = 0x01;
            public const uint LogoutSubIndex = 0x02;
            public const uint DeleteProjectSubIndex = 0x00;
            public const uint UserSubIndex = 0x00;
            public const uint LogicSubIndex = 0x01;
            public const uint ProjectHistorySubIndex = 0x00;
            public const uint ChangeFbParamsSubIndex = 0x00;
            /// <summary>
            /// DataSet packs index and subindex as index &lt;&lt; 16 | subindex, so this value must
            /// fit in 16 bits, which it does.
            /// </summary>
            public const uint ChangeUserParamsSubIndex = 0x0100;
            public const uint SafeAddressSubIndex = 0x01;
            public const uint SerialNumberSubIndex = 0x02;
            public const uint ProjectCrcSubIndex = 0x03;
            public const uint LogicStateLength = 0x00000001;
            /// <summary>
            /// Most project objects are read and written in chunks of 0x800 (2048) bytes. Chunked
            /// objects hold their count of further items in the first two bytes of subindex 1.
            /// </summary>
            public const uint ClearingLength = 0x00000800;
            public const uint DeleteProjectLength = 0x00000800;
            public const uint UserLength = 0x00000800;
            public const uint LogicLength = 0x00000800;
            public const uint InputMappingLength = 0x00000800;
            public const uint OutputMappingLength = 0x00000800;
            public const uint ParameterLength = 0x00000800;
            public const uint ReplacementLength = 0x00000800;
            public const uint InfoLength = 0x00000800;
            public const uint CustomizeGroupsLength = 0x00000100;
            public const uint ProjectHistoryLength = 0x000003E0;
            public const uint ChangeFbParamsLength = 0x00000020;
            public const uint ChangeUserParamsLength = 0x00000100;
            public const uint SerialNumberLength = 0x00000004;
            public const uint SafeAddressLength = 0x00000004;
            public const uint ProjectCrcLength = 0x00000004;
            /// <summary>
            /// Login records store access rights bit-inverted at offset 36. A restore recognises
            /// this right by inverting those bytes back, and then waits for logic state Run before
            /// writing the record.
            /// </summary>
            public const uint AccessRight_FRAMData = 0x00010000;
            /// <summary>
            /// Value of the logic-state object in state Run. Restore polls for this value (written
            /// there as the literal 1).
            /// </summary>
            public const byte LogicState_Run = 0x01;
        }
        /// <summary>
        /// Reads the project into an encrypted IDataBackup, or returns null after logging why.
        /// Credentials are checked first. Without includeCustomProject, no project data is
        /// collected at all, so the backup carries no records.
        /// </summary>
        public IDataBackup CreateDataBackup(bool includeCustomProject) {
            // Logged before the address checks, so the start message also appears when the address
            // is missing.
            this.Log(Severity.Info, String.Format(Resources.BackupStarted, this.AmsAddress, this.mSerialNo));
            if(null == this.AmsAddress) {
                this.Log(Severity.Error, Resources.BackupFailedBecauseNoAmsAddress);
                return null;
            }
            if(this.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.BackupFailedBecauseAmsAddressIsRelative);
                return null;
            }
            using(TcAdsClient adsClient = new TcAdsClient()) {
                adsClient.Connect(this.AmsAddress);
                ICoeCommunicator coeCommunicator = new CoeCommunicator(adsClient);
                // Plain object reads go through the caching wrapper. Logins, logouts and FRAM
                // reads use the underlying communicator directly, and ReadFramData refuses a
                // caching one.
                ICoeCommunicator cachingCoeCommunicator = new CachingCoeCommunicator(coeCommunicator);
                this.OnBackupProgressChanged(1, Resources.BackupProgress_CheckingCredentials);
                // Logging out first means the credential test starts without an open session. A
                // successful test is followed by another logout, and a failed one ends the backup
                // before any project data is read.
                this.Logout(coeCommunicator);
                if(this.Login(coeCommunicator, mUser, mPassword, mSerialNo)) {
                    this.Logout(coeCommunicator);
                }
                else {
                    this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseInvalidLogin, this.AmsAddress, this.mSerialNo));
                    return null;
                }
                // Counters filled while the logic data is parsed. nIndxParams and nCustomizeParams
                // number INDX and PARAMETER entries from 1. skipCrcs holds the INDX ordinals whose
                // stored CRC must be backed up. audEPromLength sums the FB parameter bytes. The
                // three lengths come from the header of logic subindex 1.
                List<DataSet> backupDataSets = new List<DataSet>();
                uint serialNo = 0;
                uint safeAdr = 0;
                List<CoeCondition> backupCoeConditions = new List<CoeCondition>();
                HashSet<uint> skipCrcs = new HashSet<uint>();
                uint nCustomizeParams = 0;
                uint nIndxParams = 0;
                uint indxParamLength = 0;
                uint audEPromLength = 0;
                uint userParamLength = 0;
                uint frameLength = 0;
                bool addCustomizeGroupsData = false;
                List<Tuple<byte, ushort, ushort>> fbParamInfos = new List<Tuple<byte, ushort, ushort>>();
                this.OnBackupProgressChanged(2, Resources.BackupProgress_ReadingProjectData);
                byte[] dataBytes;
                // The serial number read here, not mSerialNo, goes into the delete and login
                // records the backup stores.
                if(!cachingCoeCommunicator.Read(Constants.SerialNumberIndex, Constants.SerialNumberSubIndex, Constants.SerialNumberLength, out dataBytes)) {
                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                    return null;
                }
                serialNo = BitConverter.ToUInt32(dataBytes, 0);
                this.OnBackupProgressChanged(3, Resources.BackupProgress_ReadingProjectData);
                if(!cachingCoeCommunicator.Read(Constants.SafeAddressIndex, Constants.SafeAddressSubIndex, Constants.SafeAddressLength, out dataBytes)) {
                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                    return null;
                }
                safeAdr = BitConverter.ToUInt32(dataBytes, 0);
                this.OnBackupProgressChanged(4, Resources.BackupProgress_ReadingProjectData);
                // Each configured condition is read now, and its current data is stored with it. A
                // restore later compares these bytes against the target, and a single failed read
                // aborts the backup.
                if(null != mRestoreCoeConditions) {
                    foreach(CoeCondition cond in mRestoreCoeConditions) {
                        byte[] readData;
                        if(!cachingCoeCommunicator.Read(cond.CoeIndex, cond.CoeSubIndex, cond.DataLength, out readData)) {
                            this.Log(Severity.Error, Resources.BackupFailedBecauseRestoreConditionsNotGotten);
                            return null;
                        }
                        backupCoeConditions.Add(new CoeCondition() {
                            CoeIndex = cond.CoeIndex,
                            CoeSubIndex = cond.CoeSubIndex,
                            DataLength = cond.DataLength,
                            Data = readData,
                            CompareIndex = cond.CompareIndex,
                            CompareLength = cond.CompareLength
                        });
                    }
                }
                this.OnBackupProgressChanged(10, Resources.BackupProgress_ReadingProjectData);
                // With custom projects included, the code logs in with a fixed user and hash,
                // reads the user object, and checks whether it already has the expected form. If
                // not, it stores a patched copy to be written under an Administrator login during
                // restore.
                if(includeCustomProject) {
                    byte[] customizeUser = new byte[] { 0x52, 0x65, 0x73, 0x74, 0x6F, 0x72, 0x65, 0x4D, 0x6F, 0x64, 0x65, 0x2D, 0x55, 0x73, 0x65, 0x72 };
                    byte[] customizeHash = Encoding.ASCII.GetBytes("RESTORE-HASH-PH0");
                    byte[] expectedHeader = this.GetPasswordHash("TwinSAFE");
                    if(!this.Login(coeCommunicator, customizeUser, customizeHash, BitConverter.GetBytes(serialNo))) {
                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                        return null;
                    }
                    uint customizeParamIndex = Constants.UserIndex;
                    uint customizeParamSubIndex = Constants.UserSubIndex;
                    if(!cachingCoeCommunicator.Read(customizeParamIndex, customizeParamSubIndex, Constants.UserLength, out dataBytes)) {
                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                        return null;
                    }
                    // The expected form requires three things: byte 0 is zero, the 16 bytes at
                    // offset 16 equal expectedHeader, and the two bytes at offset 2040 (UserLength
                    // - 8) are zero. The loop stops at the first mismatch.
                    bool customizeParamHashedProject = true;
                    customizeParamHashedProject &= 0 == dataBytes[0];
                    for(int i = 0; customizeParamHashedProject && i < expectedHeader.Length; i++) {
                        customizeParamHashedProject &= (expectedHeader[i] == dataBytes[16 + i]);
                    }
                    customizeParamHashedProject &= (0 == dataBytes[Constants.UserLength - 8] && 0 == dataBytes[Constants.UserLength - 8 + 1]);
                    if(!customizeParamHashedProject) {
                        // Patch the user object: byte 47 becomes 0x02, and byte 47 of each of the
                        // next 40 48-byte records becomes 0x07. For example, i = 1 writes index 95
                        // and i = 40 writes index 1967, both below the CRC at 2040. The CRC16 over
                        // bytes 0 to 2039 is then rewritten.
                        dataBytes[47] = 0x02;
                        ushort lastFbNr = 40;
                        for(ushort i = 1; i <= lastFbNr; i++) {
                            dataBytes[i * 48 + 47] = 0x07;
                        }
                        byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(dataBytes, 0, (int)Constants.UserLength - 8);
                        Array.Copy(crc, 0, dataBytes, (int)Constants.UserLength - 8, crc.Length);
                        // Login, user-object write and logout go first in the list, so a restore
                        // replays them before any project data.
                        backupDataSets.Add(new DataSet() {
                            Index = Constants.LoginIndex,
                            SubIndex = 0x01,
                            Data = this.GetLoginDataSet("Administrator", "TwinSAFE", serialNo)
                        });
                        backupDataSets.Add(new DataSet() {
                            Index = customizeParamIndex,
                            SubIndex = customizeParamSubIndex,
                            Data = dataBytes
                        });
                        backupDataSets.Add(new DataSet() {
                            Index = Constants.LogoutIndex,
                            SubIndex = 0x02,
                            Data = this.GetLogoutDataSet()
                        });
                    }
                    // Closes the session opened with the fixed user. This happens whether or not
                    // patch records were added.
                    this.Logout(coeCommunicator);
                }
                this.OnBackupProgressChanged(12, Resources.BackupProgress_ReadingProjectData);
                uint logicIndex = Constants.LogicIndex;
                uint logicSubIndex = Constants.LogicSubIndex;
                // Logic subindex 1 is read again below when the project is collected; this first
                // read only decides whether a project exists. Bit 0 of byte 62 set means the
                // project is empty, and then no project records are collected.
                if(!cachingCoeCommunicator.Read(logicIndex, logicSubIndex, Constants.LogicLength, out dataBytes)) {
                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                    return null;
                }
                bool projectEmpty = 0 != (dataBytes[62] & 0x01);
                this.OnBackupProgressChanged(14, Resources.BackupProgress_ReadingProjectData);
                if(!projectEmpty && includeCustomProject) {
                    ushort currentState = 0;
                    // A failed state read, or a state whose low four bits are zero, aborts the
                    // backup. currentState is kept because later FRAM-based steps require SafeOp
                    // (4) or Op (8).
                    using(EtherCATSlaveState ecSState = new EtherCATSlaveState(this.AmsAddress) {
                        AutoIncrAddr = this.AutoIncrAddr,
                        PhysAddr = this.PhysAddr
                    }) {
                        if(AdsErrorCode.NoError != ecSState.ReadState(out currentState) || 0 == (currentState & 0x000F)) {
                            this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseEtherCATStateNotGotten, this.AmsAddress));
                            return null;
                        }
                    }
                    List<DataSet> projectDataSets = new List<DataSet>();
                    {
                        // The logic object is read in chunks, subindex 1 to nItems. nItems starts
                        // at 1 and is replaced by the count in the first chunk's header once that
                        // chunk has been parsed.
                        uint projectIndex = Constants.LogicIndex;
                        uint projectLength = Constants.LogicLength;
                        uint nItems = 1;
                        for(uint projectSubIndex = 1; projectSubIndex <= nItems; projectSubIndex++) {
                            byte[] data;
                            if(!cachingCoeCommunicator.Read(projectIndex, projectSubIndex, projectLength, out data)) {
                                this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                return null;
                            }
                            // The first two bytes (little-endian) of each chunk must be non-zero.
                            // A zero count logs a warning and ends collection, and no chunk,
                            // including the current one, is stored.
                            int nBytes = data[0x00] | ((int)data[0x01] << 8);
                            if(0 == nBytes) {
                                Log(Severity.Warning, String.Format(Resources.BackupNoProject, this.AmsAddress));
                                break;
                            }
                            projectDataSets.Add(new DataSet() {
                                Index = projectIndex,
                                SubIndex = projectSubIndex,
                                Data = data
                            });
                            // Walks the entries of the chunk. Subindex 1 starts after its
                            // 0x40-byte header. Each entry begins with a 16-bit head whose top
                            // four bits give the type and low twelve bits the length in 16-bit
                            // words. For example, head 0x2003 is an INDX entry of 3 words, so
                            // offset advances 6 bytes.
                            int offset = (1 == projectSubIndex) ? 0x40 : 0;
                            while(offset < Constants.LogicLength) {
                                ushort head = BitConverter.ToUInt16(data, offset);
                                int length = head & 0x0FFF;
                                switch(head >> 12) {
                                // Type 0xF entries are only skipped over.
                                case 0x0F:
                                break;
                                case 0x01: /* CUSTOMIZE */
                                    // Any CUSTOMIZE entry with one of bits 0x70 set in byte 6
                                    // makes the backup read the customize groups object later.
                                    if(!addCustomizeGroupsData) {
                                        addCustomizeGroupsData = (0 != (data[offset + 0x06] & 0x70));
                                    }
                                    break;
                                case 0x02: /* INDX */
                                    // The ordinal is incremented before the test, so skipCrcs
                                    // holds 1-based INDX numbers. Those numbers later become
                                    // subindexes of 0xFE24.
                                    nIndxParams++;
                                    if(0x00 == data[offset + 0x02] && 0x40 == (data[offset + 0x03] & 0x40)) {
                                        skipCrcs.Add(nIndxParams);
                                    }
                                    break;
                                case 0x03: /* PARAMETER */
                                    // Every PARAMETER entry is counted, but only FB type 0x48 with
                                    // bit 0x40 in byte 4 has values to save. Each value is 2
                                    // bytes, or 4 when bit 0x10 of byte 3 is set.
                                    nCustomizeParams++;
                                    if(0x48 == data[offset + 0x02] && (0x40 == (data[offset + 0x04] & 0x40))) {
                                        ushort fbParamValueSize = (ushort)((0 == (data[offset + 0x03] & 0x10)) ? 2 : 4);
                                        ushort length2 = 0;
                                        // Each clear bit in byte 6 adds one value; bits 0x04 and
                                        // 0x08 count only when byte 3 has bit 0x80, and bit 0x40
                                        // only when it does not. For example, size 2, byte 6 = 0
                                        // and bit 0x80 set give six values, so 12 bytes.
                                        if(0 == (data[offset + 0x06] & 0x01)) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x02)) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x04) && (0 != (data[offset + 0x03] & 0x80))) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x08) && (0 != (data[offset + 0x03] & 0x80))) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x10)) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x20)) length2 += fbParamValueSize;
                                        if(0 == (data[offset + 0x06] & 0x40) && (0 == (data[offset + 0x03] & 0x80))) length2 += fbParamValueSize;
                                        audEPromLength += length2;
                                        fbParamInfos.Add(new Tuple<byte, ushort, ushort>(0x48, (ushort)nCustomizeParams, length2));
                                    }
                                    break;
                                // An unknown entry type makes the layout untrustworthy, so the
                                // whole backup fails.
                                default:
                                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                    return null;
                                }
                                offset += length * 2;
                            }
                            // Header fields of subindex 1, all little-endian: the chunk count is
                            // in bytes 0–1, the same bytes checked for zero above. The INDX area
                            // length is at 0x02, the user parameter length at 0x32, and the frame
                            // length at 0x36.
                            if(0x01 == projectSubIndex) {
                                nItems = (uint)(data[0x00] | ((uint)data[0x01] << 8));
                                indxParamLength = (uint)(data[0x02] | ((uint)data[0x03] << 8));
                                userParamLength = (uint)(data[0x32] | ((uint)data[0x33] << 8));
                                frameLength = (uint)(data[0x36] | ((uint)data[0x37] << 8));
                            }
                        }
                        this.OnBackupProgressChanged(24, Resources.BackupProgress_ReadingProjectData);
                        // The restore order is set here. First comes a login with the device's
                        // serial, then deletion of the project at the safe address and a logout. A
                        // fresh login follows before the project chunks, mappings, parameters,
                        // replacement, info and clearing data are written.
                        if(projectDataSets.Any()) {
                            backupDataSets.Add(new DataSet() {
                                Index = Constants.LoginIndex,
                                SubIndex = Constants.LoginSubIndex,
                                Data = GetLoginDataSet("Administrator", mPassword, serialNo)
                            });
                            backupDataSets.Add(new DataSet() {
                                Index = Constants.DeleteProjectIndex,
                                SubIndex = Constants.DeleteProjectSubIndex,
                                Data = GetDeleteDataSet((ushort)safeAdr)
                            });
                            backupDataSets.Add(new DataSet() {
                                Index = Constants.LogoutIndex,
                                SubIndex = Constants.LogoutSubIndex,
                                Data = this.GetLogoutDataSet()
                            });
                            backupDataSets.Add(new DataSet() {
                                Index = Constants.LoginIndex,
                                SubIndex = Constants.LoginSubIndex,
                                Data = this.GetLoginDataSet("Administrator", mPassword, serialNo)
                            });
                            backupDataSets.AddRange(projectDataSets);
                            // Input and output mapping are each read in chunks of up to 338 items,
                            // using the item count from the first chunk. The chunk count is the
                            // item count divided by 338, rounded up; for example, 700 items give
                            // (700 + 337) / 338 = 3 chunks.
                            foreach(var userParamIndexSubLength in new Tuple<uint, uint>[] {
                                Tuple.Create(Constants.InputMappingIndex, Constants.InputMappingLength),
                                Tuple.Create(Constants.OutputMappingIndex, Constants.OutputMappingLength)
                            }) {
                                uint userParamIndex = userParamIndexSubLength.Item1;
                                uint userParamDataLength = userParamIndexSubLength.Item2;
                                uint userParamItemsPerDataSet = 338;
                                uint nItems2 = 1;
                                List<DataSet> userDataSets = new List<DataSet>();
                                for(uint userParamSubIndex2 = 1; userParamSubIndex2 <= nItems2; userParamSubIndex2++) {
                                    byte[] data;
                                    if(!cachingCoeCommunicator.Read(userParamIndex, userParamSubIndex2, userParamDataLength, out data)) {
                                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                        return null;
                                    }
                                    // An empty first chunk only logs a warning here, but it leaves
                                    // userDataSets empty, so the backup fails below as incomplete.
                                    if(1 == userParamSubIndex2 && 0 == (data[0x00] | ((int)data[0x01] << 8))) {
                                        this.Log(Severity.Warning, String.Format(Resources.BackupNoDataInDataset, this.AmsAddress, userParamIndex));
                                        break;
                                    }
                                    userDataSets.Add(new DataSet() {
                                        Index = userParamIndex,
                                        SubIndex = userParamSubIndex2,
                                        Data = data
                                    });
                                    if(1 == userParamSubIndex2) {
                                        nItems2 = (uint)((data[0x00] | ((uint)data[0x01] << 8)) + userParamItemsPerDataSet - 1) / userParamItemsPerDataSet;
                                    }
                                }
                                if(!userDataSets.Any()) {
                                    this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseProjectIncomplete, this.AmsAddress));
                                    return null;
                                }
                                backupDataSets.AddRange(userDataSets);
                            }
                            this.OnBackupProgressChanged(34, Resources.BackupProgress_ReadingProjectData);
                            {
                                uint paramIndex = Constants.ParameterIndex;
                                uint paramLength = Constants.ParameterLength;
                                // Unlike the mappings, the parameter object's first two bytes are
                                // the chunk count itself. An empty first chunk again leads to an
                                // incomplete-project failure.
                                uint nItems2 = 1;
                                List<DataSet> paramDataSets = new List<DataSet>();
                                for(uint paramSubIndex2 = 1; paramSubIndex2 <= nItems2; paramSubIndex2++) {
                                    byte[] data;
                                    if(!cachingCoeCommunicator.Read(paramIndex, paramSubIndex2, paramLength, out data)) {
                                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                        return null;
                                    }
                                    if(1 == paramSubIndex2 && 0 == (data[0x00] | ((int)data[0x01] << 8))) {
                                        this.Log(Severity.Warning, String.Format(Resources.BackupNoDataInDataset, this.AmsAddress, paramIndex));
                                        break;
                                    }
                                    paramDataSets.Add(new DataSet() {
                                        Index = paramIndex,
                                        SubIndex = paramSubIndex2,
                                        Data = data
                                    });
                                    if(1 == paramSubIndex2) {
                                        nItems2 = (uint)(data[0x00] | ((uint)data[0x01] << 8));
                                    }
                                }
                                if(!paramDataSets.Any()) {
                                    this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseProjectIncomplete, this.AmsAddress));
                                    return null;
                                }
                                backupDataSets.AddRange(paramDataSets);
                                this.OnBackupProgressChanged(44, Resources.BackupProgress_ReadingProjectData);
                                {
                                    byte[] data;
                                    // The two bytes of object 0xF9A8 subindex 0x1D decide whether
                                    // replacement data exists. When they are zero, replacement
                                    // records are left out of the backup rather than failing it.
                                    if(!cachingCoeCommunicator.Read(0xF9A8, 0x1D, 0x0002, out data)) {
                                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                        return null;
                                    }
                                    if(0 != (data[0x00] | ((uint)data[0x01] << 8))) {
                                        uint replIndex = Constants.ReplacementIndex;
                                        uint replLength = Constants.ReplacementLength;
                                        uint nItems3 = 1;
                                        // Replacement chunks have no emptiness check, so every
                                        // chunk from 1 to the count in chunk 1 is stored as read.
                                        for(uint replSubIndex2 = 1; replSubIndex2 <= nItems3; replSubIndex2++) {
                                            if(!cachingCoeCommunicator.Read(replIndex, replSubIndex2, replLength, out data)) {
                                                this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                return null;
                                            }
                                            backupDataSets.Add(new DataSet() {
                                                Index = replIndex,
                                                SubIndex = replSubIndex2,
                                                Data = data
                                            });
                                            if(1 == replSubIndex2) {
                                                nItems3 = (uint)(data[0x00] | ((uint)data[0x01] << 8));
                                            }
                                        }
                                    }
                                    this.OnBackupProgressChanged(54, Resources.BackupProgress_ReadingProjectData);
                                    {
                                        uint infoIndex = Constants.InfoIndex;
                                        uint infoLength = Constants.InfoLength;
                                        uint nItems4 = 1;
                                        List<DataSet> infoDataSets = new List<DataSet>();
                                        // Info chunks follow the same pattern, with the count
                                        // taken from the first two bytes of chunk 1.
                                        for(uint infoSubIndex2 = 1; infoSubIndex2 <= nItems4; infoSubIndex2++) {
                                            if(!cachingCoeCommunicator.Read(infoIndex, infoSubIndex2, infoLength, out data)) {
                                                this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                return null;
                                            }
                                            infoDataSets.Add(new DataSet() {
                                                Index = infoIndex,
                                                SubIndex = infoSubIndex2,
                                                Data = data
                                            });
                                            if(1 == infoSubIndex2) {
                                                nItems4 = (uint)(data[0x00] | ((uint)data[0x01] << 8));
                                            }
                                        }
                                        if(!infoDataSets.Any()) {
                                            this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseProjectIncomplete, this.AmsAddress));
                                            return null;
                                        }
                                        backupDataSets.AddRange(infoDataSets);
                                        this.OnBackupProgressChanged(64, Resources.BackupProgress_ReadingProjectData);
                                        {
                                            uint clearingIndex = Constants.ClearingIndex;
                                            uint clearingLength = Constants.ClearingLength;
                                            uint clearingSubIndex = 0x00;
                                            List<DataSet> clearingDataSets = new List<DataSet>();
                                            // The clearing object is a single chunk at subindex 0.
                                            // It is kept only when it starts with bytes 0xDE 0xC0;
                                            // anything else means the backup fails as incomplete.
                                            if(!cachingCoeCommunicator.Read(clearingIndex, clearingSubIndex, clearingLength, out data)) {
                                                Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                return null;
                                            }
                                            if(0xDE == data[0x00] && 0xC0 == data[0x01]) {
                                                clearingDataSets.Add(new DataSet() {
                                                    Index = clearingIndex,
                                                    SubIndex = clearingSubIndex,
                                                    Data = data
                                                });
                                            }
                                            if(!clearingDataSets.Any()) {
                                                this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseProjectIncomplete, this.AmsAddress));
                                                return null;
                                            }
                                            backupDataSets.AddRange(clearingDataSets);
                                            this.OnBackupProgressChanged(66, Resources.BackupProgress_ReadingProjectData);
                                            // Ends the session that deletes and rewrites the
                                            // project. Every later group opens its own login with
                                            // the FRAM access right.
                                            backupDataSets.Add(new DataSet() {
                                                Index = Constants.LogoutIndex,
                                                SubIndex = Constants.LogoutSubIndex,
                                                Data = this.GetLogoutDataSet()
                                            });
                                            // The customize groups object is written back only
                                            // when it holds user-defined groups. The first 64
                                            // bytes are cleaned so that any value other than 0x00,
                                            // 0x03 or 0x10 becomes 0x00. After that, only 0x03
                                            // counts as user-defined.
                                            if(addCustomizeGroupsData) {
                                                uint customizeIndex = Constants.CustomizeGroupsIndex;
                                                uint customizeLength = Constants.CustomizeGroupsLength;
                                                uint customizeSubIndex = 0x00;
                                                if(!cachingCoeCommunicator.Read(customizeIndex, customizeSubIndex, customizeLength, out data)) {
                                                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                    return null;
                                                }
                                                bool foundUserDefined = false;
                                                for(int i = 0; i < 64; ++i) {
                                                    if(0x00 != data[i] && 0x03 != data[i] && 0x10 != data[i]) {
                                                        data[i] = 0x00;
                                                    }
                                                    if(!foundUserDefined && 0x00 != data[i] && 0x10 != data[i]) {
                                                        foundUserDefined = true;
                                                    }
                                                }
                                                // Writing groups requires the device to be in SafeOp
                                                // (4) or Op (8). The CRC16 over bytes 0–253 is
                                                // stored at 254–255 of the 256-byte object, so it
                                                // matches the cleaned content.
                                                if(foundUserDefined) {
                                                    int eCatState = (currentState & 0x000F);
                                                    if(4 != eCatState && 8 != eCatState) {
                                                        this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseEtherCATStateNotSufficient, this.AmsAddress));
                                                        return null;
                                                    }
                                                    uint groupsCrcOffset = 254;
                                                    byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(data, 0, (int)groupsCrcOffset);
                                                    Array.Copy(crc, 0, data, (int)groupsCrcOffset, Math.Min(crc.Length, 2));
                                                    // WaitForLogicStateRun makes the restore poll the
                                                    // logic state until Run before sending this login.
                                                    backupDataSets.Add(new DataSet() {
                                                        Index = Constants.LoginIndex,
                                                        SubIndex = Constants.LoginSubIndex,
                                                        Data = this.GetLoginDataSet("Administrator", mPassword, serialNo, Constants.AccessRight_FRAMData),
                                                        WaitForLogicStateRun = true
                                                    });
                                                    backupDataSets.Add(new DataSet() {
                                                        Index = customizeIndex,
                                                        SubIndex = customizeSubIndex,
                                                        Data = data
                                                    });
                                                    backupDataSets.Add(new DataSet() {
                                                        Index = Constants.LogoutIndex,
                                                        SubIndex = Constants.LogoutSubIndex,
                                                        Data = this.GetLogoutDataSet()
                                                    });
                                                }
                                            }
                                            this.OnBackupProgressChanged(76, Resources.BackupProgress_ReadingProjectData);
                                            // FRAM layout as the code reads it: an INDX area comes
                                            // first, 4 bytes plus indxParamLength rounded up to
                                            // even, but only when customize groups and INDX data
                                            // both exist. For example, indxParamLength 5 gives 4 +
                                            // 6 = 10. The user parameters follow, and the two
                                            // bytes after them plus 2 are read as a marker.
                                            if(0 < userParamLength) {
                                                uint length = 0;
                                                if(addCustomizeGroupsData && 0 < indxParamLength) {
                                                    length += 4;
                                                    length += (indxParamLength + 1) & ~((uint)1);
                                                }
                                                length += (uint)userParamLength + 2;
                                                if(!this.ReadFramData(coeCommunicator, (ushort)length, 2, out data)) {
                                                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                    return null;
                                                }
                                                // Marker bytes 0x67 0x81 select the long user
                                                // parameter path. Any other value skips the user
                                                // parameter records entirely.
                                                bool longUserParameters = (0x67 == data[0] && 0x81 == data[1]);
                                                this.OnBackupProgressChanged(90, Resources.BackupProgress_ReadingProjectData);
                                                if(longUserParameters) {
                                                    // Long user parameters together with FB parameter
                                                    // values make the backup refuse, instead of mixing
                                                    // both kinds of data.
                                                    if(fbParamInfos.Any() && 0 < audEPromLength) {
                                                        this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseIncrementalDataActive, this.AmsAddress));
                                                        return null;
                                                    }
                                                    {
                                                        int eCatState = (currentState & 0x000F);
                                                        if(4 != eCatState && 8 != eCatState) {
                                                            this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseEtherCATStateNotSufficient, this.AmsAddress));
                                                            return null;
                                                        }
                                                    }
                                                    backupDataSets.Add(new DataSet() {
                                                        Index = Constants.LoginIndex,
                                                        SubIndex = Constants.LoginSubIndex,
                                                        Data = this.GetLoginDataSet("Administrator", mPassword, serialNo, Constants.AccessRight_FRAMData),
                                                        WaitForLogicStateRun = true
                                                    });
                                                    // Starts reading at the same offset as before, now
                                                    // reading userParamLength bytes of user parameters.
                                                    length = 0;
                                                    if(addCustomizeGroupsData && 0 < indxParamLength) {
                                                        length += 4;
                                                        length += (indxParamLength + 1) & ~(uint)1;
                                                    }
                                                    if(!this.ReadFramData(coeCommunicator, (ushort)length, (ushort)userParamLength, out data)) {
                                                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                        return null;
                                                    }
                                                    // offset walks through the FRAM copy; FB values are
                                                    // sliced off first in the order their entries were
                                                    // parsed, and the next frameLength bytes become the
                                                    // user parameter record.
                                                    int offset = 0;
                                                    this.OnBackupProgressChanged(90, Resources.BackupProgress_ReadingProjectData);
                                                    if(fbParamInfos.Any() && 0 < audEPromLength) {
                                                        foreach(var fbParamInfo in fbParamInfos) {
                                                            if(0 < fbParamInfo.Item3) {
                                                                byte[] fbData = new byte[fbParamInfo.Item3];
                                                                Array.Copy(data, offset, fbData, 0, fbParamInfo.Item3);
                                                                offset += fbParamInfo.Item3;
                                                                backupDataSets.Add(new DataSet() {
                                                                    Index = Constants.ChangeFbParamsIndex,
                                                                    SubIndex = Constants.ChangeFbParamsSubIndex,
                                                                    Data = this.GetChangeFbParameterDataSet(fbParamInfo.Item1, fbParamInfo.Item2, fbData)
                                                                });
                                                            }
                                                        }
                                                    }
                                                    // Only frameLength bytes go into the record; the
                                                    // record format keeps at most 250 payload bytes.
                                                    if(0 < frameLength) {
                                                        byte[] userParams = new byte[frameLength];
                                                        Array.Copy(data, offset, userParams, 0, frameLength);
                                                        backupDataSets.Add(new DataSet() {
                                                            Index = Constants.ChangeUserParamsIndex,
                                                            SubIndex = Constants.ChangeUserParamsSubIndex,
                                                            Data = this.GetChangeUserParameterDataSet(userParams)
                                                        });
                                                    }
                                                    backupDataSets.Add(new DataSet() {
                                                        Index = Constants.LogoutIndex,
                                                        SubIndex = Constants.LogoutSubIndex,
                                                        Data = this.GetLogoutDataSet()
                                                    });
                                                }
                                            }
                                            // For every INDX entry flagged during parsing, its
                                            // 2-byte stored CRC is read from FRAM after the INDX
                                            // area and user parameters. Here 4 bytes, not 2, are
                                            // added after the user parameters.
                                            if(skipCrcs.Any()) {
                                                uint callLength = 0;
                                                if(addCustomizeGroupsData && 0 < indxParamLength) {
                                                    callLength += 4;
                                                    callLength += (indxParamLength + 1) & ~((uint)1);
                                                }
                                                if(0 < userParamLength) {
                                                    callLength += 4;
                                                    callLength += userParamLength;
                                                }
                                                int eCatState = (currentState & 0x000F);
                                                if(4 != eCatState && 8 != eCatState) {
                                                    this.Log(Severity.Error, String.Format(Resources.BackupFailedBecauseEtherCATStateNotSufficient, this.AmsAddress));
                                                    return null;
                                                }
                                                // Reads 2 bytes per INDX entry; entry n sits at (n -
                                                // 1) * 2, so entry 3 uses bytes 4–5.
                                                if(!this.ReadFramData(coeCommunicator, (ushort)callLength, (ushort)(nIndxParams * 2), out data)) {
                                                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                                                    return null;
                                                }
                                                var crc = new Crc16nuk(0);
                                                for(uint nParam = 1; (nParam < nIndxParams + 1); nParam++) {
                                                    if(skipCrcs.Contains(nParam)) {
                                                        // Record for 0xFE24 with the entry's ordinal as
                                                        // subindex: the 2 FRAM bytes followed by their own
                                                        // CRC16.
                                                        byte[] crcData = new byte[4];
                                                        Array.Copy(data, (nParam - 1) * 2, crcData, 0, 2);
                                                        Array.Copy(crc.ComputeChecksumBytes(crcData, 0, 2), 0, crcData, 2, 2);
                                                        backupDataSets.Add(new DataSet() {
                                                            Index = Constants.StoreSlaveBackupRestoreCrcIndex,
                                                            SubIndex = nParam,
                                                            Data = crcData
                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Serialises and encrypts everything with AES-CBC and PKCS7. The key comes from
                // CreateBackupRestoreKey, and the IV is random. The unencrypted prefix is the IV
                // length as a 4-byte int followed by the IV. The encrypted body starts with the IV
                // again, which restore uses to detect a wrong key.
                this.OnBackupProgressChanged(97, Resources.BackupProgress_ReadingProjectData);
                IDataBackup backup = new ProjectBackup();
                backup.AmsAddress = this.AmsAddress;
                using(Aes aes = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 }) {
                    aes.Key = this.CreateBackupRestoreKey();
                    aes.GenerateIV();
                    using(ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    using(MemoryStream encryptedMemStream = new MemoryStream()) {
                        int nIvLength = aes.IV.Length;
                        encryptedMemStream.Write(BitConverter.GetBytes(nIvLength), 0, 4);
                        encryptedMemStream.Write(aes.IV, 0, nIvLength);
                        using(CryptoStream cryptoStream = new CryptoStream(encryptedMemStream, encryptor, CryptoStreamMode.Write))
                        using(BinaryWriter binaryWriter = new BinaryWriter(cryptoStream)) {
                            binaryWriter.Write(aes.IV);
                            // Conditions and their 0xFFFF terminator are written only when there
                            // are records. A backup with no records therefore decrypts to the IV
                            // alone, and restoring it writes nothing.
                            if(backupDataSets.Any()) {
                                foreach(var condition in backupCoeConditions) {
                                    // Condition record: tag 0x0001, then index << 16 | subindex as
                                    // 4 bytes, then data length, compare index and compare length
                                    // as 2 bytes each, then DataLength data bytes. Restore reads
                                    // fields in exactly this order.
                                    uint index = (condition.CoeIndex << 16) | (condition.CoeSubIndex & 0xFFFF);
                                    binaryWriter.Write(BitConverter.GetBytes((ushort)0x0001), 0, 2);
                                    binaryWriter.Write(BitConverter.GetBytes(index), 0, 4);
                                    binaryWriter.Write(BitConverter.GetBytes((ushort)condition.DataLength), 0, 2);
                                    binaryWriter.Write(BitConverter.GetBytes((ushort)condition.CompareIndex), 0, 2);
                                    binaryWriter.Write(BitConverter.GetBytes((ushort)condition.CompareLength), 0, 2);
                                    binaryWriter.Write(condition.Data, 0, (int)condition.DataLength);
                                }
                                binaryWriter.Write(BitConverter.GetBytes((ushort)0xFFFF), 0, 2);
                                // Data record: packed index as uint32, byte count as int32, then
                                // the bytes. Restore reads records until fewer than 8 bytes
                                // remain.
                                foreach(var data in backupDataSets) {
                                    uint index = (data.Index << 16) | data.SubIndex;
                                    binaryWriter.Write(index);
                                    binaryWriter.Write(data.Data.Length);
                                    binaryWriter.Write(data.Data);
                                }
                            }
                            // Emits the padded final block before the memory stream is copied into
                            // backup.Data.
                            cryptoStream.FlushFinalBlock();
                        }
                        backup.Data = encryptedMemStream.ToArray();
                    }
                }
                this.OnBackupProgressChanged(100, Resources.BackupProgress_ReadingProjectData);
                this.Log(Severity.Info, String.Format(Resources.BackupSucceeded, this.AmsAddress));
                return backup;
            }
        }
        /// <summary>
        /// The AES-128 key is the MD5 of the ASCII salt, the 4 bytes of mSerialNo and the password
        /// hash. It therefore changes with the serial number and password given to SetLogin.
        /// Restoring needs the same SetLogin values the backup was made with.
        /// </summary>
        private byte[] CreateBackupRestoreKey() {
            byte[] key = new byte[16];
            List<byte> bytes = new List<byte>();
            bytes.AddRange(Encoding.ASCII.GetBytes("BACKUP-RESTORE-SALT-PLACEHOLDER"));
            byte[] serialNoBytes = BitConverter.GetBytes(this.mSerialNo);
            bytes.AddRange(serialNoBytes);
            byte[] passwordBytes = this.mPassword;
            bytes.AddRange(passwordBytes);
            byte[] bytesHash = GetMD5Hash(bytes.ToArray());
            // MD5 yields exactly 16 bytes, so the whole digest becomes the key.
            Array.Copy(bytesHash, key, Math.Min(bytesHash.Length, key.Length));
            return key;
        }
        /// <summary>
        /// Reads the device's download log and returns it sorted, or null on a missing or relative
        /// address or a failed read.
        /// </summary>
        public DownloadHistory GetDownloadHistory() {
            if(null == this.AmsAddress) {
                this.Log(Severity.Error, Resources.DownloadHistoryFailedBecauseNoAmsAddress);
                return null;
            }
            if(this.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.DownloadHistoryFailedBecauseAmsAddressIsRelative);
                return null;
            }
            this.Log(Severity.Info, String.Format(Resources.DownloadHistoryStarted, this.AmsAddress));
            using(TcAdsClient adsClient = new TcAdsClient()) {
                adsClient.Connect(this.AmsAddress);
                ICoeCommunicator coeCommunicator = new CoeCommunicator(adsClient);
                ICoeCommunicator cachedCoeCommunicator = new CachingCoeCommunicator(coeCommunicator);
                byte[] data;
                // 0x3E0 bytes hold 31 records of 32 bytes each.
                if(!cachedCoeCommunicator.Read(Constants.ProjectHistoryIndex, 0x00, 0x03E0, out data)) {
                    this.Log(Severity.Error, String.Format(Resources.DownloadHistoryFailed, this.AmsAddress));
                    return null;
                }
                DownloadHistory downloadHistory = new DownloadHistory();
                for(int offset = 0; (offset + 32) <= data.Length; offset += 32) {
                    // The first all-zero record ends the log; later records are not inspected.
                    if((-1) == Array.FindIndex(data, offset, 32, b => 0 != b)) break;
                    // Record layout: bytes 0–15 hold the user name, padded with NULs that are
                    // stripped. Bytes 16–23 hold a timestamp, 24–25 the project CRC and 26–27 the
                    // revision.
                    string username = Encoding.UTF8.GetString(data, offset, 16);
                    username = username.Replace("\0", "");
                    username = username.Trim();
                    DateTime timeStamp;
                    // If bytes 20–23 are non-zero, the 8 bytes are distributed-clock nanoseconds.
                    // Otherwise, only the low 4 bytes are read, as seconds since the Unix epoch.
                    if((-1) != Array.FindIndex(data, 20 + offset, 4, b => 0 != b)) {
                        timeStamp = TimeStampHelper.FromECatDistributedClocksNanoseconds(BitConverter.ToInt64(data, 16 + offset)); ;
                    }
                    else {
                        timeStamp = TimeStampHelper.FromEpochTimeSeconds((long)BitConverter.ToInt32(data, 16 + offset));
                    }
                    timeStamp = timeStamp.ToLocalTime();
                    short crc = BitConverter.ToInt16(data, 24 + offset);
                    short revision = BitConverter.ToInt16(data, 26 + offset);
                    DownloadHistoryItem item = new DownloadHistoryItem();
                    item.ProjectCRC = crc;
                    item.DateTime = timeStamp;
                    item.VersionNumber = revision;
                    item.UserName = username;
                    downloadHistory.Add(item);
                }
                downloadHistory.Sort();
                this.Log(Severity.Info, String.Format(Resources.DownloadHistorySucceeded, this.AmsAddress));
                return downloadHistory;
            }
        }
        /// <summary>
        /// Reads the device's serial number without caching and without logging a failed read. On
        /// any failure, serialNo stays 0 and the result is false.
        /// </summary>
        public bool GetSerialNumber(out uint serialNo) {
            byte[] dataBytes;
            serialNo = 0;
            if(null == this.AmsAddress) {
                this.Log(Severity.Error, Resources.SerialNoFailedBecauseNoAmsAddress);
                return false;
            }
            if(this.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.SerialNoFailedBecauseAmsAddressIsRelative);
                return false;
            }
            using(TcAdsClient adsClient = new TcAdsClient()) {
                adsClient.Connect(this.AmsAddress);
                ICoeCommunicator coeCommunicator = new CoeCommunicator(adsClient);
                if(!coeCommunicator.Read(Constants.SerialNumberIndex, Constants.SerialNumberSubIndex, Constants.SerialNumberLength, out dataBytes)) {
                    return false;
                }
                serialNo = BitConverter.ToUInt32(dataBytes, 0);
                return true;
            }
        }
        /// <summary>
        /// Fans a message out to every registered logger, skipping null entries.
        /// </summary>
        protected void Log(Severity severity, string message) {
            if(null != Loggers) {
                foreach(var logger in Loggers) {
                    if(null != logger) {
                        logger.Log(severity, message);
                    }
                }
            }
        }
        public void RemoveLogger(IFwUpdateLogger logger) {
            this.mLoggers.Remove(logger);
        }
        /// <summary>
        /// Writes a backup back to the device named in the backup, not to this.AmsAddress. It
        /// returns false after logging on bad input, decryption failure, a failed condition,
        /// timeout or write error. Any exception, including one from decryption, is caught and
        /// logged.
        /// </summary>
        public bool RestoreDataBackup(IDataBackup backup) {
            Log(Severity.Info, Resources.RestoreStarted);
            if(null == backup) {
                this.Log(Severity.Error, Resources.RestoreFailedNoBackupProvided);
                return false;
            }
            if(null == backup.AmsAddress) {
                this.Log(Severity.Error, Resources.RestoreFailedNoAmsAddress);
                return false;
            }
            if(backup.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.RestoreFailedAmsAddressIsRelative);
                return false;
            }
            if(null == backup.Data) {
                this.Log(Severity.Error, Resources.RestoreFailedNoDataInBackup);
                return false;
            }
            AmsAddress backupAddress = backup.AmsAddress;
            using(TcAdsClient adsClient = new TcAdsClient()) {
                adsClient.Connect(backupAddress);
                // Raises the ADS timeout for this client to 20 seconds before any object is
                // written.
                adsClient.Timeout = 20000;
                ICoeCommunicator coeCommunicator = new CoeCommunicator(adsClient);
                ICoeSdoInformation coeSdoInformation = new CoeSdoInformation(adsClient);
                this.OnRestoreProgressChanged(1, Resources.RestoreProgress_Preparing);
                // The restore waits a fixed 10 seconds after connecting before it reads anything.
                Thread.Sleep(10000);
                try {
                    List<DataSet> backupDataSets = new List<DataSet>();
                    using(Aes aes = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 }) {
                        aes.Key = this.CreateBackupRestoreKey();
                        // Reverses the layout written by CreateDataBackup: a 4-byte IV length,
                        // then the IV, then ciphertext under the key from the current credentials.
                        int nIvLength = BitConverter.ToInt32(backup.Data, 0);
                        byte[] iv = new byte[nIvLength];
                        Array.Copy(backup.Data, 4, iv, 0, nIvLength);
                        aes.IV = iv;
                        using(ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                        using(MemoryStream decryptedMemStream = new MemoryStream()) {
                            // Disposing the CryptoStream finishes decryption. Wrong credentials
                            // usually surface here as a padding exception, which the outer catch
                            // logs.
                            using(CryptoStream cryptoStream = new CryptoStream(decryptedMemStream, decryptor, CryptoStreamMode.Write))
                            using(var bw = new BinaryWriter(cryptoStream)) {
                                bw.Write(backup.Data, 4 + nIvLength, backup.Data.Length - 4 - nIvLength);
                            }
                            using(MemoryStream decryptedDataStream = new MemoryStream(decryptedMemStream.ToArray()))
                            using(BinaryReader binaryReader = new BinaryReader(decryptedDataStream)) {
                                if(decryptedDataStream.Length < nIvLength) {
                                    this.Log(Severity.Error, Resources.RestoreFailedDecryptNotEnoughData);
                                    return false;
                                }
                                // The decrypted body must start with the same IV. A mismatch means
                                // the key was wrong even if the padding happened to be valid.
                                byte[] testIv = new byte[nIvLength];
                                if(nIvLength != binaryReader.Read(testIv, 0, nIvLength) || !testIv.SequenceEqual(iv)) {
                                    this.Log(Severity.Error, Resources.RestoreFailedDecrypt);
                                    return false;
                                }
                                List<CoeCondition> coeConditions = new List<CoeCondition>();
                                bool finished = false;
                                // Condition records are read until the 0xFFFF terminator. Any
                                // other 2-byte tag is skipped without reading a body.
                                while(((decryptedDataStream.Position + 2) <= decryptedDataStream.Length) && !finished) {
                                    ushort head = binaryReader.ReadUInt16();
                                    switch(head) {
                                    case 0x0001:
                                        uint index = binaryReader.ReadUInt32();
                                        ushort length = binaryReader.ReadUInt16();
                                        ushort compareIndex = binaryReader.ReadUInt16();
                                        ushort compareLength = binaryReader.ReadUInt16();
                                        byte[] data = binaryReader.ReadBytes(length);
                                        coeConditions.Add(new CoeCondition() {
                                            CoeIndex = (index >> 16),
                                            CoeSubIndex = (index & 0xFFFF),
                                            DataLength = length,
                                            Data = data,
                                            CompareIndex = compareIndex,
                                            CompareLength = compareLength
                                        });
                                        break;
                                    case 0xFFFF:
                                        finished = true;
                                        break;
                                    }
                                }
                                float currentPercentage = 4;
                                this.OnRestoreProgressChanged((int)currentPercentage, Resources.RestoreProgress_CheckingProjectTarget);
                                // Condition checks move progress from 4 to 19, split evenly.
                                // Math.Max avoids dividing by zero when there are no conditions.
                                float pct = (19 - currentPercentage) / Math.Max(1, coeConditions.Count);
                                foreach(CoeCondition coeCondition in coeConditions) {
                                    // The first condition that does not match stops the restore
                                    // before anything is written. The log message names the kind
                                    // of failure and the object.
                                    CoeConditionResult conditionResult = coeCondition.Match(coeCommunicator, coeSdoInformation);
                                    if(!conditionResult.IsMatch()) {
                                        string message = Resources.RestoreFailedNotTheSameTarget;
                                        string details = null;
                                        switch(conditionResult) {
                                        case CoeConditionResult.FailedToGetObjectsReadableFlag:
                                            details = String.Format(Resources.FailedToGetOnlineDictionaryReadableFlag, 
                                                coeCondition.CoeIndex, coeCondition.CoeSubIndex);
                                            break;
                                        case CoeConditionResult.ObjectNotReadable:
                                            details = String.Format(Resources.ObjectIsNotReadable,
                                                coeCondition.CoeIndex, coeCondition.CoeSubIndex);
                                            break;
                                        case CoeConditionResult.FailedToReadData:
                                            details = String.Format(Resources.FailedToReadObject, 
                                                coeCondition.CoeIndex, coeCondition.CoeSubIndex);
                                            break;
                                        case CoeConditionResult.Equal:
                                            // do nothing
                                            break;
                                        case CoeConditionResult.NotEqual:
                                            details = String.Format(Resources.ReadDataDoesNotMatchExpectedData, 
                                                coeCondition.CoeIndex, coeCondition.CoeSubIndex);
                                            break;
                                        }
                                        if(!String.IsNullOrWhiteSpace(details)) {
                                            message = String.Format("{0} ({1})", message, details);
                                        }
                                        this.Log(Severity.Error, message);
                                        return false;
                                    }
                                    currentPercentage += pct;
                                    this.OnRestoreProgressChanged((int)currentPercentage, Resources.RestoreProgress_CheckingProjectTarget);
                                }
                                // The remaining records are the objects to write.
                                // WaitForLogicStateRun is not stored in the stream; it is rebuilt
                                // for login records whose inverted rights at offset 36 equal the
                                // FRAM right. For example, stored 0xFFFEFFFF inverts to
                                // 0x00010000.
                                while(decryptedDataStream.Position + 8 <= decryptedDataStream.Length) {
                                    uint index = binaryReader.ReadUInt32();
                                    uint dsIndex = index >> 16;
                                    uint dsSubIndex = index & 0xFFFF;
                                    int length = binaryReader.ReadInt32();
                                    byte[] data = binaryReader.ReadBytes(length);
                                    backupDataSets.Add(new DataSet() {
                                        Index = dsIndex,
                                        SubIndex = dsSubIndex,
                                        Data = data,
                                        WaitForLogicStateRun = Constants.LoginIndex == dsIndex && Constants.LoginSubIndex == dsSubIndex && 40 <= data.Length && Constants.AccessRight_FRAMData == ~BitConverter.ToUInt32(data, 36)
                                    });
                                }
                            }
                        }
                    }
                    {
                        float currentPercentage = 20;
                        this.OnRestoreProgressChanged((int)currentPercentage, Resources.RestoreProgress_RestoringProjectData);
                        // Writing moves progress from 20 to 100 in equal steps per record, capped
                        // at 100 when the sum overshoots.
                        float pct = (100 - currentPercentage) / Math.Max(1, backupDataSets.Count);
                        foreach(var backupDataSet in backupDataSets) {
                            if(backupDataSet.WaitForLogicStateRun) {
                                // wait for logic state 'Run'
                                byte logicState = 0;
                                int tDelay = 50;
                                // Polls the logic state every 50 ms. Time is counted by adding the
                                // delay, not by measuring elapsed time. A failed read keeps the
                                // previous value.
                                for(int t = 0; (t < backupDataSet.WaitForLogicStateTimeout && 1 != logicState); t += tDelay) {
                                    byte[] data;
                                    if(coeCommunicator.Read(Constants.LogicStateIndex, Constants.LogicStateSubIndex, Constants.LogicStateLength, out data)) {
                                        logicState = data[0];
                                    }
                                    if(1 != logicState) {
                                        Thread.Sleep(tDelay); 
                                    }
                                }
                                if(1 != logicState) {
                                    this.Log(Severity.Error, String.Format(Resources.RestoreFailedDownloadDataSetFailed, backupDataSet.Index, backupDataSet.SubIndex) + " " + Resources.TimeoutWhileWaitingForLogicStateRun);
                                    return false;
                                }
                            }
                            // Records are written strictly in order, and the first failed write
                            // aborts. Records already written stay on the device.
                            if(!coeCommunicator.Write(backupDataSet.Index, backupDataSet.SubIndex, backupDataSet.Data)) {
                                this.Log(Severity.Error, String.Format(Resources.RestoreFailedDownloadDataSetFailed, backupDataSet.Index, backupDataSet.SubIndex));
                                return false;
                            }
                            if(Constants.ClearingIndex == backupDataSet.Index) {
                                Thread.Sleep(1000); // after clearing slave is deactivated -> give it some time to restart
                            }
                            currentPercentage += pct;
                            this.OnRestoreProgressChanged((int)Math.Min(100, currentPercentage), Resources.RestoreProgress_RestoringProjectData);
                        }
                    }
                }
                catch(Exception exception) {
                    this.Log(Severity.Error, String.Format(Resources.RestoreFailedBecauseOfException, exception?.GetType().FullName ?? "<null>", exception?.Message ?? "<null>"));
                    return false;
                }
                this.Log(Severity.Info, String.Format(Resources.RestoreSucceeded, backupAddress));
                return true;
            }
        }
        /// <summary>
        /// Replaces the conditions used by later backups. A null argument leaves an empty list.
        /// </summary>
        public void SetRestoreCoeConditions(IEnumerable<CoeCondition> coeConditions) {
            this.mRestoreCoeConditions = new List<CoeCondition>();
            if(null != coeConditions) {
                this.mRestoreCoeConditions.AddRange(coeConditions);
            }
        }
        /// <summary>
        /// Stores credentials for later calls. Only the user name Administrator is accepted. The
        /// password may be empty but not null, and only its MD5 hash is kept. The serial number is
        /// stored as given, and any pending update resume is cancelled.
        /// </summary>
        public bool SetLogin(string user, string password, uint serialno) {
            if(user != "Administrator") {
                this.Log(Severity.Error, Resources.InvalidLoginUser);
                return false;
            }
            if(null == password) {
                this.Log(Severity.Error, Resources.InvalidLoginPassword);
                return false;
            }
            this.mUser = user;
            this.mPassword = this.GetPasswordHash(password);
            this.mSerialNo = serialno;
            this.SetRetryUpdateImpossible();
            return true;
        }
        public void SetFromFwVersion(string fromFwVersion) {
            this.FromFwVersion = fromFwVersion;
        }
        public void SetToFwVersion(string toFwVersion) {
            this.ToFwVersion = toFwVersion;
        }
        /// <summary>
        /// Checks the stored credentials by logging in and straight out again. A rejected login
        /// write returns false without a log entry.
        /// </summary>
        public bool TestLogin() {
            if(null == this.AmsAddress) {
                this.Log(Severity.Error, Resources.LoginFailedNoAmsAddress);
                return false;
            }
            if(this.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.LoginFailedAmsAddressIsRelative);
                return false;
            }
            if(null == mUser || null == mPassword) {
                this.Log(Severity.Error, String.Format(Resources.LoginFailedNoCredentials, this.AmsAddress));
                return false;
            }
            using(TcAdsClient adsClient = new TcAdsClient()) {
                adsClient.Connect(this.AmsAddress);
                ICoeCommunicator coeCommunicator = new CoeCommunicator(adsClient);
                this.Logout(coeCommunicator);
                if(this.Login(coeCommunicator, mUser, mPassword, mSerialNo)) {
                    this.Logout(coeCommunicator);
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Runs or resumes a firmware update along the EfwFilesGraph, returning true only when the
        /// last download step succeeded. A resumed call, with mRetryUpdatePossible set, skips the
        /// state restoration and login test and continues at mEfwStepName.
        /// </summary>
        public bool Update() {
            string updateStartedMsg = mRetryUpdatePossible ? String.Format(Resources.UpdateStartedRetry, this.AmsAddress) : String.Format(Resources.UpdateStarted, this.AmsAddress, this.mSerialNo);
            Log(Severity.Info, updateStartedMsg);
            if(null == this.AmsAddress) {
                this.Log(Severity.Error, Resources.UpdateFailedNoAmsAddress);
                return false;
            }
            if(this.AmsAddress.NetId.IsRelative()) {
                this.Log(Severity.Error, Resources.UpdateFailedAmsAddressIsRelative);
                return false;
            }
            // Only PreOp (2) and Bootstrap (3) are valid download states.
            if(3 != this.UpdateState && 2 != this.UpdateState) {
                this.Log(Severity.Error, String.Format("Update EtherCAT state {0} is not supported.", EtherCATSlaveState.StateToString(this.UpdateState)));
                return false;
            }
            if(null == this.EfwFilesGraph) {
                this.Log(Severity.Error, Resources.UpdateFailedEfwGraphNotSpecified);
                return false;
            }
            if(!this.EfwFilesGraph.IsValid()) {
                this.Log(Severity.Error, Resources.UpdateFailedEfwGraphNotValid);
                return false;
            }
            if(null == mEfwStepName) {
                mEfwStepName = this.EfwFilesGraph.StartStep;
            }
            if(!mRetryUpdatePossible) {
                this.OnFwUpdateProgressChanged(1, updateStartedMsg);
                // A previous failed session left mOldState set. Unless the device is still in that
                // state or in PreOp, it is driven through Init to PreOp before a new start.
                if(mOldState.HasValue) {
                    using(EtherCATSlaveState slaveState = new EtherCATSlaveState(this.AmsAddress) {
                        AutoIncrAddr = this.AutoIncrAddr,
                        PhysAddr = this.PhysAddr
                    }) {
                        AdsErrorCode adsErrorCode;
                        ushort currentState;
                        adsErrorCode = slaveState.ReadState(out currentState);
                        if(AdsErrorCode.NoError != adsErrorCode) {
                            this.Log(Severity.Error, String.Format(Resources.UpdateFailedBecauseReadingEcatStateFailed, this.AmsAddress));
                            return false;
                        }
                        // Keeps only the low four state bits.
                        currentState &= 15;
                        if(currentState != mOldState.Value && 2 != currentState) {
                            // Each state wait gets at least 5000 ms; with the defaults, Init waits
                            // 30000 ms and PreOp 60000 ms.
                            int nTimeoutInit = Math.Max(this.mTimeoutStateChange3, (ushort)5000);
                            adsErrorCode = slaveState.WaitForState(1, nTimeoutInit);
                            if(AdsErrorCode.NoError != adsErrorCode) {
                                this.Log(Severity.Error, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(1)));
                                return false;
                            }
                            int nTimeoutPreOp = Math.Max(this.mTimeoutStateChange1, (ushort)5000);
                            adsErrorCode = slaveState.WaitForState(2, nTimeoutPreOp);
                            if(AdsErrorCode.NoError != adsErrorCode) {
                                this.Log(Severity.Error, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(2)));
                                return false;
                            }
                        }
                    }
                }
                if(!this.TestLogin()) {
                    this.Log(Severity.Error, Resources.UpdateFailedInvalidCredentials);
                    return false;
                }
            }
            try {
                AdsErrorCode adsErrorCode = AdsErrorCode.NoError;
                Dictionary<string, byte[]> efws;
                // All firmware images are decrypted before the device state is touched, so a
                // missing or unreadable image ends the call with the device unchanged.
                if(!this.GetFwData(out efws)) {
                    return false;
                }
                using(EtherCATSlaveState slaveState = new EtherCATSlaveState(this.AmsAddress) {
                    AutoIncrAddr = this.AutoIncrAddr,
                    PhysAddr = this.PhysAddr
                }) {
                    // The original state is captured once per update, on the first run. A retry
                    // reuses the captured value so the device returns to its state from before the
                    // first attempt.
                    if(!mOldState.HasValue) {
                        ushort state = 0;
                        adsErrorCode = slaveState.ReadState(out state);
                        if(AdsErrorCode.NoError != adsErrorCode) {
                            this.Log(Severity.Error, String.Format(Resources.UpdateFailedBecauseReadingEcatStateFailed, this.AmsAddress));
                            return false;
                        }
                        state &= 15;
                        mOldState = state;
                        this.OnFwUpdateProgressChanged(2, Resources.UpdateProgress_DownloadingFw);
                    }
                    bool abort = false;
                    // Each iteration downloads the image of the current step, then lets the step's
                    // success or failure action choose the next step or end the update.
                    while(!abort) {
                        EfwStep currentFwStep = this.EfwFilesGraph[mEfwStepName];
                        byte[] data = efws[mEfwStepName];
                        ushort autoRetries = currentFwStep.AutoRetries;
                        string displayName = currentFwStep.DisplayName;
                        bool updateAsicEeprom = currentFwStep.UpdateAsicEeprom;
                        int currentStepNumber = 0;
                        int nSteps = 0;
                        Func<int, int> stepScalingFunc = null;
                        // Step progress is weighted by image size along the best path, then mapped
                        // into 2–98 overall. For example, step progress 50 gives 2 + 48 + 0.5,
                        // truncated to 50, and 100 gives 98.
                        this.GetUpdateProgressInfos(mEfwStepName, efws, out stepScalingFunc, out currentStepNumber, out nSteps);
                        stepScalingFunc = stepScalingFunc ?? (percentage => percentage);
                        Func<int, int> progressScalingFunc = (percentage) => {
                            return Math.Max(0, Math.Min((int)(2 + stepScalingFunc(percentage) * 0.96f + 0.5f), 100));
                        };
                        string progressChangedMsg = String.Format(Resources.UpdateProgress_DownloadingEfw, displayName ?? String.Empty);
                        bool success = false;
                        // A step gets AutoRetries + 1 attempts; for example, AutoRetries 2 gives
                        // three. Only the last failure is logged as an error, and earlier failures
                        // are warnings. Each attempt goes Init, then the update state, then FoE,
                        // and pauses 5 seconds after any failure.
                        for(var retry = 0; retry <= autoRetries && !success; retry++) {
                            this.Log(Severity.Info, progressChangedMsg);
                            this.OnFwUpdateProgressChanged(progressScalingFunc(0), progressChangedMsg);
                            var logSeverityOnError = (retry == autoRetries ? Severity.Error : Severity.Warning);
                            int nTimeout = Math.Max(this.mTimeoutStateChange3, (ushort)5000);
                            adsErrorCode = slaveState.WaitForState(1, nTimeout);
                            if(AdsErrorCode.NoError == adsErrorCode) {
                                nTimeout = Math.Max(this.mTimeoutStateChange1, (ushort)5000);
                                adsErrorCode = slaveState.WaitForState(this.UpdateState, nTimeout);
                                if(AdsErrorCode.NoError == adsErrorCode) {
                                    EventHandler<ProgressChangedEventArgs> foeDownloadProgressChanged = (sender, eventArgs) => {
                                        this.OnFwUpdateProgressChanged(progressScalingFunc(eventArgs.ProgressPercentage), progressChangedMsg);
                                    };
                                    FoeDownload foeDownload = this.CreateFoeDownload(data);
                                    foeDownload.FoEDownloadProgressChanged += foeDownloadProgressChanged;
                                    // Set before the download so that a failure or exception from
                                    // here on lets the next Update call resume without prechecks.
                                    this.mRetryUpdatePossible = true;
                                    // Bootstrap mode is used only in state 3, and the step's ASIC
                                    // EEPROM flag has effect only there.
                                    bool bootstrapState = 3 == this.UpdateState;
                                    adsErrorCode = foeDownload.Download(bootstrapState, 0, updateAsicEeprom && bootstrapState);
                                    foeDownload.FoEDownloadProgressChanged -= foeDownloadProgressChanged;
                                    if(foeDownload.PowerCycleRequired) {
                                        this.Log(Severity.Warning, String.Format(Resources.NeedsPowerCycle, this.AmsAddress));
                                    }
                                    success = (AdsErrorCode.NoError == adsErrorCode);
                                    if(success) {
                                        this.Log(Severity.Info, String.Format(Resources.UpdateProgress_SucceededDownloadEfw, displayName??"<null>"));
                                    }
                                    else {
                                        Thread.Sleep(5000);
                                        this.Log(logSeverityOnError, String.Format(Resources.UpdateFailedBecauseEfwDownloadFailed,
                                                                                        displayName,
                                                                                        this.AmsAddress, foeDownload.ErrorMsg??String.Empty, 
                                                                                        String.Format(" (Ads-Error: 0x{0:X})", (uint)adsErrorCode)));
                                    }
                                }
                                else {
                                    Thread.Sleep(5000);
                                    this.Log(logSeverityOnError, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(this.UpdateState)));
                                }
                            }
                            else {
                                Thread.Sleep(5000);
                                this.Log(logSeverityOnError, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(1)));
                            }
                        }
                        // Success ends the loop and clears the resume state. Proceed moves to the
                        // chosen step. Error stores the chosen step and returns false with
                        // resumption still enabled. An unknown action falls back to the failure
                        // step.
                        var nextStepAction = success ? currentFwStep.SuccessAction : currentFwStep.FailureAction;
                        var nextStepName = success ? currentFwStep.SuccessNextStep : currentFwStep.FailureNextStep;
                        switch(nextStepAction) {
                        case EfwStepAction.Success:
                            abort = true;
                            mEfwStepName = null;
                            mRetryUpdatePossible = false;
                            break;
                        case EfwStepAction.Proceed:
                            mEfwStepName = nextStepName;
                            break;
                        case EfwStepAction.Error:
                            mEfwStepName = nextStepName;
                            return false;
                        default:
                            this.Log(Severity.Error, "Failed to update because of unknown action for next state.");
                            mEfwStepName = currentFwStep.FailureNextStep;
                            return false;
                        }
                    }
                    // The outcome depends on the last download's error code, not on the action. If
                    // a step's failure action is Success, the end-state restoration is skipped and
                    // the call returns false.
                    if(AdsErrorCode.NoError == adsErrorCode) {
                        ushort endState = mOldState.Value;
                        // Return to the original state through Init. The timeout is 60000 ms for
                        // Init, 30000 for SafeOp and 60000 for Op, with at least 15000 for every
                        // state; for example, PreOp gets 15000.
                        int nTimeout = Math.Max(this.mTimeoutStateChange3, (ushort)5000);
                        if(AdsErrorCode.NoError == slaveState.WaitForState(1, nTimeout)) {
                            nTimeout = 0;
                            if(endState == 1) {
                                nTimeout += this.mTimeoutStateChange1;
                            }
                            if(endState == 4) {
                                nTimeout += this.mTimeoutStateChange2;
                            }
                            if(endState == 8) {
                                nTimeout += 2 * this.mTimeoutStateChange2;
                            }
                            nTimeout = Math.Max(nTimeout, 15000);
                            // A failed return to the original state only warns and the call still
                            // reports success; mOldState is then kept for the next attempt.
                            if(AdsErrorCode.NoError != slaveState.WaitForState(endState, nTimeout)) {
                                this.Log(Severity.Warning, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(endState)));
                            }
                            else {
                                // update succeeded, reset old state (it was only needed if session is dropped while updating)
                                this.mOldState = null;
                            }
                        }
                        else {
                            this.Log(Severity.Warning, String.Format(Resources.UpdateFailedBecauseFailedSwitchingEcatState, this.AmsAddress, EtherCATSlaveState.StateToString(1)));
                        }
                    }
                }
                if(AdsErrorCode.NoError == adsErrorCode) {
                    this.OnFwUpdateProgressChanged(100, Resources.UpdateProgress_DownloadingFw);
                    this.Log(Severity.Info, String.Format(Resources.UpdateSucceeded, this.AmsAddress));
                    return true;
                }
                return false;
            }
            catch(Exception exception) {
                this.Log(Severity.Error, String.Format(Resources.UpdateFailedBecauseFwDownloadFailedWithMsg, this.AmsAddress, exception.Message??"<null>", String.Empty));
                return false;
            }
        }
        /// <summary>
        /// Decrypts the firmware image of every step in the graph, not only those on the chosen
        /// path. Images are keyed by step name. A missing resource, a failed decryption, a null
        /// step or a duplicate step name all end with false.
        /// </summary>
        protected bool GetFwData(out Dictionary<string, byte[]> efws) {
            byte[] key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
            efws = new Dictionary<string, byte[]>();
            if(null == this.EfwFilesGraph) {
                this.Log(Severity.Error, Resources.UpdateFailedEfwGraphNotSpecified);
                return false;
            }
            if(!this.EfwFilesGraph.IsValid()) {
                this.Log(Severity.Error, Resources.UpdateFailedEfwGraphNotValid);
                return false;
            }
            foreach(EfwStep step in EfwFilesGraph) {
                string displayName = step?.DisplayName ?? string.Empty;
                try {
                    byte[] encrData = (byte[])Firmwares.ResourceManager.GetObject(step.ResourceName, Firmwares.Culture);
                    if(null == encrData) {
                        this.Log(Severity.Error, String.Format(Resources.UpdateFailedEfwNotFound, displayName));
                        return false;
                    }
                    byte[] decrData;
                    // Decrypt returns false on any error; the null check also rejects a success
                    // without data.
                    if(!this.Decrypt(key, encrData, out decrData) || null == decrData) {
                        this.Log(Severity.Error, String.Format(Resources.UpdateFailedDecryptEfwFailed, displayName));
                        return false;
                    }
                    efws.Add(step.Name, decrData);
                }
                catch(Exception) {
                    this.Log(Severity.Error, String.Format(Resources.UpdateFailedEfwNotFound, displayName));
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Decrypts data laid out like a backup: a 4-byte IV length, the IV, then ciphertext whose
        /// plaintext repeats the IV. Returns the bytes after that IV. Any exception, such as bad
        /// padding, a wrong key size or too-short input, yields false.
        /// </summary>
        protected bool Decrypt(byte[] password, byte[] encrData, out byte[] decrData) {
            decrData = null;
            try {
                using(Aes aes = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 }) {
                    aes.Key = password;
                    int ivLength = BitConverter.ToInt32(encrData, 0);
                    var iv = new byte[ivLength];
                    Array.Copy(encrData, 4, iv, 0, ivLength);
                    aes.IV = iv;
                    using(ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                    using(MemoryStream decryptedMemStream = new MemoryStream()) {
                        using(CryptoStream cryptoStream = new CryptoStream(decryptedMemStream, decryptor, CryptoStreamMode.Write))
                        using(var bw = new BinaryWriter(cryptoStream)) {
                            bw.Write(encrData, 4 + ivLength, encrData.Length - 4 - ivLength);
                        }
                        using(MemoryStream decryptedDataStream = new MemoryStream(decryptedMemStream.ToArray()))
                        using(BinaryReader binaryReader = new BinaryReader(decryptedDataStream)) {
                            // The plaintext must hold at least the IV plus 4 bytes, or the content
                            // is rejected.
                            if(decryptedDataStream.Length < ivLength + 4) {
                                return false;
                            }
                            byte[] testIv = new byte[ivLength];
                            if(ivLength != binaryReader.Read(testIv, 0, ivLength) || !testIv.SequenceEqual(iv)) {
                                return false;
                            }
                            decrData = binaryReader.ReadBytes(((int)(decryptedDataStream.Length - decryptedDataStream.Position)));
                        }
                    }
                }
                return true;
            }
            catch(Exception) {
                return false;
            }
        }
        /// <summary>
        /// Characters outside ASCII are encoded as '?' before hashing, so such passwords hash the
        /// same as their '?' form.
        /// </summary>
        private byte[] GetPasswordHash(string password) {
            return GetMD5Hash(Encoding.ASCII.GetBytes(password));
        }
        private byte[] GetMD5Hash(byte[] data) {
            using(var md5Hash = MD5.Create()) {
                return md5Hash.ComputeHash(data);
            }
        }
        /// <summary>
        /// The string overload hashes the password; the byte-array overloads expect an MD5 hash
        /// already.
        /// </summary>
        private byte[] GetLoginDataSet(string user, string password, uint serialNo, uint accessRights = 0xFFFFFFFF) {
            return this.GetLoginDataSet(user, this.GetPasswordHash(password), serialNo, accessRights);
        }
        private byte[] GetLoginDataSet(string user, byte[] password, uint serialNo, uint accessRights = 0xFFFFFFFF) {
            var userBytes = Encoding.ASCII.GetBytes(user);
            var serialNoBytes = BitConverter.GetBytes(serialNo);
            return GetLoginDataSet(userBytes, password, serialNoBytes, accessRights);
        }
        /// <summary>
        /// Builds the 44-byte login record: user name at 0–15, hash at 16–31 and serial at 32–35,
        /// each truncated or zero-padded. Inverted access rights go at 36–39, so the default
        /// 0xFFFFFFFF is stored as 0. The CRC16 over bytes 0–39 goes at 40–41.
        /// </summary>
        private byte[] GetLoginDataSet(byte[] user, byte[] password, byte[] serialNo, uint accessRights = 0xFFFFFFFF) {
            byte[] data = new byte[44];
            Array.Copy(user, 0, data, 0, Math.Min(user.Length, 16));
            Array.Copy(password, 0, data, 16, Math.Min(password.Length, 16));
            Array.Copy(serialNo, 0, data, 32, Math.Min(serialNo.Length, 4));
            var accessRightsBytes = BitConverter.GetBytes(~accessRights);
            Array.Copy(accessRightsBytes, 0, data, 36, Math.Min(accessRightsBytes.Length, 4));
            byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(data, 0, 40);
            Array.Copy(crc, 0, data, 40, 2);
            return data;
        }
        /// <summary>
        /// The string overload hashes the password first. All Login overloads end in one write of
        /// the login record, and the result is whether that write succeeded.
        /// </summary>
        private bool Login(ICoeCommunicator coeCommunicator, string user, string password, uint serialNo, uint accessRights = 0xFFFFFFFF) {
            return this.Login(coeCommunicator, user, this.GetPasswordHash(password), serialNo, accessRights);
        }
        private bool Login(ICoeCommunicator coeCommunicator, string user, byte[] password, uint serialNo, uint accessRights = 0xFFFFFFFF) {
            var userBytes = Encoding.ASCII.GetBytes(user);
            var serialNoBytes = BitConverter.GetBytes(serialNo);
            return this.Login(coeCommunicator, userBytes, password, serialNoBytes, accessRights);
        }
        private bool Login(ICoeCommunicator coeCommunicator, byte[] user, byte[] password, byte[] serialNo, uint accessRights = 0xFFFFFFFF) {
            // Logins need a live, connected ADS client; anything else is a programming error and
            // throws.
            if(null == coeCommunicator || null == coeCommunicator.TcAdsClient || !coeCommunicator.TcAdsClient.IsConnected || coeCommunicator.TcAdsClient.Disposed) {
                throw new InvalidOperationException();
            }
            var data = this.GetLoginDataSet(user, password, serialNo, accessRights);
            return coeCommunicator.Write(Constants.LoginIndex, Constants.LoginSubIndex, data);
        }
        /// <summary>
        /// Logout is a write of two zero bytes to 0xFE00 subindex 2.
        /// </summary>
        private byte[] GetLogoutDataSet() {
            return new byte[] { 0, 0 };
        }
        private bool Logout(ICoeCommunicator coeCommunicator) {
            if(null == coeCommunicator || null == coeCommunicator.TcAdsClient || !coeCommunicator.TcAdsClient.IsConnected || coeCommunicator.TcAdsClient.Disposed) {
                throw new InvalidOperationException();
            }
            var data = GetLogoutDataSet();
            return coeCommunicator.Write(Constants.LogoutIndex, Constants.LogoutSubIndex, data);
        }
        /// <summary>
        /// Builds the 2048-byte delete-project record. Byte 0 is 0x07, and the low 16 bits of the
        /// safe address go at bytes 2–3, low byte first. The CRC16 over bytes 0–2039 goes at
        /// 2040–2041.
        /// </summary>
        private byte[] GetDeleteDataSet(ushort safeAddress) {
            byte[] deleteData = new byte[Constants.DeleteProjectLength];
            deleteData[0x00] = 0x07;
            deleteData[0x02] = (byte)(safeAddress & 0xFF);
            deleteData[0x03] = (byte)(safeAddress >> 8);
            byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(deleteData, 0, (int)Constants.DeleteProjectLength - 8);
            Array.Copy(crc, 0, deleteData, (int)Constants.DeleteProjectLength - 8, Math.Min(crc.Length, 2));
            return deleteData;
        }
        /// <summary>
        /// Builds the 32-byte FB parameter record: FB number at 0–1 and type at 2. Byte 3 holds the
        /// size in 16-bit words, rounded up, so 12 bytes give 6. Up to 26 data bytes start at
        /// offset 4, and the CRC16 over bytes 0–29 goes at 30–31.
        /// </summary>
        private byte[] GetChangeFbParameterDataSet(byte fbType, ushort fbNumber, byte[] data) {
            byte[] dataSet = new byte[Constants.ChangeFbParamsLength];
            dataSet[0x00] = (byte)(fbNumber & 0xFF);
            dataSet[0x01] = (byte)(fbNumber >> 8);
            dataSet[0x02] = fbType;
            dataSet[0x03] = (byte)((data.Length + 1) / 2);
            Array.Copy(data, 0, dataSet, 0x04, Math.Min(data.Length, Constants.ChangeFbParamsLength - 6));
            byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(dataSet, 0, (int)Constants.ChangeFbParamsLength - 2);
            Array.Copy(crc, 0, dataSet, (int)Constants.ChangeFbParamsLength - 2, Math.Min(crc.Length, 2));
            return dataSet;
        }
        /// <summary>
        /// Builds the 256-byte user parameter record. Byte 3 holds the byte count, not a word
        /// count, truncated to 8 bits. Up to 250 data bytes start at 4, and the CRC16 over bytes
        /// 0–253 goes at 254–255.
        /// </summary>
        private byte[] GetChangeUserParameterDataSet(byte[] data) {
            byte[] dataSet = new byte[Constants.ChangeUserParamsLength];
            dataSet[0x03] = (byte)data.Length;
            Array.Copy(data, 0, dataSet, 0x04, Math.Min(data.Length, Constants.ChangeUserParamsLength - 6));
            byte[] crc = new Crc16nuk(0).ComputeChecksumBytes(dataSet, 0, (int)Constants.ChangeUserParamsLength - 2);
            Array.Copy(crc, 0, dataSet, (int)Constants.ChangeUserParamsLength - 2, Math.Min(crc.Length, 2));
            return dataSet;
        }
        /// <summary>
        /// Reads length bytes of FRAM starting at offset. The FRAM address is written to 0xFE18,
        /// then 4-byte words are read from 0xFE19 subindexes 1 to 255, and the address is written
        /// again for each further block. Any failed access logs a backup failure and returns false.
        /// </summary>
        private bool ReadFramData(ICoeCommunicator coeCommunicator, ushort offset, ushort length, out byte[] data) {
            data = null;
            if(null == coeCommunicator || coeCommunicator.GetType().IsAssignableFrom(typeof(CachingCoeCommunicator))) {
                // reading FRAM data must not be cached
                return false;
            }
            data = new byte[length];
            for(int i = 0; i < length;) {
                byte[] address = BitConverter.GetBytes(0x80010000 + offset);
                if(!coeCommunicator.Write(0xFE18, 0, address)) {
                    this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                    return false;
                }
                // An unaligned start drops the leading bytes of the first word. For example,
                // offset 10 sets i to -2, so bytes 2–3 of the first word become data[0] and
                // data[1]. After 1018 stored bytes, offset is 1028, so later blocks start aligned.
                i -= offset % 4;
                for(uint subIndex = 1; i < length && subIndex < 0x100; ++subIndex) {
                    byte[] dataBytes;
                    if(!coeCommunicator.Read(0xFE19, subIndex, 0x00000004, out dataBytes)) {
                        this.Log(Severity.Error, String.Format(Resources.BackupFailed, this.AmsAddress));
                        return false;
                    }
                    for(int n = 0; n < 4; ++n) {
                        if(0 <= i && i < length) {
                            data[i] = dataBytes[n];
                            // offset advances only for stored bytes, so the next address write
                            // continues exactly after the last byte kept.
                            offset++;
                        }
                        ++i;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Forces the next Update to run the prechecks and capture the state afresh. mEfwStepName
        /// is left as is, so that run still starts at the pending step.
        /// </summary>
        private void SetRetryUpdateImpossible() {
            this.mRetryUpdatePossible = false;
            this.mOldState = null;
        }
        /// <summary>
        /// Computes how far along the best path through stepName the update is, weighted by image
        /// sizes. An invalid graph, unknown step, empty path or missing image leaves the defaults:
        /// progress unchanged and step 1 of 1.
        /// </summary>
        protected void GetUpdateProgressInfos(string stepName, Dictionary<string, byte[]> efwDatas, out Func<int, int> progressScalingFunc, out int stepNumber, out int nSteps) {
            progressScalingFunc = percentage => percentage;
            stepNumber = 1;
            nSteps = 1;
            if(!this.EfwFilesGraph.IsValid()) {
                return;
            }
            if(!this.EfwFilesGraph.Contains(stepName)) {
                return;
            }
            IEnumerable<string> path = this.EfwFilesGraph.GetBestPathVia(stepName);
            if(null == path || !path.Any()) {
                return;
            }
            int nBytesAll = 0;
            int nBytesBefore = 0;
            int pos = -1;
            int currentPos = -1;
            foreach(var step in path) {
                ++pos;
                if(!efwDatas.ContainsKey(step) || null == efwDatas[step]) {
                    return;
                }
                if(step == stepName) {
                    currentPos = pos;
                }
                nBytesAll += efwDatas[step].Length;
                if(0 > currentPos) {
                    nBytesBefore += efwDatas[step].Length;
                }
            }
            if(-1 == currentPos) {
                return;
            }
            int nBytesStep = efwDatas[stepName].Length;
            nSteps = pos + 1;
            stepNumber = currentPos + 1;
            // Example: path A (100 bytes) then B (300 bytes), current step B at 50%. The result is
            // (100 × 100 + 50 × 300) / 400 + 0.5 = 63.
            progressScalingFunc = (percentage) => { return Math.Max(0, Math.Min((int)((nBytesBefore * 100.0f + percentage * nBytesStep) / nBytesAll + 0.5f), 100)); };
        }
        /// <summary>
        /// Each download gets the current address, the four timeouts and slave addressing.
        /// </summary>
        private FoeDownload CreateFoeDownload(byte[] data) {
            return new FoeDownload(AmsAddress, data, this.mTimeoutStateChange1, this.mTimeoutStateChange2, this.mTimeoutStateChange3, this.mTimeoutStateChange4) {
                AutoIncrAddr = this.AutoIncrAddr,
                PhysAddr = this.PhysAddr,
            };
        }
        /// <summary>
        /// The handler is copied first, so an unsubscribe between the null check and the call
        /// cannot cause a null call.
        /// </summary>
        protected virtual void OnBackupProgressChanged(int percentage, object userState = null) {
            var handler = this.BackupProgressChanged;
            if(null != handler) {
                handler(this, new ProgressChangedEventArgs(percentage, userState));
            }
        }
        protected virtual void OnRestoreProgressChanged(int percentage, object userState = null) {
            var handler = this.RestoreProgressChanged;
            if(null != handler) {
                handler(this, new ProgressChangedEventArgs(percentage, userState));
            }
        }
        protected virtual void OnFwUpdateProgressChanged(int percentage, object userState = null) {
            var handler = this.FwUpdateProgressChanged;
            if(null != handler) {
                handler(this, new ProgressChangedEventArgs(percentage, userState));
            }
        }
    }
}
