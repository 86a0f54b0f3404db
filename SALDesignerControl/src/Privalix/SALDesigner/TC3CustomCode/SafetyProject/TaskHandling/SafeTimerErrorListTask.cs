/*
 * Error-list entry for safe timer problems, attached to the whole safety project rather than to
 * one file, with the project file as its document; it does not override NavigateToElement, so
 * activation uses the base class behavior.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    /// <summary>
    /// Class: SafeTimerErrorListTask
    /// </summary>
    internal class SafeTimerErrorListTask : GeneralErrorTask
    {
        #region Properties public

        /// <summary>
        /// Property SafetyProjectNode
        /// </summary>
        public SafetyProjectNode SafetyProjectNode { get; set; }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Constructor: SafeTimerErrorListTask
        /// </summary>
        public SafeTimerErrorListTask(string text, TaskErrorCategory category, string subCat, SafetyProjectNode safetyProjectNode)
        {
            // safetyProjectNode must not be null, since its Url is read below.
            this.SafetyProjectNode = safetyProjectNode;

            this.Text = text;
            this.ErrorCategory = category;
            this.SubCat = subCat;
            this.Document = this.SafetyProjectNode.Url;
            this.HierarchyItem = this.SafetyProjectNode;
        }

        #endregion //Constructors
    }
}
