/*
 * COM-visible wizard entry point that Visual Studio calls through IDTWizard.Execute. It parses the
 * context and custom parameters, rejects a target directory that already has content, and shows
 * the selection dialog unless running silently. It then maps the dialog's display strings back to
 * internal identifiers and passes them to TcSafePlcProjectGenerator. Every outcome is reported
 * through retval: success after generation, cancel when the directory check fails or the dialog is
 * dismissed, and failure for other wizard types or any exception.
 */
using EnvDTE;
using EnvDTE80;
using System;
using System.Windows;
using System.Windows.Interop;
using WizardToolLibrary;

namespace TcSafePlcWizard
{
    [System.Runtime.InteropServices.Guid("38F0FBE5-C9FE-471A-BD45-8DC54E4CF8A5")]
    [System.Runtime.InteropServices.ProgId("TcSafePlcWizard.TcSafePlcWizard")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class TcSafePlcWizard : IDTWizard
    {
        /// <summary>
        /// Caption for the validation message box.
        /// </summary>
        private static string MessageWindowTitle = "TwinCAT Safety Project Wizard";

        public TcSafePlcWizard()
        {
        }

        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            WizardContextParameters contextParameters = new WizardContextParameters(ref ContextParams);
            // Declared outside the try so the catch block knows whether it may show a message box.
            bool bSilent = false;

            try
            {
                string msg;
                bSilent = contextParameters.IsSilent;
                if (!DriverContextParametersValid(contextParameters, out msg))
                {
                    if (!bSilent)
                        System.Windows.MessageBox.Show(msg, MessageWindowTitle);

                    retval = wizardResult.wizardResultCancel;
                }
                else if (contextParameters.Type == WizardContextParameters.WizardType.NewProjectWizard
                  || contextParameters.Type == WizardContextParameters.WizardType.AddSubProjectWizard)
                {
                    TcSafePlcWizardCustomParameters wizardCustomParams = new TcSafePlcWizardCustomParameters(ref CustomParams);

                    TcSafePlcWizardWindow wizardDialog = new TcSafePlcWizardWindow(contextParameters, wizardCustomParams);

                    // Setting the Owner handle to the caller's window keeps the dialog above it
                    // and lets CenterOwner center it there.
                    WindowInteropHelper helper = new WindowInteropHelper(wizardDialog) { Owner = hwndOwner };

                    bSilent = contextParameters.IsSilent;

                    // In silent mode the dialog is never shown, but its constructor has already
                    // selected the defaults, so the properties read below still return those
                    // values.
                    if (bSilent || wizardDialog.ShowDialog() == true)
                    {
                        wizardCustomParams.SelectedTargetSystem = wizardDialog.TargetSystem;
                        wizardCustomParams.SelectedProgLanguage = wizardDialog.ProgLanguage;
                        string tsmodel = String.Empty;
                        string pl = String.Empty;

                        // The dialog shows localized Resource strings, which are mapped back to
                        // the identifiers the generator compares against. Example: the texts equal
                        // to Resource.HSafetyPLC and Resource.GraphicalEditor give "HSafetyPLC"
                        // and "GraphicalEditor", which the generator rewrites to "EL6900" and
                        // "Graphical Editor".
                        if (wizardCustomParams.SelectedTargetSystem == Resource.HSafetyPLC)
                            tsmodel = "HSafetyPLC";
                        else if (wizardCustomParams.SelectedTargetSystem == Resource.TSafetyPLC)
                            tsmodel = "TSafetyPLC";
                        else
                            tsmodel = wizardCustomParams.SelectedTargetSystem;

                        // An unmatched language leaves pl as an empty string, whereas an unmatched
                        // target system falls back to the displayed text.
                        if (wizardCustomParams.SelectedProgLanguage == Resource.GraphicalEditor)
                            pl = "GraphicalEditor";
                        else if (wizardCustomParams.SelectedProgLanguage == Resource.SafetyC)
                            pl = "SafetyC";

                        TcSafePlcProjectGenerator driverProjectGenerator = new TcSafePlcProjectGenerator((DTE2)Application, contextParameters, wizardCustomParams, tsmodel, pl, wizardDialog.Worker, wizardDialog.InternalProjectName);
                        driverProjectGenerator.GenerateProject();
                        retval = wizardResult.wizardResultSuccess;
                    }
                    else
                        retval = wizardResult.wizardResultCancel;
                }
                else
                    retval = wizardResult.wizardResultFailure;
            }
            catch (Exception e)
            {
                if (!bSilent)
                    System.Windows.MessageBox.Show("Error in wizard: " + e.Message);

                retval = wizardResult.wizardResultFailure;
            }
        }

        /// <summary>
        /// Checks only that LocalDirectory is new or empty; msg carries the reason shown to the
        /// user when the check fails.
        /// </summary>
        private bool DriverContextParametersValid(WizardContextParameters contextParameters, out string msg)
        {
            msg = string.Empty;

            if (!ToolMethods.IsDirectoryNewOrEmpty(contextParameters.LocalDirectory))
            {
                msg = string.Format("Cannot create TwinCAT Safety project in existing non empty directory '{0}'", contextParameters.LocalDirectory);
                return false;
            }
            return true;
        }

    }
}
