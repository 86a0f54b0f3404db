using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    /// <summary>
    /// Editor view of a global variable list: the global variables control over the list of the
    /// doc data. Navigating to variables selects them and brings the editor to the front.
    /// </summary>
    public class GlobalVariableListDocView : DocViewBase<GlobalVariableListDocData>
    {
        internal GlobalVariableListDocView(SafetyApplicationLanguagePackage package, DocDataBase docData, out string editorCaption)
            : base(package, docData, out editorCaption)
        {
            SelectedVariables = new List<GlobalVariable>();
        }

        /// <summary>
        /// The variables last navigated to.
        /// </summary>
        public List<GlobalVariable> SelectedVariables { get; private set; }

        protected override string EditorCaption
        {
            get { return DocData.FileName != null ? " [" + Path.GetFileName(DocData.FileName) + "]" : string.Empty; }
        }

        protected override object CreateControl()
        {
            GlobalVariablesControl control = new GlobalVariablesControl();
            control.DataContext = DocData.FileModel;
            return control;
        }

        protected override void CleanUpControl(object control)
        {
            GlobalVariablesControl globalVariablesControl = control as GlobalVariablesControl;
            if (globalVariablesControl != null)
            {
                globalVariablesControl.DataContext = null;
            }
        }

        /// <summary>
        /// Selects the given variables and shows the editor window.
        /// </summary>
        public void NavigateTo(IEnumerable<GlobalVariable> variables)
        {
            SelectedVariables = variables != null ? variables.Where(v => v != null).ToList() : new List<GlobalVariable>();
            IVsWindowFrame frame = GetService(typeof(SVsWindowFrame)) as IVsWindowFrame;
            if (frame != null)
            {
                frame.Show();
            }
        }
    }
}
