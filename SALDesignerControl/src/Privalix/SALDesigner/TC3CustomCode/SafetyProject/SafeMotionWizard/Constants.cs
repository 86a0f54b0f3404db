namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// The function names must match the names used in generated projects, so renaming one breaks
    /// lookup.
    /// </summary>
    internal static class Constants
    {
        internal const string STOSS1FunctionName = "STO_SS1";
        internal const string SS2SOSFunctionName = "SS2_SOS";
        internal const string SSMFunctionName = "SSM";
        internal const string SSRFunctionName = "SSR";
        internal const string SDIpFunctionName = "SDIp";
        internal const string SDInFunctionName = "SDIn";
        internal const string SLSFunctionName = "SLS";
        /// <summary>
        /// The AX891x numbers come in pairs whose low byte differs by one, and each pair maps to
        /// the module named in its comment.
        /// </summary>
        internal const string SLPFunctionName = "SLP";

        /// <summary>
        /// Magic number for the 9111 axis module
        /// </summary>
        internal const int AX891x_0x670070 = 0x670070;

        /// <summary>
        /// Magic number for the 9111 axis module
        /// </summary>
        internal const int AX891x_0x670071 = 0x670071;

        /// <summary>
        /// Magic number for the 9161 axis module
        /// </summary>
        internal const int AX891x_0x680070 = 0x680070;

        /// <summary>
        /// Magic number for the 9161 axis module
        /// </summary>
        internal const int AX891x_0x680071 = 0x680071;

        /// <summary>
        /// Magic number for the 9181 axis module
        /// </summary>
        internal const int AX891x_0x690070 = 0x690070;

        /// <summary>
        /// Magic number for the 9181 axis module
        /// </summary>
        internal const int AX891x_0x690071 = 0x690071;

        /// <summary>
        /// Magic number for the 91A1 axis module
        /// </summary>
        internal const int AX891x_0x6a0070 = 0x6a0070;

        /// <summary>
        /// Magic number for the 91A1 axis module
        /// </summary>
        internal const int AX891x_0x6a0071 = 0x6a0071;

        /// <summary>
        /// Magic number for the 9161 MS1P axis module
        /// </summary>
        internal const int AMP891x_0x680072 = 0x680072;

        /// <summary>
        /// Magic number for the 9161 MS1P axis module
        /// </summary>
        internal const int AMP891x_0x680073 = 0x680073;

        /// <summary>
        /// Magic number for the 9181 MS1P axis module
        /// </summary>
        internal const int AMP891x_0x690072 = 0x690072;

        /// <summary>
        /// Magic number for the 9181 MS1P axis module
        /// </summary>
        internal const int AMP891x_0x690073 = 0x690073;

        /// <summary>
        /// Magic number for the EL7200 with BiSS C encoder
        /// </summary>
        internal const int AMI891x_0x0022cf = 0x00022cf;

        /// <summary>
        /// Magic number for the 9141 module
        /// </summary>
        internal const int ELM891x_0x1022d9 = 0x1022d9;

        /// <summary>
        /// Magic number for the 9141 module
        /// </summary>
        internal const int ELM891x_0x1022da = 0x1022da;

        /// <summary>
        /// Magic number for the 9411 module
        /// </summary>
        internal const int ELM891x_0x1822d9 = 0x1822d9;

        /// <summary>
        /// Magic number for the 9411 module
        /// </summary>
        internal const int ELM891x_0x1822da = 0x1822da;
    }
}
