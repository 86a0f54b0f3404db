/*
 * Opens the safety library repository from a menu entry that is always visible, enabled and
 * supported, whatever is selected.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferencesContainerNodeRepositoryCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferencesContainerNodeRepositoryCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferencesRepositoryCmdId) {
        }

        protected override void QueryStatus() {
            this.Visible = true;
            this.Enabled = true;
            this.Supported = true;
        }

        protected override void QueryText() {
            this.Text = Resources.Library_SafetyLibraryRepository;
        }

        protected override void Invoke(EventArgs e) {
            // The package field reached through this is checked here rather than in QueryStatus,
            // so a null package gives a shown command whose invocation does nothing.
            if (this.package == null) {
                return;
            }
            package.UserFbLibraryInstallerHandler.ShowRepository();
        }
    }
}
