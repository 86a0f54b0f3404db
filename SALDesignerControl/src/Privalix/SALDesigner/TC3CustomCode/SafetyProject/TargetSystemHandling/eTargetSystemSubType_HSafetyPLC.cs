namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// The sub type names of the hardware safety logic devices, as a configuration's
    /// TargetSystemSubType and the target system templates spell them. Constants, so that a sub
    /// type string can be switched on.
    /// </summary>
    public static class eTargetSystemSubType_HSafetyPLC
    {
        public const string AMI891x = "AMI891x";
        public const string AMP891x = "AMP891x";
        public const string AX891x = "AX891x";
        public const string EJ1914 = "EJ1914";
        public const string EJ1918 = "EJ1918";
        public const string EJ1957 = "EJ1957";
        public const string EJ2914 = "EJ2914";
        public const string EJ2918 = "EJ2918";
        public const string EJ6910 = "EJ6910";
        public const string EK1960 = "EK1960";
        public const string EL1918 = "EL1918";
        public const string EL2911 = "EL2911";
        public const string EL2912 = "EL2912";
        public const string EL6900 = "EL6900";
        public const string EL6910 = "EL6910";
        public const string EL6930 = "EL6930";
        public const string ELM891x = "ELM891x";
        public const string EP1918 = "EP1918";
        public const string EP1957 = "EP1957";
        public const string EP2918 = "EP2918";
    }
}
