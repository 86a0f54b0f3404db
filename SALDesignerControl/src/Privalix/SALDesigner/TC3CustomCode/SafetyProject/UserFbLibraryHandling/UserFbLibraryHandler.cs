namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using EnvDTE;
    using Microsoft.Internal.VisualStudio.PlatformUI;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Immutability;
    using Microsoft.VisualStudio.Modeling.Shell;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Application = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;

    /// <summary>
    /// UserFbLibraryHandler
    /// </summary>
    public class UserFbLibraryHandler : IDisposable
    {
        #region Private Properties

        /// <summary>
        /// The safety project node
        /// </summary>
        private SafetyProjectNode mSafetyProjectNode;

        /// <summary>
        /// The current goto file path and ufb instance
        /// </summary>
        private KeyValuePair<string, string> mGotoFilePathAndUfbInstances;

        /// <summary>
        /// All userfb libraries of the project with their node
        /// </summary>
        private List<KeyValuePair<SafetyReferenceNode, UserFbLibrary>> mAllUserFbLibrariesInProject = new List<KeyValuePair<SafetyReferenceNode, UserFbLibrary>>();

        /// <summary>
        /// Dictionary to access the userfb models through the temporary model path
        /// The library as well as the UserFbId is stored with it
        /// </summary>
        private Dictionary<string, Tuple<UserFbLibrary, Application>> mUsedUserFbs = new Dictionary<string, Tuple<UserFbLibrary, Application>>();

        #endregion

        #region Public Constants

        /// <summary>
        /// Userfb library file extension.
        /// </summary>
        public const string USERFBLIBRARY_FILE_EXTENSION = ".ufblib";

        /// <summary>
        /// Secure userfb library file extension.
        /// </summary>
        public const string SECURE_USERFBLIBRARY_FILE_EXTENSION = ".sufblib";

        #endregion

        #region Events

        /// <summary>
        /// Raised when a used userfb library has changed
        /// </summary>
        public event EventHandler<UsedUserFbLibraryChangedEventArgs> UsedUserFbLibraryHandlerChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="safetyProjectNode">Safety project node</param>
        public UserFbLibraryHandler(SafetyProjectNode safetyProjectNode)
        {
            this.mSafetyProjectNode = safetyProjectNode;
            this.LoadUsedLibraries();
            // The handler subscribes to its own event after the initial load. Additions and
            // removals raised through OnUserFbLibraryHandlerChanged are then applied here, while
            // the startup load does not go through the event.
            this.UsedUserFbLibraryHandlerChanged += UsedUserFbLibraryHandler_UsedUserFbLibraryChanged;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Called when instance is disposed
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param> 
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.UsedUserFbLibraryHandlerChanged != null)
                {
                    this.UsedUserFbLibraryHandlerChanged -= UsedUserFbLibraryHandler_UsedUserFbLibraryChanged;
                }

                if (this.mAllUserFbLibrariesInProject != null)
                {
                    this.mAllUserFbLibrariesInProject.Clear();
                    // After disposal both collections are null. UsedUserFbLibraries then returns
                    // an empty list, and members that read the collections directly throw
                    // NullReferenceException.
                    this.mAllUserFbLibrariesInProject = null;
                }

                if (this.mUsedUserFbs != null)
                {
                    this.mUsedUserFbs.Clear();
                    this.mUsedUserFbs = null;
                }
            }
        }

        #endregion

        #region Public Functions + Methods

        /// <summary>
        /// Called when UserFbLibraryHandlerChanged event is invoked
        /// </summary>
        /// <param name="changedType">Type of change</param>
        /// <param name="srn">Safety reference node</param>
        public void OnUserFbLibraryHandlerChanged(UsedUserFbLibraryChangedType changedType, SafetyReferenceNode srn)
        {
            // Raising the event runs UsedUserFbLibraryHandler_UsedUserFbLibraryChanged
            // synchronously until the handler is disposed.
            this.UsedUserFbLibraryHandlerChanged?.Invoke(this, new UsedUserFbLibraryChangedEventArgs(changedType, srn));
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// UsedUserFbLibrary has changed.
        /// </summary>
        /// <param name="sender">The current object</param>
        /// <param name="e">The e arguments</param>
        private void UsedUserFbLibraryHandler_UsedUserFbLibraryChanged(object sender, UsedUserFbLibraryChangedEventArgs e)
        {
            string extension = System.IO.Path.GetExtension(e.FilePath);
            // Events are ignored unless the file exists and has the .ufblib or .sufblib extension.
            if (!System.IO.File.Exists(e.FilePath) || (extension != USERFBLIBRARY_FILE_EXTENSION && extension != SECURE_USERFBLIBRARY_FILE_EXTENSION))
            {
                return;
            }

            if (e.ReferenceNode == null)
            {
                return;
            }

            switch (e.ChangedType)
            {
                case UsedUserFbLibraryChangedType.UserFbLibAdded:
                    this.LoadAndAddLibrary(e.ReferenceNode);
                    // The reference is refreshed only after the library lists have been updated.
                    e.ReferenceNode.RefreshReference();
                    break;

                case UsedUserFbLibraryChangedType.UserFbLibRemoved:
                    this.Remove(e.ReferenceNode);
                    e.ReferenceNode.RefreshReference();
                    break;

                default:
                    // Only add and remove are handled; any other change type throws.
                    throw new NotImplementedException(ErrorLists.UserFbLibraryHandler_UsedUserFbLibraryChanged_UserFBLibraryNewEvent);
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns all userfb libraries in the project
        /// </summary>
        public List<KeyValuePair<SafetyReferenceNode, UserFbLibrary>> AllUserFbLibrariesInProject
        {
            get { return this.mAllUserFbLibrariesInProject; }
        }

        /// <summary>
        /// Returns all userfb libraries which are used in application
        /// </summary>
        public List<UserFbLibrary> UsedUserFbLibraries
        {
            get
            {
                List<UserFbLibrary> libs = new List<UserFbLibrary>();
                // An empty list is returned when the project has no libraries or any handler
                // needed for the scan is missing.
                if (this.mAllUserFbLibrariesInProject == null || !this.mAllUserFbLibrariesInProject.Any() || this.mSafetyProjectNode == null || this.mSafetyProjectNode.ApplicationLanguageHandler == null || !(this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl salSyntax) || this.mSafetyProjectNode.UserFbHandler == null)
                {
                    return libs;
                }

                List<Application> dioAppModels = new List<Application>();
                dioAppModels.AddRange(salSyntax.GetAllModels());
                dioAppModels.AddRange(this.mSafetyProjectNode.UserFbHandler.GetAllModels());

                // Only blocks that come from a library add that library. Each library's
                // dependencies, as found by Dependencies, are added once. The order is the order
                // of first discovery.
                foreach (Application m in dioAppModels)
                {
                    foreach (UserFunctionBlock ufb in m.Functionblocks.Where(i => i is UserFunctionBlock))
                    {
                        if (ufb.IsFromLibrary)
                        {
                            // FirstOrDefault on a list of KeyValuePair structs returns a default
                            // pair with null Key and Value when nothing matches, so both are
                            // checked before use.
                            KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib = this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Value.Id == ufb.LibraryGuid);
                            if (nodeAndLib.Key != null && nodeAndLib.Value != null && !libs.Contains(nodeAndLib.Value))
                            {
                                libs.Add(nodeAndLib.Value);
                                foreach (UserFbLibrary depLib in this.Dependencies(nodeAndLib.Value))
                                {
                                    if (!libs.Contains(depLib))
                                    {
                                        libs.Add(depLib);
                                    }
                                }
                            }
                        }
                    }
                }

                return libs;
            }
        }

        #endregion

        #region Internal Functions + Methods

        /// <summary>
        /// Returns true when other libs using the given lib.
        /// </summary>
        /// <param name="ufbLib">The userfb lib.</param>
        /// <returns>True when other libs using the given lib.</returns>
        internal bool HasUsings(UserFbLibrary ufbLib)
        {
            bool hasUsings = false;
            List<UserFbLibrary> libs = new List<UserFbLibrary>();
            if (ufbLib != null)
            {
                // The library itself is excluded, so a self-reference does not count as a using.
                foreach (KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib in this.mAllUserFbLibrariesInProject.Where(i => i.Value.Id != ufbLib.Id))
                {
                    // DependentUfbs is keyed by library id, which is compared with the given
                    // library.
                    if (nodeAndLib.Value.DependentUfbs().Any(i => i.Key == ufbLib.Id))
                    {
                        hasUsings = true;
                        break;
                    }
                }
            }

            return hasUsings;
        }

        /// <summary>
        /// Returns all libs which use the given lib.
        /// </summary>
        /// <param name="ufbLib">The userfb lib.</param>
        /// <returns>All libs which use the given lib.</returns>
        internal List<UserFbLibrary> Usings(UserFbLibrary ufbLib)
        {
            List<UserFbLibrary> libs = new List<UserFbLibrary>();
            if (ufbLib != null)
            {
                foreach (KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib in this.mAllUserFbLibrariesInProject.Where(i => i.Value.Id != ufbLib.Id))
                {
                    // Each using library is listed at most once.
                    if (!libs.Contains(nodeAndLib.Value) && nodeAndLib.Value.DependentUfbs().Any(i => i.Key == ufbLib.Id))
                    {
                        libs.Add(nodeAndLib.Value);
                    }
                }
            }

            return libs;
        }

        /// <summary>
        /// Returns all dependent libraries
        /// </summary>
        /// <param name="ufbLib">The main library</param>
        /// <returns>List of dependencies</returns>
        internal List<UserFbLibrary> Dependencies(UserFbLibrary ufbLib)
        {
            List<UserFbLibrary> depLibraries = new List<UserFbLibrary>();
            if (ufbLib != null)
            {
                foreach (LibraryUserFbData l in ufbLib.UserFbs)
                {
                    foreach (UserFunctionBlock ufb in l.Model.Functionblocks.Where(i => i is UserFunctionBlock))
                    {
                        // Blocks with an empty library GUID are local and have no library
                        // dependency. Library GUIDs not referenced in the project are dropped
                        // because their lookup yields null.
                        if (!ufb.IsLibraryGuidEmpty)
                        {
                            UserFbLibrary depLib = this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Value.Id == ufb.LibraryGuid).Value;
                            if (depLib != null && !depLibraries.Contains(depLib))
                            {
                                depLibraries.Add(depLib);
                            }
                        }
                    }
                }
            }

            return depLibraries;
        }

        /// <summary>
        /// Removes the SafetyReferenceNode
        /// </summary>
        /// <param name="referenceNode">The SafetyReferenceNode</param>
        private void Remove(SafetyReferenceNode referenceNode)
        {
            // Entries are matched by node ID rather than by node instance.
            KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib = this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Key.ID == referenceNode.ID);
            if (nodeAndLib.Key != null && nodeAndLib.Value != null)
            {
                this.mAllUserFbLibrariesInProject.Remove(nodeAndLib);
                // Iterate over a copy because removing entries from mUsedUserFbs while enumerating
                // it directly would throw InvalidOperationException.
                Dictionary<string, Tuple<UserFbLibrary, Application>> buffer = new Dictionary<string, Tuple<UserFbLibrary, Application>>(this.mUsedUserFbs);
                foreach (KeyValuePair<string, Tuple<UserFbLibrary, Application>> kvp in buffer)
                {
                    if (kvp.Value.Item1.Id == nodeAndLib.Value.Id)
                    {
                        this.mUsedUserFbs.Remove(kvp.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the UserFbLibrary of the given safety reference node
        /// </summary>
        /// <param name="srn">The safety reference node</param>
        /// <returns>The UserFbLibrary corresponding to the safety reference node</returns>
        public UserFbLibrary GetUserFbLibraryByReferenceNode(SafetyReferenceNode srn)
        {
            // The lambda reads srn.ID only when the list has entries. With no match the default
            // pair yields null.
            return this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Key.ID == srn.ID).Value;
        }

        /// <summary>
        /// Returns the UserFbLibrary corresponding to the Guid
        /// </summary>
        /// <param name="id">The guid</param>
        /// <returns>The UserFbLibrary corresponding to the Guid</returns>
        public UserFbLibrary GetUserFbLibraryById(Guid id)
        {
            return this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Value.Id == id).Value;
        }

        /// <summary>
        /// Returns the SafetyReferenceNode + UserFbLibrary corresponding to the Guid
        /// </summary>
        /// <param name="id">The guid</param>
        /// <returns>The KeyValuePair corresponding to the Guid</returns>
        public KeyValuePair<SafetyReferenceNode, UserFbLibrary> GetReferenceNodeAndUserFbLibraryById(Guid id)
        {
            return this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Value.Id == id);
        }

        /// <summary>
        /// Gets all calculated model paths.
        /// </summary>
        /// <returns>All calculated model paths</returns>
        public List<string> GetAllCalculatedModelPaths()
        {
            // The keys are the temporary .ufb model paths built by GetTemporaryModelPath.
            return this.mUsedUserFbs.Keys.ToList();
        }

        /// <summary>
        /// Gets all models with file path and userfb library.
        /// </summary>
        /// <returns>All models with file path and userfb library.</returns>
        internal Dictionary<string, Tuple<UserFbLibrary, Application>> GetAllModelsWithPathAndLibrary()
        {
            // Returns the live dictionary, so changes by the caller affect this handler.
            return this.mUsedUserFbs;
        }

        /// <summary>
        /// Returns all open userfb diagrams
        /// </summary>
        /// <returns>All the open userfb diagrams</returns>
        private Dictionary<string, SafetyApplicationLanguageDiagram> GetAllOpenedDiagrams()
        {
            Dictionary<string, SafetyApplicationLanguageDiagram> openedDiagrams = new Dictionary<string, SafetyApplicationLanguageDiagram>();
            // Paths are compared through PathEqualityComparer, so a document's full name can match
            // a calculated model path even if the two strings are not identical.
            HashSet<string> usedUfbModelsInApplication = new HashSet<string>(this.GetAllCalculatedModelPaths(), new PathEqualityComparer());
            DTE dte = (DTE)this.mSafetyProjectNode.GetService(typeof(DTE));
            if (dte != null)
            {
                foreach (Document d in dte.Documents)
                {
                    string fullName = d.FullName;
                    string extension = fullName != null ? Path.GetExtension(fullName) : null;
                    // GetExtension returns only the last extension, so ".ufb.diagram" files yield
                    // ".diagram" and are skipped. Only model files ending in .ufb, in any letter
                    // case, match.
                    if (extension != null && extension.Length == 4 && extension.ToLower() == ".ufb" && usedUfbModelsInApplication.Contains(fullName))
                    {
                        foreach (Window w in d.Windows)
                        {
                            if (w.Object is SafetyApplicationLanguageDiagram diagram)
                            {
                                openedDiagrams.Add(fullName, diagram);
                                // Only the first diagram window of a document is taken.
                                break;
                            }
                        }
                    }
                }
            }

            return openedDiagrams;
        }

        /// <summary>
        /// Returns all open userfb models
        /// </summary>
        /// <returns>All open userfb models as dictionary (file Path, userfb model)</returns>
        private Dictionary<string, Application> GetAllOpenedModels()
        {
            Dictionary<string, Application> openedModels = new Dictionary<string, Application>();
            foreach (KeyValuePair<string, SafetyApplicationLanguageDiagram> diagram in this.GetAllOpenedDiagrams())
            {
                if (diagram.Value.ModelElement is Application model)
                {
                    openedModels.Add(diagram.Key, model);
                }
            }

            return openedModels;
        }

        /// <summary>
        /// Updates the online view decorator for opened diagrams
        /// </summary>
        internal void UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams()
        {
            foreach (KeyValuePair<string, Application> pair in this.GetAllOpenedModels())
            {
                // Every open used library diagram gets online values shown on its ports.
                pair.Value.SetShowAlwaysOnlineValuesOnPorts(true);
            }
        }

        /// <summary>
        /// Returns a dictionary with the freshest all userfb models
        /// </summary>
        /// <returns>All freshest userfb models as dictionary (file Path, UserFb library and userfb model)</returns>
        internal IDictionary<string, Tuple<UserFbLibrary, Application>> GetFreshestModelsDictionary()
        {
            // Each used block appears once. The model of an open editor window is preferred, so
            // unsaved edits are seen, and the stored library model is the fallback. The result is
            // a new dictionary with the same keys as mUsedUserFbs.
            Dictionary<string, Tuple<UserFbLibrary, Application>> freshestModelDictionary = new Dictionary<string, Tuple<UserFbLibrary, Application>>();
            Dictionary<string, Application> openedModels = this.GetAllOpenedModels();
            foreach (KeyValuePair<string, Tuple<UserFbLibrary, Application>> kvp in this.GetAllModelsWithPathAndLibrary())
            {
                Application freshestModel = null;
                if (!openedModels.TryGetValue(kvp.Key, out freshestModel))
                {
                    freshestModel = kvp.Value.Item2;
                }

                freshestModelDictionary.Add(kvp.Key, Tuple.Create(kvp.Value.Item1, freshestModel));
            }

            return freshestModelDictionary;
        }

        /// <summary>
        /// Gets model at given library.
        /// </summary>
        /// <param name="libraryGuid">The library guid.</param>
        /// <param name="schematicGuid">The schematic guid.</param>
        /// <returns>The usefb model.</returns>
        internal Application GetModel(Guid libraryGuid, Guid schematicGuid)
        {
            Application model = null;
            KeyValuePair<string, Tuple<UserFbLibrary, Application>> pair = this.mUsedUserFbs.FirstOrDefault(i => i.Value.Item1.Id == libraryGuid && i.Value.Item2.UserFbId == schematicGuid);
            // The default pair has a null key, so no match yields a null model.
            if (!string.IsNullOrEmpty(pair.Key))
            {
                model = pair.Value.Item2;
            }

            return model;
        }

        /// <summary>
        /// Gets the model crc for given library and schematic.
        /// </summary>
        /// <param name="libraryGuid">The library guid.</param>
        /// <param name="schematicGuid">The schematic guid.</param>
        /// <returns>The model crc.</returns>
        internal uint GetModelCrc(Guid libraryGuid, Guid schematicGuid)
        {
            // Stays 0 when the library id is not referenced in the project.
            uint modelCrc = 0;

            UserFbLibrary lib = this.GetUserFbLibraryById(libraryGuid);
            if (lib != null)
            {
                modelCrc = lib.UserFbs.FirstOrDefault(i => i.Model.UserFbId == schematicGuid).ModelCrc;
            }

            return modelCrc;
        }

        /// <summary>
        /// Gets the model and model name for given library and schematic.
        /// </summary>
        /// <param name="libraryGuid">The library guid.</param>
        /// <param name="schematicGuid">The schematic guid.</param>
        /// <returns>The tuple with model and model name.</returns>
        internal KeyValuePair<string, Application> GetModelAndName(Guid libraryGuid, Guid schematicGuid)
        {
            // The default pair has a null name and model when nothing matches. Otherwise the name
            // is the file name without .ufb; for example, ...\1.0\F.ufb gives F.
            KeyValuePair<string, Application> modelAndName = new KeyValuePair<string, Application>();

            KeyValuePair<string, Tuple<UserFbLibrary, Application>> pair = this.mUsedUserFbs.FirstOrDefault(i => i.Value.Item1.Id == libraryGuid && i.Value.Item2.UserFbId == schematicGuid);
            if (!string.IsNullOrEmpty(pair.Key))
            {
                modelAndName = new KeyValuePair<string, Application>(Path.GetFileNameWithoutExtension(pair.Key), pair.Value.Item2);
            }

            return modelAndName;
        }

        /// <summary>
        /// Get all safety library node which referes to installed userfb library
        /// </summary>
        /// <returns>All safety library node which referes to installed userfb library</returns>
        private List<SafetyReferenceNode> GetAllReferenceNodes()
        {
            List<SafetyReferenceNode> referenceNodes = new List<SafetyReferenceNode>();
            // Only visible nodes are scanned, two levels deep: reference containers under the
            // project and reference nodes directly inside them.
            for (HierarchyNode child = this.mSafetyProjectNode.FirstVisibleChild; child != null; child = child.NextVisibleSibling)
            {
                if (child is SafetyReferenceContainerNode srcContNode)
                {
                    for (HierarchyNode child2 = srcContNode.FirstVisibleChild; child2 != null; child2 = child2.NextVisibleSibling)
                    {
                        if (child2 is SafetyReferenceNode srcNode)
                        {
                            referenceNodes.Add(srcNode);
                        }
                    }
                }
            }

            return referenceNodes;
        }

        /// <summary>
        /// Load userfb library which is used in project
        /// </summary>
        private void LoadUsedLibraries()
        {
            List<SafetyReferenceNode> referenceNodes = this.GetAllReferenceNodes();
            foreach (SafetyReferenceNode srn in referenceNodes)
            {
                this.LoadAndAddLibrary(srn);
            }
        }

        /// <summary>
        /// Create user fb library and add it to SafetyReferenceNodes
        /// </summary>
        /// <param name="srn">User fb library</param>
        private void LoadAndAddLibrary(SafetyReferenceNode srn)
        {
            ProjectElement item = srn.ItemNode;
            if (item == null)
            {
                // Reference nodes without a project item carry no metadata and are ignored.
                return;
            }

            // Check Guid and Crc
            string company = item.GetMetadata("Company");
            string name = item.GetMetadata("Name");
            string version = item.GetMetadata("Version");
            string guid = item.GetMetadata("Id");
            string modelCrc = item.GetMetadata("Crc");

            // References with a missing or unparsable Id or Crc are skipped silently.
            if (Guid.TryParse(guid, out Guid id) && uint.TryParse(modelCrc, out uint crc))
            {
                // An installed library is used only if id, CRC, version, name and company all
                // match the reference metadata. A reference whose installed library differs in any
                // of them is not loaded and causes no error.
                UserFbLibrary ufbLib = (this.mSafetyProjectNode.Package as SafetyApplicationLanguagePackage).UserFbLibraryInstallerHandler.InstalledLibraries.FirstOrDefault(i => i.Id == id && i.Crc == crc && i.Version == version && i.Name == name && i.Company == company);
                // Only the first reference to a given library id is loaded. Later references with
                // the same id get no entry.
                if (ufbLib != null && !this.mAllUserFbLibrariesInProject.Any(i => i.Value.Id == id))
                {
                    this.mAllUserFbLibrariesInProject.Add(new KeyValuePair<SafetyReferenceNode, UserFbLibrary>(srn, ufbLib));

                    // Create temporary ufb model
                    foreach (LibraryUserFbData ufb in ufbLib.UserFbs)
                    {
                        string modelPath = this.GetTemporaryModelPath(ufbLib, ufb.Name);
                        // Dictionary.Add throws ArgumentException if the path is already a key.
                        // Two libraries with the same company, name and version that contain a
                        // block of the same name would collide here.
                        this.mUsedUserFbs.Add(modelPath, Tuple.Create(ufbLib, ufb.Model));
                    }
                }
            }
        }

        #endregion

        #region Button Handler

        /// <summary>
        /// Called when adding installed userfb libraries to the current application as library reference
        /// </summary>
        internal void AddInstalledLibrariesToProjectAsReference()
        {
            SafetyApplicationLanguagePackage package = this.mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;

            List<UserFbLibraryItem> selectableLibraries = new List<UserFbLibraryItem>();
            foreach (UserFbLibrary lib in package.UserFbLibraryInstallerHandler.InstalledLibraries)
            {
                UserFbLibraryItem item = new UserFbLibraryItem(lib);
                selectableLibraries.Add(item);
            }

            AddLibraryView view = new AddLibraryView(selectableLibraries);

            WindowHelper.ShowModal(view);

            // References are added only after OK and only when the project file can be edited.
            if (view.OkButtonExecuted && this.mSafetyProjectNode.CanEditFile(this.mSafetyProjectNode.Url))
            {
                SafetyReferenceContainerNode sfnReferenceContainerNode = this.mSafetyProjectNode.SafetyReferenceContainerNode;
                if (sfnReferenceContainerNode != null)
                {
                    // Existing captions are collected so that any reference with the same caption
                    // blocks the add, even if it is not a library.
                    List<string> referenceNames = new List<string>();
                    foreach (ReferenceNode rn in sfnReferenceContainerNode.EnumReferences())
                    {
                        referenceNames.Add(rn.Caption);
                    }

                    bool addedReferenceFirstTime = false;
                    foreach (UserFbLibraryItem selectedLib in view.ViewModel.InstalledUserFbLibraries.Where(i => i.Add))
                    {
                        // A library already in the project, by id or caption, is not added again
                        // and a warning is shown instead.
                        if (!this.mAllUserFbLibrariesInProject.Any(j => j.Value.Id == selectedLib.UserFbLibrary.Id || j.Value.Caption == selectedLib.UserFbLibrary.Caption) && !referenceNames.Contains(selectedLib.UserFbLibrary.Caption))
                        {
                            // Create Reference in Safety Project and add to mAllUserFbLibrariesInProject list
                            SafetyReferenceNode newReferenceNode = sfnReferenceContainerNode.CreateReferenceNode(selectedLib.UserFbLibrary);
                            // The list entry is added before the node is attached to the
                            // container.
                            this.mAllUserFbLibrariesInProject.Add(new KeyValuePair<SafetyReferenceNode, UserFbLibrary>(newReferenceNode, selectedLib.UserFbLibrary));
                            sfnReferenceContainerNode.AddChild(newReferenceNode);
                            foreach (LibraryUserFbData ufb in selectedLib.UserFbLibrary.UserFbs)
                            {
                                // Create temporary ufb model
                                string modelPath = this.GetTemporaryModelPath(selectedLib.UserFbLibrary, ufb.Name);
                                this.mUsedUserFbs.Add(modelPath, Tuple.Create(selectedLib.UserFbLibrary, ufb.Model));
                            }

                            // The flag ensures the function block list refresh and CRC calculation
                            // below run once after the loop, and only if at least one reference
                            // was added.
                            if (!addedReferenceFirstTime)
                            {
                                addedReferenceFirstTime = true;
                            }
                        }
                        else
                        {
                            OLEMSGICON icon = OLEMSGICON.OLEMSGICON_WARNING;
                            OLEMSGBUTTON button = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                            OLEMSGDEFBUTTON defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;

                            string message = string.Format(Resources.Library_LibraryExistMessage, selectedLib.UserFbLibrary.Name);
                            MessageBoxHelper.ShowMessageBox(this.mSafetyProjectNode.Site, message, null, icon, button, defaultButton);
                        }
                    }

                    // Make a error check to find missing userfb models in application
                    if (addedReferenceFirstTime)
                    {
                        ((SafetyDsl)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).RefreshAllFunctionBlockList();
                        this.mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.CalculateOfflineProjectCrc();
                    }
                }
            }
        }
        #endregion

        #region Create Temporary Ufb model and diagram

        /// <summary>
        /// Sets the current goto ufb instance.
        /// </summary>
        /// <param name="filePath">The temporary file path.</param>
        /// <param name="ufbInstance">The instance path.</param>
        internal void SetCurrentGotoUfbInstance(string filePath, string ufbInstance)
        {
            // Stored as given without checks, and read back through GetCurrentGotoUfbInstance.
            this.mGotoFilePathAndUfbInstances = new KeyValuePair<string, string>(filePath, ufbInstance);
        }

        /// <summary>
        /// Returns the current goto ufb instance.
        /// First value of pair is filePath, second is ufbInstance
        /// </summary>
        /// <returns>The current goto ufb instance.</returns>
        internal KeyValuePair<string, string> GetCurrentGotoUfbInstance()
        {
            return this.mGotoFilePathAndUfbInstances;
        }

        /// <summary>
        /// Gets the temporary model path for userfb based on temporary path and library name attributes
        /// </summary>
        /// <param name="ufblib">The userfb lib</param>
        /// <param name="ufbName">The userfb name</param>
        /// <returns>The temporarily path for the userfb</returns>
        private string GetTemporaryModelPath(UserFbLibrary ufblib, string ufbName)
        {
            // The layout is {project folder}\References\{Company}\{Name}\{Version}\{ufbName}.ufb.
            // For example, project C:\P\A.proj with company C, library L, version 1.0 and block F
            // gives C:\P\References\C\L\1.0\F.ufb. It must stay identical to the folders built in
            // CreateTemporarilyUfbModelAndDiagram, because open documents are matched against
            // these keys.
            return Path.Combine(Path.Combine(Path.Combine(Path.Combine(Path.Combine(Path.GetDirectoryName(this.mSafetyProjectNode.Url), "References"), ufblib.Company), ufblib.Name), ufblib.Version), ufbName + ".ufb");
        }

        /// <summary>
        /// Creates the temporarily userfb model and diagram files in the projects reference folder.
        /// </summary>
        /// <param name="libId">The userfb library id.</param>
        /// <param name="ufbId">The UserFbId in library.</param>
        /// <param name="ufbLib">The userfb library by userfb id.</param>
        /// <param name="modelPath">The model path</param>
        /// <returns>False if the library is not found, otherwise true</returns>
        private bool CreateTemporarilyUfbModelAndDiagram(Guid libId, Guid ufbId, out UserFbLibrary ufbLib, out string modelPath)
        {
            bool ret = false;
            modelPath = string.Empty;

            ufbLib = this.mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(libId);
            if (ufbLib == null)
            {
                return ret;
            }

            LibraryUserFbData libUfb = ufbLib.UserFbs.FirstOrDefault(i => i.Model.UserFbId == ufbId);

            // Create /{Company}/{LibName}/{Version} folder if it does not exists
            string temporaryReferenceFolder = Path.Combine(Path.GetDirectoryName(this.mSafetyProjectNode.Url), "References");
            if (!Directory.Exists(temporaryReferenceFolder))
            {
                Directory.CreateDirectory(temporaryReferenceFolder);
            }

            string tmpCompanyFolder = Path.Combine(temporaryReferenceFolder, ufbLib.Company);
            if (!Directory.Exists(tmpCompanyFolder))
            {
                Directory.CreateDirectory(tmpCompanyFolder);
            }

            string tmpLibraryFolder = Path.Combine(tmpCompanyFolder, ufbLib.Name);
            if (!Directory.Exists(tmpLibraryFolder))
            {
                Directory.CreateDirectory(tmpLibraryFolder);
            }

            string tmpVersionFolder = Path.Combine(tmpLibraryFolder, ufbLib.Version);
            if (!Directory.Exists(tmpVersionFolder))
            {
                Directory.CreateDirectory(tmpVersionFolder);
            }

            modelPath = System.IO.Path.Combine(tmpVersionFolder, libUfb.Name + ".ufb");
            string diagramPath = System.IO.Path.Combine(tmpVersionFolder, libUfb.Name + ".ufb.diagram");

            // Create ufb
            if (!System.IO.File.Exists(modelPath) || !System.IO.File.Exists(diagramPath))
            {
                // create new store with types
                Store store = new Store(Type.EmptyTypes);

                store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));

                using (Transaction transaction = store.TransactionManager.BeginTransaction("Save Temporary", true))
                {
                    // create partition to save
                    Partition defaultPartition = new Partition(store);

                    SerializationResult serializationResult = new SerializationResult();
                    SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, libUfb.Model, modelPath, libUfb.Diagram, diagramPath);

                    transaction.Commit();
                }
            }

            // Also returns true when the files already existed and nothing was written.
            return true;
        }

        /// <summary>
        /// Creates the temporarily ufb model and diagram files and shows them in the projects reference folder.
        /// </summary>
        /// <param name="ufb">The userfb</param>
        /// <param name="libId">The userfb library id.</param>
        /// <param name="modelGuid">The UserFbId in model (=MasterSchematicID).</param>
        /// <param name="sfnGroupDiagram">The group diagram SafetyFileNode</param>
        /// <param name="saldd">returns SafetyApplicationLanguageDocData.</param>
        internal void CreateAndShowTemporaryUfbModelAndDiagramFiles(UserFunctionBlock ufb, Guid libId, Guid modelGuid, SafetyFileNode sfnGroupDiagram, out SafetyApplicationLanguageDocData saldd)
        {
            saldd = null;

            string modelPath;
            UserFbLibrary ufbLib;
            if (this.CreateTemporarilyUfbModelAndDiagram(libId, modelGuid, out ufbLib, out modelPath))
            {
                DocData temporaryModel = new SafetyApplicationLanguageDocData(this.mSafetyProjectNode.Package, typeof(SafetyApplicationLanguageEditorFactory).GUID);

                // Avoid of eventlistener invocation and open document as usual
                temporaryModel.IgnoreFileChanges(1);
                temporaryModel.LoadDocData(modelPath);

                // Get SafetyReferenceNode to create Userfblibrary instance view
                KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib = this.GetReferenceNodeAndUserFbLibraryById(ufbLib.Id);
                if (temporaryModel.IsLoaded)
                {
                    // Any exception while opening is swallowed. saldd may already be set at that
                    // point even though the window was not shown.
                    try
                    {
                        IVsWindowFrame windowFrame;
                        IVsUIShellOpenDocument uiShellOpenDocument = this.mSafetyProjectNode.GetService(typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;

                        if (uiShellOpenDocument != null)
                        {
                            Guid logicalView = Guid.Empty;
                            uiShellOpenDocument.OpenDocumentViaProject(modelPath /* Full path to the diagram*/, ref logicalView, out Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp /* Service provider*/, out IVsUIHierarchy hierarchy /* IVsUIHierarchy for the project */, out uint itemid /* __VSITEMID for the document in the project */, out windowFrame /* IVsWindowFrame for the document window */);
                            // The document data taken from the window frame is configured here,
                            // which may be a different instance from temporaryModel loaded above.
                            if (windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out object docData) == VSConstants.S_OK && docData != null)
                            {
                                saldd = docData as SafetyApplicationLanguageDocData;
                                if (saldd != null)
                                {
                                    saldd.IgnoreFileChanges(1);
                                    saldd.SafetyProjectNodeUsedByTempUserFbFromLibrary = this.mSafetyProjectNode;

                                    if (saldd.RootElement is Application umUserFbLibView)
                                    {
                                        // The library id, name and version are stamped on the
                                        // opened root element.
                                        // CreateAndShowTemporaryUfbModelAndDiagramFilesGoto later
                                        // reads IsFromUserFbLibrary and LibraryGuid from this root
                                        // to resolve local blocks.
                                        umUserFbLibView.LibraryGuid = ufbLib.Id;
                                        umUserFbLibView.LibName = ufbLib.Name;
                                        umUserFbLibView.LibVersion = ufbLib.Version;
                                        // Online values are cleared first and turned on again only
                                        // while the online view is active.
                                        umUserFbLibView.ResetShowAlwaysOnlineValuesOnPorts();
                                        if (this.mSafetyProjectNode != null && this.mSafetyProjectNode.TargetSystemHandler != null && this.mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
                                        {
                                            umUserFbLibView.SetShowAlwaysOnlineValuesOnPorts(true);
                                        }

                                        // Each partition blocks adding and deleting elements, and
                                        // Network elements also block property changes. This keeps
                                        // the opened library copy from being changed structurally
                                        // in the editor.
                                        foreach (Partition p in umUserFbLibView.Store.Partitions.Values)
                                        {
                                            p.SetLocks(Locks.Add | Locks.Delete);
                                            foreach (ModelElement e in p.ElementDirectory.AllElements)
                                            {
                                                if (e.GetDomainClass().Id == Network.DomainClassId)
                                                {
                                                    e.SetLocks(Locks.Property);
                                                }
                                            }
                                        }

                                        // The store-level lock repeats the Add and Delete lock, so
                                        // it also covers partitions created after this point.
                                        umUserFbLibView.Store.SetLocks(Locks.Add | Locks.Delete);
                                    }
                                }

                                // Only views that already have a diagram are considered, and the
                                // instance combobox panel is created on the first of them.
                                IEnumerable<SafetyApplicationLanguageDocView> docViews = saldd.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => v.Diagram != null);
                                if (docViews.Any())
                                {
                                    docViews.First().CreateUserFbLibraryInstanceComboboxPanel();
                                }

                                // The frame is shown only when the document data could be read
                                // from it.
                                windowFrame.Show();
                            }
                        }
                    }
                    catch
                    {
                        // Nothing to do with the exception.
                    }
                }
            }
            else
            {
                // Thrown when libId does not belong to a library referenced by the project.
                throw new Exception(ErrorLists.UserFbLibraryHandler_CreateAndShowTemporaryUfbModelAndDiagramFiles);
            }
        }

        /// <summary>
        /// Creates the temporarily userfb model and diagram files in the projects reference folder.
        /// </summary>
        /// <param name="currentDocData">The current document data.</param>
        /// <param name="ufb">The userfb</param>
        /// <param name="goToGuid">The UserFbId in model.</param>
        /// <param name="sfnGroupDiagram">The group diagram SafetyFileNode</param>
        /// <param name="saldd">returns SafetyApplicationLanguageDocData.</param>
        internal void CreateAndShowTemporaryUfbModelAndDiagramFilesGoto(SafetyApplicationLanguageDocData currentDocData, UserFunctionBlock ufb, Guid goToGuid, SafetyFileNode sfnGroupDiagram, out SafetyApplicationLanguageDocData saldd)
        {
            saldd = null;
            Guid libGuid = ufb.LibraryGuid;
            // A block with an empty library GUID is local to the document being viewed. Its
            // library is taken from the open document's root, and if that document is not a
            // library view nothing is opened and saldd stays null.
            if (ufb.IsLibraryGuidEmpty && currentDocData != null)
            {
                // Local userfb in currently opened file.
                Application app = currentDocData.RootElement as Application;
                if (app == null || !app.IsFromUserFbLibrary)
                {
                    return;
                }

                libGuid = app.LibraryGuid;
            }

            this.CreateAndShowTemporaryUfbModelAndDiagramFiles(ufb, libGuid, goToGuid, sfnGroupDiagram, out saldd);
        }

        /// <summary>
        /// Creates the temporarily userfb model and diagram files in the projects reference folder and opens it.
        /// </summary>
        /// <param name="usedByLib">The library using the ufb.</param>
        /// <param name="ufb">The userfb.</param>
        /// <param name="sfnGroupDiagram">The group diagram SafetyFileNode.</param>
        /// <param name="saldd">returns SafetyApplicationLanguageDocData.</param>
        internal void CreateAndShowTemporaryUfbModelAndDiagramFilesUsedBy(UserFbLibrary usedByLib, UserFunctionBlock ufb, SafetyFileNode sfnGroupDiagram, out SafetyApplicationLanguageDocData saldd)
        {
            saldd = null;
            Guid libGuid = usedByLib.Id;
            // The goto target is the application that contains the block, not the block itself.
            Guid goToGuid = ufb.Network.SafetyApplication.UserFbId;
            this.CreateAndShowTemporaryUfbModelAndDiagramFiles(ufb, libGuid, goToGuid, sfnGroupDiagram, out saldd);
        }

        /// <summary>
        /// Removes all temporarily created userfb files in the projects reference folder.
        /// </summary>
        internal void RemoveAllTemporarilyCreatedUserFbFiles()
        {
            string temporaryReferenceFolder = Path.Combine(Path.GetDirectoryName(this.mSafetyProjectNode.Url), "References");

            if (Directory.Exists(temporaryReferenceFolder))
            {
                // Documents under the folder are closed before deletion so no editor keeps the
                // files open. A failure for one file does not stop the others.
                RunningDocumentTable documentTable = new RunningDocumentTable(this.mSafetyProjectNode.Site);
                foreach (string file in Directory.GetFiles(temporaryReferenceFolder, "*", System.IO.SearchOption.AllDirectories))
                {
                    try
                    {
                        RunningDocumentInfo info = documentTable.GetDocumentInfo(file);
                        if (info.DocCookie != 0)
                        {
                            documentTable.CloseDocument((__FRAMECLOSE)0x10100, info.DocCookie);
                        }
                    }
                    catch (Exception)
                    {
                        // Nothing to do -> no details needed because its only a error while removing files.
                    }
                }

                // The recursive delete is outside the try, so an exception here reaches the
                // caller.
                Directory.Delete(temporaryReferenceFolder, true);
            }
        }
        #endregion

        #region Show Details

        /// <summary>
        /// ShowDetails
        /// </summary>
        /// <param name="srcNode">SafetyReferenceNode</param>
        internal void ShowDetails(SafetyReferenceNode srcNode)
        {
            KeyValuePair<SafetyReferenceNode, UserFbLibrary> nodeAndLib = this.mAllUserFbLibrariesInProject.FirstOrDefault(i => i.Key.ID == srcNode.ID);
            // With no matching node the default pair has a null Value and no dialog opens.
            if (nodeAndLib.Value != null)
            {
                DetailsView view = new DetailsView(new UserFbLibraryItem(nodeAndLib.Value));
                WindowHelper.ShowModal(view);
            }
        }
        #endregion
    }
}
