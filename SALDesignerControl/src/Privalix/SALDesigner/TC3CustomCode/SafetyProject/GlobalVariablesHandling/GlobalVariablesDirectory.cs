/*
 * Tracks a safety project's global variable list files as a FileModelDirectory of
 * GlobalVariableList models. The base class holds the entries and calls back into this class to
 * recognise, load, reload and save list files. For a SafetyProjectNode, project add and rename
 * events bring new files in and pass renames on to listeners. The editor methods find, create or
 * lock a list's document data in the Visual Studio running document table. Editing must pair
 * GetOrCreateAndRegisterDocDataAndSetEditLock with RemoveEditLock. SyncUsingObjectWithProject
 * resolves each recorded variable usage to its object in the project.
 */
using EnvDTE80;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    public partial class GlobalVariablesDirectory : FileModelDirectory<GlobalVariableList>
    {
        #region Properties

        /// <summary>
        /// Uses the ReloadedLatest entry request, while GlobalVariableLists below uses the base's
        /// default request. Both return each selected entry's file model.
        /// </summary>
        public IEnumerable<GlobalVariableList> LatestGlobalVariableLists => GetEntriesPrefiltered(EntryRequest.ReloadedLatest).Select(entry => entry.FileModel);
        public IEnumerable<GlobalVariableList> GlobalVariableLists => GetEntriesPrefiltered().Select(entry => entry.FileModel);

        /// <summary>
        /// The as-cast yields null for any entry whose file node is not a SafetyFileNode, so
        /// callers can receive null items.
        /// </summary>
        public IEnumerable<SafetyFileNode> SafetyFileNodes => GetEntriesPrefiltered().Select(entry => entry.FileNode as SafetyFileNode);
        /// <summary>
        /// Passes loadedFileModelAndName as false to the base filter, so the selection differs from
        /// SafetyFileNodes above.
        /// </summary>
        public IEnumerable<SafetyFileNode> SafetyFileNodesWithLoadingFailure => GetEntriesPrefiltered(loadedFileModelAndName : false).Select(entry => entry.FileNode as SafetyFileNode);
        #endregion
        #region Methods

        /// <summary>
        /// Searches the models held by the Stored entry request. GetLatestGlobalVariable below uses
        /// the ReloadedLatest request instead.
        /// </summary>
        public GlobalVariable GetGlobalVariable(Guid id) =>
            GetGlobalVariable(id, EntryRequest.Stored);

        public GlobalVariable GetLatestGlobalVariable(Guid id) =>
            GetGlobalVariable(id, EntryRequest.ReloadedLatest);

        /// <summary>
        /// Flattens the variables of every selected list and keeps only GlobalVariable instances.
        /// It returns the first one whose Id matches, or null if none does. If two lists hold the
        /// same Id, the list that comes first in entry order wins.
        /// </summary>
        private GlobalVariable GetGlobalVariable(Guid id, EntryRequest entryRequest) => 
            GetEntriesPrefiltered(entryRequest)
                .SelectMany(entry => entry.FileModel.Variables)
                .OfType<GlobalVariable>()
                .FirstOrDefault(v => v != null && v.Id == id);
        #endregion

        #region FileModelDirectory
        /// <summary>
        /// The base constructor receives the project node before the handlers below are attached.
        /// </summary>
        public GlobalVariablesDirectory(Microsoft.VisualStudio.Project.ProjectNode projectNode)
            : base(projectNode)
        {
            // Only a SafetyProjectNode raises ItemAdded and ItemRenamed; other project nodes get no
            // add or rename handling.
            if (ProjectNode is SafetyProjectNode)
            {
                ((SafetyProjectNode)ProjectNode).ItemAdded += new SafetyProjectNode.OnItemAddedHandler(SafetyProjectNode_ItemAdded);
                ((SafetyProjectNode)ProjectNode).ItemRenamed += new SafetyProjectNode.OnItemRenamedHandler(SafetyProjectNode_ItemRenamed);
            } 
        }

        /// <summary>
        /// A global variable list file added to the open project joins the directory.
        /// </summary>
        private void SafetyProjectNode_ItemAdded(object sender, SafetyProjectNode.ItemAddedEventArgs e)
        {
            // NodeFromItemId may return a non-file node, which the as-cast turns into null, and
            // such nodes are ignored.
            FileNode node = ProjectNode.NodeFromItemId(e.itemidAdded) as FileNode;
            if (node != null && IsFileModelNode(node))
            {
                // Only SafetyFileNodes of type GlobalVariableList reach the base Add, because
                // IsFileModelNode filters all others.
                Add(node);
            }
        }

        /// <summary>
        /// Tells the directory's listeners that a global variable list file of the project was renamed.
        /// </summary>
        private void SafetyProjectNode_ItemRenamed(object sender, SafetyProjectNode.ItemRenamedEventArgs e)
        {
            FileNode node = ProjectNode.NodeFromItemId(e.ItemId) as FileNode;
            if (node != null && IsFileModelNode(node))
            {
                // The current model of the renamed node is passed along with both names, so
                // listeners get the list together with the rename.
                OnItemRenamed(node, GetFileModel(node), e.OldName, e.NewName);
            }
        }

        /// <summary>
        /// Builds a free name of the form GVL&lt;n&gt;.sgvl from the captions of the saved entries,
        /// ignoring the parent argument. For example, with captions GVL1.sgvl and GVL3.sgvl, the
        /// loop tries GVL1.sgvl, finds it taken, and returns GVL2.sgvl.
        /// </summary>
        public override string CreateUniqueNewFilename(HierarchyNode parent)
        {
            // Uses the default comparer, so the comparison is case-sensitive: a caption gvl1.sgvl
            // does not block GVL1.sgvl.
            HashSet<string> names = new HashSet<string>();
            foreach (var entry in EntriesSaved)
            {
                if (entry != null && entry.FileNode != null)
                {
                    names.Add(entry.FileNode.Caption);
                }
            }

            const string prefix = "GVL";
            int number = 1;
            const string suffix = ".sgvl";
            const string pattern = "{0}{1}{2}";
            string result = null;
            // The null test forces at least one formatting pass. The loop then increments until a
            // name is absent from the set.
            while ((null == result) || names.Contains(result))
            {
                result = string.Format(pattern, prefix, number++, suffix);
            }

            return result;
        }

        /// <summary>
        /// Accepts only SafetyFileNodes whose Type is GlobalVariableList. Any other node, including
        /// null, makes the directory ignore it.
        /// </summary>
        protected override bool IsFileModelNode(FileNode candidate)
        {
            if (candidate == null)
            {
                return false;
            }

            SafetyFileNode node = candidate as SafetyFileNode;
            return (node != null) && (SafetyFileType.GlobalVariableList == node.Type);
        }

        /// <summary>
        /// Returns null when the node is not a list node, its Url is blank, the file does not exist
        /// or the loader returns null.
        /// </summary>
        protected override GlobalVariableList LoadFileModel(FileNode candidate)
        {
            GlobalVariableList globalVariableList = null;
            if(IsFileModelNode(candidate))
            {
                string filename = candidate.Url;
                if (!string.IsNullOrWhiteSpace(filename) && File.Exists(filename))
                {
                    globalVariableList = FileModelSerializingHelper.Load<GlobalVariableList>(filename);
                    if (globalVariableList != null)
                    {
                        // Stores the path relative to the project, for example Sub\GVL1.sgvl, as
                        // the list's container name.
                        globalVariableList.VariableContainerName = GetProjectRelativePath(candidate);
                    }
                }
            }
                
            return globalVariableList;
        }

        /// <summary>
        /// Reloads from disk but keeps the identity of an existing model by copying the fresh
        /// contents into it. Code that already holds that instance therefore sees the new
        /// variables. When there is no node or the fresh load fails, it returns null and leaves the
        /// passed list unchanged.
        /// </summary>
        protected override GlobalVariableList ReloadFileModel(GlobalVariableList globalVariableList, FileNode candidate)
        {
            if(candidate == null)
            {
                return null;
            }
            GlobalVariableList freshGlobalVariableList = LoadFileModel(candidate);
            if(freshGlobalVariableList == null)
            {
                return null;
            }
            if (globalVariableList == null)
            {
                globalVariableList = freshGlobalVariableList;
            }
            else
            {
                globalVariableList.CopyFrom(freshGlobalVariableList);
            }
            return globalVariableList;
        }

        /// <summary>
        /// A list added from a template is read and written back, so it takes the current file
        /// format and CRC.
        /// </summary>
        public override void AdaptTemplate(string filename)
        {
            GlobalVariableList globalVariableList = FileModelSerializingHelper.Load<GlobalVariableList>(filename);
            if (globalVariableList != null)
            {
                // Rewrites the file only when it was read successfully. An unreadable template
                // file is left as it is.
                SaveFileModel(globalVariableList, filename);
            }
        }

        protected override void SaveFileModel(GlobalVariableList globalVariableList, string filename)
        {
            // A null model is written as an empty GlobalVariableList, so the file always receives
            // a valid document.
            FileModelSerializingHelper.Save(globalVariableList ?? new GlobalVariableList(), filename);
        }
        #endregion

        #region Editor Interactions

        /// <summary>
        /// Looks up an already open document for the node without taking a lock. It returns its doc
        /// data only if that is a GlobalVariableListDocData. It returns null when the node is not a
        /// list node, has no directory entry, is not open, or is open in some other kind of doc
        /// data.
        /// </summary>
        internal GlobalVariableListDocData GetDocData(FileNode node)
        {
            GlobalVariableListDocData editingData = null;
            SafetyFileNode safetyNode = node as SafetyFileNode;
            if (safetyNode != null && SafetyFileType.GlobalVariableList == safetyNode.Type)
            {
                Entry entryExisting = GetEntry(node.ID);
                if (entryExisting != null)
                {
                    IVsRunningDocumentTable rdt = ProjectNode.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                    if (rdt != null)
                    {
                        string localPath = node.GetMkDocument();
                        IVsHierarchy hierarchy;
                        uint itemId;
                        IntPtr docDataExisting = IntPtr.Zero;
                        uint docCookie = 0;
                        try
                        {
                            // RDT_NoLock leaves the document's lock counts untouched, so this
                            // lookup needs no matching unlock.
                            int hr = rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, localPath, out hierarchy, out itemId, out docDataExisting, out docCookie);
                            ErrorHandler.ThrowOnFailure(hr);
                            if (ErrorHandler.Succeeded(hr) && (docDataExisting != IntPtr.Zero))
                            {
                                editingData = (Marshal.GetObjectForIUnknown(docDataExisting) as IVsPersistDocData2) as GlobalVariableListDocData;
                            }
                        }
                        finally
                        {
                            if (docDataExisting != IntPtr.Zero)
                            {
                                // The doc data pointer returned by FindAndLockDocument carries a
                                // reference that must be released whether or not the cast above
                                // succeeds.
                                Marshal.Release(docDataExisting);
                            }
                        }
                    }
                }
            }
            return editingData;
        }

        /// <summary>
        /// Returns the node's doc data with an RDT edit lock held, and the caller releases that
        /// lock through RemoveEditLock. If the document is open with this doc data type, it is
        /// reused. If it is open with another type, the lock just taken is undone and null is
        /// returned. If it is not open, new doc data is registered under the node and loaded from
        /// its file.
        /// </summary>
        internal GlobalVariableListDocData GetOrCreateAndRegisterDocDataAndSetEditLock(FileNode node)
        {
            GlobalVariableListDocData editingData = null;
            SafetyFileNode safetyNode = node as SafetyFileNode;
            if (safetyNode != null && SafetyFileType.GlobalVariableList == safetyNode.Type)
            {
                    Entry entryExisting = GetEntry(node.ID);
                    if (entryExisting != null)
                    {
                        IVsRunningDocumentTable rdt = ProjectNode.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                        if (rdt != null)
                        {
                            string localPath = node.GetMkDocument();
                            const _VSRDTFLAGS editingFlags = _VSRDTFLAGS.RDT_EditLock; 
                            IVsHierarchy hierarchy;
                            uint itemId;
                            IntPtr docDataExisting = IntPtr.Zero;
                            uint docCookie = 0;
                            try
                            {
                                int hr = rdt.FindAndLockDocument((uint)editingFlags, localPath, out hierarchy, out itemId, out docDataExisting, out docCookie);

                                if (ErrorHandler.Succeeded(hr))
                                {
                                    if (IntPtr.Zero != docDataExisting)
                                    {
                                        editingData = (Marshal.GetObjectForIUnknown(docDataExisting) as IVsPersistDocData2) as GlobalVariableListDocData;
                                        // The lock was taken for doc data that cannot be used
                                        // here, so it is given back at once to keep the lock count
                                        // balanced.
                                        if (editingData == null && docCookie != 0)
                                            rdt.UnlockDocument((uint)editingFlags, docCookie);
                                    }
                                    else
                                    {
                                        // The new doc data is tied to the package and to the
                                        // global variable list editor factory GUID.
                                        editingData = new GlobalVariableListDocData(ProjectNode.Package as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage, GlobalVariableListEditorFactory.GuidEditorFactory);

                                        // GetIUnknownForObject adds a reference, which the finally
                                        // block releases after registration has taken its own.
                                        docDataExisting = Marshal.GetIUnknownForObject(editingData);

                                        // The file is loaded only after registration succeeds, so
                                        // the contents go into doc data that the running document
                                        // table already knows.
                                        if (ErrorHandler.Succeeded(rdt.RegisterAndLockDocument((uint)editingFlags, localPath, node.ProjectMgr, node.ID, docDataExisting, out docCookie)))
                                        {
                                            ((IVsPersistDocData2)editingData).LoadDocData(localPath);
                                        }
                                        else 
                                        {
                                            // A failed registration may still have produced a
                                            // cookie. Unlocking it keeps no edit lock behind for
                                            // doc data that is not returned.
                                            if (docCookie != 0)
                                                rdt.UnlockDocument((uint)editingFlags, docCookie);
                                        }
                                    }
                                }
                                else
                                {
                                    if (docCookie != 0)
                                        rdt.UnlockDocument((uint)editingFlags, docCookie);
                                }
                            }
                            finally
                            {
                                if (docDataExisting != IntPtr.Zero)
                                {
                                    Marshal.Release(docDataExisting);
                                }
                            }
                        }
                    }
            }
            return editingData;
        }

        internal void RemoveEditLock(GlobalVariableListDocData docData)
        {
            if (docData != null)
            {
                uint docCookie = docData.DocCookie;
                IVsRunningDocumentTable rdt = ProjectNode.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                if (rdt != null)
                {
                    // Combines edit-lock release with a request to unlock, saving a dirty document
                    // after prompting the user. The doc data's own DocCookie identifies the lock
                    // taken by GetOrCreateAndRegisterDocDataAndSetEditLock.
                    uint unlockFlags = (uint)(_VSRDTFLAGS.RDT_EditLock | _VSRDTFLAGS.RDT_RequestUnlock | _VSRDTFLAGS.RDT_Unlock_SaveIfDirty | _VSRDTFLAGS.RDT_Unlock_PromptSave);
                    rdt.UnlockDocument(unlockFlags, docCookie);// remove edit lock in any case
                }
            }
        }
        #endregion

        /// <summary>
        /// Walks up from the node and prefixes each ancestor's caption until it reaches the project
        /// node or a null parent. For example, GVL1.sgvl inside folder Sub gives Sub\GVL1.sgvl
        /// under Windows path rules.
        /// </summary>
        internal static string GetProjectRelativePath(FileNode node)
        {
            string itemPath = node.Caption;
            HierarchyNode currentNode = node.Parent;
            while (currentNode != null  && node.ProjectMgr != currentNode)
            {
                itemPath = System.IO.Path.Combine(currentNode.Caption, itemPath);
                currentNode = currentNode.Parent;
            }
            return itemPath ;
        }

        /// <summary>
        /// Visits only the entries of EntriesEditing. For every usage of every variable in each
        /// loaded list, it re-resolves the object that the usage refers to.
        /// </summary>
        internal  void SyncUsingObjectWithProject()
        {
            foreach (Entry entry in EntriesEditing)
            {
                GlobalVariableList globalVariableList = entry.FileModel;
                if (globalVariableList != null)
                {
                    foreach (GlobalVariable gv in globalVariableList)
                    {
                        foreach (GlobalVariableUsages usages in gv.Usages)
                        {
                            foreach (GlobalVariableUsage usage in usages)
                            {
                                SyncUsingObjectWithProject(usage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for a null usage or a project that is not a SafetyProjectNode. The first
        /// interface that matches picks the resolver: function block port, then group port, then
        /// alias device I/O. A usage of none of these kinds keeps its UsingObject. Otherwise the
        /// resolver's result replaces UsingObject as returned.
        /// </summary>
        internal void SyncUsingObjectWithProject(GlobalVariableUsage usage)
        {
            if (usage == null)
            {
                return;
            }
            SafetyProjectNode safetyProjectNode = ProjectNode as SafetyProjectNode;
            if (safetyProjectNode != null)
            {
                if (usage is IFbPortUsage)
                {
                    // The resolver is built against the current project node each time, so the
                    // lookup reflects the project's present state.
                    FunctionBlockPort fbPort = ((IFbPortUsageResolver)new FbPortUsageResolver(safetyProjectNode)).Resolve(usage as IFbPortUsage);

                    usage.UsingObject = fbPort;
                }
                else if (usage is IGroupPortUsage)
                {
                    TwinSAFEGroupAliasPort groupPort = ((IGroupPortUsageResolver)new GroupPortUsageResolver(safetyProjectNode)).Resolve(usage as IGroupPortUsage);

                    usage.UsingObject = groupPort;
                }
                else if(usage is IAliasDeviceIoUsage)
                {
                    IAliasDeviceIO aliasDeviceIO = ((IAliasDeviceIoUsageResolver)new AliasDeviceIoUsageResolver(safetyProjectNode)).Resolve<IAliasDeviceIO>(usage as IAliasDeviceIoSpecifier);
                    usage.UsingObject = aliasDeviceIO;
                }
            }
        }
    }
}
