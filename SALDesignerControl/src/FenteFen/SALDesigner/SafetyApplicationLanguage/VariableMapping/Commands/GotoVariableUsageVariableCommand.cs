/*
 * Implements a command that navigates from a variable usage or a global variable reference to
 * where that variable is shown. The parameter's type picks the path. A live VariableUsage with a
 * live variable goes to the variable mapping tool window. A GlobalVariableReference is resolved
 * through its SafetyApplication's resolver to a GlobalVariable, whose list document is opened in
 * the primary view and asked to navigate to it. The package is reached through the safety project
 * node given to the constructor.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    internal class GotoVariableUsageVariableCommand : ICommand
    {
        #region Properties

        public SafetyProjectNode SafetyProjectNode
        {
            get; private set;
        }

        public SafetyApplicationLanguagePackage Package
        { 
            get 
            {
                SafetyApplicationLanguagePackage res = null; 
                if (SafetyProjectNode != null)
                { res = SafetyProjectNode.Package as SafetyApplicationLanguagePackage; }
                return res;
            }
        }
        #endregion

        #region Constructors

        public GotoVariableUsageVariableCommand(SafetyProjectNode safetyProjectNode)
        {
            this.SafetyProjectNode = safetyProjectNode;
        }

        #endregion

        #region ICommand members

        /// <summary>
        /// Forwards to WPF's CommandManager.RequerySuggested, so bound controls re-query CanExecute
        /// whenever the command manager suggests it; this class raises no event of its own.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add    { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return CanGotoVariable(parameter);
        }

        public virtual void Execute(object parameter)
        {
            GotoVariable(parameter);
        }
        #endregion

        /// <summary>
        /// A null parameter, or one of neither type, yields false.
        /// </summary>
        private bool CanGotoVariable(object param)
        {
            VariableUsage variableUsage = param as VariableUsage;
            GlobalVariableReference reference = param as GlobalVariableReference;

            return
                (variableUsage != null && CanGotoVariable(variableUsage)) ||
                (reference != null && CanGotoVariable(reference));
        }

        private bool CanGotoVariable(VariableUsage variableUsage)
        {
            return variableUsage != null &&
                variableUsage.Store != null && !variableUsage.IsDeleted && !variableUsage.IsDeleting &&
                variableUsage.Variable != null && !variableUsage.Variable.IsDeleted && !variableUsage.Variable.IsDeleting &&
                Package != null;
        }

        private bool CanGotoVariable(GlobalVariableReference reference)
        {
            GlobalVariable gv = GetGlobalVariable(reference);
            return CanGotoVariable(gv);
        }

        private bool CanGotoVariable(GlobalVariable globalVariable)
        {
            return globalVariable != null;
        }

        /// <summary>
        /// Tries the usage path first; a parameter that is not a navigable usage falls through to
        /// the reference path, and any other parameter does nothing.
        /// </summary>
        private void GotoVariable(object param)
        {
            VariableUsage variableUsage = param as VariableUsage;
            if (CanGotoVariable(variableUsage))
            {
                GotoVariable(variableUsage);
                return;
            }
            GlobalVariableReference reference = param as GlobalVariableReference;
            if (reference != null)
            {
                GlobalVariable gvar = GetGlobalVariable(reference);
                if (CanGotoVariable(gvar))
                {
                    GotoVariable(gvar);
                }
                return;
            }
        }

        private void GotoVariable(VariableUsage variableUsage)
        {
            // A result that is not a VariableMappingToolWindow ends navigation without showing
            // anything.
            VariableMappingToolWindow window = Package.GetToolWindow(typeof(VariableMappingToolWindow), true) as VariableMappingToolWindow;
            if (window != null)
            {
                VariableUsage[] usageParam = new VariableUsage[] { variableUsage };
                var elements = window.VariableMappingControl.GetNavigationModelElements(usageParam);
                // The window is shown only when the mapping control finds at least one element for
                // the usage, so an unmapped usage leaves the UI unchanged.
                if ((elements != null) && elements.Any())
                {
                    window.Show();
                    window.NavigateTo(elements);
                }
            }
        }

        private void GotoVariable(GlobalVariable globalVariable)
        {
            if (globalVariable == null)
            { return; }
            // The file node is looked up from the variable's global variable list; a missing node,
            // or one that is not a SafetyFileNode, ends navigation silently.
            var fileNode = SafetyProjectNode.GlobalVariablesDirectory.GetFileNode(globalVariable.GlobalVariableList) as SafetyFileNode;
            if (fileNode == null)
            { return; }
            var docManager = fileNode.GetDocumentManager();
            if (docManager == null)
            { return; }
            IntPtr unk = IntPtr.Zero;
            try
            {
                bool modified;
                bool isOpen;
                bool isOpenedByCurrentUser;
                uint vsCookie;
                IVsPersistDocData vsPersistDocData;
                // Only the document data is used from this call; when present it is passed to Open
                // as an IUnknown, so the already loaded document's data is handed over.
                docManager.GetDocInfo(out modified, out isOpen, out isOpenedByCurrentUser, out vsCookie, out vsPersistDocData);

                if (vsPersistDocData != null)
                {
                    // GetIUnknownForObject adds a COM reference, which the finally block releases
                    // after Open, whether or not navigation succeeds.
                    unk = Marshal.GetIUnknownForObject(vsPersistDocData);
                }
                Guid logicalView = VSConstants.LOGVIEWID_Primary;
                IVsWindowFrame frame;
                var action = Microsoft.VisualStudio.Project.WindowFrameShowAction.Show;
                docManager.Open(ref logicalView, unk, out frame, action);

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.GlobalVariableListDocView glVarListView = null;
                object docView;
                // The view is read from the window frame; if it is not a
                // GlobalVariableListDocView, the document still opens but no navigation to the
                // variable happens.
                if (frame != null && ErrorHandler.Succeeded(frame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView)))
                {
                    glVarListView = docView as Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.GlobalVariableListDocView;
                }

                if (glVarListView != null)
                {
                    glVarListView.NavigateTo(new GlobalVariable[] { globalVariable });
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (unk != IntPtr.Zero)
                { Marshal.Release(unk); }
            }
        }

            private GlobalVariable GetGlobalVariable(GlobalVariableReference reference)
        {
            if (reference == null ||
                reference.Store == null ||
                reference.IsDeleted ||
                reference.IsDeleting)
            { return null; }
            // Returns null for an absent or deleted reference or when no application or resolver
            // is found; otherwise it returns the resolver's result, which may itself be null and
            // then disables the command.
            var app = reference.GetSelfOrNextAncestorOfType<SafetyApplication>();
            if (app == null ||
                app.GlobalVariableReferenceResolver == null)
            { return null; }
            return app.GlobalVariableReferenceResolver.Resolve<GlobalVariable>(reference);
        }
    }
}
