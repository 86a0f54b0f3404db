/*
 * Reacts to solution events by running three setup calls, in a fixed order, on each opened project
 * that implements ISafetyProjectNode; any other project is left alone, and S_OK is returned in
 * every case.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell.Interop;

    internal class SolutionListenerForInitialProcessImageUpdate : SolutionListener
    {
        public SolutionListenerForInitialProcessImageUpdate(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        /// <summary>
        /// Occurs when a project at the given hierarchy loads.
        /// </summary>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="added">The added.</param>
        /// <returns>A return code.</returns>
        public override int OnAfterOpenProject(IVsHierarchy hierarchy, int added)
        {
            // The as cast gives null for any hierarchy that does not implement ISafetyProjectNode,
            // so other projects pass through untouched.
            var hierarchySafetyProject = hierarchy as ISafetyProjectNode;
            if (hierarchySafetyProject != null)
            {
                hierarchySafetyProject.InitialProcessImageUpdate();
                hierarchySafetyProject.TryToGetOnlineProjectCrcAfterOpenProject();
                hierarchySafetyProject.InitializeCustomToolboxItems();
            }

            return VSConstants.S_OK;
        }
    }
}
