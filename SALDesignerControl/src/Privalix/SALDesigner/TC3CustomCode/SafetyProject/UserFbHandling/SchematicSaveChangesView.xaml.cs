using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    /// Asks how a changed user function block schematic is saved: update the users only, overwrite
    /// the user function blocks, or save the changes under the proposed new name. Each of the three
    /// closes with DialogResult true; the flags tell which one was chosen.
    /// </summary>
    public partial class SchematicSaveChangesView : Window
    {
        public bool OverwriteButtonExecuted { get; private set; }

        public bool OkButtonExecuted { get; private set; }

        public string SaveAsName { get; private set; }

        public SchematicSaveChangesView(string saveAsName)
        {
            InitializeComponent();
            SaveAsName = saveAsName;
            SaveAsNameText.Text = saveAsName;
        }

        private void UpdateButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OverwriteButtonClick(object sender, RoutedEventArgs e)
        {
            OverwriteButtonExecuted = true;
            DialogResult = true;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            OkButtonExecuted = true;
            DialogResult = true;
        }
    }
}
