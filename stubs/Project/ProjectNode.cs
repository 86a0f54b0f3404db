// Stand-in for Microsoft.VisualStudio.Project.ProjectNode of the managed project framework: the
// root of the node tree, kept in an MSBuild project file through Microsoft.Build (load, save,
// properties, items, project extensions), with the item id map, dirty state and hierarchy events.
// Build, source control and shell windows are not driven from here. Closing the project closes
// every node below it (their documents closed, the nodes disposed) before the project is disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Build.Construction;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using MSBuild = Microsoft.Build.Evaluation;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Project
{
    public abstract class ProjectNode : HierarchyNode, IVsProject3, IVsHierarchyDeleteHandler, IPersistFileFormat
    {
        /// <summary>Which events the tree raises while it changes.</summary>
        [Flags]
        public enum EventTriggering
        {
            TriggerAll = 0,
            DoNotTriggerHierarchyEvents = 1,
            DoNotTriggerTrackerEvents = 2
        }

        /// <summary>Reads the project file into memory (the safety project checks its CRC on the way).</summary>
        public delegate MemoryStream GetProjectMemoryStream(string filename);
        /// <summary>Writes the project file from memory.</summary>
        public delegate void SetProjectMemoryStream(string filename, MemoryStream stream);

        private readonly EventSinkCollection itemIdMap = new EventSinkCollection();
        private readonly EventSinkCollection hierarchyEventSinks = new EventSinkCollection();
        private MSBuild.ProjectCollection buildEngine;
        private MSBuild.Project buildProject;
        private string filename;
        private bool isDirty;
        private bool isNewProject;
        private bool isClosed;
        private IServiceProvider site;
        private ImageHandler imageHandler;
        private ConfigProvider configProvider;
        private Url baseUri;

        protected ProjectNode()
        {
            ProjectMgr = this;
            ID = VSConstants.VSITEMID_ROOT;
            CanProjectDeleteItems = true;
            buildEngine = MSBuild.ProjectCollection.GlobalProjectCollection;
        }

        public event EventHandler<ProjectPropertyChangedArgs> OnProjectPropertyChanged;

        internal EventSinkCollection ItemIdMap => itemIdMap;
        public MSBuild.ProjectCollection BuildEngine { get { return buildEngine; } set { buildEngine = value; } }
        public MSBuild.Project BuildProject { get { return buildProject; } protected set { buildProject = value; } }
        public IServiceProvider Site => site;
        public bool IsClosed => isClosed;
        public bool CanProjectDeleteItems { get; protected set; }
        public bool CanFileNodesHaveChilds { get; protected set; }
        /// <summary>Project kind of the host's own projects.</summary>
        public static readonly Guid GuidTwinCATProject = new Guid("2b3c4e0a-5d6f-4a1b-9c7d-8e9f0a1b2c3d");
        private object package;
        /// <summary>The package that created the project (set by whoever creates it).</summary>
        public Microsoft.VisualStudio.Shell.Package Package
        {
            get { return (Microsoft.VisualStudio.Shell.Package)package; }
            set { package = value; }
        }
        private TrackDocumentsHelper tracker;
        /// <summary>Tells the shell's document trackers about added, removed and renamed files.</summary>
        public TrackDocumentsHelper Tracker => tracker ?? (tracker = new TrackDocumentsHelper(this));
        public bool SupportsProjectDesigner { get; set; }
        public bool BuildInProgress { get; protected set; }
        /// <summary>The nodes of the last drag, cut or copy, and whether they were dragged or cut.</summary>
        protected internal List<HierarchyNode> ItemsDraggedOrCutOrCopied { get; set; }
        protected internal bool SourceDraggedOrCut { get; set; }
        /// <summary>The service provider the project hands to the objects it creates.</summary>
        protected internal IServiceProvider OleServiceProvider => site;
        public bool IsNewProject => isNewProject;
        public EventTriggering EventTriggeringFlag { get; set; }
        public virtual Guid ProjectGuid
        {
            get
            {
                Guid.TryParse(GetProjectProperty(ProjectFileConstants.ProjectGuid), out Guid guid);
                return guid;
            }
        }
        public virtual string ProjectType => GetType().Name;
        public bool IsProjectFileDirty => isDirty || (buildProject != null && buildProject.Xml.HasUnsavedChanges);
        public string FileName => filename;
        public string ProjectFile => Path.GetFileName(filename);
        public string ProjectFolder => Path.GetDirectoryName(filename);
        public Url BaseURI
        {
            get
            {
                if (baseUri == null && buildProject != null)
                {
                    string path = Path.GetDirectoryName(buildProject.FullPath);
                    if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
                    baseUri = new Url(path);
                }
                return baseUri;
            }
        }

        public ImageHandler ImageHandler
        {
            get
            {
                if (imageHandler == null) imageHandler = new ImageHandler();
                return imageHandler;
            }
        }

        public ConfigProvider ConfigProvider
        {
            get
            {
                if (configProvider == null) configProvider = CreateConfigProvider();
                return configProvider;
            }
        }

        protected virtual ConfigProvider CreateConfigProvider() => new ConfigProvider(this);

        public override string Url => GetMkDocument();
        public override string Caption
        {
            get
            {
                string name = buildProject != null ? buildProject.GetPropertyValue(ProjectFileConstants.Name) : null;
                return string.IsNullOrEmpty(name) ? Path.GetFileNameWithoutExtension(filename) : name;
            }
        }
        public override Guid ItemTypeGuid => ProjectGuid;
        public override string GetMkDocument() => filename;
        public override int MenuCommandId => VsMenus.IDM_VS_CTXT_PROJNODE;

        /// <summary>Finds a node by its item id.</summary>
        public HierarchyNode NodeFromItemId(uint itemId)
        {
            if (itemId == VSConstants.VSITEMID_ROOT) return this;
            if (itemId == VSConstants.VSITEMID_NIL || itemId == VSConstants.VSITEMID_SELECTION) return null;
            return itemIdMap[itemId] as HierarchyNode;
        }

        #region site
        public virtual int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            // A managed site (a package) answers directly; the shell's wrapper needs WPF under Mono.
            this.site = site as IServiceProvider ?? (site == null ? null : new ServiceProvider(site));
            return VSConstants.S_OK;
        }

        /// <summary>Sites the project on a managed service provider (a host without the shell).</summary>
        public void SetSite(IServiceProvider serviceProvider)
        {
            site = serviceProvider;
        }

        public new object GetService(Type serviceType) => site?.GetService(serviceType);
        #endregion

        #region load / save
        /// <summary>
        /// Opens the project: with CPF_CLONEFILE the template file is copied to location\name first.
        /// Reads the MSBuild file and builds the node tree from its items.
        /// </summary>
        public virtual void Load(string fileName, string location, string name, uint flags, ref Guid iidProject, out int canceled)
        {
            Load(fileName, location, name, flags, ref iidProject, out canceled, null);
        }

        /// <summary>Opens the project, reading the project file through the given delegate when there is one.</summary>
        public virtual void Load(string fileName, string location, string name, uint flags, ref Guid iidProject, out int canceled, GetProjectMemoryStream delGetProjectMemoryStream)
        {
            canceled = 0;
            string target = fileName;
            // Here a cloned project keeps the ProjectGuid of its template file. The framework
            // gives a project created with CPF_CLONEFILE a new guid.
            if ((flags & (uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE) != 0)
            {
                string ext = Path.GetExtension(fileName);
                target = Path.Combine(location, name);
                if (!string.Equals(Path.GetExtension(target), ext, StringComparison.OrdinalIgnoreCase)) target += ext;
                Directory.CreateDirectory(location);
                File.Copy(fileName, target, true);
                isNewProject = true;
            }
            filename = Path.GetFullPath(target);
            baseUri = null;
            buildProject = ReadProjectFile(filename, delGetProjectMemoryStream);
            SetProjectProperty(ProjectFileConstants.Name, isNewProject ? Path.GetFileNameWithoutExtension(name) : Caption, false);
            ProcessReferences();
            ProcessFiles();
            ProcessFolders();
            isDirty = isNewProject;
            if (isNewProject) Save(filename, 1, 0);
        }

        /// <summary>Reads the MSBuild project, from the file or from the stream the delegate gives.</summary>
        protected virtual MSBuild.Project ReadProjectFile(string path, GetProjectMemoryStream delGetProjectMemoryStream)
        {
            foreach (MSBuild.Project loaded in new List<MSBuild.Project>(buildEngine.GetLoadedProjects(path)))
                buildEngine.UnloadProject(loaded);
            if (delGetProjectMemoryStream == null) return AcceptSlashes(new MSBuild.Project(path, null, null, buildEngine));
            using (MemoryStream stream = delGetProjectMemoryStream(path))
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream))
            {
                ProjectRootElement xml = ProjectRootElement.Create(reader, buildEngine);
                xml.FullPath = path;
                return AcceptSlashes(new MSBuild.Project(xml, null, null, buildEngine));
            }
        }

        /// <summary>
        /// Relative file and folder includes written with '/' take the form the project has on
        /// Windows, where either separator is taken: '\\'-separated.
        /// </summary>
        private MSBuild.Project AcceptSlashes(MSBuild.Project project)
        {
            if (Path.DirectorySeparatorChar == '\\') return project;
            bool changed = false;
            foreach (ProjectItemElement item in project.Xml.Items)
            {
                if (item.Include.IndexOf('/') < 0 || Path.IsPathRooted(item.Include) || (item.ItemType != ProjectFileConstants.Folder && !IsItemTypeFileType(item.ItemType))) continue;
                item.Include = item.Include.Replace('/', '\\');
                changed = true;
            }
            if (changed) project.ReevaluateIfNecessary();
            return project;
        }

        /// <summary>Reads the project file again and rebuilds the tree.</summary>
        protected virtual void Reload()
        {
            Reload(null);
        }

        /// <summary>Reads the project file again (through the delegate when there is one) and rebuilds the tree.</summary>
        protected virtual void Reload(GetProjectMemoryStream delGetProjectMemoryStream)
        {
            for (HierarchyNode child = FirstChild; child != null;)
            {
                HierarchyNode next = child.NextSibling;
                RemoveFromIdMap(child);
                child = next;
            }
            FirstChild = LastChild = null;
            if (buildProject != null) buildEngine.UnloadProject(buildProject);
            buildProject = ReadProjectFile(filename, delGetProjectMemoryStream);
            ProcessReferences();
            ProcessFiles();
            ProcessFolders();
            isDirty = false;
            RaiseItemsAppended(this);
        }

        private void RemoveFromIdMap(HierarchyNode node)
        {
            for (HierarchyNode child = node.FirstChild; child != null; child = child.NextSibling) RemoveFromIdMap(child);
            itemIdMap.Remove(node);
        }

        public virtual int Save(string fileToBeSaved, int remember, uint formatIndex)
        {
            string target = string.IsNullOrEmpty(fileToBeSaved) ? filename : fileToBeSaved;
            buildProject.Save(target);
            if (remember != 0 && !NativeMethods.IsSamePath(target, filename))
            {
                filename = target;
                baseUri = null;
            }
            isDirty = false;
            return VSConstants.S_OK;
        }

        public virtual int IsDirty(out int isDirty)
        {
            isDirty = IsProjectFileDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        #region IPersistFileFormat: the shell saves the project file through Save and IsDirty
        int IPersistFileFormat.GetClassID(out Guid pClassID)
        {
            pClassID = ProjectGuid;
            return VSConstants.S_OK;
        }

        int IPersist.GetClassID(out Guid pClassID) => ((IPersistFileFormat)this).GetClassID(out pClassID);
        int IPersistFileFormat.InitNew(uint nFormatIndex) => VSConstants.S_OK;
        /// <summary>The project is opened through its factory, not loaded again through the shell.</summary>
        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly) => VSConstants.E_NOTIMPL;
        int IPersistFileFormat.SaveCompleted(string pszFilename) => VSConstants.S_OK;

        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            ppszFilename = filename;
            pnFormatIndex = 0;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {
            string ext = Path.GetExtension(filename);
            ppszFormatList = string.Format("{0} (*{1})\n*{1}\n", Caption, ext);
            return VSConstants.S_OK;
        }
        #endregion

        public void SetProjectFileDirty(bool value)
        {
            isDirty = value;
        }

        public void ReEvaluateProjectFile()
        {
            buildProject?.ReevaluateIfNecessary();
        }

        public virtual bool QueryEditProjectFile(bool suppressUI) => CanEditFile(filename, suppressUI ? tagVSQueryEditFlags.QEF_SilentMode : tagVSQueryEditFlags.QEF_AllowInMemoryEdits, false);

        public bool CanEditFile(string path) => CanEditFiles(new[] { path });
        public bool CanEditFile(string path, tagVSQueryEditFlags flags, bool throwOnRefusal) => CanEditFiles(new[] { path }, flags, throwOnRefusal);
        public bool CanEditFiles(IEnumerable<string> paths) => CanEditFiles(paths, tagVSQueryEditFlags.QEF_AllowInMemoryEdits, false);

        /// <summary>
        /// Whether the files may be changed: the shell's query-edit service decides (source control,
        /// read-only prompts); without it a file may be changed when it is not read-only.
        /// </summary>
        public virtual bool CanEditFiles(IEnumerable<string> paths, tagVSQueryEditFlags flags, bool throwOnRefusal)
        {
            string[] files = new List<string>(paths).ToArray();
            bool editable;
            if (files.Length == 0) return true;
            if (site?.GetService(typeof(SVsQueryEditQuerySave)) is IVsQueryEditQuerySave2 queryEdit)
            {
                int hr = queryEdit.QueryEditFiles((uint)flags, files.Length, files, null, null, out uint verdict, out _);
                editable = ErrorHandler.Succeeded(hr) && verdict == (uint)tagVSQueryEditResult.QER_EditOK;
            }
            else
            {
                editable = Array.TrueForAll(files, f => !File.Exists(f) || (File.GetAttributes(f) & FileAttributes.ReadOnly) == 0);
            }
            if (!editable && throwOnRefusal) throw new InvalidOperationException(string.Join(", ", files));
            return editable;
        }

        /// <summary>
        /// Saves through the solution's save, silently: the project file, and with allDocuments the
        /// project's open documents too. Without the shell the project file is saved when it is
        /// dirty. False when the save failed.
        /// </summary>
        public virtual bool SaveFromSolution(bool allDocuments = false)
        {
            if (site?.GetService(typeof(SVsSolution)) is IVsSolution solution)
            {
                uint cookie = 0;
                if (!allDocuments && site.GetService(typeof(SVsRunningDocumentTable)) is IVsRunningDocumentTable rdt)
                {
                    IntPtr docData = IntPtr.Zero;
                    rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, filename, out _, out _, out docData, out cookie);
                    if (docData != IntPtr.Zero) System.Runtime.InteropServices.Marshal.Release(docData);
                    if (cookie == 0) return ErrorHandler.Succeeded(Save(filename, 0, 0));
                }
                return ErrorHandler.Succeeded(solution.SaveSolutionElement((uint)__VSSLNSAVEOPTIONS.SLNSAVEOPT_SaveIfDirty, this, cookie));
            }
            if (IsProjectFileDirty) return ErrorHandler.Succeeded(Save(filename, 0, 0));
            return true;
        }

        /// <summary>Makes the includes of items below the project folder relative to it.</summary>
        public void FixAbsolutePaths()
        {
            foreach (MSBuild.ProjectItem item in new List<MSBuild.ProjectItem>(buildProject.Items))
            {
                string include = ProjectElement.ToLocalPath(item.EvaluatedInclude);
                if (item.IsImported || !Path.IsPathRooted(include)) continue;
                string relative = MakeRelative(include);
                if (Path.IsPathRooted(relative)) continue;
                item.Rename(MSBuild.ProjectCollection.Escape(ProjectElement.ToIncludePath(relative)));
                SetProjectFileDirty(true);
            }
        }

        public virtual int InitializeForOuter(string filename, string location, string name, uint flags, ref Guid iid, out IntPtr projectPointer, out int canceled)
        {
            Load(filename, location, name, flags, ref iid, out canceled);
            projectPointer = IntPtr.Zero;
            return VSConstants.S_OK;
        }

        public override int Close()
        {
            CloseAllNodes(this);
            isClosed = true;
            Dispose(true);
            return VSConstants.S_OK;
        }

        /// <summary>Closes the nodes below a node, each after its own children.</summary>
        private static void CloseAllNodes(HierarchyNode node)
        {
            for (HierarchyNode child = node.FirstChild; child != null; child = child.NextSibling)
            {
                CloseAllNodes(child);
                child.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (buildProject != null)
            {
                buildEngine.UnloadProject(buildProject);
                buildProject = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region properties
        public virtual string GetProjectProperty(string propertyName) => GetProjectProperty(propertyName, true);

        /// <summary>
        /// This stub ignores resetCache and reads the evaluated property straight from the MSBuild
        /// project. The framework rebuilds its cached project instance for the current
        /// configuration when resetCache is set.
        /// </summary>
        public virtual string GetProjectProperty(string propertyName, bool resetCache)
        {
            if (buildProject == null) return null;
            MSBuild.ProjectProperty property = buildProject.GetProperty(propertyName);
            return property == null ? null : property.EvaluatedValue;
        }

        public virtual void SetProjectProperty(string propertyName, string propertyValue)
        {
            SetProjectProperty(propertyName, propertyValue, true);
        }

        private void SetProjectProperty(string propertyName, string propertyValue, bool raise)
        {
            if (propertyValue == null) propertyValue = string.Empty;
            string oldValue = GetProjectProperty(propertyName);
            if (oldValue == null && propertyValue.Length == 0) return;
            if (oldValue == propertyValue) return;
            // Here the property is written without QueryEditProjectFile. The framework checks the
            // project file out first and fails the call when the edit is refused.
            buildProject.SetProperty(propertyName, propertyValue);
            if (!raise) return;
            SetProjectFileDirty(true);
            RaiseProjectPropertyChanged(propertyName, oldValue, propertyValue);
        }

        protected void RaiseProjectPropertyChanged(string propertyName, string oldValue, string newValue)
        {
            OnProjectPropertyChanged?.Invoke(this, new ProjectPropertyChangedArgs(propertyName, oldValue, newValue));
        }

        public ProjectExtensionsElement GetProjectExtensions()
        {
            foreach (Microsoft.Build.Construction.ProjectElement child in buildProject.Xml.Children)
                if (child is ProjectExtensionsElement ext) return ext;
            return null;
        }

        /// <summary>Writes the inner XML of one element in the ProjectExtensions section.</summary>
        public void SetProjectExtensions(string id, string xmlText)
        {
            ProjectExtensionsElement ext = GetProjectExtensions();
            if (ext == null)
            {
                ext = buildProject.Xml.CreateProjectExtensionsElement();
                buildProject.Xml.AppendChild(ext);
            }
            if (ext[id] == xmlText) return;
            ext[id] = xmlText;
            SetProjectFileDirty(true);
        }
        #endregion

        #region node tree from the project file
        public virtual FileNode CreateFileNode(ProjectElement item) => new FileNode(this, item);
        public virtual DependentFileNode CreateDependentFileNode(ProjectElement item) => new DependentFileNode(this, item);
        public virtual FolderNode CreateFolderNode(string path) => CreateFolderNode(path, new ProjectElement(this, null, true));
        protected virtual FolderNode CreateFolderNode(string path, ProjectElement element) => new FolderNode(this, path, element);
        /// <summary>
        /// This stub makes no References node unless a subclass overrides this method. The
        /// framework's default returns a new ReferenceContainerNode.
        /// </summary>
        protected virtual ReferenceContainerNode CreateReferenceContainerNode() => null;

        protected virtual void ProcessReferences()
        {
            ReferenceContainerNode container = CreateReferenceContainerNode();
            if (container == null) return;
            AddChild(container);
            container.LoadReferencesFromBuildProject(buildProject);
        }

        protected virtual bool IsItemTypeFileType(string type)
            => type == ProjectFileConstants.Compile || type == ProjectFileConstants.Content || type == ProjectFileConstants.None
               || type == ProjectFileConstants.EmbeddedResource || type == ProjectFileConstants.Page;

        /// <summary>Creates the file nodes of the items; dependent files go under their parent.</summary>
        protected virtual void ProcessFiles()
        {
            List<MSBuild.ProjectItem> dependents = new List<MSBuild.ProjectItem>();
            foreach (MSBuild.ProjectItem item in new List<MSBuild.ProjectItem>(buildProject.Items))
            {
                if (!IsItemTypeFileType(item.ItemType) || item.IsImported) continue;
                if (!string.IsNullOrEmpty(item.GetMetadataValue(ProjectFileConstants.DependentUpon)))
                {
                    dependents.Add(item);
                    continue;
                }
                AddIndependentFileNode(item);
            }
            foreach (MSBuild.ProjectItem item in dependents)
            {
                string parentInclude = item.GetMetadataValue(ProjectFileConstants.DependentUpon);
                string dir = Path.GetDirectoryName(ProjectElement.ToLocalPath(item.EvaluatedInclude));
                HierarchyNode parent = FindChild(Path.Combine(ProjectFolder, dir, parentInclude));
                if (parent == null) parent = FindChild(Path.Combine(ProjectFolder, parentInclude));
                if (parent == null)
                {
                    AddIndependentFileNode(item);
                    continue;
                }
                DependentFileNode node = CreateDependentFileNode(new ProjectElement(this, item, false));
                parent.AddChild(node);
            }
        }

        private HierarchyNode AddIndependentFileNode(MSBuild.ProjectItem item)
        {
            HierarchyNode parent = GetItemParentNode(ProjectElement.ToLocalPath(item.EvaluatedInclude));
            FileNode node = CreateFileNode(new ProjectElement(this, item, false));
            parent.AddChild(node);
            return node;
        }

        /// <summary>The folder node that holds an include, creating the folders on the way.</summary>
        protected HierarchyNode GetItemParentNode(string include)
        {
            string dir = Path.GetDirectoryName(include);
            return string.IsNullOrEmpty(dir) ? (HierarchyNode)this : CreateFolderNodes(dir);
        }

        protected virtual void ProcessFolders()
        {
            foreach (MSBuild.ProjectItem folder in new List<MSBuild.ProjectItem>(buildProject.GetItems(ProjectFileConstants.Folder)))
            {
                string path = ProjectElement.ToLocalPath(folder.EvaluatedInclude);
                HierarchyNode node = VerifySubFolderExists(path.TrimEnd('\\', '/'), GetItemParentNode(path.TrimEnd('\\', '/')));
                if (node.ItemNode != null && node.ItemNode.IsVirtual)
                    node.ItemNode = new ProjectElement(this, folder, false);
            }
        }

        /// <summary>
        /// Creates (or finds) the folder nodes of a path below the project folder (relative, or
        /// absolute below it), one per path part; each part's folder is made from its path relative
        /// to the project as the project file writes it: '\\'-separated, ending in '\\'.
        /// </summary>
        public virtual HierarchyNode CreateFolderNodes(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(nameof(path));
            string[] parts = MakeRelative(path).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            HierarchyNode current = this;
            string soFar = string.Empty;
            foreach (string part in parts)
            {
                soFar += part + "\\";
                current = VerifySubFolderExists(soFar, current);
            }
            return current;
        }

        protected virtual FolderNode VerifySubFolderExists(string path, HierarchyNode parent)
        {
            string full = Path.Combine(ProjectFolder, ProjectElement.ToLocalPath(path));
            for (HierarchyNode child = parent.FirstChild; child != null; child = child.NextSibling)
            {
                if (child is FolderNode folder && NativeMethods.IsSamePath(folder.Url.TrimEnd('\\', '/'), full.TrimEnd('\\', '/')))
                    return folder;
            }
            FolderNode created = CreateFolderNode(path);
            parent.AddChild(created);
            return created;
        }

        /// <summary>A path below the project folder made relative to it; other paths stay as they are.</summary>
        public string MakeRelative(string path)
        {
            if (!Path.IsPathRooted(path)) return path;
            string full = Path.GetFullPath(path);
            string root = ProjectFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length) : full;
        }

        /// <summary>Adds a Folder item for an empty folder.</summary>
        public virtual ProjectElement AddFolderToMsBuild(string folder)
        {
            string relative = MakeRelative(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return new ProjectElement(this, relative, ProjectFileConstants.Folder);
        }

        public virtual ProjectElement AddFileToMsBuild(string file)
        {
            string relative = MakeRelative(file);
            return new ProjectElement(this, relative, ProjectFileConstants.None);
        }

        /// <summary>Adds a file node for a file that is already in the project folder.</summary>
        public virtual HierarchyNode AddNewFileNodeToHierarchy(HierarchyNode parentNode, string fileName)
        {
            HierarchyNode existing = FindChild(fileName);
            if (existing != null) return existing;
            FileNode child = CreateFileNode(AddFileToMsBuild(fileName));
            parentNode.AddChild(child);
            SetProjectFileDirty(true);
            return child;
        }

        public virtual void AddFileFromTemplate(string source, string target)
        {
            File.Copy(source, target, true);
        }

        /// <summary>
        /// Adds items under a node: CLONEFILE copies the template files as itemName, OPENFILE adds
        /// existing files (copied into the folder when they lie outside it; a single one under
        /// itemName when one is given), RUNWIZARD runs the wizard file files[0] for itemName.
        /// </summary>
        public virtual int AddItem(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, VSADDRESULT[] result)
        {
            HierarchyNode parent = NodeFromItemId(itemIdLoc);
            if (parent == null) return VSConstants.E_INVALIDARG;
            if (op == VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD)
            {
                VSADDRESULT wizardResult = RunWizard(parent, itemName, files[0], dlgOwner);
                if (result != null && result.Length > 0) result[0] = wizardResult;
                return wizardResult == VSADDRESULT.ADDRESULT_Failure ? VSConstants.E_FAIL : VSConstants.S_OK;
            }
            string dir = parent is ProjectNode ? ProjectFolder : Path.GetDirectoryName(parent.GetMkDocument().TrimEnd('\\', '/') + Path.DirectorySeparatorChar);
            if (parent is FolderNode) dir = parent.Url.TrimEnd('\\', '/');
            Directory.CreateDirectory(dir);
            // Every file is added; filesToOpen only counts the ones the shell would open.
            bool named = !string.IsNullOrEmpty(itemName) && (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE || files.Length == 1);
            for (int i = 0; i < files.Length; i++)
            {
                string target = Path.Combine(dir, named ? itemName : Path.GetFileName(files[i]));
                if (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE)
                    AddFileFromTemplate(files[i], target);
                else if (!NativeMethods.IsSamePath(Path.GetFullPath(files[i]), target))
                    File.Copy(files[i], target, true);
                AddNewFileNodeToHierarchy(parent, target);
            }
            if (result != null && result.Length > 0) result[0] = VSADDRESULT.ADDRESULT_Success;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This stub runs no wizard and answers every call with ADDRESULT_Cancel. The framework
        /// launches the wizard file through the automation model.
        /// </summary>
        public virtual VSADDRESULT RunWizard(HierarchyNode parentNode, string itemName, string wizardToRun, IntPtr dlgOwner)
            => VSADDRESULT.ADDRESULT_Cancel;

        public virtual int GenerateUniqueItemName(uint itemIdLoc, string ext, string suggestedRoot, out string itemName)
        {
            HierarchyNode parent = NodeFromItemId(itemIdLoc);
            string dir = parent is FolderNode ? parent.Url : ProjectFolder;
            string root = string.IsNullOrEmpty(suggestedRoot) ? "Item" : suggestedRoot;
            for (int i = 1; ; i++)
            {
                itemName = root + i + ext;
                if (!File.Exists(Path.Combine(dir, itemName)) && FindChild(Path.Combine(dir, itemName)) == null)
                    return VSConstants.S_OK;
            }
        }

        /// <summary>Ordering of sibling nodes: sort priority, then caption.</summary>
        protected internal virtual int CompareNodes(HierarchyNode node1, HierarchyNode node2)
        {
            if (node1.SortPriority == node2.SortPriority)
                return string.Compare(node2.Caption, node1.Caption, StringComparison.CurrentCultureIgnoreCase);
            return node2.SortPriority - node1.SortPriority;
        }
        #endregion

        public virtual int IsFlavorDirty() => 0;

        public IReferenceContainer GetReferenceContainer() => FindChild(ReferenceContainerNode.ReferencesNodeVirtualName) as IReferenceContainer;

        /// <summary>The folder files are added to under a node: the node's own folder, or its parent's for a file.</summary>
        protected internal string GetBaseDirectoryForAddingFiles(HierarchyNode nodeToAddFile)
        {
            if (nodeToAddFile is FolderNode) return nodeToAddFile.Url;
            if (nodeToAddFile is FileNode) return Path.GetDirectoryName(nodeToAddFile.Url);
            return ProjectFolder;
        }

        /// <summary>The project instance to build from: the evaluated project file.</summary>
        public Microsoft.Build.Execution.ProjectInstance GetProjectInstance() => buildProject.CreateProjectInstance();

        /// <summary>Opens an item in its standard editor.</summary>
        public virtual int OpenItem(uint itemId, ref Guid logicalView, IntPtr punkDocDataExisting, out IVsWindowFrame frame)
        {
            frame = null;
            DocumentManager manager = NodeFromItemId(itemId)?.GetDocumentManager();
            return manager == null ? VSConstants.E_FAIL : manager.Open(ref logicalView, punkDocDataExisting, out frame, WindowFrameShowAction.DoNotShow);
        }

        /// <summary>Opens an item (or the project itself for the root id) in a given editor through the shell.</summary>
        public virtual int ReopenItem(uint itemId, ref Guid editorType, string physicalView, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame frame)
        {
            frame = null;
            HierarchyNode node = NodeFromItemId(itemId) ?? this;
            IVsUIShellOpenDocument open = site?.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
            if (open == null) return VSConstants.E_NOTIMPL;
            return open.OpenSpecificEditor(0, node.GetMkDocument(), ref editorType, physicalView, ref logicalView, node.Caption, this, node.ID, docDataExisting, null, out frame);
        }

        #region clipboard / selection
        /// <summary>
        /// This stub pastes nothing and still reports success. The framework reads the clipboard's
        /// data object and adds the items it names under the target node.
        /// </summary>
        protected virtual int PasteFromClipboard(HierarchyNode targetNode) => VSConstants.S_OK;
        /// <summary>
        /// This stub ignores the data object and reports no drop data. The framework reads the file
        /// or project-reference list from the data object.
        /// </summary>
        public virtual DropDataType ProcessSelectionDataObject(IDataObject dataObject, HierarchyNode targetNode, DropEffect dropEffect) => DropDataType.None;
        public virtual void RenameProjectFile(string newFile) { }
        #endregion

        #region property pages / configurations
        protected virtual Guid[] GetConfigurationIndependentPropertyPages() => new Guid[0];
        protected virtual Guid[] GetConfigurationDependentPropertyPages() => new Guid[0];
        protected virtual Guid[] GetPriorityProjectDesignerPages() => new Guid[0];
        /// <summary>
        /// This stub ignores the configuration name. The framework sets the project's Configuration
        /// global property and re-evaluates the project for it.
        /// </summary>
        public virtual void SetConfiguration(string config) { }
        public virtual int UpgradeProject(uint grfUpgradeFlags) => VSConstants.S_OK;
        #endregion


        /// <summary>The hierarchy and item this project is nested under, as the host sets them.</summary>
        public IVsHierarchy ParentHierarchy { get; set; }
        public uint ParentHierarchyItemId { get; set; } = VSConstants.VSITEMID_NIL;

        public override object GetProperty(int propId)
        {
            if (propId == (int)__VSHPROPID2.VSHPROPID_PropertyPagesCLSIDList)
                return string.Join(";", Array.ConvertAll(GetConfigurationIndependentPropertyPages() ?? new Guid[0], g => g.ToString("B")));
            switch ((__VSHPROPID)propId)
            {
                case __VSHPROPID.VSHPROPID_ParentHierarchy: return ParentHierarchy;
                case __VSHPROPID.VSHPROPID_ParentHierarchyItemid: return ParentHierarchy == null ? (object)null : (int)ParentHierarchyItemId;
                case __VSHPROPID.VSHPROPID_ProjectDir: return ProjectFolder;
                case __VSHPROPID.VSHPROPID_ProjectName: return Caption;
            }
            return base.GetProperty(propId);
        }

        public override int SetProperty(int propid, object value)
        {
            switch ((__VSHPROPID)propid)
            {
                case __VSHPROPID.VSHPROPID_ParentHierarchy: ParentHierarchy = value as IVsHierarchy; return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_ParentHierarchyItemid: ParentHierarchyItemId = (uint)Convert.ToInt64(value); return VSConstants.S_OK;
            }
            return base.SetProperty(propid, value);
        }

        #region item lookups
        /// <summary>Removes an item from the project; its file stays on disk.</summary>
        public virtual int RemoveItem(uint dwReserved, uint itemid, out int pfResult)
        {
            HierarchyNode node = NodeFromItemId(itemid);
            pfResult = 0;
            if (node == null || node == this) return VSConstants.E_INVALIDARG;
            node.Remove(false);
            pfResult = 1;
            return VSConstants.S_OK;
        }

        /// <summary>Adds items as AddItem does; the editor named is the shell's to open them with.</summary>
        public virtual int AddItemWithSpecific(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, VSADDRESULT[] result)
            => AddItem(itemIdLoc, op, itemName, filesToOpen, files, dlgOwner, result);

        public virtual int OpenItemWithSpecific(uint itemid, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
            => ReopenItem(itemid, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame);

        public virtual int TransferItem(string pszMkDocumentOld, string pszMkDocumentNew, IVsWindowFrame punkWindowFrame) => VSConstants.E_NOTIMPL;

        public virtual int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
        {
            pfFound = ErrorHandler.Succeeded(ParseCanonicalName(pszMkDocument, out pitemid)) ? 1 : 0;
            if (pdwPriority != null && pdwPriority.Length > 0)
                pdwPriority[0] = pfFound != 0 ? VSDOCUMENTPRIORITY.DP_Standard : VSDOCUMENTPRIORITY.DP_Unsupported;
            return VSConstants.S_OK;
        }

        public virtual int GetMkDocument(uint itemid, out string pbstrMkDocument)
        {
            HierarchyNode node = NodeFromItemId(itemid);
            pbstrMkDocument = node?.GetMkDocument();
            return node == null ? VSConstants.E_INVALIDARG : VSConstants.S_OK;
        }

        public virtual int GetItemContext(uint itemid, out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP)
        {
            ppSP = null;
            return VSConstants.S_OK;
        }

        /// <summary>The item id of the node with the given full path.</summary>
        public virtual int ParseCanonicalName(string pszName, out uint pitemid)
        {
            HierarchyNode node = NativeMethods.IsSamePath(pszName, filename) ? this : FindChild(pszName);
            pitemid = node == null ? VSConstants.VSITEMID_NIL : node.ID;
            return node == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public virtual int GetCfgProvider(out IVsCfgProvider p)
        {
            p = ConfigProvider;
            return VSConstants.S_OK;
        }

        #endregion

        #region hierarchy events
        public int AdviseHierarchyEvents(IVsHierarchyEvents eventSink, out uint cookie)
        {
            cookie = hierarchyEventSinks.Add(eventSink);
            return VSConstants.S_OK;
        }

        public int UnadviseHierarchyEvents(uint cookie)
        {
            hierarchyEventSinks.RemoveAt(cookie);
            return VSConstants.S_OK;
        }

        private bool HierarchyEventsOn => (EventTriggeringFlag & EventTriggering.DoNotTriggerHierarchyEvents) == 0;

        internal void RaiseItemAdded(HierarchyNode parent, HierarchyNode child)
        {
            if (!HierarchyEventsOn) return;
            HierarchyNode prev = child.PreviousSibling;
            uint prevId = prev != null ? prev.ID : VSConstants.VSITEMID_NIL;
            foreach (IVsHierarchyEvents sink in hierarchyEventSinks) sink.OnItemAdded(parent.ID, prevId, child.ID);
        }

        internal void RaiseItemDeleted(HierarchyNode node)
        {
            if (!HierarchyEventsOn) return;
            foreach (IVsHierarchyEvents sink in hierarchyEventSinks) sink.OnItemDeleted(node.ID);
        }

        internal void RaiseItemsAppended(HierarchyNode parent)
        {
            if (!HierarchyEventsOn) return;
            foreach (IVsHierarchyEvents sink in hierarchyEventSinks) sink.OnItemsAppended(parent.ID);
        }

        internal void RaiseInvalidateItems(HierarchyNode parent)
        {
            if (!HierarchyEventsOn) return;
            foreach (IVsHierarchyEvents sink in hierarchyEventSinks) sink.OnInvalidateItems(parent.ID);
        }

        internal void RaisePropertyChanged(HierarchyNode node, int propid)
        {
            if (!HierarchyEventsOn) return;
            foreach (IVsHierarchyEvents sink in hierarchyEventSinks) sink.OnPropertyChanged(node.ID, propid, 0);
        }
        #endregion
    }
}
