/*
 * Creates the general tab view model for a LUTS configuration view, rejecting null arguments up
 * front with ArgumentNullException so the tab is never built without its parent or configuration.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    using ODC = TargetSystemHandling.LUTSHandling.ViewModel;
    public static class ProjectLUTSConfigTabViewModelFactory
    {
        public static ODC.ProjectLUTSConfigTabViewModel CreateGeneralProjectLUTSConfigTabViewModel(ODC.ProjectLUTSConfigViewModel parentViewModel, ProjectLUTSConfig projectLUTSConfig)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }
            if (projectLUTSConfig == null)
            {
                throw new ArgumentNullException("projectLUTSConfig");
            }
            // The result is never null.
            return new ODC.ProjectLUTSConfigTabViewModel(parentViewModel, projectLUTSConfig);
        }
    }
}
