namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Transformation.Errors
{
    /// <summary>
    /// Report codes of the transformation checks (the number is the one in the report line,
    /// e.g. T6012 / W6510).
    /// </summary>
    public static class TECP
    {
        public enum ReportEvent
        {
            VariableNameConvention = 6510,
            NumberOfVariablesGreatest50 = 6509,
            ConfusingVariableName = 6511,
            NumberOfVariablesGreatest250 = 6536,
            UndefinedDataIdentifier = 6012,
            OverloadingFunctionDeclaration = 6013,
            Redefinition = 6016,
            FloatingPointLiteral = 6017,
            ForbiddenFunctionName = 6018,
            IlladvisedPragma = 6019
        }

        public enum CgtrEvent
        {
            InternalTrafoError = 1600
        }
    }
}
