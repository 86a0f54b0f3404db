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
        }

        public static class SubIndex
        {
            public enum WriteFailsafeInputDataSubIndex : uint
            {
                DebugAddress = 1,
            }
        }
    }
}
