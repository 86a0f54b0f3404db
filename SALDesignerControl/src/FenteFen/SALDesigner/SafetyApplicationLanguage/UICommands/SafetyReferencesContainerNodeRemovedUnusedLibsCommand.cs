/*
 * Removes a safety project's library references that are invalid or whose user FB library counts
 * as unused, after the user confirms. QueryStatus and Invoke apply the same test. A reference
 * counts when IsReferenceValid returns false. A library from AllUserFbLibrariesInProject counts
 * when HasUsings is false and GetFreshListOfUserFbsWithoutLib returns an empty list for each of
 * its user FBs. QueryStatus stops at the first match to enable the command, while Invoke collects
 * all matches, lists their captions in a confirmation dialog, and removes them on OK if the
 * project file can be edited.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Microsoft.VisualStudio.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferencesContainerNodeRemovedUnusedLibsCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferencesContainerNodeRemovedUnusedLibsCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferencesRemovedUnusedLibsCmdId) {
        }

        protected override void QueryStatus() {
            // All flags start false, and each guard below returns before any flag is set, so a
            // failed guard leaves the command hidden.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;
            SafetyReferenceContainerNode safetyReferenceContainerNode = GetSelection() as SafetyReferenceContainerNode;
            if (safetyReferenceContainerNode == null) {
                return;
            }
            SafetyProjectNode project = safetyReferenceContainerNode.ProjectMgr as SafetyProjectNode;
            if (project == null) {
                return;
            }
            if (project.SafetyReferenceContainerNode == null) {
                return;
            }
            if (project.UserFbLibraryHandler == null) {
                return;
            }
            if (project.UserFbHandler == null) {
                return;
            }
            if (project.Package == null) {
                return;
            }
            // Rejects a project whose package is of any other type. Invoke applies the same
            // guards, so both methods accept the same projects.
            if (!(project.Package is SafetyApplicationLanguagePackage)) {
                return;
            }
            // Visible and supported are set before the reference count test, so a safety project
            // with no references shows the command disabled.
            this.Visible = true;
            this.Supported = true;
            if (project.SafetyReferenceContainerNode.EnumReferences().Count == 0) {
                return;
            }

            bool hasUnusedLibs = false;
            foreach (ReferenceNode referenceNode in project.SafetyReferenceContainerNode.EnumReferences()) {
                SafetyReferenceNode safetyReferenceNode = referenceNode as SafetyReferenceNode;
                // Non-safety entries and valid references are skipped. One invalid reference is
                // enough to enable the command, so the loop breaks there.
                if ((safetyReferenceNode == null) || (safetyReferenceNode.IsReferenceValid())) {
                    continue;
                }
                hasUnusedLibs = true;
                break;
            }
            // The library scan runs only when no invalid reference was found, since either kind
            // alone enables the command.
            if (!hasUnusedLibs) {
                foreach (KeyValuePair<SafetyReferenceNode, UserFbLibrary> pair in project.UserFbLibraryHandler.AllUserFbLibrariesInProject) {
                    if (project.UserFbLibraryHandler.HasUsings(pair.Value)) {
                        continue;
                    }
                    // Set when any user FB of this library gets a non-empty list from
                    // GetFreshListOfUserFbsWithoutLib. A library with the flag set is kept; one
                    // without it enables the command.
                    bool lastInstanceUnused = false;
                    foreach (LibraryUserFbData libraryUserFbData in pair.Value.UserFbs) {
                        if (project.UserFbHandler.GetFreshListOfUserFbsWithoutLib(libraryUserFbData.Model.UserFbId, pair.Value.Id).Count > 0) {
                            lastInstanceUnused = true;
                            break;
                        }
                    }
                    if (!lastInstanceUnused) {
                        hasUnusedLibs = true;
                        break;
                    }
                }
            }
            if (hasUnusedLibs) {
                this.Enabled = true;
            }
        }

        protected override void QueryText() {
            Text = Resources.Command_Text_RemoveUnusedLibraries;
        }

        protected override void Invoke(EventArgs e) {
            SafetyReferenceContainerNode safetyReferenceContainerNode = GetSelection() as SafetyReferenceContainerNode;
            if (safetyReferenceContainerNode == null) {
                return;
            }
            SafetyProjectNode project = safetyReferenceContainerNode.ProjectMgr as SafetyProjectNode;
            if (project == null) {
                return;
            }
            if (project.SafetyReferenceContainerNode == null) {
                return;
            }
            if (project.UserFbLibraryHandler == null) {
                return;
            }
            if (project.UserFbHandler == null) {
                return;
            }
            if (project.Package == null) {
                return;
            }
            if (!(project.Package is SafetyApplicationLanguagePackage)) {
                return;
            }
            // Invalid references go in first, then the unused libraries from the second loop, each
            // in the order its enumeration yields them.
            List<SafetyReferenceNode> removableSafetyRefNodeList = new List<SafetyReferenceNode>();
            foreach (ReferenceNode referenceNode in project.SafetyReferenceContainerNode.EnumReferences()) {
                SafetyReferenceNode safetyReferenceNode = referenceNode as SafetyReferenceNode;
                if ((safetyReferenceNode == null) || (safetyReferenceNode.IsReferenceValid())) {
                    continue;
                }
                removableSafetyRefNodeList.Add(safetyReferenceNode);
            }
            foreach (KeyValuePair<SafetyReferenceNode, UserFbLibrary> pair in project.UserFbLibraryHandler.AllUserFbLibrariesInProject) {
                // Reset for each library. A library that HasUsings reports as used is skipped
                // before its user FBs are checked.
                bool lastInstanceUnused = false;
                if (project.UserFbLibraryHandler.HasUsings(pair.Value)) {
                    continue;
                }
                foreach (LibraryUserFbData libraryUserFbData in pair.Value.UserFbs) {
                    if (project.UserFbHandler.GetFreshListOfUserFbsWithoutLib(libraryUserFbData.Model.UserFbId, pair.Value.Id).Count > 0) {
                        lastInstanceUnused = true;
                        break;
                    }
                }
                if (!lastInstanceUnused) {
                    removableSafetyRefNodeList.Add(pair.Key);
                }
            }
            // Invoke does not rely on QueryStatus having enabled it; an empty list ends here
            // without showing a dialog.
            if (!removableSafetyRefNodeList.Any()) {
                return;
            }
            string title = Resources.Library_RemoveUnusedReferences;
            int numQuestions = 1;
            List<string> questions = new List<string>();
            List<string> texts = new List<string>();
            List<MessageBoxIcon> icons = new List<MessageBoxIcon>();
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            // Example: references A (invalid) and B (unused library) give the text "- A", a line
            // break, then "- B". TrimEnd drops the final line break that AppendLine leaves.
            StringBuilder referencesStrBuilder = new StringBuilder();
            foreach (string refName in removableSafetyRefNodeList.Select(i => i.Caption)) {
                referencesStrBuilder.AppendLine("- " + refName);
            }
            // One reference picks the singular question resource, and two or more pick the plural
            // one.
            if (removableSafetyRefNodeList.Count == 1) {
                questions.Add(Resources.Library_RemoveReference);
            }
            else {
                questions.Add(Resources.Library_RemoveReferences);
            }
            texts.Add(referencesStrBuilder.ToString().TrimEnd());
            icons.Add(MessageBoxIcon.Exclamation);

            // The dialog gets one question, one text and one icon, matching numQuestions, and
            // opens over the project's site with OK as the default button.
            DialogResult dialogResult = MultiMessageDialog.ShowModal(project.Site, title, numQuestions, texts.ToArray(), questions.ToArray(), icons.ToArray(), buttons, defaultButton);
            // Cancel, or a project file for project.Url that CanEditFile refuses, leaves every
            // reference in place.
            if ((dialogResult == DialogResult.OK) && (project.CanEditFile(project.Url))) {
                // The removals run inside the context returned by
                // CreateKeepExpandStateContext(true), which is disposed after the last Remove
                // call.
                using (safetyReferenceContainerNode.CreateKeepExpandStateContext(true)) {
                    for (int i = 0; i < removableSafetyRefNodeList.Count; i++) {
                        removableSafetyRefNodeList[i].Remove(true);
                    }
                }
            }
        }
    }
}
