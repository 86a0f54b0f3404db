/*
 * Shows the dependencies of the user FB library behind a selected safety reference. QueryStatus
 * makes the command available only when the selection is a SafetyReferenceNode inside a
 * SafetyProjectNode and the project's library handler finds a UserFbLibrary for it. Invoke repeats
 * that lookup and passes the library to the package's installer handler.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferenceNodeDependenciesCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferenceNodeDependenciesCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferenceDependenciesCmdId) {
        }

        protected override void QueryStatus() {
            // All three flags start false, so every early return below leaves the command hidden,
            // disabled and unsupported.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;
            SafetyReferenceNode safetyReferenceNode = GetSelection() as SafetyReferenceNode;
            if (safetyReferenceNode != null) {
                SafetyProjectNode project = safetyReferenceNode.ProjectMgr as SafetyProjectNode;
                if (project == null) {
                    return;
                }
                // A null lookup result means the reference is not tied to a known library, and the
                // command stays hidden.
                if (project.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(safetyReferenceNode) == null) {
                    return;
                }
                this.Visible = true;
                this.Enabled = true;
                this.Supported = true;
            }
        }

        protected override void QueryText() {
            this.Text = Resources.Library_Dependencies;
        }

        protected override void Invoke(EventArgs e) {
            SafetyReferenceNode safetyReferenceNode = GetSelection() as SafetyReferenceNode;
            if (safetyReferenceNode == null) {
                return;
            }
            SafetyProjectNode project = safetyReferenceNode.ProjectMgr as SafetyProjectNode;
            if (project == null) {
                return;
            }
            SafetyApplicationLanguagePackage safetyPackage = project.Package as SafetyApplicationLanguagePackage;
            if (safetyPackage == null) {
                return;
            }
            // QueryStatus does not check the installer handler, so the command can be shown and
            // still do nothing when this is null.
            if (safetyPackage.UserFbLibraryInstallerHandler == null) {
                return;
            }
            UserFbLibrary userFbLibrary = project.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(safetyReferenceNode);
            if (userFbLibrary == null) {
                return;
            }
            safetyPackage.UserFbLibraryInstallerHandler.ShowDependencies(userFbLibrary);
        }
    }
}
