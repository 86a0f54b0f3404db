/*
 * Fixed uint parameter values for the configure-function command, two for each of two axes.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.View
{
    public enum Ax5805ConfigureFunctionCmdParameter : uint
    {
        SmsAxis1 = 1722286081,
        SmaAxis1 = 1724383233,
        SmsAxis2 = 1856503809,
        SmaAxis2 = 1858600961,
    }
}
