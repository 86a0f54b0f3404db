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
        }
    }
}
