/*
 * Adds a command to the user FB folder of a safety project that deletes every user FB file not
 * used anywhere. QueryStatus shows the entry for that folder and enables it once it finds a file
 * whose usage list from UserFbHandler is empty. Invoke repeats the same scan, lists the files in a
 * confirmation dialog and removes them only after OK. Because Invoke scans again, removal acts on
 * the usages current at that moment, not on those seen when the menu was drawn.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

    internal class UserFbFolderNodeRemoveUnusedUFbsCommand : TcSelectionDependingOleMenuCommand
    {
        public UserFbFolderNodeRemoveUnusedUFbsCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.UserFbFolderNodeRemoveUnusedUFbsCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // The entry starts hidden and disabled, so any failed check below leaves it off.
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

            // From here the entry is shown for the folder; it stays greyed out unless an unused
            // file is found.
            this.Visible = true;
            this.Supported = true;

            bool unusedUFbFound = false;
            var allUserFbDocs = projNode.UserFbHandler.GetAllSafetyFileNodesAndModels();
            foreach (var item in allUserFbDocs)
            {
                var usedByCommands = projNode.UserFbHandler.GetFreshListOfUserFbs(item.Key);
                // An empty usage list marks the file as unused; the loop stops at the first such
                // file, since one is enough to enable the entry.
                if (usedByCommands.Count == 0)
                {
                    unusedUFbFound = true;
                    break;
                }
            }

            if (unusedUFbFound)
            {
                this.Enabled = true;
            }
        }

        protected override void QueryText()
        {
            this.Text = Resources.Command_Text_UserFbFolder_RemoveUnusedUserFBs;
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

            var filesToRemove = new List<SafetyFileNode>();

            var allUfbFileNodes = projNode.UserFbHandler.GetAllSafetyFileNodesAndModels();
            foreach (var item in allUfbFileNodes)
            {
                var usedByCommands = projNode.UserFbHandler.GetFreshListOfUserFbs(item.Key);
                if (usedByCommands.Count == 0)
                {
                    filesToRemove.Add(item.Key);
                }
            }

            // With nothing to remove, no dialog appears.
            if (filesToRemove.Any())
            {
                string caption = Resources.Command_Text_UserFbFolder_RemoveUnusedUserFBs;

                // The dialog gets one question with one text and one icon, so each of the three
                // lists below holds one entry.
                var numOfQuestions = 1;
                var questions = new List<string>();
                var texts = new List<string>();
                var icons = new List<MessageBoxIcon>();
                MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

                var defaultButton = MessageBoxDefaultButton.Button1;

                System.Text.StringBuilder fileNamesList = new System.Text.StringBuilder();
                var fileNames = filesToRemove.Select(i => i.Caption);
                foreach (var file in fileNames)
                {
                    // Each caption becomes a "- name" line; TrimEnd below drops the final line
                    // break.
                    fileNamesList.AppendLine("- " + file);
                }

                // Singular or plural wording is chosen from the count; the text lists all names
                // either way.
                if (filesToRemove.Count == 1)
                {
                    questions.Add(Resources.Dialog_RemoveUnusedUserFbs_OneUserFb);
                }
                else if (filesToRemove.Count > 1)
                {
                    questions.Add(Resources.Dialog_RemoveUnusedUserFbs_SeveralUserFbs);
                }

                texts.Add(fileNamesList.ToString().TrimEnd());
                icons.Add(MessageBoxIcon.Warning);

                var dlgResult = MultiMessageDialog.ShowModal(((SafetyProjectNode)folder.ProjectMgr).Site, caption, numOfQuestions, texts.ToArray(), questions.ToArray(), icons.ToArray(), buttons, defaultButton);
                if (dlgResult == DialogResult.OK)
                {
                    // All removals run inside the context returned by
                    // HierarchyNodeUtils.CreateKeepExpandStateContext for the folder, which is
                    // disposed once the last file is removed.
                    using (var context = HierarchyNodeUtils.CreateKeepExpandStateContext(folder, true))
                    {
                        for (int i = 0; i < filesToRemove.Count; ++i)
                        {
                            // Remove is called with true for each file in scan order; Cancel
                            // leaves all files in place.
                            filesToRemove[i].Remove(true);
                        }
                    }
                }
            }
        }
    }

}
