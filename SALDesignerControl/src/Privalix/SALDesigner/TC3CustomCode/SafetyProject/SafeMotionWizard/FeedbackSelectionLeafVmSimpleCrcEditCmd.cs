/*
 * Lets the user edit a feedback leaf's Crc as raw bytes. The value is turned into bytes, shown in
 * a modal byte-array editor, and read back as a 16-bit value when the dialog returns 1.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;
using System;
using System.Text;
using System.Windows.Input;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    class FeedbackSelectionLeafVmSimpleCrcEditCmd : ICommand
    {
        /// <summary>
        /// Hooking into CommandManager.RequerySuggested lets WPF re-query CanExecute on its own
        /// input events, so the command never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            IFeedbackSelectionLeafVm vm = parameter as IFeedbackSelectionLeafVm;
            return (vm != null);
        }

        public void Execute(object parameter)
        {
            IFeedbackSelectionLeafVm vm = parameter as IFeedbackSelectionLeafVm;
            if (vm != null && CanExecute(parameter))
            {
                ByteArrayEditorDialog dlg = new ByteArrayEditorDialog(BitConverter.GetBytes(vm.Crc));
                var dlgResult = Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
                // Only a result of 1 writes the edited bytes back; any other result leaves Crc
                // unchanged.
                if (dlgResult == 1)
                {
                    // Reads the first two bytes of the edited data in machine byte order; data
                    // shorter than two bytes makes ToUInt16 throw.
                    vm.Crc = BitConverter.ToUInt16(dlg.Data, 0);
                }
            }
        }
    }
}
