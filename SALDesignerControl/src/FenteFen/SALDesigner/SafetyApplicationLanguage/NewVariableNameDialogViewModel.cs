/*
 * View model behind the new-variable-name dialog. It holds the edited name, raises change
 * notifications for binding, supplies the label text from resources, and sets up OK/Cancel buttons
 * with OK as the default.
 */
using System.Windows.Forms;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class NewVariableNameDialogViewModel : ButtonDialogViewModel
    {
        private string mSelectedVariableName;

        public string SelectedVariableName
        {
            get { return mSelectedVariableName; }
            set
            {
                // PropertyChanged is raised only on a real change, compared with string equality,
                // so setting the same name again causes no refresh.
                if (value != mSelectedVariableName)
                {
                    mSelectedVariableName = value;
                    OnPropertyChanged("SelectedVariableName");
                }
            }
        }

        public string NewVariableNameLabel
        {
            get { return Resources.NewVariableNameDialog_NewVariableNameLabel; }
        }

        public NewVariableNameDialogViewModel(string newVariableNameProposal)
            : base(MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1)
        {
            // Setting through the property rather than the field raises PropertyChanged for the
            // initial proposal.
            SelectedVariableName = newVariableNameProposal;
        }
    }
}
