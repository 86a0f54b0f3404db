/*
 * Adds a command to the user FB folder that packs chosen user FBs into a library and then installs
 * it. QueryStatus shows the entry for that folder and enables it only when the project has user FB
 * files and its stored target system configuration allows saving a bin file. Invoke builds one
 * UserFbItem per file and lets the user pick in a modal SaveUserFbsAsLibView. It then passes the
 * view model to the package's UserFbLibraryInstallerHandler, which saves and then installs.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    using System.Collections.Generic;
    using System.Linq;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Microsoft.Internal.VisualStudio.PlatformUI;

    internal class UserFbFolderNodeSaveAsLibAndInstallCommand : TcSelectionDependingOleMenuCommand
    {
        public UserFbFolderNodeSaveAsLibAndInstallCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.UserFbFolderNodeSaveAsLibAndInstallCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // The entry starts hidden and disabled, so a selection other than the user FB folder
            // of a safety project leaves it off.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;

            var folder = this.GetSelection() as SafetyFolderNode;
            if (folder == null || folder.Type != FolderType.UserFBs)
            {
                return;
            }

            var projNode = folder.ProjectMgr as SafetyProjectNode;
            if (projNode == null)
            {
                return;
            }

            // The entry is visible for the folder from here; each of the next checks keeps it
            // disabled when a handler or the stored configuration is missing.
            this.Visible = true;
            this.Supported = true;

            if (projNode.UserFbHandler == null)
            {
                return;
            }

            if (projNode.TargetSystemHandler == null)
            {
                return;
            }

            if (projNode.TargetSystemHandler.StoredTargetSystemConfig == null)
            {
                return;
            }

            var allSafetyTasks = projNode.UserFbHandler.GetAllSafetyFileNodesAndModels();
            // Enabling needs at least one user FB file and a configuration with CanSaveBinFile
            // set.
            if (allSafetyTasks.Any() && projNode.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile)
            {
                this.Enabled = true;
            }
        }

        protected override void QueryText()
        {
            this.Text = Resources.Command_Text_SaveAsLibraryAndInstall;
        }

        protected override void Invoke(System.EventArgs e)
        {
            var folder = this.GetSelection() as SafetyFolderNode;
            if (folder == null || folder.Type != FolderType.UserFBs)
            {
                return;
            }

            var projNode = folder.ProjectMgr as SafetyProjectNode;
            if (projNode == null)
            {
                return;
            }

            var userFbItems = new List<UserFbItem>();
            var allUserFbDocs = projNode.UserFbHandler.GetAllSafetyFileNodesAndModels();

            foreach (var item in allUserFbDocs)
            {
                UserFbItem userFbItem = null;

                // Files used in an application start marked true; unused ones start marked false
                // and carry an info text saying they cannot be added to the library.
                if (projNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(item.Key))
                {
                    userFbItem = new UserFbItem(item, true);
                }
                else
                {
                    userFbItem = new UserFbItem(item, false);
                    userFbItem.Info = ErrorLists.UserFbLibraryHandler_CannotAddUserFbToLibrary;
                }

                if (userFbItem != null)
                {
                    userFbItems.Add(userFbItem);
                }
            }

            // Items are shown sorted by Name.
            SaveUserFbsAsLibView saveUserFbsAsLibView = new SaveUserFbsAsLibView(projNode, userFbItems.OrderBy(i => i.Name).ToList());

            WindowHelper.ShowModal(saveUserFbsAsLibView);
            // Closing the view without OK does nothing, and an OK with no item marked Add does
            // nothing either.
            if (saveUserFbsAsLibView.OkButtonExecuted == true)
            {
                // Save and install
                if (saveUserFbsAsLibView.ViewModel.UserFbs.Any(i => i.Add == true))
                {
                    var tmpConfigFileName = string.Empty;
                    var handler = ((SafetyApplicationLanguagePackage)projNode.Package).UserFbLibraryInstallerHandler;

                    // SaveUserFbsAsLibrary reports the temporary config file name it wrote;
                    // install runs only if saving returned true, and it uses that file.
                    if (handler.SaveUserFbsAsLibrary(saveUserFbsAsLibView.ViewModel, out tmpConfigFileName))
                    {
                        handler.InstallLibrary(saveUserFbsAsLibView.ViewModel, tmpConfigFileName);
                    }
                }
            }
        }
    }
}
