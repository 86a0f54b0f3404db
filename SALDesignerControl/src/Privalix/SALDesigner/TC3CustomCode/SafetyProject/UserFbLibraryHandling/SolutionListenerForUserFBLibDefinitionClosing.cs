/*
 * Listens to solution events and, before a project is closed or unloaded, asks each safety project
 * to remove the user FB files it created temporarily for libraries. It never vetoes the operation:
 * cancel is left unchanged and S_OK is returned.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    internal class SolutionListenerForUserFBLibDefinitionClosing : SolutionListener
    {
        internal SolutionListenerForUserFBLibDefinitionClosing(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public override int OnQueryCloseProject(IVsHierarchy hierarchy, int removing, ref int cancel)
        {
            // Hierarchies that are not safety projects become null here and are ignored.
            CloseUserFbLibDefinitions(hierarchy as ISafetyProjectNode);
            return VSConstants.S_OK;
        }

        public override int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int cancel)
        {
            CloseUserFbLibDefinitions(pRealHierarchy as ISafetyProjectNode);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Null-tolerant, so it can take the result of an "as" cast without further checks.
        /// </summary>
        protected void CloseUserFbLibDefinitions(ISafetyProjectNode safetyProjectNode)
        {
            if (safetyProjectNode != null)
            {
                safetyProjectNode.RemoveTemporarilyCreateadUserFbFilesFromLibraries();
            }
        }
    }
}
