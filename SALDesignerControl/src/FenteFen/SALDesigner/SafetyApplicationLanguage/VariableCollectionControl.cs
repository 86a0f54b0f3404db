using System.Windows.Controls;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The control holding a variable collection; its mode tells the scope cells whether the
    /// variables are those of a user function block definition (see ScopeCellTemplateSelector).
    /// </summary>
    public class VariableCollectionControl : UserControl
    {
        public VariableCollectionControlMode Mode { get; set; }
    }
}
