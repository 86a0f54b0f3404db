/*
 * Exposes checkbox state for a port-configuration item: whether it shows, whether it can be
 * changed, and whether it is checked, which is the only settable part.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    public interface IChangePortConfigItemViewModel
    {
        bool IsCheckboxEnabled { get; }
        bool IsCheckboxVisible { get; }
        bool IsChecked { get; set; }
    }
}
