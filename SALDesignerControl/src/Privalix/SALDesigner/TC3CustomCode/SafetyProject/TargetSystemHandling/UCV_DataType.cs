namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Byte lengths of the IEC 61131 data types of the uncoded connection parameters.
    /// </summary>
    internal static class UCV_DataType
    {
        public const int BOOL_Length = 1;
        public const int USINT_Length = 1;
        public const int UINT_Length = 2;
        public const int WORD_Length = 2;
        public const int DWORD_Length = 4;
    }
}
