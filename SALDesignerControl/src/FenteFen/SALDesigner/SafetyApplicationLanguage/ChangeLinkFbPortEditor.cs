/*
 * Edits the links of one input or output port of a function block through a modal mapping dialog.
 * The editor is bound to a safety project node and a file node id, and derives the file, its group
 * folder and the service provider from them on demand. CanEdit decides whether a port may be
 * edited. Edit shows the dialog and compares the port's existing links with the selection. It does
 * this for linked ports, plain variables and global variables, and opens every other application
 * or global variable list involved. It then applies additions, removals and cleanup of
 * unresolvable references in one store transaction inside a linked undo step. Convert turns the
 * port's permitted data types into the dialog's type filter.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using Microsoft.Internal.VisualStudio.PlatformUI;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

    using ProjectNode = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
    using ErrorLists = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists;

    /// <summary>
    /// The only state is the project node and file id set in the constructor. Each getter
    /// recomputes its value on every call, so a file that can no longer be found makes
    /// SafetyFileNode, GroupNode and therefore CanEdit fall back to null or false.
    /// </summary>
    internal sealed class ChangeLinkFbPortEditor : FbPortAssignmentEditorBase
    {
        #region Getters & Setters

        public SafetyProjectNode SafetyProjectNode
        {
            get { return mProjectNode; }
        }

        /// <summary>
        /// Looks the file up by id on each call. Yields null when the project has no node with that
        /// id or when the node found is not a SafetyFileNode.
        /// </summary>
        public SafetyFileNode SafetyFileNode {
            get {
                SafetyFileNode safetyFileNode = null;
                if (SafetyProjectNode != null && mFileNodeId != 0) {
                    safetyFileNode = SafetyProjectNode.NodeFromItemId(mFileNodeId) as SafetyFileNode;
                }
                return safetyFileNode;
            }
        }

        /// <summary>
        /// Null whenever SafetyFileNode is null, which is one of the ways CanEdit can reject a
        /// port.
        /// </summary>
        public SafetyFolderNode GroupNode {
            get {
                SafetyFolderNode result = null;
                SafetyFileNode safetyFileNode = SafetyFileNode;
                if (safetyFileNode != null) {
                    result = safetyFileNode.GroupNode;
                }
                return result;
            }
        }

        /// <summary>
        /// Site of the project node. Edit uses it to fetch the linked undo manager and as the owner
        /// of the error dialog.
        /// </summary>
        public IServiceProvider ServiceProvider {
            get {
                IServiceProvider result = null;
                if (SafetyProjectNode != null) {
                    result = SafetyProjectNode.Site;
                }
                return result;
            }
        }
        #endregion

        #region Ctors

        /// <summary>
        /// Both arguments are required: a null project or an id of 0 throws at once, so the getters
        /// only return null when a lookup fails.
        /// </summary>
        public ChangeLinkFbPortEditor(ProjectNode safetyProjectNode, uint fileNodeId) {
            if (safetyProjectNode == null) {
                throw new ArgumentNullException("safetyProjectNode");
            }
            if (fileNodeId == 0) {
                throw new ArgumentException("fileNodeId");
            }
            mProjectNode = safetyProjectNode;
            mFileNodeId = fileNodeId;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A port qualifies only if it is an InPort or OutPort and a transaction is possible on it.
        /// It must also either have a group folder through the file or belong to a safety
        /// application that is not a SAL callback file. Beyond that, the project needs a site and
        /// an application language handler whose language is SafetyDsl, otherwise the result is
        /// false.
        /// </summary>
        public override bool CanEdit(FunctionBlockPort port) {
            if (this.IsTransactionPossible(port) && (port is InPort || port is OutPort) && (GroupNode != null || port.SafetyApplication != null && !port.SafetyApplication.IsFileExtensionSalCallback()))
            {
                return ServiceProvider != null && SafetyProjectNode != null && SafetyProjectNode.ApplicationLanguageHandler != null && SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl;
            }
            return false;
        }

        public override void Edit(FunctionBlockPort port) {
            // Edit repeats the CanEdit check itself, so calling it for an unsupported port does
            // nothing.
            if (CanEdit(port)) {
                // CanEdit admits only InPort and OutPort, so a port that is not an InPort here is
                // an OutPort.
                MappingDialog.DirectionSettings currentElemDirection = ((port is InPort) ? MappingDialog.DirectionSettings.In : MappingDialog.DirectionSettings.Out);
                MappingDialog.MappingDialogSettings mDialogSettings = new MappingDialog.MappingDialogSettings(currentElemDirection);
                mDialogSettings.CurrentObject = port;
                // Group ports and standard or safety I/Os cannot be picked. The dialog offers only
                // ports, variables and global variables that match the port's data types and
                // direction.
                mDialogSettings.AllowedGroupPorts = MappingDialog.GroupSettings.None;
                mDialogSettings.AllowedStandardIOs = MappingDialog.GroupSettings.None;
                mDialogSettings.AllowedSafetyIOs = MappingDialog.GroupSettings.None;
                mDialogSettings.AllowedDataTypes = Convert(port.PossibleDataTypes);
                mDialogSettings.AllowedDirection = currentElemDirection;
                mDialogSettings.AllowedUsages = (MappingDialog.UsageSettings.UsedAndUnused | MappingDialog.UsageSettings.UnusedOnly);
                mDialogSettings.AllowedVariableTypes = MappingDialog.VariableTypeSettings.Both;
                // Ports of an ordinary application are limited to local ports and variables,
                // grouped under the file's parent folder. Otherwise the file's group is used and
                // all scopes are offered.
                if (port.SafetyApplication != null && !port.SafetyApplication.IsFileExtensionSalCallback()) {
                    // A parent that is not a SafetyFolderNode, or a missing file node, leaves the
                    // dialog without a current group.
                    mDialogSettings.CurrentGroup = ((SafetyFileNode != null) ? (((Microsoft.VisualStudio.Project.HierarchyNode)SafetyFileNode).Parent as SafetyFolderNode) : null);
                    mDialogSettings.AllowedFunctionBlockPorts = MappingDialog.GroupSettings.Local;
                    mDialogSettings.AllowedVariables = MappingDialog.GroupSettings.Local;
                }
                else {
                    mDialogSettings.CurrentGroup = GroupNode;
                    mDialogSettings.AllowedFunctionBlockPorts = MappingDialog.GroupSettings.All;
                    mDialogSettings.AllowedVariables = MappingDialog.GroupSettings.All;
                }

                MappingDialog.MappingDialog mDialog = new MappingDialog.MappingDialog(mDialogSettings);
                mDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Blocks until the dialog closes. Everything below runs only when it returns true,
                // so cancelling or closing the dialog changes nothing.
                WindowHelper.ShowModal(mDialog);
                var result = mDialog.DialogResult;
                if (result.HasValue && result.Value) {
                    // May be null. Every use below checks for that, and the edit then proceeds
                    // without a linked undo step.
                    IVsLinkedUndoTransactionManager undoTransactionManager = ServiceProvider.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;

                    try {
                        // Generate lists of all old, new and intersecting function block ports
                        List<FunctionBlockPort> oldRefs = new List<FunctionBlockPort>();
                        // Each of the four link collections is optional; a null one contributes
                        // nothing to the old links.
                        if (port.TargetFunctionBlockPorts != null) {
                            oldRefs.AddRange(port.TargetFunctionBlockPorts);
                        }
                        if (port.SourceFunctionBlockPorts != null) {
                            oldRefs.AddRange(port.SourceFunctionBlockPorts);
                        }
                        if (port.LocalRefLinkTargetFBPorts != null) {
                            oldRefs.AddRange(port.LocalRefLinkTargetFBPorts);
                        }
                        if (port.LocalRefLinkSourceFBPorts != null) {
                            oldRefs.AddRange(port.LocalRefLinkSourceFBPorts);
                        }

                        List<FunctionBlockPortReference> staleSourceRefs = new List<FunctionBlockPortReference>();
                        List<FunctionBlockPort> resolvableSourceRefs = new List<FunctionBlockPort>();
                        // Each stored reference is resolved through the application's global
                        // resolver. References that do not resolve, or that cannot be resolved
                        // because there is no resolver, are collected as stale and deleted later.
                        // Resolved ones count as old links.
                        foreach (var fbpRef in port.FunctionBlockPortReferences)
                        {
                            FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort fbPort = null;
                            if (port.SafetyApplication.GlobalRefLinkResolver != null)
                            {
                                fbPort = port.SafetyApplication.GlobalRefLinkResolver.Resolve(fbpRef);
                            }

                            if (fbPort == null)
                            {
                                staleSourceRefs.Add(fbpRef);
                                continue;
                            }

                            oldRefs.Add(fbPort);

                            // A resolved counterpart whose own references do not point back at
                            // this port's Id is recorded so that its back link can be rebuilt.
                            if (!fbPort.FunctionBlockPortReferences.Any(r => r.PortId == port.Id))
                            {
                                resolvableSourceRefs.Add(fbPort);
                            }
                        }

                        // The ports chosen in the dialog are the desired final set of port links.
                        List<FunctionBlockPort> newRefs = mDialog.SelectedItems.OfType<FunctionBlockPort>().ToList();

                        IEnumerable<Guid> oldRefIds = oldRefs.Select(p => p.Id);
                        IEnumerable<Guid> newRefIds = newRefs.Select(p => p.Id);
                        IEnumerable<Guid> oldResolvableSourceRefIds = resolvableSourceRefs.Select(p => p.Id);

                        // Diff by Id: with old {A, B} and new {B, C}, A is removed, C is added,
                        // and B stays untouched.
                        IEnumerable<Guid> toRemoveIds = oldRefIds.Except(newRefIds);
                        IEnumerable<Guid> toAddIds = newRefIds.Except(oldRefIds);
                        // A counterpart missing its back link is repaired only if the link itself
                        // survives. With resolvable {A, B} and A being removed, only B is
                        // repaired.
                        IEnumerable<Guid> toRecreateGlobalRefLinkCounterPartIds = oldResolvableSourceRefIds.Except(toRemoveIds);

                        var toRemoveFbPorts = oldRefs.Where(p => toRemoveIds.Contains(p.Id)).ToList();
                        // The port itself is excluded from the additions, so it is never linked to
                        // itself.
                        var toAddFbPorts = newRefs.Where(p => toAddIds.Contains(p.Id) && p.Id != port.Id).ToList();
                        var toRecreateGlobalRefLinkCounterParts = resolvableSourceRefs.Where(p => toRecreateGlobalRefLinkCounterPartIds.Contains(p.Id)).ToList();

                        var oldFbUsages = new List<Variable>();

                        // Each existing usage contributes its variable, forming the old side of
                        // the plain-variable diff.
                        foreach (var u in port.FbPortUsages)
                        {
                            oldFbUsages.Add(u.VariableUsages.Variable);
                        }

                        var newFbUsages = mDialog.SelectedItems.OfType<VariableUsages>().Select(usages => usages.Variable).ToList();

                        // Plain variables are compared as objects rather than by Id, and they need
                        // no resolving or opening before the change.
                        var toRemoveFbUsages = oldFbUsages.Except(newFbUsages).ToList();
                        var toAddFbUsages = newFbUsages.Except(oldFbUsages).ToList();


                        var oldFbGblUsages = new List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>();
                        var staleSourceFbGblRefs = new List<GlobalVariableReference>();
                        var resolvableSourceFbGblRefs = new List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>();
                        // Same stale/resolvable split as for port references, but for global
                        // variables referenced by Id. A resolved variable without a
                        // GlobalVariableFbPortUsage carrying this port's Id needs that usage
                        // recreated.
                        foreach (GlobalVariableReference reference in port.FbPortGlobalVariableReferences)
                        {
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable gblVariable = null;
                            if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                            {
                                gblVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>(reference.VariableId);
                            }

                            if (gblVariable == null)
                            {
                                staleSourceFbGblRefs.Add(reference);
                                continue;
                            }

                            oldFbGblUsages.Add(gblVariable);

                            if (!gblVariable.Usages.SelectMany(us => ((IVariableUsages)us).Usages).OfType<GlobalVariableFbPortUsage>().Any(u => u.FbPortId == port.Id))
                            {
                                resolvableSourceFbGblRefs.Add(gblVariable);
                            }

                        }

                        var newFbGblUsages = mDialog.SelectedItems.OfType<GlobalVariableUsages>().Select(usages => usages.Variable).ToList();
                        IEnumerable<Guid> oldFbGblUsageIds = oldFbGblUsages.Select(v => v.Id);
                        IEnumerable<Guid> newFbGblUsageIds = newFbGblUsages.Select(v => v.Id);
                        IEnumerable<Guid> oldResolvableSourceFbGblRefIds = resolvableSourceFbGblRefs.Select(v => v.Id);

                        // Same Id diff and repair set as for ports, applied to global variables.
                        IEnumerable<Guid> toRemoveGlobalVariableIds = oldFbGblUsageIds.Except(newFbGblUsageIds);
                        IEnumerable<Guid> toAddGlobalVariableIds = newFbGblUsageIds.Except(oldFbGblUsageIds);
                        IEnumerable<Guid> toRecreateGlobalVariableCounterPartIds = oldResolvableSourceFbGblRefIds.Except(toRemoveGlobalVariableIds);

                        var toRemoveFbGblUsages = oldFbGblUsages.Where(v => toRemoveGlobalVariableIds.Contains(v.Id)).ToList();
                        var toAddFbGblUsages = newFbGblUsages.Where(v => toAddGlobalVariableIds.Contains(v.Id)).ToList();
                        var toRecreateFbGblUsages = resolvableSourceFbGblRefs.Where(v => toRecreateGlobalVariableCounterPartIds.Contains(v.Id)).ToList();

                        // The model is not changed until every involved application and global
                        // variable list has been opened successfully.
                        bool allOpened = true;

                        // Ports are grouped by safety application so that Open is called once per
                        // application, using the group's first port. A null result marks that
                        // application as not opened.
                        foreach (var grp in toRecreateGlobalRefLinkCounterParts.Concat(toAddFbPorts).Concat(toRemoveFbPorts).GroupBy(p => p.SafetyApplication))
                        {
                            var openedPort = port.SafetyApplication.GlobalRefLinkResolver.Open(grp.First());
                            if (openedPort == null)
                            {
                                allOpened = false;
                            }
                        }

                        // A set, so a list shared by several affected variables is opened only
                        // once.
                        var involvedGLobList = new HashSet<GlobalVariableList>();
                        foreach (var v in toRecreateFbGblUsages.Concat(toAddFbGblUsages).Concat(toRemoveFbGblUsages))
                        {
                            involvedGLobList.Add(v.GlobalVariableList);
                        }

                        foreach (var list in involvedGLobList)
                        {
                            var listInOtherApp = port.SafetyApplication.GlobalVariableReferenceResolver.Open<GlobalVariableList>((IVariableContainer)list);
                            if (listInOtherApp == null)
                            {
                                allOpened = false;
                            }
                        }

                        // If anything failed to open, an error dialog is shown and Edit returns
                        // before any undo step or transaction starts, so the model is left
                        // unchanged.
                        if (!allOpened) {
                            var message = ErrorLists.GeneralString_FailedToOpenAllFilesInEditor;
                            ScrollableMessageDialog.ShowModal(ServiceProvider, message, null, true, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }

                        if (undoTransactionManager != null) {
                            // A strict linked undo groups the changes made in all opened documents
                            // into one undo step. It is closed after the transaction, or aborted
                            // in the catch.
                            undoTransactionManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, Resources.TransactionName_ChangedLink);
                        }

                        // Back links are rebuilt before, and outside, the store transaction,
                        // whether or not the diff found changes. Counterparts in the same safety
                        // application are not given a back link.
                        foreach (var p in toRecreateGlobalRefLinkCounterParts)
                        {
                            FunctionBlockPort resolvedCounterpart = null;
                            if (port.SafetyApplication.GlobalRefLinkResolver != null)
                            {
                                resolvedCounterpart = port.SafetyApplication.GlobalRefLinkResolver.Open(p);
                            }
                            if (resolvedCounterpart != null)
                            {
                                if (port.SafetyApplication != resolvedCounterpart.SafetyApplication)
                                {
                                    resolvedCounterpart.AddRefLink(port);
                                }
                            }
                        }

                        // Resolvable global variables that lost their usage of this port get it
                        // added back.
                        foreach (var u in toRecreateFbGblUsages)
                        {
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable resolvedCounterpart = null;
                            if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                            {
                                resolvedCounterpart = port.SafetyApplication.GlobalVariableReferenceResolver.Open<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable)u);
                            }
                            if (resolvedCounterpart != null)
                            {
                                resolvedCounterpart.AddUsage((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier)port);
                            }
                        }

                        // The store transaction is opened only when at least one port, variable,
                        // global variable or stale-reference change exists. The repairs above do
                        // not count toward this.
                        if (toRemoveFbPorts.Count + toAddFbPorts.Count + staleSourceRefs.Count + toAddFbUsages.Count + toRemoveFbUsages.Count + staleSourceFbGblRefs.Count + toAddFbGblUsages.Count + toRemoveFbGblUsages.Count > 0) {
                            // Disposing the transaction without reaching Commit, as happens when
                            // an exception escapes, rolls its changes back.
                            using (Transaction transaction = port.Store.TransactionManager.BeginTransaction(Resources.TransactionName_ChangedLink)) {
                                foreach (FunctionBlockPort toAddFbPort in toAddFbPorts)
                                {
                                    FunctionBlockPort toAdd = null;
                                    if (port.SafetyApplication.GlobalRefLinkResolver != null) {
                                        toAdd = port.SafetyApplication.GlobalRefLinkResolver.Open(toAddFbPort);
                                    }

                                    if (toAdd != null)
                                    {
                                        // Ports in different networks are joined by reference
                                        // links. The link is mirrored on the other port only when
                                        // that port belongs to another safety application. Ports
                                        // in the same network get a direct connection instead.
                                        if (toAdd.FbBase.Network != port.FbBase.Network)
                                        {
                                            port.AddRefLink(toAdd);
                                            if (port.SafetyApplication != toAdd.SafetyApplication)
                                            {
                                                toAdd.AddRefLink(port);
                                            }
                                        }
                                        else
                                        {
                                            // Whichever of the two ports is the InPort becomes the
                                            // target, and the other becomes the OutPort. So the
                                            // connection runs from output to input no matter which
                                            // side was edited.
                                            InPort inPort = port as InPort ?? toAdd as InPort;
                                            OutPort outPort = port as OutPort ?? toAdd as OutPort;

                                            outPort.TargetFunctionBlockPorts.Add(inPort);
                                        }
                                    }
                                }

                                // Removal clears the reference link on this side, and on the other
                                // side when that port lives in another application. It also clears
                                // any direct source or target connection to it.
                                foreach (FunctionBlockPort toRemoveFbPort in toRemoveFbPorts)
                                {
                                    FunctionBlockPort toRemove = null;
                                    if (port.SafetyApplication.GlobalRefLinkResolver != null)
                                    {
                                        toRemove = port.SafetyApplication.GlobalRefLinkResolver.Open(toRemoveFbPort);
                                    }

                                    if (toRemove != null)
                                    {
                                        port.RemoveRefLink(toRemove);
                                        if (port.SafetyApplication != toRemove.SafetyApplication)
                                        {
                                            toRemove.RemoveRefLink(port);
                                        }
                                        if (port.SourceFunctionBlockPorts.Contains(toRemove))
                                        {
                                            port.SourceFunctionBlockPorts.Remove(toRemove);
                                        }

                                        if (port.TargetFunctionBlockPorts.Contains(toRemove))
                                        {
                                            port.TargetFunctionBlockPorts.Remove(toRemove);
                                        }
                                    }
                                }

                                // Stale references are removed by their stored PortId, because
                                // there is no resolved port object to pass.
                                foreach (var toRemoveStaleFbPort in staleSourceRefs)
                                {
                                    port.RemoveRefLink(toRemoveStaleFbPort.PortId);
                                }

                                // Plain variable usages are removed and added directly on the
                                // variable objects, removals first.
                                foreach (var toRemoveFbUsage in toRemoveFbUsages)
                                {
                                    toRemoveFbUsage.RemoveUsage(port);
                                }

                                // A global variable loses both its usage of this port and the
                                // port's reference to it, but only when it can still be opened;
                                // otherwise both are kept.
                                foreach (var toRemoveFbGblUsage in toRemoveFbGblUsages)
                                {
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable resolvedGlobalVariable = null;
                                    if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                    {
                                        resolvedGlobalVariable = port.SafetyApplication.GlobalVariableReferenceResolver.Open<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable)toRemoveFbGblUsage);
                                    }
                                    if (resolvedGlobalVariable != null)
                                    {
                                        resolvedGlobalVariable.RemoveUsage((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier)port);
                                        port.RemoveGlobalVariableReference(toRemoveFbGblUsage.Id);
                                    }
                                }

                                foreach (var toAddFbUsage in toAddFbUsages)
                                {
                                    toAddFbUsage.AddUsage(port);
                                }

                                // Adding mirrors removal: the variable gains a usage of the port,
                                // and the port records the variable's Id together with the
                                // resolver used to look it up.
                                foreach (var toAddFbGblUsage in toAddFbGblUsages)
                                {
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable resolvedCounterpart = null;
                                    if (port.SafetyApplication.GlobalVariableReferenceResolver != null)
                                    {
                                        resolvedCounterpart = port.SafetyApplication.GlobalVariableReferenceResolver.Open<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable)toAddFbGblUsage);
                                    }
                                    if (resolvedCounterpart != null)
                                    {
                                        resolvedCounterpart.AddUsage((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier)port);
                                        port.AddGlobalVariableReference(toAddFbGblUsage.Id, port.SafetyApplication.GlobalVariableReferenceResolver);
                                    }
                                }

                                // Unresolvable global variable references are deleted as model
                                // elements.
                                foreach (var toRemoveStaleFbGblRef in staleSourceFbGblRefs)
                                {
                                    ((FbPortGlobalVariableReference)(object)toRemoveStaleFbGblRef).Delete();
                                }

                                // Commit is the last step inside the using block, so the additions
                                // and removals are stored together or not at all.
                                transaction.Commit();
                            }
                        }

                        // Reached after a commit, or directly when no change was needed, so the
                        // linked undo opened above is closed on every path that does not throw.
                        if (undoTransactionManager != null) {
                            undoTransactionManager.CloseLinkedUndo();
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception is swallowed after the linked undo step is aborted, and
                        // the user sees no message. An uncommitted store transaction has already
                        // been rolled back by its disposal.
                        if (undoTransactionManager != null) {
                            undoTransactionManager.AbortLinkedUndo();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Combines the port's data types into one dialog filter flag, so [BOOL, INT] gives
        /// BOOL | INT. An empty list gives NONE.
        /// </summary>
        private MappingDialog.DataTypeSettings Convert(List<TwinSAFEFBPortDataType> possibleDataTypes) {
            // Flags are OR-ed into a value that starts empty.
            MappingDialog.DataTypeSettings result = MappingDialog.DataTypeSettings.NONE;
            foreach (TwinSAFEFBPortDataType fbPortDataType in possibleDataTypes) {
                switch (fbPortDataType) {
                    // The enum's default value adds no flag. A value other than the listed ones
                    // throws NotImplementedException, which propagates out of Edit before the
                    // dialog is shown.
                    case default(TwinSAFEFBPortDataType):
                        break;
                    case TwinSAFEFBPortDataType.BOOL:
                        result |= MappingDialog.DataTypeSettings.BOOL;
                        break;
                    case TwinSAFEFBPortDataType.INT:
                        result |= MappingDialog.DataTypeSettings.INT;
                        break;
                    case TwinSAFEFBPortDataType.DINT:
                        result |= MappingDialog.DataTypeSettings.DINT;
                        break;
                    default:
                        throw new NotImplementedException(fbPortDataType.ToString());
                }
            }
            return result;
        }

        #endregion

        #region fields

        /// <summary>
        /// Assigned only in the constructor, which rejects null.
        /// </summary>
        private ProjectNode mProjectNode;
        /// <summary>
        /// Hierarchy item id of the edited file inside mProjectNode, guaranteed non-zero by the
        /// constructor.
        /// </summary>
        private uint mFileNodeId;

        #endregion
    }
}
