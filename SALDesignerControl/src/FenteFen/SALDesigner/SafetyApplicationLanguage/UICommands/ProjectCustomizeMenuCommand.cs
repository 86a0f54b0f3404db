/*
 * Offers a menu command that customizes the selected safety project through its active target
 * system config. It is enabled whenever GetSelectedSafetyProject(true) yields a project. Invoke
 * repeats that lookup and either calls CustomizeSafetyProject or, when the config reports it is
 * not customizable, shows a stop-icon message box instead.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Shell;
using System;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectCustomizeMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public ProjectCustomizeMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.CustomizeProjectCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // go through the extended path: new projects only after load
            var safetyProject = GetSelectedSafetyProject(true);

            // Only the selection decides the state; customizability is checked at invocation, so
            // an enabled item can still end in the not-supported message.
            Enabled = safetyProject != null;
            Visible = true;
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.GeneralStrings_CustomizeProject;
        }

        protected override void Invoke(EventArgs e)
        {
            // The project found in QueryStatus is not kept, so the selection is looked up again; a
            // null result leads to the no-selection message below.
            var safetyProject = GetSelectedSafetyProject(true);

            // occurs when no safetyproject selected.
            // menuitems should be deactivated automatically
            if (safetyProject != null)
            {
                var tsc = safetyProject.TargetSystemHandler.ActiveTargetSystemConfig;
                // IsTargetSystemCustomizable is read from ActiveTargetSystemConfig, the same
                // object that performs the customization.
                if (tsc.IsTargetSystemCustomizable)
                {
                    tsc.CustomizeSafetyProject();
                }
                else
                {
                    MessageBox.Show(Resources.Properties.Resources.Error_CommandNotSupportedByTargetSystem,
                                    Resources.Properties.Resources.GeneralStrings_CustomizeProject,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Stop);
                }
            }
            else
            {
                MessageBox.Show(Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
            }
        }
    }
}
