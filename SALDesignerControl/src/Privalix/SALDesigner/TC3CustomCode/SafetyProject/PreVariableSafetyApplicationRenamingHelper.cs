/*
 * Keeps port references in older-format safety application documents pointing at the right ports
 * when a TwinSAFE group, a network or a function block is renamed. Each QueryRename overload
 * gathers the model and diagram files of applications whose loaded DSL version predates variables
 * and that can still be upgraded, and asks the project whether they may be edited. Each Rename
 * overload builds a matcher and a rewriter over four-part dotted paths for the renamed level and
 * hands them to the shared private Rename. That method opens each document, rewrites and
 * re-resolves unresolved port references under one linked undo, and marks each document dirty. The
 * SafetyDsl is read lazily from the project's application language handler; without it, or without
 * qualifying documents, the public methods return early, with queries answering true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SDSEditor;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using ErrorLists = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists;
using Sn = FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Helper class for updating pre-variable SafetyApplications
    /// when renaming the SafetyApplication, the SafetyTransmissionGroup or a FunctionBlock.
    /// </summary>
    public class PreVariableSafetyApplicationRenamingHelper
    {
        /// <summary>
        /// Gets the safety project.
        /// </summary>
        /// <value>The safety project.</value>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Gets the safety DSL.
        /// </summary>
        /// <value>The safety DSL.</value>
        public SafetyDsl SafetyDsl
        {
            // Once a non-null SafetyDsl is found it is reused, but a null result (no handler, or a
            // language that is not a SafetyDsl) is looked up again on the next read.
            get
            {
                if (mSafetyDsl == null 
                    && SafetyProjectNode != null 
                    && SafetyProjectNode.ApplicationLanguageHandler != null)
                {
                    mSafetyDsl = SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;
                }

                return mSafetyDsl;
            }
        }

        /// <summary>
        /// Backing cache for SafetyDsl; stays null until the application language handler supplies
        /// a SafetyDsl.
        /// </summary>
        private SafetyDsl mSafetyDsl;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreVariableSafetyApplicationRenamingHelper"/> class.
        /// </summary>
        /// <param name="safetyProjectNode">The safety project node.</param>
        public PreVariableSafetyApplicationRenamingHelper(SafetyProjectNode safetyProjectNode)
        {
            // A disposed project node is rejected as well as a null one, so the helper starts with
            // a live project; later calls do not check disposal again.
            if (safetyProjectNode == null)
            {
                throw new ArgumentNullException("safetyProjectNode");
            }

            if (safetyProjectNode.IsDisposed)
            {
                throw new ArgumentException(ErrorLists.PreVariableSafetyApplicationRenamingHelper_PreVariableSafetyApplicationRenamingHelper, "safetyProjectNode");
            }

            SafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Queries the rename of the specified <see cref="SafetyFolderNode"/>.
        /// </summary>
        /// <param name="groupNode">Safety transmission group node (TwinSAFE group node).</param>
        /// <param name="oldName">The old name of the folder.</param>
        /// <param name="newName">The new name of the folder.</param>
        /// <returns></returns>
        public bool QueryRename(SafetyFolderNode groupNode, string oldName, string newName)
        {
            // Only TwinSAFE group folders carry names used in the reference paths, so renaming any
            // other folder type is allowed without further checks.
            if (groupNode.Type != FolderType.TwinSafeGroup)
            {
                return true;
            }

            if (SafetyDsl == null)
            {
                return true;
            }

            // Built afresh on every call, so the documents reflect the project state at query
            // time.
            var upgradableItems = GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return true;
            }

            // GetMkDocument yields each node's document moniker; for every upgradable application
            // this collects the model file and, when found, its diagram file.
            var filenodeDocuments = upgradableItems.SelectMany(item => item.FileNodes)
                                                   .Select(fileNode => fileNode.GetMkDocument())
                                                   .ToList();

            // Only the group rename adds the project file itself to the files that must be
            // editable.
            filenodeDocuments.Add(System.IO.Path.Combine(SafetyProjectNode.ProjectFolder, SafetyProjectNode.ProjectFile));

            // The rename is allowed only if the project reports all collected files as editable.
            return SafetyProjectNode.CanEditFiles(filenodeDocuments);
        }

        /// <summary>
        /// Renames the specified <see cref=" SafetyFolderNode "/> of type TwinSafe group.
        /// </summary>
        /// <param name="groupNode">Safety transmission group node (TwinSAFE group node).</param>
        /// <param name="oldName">The old name of the folder.</param>
        /// <param name="newName">The new name of the folder.</param>
        public void Rename(SafetyFolderNode groupNode, string oldName, string newName)
        {
            // Same early exits as QueryRename, without the folder type check: no DSL or no
            // old-format documents means there are no references to rewrite.
            if (this.SafetyDsl == null)
            {
                return;
            }

            var upgradableItems = this.GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return;
            }

            // Reference paths have four dotted parts, group.network.block.port; a group rename
            // matches on the first part only. Example: oldName "G1", newName "G2", parts
            // ["G1","Net1","FB1","In1"] match and become "G2.Net1.FB1.In1".
            Predicate<string[]> matchLastKnownPath
                = parts => parts != null && parts.Length == 4 && parts[0] == oldName;
            Func<string[], string> adaptLastKnownPath
                = parts => string.Join(".", newName, parts[1], parts[2], parts[3]);

            Rename(upgradableItems, oldName, newName, matchLastKnownPath, adaptLastKnownPath);
        }

        /// <summary>
        /// Queries the rename of the specified <see cref="Sn.Network"/>.
        /// </summary>
        /// <param name="network">Safety network.</param>
        /// <param name="oldName">The old name of the network.</param>
        /// <param name="newName">The new name of the network.</param>
        /// <returns></returns>
        public bool QueryRename(Sn.Network network, string oldName, string newName)
        {
            // Unlike the group overload, no project file is added; only the upgradable model and
            // diagram documents must be editable.
            if (this.SafetyDsl == null)
            {
                return true;
            }

            var upgradableItems = this.GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return true;
            }

            var filenodeDocuments = upgradableItems.SelectMany(item => item.FileNodes)
                                                   .Select(fileNode => fileNode.GetMkDocument())
                                                   .ToList();

            return SafetyProjectNode.CanEditFiles(filenodeDocuments);
        }

        /// <summary>
        /// Renames the specified network.
        /// </summary>
        /// <param name="network">Safety network.</param>
        /// <param name="oldName">The old name of the network.</param>
        /// <param name="newName">The new name of the network.</param>
        public void Rename(Sn.Network network, string oldName, string newName)
        {
            if (this.SafetyDsl == null)
            {
                return;
            }

            var upgradableItems = this.GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return;
            }

            // The group is taken from the network's owning safety application, so a network of the
            // same name in another group is not matched.
            string groupName = this.GetGroupName(network);

            // Example: group "G1", oldName "N1", newName "N2": "G1.N1.FB1.In1" becomes
            // "G1.N2.FB1.In1", while "G2.N1.FB1.In1" is left as it is.
            Predicate<string[]> matchLastKnownPath
                = parts => parts != null && parts.Length == 4 && parts[0] == groupName && parts[1] == oldName;
            Func<string[], string> adaptLastKnownPath
                = parts => string.Join(".", parts[0], newName, parts[2], parts[3]);

            Rename(upgradableItems, oldName, newName, matchLastKnownPath, adaptLastKnownPath);
        }

        /// <summary>
        /// Queries the rename of the specified function block.
        /// </summary>
        /// <param name="functionBlock">Safety function block.</param>
        /// <param name="oldName">The old name of the function block.</param>
        /// <param name="newName">The new name of the function block.</param>
        /// <returns></returns>
        public bool QueryRename(Sn.FunctionBlockBase functionBlock, string oldName, string newName)
        {
            if (this.SafetyDsl == null)
            {
                return true;
            }

            var upgradableItems = this.GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return true;
            }

            var filenodeDocuments = upgradableItems.SelectMany(item => item.FileNodes)
                                                   .Select(fileNode => fileNode.GetMkDocument())
                                                   .ToList();

            return SafetyProjectNode.CanEditFiles(filenodeDocuments);
        }

        /// <summary>
        /// Renames the specified function block.
        /// </summary>
        /// <param name="functionBlock">Safety function block.</param>
        /// <param name="oldName">The old name of the function block.</param>
        /// <param name="newName">The new name of the function block.</param>
        public void Rename(Sn.FunctionBlockBase functionBlock, string oldName, string newName)
        {
            if (this.SafetyDsl == null)
            {
                return;
            }

            var upgradableItems = this.GetUpgradableItems();

            if (upgradableItems.Any() == false)
            {
                return;
            }

            // Both outer names come from the block's current model, so only paths under this
            // block's own group and network are rewritten.
            string groupName = this.GetGroupName(functionBlock);
            string networkName = this.GetNetworkName(functionBlock);

            // Matches only when group, network and third part all agree; e.g. "G1.N1.FB_A.Out"
            // with oldName "FB_A" and newName "FB_B" becomes "G1.N1.FB_B.Out".
            Predicate<string[]> matchLastKnownPath
                = parts => parts != null && parts.Length == 4 && parts[0] == groupName && parts[1] == networkName && parts[2] == oldName;
            Func<string[], string> adaptLastKnownPath
                = parts => string.Join(".", parts[0], parts[1], newName, parts[3]);

            Rename(upgradableItems, oldName, newName, matchLastKnownPath, adaptLastKnownPath);
        }

        /// <summary>
        /// Selects documents saved in the format from before variables that the DSL can still
        /// upgrade; only their stored port paths are rewritten here.
        /// </summary>
        private List<UpgradableItem> GetUpgradableItems()
        {
            var result = new List<UpgradableItem>();


            foreach (var item in SafetyDsl.GetAllSafetyFileNodesAndModels())
            {
                // The stored version string is parsed with Version, so a missing or malformed
                // value throws here instead of being skipped.
                if (new Version(item.Value.LoadedDslVersion)
                    < Sn.SerializationConstants.FirstVariableIncludingDslVersion
                    && SafetyDsl.IsUpgradeableToNewFileFormat(item.Key))
                {
                    var upgradableItem = new UpgradableItem();
                    upgradableItem.ModelNode = item.Key;
                    // The diagram is found by appending ".diagram" to the model document path; it
                    // stays null when no such child exists or it is not a dependent file node, and
                    // FileNodes then leaves it out.
                    upgradableItem.DiagramNode = SafetyProjectNode.FindChild(item.Key.GetMkDocument() + ".diagram") as SafetyDependentFileNode;
                    result.Add(upgradableItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Walks up from the element to its safety application, then uses that application's file
        /// node to read the caption of the group folder it lives in.
        /// </summary>
        private string GetGroupName(ModelElement modelElement)
        {
            var safetyApplication = modelElement.GetSelfOrNextAncestorOfType<Sn.SafetyApplication>();
            var fileNode = this.SafetyDsl.GetSafetyFileNodeByModel(safetyApplication);
            return fileNode.GroupNode.Caption;
        }

        private string GetNetworkName(Sn.FunctionBlockBase functionBlock)
        {
            return functionBlock.Network.NetworkName;
        }

        /// <summary>
        /// Shared worker for all three renames; the caller's predicate decides which stored paths
        /// belong to the renamed item, and the function builds each new path.
        /// </summary>
        private void Rename(List<UpgradableItem> upgradableItems, string oldName, string newName, Predicate<string[]> matchLastKnownPath, Func<string[], string> adaptLastKnownPath)
        {
            // A linked undo spans every document touched, so one undo reverts the changes in all
            // of them; without the service the edits still run, just not linked.
            var service = this.SafetyProjectNode.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;

            try
            {
                string description = "Update references";

                if (service != null)
                {
                    // Opened before any document is changed so every later edit joins the same
                    // linked undo.
                    service.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, description);
                }

                // One resolver serves all documents and resolves dotted paths against the whole
                // project.
                var globalRefLinkResolver = new Sn.GlobalRefLinkResolver(this.SafetyProjectNode);

                foreach (var upgradableItem in upgradableItems)
                {
                    // OpenDocData returns null if the document cannot be opened as safety
                    // application doc data.
                    var diagramDocData = upgradableItem.OpenDocData();
                    var safetyApplication = diagramDocData.RootElement as Sn.SafetyApplication;
                    // Materialised with ToList so deleting references inside the loop does not
                    // change the sequence being iterated.
                    var allFunctionBlockPortReferences = diagramDocData.Store.ElementDirectory.FindElements<Sn.FunctionBlockPortReference>().ToList();

                    if (allFunctionBlockPortReferences.Any())
                    {
                        // All edits in one document share one transaction; if an exception leaves
                        // the block before Commit, disposing the transaction rolls them back.
                        using (var t = diagramDocData.Store.TransactionManager.BeginTransaction(description))
                        {
                            foreach (var portReference in allFunctionBlockPortReferences)
                            {
                                // Only references without a port Guid are unresolved and worked on
                                // through their path; references already bound to a port are not
                                // touched.
                                if (portReference.PortId == Guid.Empty)
                                {
                                    // Parts are trimmed, so "G1 . N1 . FB1 . In1" still matches,
                                    // and a rewritten path is joined without the spaces.
                                    string[] parts = portReference.LastKnownPath.Split('.').Select(p => p.Trim()).ToArray();

                                    // Paths that do not match are still re-resolved unchanged, so
                                    // any rename can bind a reference whose target now exists.
                                    string updatedLastKnownPath = matchLastKnownPath(parts) 
                                                                  ? adaptLastKnownPath(parts) 
                                                                  : portReference.LastKnownPath;

                                    // When no port is found, the reference stays as it was, still
                                    // unresolved.
                                    var portFound = globalRefLinkResolver.Resolve<Sn.FunctionBlockPort>(safetyApplication, updatedLastKnownPath);
                                    
                                    if (portFound != null)
                                    {
                                        // Try find local port
                                        Sn.FunctionBlockPort localPort = null;
                                        // A port counts as local only if it belongs to this same
                                        // safety application and can be found by Id in this
                                        // document's store.
                                        if (portFound.SafetyApplication.Id == safetyApplication.Id)
                                        {
                                            localPort = safetyApplication.Store.ElementDirectory.FindElement(portFound.Id) as Sn.FunctionBlockPort;
                                        }
                                        // A local port is linked directly and the now redundant
                                        // reference element deleted; otherwise the reference keeps
                                        // pointing elsewhere, now by Id plus the updated path.
                                        if (localPort != null)
                                        {
                                            // Resolve local port
                                            portReference.FunctionBlockPort.AddLocalRefLink(localPort);
                                            portReference.Delete();
                                        }
                                        else
                                        {
                                            // Update remote reference
                                            portReference.PortId = portFound.Id;
                                            portReference.LastKnownPath = updatedLastKnownPath;
                                        }
                                    }

                                    // Nothing found, nothing to do.
                                }
                            }

                            // Commit makes the changes part of the document's undo history and of
                            // the linked undo.
                            t.Commit();
                        }
                    }
                    
                    try
                    {
                        int isDirty = 0;

                        // Every opened document is marked dirty, whether or not any reference
                        // changed, and also when the dirty query itself fails.
                        if (!ErrorHandler.Succeeded(diagramDocData.IsDocDataDirty(out isDirty))
                            || isDirty == 0)
                        {
                            isDirty = 1;

                            if (ErrorHandler.Succeeded(diagramDocData.SetDocDataDirty(isDirty)))
                            {
                                var uiShell = this.SafetyProjectNode.GetService(typeof(SVsUIShell)) as IVsUIShell;

                                // A zero cookie means the document has no entry in the running
                                // document table, so there is no UI feedback to update.
                                if (uiShell != null && diagramDocData.Cookie != 0)
                                {
                                    uiShell.UpdateDocDataIsDirtyFeedback(diagramDocData.Cookie, isDirty);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // Closing completes the linked undo only after every document was processed.
                if (service != null)
                {
                    service.CloseLinkedUndo();
                }
            }
            catch (Exception)
            {
                // Any exception in the loop ends here: the linked undo is aborted and the
                // exception is not rethrown, so the caller returns normally.
                if (service != null)
                {
                    service.AbortLinkedUndo();
                }
            }
        }

        /// <summary>
        /// Pairs an old-format model file node with its optional diagram node.
        /// </summary>
        private class UpgradableItem
        {
            public SafetyFileNode ModelNode { get; set; }
            public SafetyDependentFileNode DiagramNode { get; set; }

            public SafetyFolderNode GroupNode
            {
                get { return ModelNode.GroupNode; }
            }

            /// <summary>
            /// Returns a new list on each read: the model node first, then the diagram node if one
            /// was found.
            /// </summary>
            public IEnumerable<FileNode> FileNodes
            {
                get
                {
                    var result = new List<FileNode>();
                    result.Add(ModelNode);

                    if (DiagramNode != null)
                    {
                        result.Add(DiagramNode);
                    }

                    return result;
                }
            }
            
            /// <summary>
            /// Returns the model document's doc data, opening it in its primary view when needed;
            /// yields null on any exception or when the doc data is of another type.
            /// </summary>
            public SafetyApplicationLanguageDocData OpenDocData()
            {
                SafetyApplicationLanguageDocData result = null;

                try
                {
                    DocumentManager manager = this.ModelNode.GetDocumentManager();
                    bool isOpen, isDirty, isOpenedByUs;
                    uint docCookie;
                    IVsPersistDocData persistDocData;
                    manager.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out persistDocData);

                    IntPtr docDataPointer = IntPtr.Zero;

                    try
                    {
                        // If Document is not open yet, open it
                        if (!isOpen || !isOpenedByUs || persistDocData == null)
                        {
                            // Existing doc data is handed to Open as an IUnknown pointer so the
                            // editor can use it instead of loading the file again.
                            if (persistDocData != null)
                            {
                                // GetIUnknownForObject adds a reference that the finally block
                                // releases, whether Open succeeds or throws.
                                docDataPointer = Marshal.GetIUnknownForObject(persistDocData);
                            }

                            IVsWindowFrame windowFrame;
                            var logicalView = VSConstants.LOGVIEWID_Primary;
                            // ShowNoActivate opens the window without giving it focus; GetDocInfo
                            // is queried again because the earlier out values describe the state
                            // before opening.
                            manager.Open(ref logicalView, docDataPointer, out windowFrame, WindowFrameShowAction.ShowNoActivate);

                            // Refresh doc info object
                            manager.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out persistDocData);
                        }

                        result = persistDocData as SafetyApplicationLanguageDocData;

                    }
                    finally
                    {
                        if (IntPtr.Zero != docDataPointer)
                        {
                            Marshal.Release(docDataPointer);
                        }
                    }
                }
                catch (Exception)
                {
                }

                return result;
            }
        }
    }

    /// <summary>
    /// Model class only !!! 
    /// </summary>
    public class AdsCommunicator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdsCommunicator"/> class.
        /// </summary>
        public AdsCommunicator()
        {
        }
    }
}
