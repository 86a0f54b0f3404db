/*
 * Modal dialog that asks for a new variable name and is bound to a NewVariableNameDialogViewModel.
 * ShowModal seeds the view model with a proposed name, shows the dialog, passes the edited name
 * back through the ref parameter and returns the button result.
 */
using System.Windows.Forms;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public partial class NewVariableNameDialog : ButtonDialog
    {
        /// <summary>
        /// The constructor is protected, so callers go through ShowModal, and the help button is
        /// turned off before the XAML is loaded.
        /// </summary>
        protected NewVariableNameDialog()
            : base()
        {
            HasHelpButton = false;
            InitializeComponent();
        }

        public static DialogResult ShowModal(ref string newVariableName)
        {
            NewVariableNameDialogViewModel viewModel = new NewVariableNameDialogViewModel(newVariableName);
            NewVariableNameDialog dialog = new NewVariableNameDialog{ DataContext = viewModel };
            
            dialog.ShowModal();

            // The name is written back whatever the result, so callers must check for Cancel
            // before using it.
            newVariableName = viewModel.SelectedVariableName;

            return viewModel.Result;
        }
    }
}
