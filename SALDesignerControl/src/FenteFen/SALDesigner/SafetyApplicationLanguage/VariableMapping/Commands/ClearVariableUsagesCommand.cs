using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using System.Windows.Forms;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    /// <summary>
    /// Command used to clear any Variables Usages referencing Global Variables
    /// </summary>
    internal class ClearVariableUsagesCommand : ICommand
    {   // ----  ----  ----  ----  ----  Properties  ----  ----  ----  ----  ---- //
        /// <summary>
        /// Gets the safety project node used for updates.
        /// </summary>
        /// <value>The safety project node.</value>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Gets the Safety Application Language Package
        /// </summary>
        public SafetyApplicationLanguagePackage Package
        {
            // Null when there is no project node or its package is of another type.
            get
            {
                SafetyApplicationLanguagePackage package = null;
                if (SafetyProjectNode != null)
                {
                    package = SafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                }
                return package;
            }
        }

        // ----  ----  ----  ----  ----  Constructor/Destructor  ----  ----  ----  ----  ---- //
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearVariableUsagesCommand"/> class.
        /// </summary>
        /// <param name="safetyProjectNode">The safety project node.</param>
        public ClearVariableUsagesCommand(SafetyProjectNode safetyProjectNode)
        {
            this.SafetyProjectNode = safetyProjectNode;
        }

        // ----  ----  ----  ----  ----  Implement ICommand  ----  ----  ----  ----  ---- //
        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Forwards to the WPF command manager, so the availability of the command is queried
            // again whenever WPF suggests a requery.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        public virtual bool CanExecute(object parameter)
        {
            return CanClearUsages(parameter);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public virtual void Execute(object parameter)
        {
            ClearUsages(parameter);
        }

        /// <summary>
        /// Determines whether the specified parameter can clear usages.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if the specified parameter can clear usages; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearUsages(object param)
        {
            IEnumerable paramEnum = param as IEnumerable;
            return CanClearUsages(paramEnum);
        }

        /// <summary>
        /// Determines whether this instance can clear usages specified by the parameter enumeration.
        /// </summary>
        /// <param name="paramEnum">The parameter enumeration.</param>
        /// <returns>
        ///   <c>true</c> if this instance can clear usages specified by the parameter enumeration; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearUsages(IEnumerable paramEnum)
        {
            if (paramEnum == null) return false;

            // Clearing is blocked while the online view is active, since that view shows
            // controller data rather than editable project content.
            if (SafetyProjectNode == null ||
                SafetyProjectNode.TargetSystemHandler == null ||
                SafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated) return false;

            if (SafetyProjectNode == null ||
                SafetyProjectNode.Site == null) return false;

            List<IVariableUsage> varUsages = null;
            List<GlobalVariableReference> globalVarReferences = null;
            return SplitParamEnum(paramEnum, out varUsages, out globalVarReferences) && CanClearUsages(varUsages, globalVarReferences);
        }

        /// <summary>
        /// Sorts the selection into plain usages and global variable references. Returns false when
        /// any item is null or of another type, so a mixed or foreign selection disables the whole
        /// command, while the lists still hold the items that matched.
        /// </summary>
        private bool SplitParamEnum(IEnumerable paramEnum, out List<IVariableUsage> varUsages, out List<GlobalVariableReference> globalVarReferences)
        {
            varUsages = new List<IVariableUsage>();
            globalVarReferences = new List<GlobalVariableReference>();
            if (paramEnum == null) return false;
            bool success = true;
            foreach (var param in paramEnum)
            {
                if (param != null)
                {
                    if (param is IVariableUsage) varUsages.Add(param as IVariableUsage);
                    else if (param is GlobalVariableReference)
                    {
                        globalVarReferences.Add(param as GlobalVariableReference);
                    }
                    else success = false;
                }
                else success = false;
            }
            return success;
        }

        /// <summary>
        /// Determines whether this instance can clear usages specified by the selected
        /// variable usages in the parameters enumeration and checks for global/non-global
        /// variables.
        /// </summary>
        /// <param name="varUsages">The variable usages.</param>
        /// <param name="globalVariableReferences">The global variable references.</param>
        /// <returns>
        ///   <c>true</c> if this instance can clear usages specified by the parameter enumeration; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearUsages(List<IVariableUsage> varUsages, List<GlobalVariableReference> globalVariableReferences)
        {
            int varUsagesCount = varUsages != null ? varUsages.Count : 0;
            int globVarUsesCount = globalVariableReferences != null ? globalVariableReferences.Count : 0;

            // An empty selection cannot be cleared; each non-empty group must pass its own check,
            // so one blocked item blocks the whole command.
            if (varUsagesCount + globVarUsesCount == 0) return false;
            if (varUsagesCount > 0 && !CanClearUsages(varUsages)) return false;
            if (globVarUsesCount > 0 && !CanClearUsages(globalVariableReferences)) return false;
            return true;
        }

        /// <summary>
        /// Determines whether this instance can clear usages specified by the selected
        /// variable usages in the parameters enumeration. 
        /// </summary>
        /// <param name="varUsages">The variable usages.</param>
        /// <returns>
        ///   <c>true</c> if this instance can clear usages specified by the parameter enumeration; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearUsages(List<IVariableUsage> varUsages)
        {
            // A single usage belonging to a user function block library makes the whole selection
            // non-clearable.
            bool hasUsages = varUsages.Count > 0;
            foreach (IVariableUsage varUsage in varUsages)
            {
                VariableUsage actContextVariableUsage = varUsage as VariableUsage;
                if (actContextVariableUsage != null)
                {
                    SafetyApplication safetyApplication = actContextVariableUsage.SafetyApplication;
                    if (safetyApplication != null &&
                        safetyApplication.IsFromUserFbLibrary)
                    {
                        hasUsages = false;
                        break;
                    }
                }
            }
            return hasUsages;
        }

        /// <summary>
        /// Determines whether this instance can clear usages specified by the selected
        /// variable usages in the parameters enumeration. 
        /// </summary>
        /// <param name="globalVariableReferences">The global variable references.</param>
        /// <returns>
        ///   <c>true</c> if this instance can clear usages specified by the parameter enumeration; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearUsages(List<GlobalVariableReference> globalVariableReferences)
        {
            if (globalVariableReferences == null || globalVariableReferences.Count == 0) return false;
            bool success = true;
            foreach (GlobalVariableReference gvr in globalVariableReferences)
            {
                // The check is evaluated per item and combined with the previous result, so any
                // single deleted, deleting or library-owned reference, or a store busy with
                // serialization or undo/redo, disables the command.
                SafetyApplication sa = gvr.GetSelfOrNextAncestorOfType<SafetyApplication>();
                success = success &&
                     (gvr != null) &&
                     (gvr.Store != null) &&
                     (!gvr.IsDeleted) &&
                     (!gvr.IsDeleting) &&

                     (sa != null) &&
                     (sa.Store != null) &&
                     (!sa.Store.InSerializationTransaction) &&
                     (!sa.Store.InUndoRedoOrRollback) &&
                     (!((SafetyApplicationBase)sa).IsInOnlineDataView) &&
                     (!sa.IsFromUserFbLibrary) &&

                     (sa.GlobalVariableReferenceResolver != null);
            }
            return success;
        }

        /// <summary>
        /// Clears the variable usage referencing a global variable.
        /// This is normally used to clear unresolved references, that stem from a previously deleted GVL.
        /// </summary>
        /// <param name="param">Selected variables in parameter sheet referencing a global variable.</param>
        private void ClearUsages(object param)
        {
            IEnumerable paramEnum = param as IEnumerable;
            List<IVariableUsage> varUsages = null;
            List<GlobalVariableReference> globalVarReferences = null;
            if (SplitParamEnum(paramEnum, out varUsages, out globalVarReferences) &&
                CanClearUsages(varUsages, globalVarReferences))
            {
                var serviceProvider = SafetyProjectNode.Site;
                // Files are opened before the linked undo unit starts, so every document touched
                // by the removals is already loaded and can take part in the same linked
                // transaction; if any file fails to open, nothing is removed.
                if (!EnsureFilesOpen(varUsages, globalVarReferences))
                {
                    bool editorIsFocused = true;
                    string messageBoxText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                    const string caption = null;
                    ScrollableMessageDialog.ShowModal(serviceProvider, messageBoxText, caption, editorIsFocused, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                string transactionName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Clear;
                IVsLinkedUndoTransactionManager linkedUndoManager = serviceProvider.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (linkedUndoManager != null)
                {
                    // All removals below join one strict linked undo unit, so a single undo in the
                    // IDE reverts every affected document together; if the manager is unavailable
                    // the removals still run, each undoable on its own.
                    linkedUndoManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, transactionName);
                }
                try
                {
                    // Global variable references are cleared before plain variable usages; both
                    // lists are walked in reverse over a copied list, so removing items does not
                    // disturb the enumeration of the selection.
                    ClearUsages(globalVarReferences);
                    ClearUsages(varUsages);
                    if (linkedUndoManager != null)
                    {
                        linkedUndoManager.CloseLinkedUndo();
                    }
                }
                catch
                {
                    if (linkedUndoManager != null)
                    {
                        linkedUndoManager.AbortLinkedUndo();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the variable usages.
        /// </summary>
        /// <param name="varUsages">The var usages.</param>
        private void ClearUsages(IEnumerable<IVariableUsage> varUsages)
        {
            if (varUsages == null) return;
            // Reversed and copied to a list, so removing a usage cannot invalidate the enumeration
            // of the caller's list.
            foreach (var actContextVariableUsage in varUsages.Reverse<IVariableUsage>().ToList())
            {
                if (actContextVariableUsage.VariableUsages != null)
                {
                    // Usages that are no longer attached to a variable are skipped instead of
                    // failing.
                    VarUsagesHelper.Remove(actContextVariableUsage.VariableUsages, actContextVariableUsage, SafetyProjectNode);
                }
            }
        }

        /// <summary>
        /// Clears the variable usages referencing global variables.
        /// This is normally used to clear unresolved references, that stem from a previously deleted GVL.
        /// </summary>
        /// <param name="globalVariableReferences">Global variable references.</param>
        private void ClearUsages(IEnumerable<GlobalVariableReference> globalVariableReferences)
        {
            if (globalVariableReferences == null) return;
            foreach (var currentVarUsage in globalVariableReferences.Reverse<GlobalVariableReference>().ToList())
            {   //NOTE: Only FbPorts and GroupPorts supported, can't synchronize IConstants.
                GlobalVariable globalVarResolved = currentVarUsage.GetSelfOrNextAncestorOfType<SafetyApplication>()
                    .GlobalVariableReferenceResolver.Open<GlobalVariable>(currentVarUsage);

                if (globalVarResolved != null)
                {
                    if (currentVarUsage is GroupPortGlobalVariableReference)
                    {
                        TwinSAFEGroupAliasPort targetGroup = ((GroupPortGlobalVariableReference)currentVarUsage).TwinSAFEGroupAliasPort;
                        VarUsagesHelper.Remove(globalVarResolved, targetGroup, SafetyProjectNode);
                    }
                    else if (currentVarUsage is FbPortGlobalVariableReference)
                    {
                        FunctionBlockPort targetFb = ((FbPortGlobalVariableReference)currentVarUsage).FunctionBlockPort;
                        VarUsagesHelper.Remove(globalVarResolved, targetFb, SafetyProjectNode);
                    }
                }
                // The resolved removal above may already have deleted this reference as a side
                // effect, so it is deleted here only if it still exists; an unresolved reference,
                // whose global variable list is gone, is always removed by this step.
                if (!currentVarUsage.IsDeleted && !currentVarUsage.IsDeleting)
                {
                    string transactionName = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TransactionName_ChangedVariable,
                        globalVarResolved != null ? globalVarResolved.Name : currentVarUsage.LastKnownPath);
                    using (Transaction t = currentVarUsage.Store.TransactionManager.BeginTransaction(transactionName))
                    {
                        currentVarUsage.Delete();
                        t.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Ensures files hosting global variables are loaded into the editor, either by being opened in the editor
        /// or by creating a hidden GVL DocData.
        /// </summary>
        /// <param name="varUsages">Variable usages.</param>
        /// <param name="globalVariableReferences">Global variable references.</param>
        /// <returns>
        /// True if all files have been successfully loaded.
        /// </returns>
        private bool EnsureFilesOpen(List<IVariableUsage> varUsages, List<GlobalVariableReference> globalVariableReferences)
        {
            IFbPortUsageResolver fbPortUsageResolver = new FbPortUsageResolver(SafetyProjectNode);
            IGroupPortUsageResolver groupPortUsageResolver = new GroupPortUsageResolver(SafetyProjectNode);
            IGlobalVariableReferenceResolver globalVariableReferenceResolver = new GlobalVariableReferenceResolver(SafetyProjectNode);

            // A set, so a container shared by several selected items is opened only once.
            HashSet<IVariableContainer> variableContainersToEnsure = new HashSet<IVariableContainer>();

            foreach (var actVariableUsage in varUsages)
            {
                // Collects the container holding the variable, so its file can be loaded before
                // the usage is removed.
                if (actVariableUsage != null && actVariableUsage.VariableUsages != null && actVariableUsage.VariableUsages.Variable != null && actVariableUsage.VariableUsages.Variable.VariableContainer != null)
                {
                    variableContainersToEnsure.Add(actVariableUsage.VariableUsages.Variable.VariableContainer);
                }

                // The safety application owning the port is also collected, since removing the
                // mapping changes that document too.
                if (actVariableUsage is IFbPortUsage)
                {
                    FunctionBlockPort fb = fbPortUsageResolver.Resolve(actVariableUsage as IFbPortUsage);
                    if (fb != null && fb.SafetyApplication != null)
                    {
                        variableContainersToEnsure.Add(fb.SafetyApplication);
                    }
                }
                else if (actVariableUsage is IGroupPortUsage)
                {
                    TwinSAFEGroupAliasPort group = groupPortUsageResolver.Resolve(actVariableUsage as IGroupPortUsage);
                    if (group != null && group.SafetyApplication != null)
                    {
                        variableContainersToEnsure.Add(group.SafetyApplication);
                    }
                }
            }
            foreach (var gvr in globalVariableReferences)
            {
                // Unresolved references yield no container here; there is no file to open for
                // them, and they are still deleted later.
                IVariable globVar = globalVariableReferenceResolver.Resolve<IVariable>(gvr);
                if (globVar != null && globVar.VariableContainer != null)
                {
                    variableContainersToEnsure.Add(globVar.VariableContainer);
                }
            }

            bool success = true;
            foreach (IVariableContainer container in variableContainersToEnsure)
            {
                if (container is SafetyApplication)
                {
                    // A null result marks failure, but the loop continues so that every remaining
                    // file is still opened.
                    SafetyApplication sa = SafetyApplicationHelper.Open(container as SafetyApplication, SafetyProjectNode, true);
                    if (sa == null)
                    {
                        success = false;
                    }
                }
                else if (container is GlobalVariableList)
                {
                    // A global variable list with no file node in the project is skipped and does
                    // not count as a failure.
                    SafetyFileNode node = SafetyProjectNode.GlobalVariablesDirectory.GetFileNode(container as GlobalVariableList) as SafetyFileNode;
                    if (node != null)
                    {
                        // May load the list as hidden document data instead of showing it in an
                        // editor window.
                        GlobalVariableListDocData doc = GlobalVariableListDocData.Open(node, true, false);
                        if (doc == null)
                        {
                            success = false;
                        }
                    }
                }
            }
            return success;
        }
    }
}
