/*
 * Defines the EL6910's numeric codes and uses them in two places: a converter that picks a text
 * color for a group state, and a reader that splits a binary project image into data sets. The
 * codes cover access-right bits, group and function block states and diagnoses, function block
 * types, capacity limits and data set indices. The importer keeps a copy of the file bytes, and
 * each of its properties rescans them from the start for a run of fixed-length records whose
 * header carries the requested short data set index. Long indices here put the data set in the
 * high word and the subindex in the low word, so 0xF9800003 is data set 0xF980, subindex 3.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// Represents the hardware specific  <see cref="TargetSystemConfig"/> implementation for the EL6910.
    /// <inheritdoc/>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Flag values combine with bitwise OR, but the entries from TakeControl on share numbers
        /// with some masks: TakeControl and AddUser are both 2, Customize and ChangePassword both
        /// 4, and ManageUsers and Mapping both 16. Formatting such a number gives only one of the
        /// two names.
        /// </summary>
        [Flags]
        internal enum AccessRights : uint
        {
            None = 0x0,
            VendorData = 0x1,
            AddUser = 0x2,
            ChangePassword = 0x4,
            Logic = 0x8,
            Mapping = 0x10,
            Parameter = 0x20,
            Info = 0x40,
            Restore = 0x80,

            /// <summary>
            /// Bit 16 sits outside the low byte that holds the other rights.
            /// </summary>
            GroupCustomizing = 0x000010000,
            /// <summary>
            /// Covers the eight low rights (0x01 to 0x80) plus GroupCustomizing (0x10000).
            /// </summary>
            Mask = 0x0000100FF,
            /// <summary>
            /// The mask minus VendorData: 0x100FF &amp; ~0x1 = 0x100FE, so every right except
            /// vendor data.
            /// </summary>
            All = Mask & ~VendorData,

            // Bit numbers (not masks) of the rights in a user's rights word, as
            // GetAccessRightsAsDictionary gives them: bit 2 is ChangePassword's mask 0x4, bit 16
            // GroupCustomizing's 0x10000.
            TakeControl = 2,
            ManageFirmware = 3,
            Customize = 4,
            Commission = 5,
            FsoReset = 6,
            FsoReadAndWrite = 7,
            ManageUsers = 16
        }

        /// <summary>
        /// These are plain codes, not flags: Reset (0x5) equals Run | Error in bits but means
        /// neither. GetMessageForeColor sorts them into run, error and info colors.
        /// </summary>
        protected enum GroupState : uint
        {
            Run = 0x1,
            Stop = 0x2,
            Error = 0x4,
            Reset = 0x5,
            Start = 0x6,
            StopError = 0x7,
            Deactive = 0x10,
            WaitComError = 0x11
        }

        /// <summary>
        /// Plain diagnosis numbers 1 to 6, not bit masks.
        /// </summary>
        protected enum GroupDiag : uint
        {
            FbError = 0x1,
            ConnError = 0x2,
            ModuleFault = 0x3,
            CompareError = 0x4,
            DeactivateError = 0x5,
            RestartError = 0x6
        }

        /// <summary>
        /// State byte of a customizable group in the customize-groups data set (0xFE20).
        /// </summary>
        protected enum DeactivateGroupState : byte
        {
            /// <summary>
            /// Zero means no known state; Activate (0x10) stands apart from the three deactivation
            /// levels 0x01 to 0x03.
            /// </summary>
            Unknown = 0x00,
            Passivate = 0x01,
            DeactivateTemporarily = 0x02,
            DeactivatePermanently = 0x03,
            Activate = 0x10
        }

        /// <summary>
        /// VarIds of function block in-ports, as the function block initializer assigns them.
        /// </summary>
        protected enum TwinSAFEFBPortIoVarId
        {
            PORT_IO_LIMIT_IN_MIN_VALUE = 2,
            PORT_IO_LIMIT_IN_MAX_VALUE = 3
        }

        //s. BC9000/BC9100/BX9000 Firmware Version 3.03
        protected enum FbState : uint
        {
            /// <summary>
            /// A value means different things for different function block types, so many names
            /// share one number (0x9 is Delayin, Functest, Muting1, Set and Monitor). A name read
            /// back from a number therefore need not be the one that fits the block that reported
            /// it.
            /// </summary>
            Undefined				= 0x0000,
            
            Run                     = 0x0001,
            Stop                    = 0x0002,
            Safe                    = 0x0003,
            Error                   = 0x0004,
            Reset                   = 0x0005,
            Start                   = 0x0006,
            Exceeded                = 0x0007,
            Delayout                = 0x0008,
            Delayin                 = 0x0009,
            Functest                = 0x0009,
            Muting1                 = 0x0009,
            Set                     = 0x0009,
            Monitor                 = 0x0009,
            Muting2                 = 0x000A,
            Button1                 = 0x000B,
            Muting3                 = 0x000B,
            Button2                 = 0x000C,
            Muting4                 = 0x000C,
            Release                 = 0x000D,
            Muting5                 = 0x000D,
            MonOff                  = 0x000E,
            Muting6                 = 0x000E,
            MonOn                   = 0x000F,
            Muting7                 = 0x000F,
            WaitForReset            = 0x000F,
            Muting8                 = 0x0010,
            Inactive                = 0x0010,
            MoveStop                = 0x0010,
            MonError                = 0x0010,
            WaitForRestart          = 0x0010,
            Muting9                 = 0x0011,
            Warning                 = 0x0011, //  waiting for muting conditions
            MoveStart               = 0x0011,
            MoveDown                = 0x0012, // Sli: wait for test (movement in negative direction)
            Testing                 = 0x0012, // Sli: Test active
            MoveUp                  = 0x0013, // SLI: wait for test (movement in positive direction)
            MoveTDC                 = 0x0014,
            TestOk                  = 0x0014, // Sli: Test end; OK Pos. 1
            TestFailed              = 0x0015, // Sli: Test end; test violation Pos. 1

            MoveDownClockwise       = 0x0020, // Sli: eccentricity test (movement in negative direction, anti-clockwise)
            MoveUpClockwise         = 0x0021, // Sli: eccentricity test (movement in positive direction, clockwise)
            MoveUpTDC1              = 0x0022, // Sli: TDC-Check 1 (movement in positive direction)
            MoveStopTDC1            = 0x0023, // Sli: TDC-Check 1 (movement in positive direction, brake on)
            MoveStartTDC1           = 0x0024, // Sli: TDC-Check 1 (movement in positive direction, brake still on)
            MoveDownContraClockwise = 0x0025, // SLI: eccentricity test (movement in >negative direction, clockwise)
            MoveUpContraClockwise   = 0x0026, // SLI: eccentricity test (movement in positive direction, anti-clockwise)
            MoveUpTDC2              = 0x0027, // Sli: TDC-Check 1 (movement in negative direction)
            MoveStopTDC2            = 0x0028, // Sli: TDC-Check 1 (movement in negative direction, brake on)
            MoveStartTDC2           = 0x0029, // Sli: TDC-Check 1 (movement in negative direction, brake still on)
        }

        /// <summary>
        /// Type codes fall in two ranges, 0x20 to 0x2E and 0x40 to 0x50; no code lies between 0x2F
        /// and 0x3F.
        /// </summary>
        public enum FbType : uint
        {
            Estop					= 0x20,
            Mon						= 0x21,
            And						= 0x22,
            Or						= 0x23,
            Decoupler				= 0x24,
            Mode					= 0x25,
            Twohand					= 0x26,
            Edm						= 0x27,
            Muting					= 0x28,
            Rs                      = 0x29,
            Sr                      = 0x2A,
            Tof                     = 0x2B,
            Ton                     = 0x2C,
            ConnectionShutdown      = 0x2D,
            Xor                     = 0x2E,
            Compare					= 0x40,
            Add						= 0x41,
            Sub						= 0x42,
            Mul						= 0x43,
            Div						= 0x44,
            Counter					= 0x45,
            Limit					= 0x46,
            Scaling					= 0x47,
            CamMonitor				= 0x48,
            Speed					= 0x49,
            LoadSensing				= 0x4A,
            ViolationCounter		= 0x4B,
            Sli						= 0x4C,
            Envelope				= 0x4D,
            Slp     				= 0x4E,
            Sbt						= 0x4F,
            AdvPosMon				= 0x50
        }

        /// <summary>
        /// Upper bounds kept as enum members, so each must be cast to an integer type before it can
        /// be used in arithmetic or comparisons.
        /// </summary>
        private enum MaxNumber : uint
        {
            Publish_ProgressBar_Steps       = 23,
            ByteSize_Device_ProcessImage    = 28672,
            NearProcessImageSize            = 12288,
            Project_Connection_Count        = 212,
            Project_Functionblocks_Count    = 512,
            FSoE_Address                    = 1023,
            User_Count                      = 40,
            Groups                          = 128,
            StdInSize                       = 1484,
            StdOutSize                      = 1484,
            EtherCATsize                    = 1486,
            FSoEMessageSize                 = 255,
            FSoEUserParaSize                = 244,
            FramDataSize                    = 2048,
            ProfisafeMessageSize            = 16,
            ReplacementCfgDataSize          = 2032,
            ConnectionCrcs                  = 255,
            SafeLogicPages                  = 16,
            SafeUserPages                   = 8,
            MappingCodeSize                 = 59388,
            ProfiSafeConnections            = 127, //Each consists of one or more AD's. So specification is: maximum number of ADs is 256, each has one PROFIsafe-Connection --> 256-1(Only 127 allowed, s. StuP specification)
            LocalInfoDataBytesPerDirection  = 31//Each direction can have this n bytes of information.
        }

        

        /// <summary>
        /// Each value is a long index: data set in the high word, subindex in the low word.
        /// FSoEaddress_Deviceaddress is data set 0xF980 subindex 1, and
        /// Softwareversion_Deviceaddress is data set 0x100A subindex 0. Only Ads_Master_Groupindex
        /// has a zero high word.
        /// </summary>
        private enum SingleDataIndex : uint
        {
            Ads_Master_Groupindex           = 0x0000F302,
            Softwareversion_Deviceaddress   = 0x100A0000 | 0x0000,
            FSoEaddress_Deviceaddress       = 0xF9800000 | 0x0001,
            Serialnumber_Deviceaddress      = 0xF9800000 | 0x0002,
            Project_CRC_Deviceaddress       = 0xF9800000 | 0x0003,
            Admin_User_Account_Deviceaddress= 0x20080000 | 0x0001
        }

        //very special data set indices
        public enum CfgDataIndex : uint
        {
            None = 0x0000,
            /// <summary>
            /// Alias with the same value, so None and NONE compare equal.
            /// </summary>
            NONE = None,
            ParamCfgData = 0x0001,
            MappingCfgData = 0x0002,
            MappingParamCfgData = 0x0003,
            LogicMappingParameterCfgData = 0x0007,
        }

        /// <summary>
        /// Long forms carry the data set in the high word, while short forms hold it in the low
        /// word only (CustomizeGroupsLong 0xFE200000 against CustomizeGroupsShort 0x0000FE20).
        /// BinFileImporter compares against a 16-bit header field, so only short forms can match
        /// there.
        /// </summary>
        public enum DataSetIndex : uint
        {
            /// <summary>
            /// Same long index as Project_CRC_Deviceaddress in SingleDataIndex: data set 0xF980,
            /// subindex 3.
            /// </summary>
            ProjectCrc              = 0xf9800003,
            DefaultProjectCrc       = 0xf9800004,
            Login                   = 0xfe000001,
            Logout                  = 0xfe000002,
            Delete                  = 0xfe020000,
            Logic                   = 0x0000fe10,
            InputMapping            = 0x0000fe11,
            OutputMapping           = 0x0000fe12,
            Parameter               = 0x0000fe13,
            Replacement             = 0x0000fe14,
            Info                    = 0x0000fe15,
            Clearing                = 0xfe010000,
            ClearingShort           = 0x0000fe01,
            User                    = 0xfe090000,
            ProjectHistory          = 0xfe210000,
            CustomizeGroupsLong     = 0xfe200000,
            CustomizeGroupsShort    = 0x0000fe20,
            StoreSlaveProjectCrcParameter = 0x0000fe24,
            Online                  = 0xfaa80000,
            GroupStates             = 0xf1920000,
            GroupStatesShort        = 0x0000f192,
            /// <summary>
            /// Same value as CustomizeGroupsShort, so both name the customize-groups data set.
            /// </summary>
            DeactivateGroups        = 0x0000fe20
        }

        /// <summary>
        /// Subindexes of a data set, in the low word of a long index.
        /// </summary>
        public static class SubIndex
        {
            public enum DeactivateGroupSubIndex : uint
            {
                /// <summary>
                /// The whole customize-groups data set (0xFE20:00).
                /// </summary>
                DissolvingDataSet = 0x0000,
            }
        }

        protected partial class EL6910GroupStateToTextConverter : GroupStateToTextConverterBase
        {
            /// <summary>
            /// Picks one of three color sets: the online defaults, the running-debugger set when
            /// the debugger view is on and logic runs, or else the active-debugger set. It then
            /// maps the state into that set; for example, 0x11 (WaitComError) gives the chosen
            /// set's error color.
            /// </summary>
            public override Color GetMessageForeColor(int groupState)
            {
                // Default - Online colors
                Color runCol = RunForeColor;
                Color errorCol = ErrorForeColor;
                Color infoCol = InfoForeColor;
                Color errorInfoCol = ErrorInfoForeColor;

                if (mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                {
                    if (mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning)
                    {   // Debugger is running & online
                        runCol = RunDebuggerIsRunningForeColor;
                        errorCol = ErrorDebuggerIsRunningForeColor;
                        infoCol = InfoDebuggerIsRunningForeColor;
                        errorInfoCol = ErrorInfoDebuggerIsRunningForeColor;
                    }
                    else
                    {   // Debugger is only active & online
                        runCol = RunDebuggerIsActiveForeColor;
                        errorCol = ErrorDebuggerIsActiveForeColor;
                        infoCol = InfoDEbuggerIsActiveForeColor;
                        errorInfoCol = ErrorInfoDebuggerIsActiveForeColor;
                    }
                }
                // All eight GroupState codes have a case, so only numbers outside them reach the
                // default branch, such as 0 or 0x3, which get the error-info color.
                switch (groupState)
                {
                    case (int)GroupState.Run: // RUN
                        return runCol;
                    case (int)GroupState.Error: // ERROR
                    case (int)GroupState.StopError: // STOPERROR
                    case (int)GroupState.WaitComError: // Wait com error
                        return errorCol;
                    case (int)GroupState.Stop: // STOP
                    case (int)GroupState.Reset: // RESET
                    case (int)GroupState.Start: // START
                    case (int)GroupState.Deactive: // Deactive
                        return infoCol;
                    default:
                        return errorInfoCol;
                }
            }
        }

        /// <summary>
        /// Reads a binary image of back-to-back records, each a 4-byte header followed by a
        /// payload, where bytes 2 and 3 of the header hold the short data set index. Every property
        /// parses the whole content again on each access.
        /// </summary>
        protected class BinFileImporter
        {
            /// <summary>
            /// Multi-record properties return every consecutive matching record in file order; an
            /// empty list means no match, or null or empty content.
            /// </summary>
            public List<byte[]> LogicDataSets { get { return GetDataSets(DataSetIndex.Logic, CONFIG_DATASET_LENGTH); } }
            public List<byte[]> InputMappingDataSets { get { return GetDataSets(DataSetIndex.InputMapping, CONFIG_DATASET_LENGTH); } }
            public List<byte[]> OutputMappingDataSets { get { return GetDataSets(DataSetIndex.OutputMapping, CONFIG_DATASET_LENGTH); } }
            public List<byte[]> ParameterDataSets { get { return GetDataSets(DataSetIndex.Parameter, CONFIG_DATASET_LENGTH); } }
            public List<byte[]> ReplacementDataSets { get { return GetDataSets(DataSetIndex.Replacement, CONFIG_DATASET_LENGTH); } }
            /// <summary>
            /// The group data set uses its own record length. Single-record properties return only
            /// the first match, or null when none is found.
            /// </summary>
            public byte[] GroupDataSet { get { return GetDataSets(DataSetIndex.CustomizeGroupsShort, DEACTIVATEGROUPS_DATASET_LENGTH).FirstOrDefault(); } }
            public byte[] InfoDataSet { get { return GetDataSets(DataSetIndex.Info, CONFIG_DATASET_LENGTH).FirstOrDefault(); } }
            public byte[] ClearingDataSet { get { return GetDataSets(DataSetIndex.ClearingShort, CONFIG_DATASET_LENGTH).FirstOrDefault(); } }

            /// <summary>
            /// Null content leaves mContent null, which GetDataSets treats like an empty file.
            /// ToList copies the bytes, so later changes to the caller's array are not seen.
            /// </summary>
            public BinFileImporter(byte[] content)
            {
                if (content != null)
                {
                    mContent = content.ToList();
                }
            }

            /// <summary>
            /// Steps through the content in strides of dataSetLength + 4. It first skips records
            /// until one carries the wanted index, then collects consecutive matching payloads
            /// while a whole record fits. Since the stride is the requested length, the records
            /// before the match are taken to have that same payload length. Example with length
            /// 2048: headers sit at 0, 2052 and 4104, and if Logic is at 2052 and 4104 in a
            /// 6156-byte file, two 2048-byte arrays come back.
            /// </summary>
            private List<byte[]> GetDataSets(DataSetIndex dataSetIndex, int dataSetLength = 2048)
            {
                List<byte[]> retVal = new List<byte[]>();
                if (mContent == null || !mContent.Any())
                {
                    return retVal;
                }

                int currentByteIndex = 0;
                uint readIndex = ReadIndex(currentByteIndex);
                int contentCount = mContent.Count;

                // The scan stops once position + 2 reaches the end; a header that doesn't fully
                // fit reads as 0 and can't match a real index.
                while (readIndex != (uint)dataSetIndex && (currentByteIndex + 2) < contentCount)
                {
                    currentByteIndex = currentByteIndex + dataSetLength + 4;
                    readIndex = ReadIndex(currentByteIndex);
                }

                // Zero means the scan ran off the end; a nonzero index that doesn't match also
                // ends the loop below at once.
                if (readIndex != 0)
                {
                    // The length check drops a trailing record whose payload is cut short, and the
                    // run ends at the first record with a different index.
                    while ((uint)dataSetIndex == readIndex && (currentByteIndex + 4 + dataSetLength) <= contentCount)
                    {
                        // The payload starts right after the 4-byte header.
                        byte[] data = mContent.GetRange((currentByteIndex + 4), dataSetLength).ToArray();
                        retVal.Add(data);

                        currentByteIndex = currentByteIndex + dataSetLength + 4;
                        readIndex = ReadIndex(currentByteIndex);
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Returns 0 when the 4-byte header would run past the end. Only bytes 2 and 3 are
            /// read, as a UInt16 in host byte order, so byte 2 is the low byte on little-endian
            /// hosts.
            /// </summary>
            private uint ReadIndex(int byteIndex)
            {
                if (byteIndex + 4 > mContent.Count)
                {
                    return 0;
                }
                return BitConverter.ToUInt16(mContent.GetRange(byteIndex + 2, 2).ToArray(), 0);
            }

            /// <summary>
            /// Null only when the constructor received null content.
            /// </summary>
            private List<byte> mContent;
        }
    }
}
