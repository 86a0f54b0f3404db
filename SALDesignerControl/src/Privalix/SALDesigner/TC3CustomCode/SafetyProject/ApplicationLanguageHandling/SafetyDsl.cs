/*
 * Keeps a project's safety application models in memory. Each application-language file under a
 * group folder is loaded into its own modeling Store and paired with its file node. Its function
 * blocks, including those nested in user function block models, are flattened into wrapper lists
 * in execution order. After every add, remove or order change, both collections are rebuilt in
 * ascending GroupOrderId. Lookups map between models, paths, names and nodes, and the freshest
 * ones prefer models of diagrams open in the editor. GetBatchQueryContext raises a shared counter
 * that turns on lazily filled caches and makes the mutators throw until its token is disposed.
 */
using Privalix.SALDesigner.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{

    /// <summary>
    /// The graphical-editor ApplicationLanguage of a safety project node. Its state is two
    /// collections that must stay in step: the ordered list of (file node, model) pairs, and the
    /// dictionary from each model to its flattened function block list. Every add, remove and
    /// reorder updates both and re-sorts both by GroupOrderId. An instance built by Clone also owns
    /// a private UserFbHandler copy, which its own function block expansion uses instead of the
    /// project's handler.
    /// </summary>
    public class SafetyDsl : ApplicationLanguage
    {
        #region Members

        /// <summary>
        /// Guards the batch counter and every cache. The mutators and the cached lookups take it,
        /// and several of them call one another while holding it. For example, GetModelPath calls
        /// GetSafetyFileNodeByModel, which may call GetFreshestModelsDictionary. This works because
        /// a C# lock can be re-entered by the thread that already holds it.
        /// </summary>
        private Object mLock = new Object();

        /// <summary>
        /// First value is the FileNode.
        /// Second value is the model of the file.
        /// </summary>
        private List<KeyValuePair<SafetyFileNode, SafetyApplication>> mSafetyFileNode_Models { get; set; } = new List<KeyValuePair<SafetyFileNode, SafetyApplication>>();

        /// <summary>
        /// Key is the safety application and the value is the list of function blocks of the safety application.
        /// </summary>
        private Dictionary<SafetyApplication, List<FunctionBlockWrapper>> mSafetyAppsFBs { get; set; } = new Dictionary<SafetyApplication, List<FunctionBlockWrapper>>();

        /// <summary>
        /// Caching can be enabled and disabled dynamically which is controlled with a count.
        /// If the count is set to 1 (or higher) then queries are cached for faster querying, otherwise not.
        /// </summary>
        private int mBatchQueryContextCnt = 0;

        /// <summary>
        /// Cached batch context freshest models.
        /// </summary>
        private IDictionary<SafetyFileNode, SafetyApplication> mCacheFreshestModels;

        /// <summary>
        /// Cached batch context models to file nodes.
        /// </summary>
        private IDictionary<SafetyApplication, SafetyFileNode> mCacheModelToFileNode;

        /// <summary>
        /// Cached batch context models to model path.
        /// </summary>
        private IDictionary<SafetyApplication, string> mCacheModelToModelPath;

        /// <summary>
        /// Cached batch context models to model names.
        /// </summary>
        private IDictionary<SafetyApplication, string> mCacheModelToModelName;

        /// <summary>
        /// Cached batch context model names to file nodes.
        /// </summary>
        private IDictionary<string, SafetyFileNode> mCacheModelNameToFileNode;

        /// <summary>
        /// Cached batch context a dictionary to map group id to the number of fbs within the safety applications laying before the respective safety application group
        /// </summary>
        private IDictionary<ushort, int> mCacheGroupOrderIdToNumberOfFbsInGroupsBefore;

        /// <summary>
        /// Cached batch context group order id to fb.
        /// </summary>
        private IDictionary<ushort, List<FunctionBlockWrapper>> mCacheGroupOrderIdToFb;

        /// <summary>
        /// Cached batch context groups without fb.
        /// </summary>
        private ICollection<SafetyApplication> mCacheGroupsWithoutFb;

        /// <summary>
        /// Cached batch context groups with at least on fb.
        /// </summary>
        private ICollection<SafetyApplication> mCacheGroupsWithAtLeastOneFb;

        /// <summary>
        /// Cached id uniqueness violations.
        /// </summary>
        private IDictionary<Guid, List<KeyValuePair<SafetyFileNode, SafetyApplication>>> mIdUniquenessViolations;

        /// <summary>
        /// UserFbHandler clone.
        /// </summary>
        private UserFbHandler mUserFbHandlerClone;

        #endregion

        #region Properties

        public override ApplicationLanguageEnum Name => ApplicationLanguageEnum.GraphicalEditor;

        /// <summary>
        /// True only when every pair has a file node, that node has a group node, and the pair has
        /// a model: the count of complete pairs must equal the total count. Example: three pairs
        /// where one file node has no GroupNode give 2 == 3, so false. An empty list gives 0 == 0,
        /// so true. AddModel stores a pair even when its file node lookup returned null, and such a
        /// pair makes this false.
        /// </summary>
        public override bool CanCalculateProcessImageOrProjectCrc => mSafetyFileNode_Models.Count(kvp => kvp.Key != null && kvp.Key.GroupNode != null && kvp.Value != null) == mSafetyFileNode_Models.Count;

        public List<FunctionBlockWrapper> AllFunctionBlocks
        {
            get
            {
                // A new list is built on every read, so callers may change it freely, but the
                // wrapper objects inside are the same ones held in the per-application lists.
                // Those lists are appended in the dictionary's enumeration order, and the sorted
                // rebuilds insert applications by ascending GroupOrderId.
                var fbs = new List<FunctionBlockWrapper>();
                foreach (var lst in mSafetyAppsFBs)
                {
                    fbs.AddRange(lst.Value);
                }
                return fbs;
            }
        }

        public override bool HasErrorListItems
        {
            get
            {
                // Not cached: every read walks the open editor windows through
                // GetAllOpenedDocDatas. Only applications with an open diagram are checked, so
                // errors of files that are not open do not count.
                List<SafetyApplicationLanguageDocData> docDatas = GetAllOpenedDocDatas();
                return GetHasErrorListItems(docDatas);
            }
        }

        /// <summary>
        /// <see cref="mBatchQueryContextCnt"/>
        /// </summary>
        private bool InBatchQueryContext
        {
            get
            {
                // Read under the lock so the counter is seen consistently with
                // GetBatchQueryContext and EndBatchQueryContext. Callers that already hold the
                // lock, such as Add and the cached lookups, simply re-enter it.
                lock (mLock)
                {
                    return mBatchQueryContextCnt > 0;
                }
            }
        }

        /// <summary>
        /// Returns the UserFbHandler of the safety project or a clone of the UserFbHandler of the safety project if this instance has been cloned.
        /// </summary>
        internal UserFbHandler UserFbHandler
        {
            get
            {
                // Clone stores its own handler copy here, so user function block models resolved
                // during a clone's CacheFunctionBlocks come from that copy. Every other instance
                // uses the project's handler directly and never disposes it.
                if (mUserFbHandlerClone == null)
                {
                    return mSafetyProjectNode.UserFbHandler;
                }
                return mUserFbHandlerClone;
            }
        }

        internal bool IsIdUniquenessViolated
        {
            get
            {
                // A missing result counts as a violation. Otherwise any recorded id makes this
                // true, including the Guid.Empty entry that GetUniquenessViolations adds for a
                // model whose store is null or disposed.
                if (IdUniquenessViolations == null)
                {
                    return true;
                }
                return IdUniquenessViolations.Any();
            }
        }

        internal IDictionary<Guid, List<KeyValuePair<SafetyFileNode, SafetyApplication>>> IdUniquenessViolations
        {
            get
            {
                // Cached id unique violations or calculate if first time.
                if (mIdUniquenessViolations == null)
                {
                    // Computed lazily once, then reused until AddModel, RemoveImpl or Dispose
                    // clears it. Other changes to the models leave the previous answer in place.
                    mIdUniquenessViolations = GetUniquenessViolations();
                }
                return mIdUniquenessViolations;
            }
        }
        #endregion

        #region Constructors

        public SafetyDsl(SafetyProjectNode spn, ApplicationLanguageChangedEventArgs eventArgs)
            : base(spn, eventArgs)
        {
            // Only an initial add event loads models: RefreshAllFunctionBlockList reads every
            // model file of the project and fills both collections. Clone passes null event
            // arguments, so a clone starts empty and fills its collections itself. Any other
            // change type also leaves the instance empty until Add is called.
            if (eventArgs != null)
            {
                if (eventArgs.ChangedType == ApplicationLanguageChangedType.AppLangInitAdded)
                {
                    RefreshAllFunctionBlockList();
                }
            }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs first, while the pair list still exists, because GetAllModels reads it.
                // Each model's Store is disposed only if it is not disposed already.
                foreach (var model in GetAllModels())
                {
                    if (model.Store != null && !model.Store.Disposed)
                    {
                        model.Store.Dispose();
                    }
                }
                // Only a handler copy made by Clone is owned and disposed here; the project's own
                // handler is left alone.
                if (mUserFbHandlerClone != null)
                {
                    mUserFbHandlerClone.Dispose();
                    mUserFbHandlerClone = null;
                }
                if (mSafetyFileNode_Models != null)
                {
                    mSafetyFileNode_Models.Clear();
                    // After this the pair list is null, so the instance must not be queried again.
                    // Members that read the list, such as GetAllModels or
                    // CanCalculateProcessImageOrProjectCrc, would throw on it.
                    mSafetyFileNode_Models = null;
                }
                if (mCacheFreshestModels != null)
                {
                    mCacheFreshestModels.Clear();
                    mCacheFreshestModels = null;
                }
                if (mCacheModelToFileNode != null)
                {
                    mCacheModelToFileNode.Clear();
                    mCacheModelToFileNode = null;
                }
                if (mCacheModelToModelPath != null)
                {
                    mCacheModelToModelPath.Clear();
                    mCacheModelToModelPath = null;
                }
                if (mCacheModelToModelName != null)
                {
                    mCacheModelToModelName.Clear();
                    mCacheModelToModelName = null;
                }
                if (mCacheModelNameToFileNode != null)
                {
                    mCacheModelNameToFileNode.Clear();
                    mCacheModelNameToFileNode = null;
                }
                if (mCacheGroupOrderIdToNumberOfFbsInGroupsBefore != null)
                {
                    mCacheGroupOrderIdToNumberOfFbsInGroupsBefore.Clear();
                    mCacheGroupOrderIdToNumberOfFbsInGroupsBefore = null;
                }
                if (mCacheGroupOrderIdToFb != null)
                {
                    mCacheGroupOrderIdToFb.Clear();
                    mCacheGroupOrderIdToFb = null;
                }
                // These two collections are dropped without Clear, so a collection a caller
                // already received from PartitionAllModels keeps its contents.
                if (mCacheGroupsWithoutFb != null)
                {
                    mCacheGroupsWithoutFb = null;
                }
                if (mCacheGroupsWithAtLeastOneFb != null)
                {
                    mCacheGroupsWithAtLeastOneFb = null;
                }
                ClearIdUniquenessViolations();
            }
        }

        public void RedrawIcons()
        {
            // Repaints the icon of every loaded file node. Each node is tried on its own and any
            // exception is swallowed, so one failing node, including a pair stored with a null
            // node, does not stop the others.
            foreach (var node_model in mSafetyFileNode_Models)
            {
                try
                {
                    node_model.Key.ReDraw(UIHierarchyElement.Icon);
                }
                catch { }
            }
        }

        /// <summary>
        /// Loads one model file into a new Store and registers it. First the id uniqueness result
        /// is dropped, because the new store brings new element ids. The file node is looked up by
        /// path and may be null when the file is not in the hierarchy. The pair is added and its
        /// function blocks are cached inside the load transaction. Then a pending multi-variable
        /// upgrade is applied, a CRC mismatch is reported and the undo stack is flushed. It does
        /// not sort; every caller re-sorts both collections afterwards.
        /// </summary>
        private void AddModel(string modelPath)
        {
            // Invalidate id unique violations
            InvalidateIdUniquenessViolations();
            // Create file node
            SafetyFileNode safetyFileNode = GetSafetyFileNode(modelPath);
            // Create store and load models
            var crcsEqual = false;
            SafetyApplication model = null;
            // Each model gets its own Store holding the core design surface and the language
            // domain models. Diagram rules are enabled before loading so that the diagram read
            // along with the model can be built into this store.
            var store = new Store();
            store.LoadDomainModels(
                typeof(CoreDesignSurfaceDomainModel),
                typeof(SafetyApplicationLanguageDomainModel));
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            // Opened as a serializing transaction (second argument true). The model and diagram
            // elements, the pair registration and the function block caching all commit together.
            using (Transaction t = store.TransactionManager.BeginTransaction("Load Models", true))
            {
                uint crc;
                var partition = new Partition(store);
                // Reads the model from modelPath and the diagram from the same path with
                // ".diagram" appended, for example "G1.sal" and "G1.sal.diagram" in the same
                // folder. It reports whether the stored and calculated checksums agree, and gives
                // the calculated CRC value.
                model = SafetyApplicationLanguageSerializationHelper.Instance.LoadModelAndDiagram(
                    new SerializationResult(), store.DefaultPartition,
                    modelPath, partition, modelPath + ".diagram", null, null, null,
                    out crcsEqual, out crc);
                // The mismatch flag and CRC are stored on the model, so later code can read them
                // without reloading the file.
                model.FilesCrcsMismatch = !crcsEqual;
                model.SetCrcValue(crc);
                // Add model and file node to collection
                mSafetyFileNode_Models.Add(new KeyValuePair<SafetyFileNode, SafetyApplication>(safetyFileNode, model));
                // Cache function blocks
                CacheFunctionBlocks(model);
                t.Commit();
            }

            // The upgrade runs after the load transaction has committed. It runs only when the
            // project node and its alias device directory exist and the model reports that it
            // still needs it; its result is not checked here.
            if (model != null &&
                mSafetyProjectNode != null &&
                mSafetyProjectNode.AliasDeviceDirectory != null &&
                model.NeedsUpgradeFromPreMultiVariableUsage())
            {
                model.UpgradeFromPreMultiVariableUsage(this, mSafetyProjectNode.AliasDeviceDirectory);
            }

            // If crcs differ...
            if (!crcsEqual)
            {
                // The group name in the message is built from the two folders above the file. For
                // a file at ".../Proj/GroupA/GroupA.sal" the file's parent folder is GroupA and
                // its parent is Proj, giving "Proj.GroupA". The file node's Url is read here, so
                // the node must have been found.
                var message = string.Format($"The calculated CRC checksum for the diagram file of the TwinSAFE group \"{Directory.GetParent(safetyFileNode.Url).Parent.Name + "." + Directory.GetParent(safetyFileNode.Url).Name}\" do not match the saved CRC checksum. Please verify their configuration.");
                // Shown modally. The model stays loaded with FilesCrcsMismatch set, so the
                // mismatch is reported to the user but does not stop the load.
                MessageBoxHelper.ShowMessageBox(mSafetyProjectNode.Site, message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, System.Windows.Forms.DialogResult.OK);
            }

            // Flush
            store.UndoManager.Flush();
        }

        /// <summary>
        /// Clears the safety app's function blocks cache (if already initialized) and reload all safety app's function blocks.
        /// </summary>
        internal void RefreshAllFunctionBlockList()
        {
            // Both collections are emptied in place and refilled by LoadModels through AddModel,
            // which neither sorts nor renumbers. Each file therefore keeps the GroupOrderId stored
            // in it.
            if (mSafetyAppsFBs != null)
            {
                mSafetyAppsFBs.Clear();
            }

            if (mSafetyFileNode_Models != null)
            {
                mSafetyFileNode_Models.Clear();
            }

            LoadModels();

            // Sort dictionary on TwinSAFE group level.
            mSafetyAppsFBs = mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
            // OrderBy is stable, so applications with equal GroupOrderId keep their load order,
            // which follows the hierarchy. The dictionary is rebuilt the same way, because
            // ToDictionary inserts entries in the sorted sequence. This same pair of rebuilds
            // follows every change in this class.
            mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();
        }

        /// <summary>
        /// Stores function block instances into a dictionary that consists of key: the twinsafe group model, value: list of function block instances.
        /// The list of function block instances is ordered by the order of execution.
        /// </summary>
        /// <param name="model">The used twinsafe group to add.</param>
        private void CacheFunctionBlocks(SafetyApplication model)
        {
            var fbWrappers = new List<FunctionBlockWrapper>();
            // Top-level elements are visited by OrderOfExecution. A plain FunctionBlock becomes
            // one wrapper. A UserFunctionBlock is replaced by the blocks of its model, numbered
            // consecutively from the start of its OrderOfExecutionRange. Example: a user block
            // whose range starts at 5 and whose model holds three blocks yields indices 5, 6 and
            // 7.
            foreach (var elem in model.Functionblocks.OrderBy(i => i.OrderOfExecution))
            {
                if (elem is UserFunctionBlock)
                {
                    var ufb = elem as UserFunctionBlock;
                    // Each top-level user block starts a fresh nesting chain, so chains never
                    // carry over between sibling user blocks.
                    var ufbs = new Dictionary<uint, UserFunctionBlock>();
                    // Add FunctionBlocks from UserFbs
                    long index = ufb.OrderOfExecutionRange.Item1;
                    AddFunctionBlocksFromUserFb(ufbs, ref fbWrappers, ufb, ref index, ufb);
                }
                else
                {
                    var fbWrapper = new FunctionBlockWrapper(elem as FunctionBlock);
                    fbWrappers.Add(fbWrapper);
                }
            }
            // The final sort by the wrapper's OrderOfExecution interleaves expanded blocks with
            // the plain ones, so the list follows execution order across nesting levels. Because
            // OrderBy is stable, equal values keep their visit order. The list is then stored
            // under the model with Dictionary.Add, so a model can be cached only once per
            // instance.
            fbWrappers = fbWrappers.OrderBy(fb => fb.OrderOfExecution).ToList();

            // Add
            mSafetyAppsFBs.Add(model, fbWrappers);
        }

        /// <summary>
        /// Expands one top-level user block recursively. The ufbs dictionary is the nesting chain
        /// from outer to inner user block, keyed 1, 2, 3 and so on. The first call adds ufb under
        /// key 1, and each deeper call copies the chain and adds its block under the highest key
        /// plus one. Example: top block A gives {1:A}, and an inner B gets {1:A, 2:B}. Each wrapper
        /// receives the chain of its level, and the index advances by ref across all levels.
        /// Nothing is added when the handler has no model for ufb.
        /// </summary>
        private void AddFunctionBlocksFromUserFb(Dictionary<uint, UserFunctionBlock> ufbs, ref List<FunctionBlockWrapper> fbs, UserFunctionBlock ufb, ref long index, UserFunctionBlock ufbBase)
        {
            Guid libId = ufb.LibraryGuid;
            var model = UserFbHandler.GetModel(ufb);
            if (model != null)
            {// Add current ufb code.
                if (ufbs.Keys.Count == 0)
                {
                    ufbs.Add(1, ufb);
                }
                else
                {
                    ufbs.Add(ufbs.Keys.Max() + 1, ufb);
                }
                // Blocks are debuggable unless ufb comes from a library whose Debug flag is off. A
                // block without a library id, or whose library is not found, stays debuggable.
                var canDebug = true;
                if (libId != Guid.Empty)
                {
                    var library = mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(libId);
                    if (library != null)
                    {
                        canDebug = library.Debug;
                    }
                }
                foreach (var elem in model.Functionblocks.OrderBy(i => i.OrderOfExecution))
                {
                    if (elem is FunctionBlock)
                    {
                        var fbWrapper = new FunctionBlockWrapper(ufbs, elem as FunctionBlock, index, canDebug);
                        fbs.Add(fbWrapper);
                        index += 1;
                    }
                    else
                    {
                        var innerUfb = elem as UserFunctionBlock;
                        if (innerUfb != null)
                        {
                            var newUfbs = new Dictionary<uint, UserFunctionBlock>();
                            foreach (var dict in ufbs)
                            {
                                newUfbs.Add(dict.Key, dict.Value);
                            }
                            // A non-library inner block is skipped when its schematic already
                            // appears as a non-library block in the chain. A schematic that
                            // contains itself, directly or deeper, is therefore expanded only once
                            // instead of recursing without end. Library blocks are never skipped
                            // by this check.
                            if (ufbs.Values.Any(i => i.SchematicGuid == innerUfb.SchematicGuid && i.IsLibraryGuidEmpty))
                            {
                                if (innerUfb.IsLibraryGuidEmpty)
                                {
                                    continue;
                                }
                            }
                            // An inner block that names a library switches libId to it before
                            // descending. libId is a local of this loop, so it keeps the new value
                            // for the remaining inner blocks of this model as well.
                            if (innerUfb.LibraryGuid != Guid.Empty)
                            {
                                if (innerUfb.LibraryGuid != libId)
                                {
                                    libId = innerUfb.LibraryGuid;
                                }
                            }

                            // Deeper levels go through the overload that resolves the model within
                            // the given library and carries the debug flag down.
                            AddFunctionBlocksFromUserFb(newUfbs, ref fbs, innerUfb, ref index, ufbBase, libId, canDebug);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same expansion as the overload above, except that the model is looked up within libGuid
        /// and canDebug is inherited. The library's Debug flag is read only while canDebug is still
        /// true. Once a level is not debuggable, every level below it stays not debuggable, even
        /// inside a library whose own flag is on.
        /// </summary>
        private void AddFunctionBlocksFromUserFb(Dictionary<uint, UserFunctionBlock> ufbs, ref List<FunctionBlockWrapper> fbs, UserFunctionBlock ufb, ref long index, UserFunctionBlock ufbBase, Guid libGuid, bool canDebug)
        {
            var model = UserFbHandler.GetModel(ufb, libGuid);
            if (model != null)
            {// Add current ufb code.
                if (ufbs.Keys.Count == 0)
                {
                    ufbs.Add(1, ufb);
                }
                else
                {
                    ufbs.Add(ufbs.Keys.Max() + 1, ufb);
                }
                if (canDebug && libGuid != Guid.Empty)
                {
                    var library = mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(libGuid);
                    if (library != null)
                    {
                        canDebug = library.Debug;
                    }
                }
                foreach (var elem in model.Functionblocks.OrderBy(i => i.OrderOfExecution))
                {
                    if (elem is FunctionBlock)
                    {
                        var fbWrapper = new FunctionBlockWrapper(ufbs, elem as FunctionBlock, index, canDebug);
                        fbs.Add(fbWrapper);
                        index += 1;
                    }
                    else
                    {
                        var innerUfb = elem as UserFunctionBlock;
                        if (innerUfb != null)
                        {
                            var newUfbs = new Dictionary<uint, UserFunctionBlock>();
                            foreach (var dict in ufbs)
                            {
                                newUfbs.Add(dict.Key, dict.Value);
                            }
                            if (ufbs.Values.Any(i => i.SchematicGuid == innerUfb.SchematicGuid && i.IsLibraryGuidEmpty))
                            {
                                if (innerUfb.IsLibraryGuidEmpty)
                                {
                                    continue;
                                }
                            }
                            if (innerUfb.LibraryGuid != Guid.Empty)
                            {
                                if (innerUfb.LibraryGuid != libGuid)
                                {
                                    libGuid = innerUfb.LibraryGuid;
                                }
                            }

                            AddFunctionBlocksFromUserFb(newUfbs, ref fbs, innerUfb, ref index, ufbBase, libGuid, canDebug);
                        }
                    }
                }
            }
        }

        public void Add(ApplicationLanguageChangedEventArgs eventArgs)
        {
            lock (mLock)
            {
                // Checked under the lock, so no batch context can start between this check and the
                // change. An open batch context makes every mutator throw
                // InvalidOperationException, so cached answers keep describing the state the
                // context started with.
                if (InBatchQueryContext)
                {
                    throw new InvalidOperationException($"Cannot make changes to '{this.GetType().Name}' while in caching mode for faster batch queries.");
                }
                AddImpl(eventArgs);
            }         
        }

        private void AddImpl(ApplicationLanguageChangedEventArgs eventArgs)
        {
            // Only an existing file whose extension is exactly ".sal" is loaded. The comparison is
            // case-sensitive, so "G1.SAL" is ignored, as are files no longer on disk. Unlike
            // Add(string), this path also renumbers the new group through FixGroupOrderIds.
            if (File.Exists(eventArgs.FilePath) &&
                Path.GetExtension(eventArgs.FilePath) == ".sal")
            {
                AddModelAndOrderIt(eventArgs.FilePath);
            }
        }

        /// <summary>
        /// Loads the file, moves its group to the end of the order, then re-sorts. The renumbering
        /// must follow the load, because FixGroupOrderIds finds the new model by path. The sort
        /// must come last so that it sees the new id.
        /// </summary>
        private void AddModelAndOrderIt(string filePath)
        {
            // Add model
            AddModel(filePath);

            // Fix group order id
            FixGroupOrderIds(filePath);

            // Sort dictionary on TwinSAFE group level.
            mSafetyAppsFBs = mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
            mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();
        }

        /// <summary>
        /// Loads the changed safety application and stores it with its file in a dictionary. From this dictionary are the safety applications used of the safety project.
        /// </summary>
        /// <param name="filePath">The file path of the changed safety application to add.</param>
        public void Add(string filePath)
        {
            // This overload loads the file as given. It does not check existence or extension, and
            // it keeps the GroupOrderId stored in the file, so two groups may end up with the same
            // id.
            lock (mLock)
            {
                if (InBatchQueryContext)
                {
                    throw new InvalidOperationException($"Cannot make changes to '{this.GetType().Name}' while in caching mode for faster batch queries.");
                }
                AddImpl(filePath);
            }            
        }

        /// <summary>
        /// Loads and re-sorts without renumbering; the order then follows the ids stored in the
        /// files.
        /// </summary>
        private void AddImpl(string filePath)
        {
            AddModel(filePath);

            // Sort dictionary on TwinSAFE group level.
            mSafetyAppsFBs = mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
            mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();
        }

        /// <summary>
        /// Removes the changed SafetyApplication from the dictionary with the SafetyApplications which are currently used by the project.
        /// </summary>
        /// <param name="filePath">The file path of the safety application.</param>
        public void Remove(string filePath)
        {
            lock (mLock)
            {
                if (InBatchQueryContext)
                {
                    throw new InvalidOperationException($"Cannot make changes to '{this.GetType().Name}' while in caching mode for faster batch queries.");
                }
                RemoveImpl(filePath);
            }            
        }

        /// <summary>
        /// The first match uses the stored Url with an exact, case-sensitive comparison. A path
        /// written differently falls through to the node comparison below.
        /// </summary>
        private void RemoveImpl(string filePath)
        {
            // Try file path comparison first
            KeyValuePair<SafetyFileNode, SafetyApplication> kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == filePath);

            // Try file node comparison first
            if (kvp.Key == null || kvp.Value == null)
            {
                // Falls back to the hierarchy node found for the path and matches pairs by node
                // ID. This can match when the strings differ but FindChild resolves the path to
                // the node of a loaded pair.
                var node = GetSafetyFileNode(filePath);
                if (node != null)
                {
                    kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == node.ID);
                }
            }

            // A pair counts as found only when both parts are set, since FirstOrDefault yields a
            // default pair with null key and value on no match; with nothing found the call does
            // nothing. List.Remove compares KeyValuePair values by key and value, so the pair
            // found above is removed. The model is then dropped from the function block dictionary
            // and its Store disposed, unless already disposed, before both collections are
            // re-sorted.
            if (kvp.Key != null && kvp.Value != null)
            {
                // Invalidate id unique violations
                InvalidateIdUniquenessViolations();
                // Remove from collection
                mSafetyFileNode_Models.Remove(kvp);
                // Remove from safety app fbs
                mSafetyAppsFBs.Remove(kvp.Value);
                // Dispose store
                if (!kvp.Value.Store.Disposed)
                {
                    kvp.Value.Store.Dispose();
                }

                // Sort dictionary on TwinSAFE group level.
                mSafetyAppsFBs = mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
                mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();
            }
        }

        /// <summary>
        /// Load all safety application models.
        /// </summary>
        private void LoadModels()
        {
            // Paths come from the hierarchy in display order. Each file is loaded with the
            // GroupOrderId stored in it, so the sort in RefreshAllFunctionBlockList decides the
            // final order.
            List<string> modelPaths = GetAllModelPaths();
            foreach (string modelPath in modelPaths)
            {
                AddModel(modelPath);
            }
        }

        /// <summary>
        /// Sets the group order id of the safety application of the given file path to the next free group order id if the project holds more than one safety application.<br/>
        /// </summary>
        /// <param name="filePath">The file path of the changed safety application.</param>
        private void FixGroupOrderIds(string filePath)
        {
            // Zero is only the starting value. Nothing is written when the project holds a single
            // application, which keeps whatever id its file stores.
            ushort newGroupOrderId = 0;

            // Sort dictionary on TwinSAFE group level.
            mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();

            // check all other group order ids of the safety application node groups in the project
            if (mSafetyFileNode_Models.Count > 1)
            {
                // The new id is the highest id in the list plus one, and the list already contains
                // the just-added model. Example: ids 1 and 2, with the new file also storing 2,
                // give 3; with the new file storing 7 the result is 8. The cast to ushort wraps in
                // the default unchecked context, so a highest id of 65535 gives 0.
                newGroupOrderId = (ushort)(mSafetyFileNode_Models
                            .Select(kvp => kvp.Value.GroupOrderId)
                            .OrderBy(gid => gid)
                            .ToList()
                            .Last() + 1);

                // The model is found by exact path, so filePath must match the Url that AddModel
                // stored for the new pair.
                var safetyApp = GetModel(filePath);
                // The id change is committed in the model's store before saving, so the file
                // written below carries the new id.
                using (Transaction t = safetyApp.Store.TransactionManager.BeginTransaction("Set GroupOrderId after adding"))
                {
                    // Set the new group order id to the edited group
                    safetyApp.GroupOrderId = newGroupOrderId;
                    t.Commit();
                }
                var node = GetSafetyFileNode(filePath);
                // File-change notifications for this node are suppressed during the write and
                // re-enabled in finally, even if saving throws. The project therefore does not
                // treat its own save as an outside edit of the file.
                node.IgnoreItemFileChanges(true);
                try
                {
                    // Without edit permission the new id stays in memory only, and the file on
                    // disk keeps its old id.
                    if (mSafetyProjectNode.CanEditFile(filePath))
                    {
                        var serResult = new SerializationResult();
                        SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serResult, safetyApp, filePath);
                    }
                }
                finally
                {
                    node.IgnoreItemFileChanges(false);
                }
            }
        }

        public void ChangeTwinSAFEGroupOrderIDs()
        {
            lock (mLock)
            {
                // Same batch-context rule as Add, since the dialog flow below changes ids and
                // writes files.
                if (InBatchQueryContext)
                {
                    throw new InvalidOperationException($"Cannot make changes to '{this.GetType().Name}' while in caching mode for faster batch queries.");
                }
                ChangeTwinSAFEGroupOrderIDsImpl();
            }
        }

        /// <summary>
        /// Opens the dialog to change the group order id. After that, the dialog is closed and if 'OK' was pressed, then<br/>
        /// (if necessary) the group order id of the affected safety applications will be changed and saved.
        /// </summary>
        private void ChangeTwinSAFEGroupOrderIDsImpl()
        {
            // Flow: save and fix any dirty open diagrams, then list every group with its current
            // id in a modal dialog. After OK, each changed id is applied to the open document or
            // the loaded model and saved. Finally both collections are re-sorted and connection
            // numbers recalculated.
            var view = new ChangeGroupOrderIdView();
            view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Create observable collection.
            var collection = new ObservableCollection<ChangeGroupOrderId>();

            // Each open document with unsaved changes has its connection shutdown ids fixed and is
            // saved first, so the files on disk reflect the editor before any id changes. IsDirty
            // reports 1 for a dirty document.
            List<SafetyApplicationLanguageDocData> docDatas2 = GetAllOpenedDocDatas();
            foreach (var doc in docDatas2)
            {
                doc.IsDirty(out var isDirty);
                if (isDirty == 1)
                {
                    ((SafetyApplication)doc.RootElement).FixConnectionShutdownConnIds(mSafetyProjectNode.AliasDeviceDirectory, out int first, out int second);
                    doc.SaveDocData(VSSAVEFLAGS.VSSAVE_SaveCopyAs, out string filePath, out int cancel);
                    
                }
            }

            foreach (var node_model in mSafetyFileNode_Models)
            {
                // One row per loaded group, in current list order. The name is the file caption
                // without extension, so "G1.sal" gives "G1". The new value starts equal to the
                // current one, so untouched rows count as unchanged.
                var newModel = new ChangeGroupOrderId();
                newModel.TwinSAFEGroupName = Path.GetFileNameWithoutExtension(node_model.Key.Caption);
                newModel.CurrentValue = node_model.Value.GroupOrderId;
                newModel.NewValue = newModel.CurrentValue;

                collection.Add(newModel);
            }

            // Set to view model.
            view.ViewModel.ChangeGroupOrderIdCollection = collection;

            // Open modal window.
            WindowHelper.ShowModal(view);

            // After 'OK' was executed.
            if (view.OkButtonExecuted)
            {
                // Only rows whose value was changed are applied, in ascending new id.
                var modifiedList = view.ViewModel.ChangeGroupOrderIdCollection.Where(i => i.NewValue != i.CurrentValue).OrderBy(i => i.NewValue).ToList();

                var queEditQuerySave = (IVsQueryEditQuerySave2)mSafetyProjectNode.GetService(typeof(SVsQueryEditQuerySave));
                List<string> paths = new List<string>();
                // For each changed group, the model file and its dependent child files are
                // collected. Names that resolve to no node are skipped.
                foreach (var node in modifiedList.Select(i => GetSafetyFileNodeByModelName(i.TwinSAFEGroupName)))
                {
                    if (node != null)
                    {
                        paths.Add(node.GetMkDocument());
                        var child = node.FirstChild;
                        while (child != null)
                        {
                            if (child is DependentFileNode)
                            {
                                paths.Add(child.GetMkDocument());
                            }
                            child = child.NextSibling;
                        }
                    }
                }
                // All collected files are put to the environment's query-edit service in one call,
                // with in-memory edits disallowed. Its verdicts are not read here; the per-file
                // CanEditFile check below decides which groups are changed.
                var flags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits;
                var rgDwEditVerdicts = new uint[paths.Count];
                var pFileInfo = new VSQEQS_FILE_ATTRIBUTE_DATA[paths.Count];
                queEditQuerySave.QueryEditFiles(
                    (uint)flags,
                    paths.Count,
                    paths.ToArray(),
                    rgDwEditVerdicts,
                    pFileInfo,
                    out uint pdwQueryEditResult,
                    out uint pqesrResult
                );
                var modified = false;
                // Rows whose file fails CanEditFile with QEF_NoReload are skipped and keep their
                // old id.
                foreach (var updateModel in modifiedList.Where(i => mSafetyProjectNode.CanEditFile(GetSafetyFileNodeByModelName(i.TwinSAFEGroupName).Url, tagVSQueryEditFlags.QEF_NoReload, false)))
                {
                    var app = (SafetyApplication)null;
                    // The model is found by the group folder caption, while the row name came from
                    // the file caption. Both names must agree for a row to reach its model.
                    app = GetModelByGroupName(updateModel.TwinSAFEGroupName);
                    var newOrderId = updateModel.NewValue;
                    // Rows whose model already has the requested id are left untouched and do not
                    // count as modifications.
                    if (app.GroupOrderId != newOrderId)
                    {
                        var filePath = GetSafetyFileNodeByModelName(updateModel.TwinSAFEGroupName).Url;

                        // An open document is matched by its exact file name. If the file is open,
                        // the change goes into the document's own root element and is saved
                        // through the document, so the editor and disk agree. Otherwise the loaded
                        // model is changed and serialized directly.
                        var doc = docDatas2.FirstOrDefault(docData => docData.FileName == filePath);

                        if (doc != null)
                        {
                            if (doc.RootElement is SafetyApplication) 
                            {
                                var rootElement = (SafetyApplication)doc.RootElement;
                                using (Transaction t = rootElement.Store.TransactionManager.BeginTransaction("Change GroupOrderId"))
                                {
                                    rootElement.GroupOrderId = newOrderId;
                                    t.Commit();
                                }
                                // Connection shutdown ids are fixed after the id change in both
                                // branches; the two counts it reports are not used.
                                rootElement.FixConnectionShutdownConnIds(mSafetyProjectNode.AliasDeviceDirectory, out int first, out int second);
                                doc.SaveDocData(VSSAVEFLAGS.VSSAVE_SaveCopyAs, out string filePath1, out int cancel);
                            }
                        }
                        else
                        {
                            using (Transaction t = app.Store.TransactionManager.BeginTransaction("Change GroupOrderId"))
                            {
                                app.GroupOrderId = newOrderId;
                                t.Commit();
                            }
                            var node = GetSafetyFileNode(filePath);
                            node.IgnoreItemFileChanges(true);
                            try
                            {
                                // Without edit permission the loaded model keeps the new id in
                                // memory while its file keeps the old one, yet the row still
                                // counts as modified.
                                if (mSafetyProjectNode.CanEditFile(filePath))
                                {
                                    app.FixConnectionShutdownConnIds(mSafetyProjectNode.AliasDeviceDirectory, out int first, out int second);
                                    var serResult = new SerializationResult();
                                    SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serResult, app, filePath);
                                }
                            }
                            finally
                            {
                                node.IgnoreItemFileChanges(false);
                            }
                        }
                        // Mark modified.
                        modified = true;
                    }
                }
                // Sort dictionary on TwinSAFE group level.
                mSafetyAppsFBs = mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
                // Both collections are re-sorted because ids changed. Connection numbers are
                // recalculated after every confirmed dialog. Group folders are re-sorted only if a
                // group actually changed and the project sorts folders by ascending id.
                mSafetyFileNode_Models = mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();
                mSafetyProjectNode.AliasDeviceDirectory.RecalcConnectionNos();
                if (modified && mSafetyProjectNode.GroupSortMode == GroupSortMode.IdAscending)
                {
                    mSafetyProjectNode.SortGroupFolders(false);
                }
            }
        }

        /// <summary>
        /// Returns a list of file paths of all safety applications which are used by the safety project.
        /// </summary>
        /// <returns>A list of file paths of all safety applications which are used by the safety project.</returns>
        public List<string> GetAllModelPaths()
        {
            // Walks only two levels: visible top-level folders of group type, then their visible
            // direct children that are application-language files. Hidden nodes and files nested
            // deeper are not returned. The order is the hierarchy's, not the GroupOrderId order.
            List<string> retList = new List<string>();

            for (HierarchyNode nodeLevel1 = mSafetyProjectNode.FirstVisibleChild; nodeLevel1 != null; nodeLevel1 = nodeLevel1.NextVisibleSibling)
            {
                SafetyFolderNode tsGroupNode = nodeLevel1 as SafetyFolderNode;
                if (tsGroupNode != null)
                {
                    if (tsGroupNode.Type == FolderType.TwinSafeGroup)
                    {
                        for (HierarchyNode modelNode = tsGroupNode.FirstVisibleChild; modelNode != null; modelNode = modelNode.NextVisibleSibling)
                        {
                            SafetyFileNode safeFileNode = modelNode as SafetyFileNode;
                            if (safeFileNode != null &&
                                safeFileNode.Type == SafetyFileType.ApplicationLanguage)
                            {
                                retList.Add(safeFileNode.Url);
                            }
                        }
                    }
                }
            }
            return retList;
        }

        public override List<string> GetAllApplicationNames()
        {
            var modelNames = new List<string>();
            foreach (var node_model in mSafetyFileNode_Models)
            {
                // Names come from the file path, so ".../G1/G1.sal" gives "G1". The order is that
                // of the sorted pair list.
                modelNames.Add(Path.GetFileNameWithoutExtension(node_model.Key.Url));
            }
            return modelNames;
        }

        public List<string> GetAllCalculatedModelPaths()
        {
            // Paths of the models actually loaded, in GroupOrderId order. GetAllModelPaths, by
            // contrast, reads the hierarchy.
            return mSafetyFileNode_Models.Select(kvp => kvp.Key.Url).ToList();
        }

        /// <summary>
        /// Returns a list of safety applications which are used by the safety project.
        /// </summary>
        /// <returns>A list of safety applications which are used by the safety project.</returns>
        public List<SafetyApplication> GetAllModels()
        {
            // A new list on each call, in GroupOrderId order; the model objects are the ones this
            // instance holds.
            return mSafetyFileNode_Models.Select(kvp => kvp.Value).ToList();
        }

        public List<KeyValuePair<SafetyFileNode, SafetyApplication>> GetAllSafetyFileNodesAndModels()
        {
            // Returns the live list, not a copy. Every re-sort assigns a new list to the field, so
            // a reference kept by a caller stops reflecting later adds and removes.
            return mSafetyFileNode_Models;
        }

        /// <summary>
        /// Gets the opened diagram for each safety application diagram of each safety application group level.
        /// </summary>
        /// <returns>A dictionary where each key is the safety application diagram of each safety application group level and the value is the respective opened diagram.</returns>
        private Dictionary<SafetyFileNode, SafetyApplicationLanguageDiagram> GetAllOpenedDiagrams()
        {
            // Finds the editor windows showing loaded models of this project. Each open ".sal"
            // document whose path is among the loaded models is checked window by window, using
            // PathEqualityComparer for the path test. A window qualifies when it belongs to this
            // project node, maps through its connected tree item adapter to a file node, and shows
            // an application diagram. At most one diagram is taken per document.
            Dictionary<SafetyFileNode, SafetyApplicationLanguageDiagram> retDict = new Dictionary<SafetyFileNode, SafetyApplicationLanguageDiagram>();

            // Get file paths of all safety applications which are used.
            // This is important, because the used safety apps are opened and if we serialize after editing, then only the used safety applications are serialized
            var docFilePaths = new HashSet<string>(GetAllCalculatedModelPaths(), new PathEqualityComparer());

            // Without the DTE service the result is empty, so the freshest-model lookups fall back
            // to the loaded models.
            DTE dte = (DTE)mSafetyProjectNode.GetService(typeof(DTE));
            if (dte != null)
            {
                foreach (Document doc in dte.Documents)
                {
                    string extension = Path.GetExtension(doc.FullName);
                    // The extension is checked by length and in lower case, so ".sal" and ".SAL"
                    // both pass here, unlike in AddImpl.
                    if (extension?.Length == 4 && extension.ToLower() == ".sal")
                    {
                        if (docFilePaths.Contains(doc.FullName))
                        {
                            foreach (EnvDTE.Window window in doc.Windows)
                            {
                                // Windows of the same file opened through another project are
                                // skipped, so only this project's editors count.
                                if(window.Project is OAProject && ((OAProject)window.Project).Project != null && ((OAProject)window.Project).Project == mSafetyProjectNode)
                                {
                                    var owner = window.ProjectItem as OAFileItem;
                                    if (owner != null && owner.Object != null)
                                    {
                                        TcSafTreeItemAdapter taiAdp = owner.Object as TcSafTreeItemAdapter;
                                        if (taiAdp != null && taiAdp.Project != null)
                                        {
                                            if (taiAdp.IsConnected)
                                            {
                                                var projModel = taiAdp.Project.NodeFromItemId(taiAdp.TreeItemId) as SafetyFileNode;
                                                if (projModel != null)
                                                {
                                                    var safAppDgrm = window.Object as SafetyApplicationLanguageDiagram;
                                                    if (safAppDgrm != null)
                                                    {
                                                        // Dictionary.Add needs each file node to appear
                                                        // once. The break stops after the first matching
                                                        // window of a document.
                                                        retDict.Add(projModel, safAppDgrm);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }                               
                            }
                        }
                    }
                }
            }
            return retDict;
        }

        public Dictionary<SafetyFileNode, SafetyApplication> GetAllOpenedModels()
        {
            Dictionary<SafetyFileNode, SafetyApplication> retDict = new Dictionary<SafetyFileNode, SafetyApplication>();
            var diagrams = GetAllOpenedDiagrams();
            foreach (var diagram_TsGroupNode in diagrams)
            {
                // The diagram's model element is taken as the open model. A diagram whose element
                // is not a SafetyApplication is left out.
                var elem = diagram_TsGroupNode.Value.ModelElement as SafetyApplication;
                if (elem != null)
                {
                    retDict.Add(diagram_TsGroupNode.Key, elem);                    
                }
            }
            return retDict;
        }

        /// <summary>
        /// Gets dictionary with latest versions of all safety applications, where the key is the twinsafe group node with reference to this safety application, because
        /// one could have changed a model and used it for another twinsafe group level afterwards, or one could have made a new model and used it.
        /// </summary>
        /// <returns>dictionary with latest versions of all safety apps, where the key is the twinsafe group node with reference to the safety app.</returns>
        internal IDictionary<SafetyFileNode, SafetyApplication> GetFreshestModelsDictionary()
        {
            lock (mLock)
            {
                IDictionary<SafetyFileNode, SafetyApplication> freshestModels = null;
                // The dictionary is rebuilt outside a batch context, or on the first call inside
                // one. For each loaded pair, the model of its open diagram replaces the loaded
                // model; otherwise the loaded model is kept. Example: with G1 open in the editor
                // and G2 closed, G1 maps to the editor's model and G2 to the loaded one.
                if (!InBatchQueryContext || mCacheFreshestModels == null)
                {
                    var freshestModelsDict = new Dictionary<SafetyFileNode, SafetyApplication>();
                    var openDiagramModelsDict = GetAllOpenedModels();
                    foreach (var node_model in mSafetyFileNode_Models)
                    {
                        SafetyApplication model = null;
                        if (!openDiagramModelsDict.TryGetValue(node_model.Key, out model))
                        {
                            model = node_model.Value;
                        }
                        freshestModelsDict.Add(node_model.Key, model);
                    }
                    freshestModels = freshestModelsDict;
                }
                else
                {
                    // Inside a batch context, later calls return the same dictionary instance.
                    // Editors opened or closed during the batch are not seen until it ends.
                    freshestModels = mCacheFreshestModels;
                }
                // Cache freshest models
                if (InBatchQueryContext && mCacheFreshestModels == null)
                {
                    // Stored only on the first call inside a batch; EndBatchQueryContext drops it
                    // when the last context ends.
                    mCacheFreshestModels = freshestModels;
                }

                return freshestModels;
            }
        }

        /// <summary>
        /// Gets a list with freshest versions of all safety apps, because one could have changed a model and used it for another twinsafe group level afterwards, or one could have made a new model and used it.
        /// </summary>
        /// <returns>List with freshest safety applications.</returns>
        public List<SafetyApplication> GetFreshestModels()
        {
            // The values are sorted by GroupOrderId into a new list, so callers get an order
            // independent of the dictionary.
            return GetFreshestModelsDictionary().Values.OrderBy(sa => sa.GroupOrderId).ToList();
        }

        /// <summary>
        /// Gets all safety application document data instances whose root element is a document of a safety application.
        /// </summary>
        /// <returns>All safety application document data instances whose root element is a document of a safety application.</returns>
        private List<SafetyApplicationLanguageDocData> GetAllOpenedDocDatas()
        {
            // For each open diagram, the doc data is reached through its client views. The last
            // view whose parent is a diagram view decides, and its doc data is kept only if it is
            // a SafetyApplicationLanguageDocData. Diagrams without such a view contribute nothing.
            List<SafetyApplicationLanguageDocData> docDatas = new List<SafetyApplicationLanguageDocData>();

            foreach (SafetyApplicationLanguageDiagram diagram in GetAllOpenedDiagrams().Values)
            {
                VSDiagramView view = null;
                DocData docData = null;
                SafetyApplicationLanguageDocData safetyAppDocData = null;

                // Get the diagram view
                foreach (var item in diagram.ClientViews)
                {
                    var diagramView = (item as DiagramClientView).Parent as DiagramView;
                    if (diagramView != null)
                    {
                        view = diagramView as VSDiagramView;
                    }
                }
                // Get the diagram doc data
                if (view != null)
                {
                    docData = view.DocData;
                }
                // Get the safety app document
                if (docData != null)
                {
                    safetyAppDocData = docData as SafetyApplicationLanguageDocData;
                }
                // If root element is a safety application ...
                if (safetyAppDocData != null)
                {
                    // ...add it.
                    docDatas.Add(safetyAppDocData);
                }
            }
            return docDatas;
        }

        /// <summary>
        /// Gets the model of the safety application of the given twinsafe group name.
        /// If there is no model found with the given twinsafe group name, then null is returned.
        /// </summary>
        /// <param name="groupName">Name of twinsafe group.</param>
        /// <returns>The model of the safety application associated with the given twinsafe group name or null.</returns>
        public SafetyApplication GetModelByGroupName(string groupName)
        {
            // Matches the caption of the file node's group folder exactly. With no match the path
            // stays empty, and GetModel then finds nothing unless a pair's Url is itself empty, so
            // the result is null.
            var modelPath = string.Empty;

            var node_model = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.GroupNode != null && p.Key.GroupNode.Caption == groupName);
            if (node_model.Key != null)
            {
                modelPath = node_model.Key.Url;
            }
            return GetModel(modelPath);
        }

        /// <summary>
        /// Gets the model of the safety application of the given model file path.
        /// If there is no model found with the given model file path, then null is returned.
        /// </summary>
        /// <param name="modelPath">The file path of the model file.</param>
        /// <returns>The model of the safety application assocaited with the given model file path or null.</returns>
        public SafetyApplication GetModel(string modelPath)
        {
            // Exact, case-sensitive Url comparison. With no match, FirstOrDefault yields a default
            // pair whose Value is null.
            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == modelPath);
            return kvp.Value;
        }

        public SafetyApplication GetModel(ushort orderId)
        {
            // Returns the first match in the sorted list, so with duplicate ids the application
            // loaded first among them wins.
            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Value.GroupOrderId == orderId);
            return kvp.Value;
        }

        public SafetyApplication GetModel(Guid applId)
        {
            // Matches the application's own Id property, not a hierarchy node id.
            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Value.Id == applId);
            return kvp.Value;
        }

        /// <summary>
        /// Method to get the GroupOrderId of the SafetyApplication of the group folder node with the given ID.
        /// </summary>
        /// <param name="groupFolderNodeId">The ID of the group folder node from which something is searched.</param>
        /// <returns>The GroupOrderId of the SafetyApplication of a specific group folder node.</returns>
        public override ushort GetGroupOrderIdByGroupFolderNodeId(uint groupFolderNodeId)
        {
            // The folder is looked up from the hierarchy item id. Only its visible direct children
            // are searched, for an application-language file that belongs to that folder and has a
            // loaded model.
            SafetyFolderNode safetyFolderNode = mSafetyProjectNode.NodeFromItemId(groupFolderNodeId) as SafetyFolderNode;

            if (safetyFolderNode != null)
            {
                // Search for the SafetyGroupNode
                for (HierarchyNode safetyFileNode = safetyFolderNode.FirstVisibleChild; safetyFileNode != null; safetyFileNode = safetyFileNode.NextVisibleSibling)
                {
                    var modelFile = safetyFileNode as SafetyFileNode;
                    if (modelFile != null && modelFile.Type == SafetyFileType.ApplicationLanguage)
                    {
                        if (modelFile.GroupNode.ID == groupFolderNodeId)
                        {
                            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == modelFile.ID);
                            if (kvp.Value != null)
                            {
                                return kvp.Value.GroupOrderId;
                            }
                        }
                    }
                }
            }

            // Zero is returned when the folder, the file or the loaded model is missing. This
            // cannot be told apart from a group whose id really is zero.
            return 0;
        }

        public SafetyApplication GetModel(SafetyFolderNode safetyFolderNode)
        {
            // Same search as GetGroupOrderIdByGroupFolderNodeId, but returning the model. A
            // matching file without a loaded model does not end the search; later children are
            // still checked.
            for (HierarchyNode safetyFileNode = safetyFolderNode.FirstVisibleChild; safetyFileNode != null; safetyFileNode = safetyFileNode.NextVisibleSibling)
            {
                if (safetyFileNode is SafetyFileNode)
                {
                    var modelFile = safetyFileNode as SafetyFileNode;
                    if (modelFile.Type == SafetyFileType.ApplicationLanguage)
                    {
                        if (modelFile.GroupNode.ID == safetyFolderNode.ID)
                        {
                            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == modelFile.ID);
                            if (kvp.Value != null)
                            {
                                return kvp.Value;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public SafetyApplication GetModel(uint hierarchyNodeId)
        {
            // Matches the hierarchy node ID of the file node; IsUpgradeableToNewFileFormat and
            // UpgradeAndWriteInNewFileFormat find their model this way.
            var kvp = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == hierarchyNodeId);
            return kvp.Value;
        }

        /// <summary>
        /// The project node of a model file, found by its path; null where the file is not part of the project.
        /// </summary>
        internal SafetyFileNode GetSafetyFileNode(string modelPath)
        {
            // The cast yields null when the node found for the path is not a SafetyFileNode.
            return mSafetyProjectNode.FindChild(modelPath) as SafetyFileNode;
        }

        /// <summary>
        /// Gets the file node of the safety application of the given safety application.
        /// If there is no file node found with the given safety application, then null is returned.
        /// </summary>
        /// <param name="app">The safety application.</param>
        /// <returns>The file node of the safety application assocaited with the given safety application or null.</returns>
        public SafetyFileNode GetSafetyFileNodeByModel(SafetyApplication app)
        {
            lock (mLock)
            {
                // A null app returns null at once, without creating or touching the cache.
                SafetyFileNode retValue = null;
                if (app == null)
                {
                    return retValue;
                }
                // In a batch context, the first call only creates the cache, so its lookup is
                // always computed; later calls try the cache first. Every computed result, null
                // included, is stored, so a miss stays a miss until the last context ends.
                var inBatchContext = InBatchQueryContext;
                var wasFoundInCache = false;
                if (inBatchContext)
                {
                    if (mCacheModelToFileNode == null)
                    {
                        mCacheModelToFileNode = new Dictionary<SafetyApplication, SafetyFileNode>();
                    }
                    else
                    {
                        wasFoundInCache = mCacheModelToFileNode.TryGetValue(app, out retValue);
                    }
                }
                if (!inBatchContext || !wasFoundInCache)
                {
                    // Matches by object identity, not equality, so a separately loaded copy with
                    // the same content does not match here.
                    retValue = mSafetyFileNode_Models.Where(x => ReferenceEquals(x.Value, app)).Select(x => x.Key).FirstOrDefault();
                    // If no model was found based on object reference, then something erroneously changed at object identity.
                    // If the group order ids are unique, we search here for the match of the group order id as last resort.
                    if (retValue == null)
                    {
                        // The group-order fallback is allowed only when no two loaded applications
                        // share an id. Example: ids 1, 2, 2 disable it; ids 1, 2, 3 let an app
                        // with id 3 map to the file node of the loaded application with id 3.
                        var anyDuplicateGroupOrderIdDefect = mSafetyFileNode_Models.Select(i => i.Value).GroupBy(i => i.GroupOrderId).Any(i => i.Count() > 1);
                        if (!anyDuplicateGroupOrderIdDefect)
                        {
                            // ... return the first safety file node with the matching group order id
                            retValue = mSafetyFileNode_Models.FirstOrDefault(i => i.Value.GroupOrderId == app.GroupOrderId).Key;
                        }
                    }
                    // If still nothing was found, then check the freshest versions of the applications
                    if (retValue == null)
                    {
                        // Last resort: the models of open diagrams. This re-enters the lock
                        // through GetFreshestModelsDictionary, which in a batch may also fill its
                        // own cache.
                        retValue = GetFreshestModelsDictionary().Where(x => ReferenceEquals(x.Value, app)).Select(x => x.Key).FirstOrDefault();
                    }
                }
                if (inBatchContext && !wasFoundInCache)
                {
                    mCacheModelToFileNode.Add(app, retValue);
                }

                return retValue;
            }
        }

        public SafetyFileNode GetSafetyFileNodeByModelName(string modelName)
        {
            lock (mLock)
            {
                SafetyFileNode retValue = null;
                if (modelName == null)
                {
                    return null;
                }
                if (!InBatchQueryContext)
                {
                    // Outside a batch, the model name is the file caption without extension,
                    // compared exactly. The first match in GroupOrderId order wins.
                    var node_model = mSafetyFileNode_Models.FirstOrDefault(p => Path.GetFileNameWithoutExtension(p.Key.Caption) == modelName);
                    if (node_model.Key != null)
                    {
                        retValue = node_model.Key;
                    }
                }
                else
                {
                    if (mCacheModelNameToFileNode == null)
                    {
                        // In a batch, the whole name map is built once on first use. For duplicate
                        // names the first in list order is kept, which matches the non-batch
                        // search.
                        mCacheModelNameToFileNode = new Dictionary<string, SafetyFileNode>();
                        foreach (var node_model in mSafetyFileNode_Models)
                        {
                            var key = Path.GetFileNameWithoutExtension(node_model.Key.Caption);
                            var value = node_model.Key;
                            if (!mCacheModelNameToFileNode.ContainsKey(key))
                            {
                                mCacheModelNameToFileNode.Add(key, value);
                            }
                        }
                    }
                    // A name not in the map gives null.
                    if (!mCacheModelNameToFileNode.TryGetValue(modelName, out retValue))
                    {
                        retValue = null;
                    }
                }
                return retValue;
            }
        }

        public string GetModelPath(SafetyApplication app)
        {
            lock (mLock)
            {
                string retValue = null;
                // Same caching pattern as GetSafetyFileNodeByModel. The path is the file node's
                // Url, or an empty string when no node is found, and that empty string is cached
                // too. Outside a batch, a null app gives an empty string.
                var inBatchContext = InBatchQueryContext;
                bool wasFoundInCache = false;
                if (inBatchContext)
                {
                    if (mCacheModelToModelPath == null)
                    {
                        mCacheModelToModelPath = new Dictionary<SafetyApplication, string>();
                    }
                    else
                    {
                        wasFoundInCache = mCacheModelToModelPath.TryGetValue(app, out retValue);
                    }
                }

                if (!inBatchContext || !wasFoundInCache)
                {
                    SafetyFileNode fileNode = GetSafetyFileNodeByModel(app);
                    retValue = fileNode != null ? fileNode.Url : string.Empty;
                }

                if (inBatchContext && !wasFoundInCache)
                {
                    mCacheModelToModelPath.Add(app, retValue);
                }

                return retValue;
            }
        }

        public string GetModelPath(SafetyFolderNode safetyFolderNode)
        {
            // Reads the hierarchy, not the loaded pairs, so it also finds the path of a group
            // whose model is not loaded. With no matching child it returns an empty string.
            for (HierarchyNode safetyFileNode = safetyFolderNode.FirstVisibleChild; safetyFileNode != null; safetyFileNode = safetyFileNode.NextVisibleSibling)
            {
                if (safetyFileNode is SafetyFileNode)
                {
                    var modelFile = safetyFileNode as SafetyFileNode;
                    if (modelFile.Type == SafetyFileType.ApplicationLanguage)
                    {
                        if (modelFile.GroupNode.ID == safetyFolderNode.ID)
                        {
                            return modelFile.Url;
                        }
                    }
                }
            }

            return string.Empty;
        }

        public string GetModelName(SafetyApplication app)
        {
            lock (mLock)
            {
                string retValue = null;
                var inBatchContext = InBatchQueryContext;
                var wasFoundInCache = false;
                if (inBatchContext)
                {
                    if (mCacheModelToModelName == null)
                    {
                        mCacheModelToModelName = new Dictionary<SafetyApplication, string>();
                    }
                    else
                    {
                        wasFoundInCache = mCacheModelToModelName.TryGetValue(app, out retValue);
                    }
                }

                if (!inBatchContext || !wasFoundInCache)
                {
                    // The name is the path's file name without extension, so ".../G1/G1.sal" gives
                    // "G1". An empty path gives an empty name, which is cached like any other.
                    retValue = Path.GetFileNameWithoutExtension(GetModelPath(app));
                }

                if (inBatchContext && !wasFoundInCache)
                {
                    mCacheModelToModelName.Add(app, retValue);
                }

                return retValue;
            }
        }

        public SafetyFolderNode GetFolderNodeByModel(SafetyApplication app)
        {
            // Climbs from the model's file node through its ancestors to the nearest folder of
            // group type. If the model has no file node, or no such ancestor exists, null is
            // returned.
            SafetyFileNode fileNode = GetSafetyFileNodeByModel(app);
            if (fileNode != null)
            {
                HierarchyNode safetyFolderNode = fileNode.Parent;
                while (safetyFolderNode != null)
                {
                    var folderNode = safetyFolderNode as SafetyFolderNode;
                    if (folderNode != null)
                    {
                        if (folderNode.Type == FolderType.TwinSafeGroup)
                        {
                            return folderNode;
                        }
                    }
                    safetyFolderNode = safetyFolderNode.Parent;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all function blocks of a given safety application.
        /// If the given key is not associated with a safety application, then null is returned.
        /// </summary>
        /// <param name="app">The application to get the list of function blocks from.</param>
        /// <returns>A list of function blocks of the given safety application.</returns>
        public List<FunctionBlockWrapper> GetAllFunctionBlocksFromSafetyApp(SafetyApplication app)
        {
            lock (mLock)
            {
                // Returns the list instance held in mSafetyAppsFBs itself, not a copy, so callers
                // must not change it.
                List<FunctionBlockWrapper> retList = null;

                var inBatchContext = InBatchQueryContext;
                bool wasFoundInCache = false;
                if (inBatchContext)
                {
                    // The cache is keyed by GroupOrderId alone. In a batch, applications sharing
                    // an id receive whichever list was computed first.
                    if (mCacheGroupOrderIdToFb == null)
                    {
                        mCacheGroupOrderIdToFb = new Dictionary<ushort, List<FunctionBlockWrapper>>();
                    }
                    else
                    {
                        wasFoundInCache = mCacheGroupOrderIdToFb.TryGetValue(app.GroupOrderId, out retList);
                    }
                }
                if (!inBatchContext || !wasFoundInCache)
                {
                    var groupOrderId = app.GroupOrderId;
                    var grpName = GetModelName(app);
                    // With the target's online view active, the list is chosen by GroupOrderId
                    // alone. Otherwise the model name must also match. Example: app "G1" with id 3
                    // takes the list of the entry whose id is 3 and whose name is "G1". Because
                    // entries are matched by id and name rather than by reference, a model object
                    // that is not itself a key, such as an editor copy, still finds its list.
                    var isOnlineView = mSafetyProjectNode.TargetSystemHandler != null ? mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated : false;
                    retList = mSafetyAppsFBs.FirstOrDefault(i => i.Key.GroupOrderId == groupOrderId && (isOnlineView || GetModelName(i.Key) == grpName)).Value;
                }
                if (inBatchContext && !wasFoundInCache)
                {
                    mCacheGroupOrderIdToFb.Add(app.GroupOrderId, retList);
                }

                return retList;
            }
        }

        /// <summary>
        /// Gets the number of all function blocks used from safety applications that lay before the safety application of group order id given.
        /// </summary>
        /// <param name="app">Safety application to use for counting.</param>
        /// <returns>Used function block count from safety applications that lay before the safety application of group order id given.</returns>
        public int GetCountOfAllFbsBeforeCurrentTsGroup(SafetyApplication app)
        {
            lock (mLock)
            {
                // A null app has no blocks before it.
                if (app == null)
                {
                    return 0;
                }
                try
                {
                    if (!InBatchQueryContext)
                    {
                        // Outside a batch, this is the total count of blocks of all applications
                        // with a strictly smaller id. Example: ids 1, 2 and 5 holding 4, 3 and 2
                        // blocks give 0 for id 1, 4 for id 2 and 7 for id 5.
                        return mSafetyAppsFBs.Where(kvp => kvp.Key.GroupOrderId < app.GroupOrderId).Sum(kvp => kvp.Value.Count);
                    }
                    else
                    {
                        var retValue = 0;
                        // In a batch, a prefix-sum map is built once over all ids present. An id
                        // that no loaded application has is not in the map and gives 0.
                        if (mCacheGroupOrderIdToNumberOfFbsInGroupsBefore == null)
                        {
                            // Build sorted set of group order ids
                            var sortedSetOfGroupOrderIds = new SortedSet<ushort>();
                            var dictOfGroupOrderIdsAndFbsCount = new Dictionary<ushort, int>();
                            foreach (var kvp in mSafetyAppsFBs)
                            {
                                if (kvp.Key != null)
                                {
                                    var id = kvp.Key.GroupOrderId;
                                    // SortedSet enumerates in ascending order. An id seen twice
                                    // gets a single entry, and both block counts are summed into
                                    // it.
                                    if (sortedSetOfGroupOrderIds.Add(id))
                                    {
                                        dictOfGroupOrderIdsAndFbsCount[id] = 0;
                                    }
                                    if (kvp.Value != null)
                                    {
                                        dictOfGroupOrderIdsAndFbsCount[id] += kvp.Value.Count;
                                    }
                                }
                            }
                            // Build dictionary of group order ids and fb count
                            var dictOfGroupOrderIdsAndFbsCountBefore = new Dictionary<ushort, int>();
                            var count = 0;
                            // Each id maps to the running total before its own count is added:
                            // counts 4, 3 and 2 for ids 1, 2 and 5 give 0, 4 and 7.
                            foreach (var id in sortedSetOfGroupOrderIds)
                            {
                                dictOfGroupOrderIdsAndFbsCountBefore[id] = count;
                                count += dictOfGroupOrderIdsAndFbsCount[id];
                            }
                            mCacheGroupOrderIdToNumberOfFbsInGroupsBefore = dictOfGroupOrderIdsAndFbsCountBefore;
                        }
                        retValue = 0;
                        if (!mCacheGroupOrderIdToNumberOfFbsInGroupsBefore.TryGetValue(app.GroupOrderId, out retValue))
                        {
                            retValue = 0;
                        }
                        return retValue;
                    }                    
                }
                catch
                {
                    // Any exception during counting yields 0.
                    return 0;
                }
            }
        }

        internal ICollection<SafetyApplication> GetAllModelsWithAtLeastOneFb()
        {
            lock (mLock)
            {
                ICollection<SafetyApplication> emptyModels = null;
                ICollection<SafetyApplication> nonEmptyModels = null;
                // Both sides are computed and one is returned. In a batch, both sides are cached
                // together by PartitionAllModels.
                PartitionAllModels(out nonEmptyModels, out emptyModels);
                return nonEmptyModels;
            }
        }

        internal ICollection<SafetyApplication> GetAllModelsWithoutAnyFb()
        {
            lock (mLock)
            {
                ICollection<SafetyApplication> emptyModels = null;
                ICollection<SafetyApplication> nonEmptyModels = null;
                PartitionAllModels(out nonEmptyModels, out emptyModels);
                return emptyModels;
            }
        }

        internal void PartitionAllModels(out ICollection<SafetyApplication> withAtLeastOneFb, out ICollection<SafetyApplication> withoutAnyFb)
        {
            lock (mLock)
            {
                withoutAnyFb = null;
                withAtLeastOneFb = null;
                var inBatchContext = InBatchQueryContext;
                bool wasFoundInCache = false;
                // A cache hit needs both sides stored, which always happens together below.
                if (inBatchContext && mCacheGroupsWithoutFb != null && mCacheGroupsWithAtLeastOneFb != null)
                {
                    withoutAnyFb = mCacheGroupsWithoutFb;
                    withAtLeastOneFb = mCacheGroupsWithAtLeastOneFb;
                    wasFoundInCache = true;
                }
                if (!inBatchContext || !wasFoundInCache)
                {
                    // Every loaded model starts as empty. Each wrapper whose network points to an
                    // application moves that application to the non-empty set. A referenced
                    // application that is not among the loaded models still joins the non-empty
                    // set.
                    HashSet<SafetyApplication> emptyModels = new HashSet<SafetyApplication>(GetAllModels());
                    HashSet<SafetyApplication> nonEmptyModels = new HashSet<SafetyApplication>();
                    foreach (var fb in AllFunctionBlocks)
                    {
                        if (fb != null)
                        {
                            if (fb.Network != null)
                            {
                                if (fb.Network.SafetyApplication != null)
                                {
                                    emptyModels.Remove(fb.Network.SafetyApplication);
                                    nonEmptyModels.Add(fb.Network.SafetyApplication);
                                }
                            }
                        }
                    }
                    withoutAnyFb = emptyModels;
                    withAtLeastOneFb = nonEmptyModels;
                }
                if (inBatchContext && !wasFoundInCache)
                {
                    mCacheGroupsWithoutFb = withoutAnyFb;
                    mCacheGroupsWithAtLeastOneFb = withAtLeastOneFb;
                }
            }
        }

        private bool GetHasErrorListItems(IEnumerable<SafetyApplicationLanguageDocData> docDatas)
        {
            // Stops at the first document that has error list items or holds at least one
            // validation message.
            foreach (var doc in docDatas)
            {
                if (doc != null)
                {
                    if (doc.HasErrorListItems)
                    {
                        return true;
                    }
                    if (doc.ValidationController != null && doc.ValidationController.ValidationMessages != null)
                    {
                        if (doc.ValidationController.ValidationMessages.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override void ClearErrorListItems()
        {
            // The opened documents are read twice, once for the check and once for clearing. The
            // tasks-to-models state is reset in every case, even when there are no error items.
            if (HasErrorListItems)
            {
                List<SafetyApplicationLanguageDocData> docDatas = GetAllOpenedDocDatas();
                ClearErrorListItems(docDatas);
            }
            TasksToModelsHelper.ResetModels(this);
        }

        private void ClearErrorListItems(IEnumerable<SafetyApplicationLanguageDocData> docDatas)
        {
            // When any document has items, every non-null document is cleared, including those
            // without items.
            if (GetHasErrorListItems(docDatas))
            {
                foreach (var doc in docDatas)
                {
                    if (doc != null)
                    {
                        doc.ClearErrorListItems();
                        if (doc.ValidationController != null)
                        {
                            doc.ValidationController.ClearMessages();
                        }
                    }
                }
            }
        }

        public void TasksToModels(IEnumerable<IVsTaskItem> tasks)
        {
            // The batch context makes every lookup the helper does during reset and update use the
            // caches. The using block ends the context even if the helper throws. Any Add, Remove
            // or order change attempted meanwhile throws.
            using (GetBatchQueryContext())
            {
                TasksToModelsHelper.ResetModels(this);
                TasksToModelsHelper.UpdateModels(this, tasks);
            }            
        }

        internal override bool IsUpgradeableToNewFileFormat(SafetyFileNode node)
        {
            var isUpgradeable = false;
            // The model is looked up by the node's hierarchy ID; a node without a loaded model is
            // not upgradeable.
            var safetyApp = GetModel(node.ID);
            if (safetyApp != null)
            {
                // Compare last loaded dsl version and latest dsl version to determine whether the in memory version of the safety app is not the latest one. If not
                // and the safety app is opened, then it can be upgraded. If this check solely would be done, then the platform would be asking when closing whether saving
                // should be executed on every respective file. But it would not store them, because files are still read-only, because the platform does not detect the upgrade.
                System.Version loadedVersion = new Version(safetyApp.LoadedDslVersion);
                isUpgradeable = new Version(safetyApp.LatestDslVersion) > loadedVersion;

                // Autogenerated ids can be fixed directly in memory instead of being fixed while saving when the diagram label/name attribute change
                isUpgradeable |= safetyApp.IdIsAutogenerated;
            }
            return isUpgradeable;
        }

        internal override bool UpgradeAndWriteInNewFileFormat(SafetyFileNode node)
        {
            // The result is true only when the model is loaded and, if its connection shutdown ids
            // needed fixing, the fix succeeded. The file is written only then, and only when the
            // silent edit query allows it. A refused edit still returns true with nothing saved.
            var res = false;
            var safetyApp = GetModel(node.ID);
            if (safetyApp != null)
            {
                res = true;
                if (safetyApp.NeedsFixConnectionShutdownConnIds())
                {
                    var success = safetyApp.FixConnectionShutdownConnIds(mSafetyProjectNode.AliasDeviceDirectory, out int countNone, out int countMulti);
                    res &= success;
                }
            }
            if (res)
            {
                var filePath = node.GetMkDocument();
                var queryFlags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits | tagVSQueryEditFlags.QEF_SilentMode;
                if (mSafetyProjectNode.CanEditFile(filePath, queryFlags, false))
                {
                    node.IgnoreItemFileChanges(true);
                    try
                    {
                        var serResult = new SerializationResult();
                        SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serResult, safetyApp, filePath);
                    }
                    finally
                    {
                        node.IgnoreItemFileChanges(false);
                    }
                }
            }
            return res;
        }

        internal override bool PerformInMemoryUpgrade()
        {
            // Starts from the base class result. Each model needing the multi-variable upgrade is
            // upgraded, and one failure makes the result false without stopping the rest.
            var res = base.PerformInMemoryUpgrade();
            foreach (var node_model in this.mSafetyFileNode_Models)
            {
                var safetyApp = node_model.Value;
                if (safetyApp != null)
                {
                    if (safetyApp.NeedsUpgradeFromPreMultiVariableUsage())
                    {
                        res &= safetyApp.UpgradeFromPreMultiVariableUsage(this, mSafetyProjectNode.AliasDeviceDirectory);
                    }
                }
            }
            return res;
        }

        internal override void AdaptTemplate(string groupName)
        {
            // Looks up the group's model and folder. Nothing happens unless both exist and the
            // project and its alias device directory exist too.
            var model = GetModelByGroupName(groupName);
            var folderNode = GetFolderNodeByModel(model);
            if (model != null && folderNode != null && mSafetyProjectNode != null && mSafetyProjectNode.AliasDeviceDirectory != null)
            {
                // Check for functions for which a group port setting makes sense and can be assigned in one go:
                var standardAliasDevicesInGroup = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(folderNode);
                // A group input is mapped only if a standard alias device of the group has the
                // exact name and an input IO of one bit with standard safety type.
                // "ErrorAcknowledgement" feeds the ErrAck port and "Run" feeds the RunStop port.
                var errorAckInput = standardAliasDevicesInGroup.FirstOrDefault(i => i.Name == "ErrorAcknowledgement");
                IAliasDeviceIO errorAckInput_DataObj = null;
                if (errorAckInput != null)
                {
                    errorAckInput_DataObj = errorAckInput.IOs.FirstOrDefault(io => io.Direction == IoDirection.In &&
                                                                                    io.BitSize == 1 &&
                                                                                    io.SafetyType == IoSafetyType.Standard);
                }
                var useErrorAckInputVar = errorAckInput != null && errorAckInput_DataObj != null;
                var runInput = standardAliasDevicesInGroup.FirstOrDefault(i => i.Name == "Run");
                IAliasDeviceIO runInput_DataObj = null;
                if (runInput != null)
                {
                    runInput_DataObj = runInput.IOs.FirstOrDefault(io => io.Direction == IoDirection.In &&
                                                                            io.BitSize == 1 &&
                                                                            io.SafetyType == IoSafetyType.Standard);
                }
                var useRunInputvar = runInput != null && runInput_DataObj != null;
                // Both ports are created in one transaction, so they commit together or not at
                // all; with neither device present no transaction is opened.
                if (useErrorAckInputVar || useRunInputvar)
                {
                    // Create transaction to set map input variable
                    using (Transaction transaction = model.Store.TransactionManager.BeginTransaction("Map group inputs"))
                    {
                        if (useErrorAckInputVar)
                        {
                            var attributeValues1 = new PropertyAssignment[] {
                                    new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, TwinSAFEGroupAliasPortType.ErrAck),
                                    new PropertyAssignment(NamedElement.NameDomainPropertyId, string.Format("{0}", TwinSAFEGroupAliasPortType.ErrAck))
                            };
                            // The new port element gets its type and a name equal to the type's
                            // text.
                            TwinSAFEGroupAliasPort portPresentation = new TwinSAFEGroupAliasPort(model.Store, attributeValues1);
                            // The variable is named after the port type, for example
                            // "GroupPort_ErrAck", and the port is added as a usage of it.
                            var errorAckVar = Variable.GetOrCreate(string.Format("GroupPort_{0}", portPresentation.Type), model);
                            errorAckVar.AddUsage(portPresentation);
                            // The source is the device's SdsId, the IO's BitOffsData plus one, and
                            // its FunctionId. For BitOffsData 0 the value passed is 1.
                            errorAckVar.SourceUsages.AddUsage(errorAckInput.SdsId, errorAckInput_DataObj.BitOffsData + 1, errorAckInput_DataObj.FunctionId, false);
                        }
                        if (useRunInputvar)
                        {
                            var attributeValues2 = new PropertyAssignment[] {
                                new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, TwinSAFEGroupAliasPortType.RunStop),
                                new PropertyAssignment(NamedElement.NameDomainPropertyId, string.Format("{0}", TwinSAFEGroupAliasPortType.RunStop))
                            };
                            TwinSAFEGroupAliasPort portPresentation = new TwinSAFEGroupAliasPort(model.Store, attributeValues2);
                            var runVar = Variable.GetOrCreate(string.Format("GroupPort_{0}", portPresentation.Type), model);
                            runVar.AddUsage(portPresentation);
                            runVar.SourceUsages.AddUsage(runInput.SdsId, runInput_DataObj.BitOffsData + 1, runInput_DataObj.FunctionId, false);
                        }
                        transaction.Commit();
                    }
                }

                // Mark as modified
                var modelFile = GetSafetyFileNodeByModelName(groupName);
                // The model is saved after this whether or not any port was mapped, provided its
                // file node is found by name and the file may be edited.
                if (modelFile != null)
                {
                    modelFile.IgnoreItemFileChanges(true);
                    try
                    {
                        if (mSafetyProjectNode.CanEditFile(modelFile.Url))
                        {
                            var sRes = new SerializationResult();
                            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(sRes, model, modelFile.Url);
                        }
                    }
                    finally
                    {
                        modelFile.IgnoreItemFileChanges(false);
                    }
                }
            }
        }

        internal override void SetGroupInfo(string groupName)
        {
            // A null model fails only inside the try, and only when at least one option is on.
            // That exception is swallowed like any other here.
            var model = GetModelByGroupName(groupName);
            try
            {
                var spp = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (spp != null)
                {
                    // Nothing changes unless at least one of the package's two group info options
                    // is on; each option sets its own flag.
                    if (spp.TwinSafeOptionsInfoData.GroupInfoDiag || spp.TwinSafeOptionsInfoData.GroupInfoState)
                    {
                        using (Transaction transaction = model.Store.TransactionManager.BeginTransaction("Set group info data"))
                        {
                            if (spp.TwinSafeOptionsInfoData.GroupInfoState)
                            {
                                model.MapState = true;
                            }
                            if (spp.TwinSafeOptionsInfoData.GroupInfoDiag)
                            {
                                model.MapDiag = true;
                            }
                            transaction.Commit();
                        }

                        // Mark as modified
                        SafetyFileNode modelFile = GetSafetyFileNodeByModelName(groupName);
                        // Saved the same way as in AdaptTemplate: notifications are suppressed and
                        // restored in finally, and the file is written only with edit permission.
                        if (modelFile != null)
                        {
                            modelFile.IgnoreItemFileChanges(true);
                            try
                            {
                                if (mSafetyProjectNode.CanEditFile(modelFile.Url))
                                {
                                    var sRes = new SerializationResult();
                                    SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(sRes, model, modelFile.Url);
                                }
                            }
                            finally
                            {
                                modelFile.IgnoreItemFileChanges(false);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void EndBatchQueryContext()
        {
            lock (mLock)
            {
                // Nested contexts are counted. Two calls to GetBatchQueryContext give 2; the first
                // dispose leaves 1 and keeps the caches, and the second reaches 0 and drops every
                // cache. The clamp keeps the counter from going below zero.
                mBatchQueryContextCnt--;
                if (mBatchQueryContextCnt <= 0)
                {
                    mBatchQueryContextCnt = 0;
                    if (mCacheFreshestModels != null)
                    {
                        mCacheFreshestModels.Clear();
                        mCacheFreshestModels = null;
                    }
                    if (mCacheModelToFileNode != null)
                    {
                        mCacheModelToFileNode.Clear();
                        mCacheModelToFileNode = null;
                    }
                    if (mCacheModelToModelPath != null)
                    {
                        mCacheModelToModelPath.Clear();
                        mCacheModelToModelPath = null;
                    }
                    if (mCacheModelToModelName != null)
                    {
                        mCacheModelToModelName.Clear();
                        mCacheModelToModelName = null;
                    }
                    if (mCacheModelNameToFileNode != null)
                    {
                        mCacheModelNameToFileNode.Clear();
                        mCacheModelNameToFileNode = null;
                    }
                    if (mCacheGroupOrderIdToNumberOfFbsInGroupsBefore != null)
                    {
                        mCacheGroupOrderIdToNumberOfFbsInGroupsBefore.Clear();
                        mCacheGroupOrderIdToNumberOfFbsInGroupsBefore = null;
                    }
                    if (mCacheGroupOrderIdToFb != null)
                    {
                        mCacheGroupOrderIdToFb.Clear();
                        mCacheGroupOrderIdToFb = null;
                    }
                    if (mCacheGroupsWithoutFb != null)
                    {
                        mCacheGroupsWithoutFb = null;
                    }
                    if (mCacheGroupsWithAtLeastOneFb != null)
                    {
                        mCacheGroupsWithAtLeastOneFb = null;
                    }
                }
            }
        }

        public IDisposable GetBatchQueryContext()
        {
            lock (mLock)
            {
                // Incremented under the lock. The returned token must be disposed once for every
                // call. Otherwise the counter stays above zero, the caches stay, and Add, Remove
                // and ChangeTwinSAFEGroupOrderIDs keep throwing.
                mBatchQueryContextCnt++;
                return new BatchQueryContext(this);
            }
        }

        internal void UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams()
        {
            // Applies only to the models of diagrams open in the editor.
            foreach (var node_model in GetAllOpenedModels())
            {
                node_model.Value.SetShowAlwaysOnlineValuesOnPorts(true);
            }
        }

        public SafetyDsl Clone(bool loadDiagrams = false)
        {
            // Null event arguments make the constructor load nothing. The clone gets a copy of the
            // project's user block handler, so its expansion reads the copy.
            var clone = new SafetyDsl(mSafetyProjectNode, null);
            clone.mUserFbHandlerClone = mSafetyProjectNode.UserFbHandler.Clone(loadDiagrams);
            foreach (var node_model in mSafetyFileNode_Models)
            {
                { // Clone model
                    var sRes = new SerializationResult();
                    // Each model is copied by saving it with its CRC to a memory stream and
                    // loading that into a new Store. A failed save returns null for the whole
                    // clone, and the models copied so far are discarded with it.
                    using (var memStream = SafetyApplicationLanguageSerializationHelper.Instance.InternalSaveModelWithCrc(sRes, node_model.Value, string.Empty, Encoding.UTF8, false))
                    {
                        if (!sRes.Failed && memStream != null)
                        {
                            // Load model from memory
                            memStream.Position = 0;
                            uint crc = 0;
                            bool crcEqual = false;
                            Store store = new Store();
                            store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel),
                                typeof(SafetyApplicationLanguageDomainModel));
                            using (Transaction t = store.TransactionManager.BeginTransaction("Load model/diagram", true))
                            {
                                // The copy gets its own mismatch flag and CRC, as computed while
                                // reading the stream.
                                SafetyApplication safetyApp = SafetyApplicationLanguageSerializationHelper.Instance.
                                    LoadModelFromMemoryStream(new SerializationResult(), store.DefaultPartition, memStream, null, null, null, out crcEqual, out crc);
                                safetyApp.FilesCrcsMismatch = !crcEqual;
                                safetyApp.SetCrcValue(crc);
                                if (loadDiagrams)
                                {
                                    var storePartition = new Partition(store);
                                    // The original model must already have a presentation, since
                                    // its first one is taken as the diagram to copy.
                                    var safetyAppDiagram = PresentationViewsSubject.GetPresentation(node_model.Value)[0] as SafetyApplicationLanguageDiagram;
                                    // Clone diagram
                                    SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
                                    // Diagram rules are enabled only when diagrams are copied; a
                                    // clone made without diagrams holds models only.
                                    using (var memStreamDgrm = SafetyApplicationLanguageSerializationHelper.Instance.InternalSaveDiagramWithCrc(sRes, safetyAppDiagram, string.Empty, Encoding.UTF8, false))
                                    {
                                        if (!sRes.Failed && memStreamDgrm != null)
                                        {
                                            memStreamDgrm.Position = 0;
                                            SafetyApplicationLanguageSerializationHelper.Instance.LoadDiagramFromMemoryStream(new SerializationResult(),
                                                        store.DefaultPartition,
                                                        safetyApp,
                                                        storePartition,
                                                        memStreamDgrm,
                                                        null,
                                                        null,
                                                        null,
                                                        out crcEqual, out crc);
                                        }
                                        else
                                        {
                                            // A failed diagram save also returns null for the
                                            // whole clone.
                                            return null;
                                        }
                                    }
                                }
                                // The clone shares the original's file nodes as keys, while its
                                // models and stores are its own. CacheFunctionBlocks runs on the
                                // clone, so user blocks are expanded through the clone's handler
                                // copy.
                                clone.mSafetyFileNode_Models.Add(new KeyValuePair<SafetyFileNode, SafetyApplication>(node_model.Key, safetyApp));
                                clone.CacheFunctionBlocks(safetyApp);
                                t.Commit();
                            }
                            // Clears the undo history of the clone's store, as AddModel does for
                            // loaded models.
                            store.UndoManager.Flush();
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }

            // Sort dictionary on TwinSAFE group level.
            clone.mSafetyAppsFBs = clone.mSafetyAppsFBs.OrderBy(dict => dict.Key.GroupOrderId).ToDictionary(p => p.Key, p => p.Value);
            // Sorted as everywhere else, so the clone's order matches GroupOrderId.
            clone.mSafetyFileNode_Models = clone.mSafetyFileNode_Models.OrderBy(dict => dict.Value.GroupOrderId).ToList();

            return clone;
        }

        /// <summary>
        /// Fixes the diagrams of user fb models if for multi setting targets which are snapshotted as base states for all configurations
        /// if the source diagram is not loaded (old source control version). Then redundant instances are created which must be removed or
        /// existing orphan links connected otherwise build would fail. The reason for the old version is that the safety project will return a
        /// different safety dsl per platform configuration.
        /// </summary>
        /// <param name="baseSafetyDsl"></param>
        internal void ReloadGroupAndUserFbDiagramsForMultiSettingTargets(SafetyDsl baseSafetyDsl)
        {            
            // Builds a map from base models to this instance's models. User block models are
            // paired by Id through this instance's handler, and the group models of baseSafetyDsl
            // are paired by GroupOrderId. A duplicate key makes Dictionary.Add throw, and a base
            // model without a counterpart maps to null.
            Dictionary<SafetyApplication, SafetyApplication> baseUfbToUfb = new Dictionary<SafetyApplication, SafetyApplication>();
            foreach (var ufbModel in mSafetyProjectNode.UserFbHandler.GetAllModels())
            {
                var ufb = UserFbHandler.GetModel(ufbModel.Id);
                baseUfbToUfb.Add(ufbModel, ufb);
            }
            foreach (var safetyApp in baseSafetyDsl.GetAllModels())
            {
                var safetyApp2 = GetModel(safetyApp.GroupOrderId);
                baseUfbToUfb.Add(safetyApp, safetyApp2);
            }
            foreach (var ufbmodel_model in baseUfbToUfb)
            {
                var model = ufbmodel_model.Value;
                var presentations = PresentationViewsSubject.GetPresentation(model);
                // Only target models without any presentation are repaired; the others keep their
                // diagrams.
                if (model != null && (presentations == null || presentations.Count < 1))
                { // Hm, model has no presentation? Just reloading diagram for that case.
                    var store = model.Store;
                    // Needed for loading the presentation
                    SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
                    // Before the diagram is read, every element of the model's partition is passed
                    // to the moniker resolver, so references in the diagram can be matched to
                    // model elements.
                    using (Transaction t = store.TransactionManager.BeginTransaction("Load diagram", true))
                    {
                        // Reload monikers
                        var resolver = store.FindMonikerResolver(SafetyApplicationLanguageDomainModel.DomainModelId) as SimpleMonikerResolver;
                        if (resolver != null)
                        {
                            foreach (var element in model.Partition.ElementDirectory.AllElements)
                            {
                                resolver.ProcessAddedElement(element);
                            }
                        }
                        // Serialize model diagram to memory using serialization helper serialize diagram.
                        var sRes = new SerializationResult();
                        // The base model's first presentation is serialized to memory and loaded
                        // as the diagram of the target model, in a new partition of the target
                        // store. The base model must have a presentation.
                        var safetyAppDiagram = PresentationViewsSubject.GetPresentation(ufbmodel_model.Key)[0] as SafetyApplicationLanguageDiagram;
                        using (var memStreamDgrm = SafetyApplicationLanguageSerializationHelper.Instance.InternalSaveDiagramWithCrc(sRes, safetyAppDiagram, string.Empty, Encoding.UTF8, false))
                        {
                            if (!sRes.Failed && memStreamDgrm != null)
                            {
                                // Setup destination partition
                                var storePartition = new Partition(store);
                                uint crc = 0;
                                bool crcEqual = false;
                                memStreamDgrm.Position = 0;
                                SafetyApplicationLanguageSerializationHelper.Instance.LoadDiagramFromMemoryStream(new SerializationResult(),
                                            store.DefaultPartition,
                                            model,
                                            storePartition,
                                            memStreamDgrm,
                                            null,
                                            null,
                                            null,
                                            out crcEqual, out crc);
                            }
                        }
                        t.Commit();
                    }
                }
            }
        }

        private IDictionary<Guid, List<KeyValuePair<SafetyFileNode, SafetyApplication>>> GetUniquenessViolations()
        {
            // Scans every element of every loaded store. An element is skipped when its Id is one
            // of the fixed keys in the table and its domain class is the one mapped to that key.
            // Every other element is recorded by Id, together with the pair it came from. Stores
            // that are null or disposed are collected under Guid.Empty, which always counts as
            // bad. Only bad ids are returned.
            var cache = new Dictionary<Guid, List<KeyValuePair<SafetyFileNode, SafetyApplication>>>();
            var badGuids = new HashSet<Guid>();

            var domainClassIds = new Dictionary<Guid, Guid>() {
                { new Guid("19a98183-ea90-49e4-a5f9-267c267b43cb"), SafetyApplicationBase.DomainClassId },
                { new Guid("6bbfcf39-b406-4733-885e-c00c3e0c2bcb"), SafetyApplicationHasNetworks.DomainClassId },
                { new Guid("15142786-88a3-44e4-b2ac-fe4b4ab6f6df"), Network.DomainClassId },
                { new Guid("ac840132-ced0-4404-8d14-68a344a51023"), SafetyApplicationLanguageDiagramBase.DomainClassId },
                { new Guid("a06748aa-5bd0-4c68-b108-122345acc6e0"), NetworkSwimLaneBase.DomainClassId },
            };

            foreach (var node_model in mSafetyFileNode_Models)
            {
                var safetyApp = node_model.Value;
                var store = safetyApp?.Store;
                if (store != null && !store.Disposed)
                {
                    foreach (var element in store.ElementDirectory.AllElements)
                    {
                        var elementClassId = Guid.Empty;
                        if (!domainClassIds.TryGetValue(element.Id, out elementClassId) || element.GetDomainClass().Id != elementClassId)
                        {// Ignore (possibly escape) those objects where deep copying has failed and attribute ids arent unique
                            List<KeyValuePair<SafetyFileNode, SafetyApplication>> fileAppPair;
                            if (!cache.TryGetValue(element.Id, out fileAppPair))
                            {
                                fileAppPair = new List<KeyValuePair<SafetyFileNode, SafetyApplication>>();
                                cache.Add(element.Id, fileAppPair);
                            }
                            else
                            {// Found id violation!
                                // An Id recorded a second time is bad. Example: an element with
                                // the same Id in the stores of G1 and G2 yields that Id mapped to
                                // the G1 pair and the G2 pair.
                                badGuids.Add(element.Id);
                            }
                            fileAppPair.Add(node_model);
                        }
                    }
                }
                else
                {
                    Guid notFoundGuid = Guid.Empty;
                    List<KeyValuePair<SafetyFileNode, SafetyApplication>> fileAppPair;
                    if (!cache.TryGetValue(notFoundGuid, out fileAppPair))
                    {
                        fileAppPair = new List<KeyValuePair<SafetyFileNode, SafetyApplication>>();
                        cache.Add(notFoundGuid, fileAppPair);
                    }
                    badGuids.Add(notFoundGuid);
                    fileAppPair.Add(node_model);
                }
            }

            var badCache = new Dictionary<Guid, List<KeyValuePair<SafetyFileNode, SafetyApplication>>>();
            foreach (var badGuid in badGuids)
            {
                // Only ids marked bad are copied over, each with every pair that held it.
                badCache.Add(badGuid, cache[badGuid]);
            }

            return badCache;
        }

        private void InvalidateIdUniquenessViolations()
        {
            // Invalidating is the same as clearing: the next read of IdUniquenessViolations
            // recomputes.
            ClearIdUniquenessViolations();
        }

        private void ClearIdUniquenessViolations()
        {
            if (mIdUniquenessViolations != null)
            {
                mIdUniquenessViolations.Clear();
                mIdUniquenessViolations = null;
            }
        }

        #endregion

        #region BatchQueryContext

        /// <summary>
        /// The token returned by GetBatchQueryContext; disposing it ends one level of batch
        /// context.
        /// </summary>
        private class BatchQueryContext : IDisposable
        {
            #region Properties

            public SafetyDsl SafetyDsl { get; private set; }

            #endregion

            #region Constructors

            public BatchQueryContext(SafetyDsl safetyDsl)
            {
                this.SafetyDsl = safetyDsl;
            }

            #endregion

            #region Members

            bool mIsDisposed;

            #endregion

            #region Properties

            public bool IsDisposed { get { return mIsDisposed; } }

            #endregion

            #region Methods

            protected virtual void Dispose(bool disposing)
            {
                // The flag makes a second Dispose do nothing, so one token lowers the counter only
                // once.
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        // free managed resources
                        this.SafetyDsl.EndBatchQueryContext();
                    }

                    // free native resources if there are any.
                    mIsDisposed = true;
                }
            }

            /// <summary>
            /// There is no finalizer, so a token that is never disposed never ends its context.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
            }

            #endregion
        }
        #endregion
    }
}
