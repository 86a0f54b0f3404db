/*
 * Opens the details of the library behind a selected safety reference. QueryStatus offers the
 * command only when all of these hold: the selection is a SafetyReferenceNode in a
 * SafetyProjectNode, the project has a target-system handler, its stored target system is not
 * TSafetyPLC, and the library handler finds a UserFbLibrary for the node. Invoke repeats the first
 * three checks and passes the reference node itself, not the library, to ShowDetails.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferenceNodeDetailsCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferenceNodeDetailsCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferenceDetailsCmdId) {
        }

        protected override void QueryStatus() {
            // Flags start false, so every early return keeps the command hidden, disabled and
            // unsupported.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;
            SafetyReferenceNode safetyReferenceNode = GetSelection() as SafetyReferenceNode;
            if (safetyReferenceNode != null) {
                SafetyProjectNode project = safetyReferenceNode.ProjectMgr as SafetyProjectNode;
                if (project == null) {
                    return;
                }
                // Must come before the next test, which reads StoredTargetSystemConfig through
                // this handler.
                if (project.TargetSystemHandler == null) {
                    return;
                }
                // Safety PLC doesn't support any versioning
                if (project.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC) {
                    return;
                }
                if (project.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(safetyReferenceNode) == null) {
                    return;
                }
                this.Visible = true;
                this.Enabled = true;
                this.Supported = true;
            }
        }

        protected override void QueryText() {
            this.Text = Resources.Library_Details;
        }

        protected override void Invoke(EventArgs e) {
            SafetyReferenceNode safetyReferenceNode = GetSelection() as SafetyReferenceNode;
            if (safetyReferenceNode != null) {
                SafetyProjectNode project = safetyReferenceNode.ProjectMgr as SafetyProjectNode;
                if (project == null) {
                    return;
                }
                // Unlike QueryStatus, Invoke does not look up the library; ShowDetails is given
                // the node as it is.
                if (project.TargetSystemHandler == null) {
                    return;
                }
                // Safety PLC doesn't support any versioning
                if (project.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC) {
                    return;
                }
                project.UserFbLibraryHandler.ShowDetails(safetyReferenceNode);
            }
        }
    }
}
