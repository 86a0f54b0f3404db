/*
 * Provides two WPF commands that act on variable usages: one navigates to the element a usage
 * refers to, the other removes a usage or a global variable reference. Each command keeps the
 * SafetyProjectNode given to its constructor and reads the package from it every time it is
 * needed. CanExecute sends the parameter by runtime type to a check for that kind of usage
 * (function block port, group alias port, alias device IO, or for delete also
 * GlobalVariableReference). Execute runs the same check again and then dispatches the same way.
 * Deletion first opens the editors involved, then makes its change inside a linked undo that is
 * closed on success and aborted on any exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;

using Task = System.Threading.Tasks.Task;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    #region GotoVariableUsageTargetCommand

    /// <summary>
    /// Navigates from a variable usage to its target: a function block port shape on a diagram, a
    /// group alias port in the variable mapping tool window, or an IO on a tab of an alias device
    /// editor.
    /// </summary>
    internal class GotoVariableUsageTargetCommand : ICommand
    {
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Derived on every read; null when there is no project node or its package is not a
        /// SafetyApplicationLanguagePackage, and the checks below treat that as not navigable where
        /// the package is required.
        /// </summary>
        public SafetyApplicationLanguagePackage Package
        {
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

        public GotoVariableUsageTargetCommand(SafetyProjectNode safetyProjectNode)
        {
            SafetyProjectNode = safetyProjectNode;
        }

        #region ICommand Members

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested, so WPF re-asks CanExecute on
        /// its own requery cycle (input, focus changes) rather than when the model changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return CanGotoUsageTarget(parameter);
        }

        public virtual void Execute(object parameter)
        {
            GotoUsageTarget(parameter);
        }

        #endregion

        /// <summary>
        /// A parameter that is not an IVariableUsage becomes null here and so yields false.
        /// </summary>
        private Boolean CanGotoUsageTarget(object param)
        {
            var variableUsage = param as IVariableUsage;
            return CanGotoUsageTarget(variableUsage);
        }

        #region VariableUsageBase Navigation

        /// <summary>
        /// The first matching interface wins, in the order function block port, group port, alias
        /// device IO; any other usage kind cannot be navigated.
        /// </summary>
        private Boolean CanGotoUsageTarget(IVariableUsage variableUsage)
        {
            if (null == variableUsage)
                return false;

            if (variableUsage is IFbPortUsage)
                return CanGotoUsageTarget(variableUsage as IFbPortUsage);
            else if (variableUsage is IGroupPortUsage)
                return CanGotoUsageTarget(variableUsage as IGroupPortUsage);
            else if (variableUsage is IAliasDeviceIoUsage)
                return CanGotoUsageTarget(variableUsage as IAliasDeviceIoUsage);

            return false;
        }

        /// <summary>
        /// The check is repeated because Execute can be invoked without a fresh CanExecute, and the
        /// model may have changed since the last query.
        /// </summary>
        private void GotoUsageTarget(object param)
        {
            var variableUsage = param as IVariableUsage;
            if (CanGotoUsageTarget(variableUsage))
            {
                if (variableUsage is IFbPortUsage)
                     GotoUsageTarget(variableUsage as IFbPortUsage);
                else if (variableUsage is IGroupPortUsage)
                     GotoUsageTarget(variableUsage as IGroupPortUsage);
                else if (variableUsage is IAliasDeviceIoUsage)
                    GotoUsageTarget(variableUsage as IAliasDeviceIoUsage);
            }
        }
        #endregion

        #region FbPortUsage Navigation
        
        /// <summary>
        /// The using object must be a FunctionBlockPort that is neither deleted nor being deleted,
        /// in a store that is not serializing, in undo/redo/rollback or inside an active
        /// transaction.
        /// </summary>
        private Boolean CanGotoUsageTarget(IFbPortUsage usage)
        {
            if (null == usage || null == usage.UsingObject)
                return false;

            var port = usage.UsingObject as FunctionBlockPort;

            var isVlaid = null != port && null != port.Store && !port.IsDeleted && !port.IsDeleting &&
                 null != port.Store && !port.Store.InSerializationTransaction &&
                 !port.Store.InUndoRedoOrRollback && !port.Store.TransactionActive;

            // Package and project node are only required when the port has no safety application
            // or its application passes IsFileExtensionSalCallback; otherwise they are not checked
            // here.
            if(null != port && (null == port.SafetyApplication || port.SafetyApplication.IsFileExtensionSalCallback()))
                 isVlaid = isVlaid && (null != Package && null != SafetyProjectNode);

            // Only the concrete FbPortUsage type must also have a presented shape; other
            // IFbPortUsage implementations skip this check.
            if (usage is FbPortUsage)
                isVlaid = isVlaid && (null != GetGotoUsageTargetShape(usage as FbPortUsage));

            return isVlaid;
        }

        /// <summary>
        /// Open is given the project node so the editor that owns the port is activated; its result
        /// replaces the port, a null result stops navigation, and the shape is looked up on the
        /// returned port.
        /// </summary>
        private void GotoUsageTarget(IFbPortUsage usage)
        {
            if (null == usage)
                return;

            var port = usage.UsingObject as FunctionBlockPort;

            //Activate Editor of Port Usage owner
            port = port.Open(SafetyProjectNode);
            if (null != port)
            {
                var logicalViewGuid = VSConstants.LOGVIEWID_Primary;
                var shapeElement = GetGotoUsageTargetShape(port);
                Package.Locator.NavigateTo(logicalViewGuid, shapeElement);
            }
        }

        /// <summary>
        /// Returns null when the usage or its port is null, or when no FunctionBlockPortShape
        /// presents the port.
        /// </summary>
        private FunctionBlockPortShape GetGotoUsageTargetShape(FbPortUsage usage)
        {
            FunctionBlockPortShape shape = null;
            if (null != usage && null != usage.FunctionBlockPort)
            {
                shape = GetGotoUsageTargetShape(usage.FunctionBlockPort);
            }
            return shape;
        }

        /// <summary>
        /// A port may have several presentation elements; only the first of type
        /// FunctionBlockPortShape is used.
        /// </summary>
        private FunctionBlockPortShape GetGotoUsageTargetShape(FunctionBlockPort port)
        {
            FunctionBlockPortShape shape = null;

            if (null != port)
            {
                shape = PresentationViewsSubject.GetPresentation(port).OfType<FunctionBlockPortShape>().FirstOrDefault();
            }

            return shape;
        }
        #endregion

        #region GroupPortUsage Navigation
        
        /// <summary>
        /// Same liveness checks as for function block ports, applied to a TwinSAFEGroupAliasPort,
        /// but here the package and project node are always required because navigation uses the
        /// package's locator and tool window.
        /// </summary>
        private Boolean CanGotoUsageTarget(IGroupPortUsage usage)
        {
            if (null == usage || null == usage.UsingObject)
                return false;

            var port = usage.UsingObject as TwinSAFEGroupAliasPort;
            return null != port && null != port.Store && !port.IsDeleted && !port.IsDeleting &&
                 null != port.Store && !port.Store.InSerializationTransaction &&
                 !port.Store.InUndoRedoOrRollback && !port.Store.TransactionActive &&
                 null != Package && null != SafetyProjectNode;
        }

        /// <summary>
        /// Runs in steps that each stop silently on null: open the port's owner editor, find the
        /// diagram of the enclosing safety application, open and show its primary view, get the
        /// VariableMappingToolWindow, and navigate it only when the control returns at least one
        /// target element.
        /// </summary>
        private void GotoUsageTarget(IGroupPortUsage usage)
        {
            if (null == usage)
                return;
            
            var port = usage.UsingObject as TwinSAFEGroupAliasPort;

            //Activate Editor of Port Usage owner
            port = port.Open(SafetyProjectNode);
            if (null != port)
            {
                var logicalViewGuid = VSConstants.LOGVIEWID_Primary;
                var shapeElement = GetGotoUsageTargetShape(port);
                if (null != shapeElement)
                {
                    //Activate Variable Mapping Overview
                    var logicalView = Package.Locator.FindAndOpenDocView(logicalViewGuid, shapeElement);
                    if (null != logicalView)
                    {
                        logicalView.Show();
                        var variableMappingToolWindow = Package.GetToolWindow(typeof(VariableMappingToolWindow), true) as VariableMappingToolWindow;
                        if (null != variableMappingToolWindow)
                        {
                            // The mapping control takes a collection of group ports, so the single
                            // port is wrapped in a one-element array.
                            var groupPorts = new[] { port };
                            var navigationTargets = variableMappingToolWindow.VariableMappingControl.GetNavigationModelElements(groupPorts);
                            if (null != navigationTargets && navigationTargets.Any())
                            {
                                variableMappingToolWindow.Show();
                                variableMappingToolWindow.NavigateTo(navigationTargets);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks from the group port to itself or its nearest SafetyApplication ancestor and
        /// returns that application's first Diagram presentation; null when either is missing. The
        /// diagram, not a port shape, is what the locator opens.
        /// </summary>
        private Diagram GetGotoUsageTargetShape(TwinSAFEGroupAliasPort groupPort)
        {
            Diagram targetShape = null;

            var safetyApplication = groupPort.GetSelfOrNextAncestorOfType<SafetyApplication>();
            if (null != safetyApplication)
            {
                 targetShape = PresentationViewsSubject.GetPresentation(safetyApplication).OfType<Diagram>().FirstOrDefault();
            }
            return targetShape;
        }
        #endregion

        #region IAliasDeviceIoUsage

        /// <summary>
        /// Navigable exactly when GetGotoTarget resolves the usage to an IO that has an alias
        /// device.
        /// </summary>
        private Boolean CanGotoUsageTarget(IAliasDeviceIoUsage usage)
        {
            return null != GetGotoTarget(usage);
        }

        /// <summary>
        /// The target is resolved again instead of reused from CanExecute; a device without a
        /// safety file node or document manager ends the command without feedback.
        /// </summary>
        private void GotoUsageTarget(IAliasDeviceIoUsage usage)
        {
            var target = GetGotoTarget(usage);
            var device = target != null ? target.AliasDevice : null;

            if (null == device || null == device.SafetyFileNode)
                return;

            //Activate Editor

            var documentManager = device.SafetyFileNode.GetDocumentManager();
            if (null == documentManager)
                return;

            // Internal IOs of the device sit on the local process image tab and every other IO sits
            // on the process image tab, so the tab is chosen by membership in InternalIOs.
            var tabType = (null != device.InternalIOs && device.InternalIOs.Contains(target))
                              ? AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalProcessImageTab
                              : AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab;

            // Holds a COM IUnknown pointer to the document data; the finally block releases it so
            // the reference taken by GetIUnknownForObject is balanced even when opening fails.
            IntPtr docData = IntPtr.Zero;
            try
            {
                bool notUsed, editorCaption;
                uint editorType;
                IVsPersistDocData persistData;
                // The notUsed variable receives two out values that are ignored; docData stays
                // IntPtr.Zero when the document has no persist data object.
                documentManager.GetDocInfo(out notUsed, out editorCaption, out notUsed, out editorType, out persistData);
                if (null != persistData)
                {
                    docData = Marshal.GetIUnknownForObject(persistData);
                }

                IVsWindowFrame windowFrame;
                var logicalViewGuid = VSConstants.LOGVIEWID_Primary;
                // Opens the primary view in a shown window frame; only on success is the frame's
                // document view read, and only an AliasDeviceDocView is switched to the chosen tab
                // for the device.
                var hr = documentManager.Open(ref logicalViewGuid, docData, out windowFrame, WindowFrameShowAction.Show);
                if (ErrorHandler.Succeeded(hr) && null != windowFrame)
                {
                    object documentViewObject;
                    windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out documentViewObject);
                    var aliasDeviceDocView = documentViewObject as AliasDeviceDocView;
                    if (null != aliasDeviceDocView)
                    {
                        aliasDeviceDocView.ActivateViewModel(tabType, device);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception is written to trace output with the intended tab and then
                // swallowed; the command does not rethrow.
                System.Diagnostics.Trace.WriteLine("Could not switch to tab " + tabType.ToString());
            }
            finally
            {
                if (IntPtr.Zero != docData)
                {
                    Marshal.Release(docData);
                }
            }
        }

        /// <summary>
        /// Returns null when the project node is null, disposed or closed, when Resolve finds
        /// nothing, or when the resolved IO has no alias device.
        /// </summary>
        private IAliasDeviceIO GetGotoTarget(IAliasDeviceIoUsage usage)
        {
            IAliasDeviceIO target = null;

            if (null != SafetyProjectNode && !SafetyProjectNode.IsDisposed && !SafetyProjectNode.IsClosed)
            {
                var localTarget = usage.Resolve(SafetyProjectNode);
                if (null != localTarget && null != localTarget.AliasDevice)
                {
                    target = localTarget;
                }
            }
            return target;
        }
        #endregion
    }
    #endregion

    #region DeleteVariableUsageCommand

    /// <summary>
    /// Removes a variable usage from its variable, or deletes a GlobalVariableReference together
    /// with the usage it stands for, as one undoable step.
    /// </summary>
    internal class DeleteVariableUsageCommand : ICommand
    {
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        public SafetyApplicationLanguagePackage Package
        {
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

        public DeleteVariableUsageCommand(SafetyProjectNode safetyProjectNode)
        {
            SafetyProjectNode = safetyProjectNode;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return CanDeleteUsage(parameter);
        }

        public virtual void Execute(object parameter)
        {
            DeleteUsage(parameter);
        }

        #endregion

        #region VariableUsage Delete

        /// <summary>
        /// The parameter is tried first as an IVariableUsage, then as a GlobalVariableReference;
        /// anything else, including null, cannot be deleted.
        /// </summary>
        private Boolean CanDeleteUsage(object param)
        {
            var variableUsage = param as IVariableUsage;
            if (null != variableUsage)
            {
                return CanDeleteUsage(variableUsage);
            }

            var globalVariableReference = param as GlobalVariableReference;
            if (null != globalVariableReference)
            {
                return CanDeleteUsage(globalVariableReference);
            }

            return false;
        }

        /// <summary>
        /// Conditions shared by every usage kind: the usage belongs to a usage collection, the
        /// project has a target system handler whose online view is not active, and the node has a
        /// site, which later supplies the error dialog and the undo service.
        /// </summary>
        private Boolean CanDeleteUsage(IVariableUsage variableUsage)
        {
            if (null == variableUsage || null == variableUsage.VariableUsages)
                return false;

            if(null == SafetyProjectNode || null == SafetyProjectNode.TargetSystemHandler || SafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
                return false;

            if (null == SafetyProjectNode || null == SafetyProjectNode.Site )
                return false;

            var fbPortUsage = variableUsage as IFbPortUsage;
            if (null != fbPortUsage)
            {
                return CanDeleteUsage(fbPortUsage);
            }

            var groupPortUsage = variableUsage as IGroupPortUsage;
            if (null != groupPortUsage)
            {
                return CanDeleteUsage(groupPortUsage);
            }

            var aliasDeviceIoUsage = variableUsage as IAliasDeviceIoUsage;
            if (null != aliasDeviceIoUsage)
            {
                return CanDeleteUsage(aliasDeviceIoUsage);
            }

            // Usage kinds other than the three handled above cannot be deleted.
            return false;
        }
        #endregion

        #region FbPortUsage Delete

        /// <summary>
        /// A concrete VariableUsage whose safety application comes from a user function block
        /// library is refused; every other function block port usage passes.
        /// </summary>
        private Boolean CanDeleteUsage(IFbPortUsage usage)
        {
            bool isVlaid = true;
            VariableUsage varUsage = usage as VariableUsage;
            if (null != varUsage
                && null != varUsage.SafetyApplication
                && varUsage.SafetyApplication.IsFromUserFbLibrary)
                isVlaid = false;
                return isVlaid;
        }
        #endregion

        #region GroupPortUsage Delete

        /// <summary>
        /// Group port usages add no condition beyond the shared checks in the caller.
        /// </summary>
        private Boolean CanDeleteUsage(IGroupPortUsage usage)
        {
            return true;
        }
        #endregion

        #region IAliasDeviceIoUsage

        /// <summary>
        /// Alias device IO usages likewise add no condition beyond the shared checks.
        /// </summary>
        private Boolean CanDeleteUsage(IAliasDeviceIoUsage usage)
        {
            return true;
        }
        #endregion

        #region GlobalVariableReference Delete

        /// <summary>
        /// The reference must be neither deleted nor being deleted and sit in a safety application
        /// that is not serializing, not in undo/redo/rollback, not in online data view, not from a
        /// user function block library, and that has a resolver for the referenced variable.
        /// </summary>
        private Boolean CanDeleteUsage(GlobalVariableReference globalVariableReference)
        {
            var safetyApplication = globalVariableReference.GetSelfOrNextAncestorOfType<SafetyApplication>();
            return null != globalVariableReference && null != globalVariableReference.Store &&
                   !globalVariableReference.IsDeleted && !globalVariableReference.IsDeleting 
                   && null != safetyApplication
                   && safetyApplication.Store != null
                   && !safetyApplication.Store.InSerializationTransaction
                   && !safetyApplication.Store.InUndoRedoOrRollback
                   && !safetyApplication.IsInOnlineDataView
                   && !safetyApplication.IsFromUserFbLibrary
                   && null != safetyApplication.GlobalVariableReferenceResolver;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Handles two paths. A deletable usage is processed and the method returns, so the global
        /// variable reference path runs only when the usage check fails.
        /// </summary>
        private void DeleteUsage(object param)
        {
            var variableUsage = param as IVariableUsage;
            if (CanDeleteUsage(variableUsage))
            {
                bool canContinueDelete = true;
                // Both editor checks run even when the first one fails, so every needed file gets
                // an open attempt before the single error dialog is shown.
                if (!EnsureOwnEditorOpened(variableUsage))
                {
                    canContinueDelete = false;
                }

                if (!EnsureOtherEditorOpened(variableUsage))
                {
                    canContinueDelete = false;
                }

                if (!canContinueDelete)
                {
                    const Boolean showDetails = true;
                    string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                    const string dependencies = null;
                    ScrollableMessageDialog.ShowModal(SafetyProjectNode.Site, message, dependencies, showDetails, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The undo entry is named after the variable that owns the usage.
                string transactionName = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TransactionName_ChangedVariable, variableUsage.VariableUsages.Variable.Name);
                // A global linked undo groups the changes made in all affected documents under one
                // entry. If the service is unavailable, the removal still runs but without the
                // group.
                var linkedUndoTransactionManager = SafetyProjectNode.Site.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (null != linkedUndoTransactionManager)
                {
                    linkedUndoTransactionManager.OpenLinkedUndo((uint)LinkedTransactionFlags2.mdtGlobal, transactionName);
                }

                try
                {
                    if (variableUsage is IFbPortUsage)
                        DeleteUsage(variableUsage as IFbPortUsage);
                    else if (variableUsage is IGroupPortUsage)
                        DeleteUsage(variableUsage as IGroupPortUsage);
                    else if (variableUsage is IAliasDeviceIoUsage)
                        DeleteUsage(variableUsage as IAliasDeviceIoUsage);

                    if (null != linkedUndoTransactionManager)
                    {
                        linkedUndoTransactionManager.CloseLinkedUndo();
                    }
                }
                catch
                {
                    // Any exception aborts the linked undo and is then swallowed, so the command
                    // itself reports no error.
                    if (null != linkedUndoTransactionManager)
                    {
                        linkedUndoTransactionManager.AbortLinkedUndo();
                    }
                }
                return;
            }

            var globalVariableReference = param as GlobalVariableReference;
            if (CanDeleteUsage(globalVariableReference))
            {
                var safetyApplication = globalVariableReference.GetSelfOrNextAncestorOfType<SafetyApplication>();
                GlobalVariable variable = null;
                // The resolver looks up the variable the reference points to. A variable that is
                // found must also open in its editor, otherwise the error dialog is shown before
                // any change. A reference that resolves to nothing is still deleted, and the undo
                // entry then uses its LastKnownPath.
                variable = safetyApplication.GlobalVariableReferenceResolver.Resolve<GlobalVariable>(globalVariableReference);
                if (null != variable)
                {
                    variable = safetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariable>(variable);
                    if (null == variable)
                    {
                        const Boolean showDetails = true;
                        string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                        const string dependencies = null;
                        ScrollableMessageDialog.ShowModal(SafetyProjectNode.Site, message, dependencies, showDetails, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                string transactionName = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TransactionName_ChangedVariable,
                                                       null != variable
                                                           ? variable.Name
                                                           : globalVariableReference.LastKnownPath);
                var linkedUndoTransactionManager = SafetyProjectNode.Site.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (null != linkedUndoTransactionManager)
                {
                    linkedUndoTransactionManager.OpenLinkedUndo((uint)LinkedTransactionFlags2.mdtGlobal, transactionName);
                }

                try
                {
                    //Delete Variable Usage
                    if (null != variable)
                    {
                        // Only group port and function block port references remove a usage from
                        // the variable; other reference types go straight to deleting the element.
                        if (globalVariableReference is GroupPortGlobalVariableReference)
                        {
                            var groupPort = (globalVariableReference as GroupPortGlobalVariableReference).TwinSAFEGroupAliasPort;
                            variable.Remove(groupPort, SafetyProjectNode);
                        }
                        else if (globalVariableReference is FbPortGlobalVariableReference)
                        {
                            var fbPort = (globalVariableReference as FbPortGlobalVariableReference).FunctionBlockPort;
                            variable.Remove(fbPort, SafetyProjectNode);
                        }
                    }

                    // then delete the GlobalVariableReference
                    if (!globalVariableReference.IsDeleted && !globalVariableReference.IsDeleting)
                    {
                        using (Transaction t = globalVariableReference.Store.TransactionManager.BeginTransaction(transactionName))
                        {
                            globalVariableReference.Delete();
                            t.Commit();
                        }
                    }

                    if (null != linkedUndoTransactionManager)
                    {
                        linkedUndoTransactionManager.CloseLinkedUndo();
                    }
                }
                catch
                {
                    if (null != linkedUndoTransactionManager)
                    {
                        linkedUndoTransactionManager.AbortLinkedUndo();
                    }
                }
            }
        }

        /// <summary>
        /// Each kind-specific delete passes the usage and the project node back to its owning usage
        /// collection; the three methods differ only in the parameter type.
        /// </summary>
        private void DeleteUsage(IFbPortUsage usage)
        {
            if (null != usage && null != usage.VariableUsages)
            {
                usage.VariableUsages.Remove(usage, SafetyProjectNode);
            }
        }

        private void DeleteUsage(IGroupPortUsage usage)
        {
            if (null != usage && null != usage.VariableUsages)
            {
                usage.VariableUsages.Remove(usage, SafetyProjectNode);
            }
        }

        private void DeleteUsage(IAliasDeviceIoUsage usage)
        {
            if (null != usage && null != usage.VariableUsages)
            {
                usage.VariableUsages.Remove(usage, SafetyProjectNode);
            }
        }
        #endregion

        #region Editors

        /// <summary>
        /// Concrete VariableUsage instances need nothing opened. For other usages, the variable's
        /// container must be a GlobalVariableList with a file node in the project's global
        /// variables directory, and that file is opened through GlobalVariableListDocData. Any
        /// missing link returns false and blocks the delete.
        /// </summary>
        private Boolean EnsureOwnEditorOpened(IVariableUsage varUsage)
        {
            if (null == varUsage)
                return false;

            if (varUsage is VariableUsage)
                return true;

            if (null == varUsage.VariableUsages || null == varUsage.VariableUsages.Variable || null == varUsage.VariableUsages.Variable.VariableContainer)
                return false;

            var list = varUsage.VariableUsages.Variable.VariableContainer as GlobalVariableList;
            if (null == list)
                return false;

            if (null == SafetyProjectNode || null == SafetyProjectNode.GlobalVariablesDirectory)
                return false;

            var fileNode = SafetyProjectNode.GlobalVariablesDirectory.GetFileNode(list) as SafetyFileNode;
            if (null == fileNode)
                return false;

            // Success means only that a non-null doc data object was returned.
            GlobalVariableListDocData docData = GlobalVariableListDocData.Open(fileNode, true, false);
            return null != docData;
        }

        /// <summary>
        /// Opens the editor of the element that uses the variable; function block and group port
        /// usages are delegated, while alias device IO and other kinds need nothing and return
        /// true.
        /// </summary>
        private Boolean EnsureOtherEditorOpened(IVariableUsage variableUsage)
        {
            if (null == variableUsage)
                return false;

            if (variableUsage is IFbPortUsage)
                return EnsureOtherEditorOpened(variableUsage as IFbPortUsage);
            else if (variableUsage is IGroupPortUsage)
                return EnsureOtherEditorOpened(variableUsage as IGroupPortUsage);

            return true;
        }

        /// <summary>
        /// A usage that resolves to no port returns true, since there is no using editor to open; a
        /// resolved port counts only if Open returns a shape.
        /// </summary>
        private Boolean EnsureOtherEditorOpened(IFbPortUsage variableUsage)
        {
            if (null == variableUsage)
                return false;

            IFbPortUsageResolver fbPortUsageResolver = new FbPortUsageResolver(SafetyProjectNode);
            var port = fbPortUsageResolver.Resolve(variableUsage);
            if (null == port)
                return true;

            //Activate Editor of Port Usage owner
            var shape = fbPortUsageResolver.Open(port);
            return null != shape;
        }

        /// <summary>
        /// Same rule as for function block ports, using the group port resolver.
        /// </summary>
        private Boolean EnsureOtherEditorOpened(IGroupPortUsage variableUsage)
        {
            if (null == variableUsage)
                return false;

            IGroupPortUsageResolver groupPortUsageResolver = new GroupPortUsageResolver(SafetyProjectNode);
            var port = groupPortUsageResolver.Resolve(variableUsage);
            if (null == port)
                return true;

            //Activate Editor of Port Usage owner
            var shape = groupPortUsageResolver.Open(port);
            return null != shape;
        }
        #endregion
    }
    #endregion
}
