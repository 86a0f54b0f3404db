using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public partial class SafetyProjectNode
    {
        /// <summary>
        /// Hands the project's own hierarchy events to OnItemAdded and OnItemDeleted, which raise
        /// ItemAdded and ItemDeleted (the alias device directory reads a device file added to the
        /// project from there). The project advises it when it is made.
        /// </summary>
        private sealed class HierarchyEventsSink : IVsHierarchyEvents
        {
            private readonly SafetyProjectNode mProject;

            public HierarchyEventsSink(SafetyProjectNode project)
            {
                mProject = project;
            }

            public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
            {
                mProject.OnItemAdded(itemidParent, itemidSiblingPrev, itemidAdded);
                return VSConstants.S_OK;
            }

            public int OnItemDeleted(uint itemid)
            {
                mProject.OnItemDeleted(itemid);
                return VSConstants.S_OK;
            }

            public int OnItemsAppended(uint itemidParent) { return VSConstants.S_OK; }
            public int OnPropertyChanged(uint itemid, int propid, uint flags) { return VSConstants.S_OK; }
            public int OnInvalidateItems(uint itemidParent) { return VSConstants.S_OK; }
            public int OnInvalidateIcon(IntPtr hicon) { return VSConstants.S_OK; }
        }
    }
}
