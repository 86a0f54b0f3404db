namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling

{
    /// <summary>
    /// The two kinds of safety target systems.
    /// </summary>
    public enum TargetSystemTypeEnum
    {
        HSafetyPLC,
        TSafetyPLC
    }
}
