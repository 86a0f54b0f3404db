/*
 * End node of the feedback selection tree. It carries an encoder type, its IFeedback, and an
 * editable CRC with a command for editing it.
 */
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public interface IFeedbackSelectionLeafVm : IFeedbackSelectionNodeVm
    {
        ushort Crc { get; set; }

        SafeEncoderType Type { get; }
        ICommand CrcEditCmd { get; set; }
        IFeedback Feedback { get; }
    }
}
