namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Starts at 0 (the block symbol), in the order the tables appear on a user function block page.
    /// </summary>
    public enum UserDefinitionTable : uint
    {
        FuncNDesc = 0,
        Description = 1,
        InPort = 2,
        OutPort = 3,
        ParameterPort = 4
    }
}
