/*
 * Switches a variable collection between normal use and user function block definition.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public enum VariableCollectionControlMode
    {
        Normal,
        UserFbDefinition,
    }
}
