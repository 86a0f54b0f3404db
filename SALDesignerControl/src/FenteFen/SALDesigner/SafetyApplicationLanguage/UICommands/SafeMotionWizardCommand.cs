/*
 * Adds a menu command that runs SafeMotionWizard with the package and the system manager
 * dictionary. It is visible and enabled only when GetSystemManagers returns a non-empty result,
 * and both the status query and the invocation swallow every exception.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Microsoft.VisualStudio.Shell;
using System;
using System.Linq;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    class SafeMotionWizardCommand : TcSelectionDependingOleMenuCommand
    {
        public SafeMotionWizardCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SafeMotionWizardCmdId)
        {
        }

        protected override void QueryStatus()
        {
            bool soemFound = false;
            try
            {
                var sysMans = GetSystemManagers();

                // An exception from GetSystemManagers leaves soemFound false, which hides and
                // disables the command while Supported stays true.
                soemFound = (sysMans != null && sysMans.Any());
            }
            catch (Exception)
            {
            }

            Visible = soemFound;
            Enabled = soemFound;
            Supported = true;
        }

        protected override void Invoke(EventArgs e)
        {
            try
            {
                var sysMans = GetSystemManagers();

                if (sysMans != null && sysMans.Any())
                {
                    var smw = new SafeMotionWizard(package, sysMans);
                    smw.Run();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
