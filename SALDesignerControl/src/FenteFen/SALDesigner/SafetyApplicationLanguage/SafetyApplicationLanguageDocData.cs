#pragma warning disable 1591
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters;
using Privalix.SALDesigner.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using VSVersionSpecific = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region SafetyApplicationLanguageDocData

    /// <summary>
    /// This class controls the document data and encapsulation of the data model for the SAL file
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
    [ComVisible(true)]
    internal class SafetyApplicationLanguageDocData : SafetyApplicationLanguageDocDataBase, IVsExtensibleObject, VsTextBuffer, IVsTextBuffer, IVsTextImage, VsTextImage
    {
        private bool mLinkedTransactionStarted;

        #region SafetyProjectNodeUsedByTempUserFbFromLibrary

        private SafetyProjectNode mSafetyProjectNodeUsedByTempUserFbFromLibrary;

        /// <summary>
        /// A null value is ignored, so once set the project node cannot be cleared through this
        /// setter. Setting it reattaches the user function block resolver and the diagram option
        /// callbacks to that project.
        /// </summary>
        internal SafetyProjectNode SafetyProjectNodeUsedByTempUserFbFromLibrary
        {
            get
            {
                return mSafetyProjectNodeUsedByTempUserFbFromLibrary;
            }
            set
            {
                if (value != null)
                {
                    mSafetyProjectNodeUsedByTempUserFbFromLibrary = value;

                    var app = RootElement as SafetyApplication;

                    if (app is not null)
                    {
                        app.UserFunctionBlockResolver = new UserFunctionBlockResolver(mSafetyProjectNodeUsedByTempUserFbFromLibrary);
                    }

                    SafetyApplicationLanguagePackage package = mSafetyProjectNodeUsedByTempUserFbFromLibrary.Package as SafetyApplicationLanguagePackage;

                    if (app is not null && package is not null)
                    {
                        app.HighlightFbPortsAndConnectorsCallback = () => package.TwinSafeOptionsGroupDiagramEditor.HighlightFbPortsAndConnectors;
                        app.ActivateKeyboardNavigationCallback = () => package.TwinSafeOptionsGroupDiagramEditor.ActivateKeyboardNavigation;
                    }
                }
            }
        }

        #endregion


        #region CanEdit

        internal bool CanEdit { get; set; } = false;

        #endregion


        #region Implement IVsExtensibleObject

        /// <summary>
        /// Implement IVsExtensibleObject.GetAutomationObject() to return null, since we do not have the code model
        /// classes to go along with this code.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="extensibleObject"></param>
        /// <returns></returns>
        public int GetAutomationObject(string propertyName, out object extensibleObject)
        {
            extensibleObject = null;
            return VSConstants.S_OK;
        }

        #endregion


        #region QuerySaveFile(), QueryEditFile()

        /// <summary>
        /// This is an event that is fired when you select the save as menu or any other file prompt events
        /// occur that fall into the "Save" category.
        /// </summary>
        /// <remarks/>
        /// <param name="fileName"/>
        /// <param name="querySaveFlags"/>
        /// <returns/>
        public override QuerySaveResult QuerySaveFile(string fileName, tagVSQuerySaveFlags querySaveFlags)
        {
            // While CanEdit is false, the save is skipped without an error, so the surrounding
            // save operation carries on with its other documents.
            if (CanEdit)
            {
                return base.QuerySaveFile(fileName, querySaveFlags);
            }
            else
            {
                return new QuerySaveResult(tagVSQuerySaveResult.QSR_NoSave_Continue);
            }
        }

        /// <summary>
        /// This is an event that is fired when editing any file in the project. You can manipulate a flag here
        /// to make the project window program go into "checkout" mode.
        /// </summary>
        /// <remarks/>
        /// <param name="fileName"/>
        /// <param name="vsQueryEditFlags"/>
        /// <returns/>
        public override QueryEditResult QueryEditFile(string fileName, tagVSQueryEditFlags vsQueryEditFlags)
        {
            // Editing is allowed only while CanEdit is set, and then always through source
            // control. Disallowing in-memory edits forces a checkout before editing, and clearing
            // the silent and no-prompt flags keeps the source control prompts visible.
            if (CanEdit)
            {
                // In-memory edits are not allowed, so that source control gets the chance to check the file out.
                tagVSQueryEditFlags flags = vsQueryEditFlags | tagVSQueryEditFlags.QEF_DisallowInMemoryEdits;

                // We do not want to hide the source control mechanism from the user altogether.
                flags &= ~(tagVSQueryEditFlags.QEF_ForceEdit_NoPrompting | tagVSQueryEditFlags.QEF_SilentMode);
                return base.QueryEditFile(fileName, flags);
            }
            else
            {
                // A read-only document refuses the edit and also reports that in-memory edits are
                // not allowed.
                return new QueryEditResult(tagVSQueryEditResult.QER_EditNotOK,
                                           tagVSQueryEditResultFlags.QER_InMemoryEditNotAllowed);
            }
        }

        #endregion


        #region Save See#190 for details!

        /// <summary>
        /// Overidden.
        /// Do not allow saving on *.sal and *.ufb files, but ensure, that saving is possible during VS-Internal Save() cal, which
        /// is called for example by Project -> Save.
        /// </summary>
        /// <param name="fileName"></param>
        protected override void Save(string fileName)
        {
            // Without a SafetyApplication root, nothing is written at all.
            var app = RootElement as SafetyApplication;

            if (app is null)
            {
                return;
            }

            // IsInSaving is set for the duration of the base save and reset in finally. This way
            // the flag cannot stay set after a failed save, where it would affect later edits.
            try
            {
                app.IsInSaving = true;
                base.Save(fileName);
            }
            finally
            {
                app.IsInSaving = false;
            }
        }

        #endregion

        #region SaveDocDataToFile()
        /// <summary>
        /// Overridden.
        /// Saving *.sal files using SaveAs or silent save is not supported.
        /// </summary>
        /// <param name="saveOptions"></param>
        /// <param name="fileName"></param>
        /// <param name="saveCanceled"></param>
        /// <param name="uiShell"></param>
        /// <returns></returns>
        protected override int SaveDocDataToFile(VSSAVEFLAGS saveOptions, out string fileName, out int saveCanceled, IVsUIShell uiShell)
        {
            // For .sal files, Save As and silent save are refused by throwing. Every other save
            // mode, and every other extension, goes to the base implementation. The extension
            // comparison is case-sensitive.
            if (saveOptions == VSSAVEFLAGS.VSSAVE_SaveAs || saveOptions == VSSAVEFLAGS.VSSAVE_SilentSave)
            {
                if (Path.GetExtension(FileName) == ".sal")
                {
                    throw new NotSupportedException(string.Format(VSVersionSpecific.Resources.SaveCmdNotSupportedForFileExtension, VSVersionSpecific.Resources.SaveAsCmdMoniker, @".sal"));
                }
            }

            // A changed user FB in use by blocks: the user chooses (UserFbHandler.CanUpdateUserFbs)
            // to update only, to overwrite the users after the save, or to save the changes as.
            int userFbSaveChoice = -1;
            if (Path.GetExtension(FileName) == ".ufb" && GetHierarchyNode() is SafetyFileNode userFbNode)
            {
                userFbSaveChoice = GetCurrentSafetyProjectNode().UserFbHandler.CanUpdateUserFbs(userFbNode, this);
                if (userFbSaveChoice == 2)
                    saveOptions = VSSAVEFLAGS.VSSAVE_SaveAs;
            }

            int result = base.SaveDocDataToFile(saveOptions, out fileName, out saveCanceled, uiShell);
            if (userFbSaveChoice == 1 && saveCanceled == 0)
                GetCurrentSafetyProjectNode().UserFbHandler.OverwriteUserFbs(fileName);
            return result;
        }
        #endregion

        #region OnDocumentSaving()
        /// <summary>
        /// Overridden.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentSaving(EventArgs e)
        {
            // The cross-reference paths are refreshed before the base save runs, so the file on
            // disk holds the current paths and not those from the last load.
            TryUpdateFunctionBlockPortReferencesLastKnownPaths();
            TryUpdateGlobalVariableReferencesLastKnownPaths();

            base.OnDocumentSaving(e);
        }
        #endregion        

        #region OnDocumentSaved()

        /// <summary>
        /// Overridden.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentSaved(EventArgs e)
        {
            // The base save completes first, so the handlers notified below already see the saved
            // file.
            base.OnDocumentSaved(e);

            // Listeners on the application language handler are told that a .sal file changed, so
            // they can pick up its new content.
            if (Path.GetExtension(FileName) == ".sal")
            {
                GetCurrentSafetyProjectNode()?.ApplicationLanguageHandler.OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangChanged, FileName);
            }

            if (Path.GetExtension(FileName) == ".ufb") // required, because *.ufb files are not represented by a hierarchy node
            {
                // or the debugger resolver depends on all user function block's timestamps/ids.
                GetCurrentSafetyProjectNode()?.UserFbHandler.OnUserFbHandlerChanged(UserFbChangedType.UserFbChanged, FileName);
            }
        }

        #endregion


        #region FormatList

        protected override string FormatList
        {
            get
            {
                // A .ufb file offers its own file filter in save dialogs. Every other extension
                // uses the base list.
                if (Path.GetExtension(FileName) == ".ufb")
                {
                    return "Safety User Functionblock (*.ufb) | *.ufb";
                }
                return base.FormatList;
            }
        }

        #endregion


        #region OnDocumentLoaded(System.EventArgs e)

        /// <summary>
        /// Is called when the document is loaded, before the designer related code is executed
        /// </summary>
        protected override void OnDocumentLoaded()
        {
            // CanEdit is set first so that the resolvers and fix-ups below can change the model.
            // Only a .ufb file without a hierarchy node is switched back to read-only further
            // down.
            CanEdit = true;

            // These resolvers must be in place before the upgrade and fix-up steps below, which
            // resolve references through the application.
            SetGlobalRefLinkResolver();
            SetAliasDeviceIoUsageResolver();
            SetGlobalVariableReferenceResolver();

            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode hn = GetHierarchyNode() as SafetyFileNode;
            // The base load handler runs only for files that belong to a project node. A .ufb
            // opened without a node gets no base load handling, is treated as not being a .sal
            // file, and stays read-only.
            if (app is not null && hn is not null)
            {
                app.IsFileExtensionSalCallback = () => Path.GetExtension(hn.Url).CompareTo(".sal") == 0;
                base.OnDocumentLoaded();
            }
            else if (app is not null && hn is null && Path.GetExtension(FileName) == ".ufb")
            {
                app.IsFileExtensionSalCallback = () => false;

                CanEdit = false;
            }

            var spn = hn is not null ? hn.ProjectMgr as SafetyProjectNode : null;
            // Old files are upgraded here only when a project node is known. Without one, the
            // alias device directory that the conversion needs is not available.
            if (app is not null && spn is not null && app.NeedsFixConnectionShutdownConnIds())
            {
                _ = spn.AliasDeviceDirectory;
                app.FixConnectionShutdownConnIds(spn.AliasDeviceDirectory, out _, out _);
            }

            // The multi-variable upgrade is applied only to .sal files. It needs the project's
            // application language as the source of variable definitions.
            if (app is not null && app.IsFileExtensionSalCallback() && spn is not null && app.NeedsUpgradeFromPreMultiVariableUsage())
            {
                _ = spn.AliasDeviceDirectory;

                _ = spn.ApplicationLanguageHandler?.ApplicationLanguage;
                app.UpgradeFromPreMultiVariableUsage(spn.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl, spn.AliasDeviceDirectory);
            }

            // Missing TwinSAFE group ports are created for .sal files only. User function block
            // files do not carry group ports.
            if (app is not null && app.IsFileExtensionSalCallback())
            {
                EnsureExistenceTwinSAFEGroupAliasPorts();
            }

            // #165 Wrong variable usage of "free" variables 
            if (spn is not null && spn.ErrorListHandler is not null)
            {
                TasksToModelsHelper.ResetModel(app);
                TasksToModelsHelper.UpdateModel(app, spn.ErrorListHandler.OfType<IVsTaskItem>());
            }

            DomainClassInfo fbSubject = Store.DomainDataDirectory.FindDomainClass(typeof(FunctionBlockBase));
            DomainClassInfo varUsgBasSubject = Store.DomainDataDirectory.FindDomainClass(typeof(VariableUsagesHasUsages));
            DomainPropertyInfo networkName = Store.DomainDataDirectory.FindDomainProperty(Network.NetworkNameDomainPropertyId);
            DomainPropertyInfo fbInstanceName = Store.DomainDataDirectory.FindDomainProperty(FunctionBlockBase.InstanceNameDomainPropertyId);
            // Every handler is removed before it is added. A repeated load of the same document
            // data therefore never ends up with double subscriptions, which would, for example,
            // prompt twice for an unused variable.
            Store.EventManagerDirectory.TransactionBeginning.Remove(TransactionBeginningHandler);
            Store.EventManagerDirectory.TransactionRolledBack.Remove(TransactionRollbackHandler);
            Store.EventManagerDirectory.TransactionCommitted.Remove(TransactionCommitHandler);
            Store.EventManagerDirectory.ElementDeleted.Remove(fbSubject, ElementDeletedHandler);
            Store.EventManagerDirectory.ElementDeleted.Remove(varUsgBasSubject, ElementDeletedHandler);
            Store.EventManagerDirectory.ElementPropertyChanged.Remove(networkName, NetworkNameChanged);
            Store.EventManagerDirectory.ElementPropertyChanged.Remove(fbInstanceName, FbInstanceNameChanged);

            Store.EventManagerDirectory.ElementDeleted.Add(fbSubject, ElementDeletedHandler);
            Store.EventManagerDirectory.ElementDeleted.Add(varUsgBasSubject, ElementDeletedHandler);
            Store.EventManagerDirectory.ElementPropertyChanged.Add(networkName, NetworkNameChanged);
            Store.EventManagerDirectory.ElementPropertyChanged.Add(fbInstanceName, FbInstanceNameChanged);

            Store.EventManagerDirectory.TransactionBeginning.Add(TransactionBeginningHandler);
            Store.EventManagerDirectory.TransactionRolledBack.Add(TransactionRollbackHandler);
            Store.EventManagerDirectory.TransactionCommitted.Add(TransactionCommitHandler);

            // Remove-then-add keeps exactly one undo/redo guard registered, however often the
            // document is loaded.
            Store.UndoManager.RemoveCanUndoRedoCallback(CanUndoRedo);
            Store.UndoManager.AddCanUndoRedoCallback(CanUndoRedo);

            SetTwinSafeOptionCallbacks();
            SetFbPortAssignmentEditor();
            SetUserFunctionBlockResolvers();
            SetDebuggerResolver();

            if (app is not null)
            {
                // The online value display is reset and then switched on only when the online view
                // is active and the option asks for it. A user function block from a library has
                // no file node, so it falls back to the project node it was set up with.
                app.ResetShowAlwaysOnlineValuesOnPorts();

                var _spn = spn;
                if (_spn is null)
                _spn = SafetyProjectNodeUsedByTempUserFbFromLibrary;

                if (_spn is not null && _spn.TargetSystemHandler is not null && _spn.TargetSystemHandler.IsOnlineViewActivated)
                {
                    SafetyApplicationLanguagePackage package = _spn.Package as SafetyApplicationLanguagePackage;

                    if (package is not null && package.TwinSafeOptionsGroupDiagramEditor.ShowOnlineValues)
                    {
                        app.SetShowAlwaysOnlineValuesOnPorts(true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The base close runs first, then every callback and resolver that load attached is
        /// detached again. This stops the model from reaching back into the project and package
        /// once the document is gone.
        /// </summary>
        protected override void OnDocumentClosing(EventArgs e)
        {
            base.OnDocumentClosing(e);
            RemoveTwinSafeOptionCallbacks();
            RemoveFbPortAssignmentEditor();
            RemoveGlobalRefLinkResolver();
            RemoveAliasDeviceIoUsageResolver();
            RemoveUserFunctionBlockResolvers();
            RemoveGlobalVariableReferenceResolver();
            RemoveDebuggerResolver();
        }

        /// <summary>
        /// A reload replaces the model, so a running online view is stopped and the project
        /// handlers are told that the file changed. This is the same notification that a save
        /// sends.
        /// </summary>
        protected override void OnDocumentReloaded(EventArgs e)
        {
            base.OnDocumentReloaded(e);
            SafetyProjectNode spn = GetCurrentSafetyProjectNode();

            if (spn is not null)
            {
                spn.TargetSystemHandler.StopOnlineView();

                // For a .sal file, the application language handler is told that the content
                // changed, as after a save.
                if (Path.GetExtension(FileName) == ".sal")
                {
                    GetCurrentSafetyProjectNode().ApplicationLanguageHandler.OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangChanged, FileName);
                }

                // A .ufb file is reported to the user function block handler instead, for the same
                // reason as after a save.
                if (Path.GetExtension(FileName) == ".ufb") // required, because *.ufb files are not represented by a hierarchy node
                {
                    // or the debugger resolver depends on all user function block's timestamps/ids.
                    GetCurrentSafetyProjectNode().UserFbHandler.OnUserFbHandlerChanged(UserFbChangedType.UserFbChanged, FileName);
                }
            }
        }

        /// <summary>
        /// This runs after the base load. It tracks window switches so the tool windows and menu
        /// state follow this document, and it hides comments of collapsed swimlanes. Old error list
        /// items are cleared last.
        /// </summary>
        protected override void OnDocumentLoaded(EventArgs e)
        {
            base.OnDocumentLoaded(e);

            IMonitorSelectionService monSelServ = (IMonitorSelectionService)ServiceProvider.GetService(typeof(IMonitorSelectionService));
            monSelServ.DocumentWindowChanged += new EventHandler<MonitorSelectionEventArgs>(imonselserv_DocumentWindowChanged);

            HideCommentBoxShapeRelateSwimlane();

            ClearErrorListItems();
        }

        /// <summary>
        /// The modeling document store is replaced with the designer's own store type.
        /// </summary>
        protected override ModelingDocStore CreateModelingDocStore(Store store)
        {
            return new SafetyApplicationLanguageModelingDocStore(this.ServiceProvider, store);
        }

        /// <summary>
        /// The validation controller gets no help tool window, only the variable mapping window.
        /// </summary>
        protected override VsValidationController CreateValidationController()
        {
            Type helpToolWindow = null;
            Type variableMappingWindow = typeof(VariableMappingToolWindow);
            return new SafetyApplicationLanguageValidationController(this.ServiceProvider, helpToolWindow, variableMappingWindow);
        }

        /// <summary>
        /// Maps this document to its project hierarchy node through the automation object. It
        /// returns null when the document has no hierarchy or the item is not a safety file item
        /// with the expected adapter, which is the case for user function blocks opened from a
        /// library.
        /// </summary>
        internal HierarchyNode GetHierarchyNode()
        {
            HierarchyNode node = null;

            if (Hierarchy is not null)
            {
                Hierarchy.GetProperty(ItemId, (int)__VSHPROPID.VSHPROPID_ExtObject, out object prop);

                if (!(prop is OASafetyFileItem treeItem))
                {
                    return null;
                }

                if (!(((Microsoft.VisualStudio.Project.Automation.OAProjectItem<Microsoft.VisualStudio.Project.FileNode>)treeItem).Object is TcSafTreeItemAdapter tcSafTreeItemAdapter))
                {
                    return null;
                }

                node = tcSafTreeItemAdapter.Project.NodeFromItemId(tcSafTreeItemAdapter.TreeItemId);
            }

            return node;
        }

        /// <summary>
        /// Returns null whenever the document is not a safety file inside a safety project. Callers
        /// must check for null.
        /// </summary>
        internal SafetyProjectNode GetCurrentSafetyProjectNode()
        {
            HierarchyNode hn = GetHierarchyNode();
            if (hn is null)
            {
                return null;
            }

            SafetyFileNode sfn = hn as SafetyFileNode;
            if (sfn is null)
            {
                return null;
            }

            SafetyProjectNode spn = sfn.ProjectMgr as SafetyProjectNode;

            return spn;
        }

        private SafetyFolderNode GetCurrentGroup()
        {
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            if (sfn is null)
            {
                return null;
            }

            return sfn.GroupNode;
        }

        /// <summary>
        /// Opens one strict linked undo unit per root transaction of the store. This groups the
        /// model change with the changes to other documents that belong to the same step. Nested
        /// transactions are ignored because they belong to a root transaction that is already open.
        /// </summary>
        private void TransactionBeginningHandler(object sender, TransactionBeginningEventArgs e)
        {
            // Start the linked undo process if this is a root transaction
            if (e.Transaction.Parent is null)
            {
                string transactionName = e.Transaction.Name ?? string.Empty;

                // The flag prevents a second linked undo from being opened while one is still
                // open. It also stays set if closing or aborting an earlier unit failed.
                if (!mLinkedTransactionStarted)
                {
                    IVsLinkedUndoTransactionManager LinkedTransactionManager =
                        Store.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                    if (LinkedTransactionManager is not null)
                    {
                        // The flag is set only when OpenLinkedUndo succeeds, so a failed open
                        // never leads to a later close or abort call.
                        mLinkedTransactionStarted =
                            ErrorHandler.Succeeded(LinkedTransactionManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict,
                                                                    transactionName));
                    }
                }
            }
        }

        private void TransactionRollbackHandler(object sender, TransactionRollbackEventArgs e)
        {
            // If this is the root of the transaction, cancel any linked undo processes
            if (e.Transaction.Parent is null && mLinkedTransactionStarted)
            {
                IVsLinkedUndoTransactionManager LinkedTransactionManager =
                    Store.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (LinkedTransactionManager is not null)
                {
                    // The flag is cleared only when the abort succeeds. After a failed abort the
                    // unit is still considered open, and no new one is started.
                    mLinkedTransactionStarted = !ErrorHandler.Succeeded(LinkedTransactionManager.AbortLinkedUndo());
                }
            }
        }

        private void TransactionCommitHandler(object sender, TransactionCommitEventArgs e)
        {
            // Commit the linked undo process if this is the root for the engine
            if (e.Transaction.Parent is null && mLinkedTransactionStarted)
            {
                IVsLinkedUndoTransactionManager LinkedTransactionManager =
                    Store.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                if (LinkedTransactionManager is not null)
                {
                    // The flag is cleared only when the close succeeds. This mirrors the rollback
                    // handler.
                    mLinkedTransactionStarted = !ErrorHandler.Succeeded(LinkedTransactionManager.CloseLinkedUndo());
                }
            }
        }

        /// <summary>
        /// For each collapsed swimlane, the comments assigned to its network hide their shapes, so
        /// they do not float over the collapsed lane. A comment belongs to a network when its
        /// CurrentNetworkOrderId equals the network's NetworkOrderId.
        /// </summary>
        private void HideCommentBoxShapeRelateSwimlane()
        {
            IList<NetworkSwimLane> networkSwimLaneShapes = this.Store.ElementDirectory.FindElements<NetworkSwimLane>();

            foreach (NetworkSwimLane networkSwimLane in networkSwimLaneShapes)
            {
                Network network = networkSwimLane.ModelElement as Network;

                if (network is not null && !networkSwimLane.IsExpanded)
                {
                    IList<CommentBoxShape> commnetShapes = networkSwimLane.Store.ElementDirectory.FindElements<CommentBoxShape>();
                    foreach (CommentBoxShape commentShape in commnetShapes)
                    {
                        Comment comment = commentShape.ModelElement as Comment;
                        if (comment is not null && network.NetworkOrderId == comment.CurrentNetworkOrderId)
                        {
                            commentShape.Hide();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This reacts only when this document becomes the current one. It points the online view
        /// tool window at this project and syncs the page-break menu command with the diagram's
        /// preview state.
        /// </summary>
        private void imonselserv_DocumentWindowChanged(object sender, MonitorSelectionEventArgs e)
        {
            IMonitorSelectionService monSelSer = sender as IMonitorSelectionService;
            if (monSelSer is not null && monSelSer.CurrentDocument == this)
            {
                ModelingPackage package = ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage;

                if (package is not null)
                {
                    EnvDTE.DTE dte = ServiceProvider.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
                    SafeConnectionOnlineViewToolWindow tw = package.GetToolWindow(typeof(SafeConnectionOnlineViewToolWindow), true) as SafeConnectionOnlineViewToolWindow;

                    try
                    {
                        if (dte is not null && dte.ActiveDocument is not null)
                        {
                            if (tw is not null)
                                tw.SwapToDiagramOfProject(GetCurrentSafetyProjectNode());

                            IList<PresentationElement> pResenList = PresentationViewsSubject.GetPresentation(this.RootElement);
                            if (pResenList.Count > 0)
                            {
                                SafetyApplicationLanguageDiagram sad = pResenList[0] as SafetyApplicationLanguageDiagram;

                                if (sad is not null)
                                {
                                    CommandID commandId = new CommandID(new Guid("012B8406-E356-4EA8-A631-372DAE00FF34"),
                                                                      2066);

                                    OleMenuCommandService mcs = ServiceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;

                                    SafetyApplication sa = sad.ModelElement as SafetyApplication;

                                    if (mcs is not null && sa is not null)
                                    {
                                        MenuCommand pscmd = mcs.FindCommand(commandId);
                                        if (pscmd is not null)
                                        {
                                            // show the page break when the app is at PageBreak Preview Mode
                                            if (sa.IsPageBreakPreviewByDiagram)
                                            {
                                                pscmd.Checked = true;
                                            }
                                            else
                                            {
                                                pscmd.Checked = false;
                                            }

                                            // show the page break when the app is at PageBreak Preview Mode for each swimlane
                                            if (sa.IsPageBreakPreviewBySwimlane)
                                            {
                                                pscmd.Checked = true;
                                            }
                                            else
                                            {
                                                pscmd.Checked = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Renumbers OrderOfExecution across all networks of the application into one continuous
        /// sequence starting at 1, leaving room for blocks that occupy several slots.
        /// </summary>
        internal void FixOrderOfExecutions()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            // Renumbering is skipped during undo, redo, rollback and file loading. At those times
            // the store is restoring an earlier consistent state, and opening a new transaction
            // would create changes of its own.
            if (!Store.InUndoRedoOrRollback && !Store.InSerializationTransaction && app is not null)
            {
                List<FunctionBlockBase> listOfFb = new List<FunctionBlockBase>();
                foreach (Network network in app.Networks)
                {
                    listOfFb.AddRange(network.FunctionBlockBases);
                }

                // Sorting by the current numbers keeps the relative order the user gave. Only gaps
                // and collisions are removed, and blocks with equal numbers keep the order in
                // which the networks listed them.
                listOfFb = listOfFb.OrderBy((fb) => fb.OrderOfExecution).ToList();

                string transactionName = Resources.TransactionName_FixOrderOfExecutions;

                using (Transaction ft = Store.TransactionManager.BeginTransaction(transactionName))
                {
                    long executionOrder = 0;
                    long executionFixes = 0;

                    foreach (FunctionBlockBase fb in listOfFb)
                    {
                        ++executionOrder;
                        if (fb.OrderOfExecution != executionOrder)
                        {
                            ++executionFixes;
                            fb.OrderOfExecution = executionOrder;
                        }

                        // Each function block takes up OrderOfExecutionSize consecutive slots, so
                        // the next block starts after all of them. For example, blocks with sizes
                        // 3, 1 and 0 get the numbers 1, 4 and 5. After the first block the counter
                        // is 1 + (3 - 1) = 3, and the next increment gives 4. A size of 0 or 1
                        // adds nothing.
                        executionOrder += fb.OrderOfExecutionSize > 0 ? fb.OrderOfExecutionSize - 1 : 0;
                    }

                    // The transaction is committed only when at least one number actually changed.
                    // Otherwise it is rolled back, so an already consistent model leaves no empty
                    // entry on the undo stack.
                    if (executionFixes > 0)
                    {
                        ft.Commit();
                    }
                    else
                    {
                        ft.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to deletions in the model. A deleted function block leaves a hole in the
        /// execution order, so the remaining blocks are renumbered. A deleted variable usage can
        /// leave its variable unused, and the user is then asked whether to remove that variable.
        /// </summary>
        private void ElementDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            if (e.DomainClass.IsDerivedFrom(FunctionBlockBase.DomainClassId))
            {
                FixOrderOfExecutions();
                return;
            }

            if (e.DomainClass.Id == VariableUsagesHasUsages.DomainClassId
                || e.DomainClass.IsDerivedFrom(VariableUsagesHasUsages.DomainClassId))
            {
                VariableUsagesHasUsages varUsg = e.ModelElement as VariableUsagesHasUsages;

                // A usage deleted as part of undo, redo, rollback or loading must not trigger a
                // prompt or a second deletion. The same applies when its variable chain has
                // already been torn down.
                if (varUsg is not null
                        && varUsg.VariableUsages is not null
                        && varUsg.VariableUsages.Variable is not null
                        && varUsg.Store is not null
                        && !varUsg.Store.InUndoRedoOrRollback
                        && !varUsg.Store.InSerializationTransaction)
                {

                    Variable variable = varUsg.VariableUsages.Variable;

                    // Only a variable that has no usage left is offered for removal. Variables
                    // that are still referenced elsewhere stay untouched.
                    if (!variable.IsInUse)
                    {
                        if (variable.SafetyApplication is not null
                            && variable.SafetyApplication.AutoCompleteView is not null)
                        {
                            var safetyApplicationLanguageDiagram = PresentationViewsSubject
                                                                   .GetPresentation(variable.SafetyApplication)
                                                                   .FirstOrDefault() as SafetyApplicationLanguageDiagram;

                            // Auto-complete controls that belong to the variable are removed from
                            // the active view before the variable can disappear. Otherwise they
                            // would keep pointing at a deleted element.
                            if (safetyApplicationLanguageDiagram is not null
                                && safetyApplicationLanguageDiagram.ActiveDiagramView is not null
                                && safetyApplicationLanguageDiagram.ActiveDiagramView.DiagramClientView is not null)
                            {
                                DiagramClientView currentView = safetyApplicationLanguageDiagram.ActiveDiagramView.DiagramClientView;
                                variable.SafetyApplication.RemoveAutoCompleteControls(currentView);
                            }
                        }

                        // One deletion transaction can remove several usages of the same variable.
                        // Tracking by transaction id and variable id makes sure the question is
                        // asked only once per variable within that transaction.
                        if (!mAutoRemoveVariableDialogTrackingObject.IsTracked(e.TransactionContext, variable.Id))
                        {
                            string msg = string.Format(ErrorLists.CustomDocData_ElementDeletedHandlerDeleteUnusedVariable, variable.Name);

                            DialogResult dr = MessageBoxHelper.ShowMessageBox(this, msg, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, DialogResult.Yes);

                            // The answer is recorded before the variable is deleted. The nested
                            // deletion raises further deletion events in the same transaction
                            // context, and these must not prompt again.
                            mAutoRemoveVariableDialogTrackingObject.Track(e.TransactionContext, variable.Id);

                            if (DialogResult.Yes == dr)
                            {
                                string description = string.Format(Resources.TransactionName_DeletedVariable, variable.Name);
                                using (var t = variable.Store.TransactionManager.BeginTransaction(description))
                                {
                                    // The variable is removed from the application's collection
                                    // before it is deleted, inside its own transaction, so the
                                    // removal can be undone as one step.
                                    variable.SafetyApplication.Variables.Remove(variable);
                                    variable.Delete();
                                    t.Commit();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames cross-references after a network name changed. This is skipped during undo, redo
        /// and loading, because those restore names that are already consistent. For a .ufb (the
        /// callback returns false) it is also skipped. When there is no application or no callback,
        /// the rename still runs.
        /// </summary>
        private void NetworkNameChanged(object sender, ElementPropertyChangedEventArgs e)
        {
            if (!Store.InUndoRedoOrRollback && !Store.InSerializationTransaction)
            {
                Network network = e.ModelElement as Network;
                if (network is not null)
                {
                    SafetyApplication app = network.GetSelfOrNextAncestorOfType<SafetyApplication>();
                    if (app is null || app.IsFileExtensionSalCallback is null || app.IsFileExtensionSalCallback())
                    {
                        string oldName = e.OldValue as String;
                        string newName = e.NewValue as String;

                        SafetyProjectNode spn = GetCurrentSafetyProjectNode();

                        if (spn is not null)
                        {
                            var renameHelper = new PreVariableSafetyApplicationRenamingHelper(spn);

                            // Rename is called only when QueryRename agrees, so references are
                            // left unchanged if the rename is refused.
                            if (renameHelper.QueryRename(network, oldName, newName))
                            {
                                renameHelper.Rename(network, oldName, newName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This does the same for function block instance names, under the same undo and load
        /// rules.
        /// </summary>
        private void FbInstanceNameChanged(object sender, ElementPropertyChangedEventArgs e)
        {
            if (!Store.InUndoRedoOrRollback && !Store.InSerializationTransaction)
            {
                FunctionBlockBase fb = e.ModelElement as FunctionBlockBase;
                if (fb is not null)
                {
                    SafetyApplication app = fb.GetSelfOrNextAncestorOfType<SafetyApplication>();
                    if (app is null || app.IsFileExtensionSalCallback is null || app.IsFileExtensionSalCallback())
                    {
                        string oldName = e.OldValue as string;
                        string newName = e.NewValue as string;

                        SafetyProjectNode spn = GetCurrentSafetyProjectNode();

                        if (spn is not null)
                        {
                            var renameHelper = new PreVariableSafetyApplicationRenamingHelper(spn);

                            if (renameHelper.QueryRename(fb, oldName, newName))
                            {
                                renameHelper.Rename(fb, oldName, newName);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Avoid change in latest operation if alias devices of plc configuration have been changed since last editor save
        /// </summary>
        /// <param name="isUndo">Is it undo action</param>
        /// <param name="transactionItem">Transaction item</param>
        /// <returns>true: operation allowed, false: operation not allowed</returns>
        public bool CanUndoRedo(bool isUndo, TransactionItem transactionItem)
        {
            bool undoable = true;
            if (!transactionItem.Context.TryGetValue("Undoable", out undoable))
            {
                undoable = true;
            }

            if (!undoable)
            {
                System.Windows.Forms.MessageBox.Show(ErrorLists.CustomDocData_CanUndoRedoNotPossibleChangedAliasDevicesMessage, ErrorLists.CustomDocData_CanUndoRedoNotPossibleCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            SafetyApplication app = RootElement as SafetyApplication;
            if (app.IsInOnlineDataView)
            {
                System.Windows.Forms.MessageBox.Show(ErrorLists.CustomDocData_CanUndoRedoNotPossibleInOnlineViewMessage, ErrorLists.CustomDocData_CanUndoRedoNotPossibleCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Returning false suppresses the operation after the user has been told why. In online
            // view the result depends only on IsInOnlineDataView.
            return !app.IsInOnlineDataView;
        }

        /// <summary>
        /// The callbacks read the package options at call time and do not hold copies, so later
        /// option changes take effect without reloading. Without a project package, no callback is
        /// set.
        /// </summary>
        private void SetTwinSafeOptionCallbacks()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;
            SafetyApplicationLanguagePackage package = spn is not null ? spn.Package as SafetyApplicationLanguagePackage : null;

            if (app is not null && package is not null)
            {
                if (package.TwinSafeOptionsInfoData is not null)
                {
                    app.DefaultFbInfoDiagCallback = () => package.TwinSafeOptionsInfoData.FbInfoDiag;
                    app.DefaultFbInfoStateCallback = () => package.TwinSafeOptionsInfoData.FbInfoState;
                }

                if (package.TwinSafeOptionsGroupDiagramEditor is not null)
                {
                    app.EnsureVisibleInUndoRedoCallback = () => package.TwinSafeOptionsGroupDiagramEditor.EnsureVisibleInUndoRedo;
                    app.HighlightFbPortsAndConnectorsCallback = () => package.TwinSafeOptionsGroupDiagramEditor.HighlightFbPortsAndConnectors;
                    app.AutoCompleteModeCallback = () => (uint)package.TwinSafeOptionsGroupDiagramEditor.AutoCompleteMode;
                    app.MergeInportsIfCreateUserFbCallback = () => package.TwinSafeOptionsGroupDiagramEditor.MergeInPortsIfCreateUserFb;
                    app.ActivateKeyboardNavigationCallback = () => package.TwinSafeOptionsGroupDiagramEditor.ActivateKeyboardNavigation;
                }
            }
        }

        /// <summary>
        /// IsFileExtensionSalCallback is cleared here as well. After closing, the rename handlers
        /// therefore treat the application as a .sal file.
        /// </summary>
        private void RemoveTwinSafeOptionCallbacks()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.DefaultFbInfoDiagCallback = null;
                app.DefaultFbInfoStateCallback = null;
                app.EnsureVisibleInUndoRedoCallback = null;
                app.HighlightFbPortsAndConnectorsCallback = null;
                app.AutoCompleteModeCallback = null;
                app.MergeInportsIfCreateUserFbCallback = null;
                app.IsFileExtensionSalCallback = null;
                app.ActivateKeyboardNavigationCallback = null;
            }
        }

        /// <summary>
        /// A port assignment editor needs both the file node and its project. It is bound to the ID
        /// of this file.
        /// </summary>
        private void SetFbPortAssignmentEditor()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && sfn is not null && spn is not null)
                app.FbPortAssignmentEditor = new FbPortAssignmentEditor(spn, sfn.ID);
        }

        private void RemoveFbPortAssignmentEditor()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.FbPortAssignmentEditor = null;
            }
        }

        private void SetGlobalRefLinkResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && spn is not null)
            {
                app.GlobalRefLinkResolver = new GlobalRefLinkResolver(spn);
            }
        }

        private void RemoveGlobalRefLinkResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.GlobalRefLinkResolver = null;
            }
        }

        private void SetUserFunctionBlockResolvers()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && spn is not null)
            {
                app.UserFunctionBlockResolver = new UserFunctionBlockResolver(spn);
            }
        }

        private void RemoveUserFunctionBlockResolvers()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.UserFunctionBlockResolver = null;
            }
        }

        private void SetDebuggerResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && spn is not null)
            {
                app.DebuggerResolver = new DebuggerResolver(spn);
            }
        }

        private void RemoveDebuggerResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.DebuggerResolver = null;
            }
        }

        private void SetAliasDeviceIoUsageResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && spn is not null)
            {
                app.AliasDeviceIoUsageResolver = new AliasDeviceIoUsageResolver(spn);
            }
        }

        private void RemoveAliasDeviceIoUsageResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.AliasDeviceIoUsageResolver = null;
            }
        }

        private void SetGlobalVariableReferenceResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;
            SafetyFileNode sfn = GetHierarchyNode() as SafetyFileNode;
            SafetyProjectNode spn = sfn is not null ? sfn.ProjectMgr as SafetyProjectNode : null;

            if (app is not null && spn is not null)
            {
                app.GlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(spn);
            }
        }

        private void RemoveGlobalVariableReferenceResolver()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null)
            {
                app.GlobalVariableReferenceResolver = null;
            }
        }

        /// <summary>
        /// Brings the stored LastKnownPath of every function block port reference in line with the
        /// path its resolver currently reports. A reference that can no longer be resolved then
        /// still keeps a readable hint of its target in the saved file.
        /// </summary>
        private void TryUpdateFunctionBlockPortReferencesLastKnownPaths()
        {
            try
            {
                if (Store is not null && Store.ElementDirectory is not null)
                {
                    IEnumerable<FunctionBlockPortReference> portReferences = Store.ElementDirectory.FindElements<FunctionBlockPortReference>();
                    if (portReferences.Any())
                    {
                        int aCountOfDamagedReferences = 0;
                        UndoState previousUndoState = Store.UndoManager.UndoState;
                        try
                        {
                            // Undo is switched off for this refresh, so saving never places path
                            // updates on the user's undo stack. The previous state is restored in
                            // the finally block, even if something throws.
                            Store.UndoManager.UndoState = UndoState.Disabled;

                            using (Transaction t = Store.TransactionManager.BeginTransaction("Update FunctionBlockPortReferences' LastKnownPaths"))
                            {
                                foreach (FunctionBlockPortReference portReference in portReferences)
                                {
                                    // Errors for a single reference are swallowed so that one
                                    // broken reference cannot stop the remaining ones from being
                                    // updated or the save from going ahead.
                                    try
                                    {
                                        // References, ports or applications that are deleted or
                                        // being deleted are skipped, as are references that cannot
                                        // be resolved or that resolve to a blank name. Their old
                                        // LastKnownPath is kept.
                                        if (portReference is null || portReference.IsDeleted || portReference.IsDeleting)
                                        {
                                            continue;
                                        }

                                        FunctionBlockPort functionBlockPort = portReference.FunctionBlockPort;
                                        if (functionBlockPort is null || functionBlockPort.IsDeleting || functionBlockPort.IsDeleted)
                                        {
                                            continue;
                                        }

                                        SafetyApplication safetyApplication = functionBlockPort.SafetyApplication;
                                        if (safetyApplication is null || safetyApplication.IsDeleting || safetyApplication.IsDeleted)
                                        {
                                            continue;
                                        }

                                        IGlobalRefLinkResolver globalRefLinkResolver = safetyApplication.GlobalRefLinkResolver;
                                        if (globalRefLinkResolver is null)
                                        {
                                            continue;
                                        }

                                        FunctionBlockPort resolvedPort = globalRefLinkResolver.Resolve(portReference);

                                        if (resolvedPort is null)
                                        {
                                            continue;
                                        }

                                        string uniqueNameToResolvedPort = globalRefLinkResolver.ToString(resolvedPort);
                                        if (string.IsNullOrWhiteSpace(uniqueNameToResolvedPort))
                                        {
                                            continue;
                                        }

                                        if (uniqueNameToResolvedPort != portReference.LastKnownPath)
                                        {
                                            using (Transaction t2 = Store.TransactionManager.BeginTransaction("Update FunctionBlockPortReference's LastKnownPath"))
                                            {
                                                portReference.LastKnownPath = uniqueNameToResolvedPort;
                                                t2.Commit();
                                            }

                                            ++aCountOfDamagedReferences;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                // The outer transaction is committed only if at least one path
                                // changed. For example, with three references of which only one
                                // has a new path, the count is 1 and the change is committed. With
                                // none changed, everything is rolled back and the model stays
                                // unmodified.
                                if (aCountOfDamagedReferences > 0)
                                {
                                    t.Commit();
                                }
                                else
                                {
                                    t.Rollback();
                                }
                            }
                        }
                        finally
                        {
                            Store.UndoManager.UndoState = previousUndoState;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This works the same way as the function block port refresh, but for global variable
        /// references. The owning application is found by walking up the ancestors instead of
        /// through a port.
        /// </summary>
        private void TryUpdateGlobalVariableReferencesLastKnownPaths()
        {
            try
            {
                if (Store is not null && Store.ElementDirectory is not null)
                {
                    IEnumerable<GlobalVariableReference> varReferences = Store.ElementDirectory.FindElements<GlobalVariableReference>();
                    if (varReferences.Any())
                    {
                        int aCountOfDamagedReferences = 0;
                        UndoState previousUndoState = Store.UndoManager.UndoState;
                        try
                        {
                            // Undo is disabled while the paths are refreshed and restored in
                            // finally, so the save does not create an undoable step.
                            Store.UndoManager.UndoState = UndoState.Disabled;

                            using (Transaction t = Store.TransactionManager.BeginTransaction("Update GlobalVariableReferences' LastKnownPaths"))
                            {
                                foreach (GlobalVariableReference varReference in varReferences)
                                {
                                    try
                                    {
                                        if (varReference is null || varReference.IsDeleted || varReference.IsDeleting)
                                        {
                                            continue;
                                        }

                                        SafetyApplication safetyApplication = varReference.GetSelfOrNextAncestorOfType<SafetyApplication>();

                                        if (safetyApplication is null || safetyApplication.IsDeleting || safetyApplication.IsDeleted)
                                        {
                                            continue;
                                        }

                                        IGlobalVariableReferenceResolver globalVariableReferenceResolver = safetyApplication.GlobalVariableReferenceResolver;

                                        if (globalVariableReferenceResolver is null)
                                        {
                                            continue;
                                        }

                                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable resolvedVariable = globalVariableReferenceResolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable>(varReference);

                                        if (resolvedVariable is null)
                                        {
                                            continue;
                                        }

                                        string uniqueNameToResolvedVariable = globalVariableReferenceResolver.ToString(resolvedVariable);
                                        if (string.IsNullOrWhiteSpace(uniqueNameToResolvedVariable))
                                        {
                                            continue;
                                        }

                                        if (uniqueNameToResolvedVariable != varReference.LastKnownPath)
                                        {
                                            using (Transaction t2 = Store.TransactionManager.BeginTransaction("Update GlobalVariableReference's LastKnownPath"))
                                            {
                                                varReference.LastKnownPath = uniqueNameToResolvedVariable;
                                                t2.Commit();
                                            }

                                            ++aCountOfDamagedReferences;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                // The transaction is committed only when at least one
                                // LastKnownPath differed from the resolved name. Otherwise it is
                                // rolled back.
                                if (aCountOfDamagedReferences > 0)
                                {
                                    t.Commit();
                                }
                                else
                                {
                                    t.Rollback();
                                }
                            }
                        }
                        finally
                        {
                            Store.UndoManager.UndoState = previousUndoState;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Add pre defined port, as validation will not allow the compile before these ports have been added
        /// Preset missing ports only. For example comparing group 1, group 2, EDM in/out ports Ids between SAL and TC projects.
        /// Current UI doesn't provide a way to deleting group ports. Deleting port foo means tha port foo is missing, so we need to preset it.
        /// </summary>
        private void EnsureExistenceTwinSAFEGroupAliasPorts()
        {
            SafetyApplication app = RootElement as SafetyApplication;

            if (app is not null && app.TwinSAFEGroupAliasPorts is not null)
            {
                UndoState previousUndoState = app.Store.UndoManager.UndoState;
                try
                {
                    // The set starts with every group port type and loses each
                    // type already present. What is left is exactly the missing ports.
                    HashSet<TwinSAFEGroupAliasPortType> predefinedTwinSAFEGroupAliasPortTypes = new HashSet<TwinSAFEGroupAliasPortType>(TwinSAFEGroupAliasPortTypeExtensions.GroupPortTypes);
                    foreach (var twinSAFEGroupAliasPort in app.TwinSAFEGroupAliasPorts)
                    {
                        predefinedTwinSAFEGroupAliasPortTypes.Remove(twinSAFEGroupAliasPort.Type);
                    }

                    if (predefinedTwinSAFEGroupAliasPortTypes.Count > 0)
                    {
                        app.Store.UndoManager.UndoState = UndoState.Disabled;

                        using (var t = app.Store.TransactionManager.BeginTransaction("Create group ports"))
                        {
                            foreach (var portType in predefinedTwinSAFEGroupAliasPortTypes)
                            {
                                PropertyAssignment[] portProperties = new PropertyAssignment[] {
                                                                           new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, portType),
                                                                           new PropertyAssignment(NamedElement.NameDomainPropertyId, string.Format("{0}", portType))
                                                                      };
                                var port = new TwinSAFEGroupAliasPort(app.Partition, portProperties);
                                app.TwinSAFEGroupAliasPorts.Add(port);
                            }

                            t.Commit();
                        }
                    }
                }
                catch (Exception)
                {
                    // avoid app fail
                }
                finally
                {
                    app.Store.UndoManager.UndoState = previousUndoState;
                }
            }
        }


        #region Aggregation

        public SafetyApplicationLanguageDocData(System.IServiceProvider serviceProvider, Guid editorFactoryId) :
                base(serviceProvider, editorFactoryId)
        {
        }


        #region SafetyApplicationLanguageTextBuffer

        SafetyApplicationLanguageTextBuffer mTextBuffer;

        public SafetyApplicationLanguageTextBuffer TextBuffer
        {
            get
            {
                // The buffer is created on first access from the current root element and file
                // name. Access before the model is loaded therefore binds it to a missing root.
                if (mTextBuffer is null)
                {
                    mTextBuffer = new SafetyApplicationLanguageTextBuffer(
                            this,
                            this.RootElement as SafetyApplication,
                            this.FileName);
                }
                return mTextBuffer;
            }
            set
            {
                mTextBuffer = value;
            }
        }

        #endregion

        #region SafetyApplicationLanguageTextImage

        SafetyApplicationLanguageTextImage mTextImage;

        internal SafetyApplicationLanguageTextImage TextImage
        {
            get
            {
                // The image is created lazily over TextBuffer, which in turn creates the buffer if
                // it does not exist yet.
                if (mTextImage is null)
                {
                    mTextImage = new SafetyApplicationLanguageTextImage(TextBuffer);
                }
                return mTextImage;
            }
            set
            {
                mTextImage = value;
            }
        }

        #endregion

        /// <summary>
        /// The finalizer detaches the lazily created text buffer from its change events, so a
        /// buffer that is still referenced elsewhere no longer calls back into this document data
        /// after collection. The text image is left alone because it only wraps the buffer.
        /// </summary>
        ~SafetyApplicationLanguageDocData()
        {
            if (mTextBuffer is not null)
            {
                mTextBuffer.UnsubscribeToChangeEvents();
                mTextBuffer = null;
            }
        }

        /// <summary>
        /// This always creates a fresh document data object. A user function block resolver is
        /// attached only when the application has none and a project node is given, so an existing
        /// resolver is kept.
        /// </summary>
        public static SafetyApplicationLanguageDocData Create(
            SafetyApplication safetyApplication,
            SafetyProjectNode spn,
            System.IServiceProvider serviceProvider,
            string fileName)
        {
            SafetyApplicationLanguageDocData docData = null;

            // This project supports the multi doc data (shared key on editor factory), so we will always attempt
            // to create a new one.
            docData = new SafetyApplicationLanguageDocData(
                    serviceProvider,
                    typeof(SafetyApplicationLanguageEditorFactory).GUID);

            if (docData is not null)
            {
                if ((safetyApplication.UserFunctionBlockResolver is null) && (spn is not null))
                {

                    safetyApplication.UserFunctionBlockResolver = new UserFunctionBlockResolver(spn);
                }
                // The buffer and image are created explicitly for the passed application, so they
                // do not depend on RootElement.
                docData.TextBuffer = new SafetyApplicationLanguageTextBuffer(
                        docData,
                        safetyApplication,
                        fileName);
                docData.TextImage = new SafetyApplicationLanguageTextImage(docData.TextBuffer);
            }
            return docData;
        }

        #endregion


        #region VsTextImage Members

        /// <summary>
        /// This method retrieves the size of the image in characters.
        /// </summary>
        /// <param name="pcch">[out] The actual size of the image in characters.</param>
        /// <returns></returns>
        public int GetCharSize(out int pcch)
        {
            // All text image members forward to TextImage. If it is missing, they return
            // E_UNEXPECTED and set numeric out values to -1, or to null or 0 where those are the
            // only neutral values.
            if (TextImage is not null)
            {
                return TextImage.GetCharSize(out pcch);
            }
            pcch = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method retrieves the size of the image in lines.
        /// </summary>
        /// <param name="pcLines">[out] The actual size of the image in lines.</param>
        /// <returns></returns>
        public int GetLineSize(out int pcLines)
        {
            if (TextImage is not null)
            {
                return TextImage.GetLineSize(out pcLines);
            }
            pcLines = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method accepts a text address and returns the corresponding one-dimensional offset. The method also validates that the input is valid.
        /// </summary>
        /// <param name="ta">[in] The text address.</param>
        /// <param name="piOffset">[out] The one-dimensional offset. </param>
        /// <returns></returns>
        public int GetOffsetOfTextAddress(TextAddress ta, out int piOffset)
        {
            if (TextImage is not null)
            {
                return TextImage.GetOffsetOfTextAddress(ta, out piOffset);
            }
            piOffset = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method returns the possibly modified text address given an offset.
        /// </summary>
        /// <param name="iOffset">[in] The one-dimensional character offset.</param>
        /// <param name="pta">[out] The text address.</param>
        /// <returns></returns>
        public int GetTextAddressOfOffset(int iOffset, TextAddress[] pta)
        {
            if (TextImage is not null)
            {
                return TextImage.GetTextAddressOfOffset(iOffset, pta);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method actually replaces the old text with the new text. It also forwards the change notification to sinks that have registered themselves to receive notifications.
        /// </summary>
        /// <param name="dwFlags">[in] Supported values are:
        /// TXTIMG_REPLACE_REDRAW  - Redraw is required.
        /// TXTIMG_REPLACE_UPDATEUI - Update user interface.
        /// TXTIMG_REPLACE_UNDOABLE - Action is undoable.</param>
        /// <param name="pts">[in, out] Replace the text referred to by pts with pchText.</param>
        /// <param name="cch">[in] Number of characters in pchText.</param>
        /// <param name="pchText">[in] Text to replace the given span of text.</param>
        /// <param name="ptsChanged">[out] New span of text created by the replace; note that this span can be smaller than the length of pchText. If the implementor of this method does not return ptsChanged, the caller should assume ptsChanged = pts.</param>
        /// <returns></returns>
        public int Replace(
            uint dwFlags,
            TextSpan[] pts,
            int cch,
            string pchText,
            TextSpan[] ptsChanged)
        {
            if (TextImage is not null)
            {
                return TextImage.Replace(dwFlags, pts, cch, pchText, ptsChanged);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method returns the length in characters of the given spans of text.
        /// </summary>
        /// <param name="pts">[in] Aggregate length of all of these spans will be returned.</param>
        /// <param name="pcch">[out] Length of the given span.</param>
        /// <returns></returns>
        public int GetSpanLength(TextSpan[] pts, out int pcch)
        {
            if (TextImage is not null)
            {
                return TextImage.GetSpanLength(pts, out pcch);
            }
            pcch = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method returns the text at the given span as a BSTR.
        /// </summary>
        /// <param name="pts">[in] Perform the operation at the specified span. The ending index of the last line and the ending index of the span must be inclusive. Thus, a span of {0,0,0,5} comprises 6 characters: 0,1,2,3,4, and 5.</param>
        /// <param name="pbstrText">[out] Contains the returned text.</param>
        /// <returns></returns>
        public int GetTextBSTR(TextSpan[] pts, out string pbstrText)
        {
            if (TextImage is not null)
            {
                return TextImage.GetTextBSTR(pts, out pbstrText);
            }
            pbstrText = null;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is used to read the text of the image into memory.
        /// </summary>
        /// <param name="pts">[in] Perform the operation at the specified span. The ending index of the last line and the ending index of the span must be inclusive. Thus, a span of {0,0,0,5} comprises 6 characters: 0,1,2,3,4, and 5.</param>
        /// <param name="cch"></param>
        /// <param name="psz">Memory in which to store the text.</param>
        /// <returns></returns>
        public int GetText(TextSpan[] pts, int cch, ushort[] psz)
        {
            if (TextImage is not null)
            {
                return TextImage.GetText(pts, cch, psz);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is not currently used.
        /// </summary>
        /// <param name="iLine"></param>
        /// <param name="piLength"></param>
        /// <returns></returns>
        public int GetLineLength(int iLine, out int piLength)
        {
            if (TextImage is not null)
            {
                return TextImage.GetLineLength(iLine, out piLength);
            }
            piLength = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is used to do retrieval and manipulation of the text in the image, a line at a time.
        /// </summary>
        /// <param name="grfGet">[in] Determines the operations to perform, a line at a time. Be aware that the performance of the method will degenrate rapidly if the caller makes no provision to free up memory (by using LF_RELEASE and/or by locking the data using LF_ACCESS_READ or LF_ACCESS_WRITE).</param>
        /// <param name="iLine">[in] Perform the operation starting from the <paramref name="iLine"/>th line. The line is zero-based.</param>
        /// <param name="iStartIndex">[in] Perform the operation starting from the <paramref name="iStartIndex"/>th character of the line. This is a zero-based character index.</param>
        /// <param name="iEndIndex">[in] Perform the operation until the <paramref name="iEndIndex"/>th character of the line. This is a zero-based character index. The ending index of the last line and the <paramref name="iEndIndex"/> must be inclusive. Thus, a span of {0,0,0,5} comprises 6 characters: 0,1,2,3,4, and 5.</param>
        /// <param name="pLineData">[out][in] pLineData tells the method what data to fill in <see cref="Microsoft.VisualStudio.TextManager.Interop.LINEDATAEX"/> to return. For example, if the caller needs to know the length of the line in characters, it should pass in a valid pLineData parameter and set <see cref="Microsoft.VisualStudio.TextManager.Interop.LINEDATAEX"/> element iLength. The method will fill in the value. Other valid iXxxLen values are: iValLen, iAttrLen, iOffsetLen, iBindLen, iNextLen, and iImageLen.</param>
        /// <returns></returns>
        public int GetLine(
            uint grfGet,
            int iLine,
            int iStartIndex,
            int iEndIndex,
            LINEDATAEX[] pLineData)
        {
            if (TextImage is not null)
            {
                return TextImage.GetLine(grfGet, iLine, iStartIndex, iEndIndex, pLineData);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method releases the opaque memory blocks that have been locked by <see cref="IVsTextImage.GetLine"/>.
        /// </summary>
        /// <param name="pLineData">[in, out,] iXxxPtr tells the method what data to release.</param>
        /// <returns></returns>
        public int ReleaseLine(LINEDATAEX[] pLineData)
        {
            if (TextImage is not null)
            {
                return TextImage.ReleaseLine(pLineData);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is how clients register themselves for receiving notifications.
        /// </summary>
        /// <param name="pSink">[in] Object receiving notifications. The object must implement <see cref="IVsTextImageEvents"/>.</param>
        /// <param name="pCookie">[out] Cookie which uniquely identifies the sink.</param>
        /// <returns></returns>
        public int AdviseTextImageEvents(IVsTextImageEvents pSink, out uint pCookie)
        {
            if (TextImage is not null)
            {
                return TextImage.AdviseTextImageEvents(pSink, out pCookie);
            }
            pCookie = 0;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is used to unregister a sink for event notification using the cookie obtained from a call to <see cref="IVsTextImage.AdviseTextImageEvents"/>.
        /// </summary>
        /// <param name="Cookie">The cookie which was returned by <see cref="IVsTextImage.AdviseTextImageEvents"/> during registration.</param>
        /// <returns></returns>
        public int UnadviseTextImageEvents(uint Cookie)
        {
            if (TextImage is not null)
            {
                return TextImage.UnadviseTextImageEvents(Cookie);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method acquires a lock on the image. Typically, this method enables bulk updates that are done in a line-oriented manner.
        /// </summary>
        /// <param name="grfLock">[in] Supported values:
        /// TXTIMG_LOCK   - Lock the image.
        /// TXTIMG_UNLOCK - Unlock the image.</param>
        /// <returns></returns>
        public int LockImage(uint grfLock)
        {
            if (TextImage is not null)
            {
                return TextImage.LockImage(grfLock);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method releases a lock on the image.
        /// </summary>
        /// <param name="grfLock"></param>
        /// <returns></returns>
        public int UnlockImage(uint grfLock)
        {
            if (TextImage is not null)
            {
                return TextImage.UnlockImage(grfLock);
            }
            return VSConstants.E_UNEXPECTED;
        }
        #endregion


        #region VsTextBuffer Members

        /// <summary>
        /// Locks the buffer for read operations. When locked, a buffer ensures that the methods - <see cref="IVsTextLines.GetSize"/>,  <see cref="IVsTextLines.GetLineCount"/>, and <see cref="IVsTextLines.GetLengthOfLine"/> will execute correctly.
        /// </summary>
        /// <returns></returns>
        public int LockBuffer()
        {
            // All text buffer members forward to TextBuffer. If it is missing, they return
            // E_UNEXPECTED and set out values to -1, null or Guid.Empty.
            if (TextBuffer is not null)
            {
                return TextBuffer.LockBuffer();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Unlocks the buffer.
        /// </summary>
        /// <returns></returns>
        public int UnlockBuffer()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.UnlockBuffer();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Performs initialization of some undocumented characteristics of the text buffer. The text buffer (out-of-the-box implementation) initializes various states such as readonly flags, language service specification, and so on, when this method is called.
        /// </summary>
        /// <param name="pszText">[in] Text with which to fill the buffer.</param>
        /// <param name="iLength">[in] Length of the text to be filled.</param>
        /// <returns></returns>
        public int InitializeContent(string pszText, int iLength)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.InitializeContent(pszText, iLength);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Returns the state flags for this buffer.
        /// </summary>
        /// <param name="pdwReadOnlyFlags">[out] State flags for the buffer; see <see cref="Microsoft.VisualStudio.TextManager.Interop.READONLY"/> for a list of the valid state flags.</param>
        /// <returns></returns>
        public int GetStateFlags(out uint pdwReadOnlyFlags)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetStateFlags(out pdwReadOnlyFlags);
            }
            pdwReadOnlyFlags = 0;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Sets or clears the state flags for this buffer.
        /// </summary>
        /// <param name="dwReadOnlyFlags">[in] See <see cref="Microsoft.VisualStudio.TextManager.Interop.READONLY"/> for the state flags.</param>
        /// <returns></returns>
        public int SetStateFlags(uint dwReadOnlyFlags)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.SetStateFlags(dwReadOnlyFlags);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Converts the line number to a 1D character offset.
        /// </summary>
        /// <param name="iLine">[in] Line number to be converted; line numbers are zero-based.</param>
        /// <param name="piPosition">[out] Receives the 1D character offset.</param>
        /// <returns></returns>
        public int GetPositionOfLine(int iLine, out int piPosition)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetPositionOfLine(iLine, out piPosition);
            }
            piPosition = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method returns the 1D character offset of the character in the line indicated by the iIndex variable.
        /// </summary>
        /// <param name="iLine">[in] Line number.</param>
        /// <param name="iIndex">[in] Character position within the line.</param>
        /// <param name="piPosition">[out] Receives the corresponding 1D character offset.</param>
        /// <returns></returns>
        public int GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetPositionOfLineIndex(iLine, iIndex, out piPosition);
            }
            piPosition = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Converts a 1D character offset to the corresponding line number and character index.
        /// </summary>
        /// <param name="iPosition">[in] 1D character offset to be converted.</param>
        /// <param name="piLine">[out] Receives line number.</param>
        /// <param name="piColumn">[out] Receives character position within the line.</param>
        /// <returns></returns>
        public int GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetLineIndexOfPosition(iPosition, out piLine, out piColumn);
            }
            piLine = piColumn = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Allows the caller to get the length of a line in the text buffer.
        /// </summary>
        /// <param name="iLine">[in] Zero-based line number; -1 returns the entire length of the text buffer.</param>
        /// <param name="piLength">[out] Receives the line length in characters.</param>
        /// <returns></returns>
        public int GetLengthOfLine(int iLine, out int piLength)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetLengthOfLine(iLine, out piLength);
            }
            piLength = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Gets the number of lines in the text buffer.
        /// </summary>
        /// <param name="piLineCount">[out] Receives the number of lines in the buffer.</param>
        /// <returns></returns>
        public int GetLineCount(out int piLineCount)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetLineCount(out piLineCount);
            }
            piLineCount = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Gets the size (length) of the text in the buffer.
        /// </summary>
        /// <param name="piLength">[out] Receives the length of the buffer in characters.</param>
        /// <returns></returns>
        public int GetSize(out int piLength)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetSize(out piLength);
            }
            piLength = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Gets the language service ID for the language service for text lines.
        /// </summary>
        /// <param name="pguidLangService">Unique identifier for the language service ID. </param>
        /// <returns></returns>
        public int GetLanguageServiceID(out Guid pguidLangService)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetLanguageServiceID(out pguidLangService);
            }
            pguidLangService = Guid.Empty;
            return VSConstants.E_UNEXPECTED;
        }


        /// <summary>
        /// Sets the language service ID for the language service for text lines.
        /// </summary>
        /// <param name="guidLangService">[in] GUID of the language service to be set. </param>
        /// <returns></returns>
        public int SetLanguageServiceID(
            ref Guid guidLangService)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.SetLanguageServiceID(ref guidLangService);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Gets the undo manager for the buffer.
        /// </summary>
        /// <param name="ppUndoManager">[out] Receives a pointer to the [IOleUndoManager] interface for the undo manager.</param>
        /// <returns></returns>
        public int GetUndoManager(out IOleUndoManager ppUndoManager)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetUndoManager(out ppUndoManager);
            }
            ppUndoManager = null;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use. Must return E_NOTIMPL.
        /// </summary>
        /// <returns></returns>
        public int Reserved1()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved1();
            }
            return VSConstants.E_UNEXPECTED;
        }


        /// <summary>
        /// Reserved for future use. Must return E_NOTIMPL.
        /// </summary>
        /// <returns></returns>
        public int Reserved2()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved2();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use. Must return E_NOTIMPL.
        /// </summary>
        /// <returns></returns>
        public int Reserved3()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved3();
            }
            return VSConstants.E_UNEXPECTED;
        }


        /// <summary>
        /// Reserved for future use. Must return E_NOTIMPL.
        /// </summary>
        /// <returns></returns>
        public int Reserved4()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved4();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reloads the buffer.
        /// </summary>
        /// <param name="fUndoable">[in] Determines whether the method can be undone; true = undoable, false = not undoable.</param>
        /// <returns></returns>
        public int Reload(int fUndoable)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reload(fUndoable);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Locks the buffer for read and/or write operations with various advanced locking flags. In an out-of-the-box implementation, works exceedingly similar to IVsTextLines::LockBuffer.
        /// </summary>
        /// <param name="dwFlags">[in]
        /// BLF_NOLOCK - Lock is a no-op (external parameter). "for p = 0 to lots: l = org_list.next; new_list.insert(l, l.prev)"
        /// BLF_R - Read lock (deprecated flag). Allows GetSize, GetLineCount, and GetLengthOfLine to execute correctly within only the logically guarded code.
        /// BLF_RW - Read/write lock (deprecated flag). Allows multiple reads and writes in the guarded code.
        /// BLF_R_ITERATEW - Read locked while writing in place. Supports non-atomic lines, and IVsTextView::GetCursorDataEx and IVsTextView::GetSelectedTextEx. Requires ASSERT OWNER* on all write ops on the buffer and/or his views. Context: "for each line: LockBufferEx(BLF_R_ITERATEW); UpdateLine; UnlockBufferEx(BLF_R_ITERATEW);".
        /// BLF_R_BACKWARD_COMPAT - Read lock backwards-compatible requirements. If any buffer request is made while behaving in a readonly format, call <strong>LockBufferEx(BLF_R_BACKWARD_COMPAT)</strong> to execute—a lock request. This flag keeps the lock request from raising an assert for lines that do not contain atomic data.
        /// </param>
        /// <returns></returns>
        public int LockBufferEx(uint dwFlags)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.LockBufferEx(dwFlags);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Locks the buffer for read and/or write operations with various advanced locking flags.
        /// </summary>
        /// <param name="dwFlags">[in]
        /// See <see cref="Microsoft.VisualStudio.TextManager.Interop.BLF"/> for unlock flag values.</param>
        /// <returns></returns>
        public int UnlockBufferEx(uint dwFlags)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.UnlockBufferEx(dwFlags);
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// This method is not currently implemented. Use <see cref="GetSize"/>, to obtain the length of the buffer.
        /// </summary>
        /// <param name="piLine"></param>
        /// <param name="piIndex"></param>
        /// <returns></returns>
        public int GetLastLineIndex(
            out int piLine,
            out int piIndex)
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.GetLastLineIndex(out piLine, out piIndex);
            }
            piLine = piIndex = -1;
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        /// <returns></returns>
        public int Reserved5()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved5();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use. 
        /// </summary>
        /// <returns></returns>
        public int Reserved6()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved6();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        /// <returns></returns>
        public int Reserved7()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved7();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        /// <returns></returns>
        public int Reserved8()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved8();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        /// <returns></returns>
        public int Reserved9()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved9();
            }
            return VSConstants.E_UNEXPECTED;
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        /// <returns></returns>
        public int Reserved10()
        {
            if (TextBuffer is not null)
            {
                return TextBuffer.Reserved10();
            }
            return VSConstants.E_UNEXPECTED;
        }

        #endregion

        /// <summary>
        /// Provides a mechanism to track if variable removal dialog
        /// has been yes/no answered during one ctrl-z.
        /// </summary>
        /// <remarks>
        /// <para>
        /// avoid update the same variable node in the same SAL file, otherwise
        /// it will allow you to delete it for more than once! see #146
        /// </para>
        /// </remarks>
        class AutoRemoveVariableDialogTrackingObject
        {
            Guid mTransactionId;
            HashSet<Guid> mElementIds;


            #region TransactionId

            public Guid TransactionId
            {
                get
                {
                    return mTransactionId;
                }
            }

            #endregion


            #region ElementIds

            public IEnumerable<Guid> ElementIds
            {
                get
                {
                    return mElementIds;
                }
            }

            #endregion


            public AutoRemoveVariableDialogTrackingObject()
            {
                mTransactionId = Guid.Empty;
                mElementIds = new HashSet<Guid>();
            }


            #region Functionality

            /// <summary>
            /// Checks if an element (= variable) is already tracked.
            /// The tracking is based on a transaction id.
            /// </summary>
            /// <param name="transactionContext">The transaction context</param>
            /// <param name="elementId">The id of the variable</param>
            /// <returns>true if tracked, false otherwise</returns>
            public bool IsTracked(TransactionContext transactionContext, Guid elementId)
            {
                // With no transaction recorded yet, nothing counts as tracked, so the first
                // question in a session is always shown. A null context is never tracked.
                if (TransactionId.Equals(Guid.Empty)) return false;
                if (mElementIds.Count == 0) return false;
                if (transactionContext is null) return false;

                return TransactionId.Equals(transactionContext.TransactionId) && ElementIds.Contains(elementId);
            }

            /// <summary>
            /// Track a given transaction context. 
            /// </summary>
            /// <param name="transactionContext">The transaction context to track</param>
            /// <param name="elementId">The id of the variable</param>
            public void Track(TransactionContext transactionContext, Guid elementId)
            {
                Guid transactionId = transactionContext is not null ? transactionContext.TransactionId : Guid.Empty;

                // A change of transaction starts a fresh set, so ids from earlier transactions are
                // forgotten. An empty transaction id also clears the set each time, which means at
                // most one element is ever remembered for it.
                if (mTransactionId.Equals(transactionId) == false || Guid.Empty.Equals(transactionId))
                {
                    mTransactionId = transactionId;

                    mElementIds.Clear();
                }

                // Adding an id that is already present leaves the set unchanged, because it is a
                // HashSet.
                mElementIds.Add(elementId);
            }

            #endregion
        }

        private AutoRemoveVariableDialogTrackingObject mAutoRemoveVariableDialogTrackingObject = new AutoRemoveVariableDialogTrackingObject();
    }
    #endregion
}
#pragma warning restore 1591
