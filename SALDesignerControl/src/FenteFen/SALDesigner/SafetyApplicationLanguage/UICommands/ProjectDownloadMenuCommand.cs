/*
 * A menu command that saves the selected safety project and publishes it through its active target
 * system config. It is enabled only while a safety project is selected. After a successful
 * publish, the alias device directory refreshes its tree items.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Windows.Forms;
using TCatSysManagerLib;
using TcDependingSafetyProject = Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectDownloadMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public ProjectDownloadMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.DownloadProjectCmdId)
        {
        }

        protected override void QueryStatus()
        {
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);

            Enabled = selected != null;
            Visible = true;
        }

        protected override void QueryText()
        {
            Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_DownloadProject;
        }

        protected override void Invoke(EventArgs e)
        {
            // Locate selected node - must be a SafetyProjectNode
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            if (selected == null)
            {
                MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }

            // If SaveFromSolution(true) reports failure, the command stops with a message, so the
            // publish step runs only after a successful save.
            if (!selected.SaveFromSolution(true))
            {
                MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_SaveAll_BeforeDownload_Message);
                return;
            }

            // Expects TargetSystemHandler and its active config to be non-null. A false result
            // from PublishProject skips the tree item update.
            if (selected.TargetSystemHandler.ActiveTargetSystemConfig.PublishProject())
            {
                int out1;
                int out2;
                // The two counts that UpdateITcSmTreeItems returns are not used here.
                selected.AliasDeviceDirectory.UpdateITcSmTreeItems(out out1, out out2);
            }
        }
    }
}
