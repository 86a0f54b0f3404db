/*
 * Copies error-list tasks into the safety application models as in-port warning text, and clears
 * that text again. ResetModels and UpdateModels walk the freshest models of a SafetyDsl container
 * inside a batch query context. UpdateModels groups ErrorTask items by their SafetyFileNode and
 * gives each group to UpdateModel for the model mapped to that node. ResetModel and UpdateModel
 * each make their edits in one store transaction with undo turned off, then restore the earlier
 * undo state.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    internal static class TasksToModelsHelper
    {
        public static void ResetModels(SafetyDsl salsContainer)
        {
            if (salsContainer != null)
            {
                using (salsContainer.GetBatchQueryContext())
                {
                    foreach (var model in salsContainer.GetFreshestModels())
                    {
                        ResetModel(model);
                    }
                }
            }
        }

        public static void ResetModel(SafetyApplication safetyApplication)
        {
            if (IsSafetyApplicationInValidState(safetyApplication))
            {
                // Saved before the try so the finally block can put it back even when the
                // transaction throws.
                var oldUndoState = safetyApplication.Store.UndoManager.UndoState;
                try
                {
                    // DisabledNoFlush keeps these message edits out of the undo history without
                    // clearing the undo stack that is already there.
                    safetyApplication.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                    using (var transaction = safetyApplication.Store.TransactionManager.BeginTransaction("Reset Warnings/Errors/Messages"))
                    {
                        Reset(safetyApplication);
                        // If anything above throws, this commit is skipped and disposing the
                        // transaction rolls the changes back.
                        transaction.Commit();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    safetyApplication.Store.UndoManager.UndoState = oldUndoState;
                }
            }
        }

        public static void UpdateModels(SafetyDsl salsContainer, IEnumerable<IVsTaskItem> tasks)
        {
            // A null or empty task list changes nothing here, so old warning text stays until
            // ResetModel runs.
            if (salsContainer != null && tasks != null && tasks.Any())
            {
                using (salsContainer.GetBatchQueryContext())
                {
                    var fileNode2ModelDictionary = salsContainer.GetFreshestModelsDictionary();
                    // Groups tasks per file so each model gets a single transaction however many
                    // tasks point at it.
                    var fileNode2TasksDictionary = new Dictionary<SafetyFileNode, List<ErrorTask>>();
                    foreach(var task in tasks.OfType<ErrorTask>())
                    {
                        if(task != null)
                        {
                            // Tasks whose hierarchy item is not a SafetyFileNode are dropped.
                            var safetyFileNode = task.HierarchyItem as SafetyFileNode;
                            if(safetyFileNode != null)
                            {
                                if(!fileNode2TasksDictionary.ContainsKey(safetyFileNode))
                                {
                                    fileNode2TasksDictionary.Add(safetyFileNode, new List<ErrorTask>());
                                }
                                fileNode2TasksDictionary[safetyFileNode].Add(task);
                            }
                        }
                    }
                    foreach(var safetyFileNode in fileNode2TasksDictionary.Keys)
                    {
                        SafetyApplication safetyApplication = null;
                        // File nodes that have no model in the container are skipped.
                        if(fileNode2ModelDictionary.TryGetValue(safetyFileNode, out safetyApplication))
                        {
                            UpdateModel(safetyApplication, fileNode2TasksDictionary[safetyFileNode]);
                        }
                    }
                }
            }
        }

        public static void UpdateModel(SafetyApplication safetyApplication, IEnumerable<IVsTaskItem> tasks)
        {
            if (tasks != null && tasks.Any() && IsSafetyApplicationInValidState(safetyApplication))
            {
                var oldUndoState = safetyApplication.Store.UndoManager.UndoState;
                try
                {
                    safetyApplication.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                    using (var transaction = safetyApplication.Store.TransactionManager.BeginTransaction("Update Warnings/Errors/Messages"))
                    {
                        foreach (var task in tasks.OfType<ErrorTask>())
                        {
                            Update(safetyApplication, task);
                        }

                        transaction.Commit();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    safetyApplication.Store.UndoManager.UndoState = oldUndoState;
                }
            }
        }

        private static bool IsSafetyApplicationInValidState(SafetyApplication safetyApplication)
        {
            // A model is left alone if it is null, deleted or being deleted, or if its store is
            // disposed, already has an open transaction, or lacks a transaction or undo manager.
            return safetyApplication != null && !safetyApplication.IsDeleted && !safetyApplication.IsDeleting && safetyApplication.Store != null && !safetyApplication.Store.Disposed && !safetyApplication.Store.TransactionActive && safetyApplication.Store.TransactionManager != null && safetyApplication.Store.UndoManager != null;
        }

        private static void Reset(SafetyApplication safetyApplication)
        {
            // The element directory covers the whole store, so this clears error and warning text
            // on every FunctionBlockPort in the store, not only on ports reached from this
            // application.
            foreach(var functionBlockPort in safetyApplication.Store.ElementDirectory.FindElements<FunctionBlockPort>())
            {
                functionBlockPort.ErrorText = null;
                functionBlockPort.WarningText = null;
            }
        }

        private static void Update(SafetyApplication safetyApplication, IVsTaskItem task)
        {
            if(task is SALErrorListTask)
            {
                var item = task as SALErrorListTask;
                // Only warnings with this subcategory are applied; other tasks are ignored.
                if (TaskErrorCategory.Warning == item.ErrorCategory && "SingleFBVerificationInPortSafetyLevel" == item.SubCat)
                {
                    foreach (var id in item.ModelElementIds)
                    {
                        // Ids that are not found in the store, or that do not resolve to an
                        // InPort, are skipped.
                        var inPort = safetyApplication.Store.ElementDirectory.FindElement(id) as InPort;
                        if (inPort != null)
                        {
                            // Messages build up line by line: a port with no text gets "A"; a
                            // later task with "B" makes it "A", a newline, then "B".
                            // Whitespace-only text is overwritten, not appended to.
                            if (string.IsNullOrWhiteSpace(inPort.WarningText))
                            {
                                inPort.WarningText = string.Empty;
                            }
                            else
                            {
                                inPort.WarningText += Environment.NewLine;
                            }
                            inPort.WarningText += item.Text;
                            // Only the first InPort found among the task's ids gets the message.
                            break;
                        }
                    }
                }
            }
        }
    }
}
