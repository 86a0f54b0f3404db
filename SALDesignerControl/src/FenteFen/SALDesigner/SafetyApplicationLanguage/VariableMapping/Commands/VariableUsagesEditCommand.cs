/*
 * Implements a WPF command that edits where a variable is used: which function block ports, group
 * alias ports and alias device IOs it is mapped to. CanExecute checks the store, the safety
 * application and the online view state before allowing the edit. Execute opens the mapping dialog
 * and compares its selection with the current usages to decide whether anything changed. It then
 * opens every affected safety application and, inside one linked undo and one store transaction
 * per application, removes all old usages and adds all selected ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;

using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    #region Class VariableUsagesEditCommand

    internal class VariableUsagesEditCommand : ICommand
    {
        #region Properties

        /// <summary>
        /// Optional context for the dialog; when it is null, a local variable can still be edited
        /// through the alternative clause in the VariableUsages check.
        /// </summary>
        public SafetyFolderNode GroupFolderNode { get; private set; }
        /// <summary>
        /// Required by every path: CanExecute fails without it, and its Site supplies the dialog
        /// owner, the undo manager and the resolvers.
        /// </summary>
        public SafetyProjectNode ProjectNode { get; private set; }

        #endregion // Properties


        #region Constructors

        public VariableUsagesEditCommand(SafetyProjectNode projectNode, SafetyFolderNode groupFolderNode)
        {
            ProjectNode = projectNode;
            GroupFolderNode = groupFolderNode;
        }

        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own schedule; the command never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        //---------------------------------------------------------------------
        public virtual bool CanExecute(object parameter)
        {
            // Same check that Execute repeats before it shows the dialog.
            return CanAssignVariable(parameter);
        }

        //---------------------------------------------------------------------
        public virtual void Execute(object parameter)
        {
            AssignVariable(parameter);
        }

        #endregion // ICommand Members

        #region Methods

        #region CanAssignVariable

        /// <summary>
        /// A parameter that is not an IVariableUsages casts to null, so CanExecute returns false
        /// for it.
        /// </summary>
        private bool CanAssignVariable(object param)
        {
            IVariableUsages varUsages = param as IVariableUsages;
            return ProjectNode != null
                && ProjectNode.Site != null
                && CanAssignVariable(varUsages);
        }

        //---------------------------------------------------------------------
        private bool CanAssignVariable(IVariableUsages varUsages)
        {
            // Dispatches on the concrete type; any other IVariableUsages implementation is never
            // editable.
            if (varUsages == null)
            { return false; }

            if (varUsages is VariableUsages)
            { return CanAssignVariable(varUsages as VariableUsages); }

            if (varUsages is GlobalVariableUsages)
            { return CanAssignVariable(varUsages as GlobalVariableUsages); }

            return false;
        }

        //---------------------------------------------------------------------
        private bool CanAssignVariable(VariableUsages varUsages)
        {
            // Local usages are blocked during undo/redo, rollback, serialization transactions, the
            // online data view and user FB library applications. The last clause needs either a
            // group folder with a project manager and site, or an application whose
            // IsFileExtensionSalCallback returns false together with a project node.
            return varUsages != null
                && varUsages.Store != null
                && !varUsages.Store.InUndoRedoOrRollback
                && !varUsages.Store.InSerializationTransaction
                && varUsages.Variable != null
                && varUsages.Variable.SafetyApplication != null
                && !varUsages.Variable.SafetyApplication.IsInOnlineDataView
                && !varUsages.Variable.SafetyApplication.IsFromUserFbLibrary
                && ((GroupFolderNode != null
                        && GroupFolderNode.ProjectMgr != null
                        && GroupFolderNode.ProjectMgr.Site != null)
                    || (!varUsages.Variable.SafetyApplication.IsFileExtensionSalCallback()
                        && ProjectNode != null)
                    );
        }

        //---------------------------------------------------------------------
        private bool CanAssignVariable(GlobalVariableUsages varUsages)
        {
            // Global usages only require a target system handler whose online view is not active.
            return varUsages != null
                && ProjectNode != null
                && ProjectNode.TargetSystemHandler != null
                && !ProjectNode.TargetSystemHandler.IsOnlineViewActivated;
        }

        #endregion // CanAssignVariable

        #region AssignVariable

        //---------------------------------------------------------------------
        private void AssignVariable(object param)
        {
            // Any parameter that is not an IVariableUsages is ignored silently.
            if (param == null)
            { return; }

            if (param is IVariableUsages)
            { AssignVariable(param as IVariableUsages); return; }
        }

        //---------------------------------------------------------------------
        private void AssignVariable(IVariableUsages varUsages)
        {
            // The check is repeated because Execute can be called without a preceding CanExecute.
            if (CanAssignVariable(varUsages))
            {
                MappingDialog.MappingDialog dialog = new MappingDialog.MappingDialog(GetMappingDialogSettings(varUsages));
                // GetValueOrDefault turns a null dialog result into false, so only an explicit
                // confirmation continues.
                bool? result = DialogHelper.ShowModal(ProjectNode.Site as System.IServiceProvider, dialog);
                if (result.GetValueOrDefault())
                {
                    // The dialog's SelectedItems mixes kinds, and each kind is filtered by type:
                    // FB port specifiers here, application and group port type tuples at the group
                    // step, and alias device IOs further down.
                    List<IFbPortSpecifier> dialogSpecs = dialog.SelectedItems.OfType<IFbPortSpecifier>().ToList();
                    // Existing usages are taken in reverse order, and the removal loop later walks
                    // them in that order.
                    List<IFbPortSpecifier> oldSpecs = varUsages.Usages.OfType<IFbPortUsage>().Cast<IFbPortSpecifier>().Reverse().ToList();
                    List<IFbPortSpecifier> fbPortSpecsToRemove = oldSpecs.Except(dialogSpecs, UsageTargetSpecifierHelper.FbPortSpecifierSpecifiesSameTargetComparer).ToList();
                    List<IFbPortSpecifier> fbPortSpecsToAdd = dialogSpecs.Except(oldSpecs, UsageTargetSpecifierHelper.FbPortSpecifierSpecifiesSameTargetComparer).ToList();
                    // Keeps an entry selected both before and after only when its port resolves
                    // but has no link back to this usage. For example, old {A} and new {A}: if A's
                    // link back exists, this list is empty; if it is missing, A is counted so that
                    // the rewrite still runs.
                    List<IFbPortSpecifier> fbPortSpecsUnchanged = oldSpecs.Intersect(dialogSpecs, UsageTargetSpecifierHelper.FbPortSpecifierSpecifiesSameTargetComparer).ToList()
                        .Select(p => new Tuple<IFbPortSpecifier, FunctionBlockPort>(p, VarUsagesHelper.Resolve(p, ProjectNode)))
                        .Where(t => t.Item2 != null)
                        .Where(t => !VarUsagesHelper.LinkBackExists(t.Item2, t.Item1, ProjectNode))
                        .Select(t => t.Item1).ToList();

                    // Materialized once, because the iterator can open applications; the same port
                    // objects are then used for the diff, the resolve step and the add loop.
                    List<IGroupPortSpecifier> newGroupPortSelection = GetNewGroupPortSelection(varUsages, dialog.SelectedItems).ToList();
                    
                    List<IGroupPortSpecifier> oldGroupSpecs = varUsages.Usages.OfType<IGroupPortUsage>().Cast<IGroupPortSpecifier>().Reverse().ToList();
                    List<IGroupPortSpecifier> groupPortSpecsToRemove = oldGroupSpecs.Except(newGroupPortSelection, UsageTargetSpecifierHelper.GroupPortSpecifierSpecifiesSameTargetComparer).ToList();
                    List<IGroupPortSpecifier> groupPortSpecsToAdd = newGroupPortSelection.Except(oldGroupSpecs, UsageTargetSpecifierHelper.GroupPortSpecifierSpecifiesSameTargetComparer).ToList();
                    List<IGroupPortSpecifier> groupPortSpecsUnchanged = oldGroupSpecs.Intersect(newGroupPortSelection, UsageTargetSpecifierHelper.GroupPortSpecifierSpecifiesSameTargetComparer).ToList()
                        .Select(p => new Tuple<IGroupPortSpecifier, TwinSAFEGroupAliasPort>(p, VarUsagesHelper.Resolve(p, ProjectNode)))
                        .Where(t => t.Item2 != null)
                        .Where(t => !VarUsagesHelper.LinkBackExists(t.Item2, t.Item1, ProjectNode))
                        .Select(t => t.Item1).ToList();

                    // Wrapping each selected IO as a specifier lets the same-target comparer match
                    // it against existing alias device IO usages.
                    List<IAliasDeviceIoSpecifier> newSelectedAliasDeviceIOs = dialog.SelectedItems
                        .OfType<IAliasDeviceIO>()
                        .Select(io=> new AliasDeviceIOSpecifierWrapper(io))
                        .Cast<IAliasDeviceIoSpecifier>()
                        .ToList();
                    List<IAliasDeviceIoSpecifier> oldAliasDeviceIOs = varUsages.Usages.OfType<IAliasDeviceIoUsage>().Cast<IAliasDeviceIoSpecifier>().Reverse().ToList();
                    List<IAliasDeviceIoSpecifier> aliasDeviceIoSpecsToRemove = oldAliasDeviceIOs.Except(newSelectedAliasDeviceIOs, UsageTargetSpecifierHelper.AliasDeviceIoSpecifierSpecifiesSameTargetComparer).ToList();
                    // Alias device IOs have no unchanged list, so an unchanged IO selection alone
                    // never triggers the rewrite.
                    List<IAliasDeviceIoSpecifier> aliasDeviceIoSpecsToAdd = newSelectedAliasDeviceIOs.Except(oldAliasDeviceIOs, UsageTargetSpecifierHelper.AliasDeviceIoSpecifierSpecifiesSameTargetComparer).ToList();

                    // When all eight counts are zero, nothing is opened and no transaction starts.
                    // Such a confirmed dialog leaves the model untouched.
                    if (fbPortSpecsToRemove.Count
                        + fbPortSpecsToAdd.Count
                        + fbPortSpecsUnchanged.Count
                        + groupPortSpecsToRemove.Count
                        + groupPortSpecsToAdd.Count
                        + groupPortSpecsUnchanged.Count
                        + aliasDeviceIoSpecsToRemove.Count
                        + aliasDeviceIoSpecsToAdd.Count
                        > 0)
                    {
                        List<TwinSAFEGroupAliasPort> changedGroupPortsSpecsResolved = new List<TwinSAFEGroupAliasPort>();
                        IGroupPortUsageResolver groupPortResolver = new GroupPortUsageResolver(ProjectNode);
                        // Resolves every old and every new group spec, not only the changed ones,
                        // so each application involved in the rewrite is opened below.
                        if (groupPortSpecsToRemove.Count + groupPortSpecsToAdd.Count + groupPortSpecsUnchanged.Count > 0)
                        {
                            foreach (IGroupPortSpecifier gpSpec in oldGroupSpecs.Concat(newGroupPortSelection))
                            {
                                TwinSAFEGroupAliasPort gp = groupPortResolver.Resolve(gpSpec);
                                if (gp != null)
                                {
                                    changedGroupPortsSpecsResolved.Add(gp);
                                }
                            }
                        }

                        List<FunctionBlockPort> affectedFbPortSpecsResolved = new List<FunctionBlockPort>();
                        IFbPortUsageResolver fbPortResolver = new FbPortUsageResolver(ProjectNode);
                        if (fbPortSpecsToRemove.Count + fbPortSpecsToAdd.Count + fbPortSpecsUnchanged.Count > 0)
                        {
                            // Like the group step: all old and new FB port specs are resolved to
                            // collect the applications whose ports are touched.
                            foreach (IFbPortSpecifier fbPortSpec in oldSpecs.Concat(dialogSpecs))
                            {
                                FunctionBlockPort gp = fbPortResolver.Resolve(fbPortSpec);
                                if (gp != null)
                                {
                                    affectedFbPortSpecsResolved.Add(gp);
                                }
                            }
                        }

                        bool allOpened = true;

                        // For global variables, the global variable list's document must be open
                        // before it can be edited.
                        if (!EnsureOwnEditorOpened(varUsages))
                        {
                            allOpened = false;
                        }

                        HashSet<SafetyApplication> applicationsToEdit = new HashSet<SafetyApplication>();
                        if (allOpened)
                        {
                            // The HashSet merges applications reached through several ports, so
                            // each one is opened once; null applications are skipped.
                            foreach (SafetyApplication affectedApp in new HashSet<SafetyApplication>(changedGroupPortsSpecsResolved.Select(gp => gp.SafetyApplication).Concat(affectedFbPortSpecsResolved.Select(fbp => fbp.SafetyApplication))))
                            {
                                if (affectedApp != null)
                                {
                                    var app = SafetyApplicationHelper.Open<SafetyApplication>(affectedApp, ProjectNode, true);
                                    // A failed open marks the whole edit as failed, but the loop
                                    // continues through the remaining applications.
                                    if (app == null)
                                    {
                                        allOpened = false;
                                    }
                                    else
                                    {
                                        applicationsToEdit.Add(app);
                                    }
                                }
                            }
                        }

                        // If any document could not be opened, an error box is shown and the
                        // method returns before any change is made.
                        if (!allOpened)
                        {
                            bool displayDetails = true;
                            string messageText = ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                            string detailsText = null;
                            ScrollableMessageDialog.ShowModal(ProjectNode.Site as System.IServiceProvider, messageText, detailsText, displayDetails, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return;
                        }

                        // One title, built from the variable name, is shared by the linked undo,
                        // every store transaction and the composite undo item.
                        string transactionTitle = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TransactionName_ChangedVariable, varUsages.Variable.Name);
                        // A strict linked undo groups the changes in several documents into one
                        // undo step; if the service is missing, the edit runs without that
                        // grouping.
                        IVsLinkedUndoTransactionManager undoManager = ProjectNode.Site.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                        if (undoManager != null)
                        {
                            undoManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, transactionTitle);
                        }
                        try
                        {
                            // Holds one open Modeling transaction per affected application's Store
                            // until all removals and additions are done.
                            Dictionary<SafetyApplication, Microsoft.VisualStudio.Modeling.Transaction> currentTas = new Dictionary<SafetyApplication, Transaction>();
                            try
                            {
                                foreach (SafetyApplication app in applicationsToEdit)
                                {
                                    var ta = app.Store.TransactionManager.BeginTransaction(transactionTitle);
                                    currentTas.Add(app, ta);
                                }
                                // The composite undo item covers the changes on the usages' own
                                // side and is disposed before the store transactions are
                                // committed.
                                using (VarUsagesHelper.CreateAutoCommitCompositeUndoItem(varUsages, transactionTitle))
                                {
                                    // All old usages are removed first and all selected ones are
                                    // added afterward. An entry present in both lists is therefore
                                    // removed and added again, not skipped.
                                    foreach (IFbPortSpecifier fb in oldSpecs)
                                    {
                                        VarUsagesHelper.Remove(varUsages, fb, ProjectNode);
                                    }
                                    foreach (IGroupPortSpecifier gp in oldGroupSpecs)
                                    {
                                        VarUsagesHelper.Remove(varUsages, gp, ProjectNode);
                                    }
                                    foreach (IAliasDeviceIoSpecifier io in oldAliasDeviceIOs)
                                    {
                                        VarUsagesHelper.Remove(varUsages, io, ProjectNode);
                                    }
                                    foreach (IFbPortSpecifier fb in dialogSpecs)
                                    {
                                        VarUsagesHelper.Add(varUsages, fb, ProjectNode);
                                    }
                                    foreach (IGroupPortSpecifier gp in newGroupPortSelection)
                                    {
                                        VarUsagesHelper.Add(varUsages, gp, ProjectNode);
                                    }
                                    foreach (IAliasDeviceIoSpecifier io in newSelectedAliasDeviceIOs)
                                    {
                                        VarUsagesHelper.Add(varUsages, io, ProjectNode);
                                    }
                                }
                                // Each transaction is committed and then disposed; clearing the
                                // map afterward leaves nothing for the catch block to roll back.
                                foreach (var ta in currentTas.Values)
                                {
                                    ta.Commit();
                                    ta.Dispose();
                                }
                                currentTas.Clear();
                            }
                            catch (Exception)
                            {
                                // On any exception during the edit, every open transaction is
                                // rolled back and disposed, and the exception is not rethrown.
                                foreach (var ta in currentTas.Values)
                                {
                                    ta.Rollback();
                                    ta.Dispose();
                                }
                                currentTas.Clear();
                            }
                            // Reached both after success and after a rollback in the inner catch,
                            // so the linked undo is closed in both cases.
                            if (undoManager != null)
                            {
                                undoManager.CloseLinkedUndo();
                            }
                        }
                        catch (Exception)
                        {
                            // Only exceptions that escape the inner block, such as one from
                            // closing the linked undo, abort it here.
                            if (undoManager != null)
                            {
                                undoManager.AbortLinkedUndo();
                            }
                        }
                    }
                }
            }
        }
        #endregion // AssignVariable

        #region EnsureOwnEditorOpened

        /// <summary>
        /// Returns whether the document holding the variable is available for editing. Local
        /// VariableUsages need nothing extra; other usages need a variable inside a
        /// GlobalVariableList with a file node under the project's global variables directory, and
        /// that document must open.
        /// </summary>
        private bool EnsureOwnEditorOpened(IVariableUsages varUsages)
        {
            if (varUsages == null)
            { return false; }
            if (varUsages is VariableUsages)
            { return true; }
            if (varUsages.Variable == null
                || varUsages.Variable.VariableContainer == null)
            { return false; }
            GlobalVariableList globalVariableList = varUsages.Variable.VariableContainer as GlobalVariableList;
            if (globalVariableList == null)
            { return false; }
            if (ProjectNode == null
                || ProjectNode.GlobalVariablesDirectory == null)
            { return false; }
            SafetyFileNode fileNode = ProjectNode.GlobalVariablesDirectory.GetFileNode(globalVariableList) as SafetyFileNode;
            if (fileNode == null)
            { return false; }
            GlobalVariableListDocData docData = GlobalVariableListDocData.Open(fileNode, true, false);
            return docData != null;
        }

        #endregion // EnsureOwnEditorOpened

        //---------------------------------------------------------------------
        private IEnumerable<IGroupPortSpecifier> GetNewGroupPortSelection(IVariableUsages varUsages, IEnumerable<object> newSelectedItems)
        {
            // Only (SafetyApplication, TwinSAFEGroupAliasPortType) tuples from the dialog
            // selection are considered; each yields at most one port, the first of that type in
            // the application.
            foreach (Tuple<SafetyApplication, TwinSAFEGroupAliasPortType> og in newSelectedItems.OfType<Tuple<SafetyApplication, TwinSAFEGroupAliasPortType>>())
            {
                SafetyApplication og_app = og.Item1;
                TwinSAFEGroupAliasPortType groupPortType = og.Item2;

                TwinSAFEGroupAliasPort groupPort = og_app.TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == groupPortType);

                // If the GP was not found ensure that DSL is loaded to check again.
                if (varUsages is GlobalVariableUsages && og_app != null)
                {
                    // For global usages, the application is reopened and searched again when the
                    // port was not found or the loaded DSL version is older than
                    // FirstVariableIncludingDslVersion.
                    if (groupPort == null
                        || new Version(og_app.LoadedDslVersion) < SerializationConstants.FirstVariableIncludingDslVersion)
                    {
                        og_app = SafetyApplicationHelper.Open<SafetyApplication>(og_app, ProjectNode, true);
                        groupPort = og_app != null ? og_app.TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == groupPortType) : null;
                    }
                }
                // Selections whose port still cannot be found are dropped, so the result can be
                // shorter than the tuple selection.
                if (groupPort != null)
                {
                    yield return groupPort;
                }
            }
        }

        //---------------------------------------------------------------------
        private MappingDialogSettings GetMappingDialogSettings(IVariableUsages varUsages)
        {
            // An assignment opens the dialog in the In direction, any other usage in Out.
            MappingDialogSettings settings = new MappingDialogSettings((varUsages.IsAssignment) ? DirectionSettings.In : DirectionSettings.Out);
            settings.CurrentGroup = GroupFolderNode;
            settings.CurrentSafetyProject = ProjectNode;
            settings.CurrentObject = varUsages;
            // Local variables may map only to local function block ports; other scopes allow all
            // of them.
            settings.AllowedFunctionBlockPorts = (varUsages.Variable.Scope == VariableScope.Local) ? GroupSettings.Local : GroupSettings.All;
            settings.AllowedVariables = GroupSettings.None;
            // Only these four data types are offered; mapping to other variables is disabled by
            // the previous line.
            settings.AllowedDataTypes = DataTypeSettings.BOOL | DataTypeSettings.USINT | DataTypeSettings.INT | DataTypeSettings.DINT;
            settings.AllowedVariableTypes = VariableTypeSettings.Both;
            // When this returns true, all safety and standard IOs and group ports are hidden,
            // leaving function block ports as the only targets.
            if (IsFromUserFunctionBlockDefinition(varUsages))
            {
                settings.AllowedSafetyIOs = GroupSettings.None;
                settings.AllowedInternalSafetyIOs = GroupSettings.None;
                settings.AllowedInternalStandardIOs = GroupSettings.None;
                settings.AllowedStandardIOs = GroupSettings.None;
                settings.AllowedGroupPorts = GroupSettings.None;
            }
            else
            {
                settings.AllowedSafetyIOs = GroupSettings.All;
                settings.AllowedInternalSafetyIOs = GroupSettings.All;
                settings.AllowedInternalStandardIOs = GroupSettings.All;
                settings.AllowedStandardIOs = GroupSettings.All;
                // Group ports follow the same scope rule as function block ports.
                settings.AllowedGroupPorts = (varUsages.Variable.Scope == VariableScope.Local) ? GroupSettings.Local : GroupSettings.All;
            }
            settings.AllowedUsages = UsageSettings.UnusedOnly | UsageSettings.UsedAndUnused;
            return settings;
        }

        /// <summary>
        /// Returns the negation of the application's IsFileExtensionSalCallback result for local
        /// usages, and false for global usages or when any link in the chain is null, including the
        /// callback itself.
        /// </summary>
        private bool IsFromUserFunctionBlockDefinition(IVariableUsages varUsages)
        {
            VariableUsages localVariableUsages = varUsages as VariableUsages;
            if (localVariableUsages != null
                && localVariableUsages.Variable != null
                && localVariableUsages.Variable.SafetyApplication != null
                && localVariableUsages.Variable.SafetyApplication.IsFileExtensionSalCallback != null)
            {
                return !localVariableUsages.Variable.SafetyApplication.IsFileExtensionSalCallback();
            }
            return false;
        }

        #endregion // Methods
    }

    #endregion // Class VariableUsagesEditCommand
}
