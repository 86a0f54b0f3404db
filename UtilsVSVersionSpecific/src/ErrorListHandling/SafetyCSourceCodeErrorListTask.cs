/*
 * Turns a diagnostic given as strings and numbers into an Error List task, mapping its category
 * text to a TaskErrorCategory and recording file, line and column.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling
{
    public class SafetyCSourceCodeErrorListTask : GeneralErrorTask
    {
        public SafetyCSourceCodeErrorListTask(string id, string text, string category, string subCat, string path,
                                                int line, int col, IVsHierarchy hierarchyItem)
        {
            // Only exact lowercase "warning" or "message" change the default; "Warning", null or
            // any other text yields Error.
            TaskErrorCategory taskCategory = TaskErrorCategory.Error;
            if (category == "warning")
            {
                taskCategory = TaskErrorCategory.Warning;
            }
            else if (category == "message")
            {
                taskCategory = TaskErrorCategory.Message;
            }
                        
            Text = text;
            ErrorCategory = taskCategory;
            SubCat = subCat;
            // Setting the position here lets IsSameAs tell apart equal messages on different
            // lines.
            Document = path;
            Line = line;
            Column = col;
            HierarchyItem = hierarchyItem;   
        }
    }     
}
