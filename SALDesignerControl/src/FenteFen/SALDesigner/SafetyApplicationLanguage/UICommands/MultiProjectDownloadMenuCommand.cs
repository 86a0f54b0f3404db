/*
 * Provides the menu command that downloads several safety projects in one run. QueryStatus enables
 * it when at least one project in the package has a stored target system config of type
 * TargetSystemConfigHSafetyPLC. Invoke collects exactly those projects, saves each one, and hands
 * the list with the package to MultiDownload. A failed save stops the command before any download
 * starts.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Linq;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class MultiProjectDownloadMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public MultiProjectDownloadMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.MultiDownloadProjectCmdId)
        {
        }

        protected override void QueryStatus()
        {
            Enabled = false;
            Visible = true;

            if (package != null)
            {
                // Stays disabled when the package is null or no project has a
                // TargetSystemConfigHSafetyPLC stored config.
                if (package.Projects.Any(prj => (prj.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)) && package.Projects.Count() > 0)
                {
                    Enabled = true;
                }
            }
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.Command_Text_MultiDownloadProjects;
        }

        protected override void Invoke(EventArgs e)
        {
            // Uses the same filter as QueryStatus but evaluates it again at click time, so the
            // list reflects the projects open now, not at the last status query.
            var openedSafetyProjects = package.Projects.Where(prj => (prj.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)).ToList();

            // force save projects
            foreach (var saftyPrj in openedSafetyProjects)
            {
                // Projects are saved in list order with SaveFromSolution(true); the first one
                // returning false shows the error and aborts, so earlier projects stay saved and
                // nothing is downloaded.
                if (!saftyPrj.SaveFromSolution(true))
                {
                    MessageBox.Show(Resources.Properties.Resources.Error_SaveAll_BeforeDownload_Message);
                    return;
                }
            }

            // start multi download
            var md = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload.MultiDownload(package, openedSafetyProjects);

            md.MultiDownloadProjects();
        }
    }
}
