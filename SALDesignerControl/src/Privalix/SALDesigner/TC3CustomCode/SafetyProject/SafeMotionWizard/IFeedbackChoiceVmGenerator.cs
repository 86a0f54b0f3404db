/*
 * Builds the feedback selection node for a given device and channel.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal interface IFeedbackChoiceVmGenerator
    {
        IFeedbackSelectionNodeVm CreateChoice(DeviceModel device, Channel channel);
    }
}
