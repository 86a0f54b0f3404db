/*
 * Supplies the "used by" label for a menu entry on a safety reference.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    internal class SafetyReferenceMenuUsedByCommand : TcSelectionDependingOleMenuCommand {

        public SafetyReferenceMenuUsedByCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafetyReferenceMenuUsedByCmdId) {
        }

        protected override void QueryStatus() {
            // Visibility is not changed here, so the label is refreshed only when the command is
            // already visible.
            if (Visible) {
                Text = Resources.Command_Text_UsedBy;
            }
        }

        protected override void Invoke(EventArgs e) {
        }
    }
}
