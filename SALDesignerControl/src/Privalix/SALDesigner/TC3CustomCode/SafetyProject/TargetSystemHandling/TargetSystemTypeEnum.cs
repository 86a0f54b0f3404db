namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling

{
    /// <summary>
    /// The two kinds of safety target systems, and Unspecific for a configuration of neither kind.
    /// </summary>
    public enum TargetSystemTypeEnum
    {
        HSafetyPLC,
        TSafetyPLC,
        Unspecific
    }
}
