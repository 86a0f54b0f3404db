/*
 * Code-behind for the WPF dialog where the user picks a target system and a programming language
 * and enters a worker name and an internal project name. The constructor fills both combo boxes
 * from the shared Info_TS_PL dictionary and selects the defaults. The target system's
 * SelectionChanged handler then keeps the language list limited to the languages registered for
 * that system. OK, Cancel and the Return key set DialogResult and close the window, and the caller
 * reads the results afterwards through the public properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WizardToolLibrary;
using Forms = System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

namespace TcSafePlcWizard
{
    public partial class TcSafePlcWizardWindow : Window
    {
        /// <summary>
        /// These read the current control values, so they still work after the dialog closes and
        /// hold the defaults when it is never shown.
        /// </summary>
        public string TargetSystem { get { return (string)mTargetSystemComboBox.SelectedItem; } }
        public string ProgLanguage { get { return (string)mProgrammingLanguageComboBox.SelectedItem; } }
        public string Worker { get { return mWorkerTextBox.Text; } }
        public string InternalProjectName { get { return mProjectName.Text; } set { mProjectName.Text = value; } }

        // Dictionary for TargetSystem and Programming Language
        Dictionary<string, List<string>> info_TS_PL = new Dictionary<string, List<string>>();
        private Forms.OpenFileDialog _openProjectDialog;

        private string _frameworkAbsPath;
        public string FrameworkAbsPath
        {
            get { return _frameworkAbsPath; }
            private set { }
        }

        private string _driverID;
        public string DriverID
        {
            get { return _driverID; }
            private set { }
        }

        public TcSafePlcWizardWindow(WizardContextParameters contextParameters, TcSafePlcWizardCustomParameters tcSafePLcWizardParameters)
        {
            InitializeComponent();

            // Fixed 800 by 600 size, centered on the owner handle the caller assigns.
            Width = 800;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // mTargetSystemComboBox_SelectionChanged for Regulation mProgrammingLanguageComboBox
            mTargetSystemComboBox.SelectionChanged += new SelectionChangedEventHandler(mTargetSystemComboBox_SelectionChanged);

            this.Loaded += TcSafePlcWizardWindow_Loaded;

            // Focus on OK button
            button1.Focus();

            // Default User Name
            mWorkerTextBox.Text = Environment.UserName;

            // Default Project Name
            InternalProjectName = contextParameters.ProjectName;

            // info_TS_PL-Dictionary for framework's parameters
            info_TS_PL = tcSafePLcWizardParameters.Info_TS_PL;

            // Filling targetSystem and programmingLanguage comboBoxes with its values
            foreach (KeyValuePair<string, List<string>> KeyValue in tcSafePLcWizardParameters.Info_TS_PL)
            {
                // Before a target system is selected, the language list holds every language of
                // every target system, each listed once.
                mTargetSystemComboBox.Items.Add(KeyValue.Key);

                foreach (string s in KeyValue.Value)
                {
                    if (!mProgrammingLanguageComboBox.Items.Contains(s))
                        mProgrammingLanguageComboBox.Items.Add(s);
                }
            }

            // Default Comboboxes
            mTargetSystemComboBox.SelectedItem = tcSafePLcWizardParameters.SelectedTargetSystem;
            // Setting the target system above fires the SelectionChanged handler, which narrows
            // the language list and selects its first entry; this line then replaces that choice
            // with the configured default language.
            mProgrammingLanguageComboBox.SelectedItem = tcSafePLcWizardParameters.SelectedProgLanguage;
        }

        private void TcSafePlcWizardWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Pressing Return accepts the dialog the same way the OK button does.
        /// </summary>
        private void TcSafePlcWizardWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DialogResult = true;
                Close();
            }
        }

        // Programming Language depends on Target System --- Dictionary
        // default ProgrammingLanguage is first value in Programming Language comboBox
        private void mTargetSystemComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectedTargetSystem = mTargetSystemComboBox.SelectedValue.ToString();

            foreach (KeyValuePair<string, List<string>> KeyValue in info_TS_PL)
            {
                if (selectedTargetSystem == KeyValue.Key)
                {
                    // Example: if the map holds target "T" with ["A", "B"], selecting "T" clears
                    // the language list, adds "A" and "B", and selects "A".
                    mProgrammingLanguageComboBox.Items.Clear();

                    foreach (string s in KeyValue.Value)
                        mProgrammingLanguageComboBox.Items.Add(s);

                    mProgrammingLanguageComboBox.SelectedItem = KeyValue.Value.First();
                }
            }
        }

        // Ok Button, DialogResult set to true and closes window
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        // Cancel Button, DialogResult set to false and closes window
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
