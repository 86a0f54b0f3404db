/*
 * Removes all links of a function block input or output port in one undoable step: local port
 * connections, port usages, references to ports in other safety applications and references to
 * global variables. Edit first sorts each cross-file reference into dead (it cannot be resolved,
 * or the other side no longer points back) or alive. It then opens one file per linked safety
 * application and global variable list, and stops with an error dialog if any open fails. Only
 * then are all links removed inside a model store transaction, wrapped in a strict linked undo so
 * the changes across files are grouped together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;
using UtilsVSVersionSpecific = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// provides functionality to
    /// clear<br>
    /// all links of a port assignment
    /// </summary>
    internal sealed class ClearLinksFbPortEditor : FbPortAssignmentEditorBase
    {
        #region construction

        /// <summary>
        /// initializes a new instance of class <see cref="ClearLinksFbPortEditor"/>
        /// </summary>
        /// <param name="serviceProvider">service provider instance, used for instantiating UI objects</param>
        public ClearLinksFbPortEditor(IServiceProvider serviceProvider)
        {
            // The service provider is required later for the error dialog and for looking up the
            // linked undo manager, so it is rejected here instead of failing inside Edit.
            if (null == serviceProvider)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            ServiceProvider = serviceProvider;
        }

        #endregion
        
        #region properties
        
        /// <summary>
        /// Gets or sets the service providerinstance
        /// </summary>
        public System.IServiceProvider ServiceProvider { get; private set; }

        #endregion

        #region public methods
        
        /// <summary>
        /// determines whether the port assignment can be edited/cleared
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        /// <returns>
        /// true in case editing the port assignment is possible
        /// false otherwise
        /// </returns>
        public override bool CanEdit(FunctionBlockPort port)
        {
            // The base-class check runs first, before the port type is tested.
            if (!IsTransactionPossible(port))
            {
                return false;
            }

            // The `is` tests are false for null, so a null port is rejected here before
            // IsConnected is read.
            if (!(port is InPort) && !(port is OutPort))
            {
                return false;
            }

            // A port without connections has nothing to clear, so the command is offered only for
            // connected ports.
            if (!port.IsConnected)
            {
                return false;
            }

            // Edit calls CanEdit again itself, so calling Edit on a port that fails these checks
            // does nothing.
            return true;
        }

        /// <summary>
        /// performs editing/clearing of the port assignment
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        public override void Edit(FunctionBlockPort port)
        {
            // check whether there is a way to open the corresponding files first
            if (CanEdit(port))
            {
                // determine (dead) links of that port

                // FB port references
                List<FunctionBlockPortReference> deadFunctionBlockPortReferences = new List<FunctionBlockPortReference>();
                // Holds counterpart ports that resolve and still reference this port back; both
                // sides of these links are removed later, and their files must open first.
                List<FunctionBlockPort> aliveLinkedFBPorts = new List<FunctionBlockPort>();
                if (null != port.FunctionBlockPortReferences && port.FunctionBlockPortReferences.Any())
                {
                    foreach (FunctionBlockPortReference functionBlockPortReference in port.FunctionBlockPortReferences)
                    {
                        FunctionBlockPort linkedFBPort = null;
                        // Without a resolver, linkedFBPort stays null and the reference is treated
                        // as dead.
                        if (null != port.SafetyApplication.GlobalRefLinkResolver)
                        {
                            linkedFBPort = port.SafetyApplication.GlobalRefLinkResolver.Resolve(functionBlockPortReference);
                        }

                        if (null == linkedFBPort)
                        {
                            deadFunctionBlockPortReferences.Add(functionBlockPortReference);
                        }
                        else if (!linkedFBPort.FunctionBlockPortReferences.Any(r => r.PortId == port.Id))
                        {
                            // One-sided link: the counterpart exists, but none of its references
                            // has a PortId equal to this port's Id. For example, if port A
                            // references B but B's list lacks A's Id, only A's reference is
                            // removed.
                            deadFunctionBlockPortReferences.Add(functionBlockPortReference);
                        }
                        else
                        {
                            aliveLinkedFBPorts.Add(linkedFBPort);
                        }
                    }
                }

                // GVL references
                List<FbPortGlobalVariableReference> deadFbPortGlobalVariableReferences = new List<FbPortGlobalVariableReference>();
                // Holds resolved global variables whose usages still name this port; these need
                // the reference and the usage removed.
                List<GlobalVariable> aliveLinkedGlobalVariables = new List<GlobalVariable>();
                if (null != port.FbPortGlobalVariableReferences && port.FbPortGlobalVariableReferences.Any())
                {
                    foreach (FbPortGlobalVariableReference globalVariableReferences in port.FbPortGlobalVariableReferences)
                    {
                        GlobalVariable linkedGlobalVariable = null;
                        IVariableUsages variableUsages = null;
                        // As with port references, a missing resolver leaves the variable null, so
                        // the reference counts as dead.
                        if (null != port.SafetyApplication.GlobalVariableReferenceResolver)
                        {
                            linkedGlobalVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Resolve<GlobalVariable>(globalVariableReferences);
                        }

                        // query global variable
                        if (null != linkedGlobalVariable)
                        {
                            // Fetches the usage list of the global variable that applies to this
                            // port; its entries are checked for this port's Id.
                            variableUsages = UsageTargetSpecifierHelper.GetTargetedUsages(linkedGlobalVariable, port);
                        }

                        // determine dead link
                        if (null == linkedGlobalVariable)
                        {
                            deadFbPortGlobalVariableReferences.Add(globalVariableReferences);
                        }
                        else if (null == variableUsages
                                || null == variableUsages.Usages
                                || !variableUsages.Usages.OfType<GlobalVariableFbPortUsage>().Any(r => r.FbPortId == port.Id))
                        {
                            // Dead when no usage list exists or it has no
                            // GlobalVariableFbPortUsage whose FbPortId equals this port's Id.
                            deadFbPortGlobalVariableReferences.Add(globalVariableReferences);
                        }
                        else
                        {
                            aliveLinkedGlobalVariables.Add(linkedGlobalVariable);
                        }
                    }
                }

                // check whether there are any references to files in the project that are not part of the solution (i.e. there is no physical file)
                {
                    // Every open is attempted even after one fails, so the flag records whether
                    // any open failed.
                    bool hasOpenedLinkedFilesSuccessfully = true;

                    // Grouping by safety application opens each file once, using the first port of
                    // the group as representative; the opened port is discarded here and only
                    // success is checked.
                    foreach (System.Linq.IGrouping<SafetyApplication, FunctionBlockPort> aliveLinkedFBPortGrouping in aliveLinkedFBPorts.GroupBy(p => p.SafetyApplication))
                    {
                        FunctionBlockPort openedLinkedFBPort = port.SafetyApplication.GlobalRefLinkResolver.Open(aliveLinkedFBPortGrouping.First());
                        if (null == openedLinkedFBPort)
                        {
                            hasOpenedLinkedFilesSuccessfully = false;
                        }
                    }

                    foreach (System.Linq.IGrouping<GlobalVariableList, GlobalVariable> aliveLinkedGlobalVariablesGrouping in aliveLinkedGlobalVariables.GroupBy(p => p.GlobalVariableList))
                    {
                        // The group key is the global variable list itself, so each list is opened
                        // once regardless of how many variables it holds.
                        GlobalVariableList openedLinkedGlobalVariablesGrouping = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariableList>(aliveLinkedGlobalVariablesGrouping.Key);
                        if (null == openedLinkedGlobalVariablesGrouping)
                        {
                            hasOpenedLinkedFilesSuccessfully = false;
                        }
                    }

                    // Returning here happens before any undo unit or transaction exists, so a
                    // failed open leaves the model unchanged.
                    if (!hasOpenedLinkedFilesSuccessfully)
                    {
                        // show a message box
                        bool isScrollable = true;
                        string message = ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                        // No caption is passed; only the message is shown.
                        string caption = null;
                        UtilsVSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(ServiceProvider, message, caption, isScrollable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

                        return;
                    }
                }

                // get interface to linked undo manager
                IVsLinkedUndoTransactionManager undoManager = ServiceProvider.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (null != undoManager)
                {
                    // Opened before the store transaction and closed only after it commits, so the
                    // changes made in this store and in the other opened files are grouped under
                    // the same name.
                    undoManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, Resources.TransactionName_ClearedLinks);
                }

                try
                {
                    // start transaction
                    using (Transaction tx = (port as ModelElement).Store.TransactionManager.BeginTransaction(Resources.TransactionName_ClearedLinks))
                    {
                        // remove local ref links
                        if (null != port.SourceFunctionBlockPorts)
                        {
                            // Each collection is cleared only when present; these are the local
                            // connections and usages that need no other file.
                            port.SourceFunctionBlockPorts.Clear();
                        }
                        if (null != port.TargetFunctionBlockPorts)
                        {
                            port.TargetFunctionBlockPorts.Clear();
                        }
                        if (null != port.FbPortUsages)
                        {
                            port.FbPortUsages.Clear();
                        }

                        // Local reference links in both directions are cleared the same way.
                        if (null != port.LocalRefLinkSourceFBPorts)
                        {
                            port.LocalRefLinkSourceFBPorts.Clear();
                        }
                        if (null != port.LocalRefLinkTargetFBPorts)
                        {
                            port.LocalRefLinkTargetFBPorts.Clear();
                        }

                        // remove dead global ref and FB port ref links
                        foreach (FunctionBlockPortReference deadFBPortRef in deadFunctionBlockPortReferences)
                        {
                            // Dead references are removed only on this side, since there is no
                            // valid counterpart to update.
                            port.FunctionBlockPortReferences.Remove(deadFBPortRef);
                        }

                        // remove alive FB port ref links
                        foreach (FunctionBlockPort linkedFBPort in aliveLinkedFBPorts)
                        {
                            FunctionBlockPort openedLinkedFunctionBlockPort = null;
                            if (null != port.SafetyApplication.GlobalRefLinkResolver)
                            {
                                // The counterpart is opened again to get its in-memory instance
                                // before changing it; if that fails, this link is skipped.
                                openedLinkedFunctionBlockPort = port.SafetyApplication.GlobalRefLinkResolver.Open(linkedFBPort);
                            }

                            if (null != openedLinkedFunctionBlockPort)
                            {
                                port.RemoveRefLink(openedLinkedFunctionBlockPort);

                                // The reverse removal runs only when the counterpart lives in a
                                // different safety application; for ports in the same application
                                // only the call on this port is made.
                                if (port.SafetyApplication != openedLinkedFunctionBlockPort.SafetyApplication)
                                {
                                    openedLinkedFunctionBlockPort.RemoveRefLink(port);
                                }
                            }
                        }

                        // remove dead GVL links
                        foreach (FbPortGlobalVariableReference deadGVLRef in deadFbPortGlobalVariableReferences)
                        {
                            // Dead variable references are removed only from this port.
                            port.FbPortGlobalVariableReferences.Remove(deadGVLRef);
                        }

                        // remove alive GVL links
                        foreach (GlobalVariable aliveGlobalVariableReferences in aliveLinkedGlobalVariables)
                        {
                            GlobalVariable openedGlobalVariable = null;
                            if (null != port.SafetyApplication.GlobalVariableReferenceResolver)
                            {
                                // An alive variable whose open returns null keeps both its
                                // reference and its usage.
                                openedGlobalVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariable>(aliveGlobalVariableReferences);
                            }

                            if (null != openedGlobalVariable)
                            {
                                // Both sides are updated: the reference is removed by the
                                // variable's Id, then this port is removed from the variable's
                                // usage list.
                                port.RemoveGlobalVariableReference(aliveGlobalVariableReferences.Id);

                                IVariableUsages variableUsages = UsageTargetSpecifierHelper.GetTargetedUsages(openedGlobalVariable, port);
                                variableUsages.RemoveUsage(port);
                            }
                        }

                        // commit transaction
                        tx.Commit();
                    }

                    // commit linked undo
                    if (null != undoManager)
                    {
                        // Closed only after the transaction has committed, so the grouped undo
                        // includes every removal.
                        undoManager.CloseLinkedUndo();
                    }
                }
                catch (Exception)
                {
                    // rollback linked undo
                    if (null != undoManager)
                    {
                        // Any exception during removal lands here; the store transaction is left
                        // uncommitted and the linked undo is aborted instead of closed.
                        undoManager.AbortLinkedUndo();
                    }
                }
            }
        }

        #endregion
    }   // internal sealed class ClearLinksFbPortEditor : FbPortAssignmentEditorBase
}
