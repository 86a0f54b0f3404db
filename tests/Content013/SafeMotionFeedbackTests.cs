using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Xunit;
using SafeMotionResources = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.Resources;

namespace Tests.Content013
{
    // The safe motion wizard's feedback page (its view WPF, followed) gives each channel of a
    // chosen drive a ChannelFeedbackSelectionViewModel over the choice tree FeedbackChoiceVmGenerator
    // builds for the drive's flavour; what the user picks becomes the channel's feedback, which the
    // project files generator reads (encoder type, feedback parameter CRC).
    public class SafeMotionFeedbackTests
    {
        private static IFeedbackSelectionBranchVm Branch(IFeedbackSelectionNodeVm node, string name) =>
            (IFeedbackSelectionBranchVm)((IFeedbackSelectionBranchVm)node).Children.Single(c => c.SelectionName == name);

        [Fact]
        public void TheChosenFeedbackBecomesTheChannelsFeedback()
        {
            var device = new DeviceModel { Name = "Drive 1", TargetSystemSubType = new TargetSystemTemplateSettings.TargetSystemSubType { Type = "AX891x" } };
            var channel = new Channel { ChannelIndex = 1, Name = "Axis 2", ProjectGenerationFlavour = 6946929 };
            var vm = new ChannelFeedbackSelectionViewModel(device, channel, new FeedbackChoiceVmGenerator());

            // preselected: the first option of each level (safety multiturn, the fixed-CRC encoder)
            Assert.Equal(SafeEncoderType.Multiturn, channel.Feedback.SafeEncoderType);
            Assert.Equal(57172, channel.Feedback.FeedbackParameterCrc);

            var root = (IFeedbackSelectionBranchVm)vm.Choice;
            IFeedbackSelectionBranchVm singleturn = Branch(root, SafeMotionResources.SafeMotionWizard_SafetySingleturn);
            root.SelectedChild = singleturn;
            Assert.Equal(SafeEncoderType.Singleturn, channel.Feedback.SafeEncoderType);
            Assert.Equal(54240, channel.Feedback.FeedbackParameterCrc);

            // the EnDat options of a channel share the CRC the user enters
            var endat22 = (IFeedbackSelectionLeafVm)singleturn.Children.Single(c => c.SelectionName == SafeMotionResources.SafeMotionWizard_EnDat22);
            singleturn.SelectedChild = endat22;
            endat22.Crc = 0x1234;
            Assert.Same(endat22, vm.SelectedFeedbackViewModel);
            Assert.Equal(0x1234, channel.Feedback.FeedbackParameterCrc);
            singleturn.SelectedChild = singleturn.Children.Single(c => c.SelectionName == SafeMotionResources.SafeMotionWizard_EnDat30Oct);
            Assert.Equal(SafeEncoderType.Singleturn, channel.Feedback.SafeEncoderType);
            Assert.Equal(0x1234, channel.Feedback.FeedbackParameterCrc);
            Assert.Contains("50368", endat22.Description);

            root.SelectedChild = root.Children.Last();
            Assert.Equal(SafeEncoderType.None, channel.Feedback.SafeEncoderType);
        }
    }
}
