using Microsoft.VisualStudio.PlatformUI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
    using System.Windows.Forms;

    /// <summary>
    /// Interaction logic for HiddenKeyDialog.xaml
    /// </summary>
    public partial class HiddenKeyDialog : ButtonDialog
    {
        #region Constructors
        /// <summary>
        /// Standard XAML-controls constructor.
        /// </summary>
        public HiddenKeyDialog()
            : base(false)
        {
            this.InitializeComponent();

            //  Register event handler
            this.ContentRendered += HiddenKeyDialog_ContentRendered;
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Once the content is rendered, keep the current size of the window.
        /// </summary>
        private void HiddenKeyDialog_ContentRendered(object sender, EventArgs e)
        {
            // Switching to manual sizing after the first render keeps the window at the size it
            // fitted to its content, so later content changes no longer resize it; the handler
            // then detaches itself because this is needed only once.
            this.SizeToContent = System.Windows.SizeToContent.Manual;

            //  Unregister event handler
            this.ContentRendered -= HiddenKeyDialog_ContentRendered;
        }

        /// <summary>
        /// Shows the dialog modally and returns the button result; the key is read even when the
        /// user cancels, so callers must check the result before using it.
        /// </summary>
        public static DialogResult ShowModal(out string key)
        {
            var viewModel = new HiddenKeyDialogViewModel(MessageBoxButtons.OKCancel);
            var dialog = new HiddenKeyDialog();
            dialog.DataContext = viewModel;
            ((DialogWindow)dialog).ShowModal();
            key = dialog.mPasswordBox.Password;
            return viewModel.Result;
        }
        #endregion
    }
}
