/*
 * Combo box entry for the linking-mode selector, holding a linking-mode value, its display text
 * and whether it can be chosen.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LinkingModeComboBoxItem : ValueDescriptionComboBoxItem<LinkingModeEnum>
    {
        public LinkingModeComboBoxItem(LinkingModeEnum linkingMode, string description, bool enabled)
            : base(linkingMode, description, enabled)
        {
        }
    }
}
