/*
 * An Error List entry for a problem with the safety project's target system settings; activating
 * it opens the project's property page given by TargetGuid, which starts as the target system
 * page's GUID.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Shell;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    public class TargetSystemErrorListTask : GeneralErrorTask
    {
        public SafetyProjectNode SafetyProjectNode { get; set; }
        public Guid TargetGuid { get; set; }

        /// <summary>
        /// safetyProjectNode must be non-null, since its Url becomes Document here.
        /// </summary>
        public TargetSystemErrorListTask(string text, TaskErrorCategory category, string subCat, SafetyProjectNode safetyProjectNode)
        {
            this.SafetyProjectNode = safetyProjectNode;
            Text = text;
            ErrorCategory = category;
            SubCat = subCat;
            Document = this.SafetyProjectNode.Url;
            HierarchyItem = this.SafetyProjectNode;
            TargetGuid = typeof (TargetSystemPropertyPage).GUID;
        }

        /// <summary>
        /// Opens whichever property page TargetGuid names at activation time.
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            this.SafetyProjectNode.OpenPropertyPage(TargetGuid);
        }
    }
}
