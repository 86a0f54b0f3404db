using Privalix.SALDesigner.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Microsoft.VisualStudio;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    /// Keeps a private in-memory copy of every user FB model in the project's UserFBs folder. It
    /// answers where-used queries over applications, user FBs and libraries. It also reacts to its
    /// own change event by reloading models and refreshing the process image.
    /// </summary>
    public class UserFbHandler : IDisposable
    {
        /// <summary>
        /// Template written by CreateDiagramFile: an empty diagram with one network swimlane, both
        /// 11 by 8.5 units.
        /// </summary>
        private static string DiagramFileContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<safetyApplicationLanguageDiagram dslVersion=\"1.0.0.0\" absoluteBounds=\"0, 0, 11, 8.5\" name=\"TwinSAFE\">\r\n<safetyApplicationMoniker name=\"/\"/>\r\n<nestedChildShapes>\r\n<networkSwimLane absoluteBounds=\"0, 0, 11, 8.5\">\r\n<networkMoniker name=\"//Network1\"/>\r\n</networkSwimLane>\r\n</nestedChildShapes>\r\n</safetyApplicationLanguageDiagram>";

        /// <summary>
        /// Number of times a BatchQueryContext begun that have to be ended before the actual
        /// BatchQuerycontext is over.
        /// BatchQueryContext is a mechanism that can be used to cache information during
        /// a batch of queries.
        /// </summary>
        private int mBatchQueryContextCnt;

        /// <summary>
        /// Cache available during a batch query context with freshly opened and saved SafetyApplication models
        /// Dictionary because we need a proper SafetyFileNode and SafetyApplication mapping
        /// </summary>
        private IDictionary<SafetyFileNode, SafetyApplication> mCacheFreshestModels;

        /// <summary>
        /// Compared exactly as written in the change handler. GetAllOpenedDiagrams lowercases the
        /// document extension first.
        /// </summary>
        private const string USERFB_FILE_EXTENSION = ".ufb";
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Guards mBatchQueryContextCnt and mCacheFreshestModels.
        /// </summary>
        private object mLock = new object();

        /// <summary>
        /// One entry per loaded user FB file, and each model owns a separate Store that Remove and
        /// Dispose dispose. Lookups by Url, ID, Caption or UserFbId all take the first match.
        /// AddModel keeps UserFbId unique among the entries it adds.
        /// </summary>
        private List<KeyValuePair<SafetyFileNode, SafetyApplication>> mSafetyFileNode_Models =
            new List<KeyValuePair<SafetyFileNode, SafetyApplication>>();

        /// <summary>
        /// Total number of groups scheduled by UpdateProcessImageAndProjectCrc, summed over nested
        /// calls. Nesting happens because that method re-raises UserFbChanged, which re-enters it
        /// through the event handler.
        /// </summary>
        private int mCounterFixUpdateProcess;
        /// <summary>
        /// Groups processed so far across those nested calls. When it equals
        /// mCounterFixUpdateProcess, both counters return to 0 and the target system update runs
        /// once.
        /// </summary>
        private int mCounterDynUpdateProcess;

        public event EventHandler<UserFbChangedEventArgs> UserFbHandlerChanged;

        /// <summary>
        /// loadModels is false for clones, which fill their list from the source handler instead of
        /// from disk.
        /// </summary>
        public UserFbHandler(SafetyProjectNode spn, bool loadModels = true)
        {
            mSafetyProjectNode = spn;

            if (loadModels)
            {
                LoadModels();
                // The project's own handler hears of user FB files added to the open project.
                spn.ItemAdded += (sender, e) => OnUserFbHandlerChanged(UserFbChangedType.UserFbAdded, spn.NodeFromItemId(e.itemidAdded)?.Url);
            }

            // The handler subscribes to its own event, so every OnUserFbHandlerChanged call
            // updates this cache.
            UserFbHandlerChanged += UserFbHandler_UserFbHandlerChanged;
        }

        /// <summary>
        /// Looks only at user FB diagrams that are open in this project.
        /// </summary>
        public bool HasErrorListItems
        {
            get
            {
                List<SafetyApplicationLanguageDocData> docDatas = GetAllOpenedDocDatas();
                return GetHasErrorListItems(docDatas);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// True while at least one batch context is still undisposed.
        /// </summary>
        private bool InBatchQueryContext
        {
            get
            {
                lock (mLock)
                {
                    return 0 < mBatchQueryContextCnt;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deep-copies every model through an in-memory save and load, with one new Store per
        /// model. Keys are the same SafetyFileNode objects as in the source. Returns null as soon
        /// as any model or diagram fails to serialize.
        /// </summary>
        public UserFbHandler Clone(bool loadDiagrams = false)
        {
            var clone = new UserFbHandler(mSafetyProjectNode, false);
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> sfn_sa in mSafetyFileNode_Models)
            {
                // Despite lacking a decent dsl serialization framework, we'll
                // use (de)serialization in order to get a clean copy of all
                // SafetyApplication models (and diagrams). Better to use what
                // we have than to write some unstable copy procedures.
                var serializationResult = new SerializationResult();

                SafetyApplication sa = sfn_sa.Value;

                using (var memStream =
                    SafetyApplicationLanguageSerializationHelper.Instance.
                    InternalSaveModelWithCrc(serializationResult, sa, string.Empty, Encoding.UTF8, false))
                {
                    if (serializationResult.Failed || memStream == null)
                        return null;

                    // The save leaves the stream positioned at its end, so it is rewound before
                    // loading.
                    memStream.Position = 0;
                    uint fileCrc = 0;
                    bool fileCrcMatches = false;

                    Store store = new Store();
                    // Note! If we're editing anything before reloading the 
                    // document that would fire off an event with regards to 
                    // "fix all duplicate ID's", we *will* be in trouble: Potentially
                    // plagiarizing the guids of the original doc data!
                    // Store domain models!
                    store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel),
                        typeof(SafetyApplicationLanguageDomainModel));

                    // The true flag opens a serializing transaction, as DSL loading expects.
                    using (Transaction t =
                        store.TransactionManager.BeginTransaction("Load model/diagram", true))
                    {
                        SafetyApplication cloneSa = SafetyApplicationLanguageSerializationHelper.Instance.
                            LoadModelFromMemoryStream(new SerializationResult(), store.DefaultPartition,
                            memStream,
                            null, null, null, out fileCrcMatches, out fileCrc);

                        cloneSa.FilesCrcsMismatch = !fileCrcMatches;
                        cloneSa.SetCrcValue(fileCrc);
                        cloneSa.IsFileExtensionSalCallback = () => { return false; };

                        #region optional diagram load
                        if (loadDiagrams)
                        {
                            Partition partition = new Partition(store);

                            // get victim diagram and hook up with model subject
                            SafetyApplicationLanguageDiagram diagram =
                                PresentationViewsSubject.GetPresentation(sa)[0] as SafetyApplicationLanguageDiagram;

                            // Diagram rules are enabled only in this branch, where a diagram is
                            // actually loaded.
                            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
                            using (MemoryStream diagramStream =
                                SafetyApplicationLanguageSerializationHelper.Instance.
                                InternalSaveDiagramWithCrc(serializationResult, diagram, string.Empty, Encoding.UTF8, false))
                            {
                                if (serializationResult.Failed || diagramStream == null)
                                    return null;

                                diagramStream.Position = 0;
                                SafetyApplicationLanguageSerializationHelper.Instance.LoadDiagramFromMemoryStream(
                                    new SerializationResult(), store.DefaultPartition, cloneSa,
                                    partition, diagramStream, null, null, null,
                                    out fileCrcMatches, out fileCrc);
                            }
                        }
                        #endregion

                        clone.mSafetyFileNode_Models.Add(
                            new KeyValuePair<SafetyFileNode, SafetyApplication>(sfn_sa.Key, cloneSa));

                        t.Commit();
                    }

                    // Flushed so the load cannot be undone and the undo history holds no load
                    // steps.
                    store.UndoManager.Flush();
                }
            }
            return clone;
        }

        #endregion

        #region User fb handler
        public void OnUserFbHandlerChanged(UserFbChangedType changedType, string filePath)
        {
            if (UserFbHandlerChanged != null)
            {
                UserFbHandlerChanged(this, new UserFbChangedEventArgs(changedType, filePath));
            }
        }

        /// <summary>
        /// Old and new names are carried for renames. AddModel uses the new one for the toolbox
        /// entry.
        /// </summary>
        public void OnUserFbHandlerChanged(UserFbChangedType changedType, string filePath, string oldName, string newName)
        {
            if (UserFbHandlerChanged != null)
            {
                UserFbHandlerChanged(this, new UserFbChangedEventArgs(changedType, filePath, oldName, newName));
            }
        }

        /// <summary>
        /// This event callback maybe needs to be refactored/splitted if application language handler follow the same 
        /// behaviour as UserFunctionBlockHandling, but design is still not *OK* right now.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserFbHandler_UserFbHandlerChanged(object sender, UserFbChangedEventArgs e)
        {
            // Events for files that are missing on disk, or that lack the exact extension ".ufb",
            // are dropped. A removal is therefore processed only while the file still exists.
            if (!File.Exists(e.FilePath) || Path.GetExtension(e.FilePath) != USERFB_FILE_EXTENSION)
            {
                return;
            }

            // While the online view is active the cache is left untouched, and so is the process
            // image.
            if (mSafetyProjectNode.TargetSystemHandler != null && mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                return;
            }

            // The usage list must be collected before Remove. GetFreshListOfUserFbs finds the id
            // through the cached model's Url, and after Remove that lookup yields Guid.Empty.
            var needsPiRecalc = false;
            var listUsedUserFbs = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            SafetyFileNode sfn = null;
            switch (e.ChangedType)
            {
                case UserFbChangedType.UserFbAdded:
                    {
                        sfn = GetSafetyFileNode(e.FilePath);
                        if (sfn != null)
                        {
                            // does the user fb already exist?
                            KeyValuePair<SafetyFileNode, SafetyApplication> kvp;
                            // A re-add of a file with the same caption first drops the old entry,
                            // so the list never holds two entries for one file name.
                            kvp = mSafetyFileNode_Models.FirstOrDefault(i => i.Key.Caption.CompareTo(sfn.Caption) == 0);
                            if (kvp.Key != null)
                            {
                                // Remove it first
                                Remove(e.FilePath);
                            }
                        }

                        Add(e);
                        break;
                    }
                case UserFbChangedType.UserFbChanged:
                    {
                        sfn = GetSafetyFileNode(e.FilePath);
                        // Must run before the Remove below, for the reason given at the top of
                        // this handler.
                        listUsedUserFbs = GetFreshListOfUserFbs(sfn);
                        if (listUsedUserFbs.Any())
                        {
                            needsPiRecalc = true;
                        }

                        Remove(e.FilePath);
                        Add(e);

                        RedrawIcon(sfn);
                        break;
                    }
                case UserFbChangedType.UserFbRemoved:
                    {
                        sfn = GetSafetyFileNode(e.FilePath);
                        listUsedUserFbs = GetFreshListOfUserFbs(sfn);
                        if (listUsedUserFbs.Any())
                        {
                            needsPiRecalc = true;
                        }

                        Remove(e.FilePath);
                        break;
                    }
                case UserFbChangedType.UserFbRenamed:
                    {
                        sfn = GetSafetyFileNode(e.FilePath);
                        listUsedUserFbs = GetFreshListOfUserFbs(sfn);
                        if (listUsedUserFbs.Any())
                        {
                            needsPiRecalc = true;
                        }

                        Remove(e.FilePath);
                        Add(e);
                        break;
                    }
                default:
                    {
                        // Every change type not handled above throws.
                        throw new NotImplementedException(ErrorLists.UserFbHandler_UserFbHandlerChanged_UserFBHandlerNewAppEvent);
                    }
            }

            if (needsPiRecalc)
            {
                UpdateProcessImageAndProjectCrc(e, listUsedUserFbs, sfn);
            }
        }

        internal bool IsUpgradeableToNewFileFormat(SafetyFileNode node)
        {
            var ret = false;
            SafetyApplication sa = GetModel(node.ID);
            if (sa != null)
            {
                var loadedVersion = new Version(sa.LoadedDslVersion);
                ret = new Version(sa.LatestDslVersion) > loadedVersion;
                ret |= sa.IdIsAutogenerated;
            }
            return ret;
        }

        /// <summary>
        /// Returns false when the model is missing or FixConnectionShutdownConnIds reports failure.
        /// The file is written only when CanEditFile allows it, and a refused edit still returns
        /// true.
        /// </summary>
        internal bool UpgradeAndWriteInNewFileFormat(SafetyFileNode node)
        {
            var ret = false;
            SafetyApplication sa = GetModel(node.ID);
            if (sa != null)
            {
                ret = true;
                if (sa.NeedsFixConnectionShutdownConnIds())
                {
                    int nFixed;
                    int nExamined;
                    bool fixedUpConnectionShutdownConnIds = sa.FixConnectionShutdownConnIds(
                        mSafetyProjectNode.AliasDeviceDirectory, out nFixed, out nExamined);
                    ret &= fixedUpConnectionShutdownConnIds;
                }
            }

            if (ret)
            {
                var fileName = node.GetMkDocument();
                var editFlags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits | (tagVSQueryEditFlags)__VSQueryEditFlags2.QEF_DetectAnyChangedFile;
                if (mSafetyProjectNode.CanEditFile(fileName, editFlags, false))
                {
                    // Own-change notifications are suppressed during the save so that writing the
                    // file does not raise a change that reloads this model. The finally restores
                    // them even if the save throws.
                    node.IgnoreItemFileChanges(true);
                    try
                    { SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), sa, fileName); }
                    finally { node.IgnoreItemFileChanges(false); }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns null when the UserFBs folder is missing or the project refuses the item. The
        /// model is saved to a temp file and then added to the folder under a numbered name.
        /// </summary>
        internal SafetyFileNode CreateNewUserFb()
        {
            // Give up if UserFBs folder is missing.
            SafetyFileNode sfnUserFb = null;
            if (mSafetyProjectNode.UserFbsFolder == null)
                return sfnUserFb;

            SafetyApplication saUserFb = null;
            string newFileName = string.Empty;
            SerializationResult serializationResult = new SerializationResult();

            Store store = new Store();
            // Note! If we're editing anything before reloading the 
            // document that would fire off an event with regards to 
            // "fix all duplicate ID's", we *will* be in trouble: Potentially
            // plagiarizing the guids of the original doc data!
            // Store domain models!
            store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel),
                typeof(SafetyApplicationLanguageDomainModel));

            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            using (Transaction t = store.TransactionManager.BeginTransaction("Create New User FB"))
            {
                Partition partition = new Partition(store);

                saUserFb = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(
                    partition, saUserFb);

                // Generate unique id
                saUserFb.UserFbId = GenerateUniqueId(saUserFb.Id);
                // Example: "<folder>\UserFB1.ufb", or "UserFB2.ufb" if the first name already
                // exists on disk.
                newFileName = GetUniqueFileName(mSafetyProjectNode.UserFbsFolder.Url + "\\" + "UserFB" + ".ufb");

                t.Commit();
            }

            var fileName = Path.GetFileName(newFileName);
            var diagramFile = fileName + ".diagram";
            // Temp names are numbered the same way, e.g. "temp1.ufb" in the temp folder.
            var tempModelName = GetUniqueFileName(Path.GetTempPath() + "\\" + "temp" + ".ufb");

            // Save application to disk
            try
            {
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serializationResult, saUserFb, tempModelName);

                // New variant for ensuring that UFBs get added as it should.
                string[] projectItems = new string[1] { tempModelName };
                VSADDRESULT[] vsAddResult = new VSADDRESULT[1];
                vsAddResult[0] = VSADDRESULT.ADDRESULT_Failure;
                var addFilesResult = mSafetyProjectNode.AddItem(mSafetyProjectNode.UserFbsFolder.ID, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, fileName, 0, projectItems, IntPtr.Zero, vsAddResult);
                // Only S_OK together with ADDRESULT_Cancel in the result array is taken as a
                // resolved item.
                if (addFilesResult == VSConstants.S_OK && vsAddResult[0] == VSADDRESULT.ADDRESULT_Cancel)
                {
                    // We successfully resolved the new item, so add it to list.
                    sfnUserFb = mSafetyProjectNode.UserFbsFolder.FindChild(newFileName) as SafetyFileNode;
                }
                else
                {
                    // Files were not resolved, just delete the new UFB.
                    if (File.Exists(newFileName))
                        File.Delete(newFileName);
                    if (File.Exists(diagramFile))
                        File.Delete(diagramFile);
                }
            }
            catch
            {
                if (File.Exists(newFileName))
                    File.Delete(newFileName);
                if (File.Exists(diagramFile))
                    File.Delete(diagramFile);
            }
            finally
            {
                // Remove temp model.
                if (File.Exists(tempModelName))
                    File.Delete(tempModelName);
            }

            return sfnUserFb;
        }

        /// <summary>
        /// Returns the existing folder node, or creates the project folder and its directory. The
        /// result is null if the created node is not a SafetyFolderNode.
        /// </summary>
        internal SafetyFolderNode CreateUserFBsFolderNode()
        {
            SafetyFolderNode userFbsFolder = null;
            //create folder
            string virtualFolderPath = Path.Combine(mSafetyProjectNode.ProjectFolder, Resources.Folder_UserFBs);
            userFbsFolder = mSafetyProjectNode.FindChild(virtualFolderPath) as SafetyFolderNode;
            if (userFbsFolder == null)
            {
                // Reference via the safety project (instead of userFbsFolder.CreateFolderNodes)
                // in order to properly add path to project file
                userFbsFolder = mSafetyProjectNode.CreateFolderNodes(virtualFolderPath) as SafetyFolderNode;
                if (userFbsFolder != null)
                {
                    userFbsFolder.CreateDirectory();
                }
            }
            return userFbsFolder;
        }

        /// <summary>
        /// Redraw exceptions are swallowed, so an icon refresh never aborts the caller.
        /// </summary>
        public void RedrawIcon(SafetyFileNode sfn)
        {
            if (sfn == null)
                return;

            try
            {
                sfn.ReDraw(UIHierarchyElement.Icon);
            }
            catch { }
        }

        /// <summary>
        /// Updates the process image and the project crc after a user fb is checked in.
        /// </summary>
        /// <param name="listFreshGroupModels">null if nothing really is being used in the PO.</param>
        private void UpdateProcessImageAndProjectCrc(UserFbChangedEventArgs e, 
            List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> listFreshGroupModels,
            SafetyFileNode sfn)
        {
            // Updating process image is for any changes save, rename and removed on user FB's files.
            // !!! Renaming and removing files must be refactored in future in order to proper remove or rename the UserFB model.
            if (listFreshGroupModels != null && listFreshGroupModels.Any())
            {
                try
                {
                    // Held false while nested calls run. A nested finally that finds the counters
                    // unequal sets it back to true, and then the outermost finally does not call
                    // Update() itself.
                    mSafetyProjectNode.TargetSystemHandler.ActivateUpdate = false;
                    IDictionary<SafetyFileNode, SafetyApplication> dictFreshestModels = null;
                    if (listFreshGroupModels.Any())
                    {
                        dictFreshestModels = GetFreshestModelsDictionary();
                    }

                    // Each call adds its group count to the shared total. Example: an outer call
                    // with 3 groups sets the total to 3. If its second group raises a nested call
                    // with 2 groups, the total becomes 5. Update() is reached only in the finally
                    // that sees the processed count equal to 5.
                    mCounterFixUpdateProcess += listFreshGroupModels.Count;
                    // The count at entry is kept so the early-exit branch can mark all of this
                    // call's groups as processed at once.
                    int counterTmpCounter = mCounterDynUpdateProcess;
                    foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> group in listFreshGroupModels)
                    {
                        mCounterDynUpdateProcess++;
                        if (group.Key.Type == SafetyFileType.ApplicationLanguage)
                        {
                            // Replaces the hardware id in the process data.
                            mSafetyProjectNode.ApplicationLanguageHandler.OnApplicationLanguageHandlerChanged(
                                ApplicationLanguageChangedType.AppLangChanged, group.Key.Url);
                        }
                        else if (group.Key.Type == SafetyFileType.UserFB)
                        {
                            var listUsedUserFbs = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();
                            mSafetyProjectNode.UserFbHandler.GetUsedUserFbsInUserFbs(ref listUsedUserFbs, group.Key, dictFreshestModels);

                            // This is some safety check not to get recursion if the user FB contains itself as an instance.
                            // To finally fix that problem we need to check that at user FB compile time.
                            var ufbApp = GetModel(group.Key.ID);
                            // The containing user FB is re-raised as changed only when it does not
                            // contain itself and is not the block that started this update. This
                            // keeps a self-referencing block from re-entering this method without
                            // end.
                            if (ufbApp != null &&
                                !listUsedUserFbs.Any(i => i.Value.Any(j => j.SchematicGuid == ufbApp.UserFbId)) &&
                                group.Key.ID != sfn.ID)
                            {
                                OnUserFbHandlerChanged(UserFbChangedType.UserFbChanged, group.Key.Url);
                            }
                            else
                            {
                                // Replaces the hardware id in the process data for a changed user fb.
                                var pslab = (SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
                                var dictModelsAndNodes = pslab.GetFreshestModelsDictionary();
                                foreach (var item in dictModelsAndNodes)
                                {
                                    if (!listFreshGroupModels.Any(i => i.Key.ID == item.Key.ID && i.Key.Type == SafetyFileType.ApplicationLanguage))
                                    {
                                        mSafetyProjectNode.ApplicationLanguageHandler.OnApplicationLanguageHandlerChanged(
                                            ApplicationLanguageChangedType.AppLangChanged, item.Key.Url);
                                    }
                                }

                                // Counts every group of this call as processed, including the
                                // skipped ones, so the counters can still meet. Example: entry
                                // count 2 with 4 groups gives 6.
                                mCounterDynUpdateProcess = counterTmpCounter + listFreshGroupModels.Count;
                                return;
                            }
                        }
                    }
                    return;
                }
                finally
                {
                    if (mCounterDynUpdateProcess == mCounterFixUpdateProcess)
                    {
                        mCounterFixUpdateProcess = 0;
                        mCounterDynUpdateProcess = 0;

                        if (mSafetyProjectNode.TargetSystemHandler.ActivateUpdate == false)
                        {
                            mSafetyProjectNode.TargetSystemHandler.Update();
                        }
                    }
                    else
                    {
                        mSafetyProjectNode.TargetSystemHandler.ActivateUpdate = true;
                    }
                }
            }

            // Reached only when listFreshGroupModels is null or empty, because both paths inside
            // the block above return.
            mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage.UpdateProcessImage(e);

            // Update offline CRC, if any of the used user fb files or application fails decompiles.
            // If for example a user fb gets an compiler error, the TE6000 does not refresh the used user fb in the app
            // with the latest header CRC.
            mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();
        }

        /// <summary>
        /// Loads the model only. Unlike the event path, no toolbox item is added.
        /// </summary>
        public void Add(string filePath)
        {
            AddModel(filePath);
        }

        /// <summary>
        /// Add a user function block instance to the stored and cached dictionary.
        /// </summary>
        /// <param name="e"></param>
        private void Add(UserFbChangedEventArgs e)
        {
            AddModel(e);
        }

        /// <summary>
        /// Removes the toolbox item, drops the entry and disposes its Store. An unknown path does
        /// nothing.
        /// </summary>
        public void Remove(string filePath)
        {
            KeyValuePair<SafetyFileNode, SafetyApplication> kvpSfnSA = mSafetyFileNode_Models.FirstOrDefault(
                p => p.Key.Url == filePath);

            // If the remove comes on the original filepath, the kvp lookup won't work as the entry uses the
            // aliased file path. Use id comparison then, if it can be found.
            if (kvpSfnSA.Key == null || kvpSfnSA.Value == null)
            { 
                SafetyFileNode node = GetSafetyFileNode(filePath);
                if (node != null)
                {
                    kvpSfnSA = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == node.ID);
                }
            }

            if (kvpSfnSA.Key != null && kvpSfnSA.Value != null)
            {
                CustomToolboxItemManager.RemoveCustomToolboxItem(mSafetyProjectNode, kvpSfnSA);
                mSafetyFileNode_Models.Remove(kvpSfnSA);

                // Guarded so a Store already disposed elsewhere is not disposed twice.
                if (!kvpSfnSA.Value.Store.Disposed)
                {
                    kvpSfnSA.Value.Store.Dispose();
                }
            }
        }

        /// <summary>
        /// Refuses removal of null or non-UserFB nodes. It also refuses when an application that
        /// uses the block in its saved model is dirty and its open version has a different instance
        /// count or no instance at all. The refusal lists those captions in a dialog.
        /// </summary>
        internal bool CanRemoveUserFb(SafetyFileNode sfn)
        {
            var ret = true;

            if (sfn == null)
                return false;

            if (sfn.Type != SafetyFileType.UserFB)
                return false;

            var listAllModels = GetFreshListOfGroupUserFbs(sfn);
            // Reads saved application models, while listAllModels reads the freshest ones. The
            // comparison relies on this difference.
            var listModelInstance = GetListOfUserFunctionBlocks(sfn);
            var openedCheckedoutNodes = new List<SafetyFileNode>();
            foreach (var instance in listModelInstance)
            {
                dynamic docMgr = instance.Key.GetDocumentManager();
                uint cookie;
                IVsPersistDocData ignored;
                bool inMemory;
                bool openedAlready;
                bool isDirty;
                docMgr.GetDocInfo(out openedAlready, out isDirty, out inMemory, out cookie, out ignored);

                if (isDirty)
                {
                    // Get the freshest group model
                    var freshestGroupModel = listAllModels.FirstOrDefault(i => i.Key.ID == instance.Key.ID);

                    // Check if amount of instances is equal
                    if (freshestGroupModel.Key != null && freshestGroupModel.Value != null)
                    {
                        if (freshestGroupModel.Value.Count != instance.Value.Count)
                        {
                            openedCheckedoutNodes.Add(instance.Key);
                        }
                    }
                    else
                    {
                        openedCheckedoutNodes.Add(instance.Key);
                    }
                }
            }

            if (openedCheckedoutNodes.Any())
            {
                var failureMessage = string.Format(Resources.UserFbHandler_CanRemoveUserFb_Title, 
                    Path.GetFileNameWithoutExtension(sfn.Caption));
                // No ok in title for messages without any timer.
                int displayTime = 1;
                List<string> titles = new List<string>();
                List<string> innerMessages = new List<string>();
                List<MessageBoxIcon> icons = new List<MessageBoxIcon>();
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBoxDefaultButton defaultButtonAction = MessageBoxDefaultButton.Button1;

                var filepaths = new StringBuilder();
                foreach (string filepath in openedCheckedoutNodes.Select(i => i.Caption))
                {
                    filepaths.AppendLine("- " + filepath);
                }

                titles.Add(string.Format(Resources.UserFbHandler_CanRemoveUserFb, 
                    Path.GetFileNameWithoutExtension(sfn.Caption)));
                innerMessages.Add(filepaths.ToString().TrimEnd());
                icons.Add(MessageBoxIcon.Information);

                MultiMessageDialog.ShowModal(mSafetyProjectNode.Site, failureMessage, displayTime, innerMessages.ToArray(),
                    titles.ToArray(), icons.ToArray(), buttons, defaultButtonAction);

                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Load models used when solution is loaded.
        /// </summary>
        private void LoadModels()
        {
            System.Collections.Generic.List<string> modelPaths = GetAllModelPaths();
            foreach (var modelPath in modelPaths)
            {
                // Create all models in store so referencing are okay
                // Add them as components, so they are emitted.
                AddModel(modelPath);
            }
        }

        /// <summary>
        /// Add specified model to cached stores and as component so it will be emitted.
        /// </summary>
        /// <param name="e"></param>
        private void AddModel(UserFbChangedEventArgs e)
        {
            AddModel(e.FilePath);

            var node = GetSafetyFileNode(e.FilePath);
            if (node == null)
                return;

            var model = GetModel(node.ID);
            if (model == null)
                return;

            string modelName = node.GetRelationalName();
            if (e.ChangedType == UserFbChangedType.UserFbRenamed)
            {
                // For a rename the toolbox entry uses the new name without extension, e.g.
                // "Motor.ufb" gives "Motor".
                modelName = Path.GetFileNameWithoutExtension(e.NewName);
            }

            CustomToolboxItemManager.AddCustomToolboxItem(mSafetyProjectNode,
                new KeyValuePair<SafetyFileNode, SafetyApplication>(node, model), modelName);
        }

        /// <summary>
        /// Paths not in the project are ignored. The model and "&lt;path&gt;.diagram" are loaded
        /// into a new Store. A CRC mismatch shows a modal error box before the model is added.
        /// </summary>
        private void AddModel(string modelPath)
        {
            SafetyFileNode node = GetSafetyFileNode(modelPath);
            if (node != null)
            {
                Store store = new Store();
                // Note! If we're editing anything before reloading the 
                // document that would fire off an event with regards to 
                // "fix all duplicate ID's", we *will* be in trouble: Potentially
                // plagiarizing the guids of the original doc data!
                // Store domain models!
                store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel),
                    typeof(SafetyApplicationLanguageDomainModel));

                SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
                using (Transaction t = store.TransactionManager.BeginTransaction("Load Models", true))
                {
                    bool filecrcMatches = false;
                    uint fileCrc = 0;
                    var partition = new Partition(store);
                    SafetyApplication model = SafetyApplicationLanguageSerializationHelper.Instance.
                        LoadModelAndDiagram(new SerializationResult(), store.DefaultPartition, 
                        modelPath, partition, modelPath + ".diagram", null, null, null, 
                        out filecrcMatches, out fileCrc);
                    model.FilesCrcsMismatch = !filecrcMatches;
                    model.SetCrcValue(fileCrc);

                    dynamic docMgr = node.GetDocumentManager();
                    uint cookie;
                    IVsPersistDocData ignored;
                    bool inMemory;
                    bool openedAlready;
                    bool readOnly;
                    docMgr.GetDocInfo(out openedAlready, out readOnly, out inMemory, out cookie, out ignored);

                    if (openedAlready)
                    {
                        var dd = ignored as SafetyApplicationLanguageDocData;
                        if (dd != null)
                        {
                            // Recalculate files crc match for open documents
                            if (dd.RootElement is SafetyApplication)
                            {
                                (dd.RootElement as SafetyApplication).SetCrcValue(fileCrc);
                            }
                        }
                    }

                    // Show crc design error
                    if (filecrcMatches == false)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            string.Format(ErrorLists.UserFbHandler_CalculateCRCDoNotMatchSaveCRC, node.FileName, node.FileName),
                            "",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Error);
                    }

                    // Loaded user FB models all answer false here, as clones do.
                    model.IsFileExtensionSalCallback = () => { return false; };

                    // Ensure fresh id for model, if another model in project has same id.
                    if (mSafetyFileNode_Models.Any(i => i.Value.UserFbId == model.UserFbId) == true ||
                        model.UserFbId == Guid.Empty)
                    {
                        model.UserFbId = GenerateUniqueId(model.UserFbId);

                        // Make sure new id gets save in xml.
                        node.IgnoreItemFileChanges(true);
                        try
                        {
                            // When the file cannot be edited, the new id exists only in memory and
                            // is drawn again on the next load.
                            if (mSafetyProjectNode.CanEditFile(modelPath) == true)
                                SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(
                                    new SerializationResult(), model, modelPath);
                        }
                        finally
                        { node.IgnoreItemFileChanges(false); }
                    }

                    // The model is cached even when the id could not be written back.
                    mSafetyFileNode_Models.Add(new KeyValuePair<SafetyFileNode, SafetyApplication>(node, model));

                    t.Commit();
                }

                store.UndoManager.Flush();
                RedrawIcon(node);
            }
        }

        /// <summary>
        /// This is a dirty work around. The libs are not co working with the designer projects.
        /// Thus we have to save the prj file manually. Should be refactored.
        /// </summary>
        /// <param name="modelPath"></param>
        public SafetyApplication UpdateUserFbIdOfModel(string modelPath)
        {
            SafetyApplication model = null;
            // Bail if there's nothing to refer to
            if (string.IsNullOrEmpty(modelPath))
                return null;

            if (!File.Exists(modelPath))
                return null;

            Store store = new Store();
            // Note! If we're editing anything before reloading the 
            // document that would fire off an event with regards to 
            // "fix all duplicate ID's", we *will* be in trouble: Potentially
            // plagiarizing the guids of the original doc data!
            // Store domain models!
            store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel),
                typeof(SafetyApplicationLanguageDomainModel));

            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            using (Transaction t = store.TransactionManager.BeginTransaction("Load Models", true))
            {
                var fileCrcMatch = false;
                uint fileCrc = 0;
                var partition = new Partition(store);
                model = SafetyApplicationLanguageSerializationHelper.Instance.LoadModelAndDiagram(
                    new SerializationResult(), store.DefaultPartition, modelPath, partition, 
                    modelPath + ".diagram", null, null, null, out fileCrcMatch, out fileCrc);
                model.FilesCrcsMismatch = !fileCrcMatch;
                model.SetCrcValue(fileCrc);

                // Don't change the dslVersion anymore.
                model.IsFileExtensionSalCallback = () => { return false; };

                // set new unique id
                model.UserFbId = GenerateUniqueId(model.UserFbId);

                try
                {
                    // Ensure new id and also the safty crc gets written.
                    LinkedElementCollection<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(model);
                    SafetyApplicationLanguageDiagram saDiagram = null;
                    foreach (PresentationElement pe in presentations)
                    {
                        saDiagram = pe as SafetyApplicationLanguageDiagram;
                        if (saDiagram != null)
                        {
                            break;
                        }
                    }

                    // The model and diagram are written only when a diagram presentation exists.
                    // Save errors are swallowed.
                    if (saDiagram != null)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(
                            new SerializationResult(), model, modelPath, saDiagram, modelPath + ".diagram");
                    }
                }
                catch
                {           
                }

                t.Commit();
            }

            store.UndoManager.Flush();

            return model;
        }

        /// <summary>
        /// Determines whether the crc of the given user fb needs crc checks.
        /// </summary>
        /// <param name="fileName">the filename or physical path of the user fb</param>
        /// <param name="needsCrcProtectionCheck">out: "yes" if the *.ufb file's crc should be checked</param>
        /// <param name="crc">out: crc given by the file - valid if the "yes" flag above is set to yes.</param>
        /// <returns>true on a lucky find, false on powershell scripting errors such as renamed or opened file</returns>
        internal bool IsCrcCheckNeeded(string fileName, out bool needsCrcProtectionCheck, out uint crc)
        {
            bool retVal = false;
            needsCrcProtectionCheck = false;
            crc = 0;
            using (FileStream fs = File.OpenRead(fileName))
            {
                if (fs.Length > 5)
                {
                    try
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        using (XmlReader reader = XmlReader.Create(fs, settings))
                        {
                            reader.Read();
                            reader.MoveToContent();
                            var dslVersion = reader.GetAttribute("dslVersion");
                            var crcStr = reader.GetAttribute("Crc");
                            var loadedVersion = new Version(1, 0, 0, 0);
                            if (dslVersion != null)
                                loadedVersion = new Version(dslVersion);
                            // Dsl version bumps in TC3 are always:(new Version(1, 2, 0, 1))
                            if (loadedVersion > (new Version(1, 0, 0, 0)) || crcStr != null)
                                needsCrcProtectionCheck = crcStr.TryParseHexDecValue(out crc);
                            // True whenever the root element was read, whether or not a CRC was
                            // found.
                            retVal = true;
                        }
                    }
                    catch { /* swallow it*/ }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Parses the root Crc attribute as hex or decimal. Empty input, malformed XML or a parse
        /// failure gives false with crc 0.
        /// </summary>
        internal bool GetModelCrcFromXmlString(string model, out uint crc)
        {
            bool retVal = false;
            crc = 0;
            if (string.IsNullOrEmpty(model))
                return false;
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(model)))
                {
                    reader.Read();
                    reader.MoveToContent();
                    if (reader.GetAttribute("Crc").TryParseHexDecValue(out crc))
                        retVal = true;
                }
            }
            catch {  }
            return retVal;
        }

        /// <summary>
        /// Provides an instance with a truly unique id - or at least closest to that.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal Guid GenerateUniqueId(Guid id)
        {
            if (id == Guid.Empty)
                id = Guid.NewGuid();

            Guid returnValue = id;

            // If there isn't an existing application with same UserFbId, return id, else generate another id.
            while (GetAllModels().Any(i => i.UserFbId == returnValue))
            {
                returnValue = Guid.NewGuid();
            }

            return returnValue;
        }

        /// <summary>
        /// Generates a file name for the specified file path
        /// file name is numbered from 1-N in increasing order.
        /// </summary>
        /// <param name="filePath">The complete file name</param>
        /// <returns>File name that does not exist</returns>
        internal string GetUniqueFileName(string filePath, int count = 1)
        {
            string newModelPath = String.Format(@"{0}\{1}{2}{3}", Path.GetDirectoryName(filePath),
                     Path.GetFileNameWithoutExtension(filePath), count, Path.GetExtension(filePath));
            if (!File.Exists(newModelPath))
            {
                //files folder does not exist locally
                return newModelPath;
            }
            count++;
            // If file already exist, find another filename
            return GetUniqueFileName(filePath, count);
        }

        /// <summary>
        /// Create and empty dummy diagram.
        /// </summary>
        /// <param name="file">Diagram file path.</param>
        internal void CreateDiagramFile(string file)
        {
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Create))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(DiagramFileContent);
                    sw.Close();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error generating user fb diagram file" + ex.Message);
            }
        }

        /// <summary>
        /// Find a SafetyFileNode for a UserFB model
        /// </summary>
        /// <param name="modelPath">Path on disk for the model</param>
        /// <returns>A SafetyFileNode object if files are part of the project else null</returns>
        internal SafetyFileNode GetSafetyFileNode(string modelPath)
        {
            return mSafetyProjectNode.FindChild(modelPath) as SafetyFileNode;
        }

        /// <summary>
        /// Gets all "saved" paths in UserFBs folder, relative to the project folder.
        /// </summary>
        /// <returns>A list of paths</returns>
        public List<String> GetAllModelPaths()
        {
            List<String> filePaths = new List<String>();

            // Use the public view of the project to find all ufb models
            // Just don't walk down any other trees.
            for (var currentChild = mSafetyProjectNode.FirstVisibleChild; currentChild != null; currentChild = currentChild.NextVisibleSibling)
            {
                SafetyFolderNode folderNode = currentChild as SafetyFolderNode;
                if (folderNode != null && folderNode.Type == FolderType.UserFBs)
                {
                    for (var folderChild = folderNode.FirstVisibleChild; folderChild != null; folderChild = folderChild.NextVisibleSibling)
                    {
                        SafetyFileNode fileNode = folderChild as SafetyFileNode;
                        if (fileNode != null && fileNode.Type == SafetyFileType.UserFB)
                        {
                            filePaths.Add(fileNode.Url);
                        }
                    }
                }
            }

            return filePaths;
        }

        /// <summary>
        /// Gets all UserFuntionBlock names.
        /// </summary>
        /// <returns>A list of all UFBs with physical path, e.g. UserFB1.</returns>
        public List<String> GetAllApplicationNames()
        {
            List<String> namePaths = new List<String>();

            foreach (var keyValue in mSafetyFileNode_Models)
            {
                namePaths.Add(Path.GetFileNameWithoutExtension(keyValue.Key.Url));
            }

            namePaths.Sort();

            return namePaths;
        }

        /// <summary>
        /// Gets all model paths from extension, in all pages in the UserFBs folder, relative to the project folder.
        /// </summary>
        /// <returns></returns>
        public List<String> GetAllCalculatedModelPaths()
        {
            // Urls of loaded models, which can differ from GetAllModelPaths when a file failed to
            // load.
            return mSafetyFileNode_Models.Select(kvp => kvp.Key.Url).ToList();
        }

        public List<SafetyApplication> GetAllModels()
        {
            return mSafetyFileNode_Models.Select(kvp => kvp.Value).ToList();
        }

        /// <summary>
        /// Returns the live cache list, not a copy, so changes made by a caller change this
        /// handler.
        /// </summary>
        public List<KeyValuePair<SafetyFileNode, SafetyApplication>> GetAllSafetyFileNodesAndModels()
        {
            return mSafetyFileNode_Models;
        }

        /// <summary>
        /// Gets a list of all freshest SafetyApplications user function blocks.
        /// </summary>
        /// <returns>A SafetyDsl if crc changes that contains all models and it's paths.</returns>
        public List<SafetyApplication> GetFreshestModels()
        {
            IEnumerable<SafetyApplication> openedSaModels = GetAllOpenedModels().Values;
            List<SafetyApplication> all = GetAllModels();
            List<SafetyApplication> freshest = new List<SafetyApplication>();
            foreach (SafetyApplication savedSA in all)
            {
                // If a user fb model is open in memory, use it for evaluation -
                // it's most likely the model beeing edited (and possibly changed).
                if (openedSaModels.Count(sa => sa.Id == savedSA.Id) == 1)
                {
                    SafetyApplication openedSA = openedSaModels.First(sa => sa.Id == savedSA.Id);
                    freshest.Add(openedSA); // Add open user fb model
                }
                else
                {
                    freshest.Add(savedSA); // Add saved SafetyApplication model
                }
            }

            // Order ascending by group order id (fix for only allowing top user fb's to rename if children are open.
            freshest = freshest.OrderBy(sa => sa.GroupOrderId).ToList();

            return freshest;
        }

        /// <summary>
        /// Maps each loaded node to its open model if one exists, else to its saved model. Inside a
        /// batch query context, the first result is cached and returned until the last context
        /// ends. It then keeps the open and dirty state from that first call.
        /// </summary>
        internal IDictionary<SafetyFileNode, SafetyApplication> GetFreshestModelsDictionary()
        {
            lock (mLock)
            {
                IDictionary<SafetyFileNode, SafetyApplication> ret = null;
                if (!InBatchQueryContext || mCacheFreshestModels == null)
                {
                    var freshestSA = new Dictionary<SafetyFileNode, SafetyApplication>();
                    Dictionary<SafetyFileNode, SafetyApplication> openedModels = GetAllOpenedModels();
                    foreach (var sfn_sa in mSafetyFileNode_Models)
                    {
                        SafetyApplication sa = null;
                        // Nodes with no open diagram fall back to the model loaded from disk.
                        if (!openedModels.TryGetValue(sfn_sa.Key, out sa))
                        {
                            // If a user fb model is open in memory, use it for evaluation
                            // - it's most likely the model beeing edited (and possibly changed).
                            sa = sfn_sa.Value;
                        }

                        freshestSA.Add(sfn_sa.Key, sa);
                    }
                    ret = freshestSA;
                }
                else ret = mCacheFreshestModels;

                // Set up cache if none present
                if (InBatchQueryContext && null == mCacheFreshestModels)
                    mCacheFreshestModels = ret;

                return ret;
            }
        }

        /// <summary>
        /// Get all the opened model instances.
        /// </summary>
        public Dictionary<SafetyFileNode, SafetyApplication> GetAllOpenedModels()
        {
            var openedModelInstances = new Dictionary<SafetyFileNode, SafetyApplication>();
            var diagramDict = GetAllOpenedDiagrams();
            foreach (KeyValuePair<SafetyFileNode, SafetyApplicationLanguageDiagram> diagram in diagramDict)
            {
                var sa = diagram.Value.ModelElement as SafetyApplication;
                if (sa != null)
                {
                    openedModelInstances.Add(diagram.Key, sa);
                }
            }

            return openedModelInstances;
        }

        /// <summary>
        /// Keeps only ".ufb" documents whose path is among the loaded models and whose window
        /// belongs to this project through a connected adapter. At most one diagram window per
        /// document is taken.
        /// </summary>
        private Dictionary<SafetyFileNode, SafetyApplicationLanguageDiagram> GetAllOpenedDiagrams()
        {
            var openedSafetyFileNodeDiagrams = new Dictionary<SafetyFileNode, SafetyApplicationLanguageDiagram>();
            // Fetch the available urls - only store ufb models of interest
            HashSet<string> modelPaths = new HashSet<string>(GetAllCalculatedModelPaths(), new PathEqualityComparer());

            DTE dte = (DTE)mSafetyProjectNode.GetService(typeof(SDTE));
            if (dte != null)
            {
                foreach (EnvDTE.Document document in dte.Documents)
                {
                    EnvDTE.Windows windows = document.Windows;
                    string ext = Path.GetExtension(document.FullName);
                    // The length test is a cheap filter before the lowercase comparison.
                    if (ext != null && ext.Length == USERFB_FILE_EXTENSION.Length && ext.ToLower() == USERFB_FILE_EXTENSION && 
                        modelPaths.Contains(document.FullName))
                    {
                        foreach (EnvDTE.Window w in windows)
                        {
                            OAProject oaProject = w.Project as OAProject;
                            if (oaProject != null && oaProject.Project != null && oaProject.Project == mSafetyProjectNode)
                            {
                                OAFileItem oaFileItem = w.ProjectItem as OAFileItem;
                                if (oaFileItem != null && oaFileItem.Object != null)
                                {
                                    var eap = oaFileItem.Object as TcSafTreeItemAdapter;
                                    if (eap != null && eap.Project != null)
                                    {
                                        if (eap.IsConnected)
                                        {
                                            SafetyFileNode sfn = eap.Project.NodeFromItemId(eap.TreeItemId) as SafetyFileNode;
                                            if (sfn != null)
                                            {
                                                SafetyApplicationLanguageDiagram diagram = 
                                                    w.Object as SafetyApplicationLanguageDiagram;
                                                if (diagram != null)
                                                {
                                                    openedSafetyFileNodeDiagrams.Add(sfn, diagram);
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

            return openedSafetyFileNodeDiagrams;
        }

        /// <summary>
        /// The DocData is reached through the parent view of the diagram's client views. When there
        /// are several, the last parent found wins.
        /// </summary>
        private List<SafetyApplicationLanguageDocData> GetAllOpenedDocDatas()
        {
            var ret = new List<SafetyApplicationLanguageDocData>();
            foreach(SafetyApplicationLanguageDiagram diag in GetAllOpenedDiagrams().Values)
            {
                Microsoft.VisualStudio.Modeling.Shell.VSDiagramView diagramView = null;
                foreach (DiagramClientView clientView in diag.ClientViews.OfType<DiagramClientView>())
                {
                    var parentView = clientView.Parent as DiagramView;
                    if (parentView != null)
                        diagramView = (Microsoft.VisualStudio.Modeling.Shell.VSDiagramView)parentView;
                }

                Microsoft.VisualStudio.Modeling.Shell.DocData docData =null; 
                if (diagramView != null)
                    docData = diagramView.DocData;
                SafetyApplicationLanguageDocData dd = null;
                if(docData != null)
                    dd = docData as SafetyApplicationLanguageDocData;
                if(dd != null)
                    ret.Add(dd);
            }

            return ret;
        }

        /// <summary>
        /// Find a SafetyApplication model given a guid found in the UserFbID attribute inside
        /// the user defined fb model.
        /// </summary>
        /// <param name="guid">The guid to use in the comparison.</param>
        /// <returns>A SafetyApplication object if a user defined fb is found that has the same value as 
        /// the guid, else null.</returns>
        public SafetyApplication GetModel(Guid guid)
        {
            return mSafetyFileNode_Models.FirstOrDefault(i => i.Value.UserFbId == guid).Value;
        }

        /// <summary>
        /// Get a SafetyApplication model.
        /// </summary>
        /// <param name="ufb">The user function block instance.</param>
        /// <returns>A model found or null if none found.</returns>
        public SafetyApplication GetModel(UserFunctionBlock ufb)
        {
            SafetyApplication ret = null;
            if (ufb.IsLibraryGuidEmpty)
            {
                ret = mSafetyFileNode_Models.FirstOrDefault(i => i.Value.UserFbId == ufb.SchematicGuid).Value;
            }
            else
            {
                ret = mSafetyProjectNode.UserFbLibraryHandler.GetModel(ufb.LibraryGuid, ufb.SchematicGuid);
            }

            return ret;
        }

        /// <summary>
        /// Get a SafetyApplication model.
        /// This method should be improved for performance, since this method will be called quite frequently.
        /// </summary>
        /// <param name="ufb">The user function block instance.</param>
        /// <param name="libGuid">The library guid to search for. Overrides the user function blocks library guid.</param>
        /// <returns>A model found or null if none found.</returns>
        public SafetyApplication GetModel(UserFunctionBlock ufb, Guid libGuid)
        {
            SafetyApplication ret = null;
            if (ufb.IsLibraryGuidEmpty && libGuid == Guid.Empty)
            {
                ret = mSafetyFileNode_Models.FirstOrDefault(i => i.Value.UserFbId == ufb.SchematicGuid).Value;
            }
            else
            {
                ret = mSafetyProjectNode.UserFbLibraryHandler.GetModel(libGuid, ufb.SchematicGuid);
            }

            return ret;
        }

        /// <summary>
        /// Get a SafetyApplication model.
        /// This method should be improved for performance, since this method will be called quite frequently.
        /// </summary>
        /// <param name="libGuid">The library guid to search for. Overrides the user function blocks library guid.</param>
        /// <returns>A model found or null if none found.</returns>
        public SafetyApplication GetModel(Guid libGuid, Guid ufbId)
        {
            SafetyApplication ret = null;
            if (libGuid == Guid.Empty)
            {
                ret = mSafetyFileNode_Models.FirstOrDefault(i => i.Value.UserFbId == ufbId).Value;
            }
            else
            {
                ret = mSafetyProjectNode.UserFbLibraryHandler.GetModel(libGuid, ufbId);
            }

            return ret;
        }

        /// <summary>
        /// Find a SafetyApplication model given the path of the file using the service provider
        /// </summary>
        /// <param name="modelPath">Path on disk for the model</param>
        /// <returns>A SafetyApplication object if files are part of the project else null</returns>
        public SafetyApplication GetModel(string modelPath)
        {
            return mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == modelPath).Value;
        }

        /// <summary>
        /// Find a SafetyApplication model given the name of the parent group.
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns>A SafatyApplication object if files are part of the project, else null.</returns>
        public SafetyApplication GetModelByName(string modelName)
        {
            SafetyFileNode sfn = GetSafetyFileNodeByModelName(modelName);
            if (sfn != null)
            {
                return GetModel(sfn.Url);
            }

            return null;
        }

        /// <summary>
        /// Find the name of the parent (user fb) group.
        /// </summary>
        /// <param name="sa"></param>
        /// <returns>The parent group node name of the user defined fun block.</returns>
        public string GetModelName(SafetyApplication sa)
        {
            string returnValue = null;

            SafetyFileNode sfn = GetSafetyFileNodeByModel(sa);
            if (sfn != null)
            {
                returnValue = sfn.GetRelationalName();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the model given the hierarchy node Id
        /// </summary>
        /// <param name="hierarchyNodeId">HierarchyNode id</param>
        /// <returns>SafetyApplication object, or null if not found</returns>
        public SafetyApplication GetModel(uint hierarchyNodeId)
        {
            return mSafetyFileNode_Models.FirstOrDefault(p => p.Key.ID == hierarchyNodeId).Value;
        }

        /// <summary>
        /// Returns the root of an open document only. When the file is not open the result is null,
        /// not the saved model.
        /// </summary>
        public SafetyApplication GetFreshestModel(SafetyFileNode sfn)
        {
            SafetyApplication ret = null;
            SafetyApplicationLanguageDocData dd = null;
            dynamic docMgr = sfn.GetDocumentManager();
            uint cookie;
            IVsPersistDocData ignored;
            bool inMemory;
            bool openedAlready;
            bool readOnly;
            docMgr.GetDocInfo(out openedAlready, out readOnly, out inMemory, out cookie, out ignored);

            if (openedAlready)
            {
                dd = ignored as SafetyApplicationLanguageDocData;
                if (dd != null)
                {
                    if (dd.RootElement is SafetyApplication)
                    {
                        ret = dd.RootElement as SafetyApplication;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Compares by reference, first against saved models and then against the freshest ones.
        /// </summary>
        public SafetyFileNode GetSafetyFileNodeByModel(SafetyApplication app)
        {
            SafetyFileNode ret = null;
            if (app == null)
                return ret;
            
            ret = mSafetyFileNode_Models.Where(x => (object)x.Value == (object)app).Select(x => x.Key).FirstOrDefault();
            if (ret == null)
            {
                ret = GetFreshestModelsDictionary().Where(x => (object)x.Value == (object)app).Select(x => x.Key).FirstOrDefault();
            }
            return ret;
        }

        /// <summary>
        /// The name is compared case-sensitively with the caption without extension. Any exception
        /// gives null.
        /// </summary>
        public SafetyFileNode GetSafetyFileNodeByModelName(string modelName)
        {             
            try
            {
                KeyValuePair<SafetyFileNode, SafetyApplication> ret = mSafetyFileNode_Models.FirstOrDefault(p => p.Key != null && Path.GetFileNameWithoutExtension(p.Key.Caption) == modelName);
                return ret.Key;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Returns the default pair (null, null) when no model has the id.
        /// </summary>
        public KeyValuePair<SafetyFileNode, SafetyApplication> GetSafetyFileNodeAndModelByUserFbId(Guid ufbId)
        {
            var ret = mSafetyFileNode_Models.FirstOrDefault(p => p.Value.UserFbId == ufbId);
            return ret;
        }

        public SafetyFileNode GetSafetyFileNodeByGuid(Guid guid)
        {
            return mSafetyFileNode_Models.FirstOrDefault(p => p.Value.UserFbId == guid).Key;
        }

        #region Fresh lists of user functions blocks
        private List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> GetFreshListOfGroupUserFunctionBlocks(
            Guid id)
        {
            return GetFreshListOfGroupUserFunctionBlocks(id, Guid.Empty);
        }

        /// <summary>
        /// Gets a list of all freshest SafetyFileNodes and their UserFunctionBlock.
        /// </summary>
        /// <param name="userFbId">Id of the user fb.</param>
        /// <param name="libId">Id of the user fb library.</param>
        /// <returns>Returns a list including the SafetyFileNode with its containing instances of a user fb.</returns>
        private List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> GetFreshListOfGroupUserFunctionBlocks(
            Guid userFbId, Guid libId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.SchematicGuid == userFbId &&
                            ufb.LibraryGuid == libId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a list of all freshest SafetyFileNodes and their UserFunctionBlocks their are dependent on the library.
        /// </summary>
        /// <param name="libId">Id of the user fb library</param>
        /// <returns>Returns a list including the SafetyFileNode with its containing instances of a user fb.</returns>
        private List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfGroupUfbsByLibId(Guid libId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.LibraryGuid == libId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a list of all SafetyFileNodes and their UserFunctionBlock in FunctionBlockBase list. 
        /// </summary>
        /// <param name="id">Id of the user fb.</param>
        /// <returns>Returns a list including the SafetyFileNode with its containing instances of a user fb.</returns>
        private List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetListOfUserFunctionBlocks(Guid id)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetAllSafetyFileNodesAndModels())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.SchematicGuid == id && ufb.IsLibraryGuidEmpty)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }

        private List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetListOfUserFunctionBlocks(Guid libId, Guid userFbId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.LibraryGuid == libId && ufb.SchematicGuid == userFbId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }

        /// <summary>
        /// A node without a loaded model falls back to Guid.Empty, which matches only instances
        /// whose SchematicGuid is empty.
        /// </summary>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfGroupUserFbs(SafetyFileNode sfn)
        {
            var id = Guid.Empty;
            if (sfn != null)
            {
                var kvPair = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == sfn.Url);
                if (kvPair.Value != null)
                {
                    id = kvPair.Value.UserFbId;
                }
            }

            return GetFreshListOfGroupUserFunctionBlocks(id);
        }

        /// <summary>
        /// Get all occurances of the user fb given the file path of the user fb.
        /// </summary>
        /// <param name="sfn">The user fb file path.</param>
        /// <returns>A empty list if the user fb isnt used anywhere else, or a list with list of entries.</returns>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> GetFreshListOfUserFbs(SafetyFileNode sfn)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            var id = Guid.Empty;
            if (sfn != null)
            {
                KeyValuePair<SafetyFileNode, SafetyApplication> key = 
                    mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == sfn.Url);
                if (key.Value != null)
                {
                    id = key.Value.UserFbId;
                }
            }

            // Get all user fbs of application group.
            result.AddRange(GetFreshListOfGroupUserFunctionBlocks(id));

            // Get all used user fbs in user fbs.
            result.AddRange(GetFreshListOfUserFbsUsedByUserFb(id) as 
                List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>);

            return result;
        }

        /// <summary>
        /// Gets all occurances of a user fb group of instances of a user specific user fb.
        /// </summary>
        /// <param name="userFbId"></param>
        /// <returns></returns>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> GetFreshListOfUserFbs(Guid userFbId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all user fbs of application group.
            result.AddRange(GetFreshListOfGroupUserFunctionBlocks(userFbId));

            // Get all used user fbs in user fbs.
            result.AddRange(GetFreshListOfUserFbsUsedByUserFb(userFbId) as
                List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>);

            return result;
        }

        /// <summary>
        /// Gets all occurances of a user fb group of instances of a user specific user fb.
        /// </summary>
        /// <param name="userFbId"></param>
        /// <returns></returns>
        internal List<KeyValuePair<object, List<UserFunctionBlock>>> GetFreshListOfUserFbs(Guid userFbId, Guid libId)
        {
            var result = new List<KeyValuePair<object, List<UserFunctionBlock>>>();

            // Get all user fbs of application group.
            foreach(KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in GetFreshListOfGroupUserFunctionBlocks(userFbId, libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            // Get all used user fbs in user fbs.
            foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in 
                GetFreshListOfUserFbsUsedByUserFb(userFbId, libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            if (mSafetyProjectNode.UserFbLibraryHandler != null)
            {
                foreach (KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> libKvp in 
                    mSafetyProjectNode.UserFbLibraryHandler.GetFreshestModelsDictionary())
                {
                    var usedInThisLib = new List<UserFunctionBlock>();
                    foreach (var fb in libKvp.Value.Item2.Functionblocks)
                    {
                        if (fb is UserFunctionBlock)
                        {
                            UserFunctionBlock ufb = fb as UserFunctionBlock;
                            if (ufb.SchematicGuid == userFbId)
                            {
                                // A library model counts if it belongs to libId itself or its
                                // instance refers to libId.
                                if (libKvp.Value.Item1.Id == libId || ufb.LibraryGuid == libId)
                                {
                                    usedInThisLib.Add(ufb);
                                }
                            }
                        }
                    }

                    // Are any instances in the app, that uses the given user fb?
                    if (usedInThisLib.Any())
                    {
                        // we need a file path here.
                        var phyPath = Tuple.Create(libKvp.Key, libKvp.Value.Item1);
                        result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(phyPath, usedInThisLib));
                    }
                }
                
            }

            return result;
        }

        /// <summary>
        /// Gets all user fb instances without information of the library id
        /// </summary>
        /// <param name="userFbId"></param>
        /// <param name="libId"></param>
        /// <returns></returns>
        internal List<KeyValuePair<object, List<UserFunctionBlock>>> 
            GetFreshListOfUserFbsWithoutLib(Guid userFbId, Guid libId)
        {
            var result = new List<KeyValuePair<object, List<UserFunctionBlock>>>();

            // Get all user fbs of application group.
            foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in 
                GetFreshListOfGroupUserFunctionBlocks(userFbId, libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            // Get all used user fbs in user fbs.
            foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in 
                GetFreshListOfUserFbsUsedByUserFb(userFbId, libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            if (mSafetyProjectNode.UserFbLibraryHandler != null)
            {
                foreach (KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> libKvp in
                    mSafetyProjectNode.UserFbLibraryHandler.GetFreshestModelsDictionary())
                {
                    if (libKvp.Value == null || libKvp.Value.Item1 == null || libKvp.Value.Item1.Id != libId)
                    {
                        var usedInThisLib = new List<UserFunctionBlock>();
                        foreach (var fb in libKvp.Value.Item2.Functionblocks)
                        {
                            if (fb is UserFunctionBlock)
                            {
                                UserFunctionBlock ufb = fb as UserFunctionBlock;
                                if (ufb.SchematicGuid == userFbId &&
                                    libKvp.Value.Item1.Id == libId)
                                {
                                    usedInThisLib.Add(ufb);
                                }
                            }
                        }

                        // Are any instances in the app, that uses the given user fb?
                        if (usedInThisLib.Any())
                        {
                            object phyPath = (object)libKvp.Key;
                            result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(phyPath, usedInThisLib));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Library entries are keyed by path string. Every user FB instance of a library model
        /// whose own library id equals libId is taken.
        /// </summary>
        internal List<KeyValuePair<object, List<UserFunctionBlock>>> GetFreshListOfUserFbsByLibId(Guid libId)
        {
            var result = new List<KeyValuePair<object, List<UserFunctionBlock>>>();

            // Get all user fbs of application group.
            foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in GetFreshListOfGroupUfbsByLibId(libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            // Get all used user fbs in user fbs.
            foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> kvp in GetFreshListOfUserFbsUsedByUserFbLib(libId))
            {
                result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(kvp.Key, kvp.Value));
            }

            if (mSafetyProjectNode.UserFbLibraryHandler != null)
            {
                foreach (KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> libKvp in
                    mSafetyProjectNode.UserFbLibraryHandler.GetFreshestModelsDictionary())
                {
                    var usedInThisLib = new List<UserFunctionBlock>();
                    foreach (var fb in libKvp.Value.Item2.Functionblocks)
                    {
                        if (fb is UserFunctionBlock)
                        {
                            UserFunctionBlock ufb = fb as UserFunctionBlock;
                            if (libKvp.Value.Item1.Id == libId)
                            {
                                usedInThisLib.Add(ufb);
                            }
                        }
                    }

                    // Are any instances in the app, that uses the given user fb?
                    if (usedInThisLib.Any())
                    {
                        // we need a file path here.
                        object phyPath = (object)libKvp.Key;
                        result.Add(new KeyValuePair<object, List<UserFunctionBlock>>(phyPath, usedInThisLib));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets user fb instances of the specified user fb if no user fb library is used.
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> GetListOfUserFunctionBlocks(
            SafetyFileNode sfn)
        {
            var id = Guid.Empty;
            if (sfn != null)
            {
                var kvPair = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == sfn.Url);
                if (kvPair.Value != null)
                {
                    id = kvPair.Value.UserFbId;
                }
            }

            return GetListOfUserFunctionBlocks(id);
        }

        internal bool IsUserFunctionBlockUsedInAnyApplication(SafetyFileNode sfn)
        {
            return GetUserFbUsedInAnyApp(sfn).Any();
        }

        internal bool IsUserFunctionBlockUsedInAnyApplication(Guid libId, Guid ufbId)
        {
            return GetUserFbUsedInAnyApp(libId, ufbId).Any();
        }

        /// <summary>
        /// Pairs each application with user FB entries. ufbListFreshest is shared across all
        /// applications and never reset, so every application is paired with all entries collected
        /// so far. The final filter keeps only entries that hold a direct project-local instance of
        /// sfn's block.
        /// </summary>
        internal List<Tuple<KeyValuePair<SafetyFileNode, SafetyApplication>, 
            KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>> GetUserFbUsedInAnyApp(SafetyFileNode sfn)
        {
            var freshUserFbId = Guid.Empty;
            if (sfn != null)
            {
                KeyValuePair<SafetyFileNode, SafetyApplication> key
                    = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == sfn.Url);
                if (key.Value != null)
                {
                    freshUserFbId = key.Value.UserFbId;
                }
            }

            var returnResult = new List<Tuple<KeyValuePair<SafetyFileNode, SafetyApplication>, 
                KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>>();

            var ufbListFreshest = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                var tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach(FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        // Nested usage is collected for every instance before the match test, so
                        // transitive entries land in the shared list too.
                        GetUsedUserFbsInUserFbs(ref ufbListFreshest, ufb);
                        if (ufb.SchematicGuid == freshUserFbId && ufb.IsLibraryGuidEmpty)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    ufbListFreshest.Add(
                        new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }

                foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> node in ufbListFreshest)
                {
                    returnResult.Add(Tuple.Create(keyPair, node));
                }
            }

            // Filter out user fbs that that aren't the freshest with the specified user fb id.
            returnResult = returnResult.Where(i =>
                i.Item2.Value.Any(j => j.SchematicGuid == freshUserFbId && j.IsLibraryGuidEmpty)
                ).ToList();

            return returnResult;
        }

        internal List<Tuple<KeyValuePair<SafetyFileNode, SafetyApplication>, KeyValuePair<SafetyFileNode, 
            List<UserFunctionBlock>>>> GetUserFbUsedInAnyApp(Guid libId, Guid ufbId)
        {
            var returnResult = new List<Tuple<KeyValuePair<SafetyFileNode, SafetyApplication>, 
                KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>>();

            var ufbListFreshest = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all PO models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        GetUsedUserFbsInUserFbs(ref ufbListFreshest, ufb);
                        if (ufb.SchematicGuid == ufbId && ufb.LibraryGuid == libId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    ufbListFreshest.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, 
                        tmpUsedModels));
                }

                foreach (KeyValuePair<SafetyFileNode, List<UserFunctionBlock>> node in ufbListFreshest)
                {
                    returnResult.Add(Tuple.Create(keyPair, node));
                }
            }

            // Filter out user fbs that that aren't the freshest with the specified user fb id.
            returnResult = returnResult.Where(i => 
            i.Item2.Value.Any(j => j.SchematicGuid == ufbId && j.LibraryGuid == libId)).ToList();

            return returnResult;
        }

        /// <summary>
        /// One root per user FB instance in each application, with children expanded recursively
        /// from the block's model.
        /// </summary>
        internal List<UserFbHierarchy> GetUserFbHierarchy()
        {
            var ufbHierarchy = new List<UserFbHierarchy>();

            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in 
                ((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary())
            {
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks.Where(i => i is UserFunctionBlock))
                {
                    UserFunctionBlock ufb = fb as UserFunctionBlock;
                    UserFbHierarchy childNode = new UserFbHierarchy(mSafetyProjectNode, ufb, keyPair.Value, keyPair.Key);

                    // Recursive search for user fbs used in user fb
                    GetUsedUserFbsInUserFbs(ref childNode, ufb);

                    ufbHierarchy.Add(childNode);
                }
            }

            return ufbHierarchy;
        }

        /// <summary>
        /// Recursively look for instances in user defined function blocks.
        /// The user fb information (ufbHierarchy) contains the user fb instances in itself.
        /// </summary>
        /// <param name="ufbHierarchy">The user fb hierarchical list.</param>
        /// <param name="ufb">One user fb instance.</param>
        internal void GetUsedUserFbsInUserFbs(ref UserFbHierarchy ufbHierarchy, UserFunctionBlock ufb)
        {
            SafetyApplication sa = GetModel(ufb);

            SafetyFileNode sfn = GetSafetyFileNodeByGuid(ufb.SchematicGuid);
            // A project-local block with no node in this project is not expanded. Library
            // instances are expanded when their model is found.
            if (sa == null || (sfn == null && ufb.IsLibraryGuidEmpty))
                return;

            foreach (var fb in sa.Functionblocks.Where(i => i is UserFunctionBlock))
            {
                UserFunctionBlock ufbChild = fb as UserFunctionBlock;
                UserFbHierarchy childNode = new UserFbHierarchy(mSafetyProjectNode, ufbChild, ufbHierarchy);
                ufbHierarchy.Children.Add(childNode);
                GetUsedUserFbsInUserFbs(ref childNode, ufbChild);
            }
        }

        /// <summary>
        /// Recursively gets all user fb instances used by a selected user fb.
        /// </summary>
        /// <param name="l">A list of user FB instances.</param>
        /// <param name="ufb">The user fb used to get instance in.</param>
        internal void GetUsedUserFbsInUserFbs(ref List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> l,
            UserFunctionBlock ufb)
        {
            // Uses the freshest models, or the cached ones inside a batch query context.
            IDictionary<SafetyFileNode, SafetyApplication> freshModelsAndNodes = GetFreshestModelsDictionary();

            SafetyFileNode sfn = GetSafetyFileNodeByGuid(ufb.SchematicGuid);
            GetUsedUserFbsInUserFbs(ref l, sfn, freshModelsAndNodes);
        }

        /// <summary>
        /// Recursively gets all user fb instances used by a selected user fb.
        /// </summary>
        /// <param name="l">A list of user FB instances.</param>
        /// <param name="ufb">The user fb used to get instance in.</param>
        /// <param name="freshModelsAndNodes">List of applications</param>
        internal void GetUsedUserFbsInUserFbs(
            ref List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> l,
            UserFunctionBlock ufb,
            IDictionary<SafetyFileNode, SafetyApplication> freshModelsAndNodes)
        {
            SafetyFileNode sfn = GetSafetyFileNodeByGuid(ufb.SchematicGuid);
            GetUsedUserFbsInUserFbs(ref l, sfn, freshModelsAndNodes);
        }

        /// <summary>
        /// True when a user FB reaches itself through nested instances and is also used in an
        /// application. The walk goes through mSafetyProjectNode.UserFbHandler, which need not be
        /// this instance.
        /// </summary>
        internal bool IsCreatedUserFbLoop()
        {
            bool ret = false;

            IDictionary<SafetyFileNode, SafetyApplication> freshestModels = GetFreshestModelsDictionary();

            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> model in freshestModels)
            {
                var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();
                mSafetyProjectNode.UserFbHandler.GetUsedUserFbsInUserFbs(ref result, model.Key, freshestModels);

                if (result.Any(i => i.Value.Any(j => j.SchematicGuid == model.Value.UserFbId)) &&
                    IsUserFunctionBlockUsedInAnyApplication(model.Key))
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Only project-local self-instances count here, and library instances are ignored.
        /// </summary>
        internal bool IsCreatedUserFbLoop(SafetyFileNode sfn, SafetyApplication sapp)
        {
            bool ret = false;

            IDictionary<SafetyFileNode, SafetyApplication> freshestModels = GetFreshestModelsDictionary();

            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();
            mSafetyProjectNode.UserFbHandler.GetUsedUserFbsInUserFbs(ref result, sfn, freshestModels);

            if (result.Any(i => i.Value.Any(j => j.SchematicGuid == sapp.UserFbId && j.IsLibraryGuidEmpty)))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Gets the list of instances of a selected user fb.
        /// </summary>
        /// <param name="l">A list of user fb instances.</param>
        /// <param name="ufbNode">The user fb node.</param>
        internal void GetUsedUserFbsInUserFbs(ref List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> l,
            SafetyFileNode ufbNode, IDictionary<SafetyFileNode, SafetyApplication> freshModelsAndNodes)
        {
            if (ufbNode == null)
                return;

            var sa = freshModelsAndNodes[ufbNode];
            if (sa == null)
                return;

            foreach (FunctionBlockBase fb in sa.Functionblocks)
            {
                if (fb is UserFunctionBlock)
                {
                    UserFunctionBlock ufb = fb as UserFunctionBlock;
                    var keyPair = l.FirstOrDefault(i => i.Key == ufbNode);
                    if (keyPair.Key == null)
                    {
                        var tmpList = new List<UserFunctionBlock>();
                        tmpList.Add(ufb);

                        // add as new entry
                        keyPair = new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(ufbNode, tmpList);
                        l.Add(keyPair);
                    }
                    else
                    {
                        // Each instance is descended into only once. This is what ends the
                        // recursion when user FBs contain each other.
                        if (keyPair.Value.Contains(ufb))
                        {
                            continue;
                        }
                        else
                        {
                            keyPair.Value.Add(ufb);
                        }
                    }

                    GetUsedUserFbsInUserFbs(ref l, ufb, freshModelsAndNodes);
                }
            }
        }

        /// <summary>
        /// Gets all occurances of the user fb in UserFunctionBlock instance not in PO applications.
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfUserFbsUsedByUserFb(SafetyFileNode sfn)
        {
            var id = Guid.Empty;
            if (sfn != null)
            {
                KeyValuePair<SafetyFileNode, SafetyApplication> kvPair
                    = mSafetyFileNode_Models.FirstOrDefault(p => p.Key.Url == sfn.Url);
                if (kvPair.Value != null)
                {
                    id = kvPair.Value.UserFbId;
                }
            }

            return GetFreshListOfUserFbsUsedByUserFb(id);
        }

        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfUserFbsUsedByUserFb(Guid id)
        {
            return GetFreshListOfUserFbsUsedByUserFb(id, Guid.Empty);
        }

        /// <summary>
        /// Gets all occurances of the user fb in UserFunctionBlock instance not in PO applications by library id if used.
        /// </summary>
        /// <param name="userFbId"></param>
        /// <param name="libId"></param>
        /// <returns></returns>
        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfUserFbsUsedByUserFb(Guid userFbId, Guid libId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all UFB models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.SchematicGuid == userFbId &&
                            ufb.LibraryGuid == libId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }

        internal List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> 
            GetFreshListOfUserFbsUsedByUserFbLib(Guid libId)
        {
            var result = new List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>>();

            // Get all UFB models.
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> keyPair in GetFreshestModelsDictionary())
            {
                List<UserFunctionBlock> tmpUsedModels = new List<UserFunctionBlock>();

                // Each application search for the used user FBs.
                foreach (FunctionBlockBase fb in keyPair.Value.Functionblocks)
                {
                    if (fb is UserFunctionBlock)
                    {
                        UserFunctionBlock ufb = fb as UserFunctionBlock;
                        if (ufb.LibraryGuid == libId)
                        {
                            tmpUsedModels.Add(ufb);
                        }
                    }
                }

                if (tmpUsedModels.Any())
                {
                    result.Add(new KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>(keyPair.Key, tmpUsedModels));
                }
            }

            return result;
        }
        #endregion Fresh lists of user functions blocks

        #region instance window / hardware view
        /// <summary>
        /// Gets a list of instance paths given the file path of the user fb.
        /// </summary>
        /// <param name="sfn">The node of the user fb.</param>
        /// <returns>A list of instance paths.</returns>
        internal List<string> GetUfbInstancePathOfUserFunctionBlocks(SafetyFileNode sfn)
        {
            return GetUfbInstancePathOfUserFBs(sfn, GetUserFbHierarchy());
        }

        private List<string> GetUfbInstancePathOfUserFBs(SafetyFileNode sfn, List<UserFbHierarchy> ufbHiearchies)
        {
            var paths = new List<string>();

            foreach (var ufbH in ufbHiearchies)
            {
                // instance selected, get the path
                if (ufbH.Node != null && sfn.ID == ufbH.Node.ID)
                {
                    var tmpPath = string.Empty;
                    if (ufbH.OnlineViewPath(sfn, ref tmpPath))
                    {
                        var path = ufbH.GroupApplNode.GetRelationalName() + "." + ufbH.BaseParent.NetworkName + tmpPath;
                        if (!paths.Contains(path))
                        {
                            paths.Add(path);
                        }
                    }
                }

                // found we some children, so get paths from it.
                if (ufbH.Node != null && ufbH.Children.Any())
                {
                    foreach (var newPath in GetUfbInstancePathOfUserFBs(sfn, ufbH.Children))
                    {
                        if (!paths.Contains(newPath))
                        {
                            paths.Add(newPath);
                        }
                    }
                }
            }

            return paths;
        }

        internal List<string> GetUfbInstancePathOfUserFBsFromLib(Guid libId, Guid ufbId)
        {
            return GetUfbInstancePathOfUserFBsFromLib(libId, ufbId, GetUserFbHierarchy());
        }

        /// <summary>
        /// Only instances with CanDebug set give paths. Children are always searched.
        /// </summary>
        private List<string> GetUfbInstancePathOfUserFBsFromLib(Guid libId, Guid ufbId, 
            List<UserFbHierarchy> ufbHiearchies)
        {
            var paths = new List<string>();

            foreach (var ufbH in ufbHiearchies)
            {
                // instance selected, get the path
                if (ufbH.UserFbLibrary != null && libId == ufbH.UserFbLibrary.Id && ufbId == ufbH.UserFb.SchematicGuid
                    && ufbH.CanDebug)
                {
                    var tmpPath = string.Empty;
                    if (ufbH.OnlineViewPath(libId, ufbId, ref tmpPath))
                    {
                        var path = ufbH.GroupApplNode.GetRelationalName() + "." + ufbH.BaseParent.NetworkName + tmpPath;
                        if (!paths.Contains(path))
                        {
                            paths.Add(path);
                        }
                    }
                }

                // found we some children, so get paths from it.
                if (ufbH.Children.Any())
                {
                    foreach (var newPath in GetUfbInstancePathOfUserFBsFromLib(libId, ufbId, ufbH.Children))
                    {
                        if (!paths.Contains(newPath))
                        {
                            paths.Add(newPath);
                        }
                    }
                }
            }

            return paths;
        }
        #endregion
        #endregion User fb handler

        #region Troubleshooting
        /// <summary>
        /// Codes: -1 when there is nothing to ask (bad input, CRC unchanged or the block unused), 0
        /// for update only, 1 for overwrite, 2 for save as. The CRC of the serialized open document
        /// is compared with the CRC stored in the loaded model.
        /// </summary>
        internal int CanUpdateUserFbs(SafetyFileNode sfnUfb, SafetyApplicationLanguageDocData dd)
        {
            if (sfnUfb == null)
                return -1;

            if (dd == null)
                return -1;

            string silentSaveAsName = dd.FileName;

            var ufbModel = GetModel(sfnUfb.ID);
            if (ufbModel == null)
                return -1;

            var ddModel = dd.RootElement as SafetyApplication;
            var serializedModel = SafetyApplicationLanguageSerializationHelper.Instance.GetSerializedModelString(ddModel, Encoding.UTF8);
            uint newCrc = 0;
            uint oldCrc = 0;
            if (!GetModelCrcFromXmlString(serializedModel, out newCrc))
                return -1;

            // Get crc from saved user fb, we need to find out if user fb has been modified.
            if (!ufbModel.Crc.TryParseHexDecValue(out oldCrc))
                return -1;

            if (newCrc == oldCrc)
                return -1;

            // Is it the only one with the user fb in memory?
            if (!GetFreshListOfUserFbs(sfnUfb).Any())
                return -1;

            ///////////////////////////////////////////
            // the checks were performal, time to ask.
            var updater = new UserFunctionBlockHandler(ddModel, null, mSafetyProjectNode);

            string message = string.Format(ErrorLists.UserFbHandler_CanUpdateUserFbs, Path.GetFileName(silentSaveAsName));

            // Don't allow user to update, user fb contains a instance pointing to itself
            string header = string.Empty;
            // A self-containing block gets only the critical message and returns 0.
            if (updater.AnyUserFbContainsItself(ddModel.Functionblocks, ref header))
            {
                MessageBoxHelper.ShowMessageBox(mSafetyProjectNode.Package, header, message,
                    OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK,
                    OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                return 0;
            }

            // non silent wpf old way of the msgboxhelper class (but this dialog is more powerful)
            // 0 - update only
            // 1 - overwriteAfter
            // 2 - saveChangesAs
            SchematicSaveChangesView saveDlg = new SchematicSaveChangesView(silentSaveAsName);
            DialogHelper.ShowModal(mSafetyProjectNode.Site, saveDlg);
            // A dismissed dialog, or a false result, gives 0.
            if (saveDlg.DialogResult.HasValue)
            {
                if ((bool)saveDlg.DialogResult)
                {
                    if (saveDlg.OverwriteButtonExecuted)
                    {
                        return 1;
                    }
                    else if (saveDlg.OkButtonExecuted)
                    {
                        return 2;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// This method overwrite all User Function block with the changed user function block.
        /// </summary>
        /// <param name="silentSaveAsName"></param>
        internal void OverwriteUserFbs(string silentSaveAsName)
        {
            if (string.IsNullOrEmpty(silentSaveAsName))
            {
                throw new ArgumentNullException("silentSaveAsName");
            }

            var freshUserFb = GetModelByName(Path.GetFileNameWithoutExtension(silentSaveAsName));
            if (freshUserFb == null)
                return;

            if (GetSafetyFileNodeByModel(freshUserFb) == null)
                return;

            // Update user fb.
            var updater = new UserFunctionBlockHandler(freshUserFb, null, mSafetyProjectNode);
            string msg = Resources.UserFb_FailedUpdateUserFB;

            // msg is passed by ref, so the box shows whatever text the updater leaves in it.
            if (updater.UpdateUserFunctionBlock(ref msg) == false)
            {
                MessageBoxHelper.ShowMessageBox(mSafetyProjectNode.Site, msg, Resources.UserFb_UpdateUserFB,
                    OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK,
                    OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
        }

        /// <summary>
        /// Update ShowAlwaysOnlineValues to true on all of the opened diagrams.
        /// </summary>
        internal void UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams()
        {
            foreach (KeyValuePair<SafetyFileNode, SafetyApplication> openedModelInstances in GetAllOpenedModels())
            {
                openedModelInstances.Value.SetShowAlwaysOnlineValuesOnPorts(true);
            }
        }
        #endregion Troubleshooting

        #region Handling of Error List items
        /// <summary>
        /// Removes all error list items and validation messages from the user fb diagrams.
        /// </summary>
        public void ClearErrorListItems()
        {
            if (HasErrorListItems)
            {
                List<SafetyApplicationLanguageDocData> docDatas = GetAllOpenedDocDatas();
                ClearErrorListItems(docDatas);
            }
        }

        /// <summary>
        /// Stops at the first document with error list items or validation messages.
        /// </summary>
        private bool GetHasErrorListItems(IEnumerable<SafetyApplicationLanguageDocData> docDatas)
        {
            foreach (SafetyApplicationLanguageDocData dd in docDatas)
            {
                if (dd != null)
                {
                    if (dd.HasErrorListItems)
                        return true;

                    if (dd.ValidationController != null &&
                        dd.ValidationController.ValidationMessages != null &&
                        dd.ValidationController.ValidationMessages.Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void ClearErrorListItems(IEnumerable<SafetyApplicationLanguageDocData> docDatas)
        {
            if (GetHasErrorListItems(docDatas))
            {
                foreach (SafetyApplicationLanguageDocData dd in docDatas)
                {
                    if (dd != null)
                    {
                        dd.ClearErrorListItems();

                        if (dd.ValidationController != null)
                            dd.ValidationController.ClearMessages();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes every model Store and clears both caches. Only this handler's own subscription
        /// is removed, so other subscribers stay attached.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var saModel in GetAllModels())
                {
                    if (saModel.Store != null && !saModel.Store.Disposed)
                        saModel.Store.Dispose();
                }

                if (mSafetyFileNode_Models != null)
                {
                    mSafetyFileNode_Models.Clear();
                    mSafetyFileNode_Models = null;
                }

                if (mCacheFreshestModels != null)
                {
                    mCacheFreshestModels.Clear();
                    mCacheFreshestModels = null;
                }

                if (UserFbHandlerChanged != null)
                {
                    UserFbHandlerChanged -= UserFbHandler_UserFbHandlerChanged;
                }
            }
        }

        #region BatchQueryContext support
        /// <summary>
        /// Encloses all the queries asked within the context.
        /// You SHALL handle the instance otherwise you'll be in big trouble and the attempt to improve performance
        /// is merely a broken inefficient system you don't even know until integration test
        /// MSDN claimes that: " Using a using statement ensures that dispose is called even if an exception occurs while
        /// you are calling methods on the object. You can achieve the same result by putting the object inside a try
        /// block and then calling dispose in a finally block.". The BatchQueryContext is non-recursive and not thread
        /// safe but the IDictionary returned of the context created in it (GetModelDictionary) is both recursive safe
        /// and thread safe. Just handle it like a normal dictionary and not as garbage that might change at any point
        /// in the application lifetime.
        /// <example>
        /// using(IDisposable userFbBatchContext = mSafetyProjectNode.UserFbHandler.GetBatchQueryContext())
        /// {
        ///     if (!mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage.CalculateCRCs(out dsl, out diagram))
        ///     {
        ///           return false;
        ///     }
        /// }
        /// </example>
        /// </summary>
        /// <returns>IDisposable holding the BatchQueryContext. The batch query context
        /// will be valid when the instance is disposed.</returns>
        public IDisposable GetBatchQueryContext()
        {
            lock (mLock)
            {
                mBatchQueryContextCnt++;
                return new BatchQueryContext(this);
            }
        }

        /// <summary>
        /// Ends the BatchQueryContext.
        /// </summary>
        private void EndBatchQueryContext()
        {
            lock (mLock)
            {
                mBatchQueryContextCnt--;
                // Clamped at zero so extra ends cannot push the count negative and keep the cache
                // off.
                if (mBatchQueryContextCnt <= 0)
                {
                    mBatchQueryContextCnt = 0;
                    if (mCacheFreshestModels != null)
                    {
                        mCacheFreshestModels.Clear();
                        mCacheFreshestModels = null;
                    }
                }
            }
        }

        /// <summary>
        /// Helper class - will go away once lamda closure support comes into C#.
        /// </summary>
        private class BatchQueryContext : IDisposable
        {
            public UserFbHandler UserFbHandler { get; private set; }
            private bool mIsDisposed;

            public BatchQueryContext(UserFbHandler userFbHandler)
            {
                UserFbHandler = userFbHandler;
            }

            public bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        UserFbHandler.EndBatchQueryContext();
                    }

                    mIsDisposed = true;
                }
            }

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
            }

            #endregion
        }
        #endregion
    }
}
