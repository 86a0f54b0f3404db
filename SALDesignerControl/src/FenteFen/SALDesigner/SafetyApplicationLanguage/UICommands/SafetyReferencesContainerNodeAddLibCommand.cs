/*
 * Adds installed libraries to a safety project as references from the References container node.
 * QueryStatus enables the command whenever the selection is a SafetyReferenceContainerNode owned
 * by a SafetyProjectNode. Invoke repeats those two checks and then calls the project's library
 * handler.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferencesContainerNodeAddLibCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferencesContainerNodeAddLibCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferencesAddLibCmdId) {
        }

        protected override void QueryStatus() {
            // Flags start false, so a wrong selection or a node outside a safety project leaves
            // the command hidden.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;
            SafetyReferenceContainerNode safetyReferenceContainerNode = GetSelection() as SafetyReferenceContainerNode;
            if (safetyReferenceContainerNode != null) {
                SafetyProjectNode project = safetyReferenceContainerNode.ProjectMgr as SafetyProjectNode;
                if (project == null) {
                    return;
                }
                this.Visible = true;
                this.Enabled = true;
                this.Supported = true;
            }
        }

        protected override void QueryText() {
            this.Text = Resources.Library_AddLibrary;
        }

        protected override void Invoke(EventArgs e) {
            SafetyReferenceContainerNode safetyReferenceContainerNode = GetSelection() as SafetyReferenceContainerNode;
            if (safetyReferenceContainerNode != null) {
                SafetyProjectNode project = safetyReferenceContainerNode.ProjectMgr as SafetyProjectNode;
                if (project == null) {
                    return;
                }
                // Only the project is taken from the selection; the call has no arguments, so the
                // container node itself is not passed on.
                project.UserFbLibraryHandler.AddInstalledLibrariesToProjectAsReference();
            }
        }
    }
}
