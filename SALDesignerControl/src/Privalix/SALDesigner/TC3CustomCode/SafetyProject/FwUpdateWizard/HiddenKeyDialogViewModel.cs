namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
    using System.Windows.Forms;

    /// <summary>
    /// View model of a <see cref="HiddenKeyDialog"/>.
    /// </summary>
    public class HiddenKeyDialogViewModel : ButtonDialogViewModel
    {
        #region Constructors
        /// <summary>
        /// Constructs a dialog with standard buttons.
        /// </summary>
        /// <param name="buttons">One of the <see cref="MessageBoxButtons"/> values that specifies which buttons to display.</param>
        public HiddenKeyDialogViewModel(MessageBoxButtons buttons)
            : base(buttons)
        {
        }
        #endregion
    }
}
