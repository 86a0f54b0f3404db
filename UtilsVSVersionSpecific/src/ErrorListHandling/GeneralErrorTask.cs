/*
 * Extends an Error List task with a sub-category string and two overridable hooks: navigating to
 * its location and detecting a duplicate report.
 */
using System ;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling
{
    public class GeneralErrorTask : ErrorTask
    {
        private string mSubCat;

        public GeneralErrorTask()
        {

        }        

        /// <summary>
        /// Document, Line and Column stay unset here, left to the caller or a subclass.
        /// </summary>
        public GeneralErrorTask(string text, TaskErrorCategory category, string subCat, IVsHierarchy hierarchyItem )
        {
            Text = text;
            ErrorCategory = category;
            SubCat = subCat;
            HierarchyItem = hierarchyItem;
        }
        

        public string SubCat
        {
            get
            {
                return mSubCat;
            }
            set
            {
                mSubCat = value;
            }
        }


        #region // Overwritable methods

        /// <summary>
        /// Opens the task's location in the primary logical view, the document's default editor
        /// view.
        /// </summary>
        virtual public void NavigateToElement(ErrorListProvider errorListProvider)
        {
            Guid logicalView = VSConstants.LOGVIEWID_Primary;

            errorListProvider.Navigate(this, logicalView);
        }


        /// <summary>
        /// Ordinal match on category, document, line, column and text; SubCat and HierarchyItem are
        /// ignored, so tasks differing only there count as equal.
        /// </summary>
        virtual public bool IsSameAs(ErrorTask other)
        {
            return (other != null
                && this.ErrorCategory == other.ErrorCategory
                && this.Document == other.Document
                && this.Line == other.Line
                && this.Column == other.Column
                && this.Text == other.Text);
        }


        #endregion // Overwritable methods
    
    }
}
