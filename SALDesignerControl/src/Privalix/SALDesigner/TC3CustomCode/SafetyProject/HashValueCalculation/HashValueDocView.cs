using System.IO;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Editor view of a hash value file: the hash value calculator control over the doc data.
    /// </summary>
    public class HashValueDocView : DocViewBase<HashValueDocData>
    {
        internal HashValueDocView(SafetyApplicationLanguagePackage package, DocDataBase docData, out string editorCaption)
            : base(package, docData, out editorCaption)
        {
            // The items are refreshed when the document opens: at once where the shell has
            // registered the doc data with its project already, otherwise when it does.
            if (DocData.SafetyProjectNode != null)
            {
                DocData.RefreshData(true, false);
            }
            else
            {
                DocData.HierarchyChanged += DocData_HierarchyChanged;
            }
        }

        private void DocData_HierarchyChanged(object sender, System.EventArgs e)
        {
            if (DocData != null && DocData.SafetyProjectNode != null)
            {
                DocData.HierarchyChanged -= DocData_HierarchyChanged;
                DocData.RefreshData(true, false);
            }
        }

        /// <summary>
        /// The file name, shown after the document name in the window caption.
        /// </summary>
        protected override string EditorCaption
        {
            get { return DocData.FileName != null ? " [" + Path.GetFileName(DocData.FileName) + "]" : string.Empty; }
        }

        protected override object CreateControl()
        {
            HashValueCalculatorControl control = new HashValueCalculatorControl();
            control.DataContext = DocData;
            return control;
        }

        protected override void CleanUpControl(object control)
        {
            HashValueCalculatorControl hashValueControl = control as HashValueCalculatorControl;
            if (hashValueControl != null)
            {
                hashValueControl.DataContext = null;
            }
            if (DocData != null)
            {
                DocData.HierarchyChanged -= DocData_HierarchyChanged;
            }
        }
    }
}
