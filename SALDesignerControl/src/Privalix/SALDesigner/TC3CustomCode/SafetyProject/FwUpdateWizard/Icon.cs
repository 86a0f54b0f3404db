/*
 * Icon kinds, with None as the default value 0.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    enum Icon
    {
        None,
        Error,
        Ok,
        Info,
        Warning,
    }
}
