/*
 * A WPF command that lets the user pick the local and global variables mapped to one group alias
 * port of a safety application, passed in as the command parameter. The command opens a mapping
 * dialog limited to variables of matching direction. When the dialog is accepted, it works out
 * which mappings to remove and add by comparing the dialog's selection with the port's current
 * usages and global variable references. It then applies the changes inside a linked undo unit, so
 * edits that span this model and the global variable list documents can be undone together. The
 * group folder node and the safety application are fixed at construction, and their state decides
 * whether the command can run.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using EnvDTE80;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Input;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
#pragma warning disable VSTHRD010
    /// <summary>
    /// Expects a TwinSAFEGroupAliasPortType as the command parameter; any other parameter makes
    /// CanExecute false and Execute do nothing.
    /// </summary>
    internal class GroupPortEditCommand : ICommand
    {
        /// <summary>
        /// Holds every member of the enum, so the Contains check only rejects values cast from
        /// integers that match no defined member.
        /// </summary>
        private static readonly HashSet<TwinSAFEGroupAliasPortType> validGroupPortTypes = new HashSet<TwinSAFEGroupAliasPortType>(Enum.GetValues(typeof(TwinSAFEGroupAliasPortType)).Cast<TwinSAFEGroupAliasPortType>());

        public SafetyFolderNode GroupFolderNode
        {
            get;
            private set;
        }

        public SafetyApplication SafetyApplication
        {
            get;
            private set;
        }

        public GroupPortEditCommand(SafetyFolderNode groupFolderNode, SafetyApplication safetyApplication)
        {
            this.GroupFolderNode = groupFolderNode;
            this.SafetyApplication = safetyApplication;
        }

        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so WPF re-asks CanExecute on
        /// its own requery triggers; the class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public virtual bool CanExecute(object parameter)
        {
            return this.CanAssignVariable(parameter);
        }

        public virtual void Execute(object parameter)
        {
            this.AssignVariable(parameter);
        }

        private bool CanAssignVariable(object param)
        {
            return
                param is TwinSAFEGroupAliasPortType &&
                this.CanAssignVariable((TwinSAFEGroupAliasPortType)param);
        }

        /// <summary>
        /// Every condition must hold: the application still exists with a store, is not being
        /// deleted, is not in undo, redo, rollback or serialization, is not an online data view,
        /// and is not from a user function block library, and the folder node has a project manager
        /// with a site, whose site is later used as the service provider.
        /// </summary>
        private bool CanAssignVariable(TwinSAFEGroupAliasPortType groupPortType)
        {
            return
                GroupPortEditCommand.validGroupPortTypes.Contains(groupPortType) &&
                this.SafetyApplication != null &&
                this.SafetyApplication.Store != null &&
                !this.SafetyApplication.IsDeleted &&
                !this.SafetyApplication.IsDeleting &&
                this.SafetyApplication.Store != null &&
                !this.SafetyApplication.Store.InUndoRedoOrRollback &&
                !this.SafetyApplication.Store.InSerializationTransaction &&
                !this.SafetyApplication.IsInOnlineDataView &&
                !this.SafetyApplication.IsFromUserFbLibrary &&
                this.GroupFolderNode != null &&
                this.GroupFolderNode.ProjectMgr != null &&
                this.GroupFolderNode.ProjectMgr.Site != null;
        }

        private void AssignVariable(object param)
        {
            if (param is TwinSAFEGroupAliasPortType)
            {
                this.AssignVariable((TwinSAFEGroupAliasPortType)param);
            }
        }

        private void AssignVariable(TwinSAFEGroupAliasPortType groupPortType)
        {
            // Repeats the CanExecute check because Execute can be called directly without a prior
            // CanExecute.
            if (this.CanAssignVariable(groupPortType))
            {
                IServiceProvider serviceProvider = this.GroupFolderNode.ProjectMgr.Site;
                {
                    // Input ports map to In and all others to Out; the same value fixes both the
                    // dialog's settings direction and the allowed variable direction.
                    var DirectionSetting = groupPortType.IsInput() ? DirectionSettings.In : DirectionSettings.Out;
                    // Only variables can be picked (function block ports, IOs and group ports are
                    // disabled), and only of type BOOL, SINT, INT or DINT; the current group,
                    // application and port type are passed so the dialog can show the existing
                    // mapping.
                    MappingDialog.MappingDialog mappingDialog = new MappingDialog.MappingDialog(
                        new MappingDialogSettings(DirectionSetting)
                        {
                            CurrentGroup = this.GroupFolderNode,
                            CurrentObject = this.SafetyApplication,
                            CurrentSelection = groupPortType,
                            AllowedFunctionBlockPorts = GroupSettings.None,
                            AllowedVariables = GroupSettings.All,
                            AllowedSafetyIOs = GroupSettings.None,
                            AllowedStandardIOs = GroupSettings.None,
                            AllowedGroupPorts = GroupSettings.None,
                            AllowedDataTypes = DataTypeSettings.BOOL | DataTypeSettings.SINT | DataTypeSettings.INT | DataTypeSettings.DINT,
                            AllowedDirection = DirectionSetting,
                            AllowedUsages = UsageSettings.UnusedOnly | UsageSettings.UsedAndUnused,
                            AllowedVariableTypes = VariableTypeSettings.Both
                        });

                    // Proceeds only when ShowModal returns a boxed true; false, null or a non-bool
                    // result leaves the model untouched.
                    if (DialogHelper.ShowModal(serviceProvider, mappingDialog) is bool modalResult &&
                        modalResult == true)
                    {
                        // The same name labels both the linked undo unit and the store
                        // transaction, so the undo history shows one consistent entry, built from
                        // the localized edit word and the port type converted with the current
                        // culture.
                        string commandName = $"{Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Edit} {TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPortType, System.Globalization.CultureInfo.CurrentCulture)}";
                        IVsLinkedUndoTransactionManager groupUndoManager = null;

                        try
                        {
                            // get currently used variables
                            TwinSAFEGroupAliasPort port = this.SafetyApplication.TwinSAFEGroupAliasPorts.FirstOrDefault(g => g.Type == groupPortType);
                            // Collects the local variables already mapped to this port, skipping
                            // usages without a variable.
                            List<Variable> currentVariables = new List<Variable>();
                            if (port != null &&
                                port.GroupPortUsages != null)
                            {
                                foreach (var groupPortUsage in port.GroupPortUsages.Reverse())
                                {
                                    if (groupPortUsage.VariableUsages != null &&
                                        groupPortUsage.VariableUsages.Variable != null)
                                    {
                                        currentVariables.Add(groupPortUsage.VariableUsages.Variable);
                                    }
                                }
                            }

                            // get selected variables
                            List<Variable> selectedVariables = mappingDialog
                                .SelectedItems
                                .OfType<VariableUsages>()
                                .Select((usages) => usages.Variable)
                                .ToList();

                            // Set difference in both directions: with current {A, B} and selected
                            // {B, C}, A is removed, C is added, and B is left alone.
                            List<Variable> variablesToRemove = currentVariables.Except(selectedVariables).ToList();
                            List<Variable> variablesToAdd = selectedVariables.Except(currentVariables).ToList();

                            // now lets do the global variables
                            List<GlobalVariable> selectedGlobalVariables = new List<GlobalVariable>();
                            // References whose global variable cannot be resolved are gathered
                            // here and deleted later inside the transaction; if the resolver is
                            // null, every reference ends up in this list.
                            List<GlobalVariableReference> invalidGlobalVariableReferences = new List<GlobalVariableReference>();
                            // Despite its name, this list holds resolved global variables that
                            // lack a GlobalVariableGroupPortUsage for this port, meaning the
                            // reference exists but its counterpart usage does not.
                            List<GlobalVariable> currentGlobalVariables = new List<GlobalVariable>();
                            foreach (GlobalVariableReference groupGlobalVariable in port.GroupPortGlobalVariableReferences)
                            {
                                GlobalVariable gv = null;

                                if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                {
                                    // resolve global variable reference.
                                    gv = port.SafetyApplication.GlobalVariableReferenceResolver.Resolve<GlobalVariable>(groupGlobalVariable.VariableId);
                                }

                                if (gv == null)
                                {
                                    // Resolving a reference returns null means it's invalid. lets log it to remove later
                                    invalidGlobalVariableReferences.Add(groupGlobalVariable);
                                    continue;
                                }

                                selectedGlobalVariables.Add(gv);

                                // Flattens the usages of every usage collection of the variable
                                // and looks for one that points back at this port by id.
                                if (!gv.Usages.SelectMany((us) => ((IVariableUsages)us).Usages).OfType<GlobalVariableGroupPortUsage>().Any((u) => u.GroupPortId == port.Id))
                                {
                                    currentGlobalVariables.Add(gv);
                                }
                            }

                            // get selected global variables
                            List<GlobalVariable> currentMappingDialogGlobalVariables = mappingDialog
                                .SelectedItems
                                .OfType<GlobalVariableUsages>()
                                .Select((usages) => usages.Variable)
                                .ToList();

                            // Global variables are compared by Guid rather than by object, so the
                            // same variable resolved separately by the dialog and by the resolver
                            // still matches.
                            IEnumerable<Guid> currentMappingDialogGlobalVariableIds = currentMappingDialogGlobalVariables.Select((v) => v.Id);
                            IEnumerable<Guid> groupGlobalvariableIds = selectedGlobalVariables.Select((v) => v.Id);

                            // For example, with referenced ids {1, 2} and dialog ids {2, 3}, id 1
                            // is to be removed and id 3 to be added; ids lacking a counterpart
                            // usage that are not being removed are kept for re-adding.
                            IEnumerable<Guid> toRemoveGlobalVariableIds = groupGlobalvariableIds.Except(currentMappingDialogGlobalVariableIds);
                            IEnumerable<Guid> toAddGlobalVariableIds = currentMappingDialogGlobalVariableIds.Except(groupGlobalvariableIds);
                            IEnumerable<Guid> toRecreateGlobalVariableCounterPartIds = currentGlobalVariables.Select((v) => v.Id).Except(toRemoveGlobalVariableIds);

                            // Each of these lists is built with ToList before anything is changed,
                            // so the lazy id sequences above are evaluated against the unmodified
                            // model.
                            List<GlobalVariable> recreateCounterparts = selectedGlobalVariables.Where((v) => toRemoveGlobalVariableIds.Contains(v.Id)).ToList();
                            List<GlobalVariable> toAddGVToUsage = currentMappingDialogGlobalVariables.Where((v) => toAddGlobalVariableIds.Contains(v.Id)).ToList();
                            List<GlobalVariable> toReevaluateInUseGVList = currentGlobalVariables.Where((v) => toRecreateGlobalVariableCounterPartIds.Contains(v.Id)).ToList();

                            bool canModifyGv = true;
                            // The HashSet opens each affected global variable list once, even when
                            // several variables share it; the loop tries every list rather than
                            // stopping at the first failure.
                            foreach (GlobalVariableList gvl in new HashSet<GlobalVariableList>(toReevaluateInUseGVList.Select((v) => v.GlobalVariableList)
                                .Concat(recreateCounterparts.Select((v) => v.GlobalVariableList))
                                .Concat(toAddGVToUsage.Select((v) => v.GlobalVariableList))))
                            {
                                GlobalVariableList openedGvl = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariableList>(gvl);
                                if (openedGvl == null)
                                {
                                    canModifyGv = false;
                                }
                            }
                           
                           // Returns before the linked undo is opened and before any change is
                           // made, so there is nothing to abort or roll back.
                           if(!canModifyGv)
                           {
                                ScrollableMessageDialog.ShowModal(serviceProvider, 
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_FailedToOpenAllFilesInEditor,
                                    null,
                                    true,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                return;
                           }

                            // If the service is unavailable, the null-conditional calls skip
                            // linked undo handling, and the changes still go through the store
                            // transaction.
                            groupUndoManager = serviceProvider.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;

                            // A strict linked undo groups the changes made here with those made in
                            // the opened global variable list documents into one undo unit.
                            groupUndoManager?.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, commandName);

                            // Runs outside the store transaction and even when nothing else
                            // changes, restoring the missing usage on variables that stay mapped
                            // to the port.
                            foreach (GlobalVariable globalVar in toReevaluateInUseGVList)
                            {
                                GlobalVariable openedVariable = null;
                                if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                {
                                    openedVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariable>(globalVar);
                                }

                                if (openedVariable != null)
                                {
                                    openedVariable.AddUsage(port);
                                }
                            }

                            // Skips the transaction when no local mapping, invalid reference or
                            // global mapping changes; the re-added usages above do not count
                            // toward this total.
                            if (variablesToRemove.Count + variablesToAdd.Count + invalidGlobalVariableReferences.Count + toAddGVToUsage.Count + recreateCounterparts.Count > 0)
                            {
                                // If an exception escapes before Commit, disposing the uncommitted
                                // transaction rolls back the model changes made inside it.
                                using (Transaction t = port.Store.TransactionManager.BeginTransaction(commandName))
                                {
                                    // Removals of local and global mappings run before additions.
                                    foreach (Variable variable in variablesToRemove)
                                    {
                                        variable.RemoveUsage(port);
                                    }

                                    foreach (GlobalVariable globalVariable in recreateCounterparts)
                                    {
                                        GlobalVariable openedVariable = null;
                                        if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                        {
                                            openedVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariable>(globalVariable);
                                        }


                                        // Both the usage and the port's reference are removed only
                                        // when the variable could be opened; otherwise the
                                        // reference stays on the port.
                                        if (openedVariable != null)
                                        {
                                            openedVariable.RemoveUsage(port);
                                            port.RemoveGlobalVariableReference(globalVariable.Id);
                                        }
                                    }

                                    foreach (Variable variable in variablesToAdd)
                                    {
                                        variable.AddUsage(port);
                                    }

                                    foreach (GlobalVariable globalVariable in toAddGVToUsage)
                                    {
                                        GlobalVariable openedVariable = null;
                                        if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                        {
                                            openedVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariable>(globalVariable);
                                        }


                                        // The usage on the variable and the reference on the port
                                        // are added together, keeping the two sides paired; a
                                        // variable that cannot be opened gets neither.
                                        if (openedVariable != null)
                                        {
                                            openedVariable.AddUsage(port);
                                            port.AddGlobalVariableReference(globalVariable.Id, port.SafetyApplication.GlobalVariableReferenceResolver);
                                        }
                                    }

                                    // Deletes the unresolvable references found earlier, each cast
                                    // to the group port reference type before deletion.
                                    foreach (GlobalVariableReference groupGlobalVariableReferenceToDelete in invalidGlobalVariableReferences)
                                    {
                                        ((GroupPortGlobalVariableReference)groupGlobalVariableReferenceToDelete).Delete();
                                    }

                                    t.Commit();
                                }
                            }

                            // Closing the linked undo completes the unit that groups the store
                            // transaction with the edits in the global variable lists.
                            groupUndoManager?.CloseLinkedUndo();
                        }
                        catch
                        {
                            // Any exception in the try block aborts the linked undo and is not
                            // rethrown, so the command ends quietly, with the store transaction
                            // already rolled back by its using block.
                            groupUndoManager?.AbortLinkedUndo();
                        }
                    }
                }
            }
        }
    }
}
#pragma warning restore VSTHRD010
