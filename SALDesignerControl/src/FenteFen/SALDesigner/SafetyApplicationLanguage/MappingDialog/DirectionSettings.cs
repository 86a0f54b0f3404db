/*
 * Mapping direction: In is 1 and Out is 2.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public enum DirectionSettings
    {
        In = 1,
        Out = 2
    }
}
