namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// ADS indexes of the EL6910's fail-safe debug data: the address of the FRAM word to read is
    /// written to the fail-safe input data, and the words are read from the fail-safe output data.
    /// The device is not rebuilt here: the numbers are the ones this project and its ADS stand-in use.
    /// </summary>
    public static class EL6910_F
    {
        public enum DataSetIndex : uint
        {
            WriteFailSafeInputData = 0xF200,
            ReadFailsafeOutputData = 0xF201,
            /// <summary>
            /// The device data (0xF980): safe address, serial number, project CRCs.
            /// </summary>
            ExtendedFailSafeData = 0xF980,
        }

        public static class SubIndex
        {
            public enum WriteFailsafeInputDataSubIndex : uint
            {
                DebugAddress = 1,
            }

            public enum ReadFailsafeOutputDataSubIndex : uint
            {
                /// <summary>
                /// The default program CRC (0xF980:04, as DataSetIndex.DefaultProjectCrc).
                /// </summary>
                ProgramCRC = 4,
            }
        }
    }
}
