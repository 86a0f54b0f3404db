using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using TCatSysManagerLib;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using System.IO;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages;
using System.Collections.Concurrent;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Package Members

    [ProvideToolWindow(typeof(VariableMappingToolWindow),
       MultiInstances = false,
       Style = VsDockStyle.Tabbed,
       Orientation = ToolWindowOrientation.Right,
       Window = "34e76e81-ee4a-11d0-ae2e-00a0c90fffc3"        // Dock tabbed beside the Output window
    )]
    [ProvideToolWindowVisibility(
        typeof(VariableMappingToolWindow),
        "7a10fa58-4f3a-4be2-a36f-edd9fb94ab85")]

    [ProvideToolWindow(typeof(SafeConnectionOnlineViewToolWindow),
       MultiInstances = false,
       Style = VsDockStyle.Tabbed,
       Orientation = ToolWindowOrientation.Right,
       Window = "34e76e81-ee4a-11d0-ae2e-00a0c90fffc3"        // Dock tabbed beside the Output window
    )]
    [ProvideToolWindowVisibility(
        typeof(SafeConnectionOnlineViewToolWindow),
        "7a10fa58-4f3a-4be2-a36f-edd9fb94ab85")]

    #region TwinSafe & Safety Options
    [ProvideOptionPage(typeof(TwinSafeOptionsInfoData),
        "TwinCAT\\TwinSAFE Environment", "Default Info Data", 0, 108, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsInfoData), "TwinSAFE Environment", "Default Info Data", 0, 108, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    //
    [ProvideOptionPage(typeof(TwinSafeOptionsGroupDiagramEditor),
        "TwinCAT\\TwinSAFE Environment", "Group Diagram Editor", 0, 110, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsGroupDiagramEditor), "TwinSAFE Environment", "Group Diagram Editor", 0, 110, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    //
    [ProvideOptionPage(typeof(TwinSafeOptionsSafetyC),
        "TwinCAT\\TwinSAFE Environment", "Safety C", 0, 111, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsSafetyC), "TwinSAFE Environment", "Safety C", 0, 111, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    //
    [ProvideOptionPage(typeof(TwinSafeOptionsAliasDevices),
        "TwinCAT\\TwinSAFE Environment", "Alias Devices", 0, 114, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsAliasDevices), "TwinSAFE Environment", "Alias Devices", 0, 114, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    //
    [ProvideOptionPage(typeof(TwinSafeOptionsGeneral),
        "TwinCAT\\TwinSAFE Environment", "General", 0, 115, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsGeneral), "TwinSAFE Environment", "General", 0, 115, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    //
    [ProvideOptionPage(typeof(TwinSafeOptionsTargetSystem),
        "TwinCAT\\TwinSAFE Environment", "Target System", 0, 116, true)]
    [ProvideProfileAttribute(typeof(TwinSafeOptionsTargetSystem), "TwinSAFE Environment", "Target System", 0, 116, true,
        DescriptionResourceID = 107,
        GroupName = "TwinCAT\\TwinSAFE Environment",
        GroupResourceID = 0,
        ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9")]
    #endregion
    [ProvideMenuResource("1000.ctmenu", 15)] // 15 is the version of the menu. It has to be refreshed for changes to be noticeable.
    [ProvideToolboxItems(1, NeedsCallBackAfterReset = true)]
    [ProvideDirectiveProcessorAttribute(
    typeof(SafetyApplicationLanguageDirectiveProcessor),
    "SafetyApplicationLanguageDirectiveProcessor",
    "A directive processor that provides access to SafetyApplicationLanguage files")]
    [Guid("9d1c2038-1880-43d6-b49f-db604855f2a9")]
    internal sealed class SafetyApplicationLanguagePackage : SafetyApplicationLanguagePackageBase, ITcNestedProjectTemplate
    {
        #region Constants

        /// <summary>
        /// Root directory name for all safety related files inside of the program data folder
        /// </summary>
        public const string PROGRAMDATA_SAFETY_FOLDER = "TwinCAT Safety";

        #endregion // Constants

        #region Members

        // Objects
        private static volatile object Mutex = new object();                                // The mutex object for syncing thread accesss

        // Flags
        private bool mIsDisposed = false;                                                   // Flag if this instance was already disposed
        // This is set only while the toolbox setup waits for the toolbox initialized context, and
        // it is cleared once that context becomes active.
        private bool mIsSetupDynamicToolboxPostponed = false;                               // Flag to know that the initialization of the dynamic toolbox was postponed and has to be initialized on a command request

        // Other handlers & helpers
        private AliasDevicePrototypeDirectory mAliasDevicePrototypeDirectory = null;        // Prototype management handler
        private UserFbLibraryInstallerHandler mUserFbLibraryInstallerHandler = null;        // Library installer management handler
        private SafetyCmdsRegistrar mCmdRegistrar = null;                                   // Custom command registrar
        private TargetSystemTemplateSettings mTargetSystemTemplateSettings = null;          // Target system creation handler

        // Key and value are the same node, so the dictionary serves as a concurrent set of open
        // projects.
        private ConcurrentDictionary<SafetyProjectNode, SafetyProjectNode> mProjects;       // The all open SafetyProjects in a session

        // GUIDs are only ever appended, and RemoveProject does not take them out. A GUID is
        // therefore never reused for another project within the same session.
        private List<Guid> mSessionProjectGuids = new List<Guid>();                         // List of used session GUIDs
        private static string mProgramDataSafetySubDir;                                     // Folder name of the Safety ProgramData directory

        #endregion // Members

        #region Constructor & Destructor

        /// <summary>
        /// Static constructor
        /// </summary>
        static SafetyApplicationLanguagePackage()
        {
        }

        #endregion // Constructor & Destructor

        #region Properties

        #region Options Pages

        internal TwinSafeOptionsInfoData TwinSafeOptionsInfoData
        {
            // Each options property returns the page instance managed by the package for that page
            // type.
            get { return (TwinSafeOptionsInfoData)(this.GetDialogPage(typeof(TwinSafeOptionsInfoData))); }
        }

        internal TwinSafeOptionsGroupDiagramEditor TwinSafeOptionsGroupDiagramEditor
        {
            get { return (TwinSafeOptionsGroupDiagramEditor)(this.GetDialogPage(typeof(TwinSafeOptionsGroupDiagramEditor))); }
        }

        internal TwinSafeOptionsAliasDevices TwinSafeOptionsAliasDevices
        {
            get { return (TwinSafeOptionsAliasDevices)(this.GetDialogPage(typeof(TwinSafeOptionsAliasDevices))); }
        }

        internal TwinSafeOptionsSafetyC TwinSafeOptionsSafetyC
        {
            get { return (TwinSafeOptionsSafetyC)(this.GetDialogPage(typeof(TwinSafeOptionsSafetyC))); }
        }

        internal TwinSafeOptionsGeneral TwinSafeOptionsGeneral
        {
            get { return (TwinSafeOptionsGeneral)(this.GetDialogPage(typeof(TwinSafeOptionsGeneral))); }
        }

        internal TwinSafeOptionsTargetSystem TwinSafeOptionsTargetSystem
        {
            get { return (TwinSafeOptionsTargetSystem)(this.GetDialogPage(typeof(TwinSafeOptionsTargetSystem))); }
        }

        #endregion // Options Pages

        /// <summary>
        /// Handler to update UserFB library item versions
        /// </summary>
        internal UserFbLibraryInstallerHandler UserFbLibraryInstallerHandler
        {
            get { return mUserFbLibraryInstallerHandler; }
        }

        /// <summary>
        /// The factory through which the host creates the nested safety projects.
        /// </summary>
        public SafetyProjectFactory ProjectFactory { get; private set; }

        /// <summary>
        /// Handler for all target system creation settings
        /// </summary>
        internal TargetSystemTemplateSettings TargetSystemTemplateSettings
        {
            get { return mTargetSystemTemplateSettings; }
        }

        /// <summary>
        /// Contains all <see cref="SafetyProjectNode"/> within active TwinCAT session.
        /// </summary>
        internal IEnumerable<SafetyProjectNode> Projects
        {
            // This is null before Initialize and after Dispose. Otherwise it is a live view of the
            // dictionary keys.
            get { return this.mProjects != null ? this.mProjects.Keys : null; }
        }

        internal AliasDevicePrototypeDirectory AliasDevicePrototypeDirectory
        {
            get { return mAliasDevicePrototypeDirectory; }
        }

        /// <summary>
        /// ProgramData folder for Safety files. Returns "$(ALLUSERSPROFILE)\TwinCAT Safety"
        /// </summary>
        public static string ProgramDataSafetySubDir
        {
            get
            {
                // The path is computed lazily once and cached in a static field. If
                // CommonApplicationData resolves to "C:\ProgramData", the result is
                // "C:\ProgramData\TwinCAT Safety".
                if (string.IsNullOrWhiteSpace(mProgramDataSafetySubDir))
                {
                    mProgramDataSafetySubDir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        PROGRAMDATA_SAFETY_FOLDER
                        );
                }

                return mProgramDataSafetySubDir;
            }
        }

        #endregion // Properties

        #region Methods

        #region Package Overrides

        protected override void Initialize()
        {
            // The project dictionary is created first, so projects can be registered as soon as
            // the base package starts initializing.
            this.mProjects = new ConcurrentDictionary<SafetyProjectNode, SafetyProjectNode>();
            this.AddToolWindow(typeof(SafeConnectionOnlineViewToolWindow));
            this.AddToolWindow(typeof(VariableMappingToolWindow));

            // The alias directory, command registrar and helper handlers are created only after
            // the base initialization. Until then their properties return null.
            base.Initialize();

            // Initialize the alias device prototype directory (needed by extension manager)
            InitializeAliasDevicePrototypeDirectory();

            // Init all needed for our custom commands
            this.mCmdRegistrar = new SafetyCmdsRegistrar(this);
            this.mTargetSystemTemplateSettings = new TargetSystemTemplateSettings(this);
            this.mUserFbLibraryInstallerHandler = new UserFbLibraryInstallerHandler(this);
            // The solution's events reach each safety project after it opened (process image, online
            // CRC, toolbox items) and before it closes or unloads (temporary user FB files of libraries).
            new SolutionListenerForInitialProcessImageUpdate(this).Init();
            new SolutionListenerForUserFBLibDefinitionClosing(this).Init();
            this.ProjectFactory = new SafetyProjectFactory(this);
            // Offered to the host under the factory's registration Guid: the host creates the nested projects through it.
            ((System.ComponentModel.Design.IServiceContainer)this).AddService(typeof(SafetyProjectFactory), this.ProjectFactory, true);
        }

        // Toolbox items can only be added once the toolbox is initialized. If it is not ready yet,
        // setup is deferred to the UI context event. While the deferral is pending, further calls
        // do nothing, so the work runs at most once per deferral.
        protected override void SetupDynamicToolbox()
        {
            if (!mIsSetupDynamicToolboxPostponed)
            {
                if (!KnownUIContexts.ToolboxInitializedContext.IsActive)
                {
                    // Toolbox seems to be not initialized! We have to wait for it to be initialized before we can add items to it!
                    mIsSetupDynamicToolboxPostponed = true;
                    // The handler removes itself on the first activation, so the deferred setup
                    // runs exactly once even if the context toggles later.
                    KnownUIContexts.ToolboxInitializedContext.UIContextChanged += ToolboxInitializedContext_UIContextChanged;
                    return;
                }

                // Setup dynamic toolbox items
                SetupDynamicToolboxImpl();
            }
        }

        /// <summary>
        /// Implementation of the dynamic toolbox setup
        /// </summary>
        private void SetupDynamicToolboxImpl()
        {
            // The base setup runs first, and then custom items are added for the currently open
            // projects. Projects yields null when the dictionary does not exist, which is before
            // Initialize or after Dispose.
            base.SetupDynamicToolbox();

            // Add custom toolbox items
            CustomToolboxItemManager.SetupCustomToolboxItems(this.Projects);
        }

        /// <summary>
        /// Called when the Toolbox is initialized or disconnected.
        /// </summary>
        private void ToolboxInitializedContext_UIContextChanged(object sender, UIContextChangedEventArgs e)
        {
            // A deactivation (toolbox disconnected) is ignored. The flag stays set, so
            // SetupDynamicToolbox calls made meanwhile are still skipped until activation.
            if (e.Activated)
            {
                // Stop the event handler from listening anymore
                mIsSetupDynamicToolboxPostponed = false;
                ((UIContext)sender).UIContextChanged -= ToolboxInitializedContext_UIContextChanged;

                // Setup dynamic toolbox items
                SetupDynamicToolboxImpl();
            }
        }

        // The session GUID is assigned before the node enters the dictionary, so every stored
        // project already carries its GUID. Adding the same node twice gives it a new GUID, but
        // the dictionary keeps a single entry.
        internal void AddProject(SafetyProjectNode prj)
        {
            prj.SessionProjectGuid = GenerateUniqueSessionProjectGuid();
            mSessionProjectGuids.Add(prj.SessionProjectGuid);
            mProjects.TryAdd(prj, prj);
        }

        /// <summary>
        /// Generates a session project GUID which doesn't exists within the current session
        /// </summary>
        /// <returns><see cref="Guid"/> which doesn't exists until now</returns>
        private Guid GenerateUniqueSessionProjectGuid()
        {
            // The method retries with a fresh GUID until it is absent from the list of every GUID
            // handed out this session. The check is a linear scan of that list.
            Guid g = Guid.NewGuid();
            if (mSessionProjectGuids.Any(i => i == g))
            {
                g = GenerateUniqueSessionProjectGuid();
            }

            return g;
        }

        // Removing a node that is not present is a no-op. Its session GUID stays reserved.
        internal void RemoveProject(SafetyProjectNode prj)
        {
            SafetyProjectNode tmp;
            this.mProjects.TryRemove(prj, out tmp);
        }

        // The flag check and the lock make cleanup run only on the first call. The finally block
        // ensures the base package is always disposed, even if disposing the installer handler
        // throws.
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    lock (Mutex)
                    {
                        if (disposing)
                        {
                            if (mAliasDevicePrototypeDirectory != null)
                                mAliasDevicePrototypeDirectory = null;

                            if (mTargetSystemTemplateSettings != null)
                                mTargetSystemTemplateSettings = null;

                            // After this, Projects returns null and AddProject/RemoveProject can
                            // no longer be used.
                            if (mProjects != null)
                                mProjects = null;

                            // Only the installer handler is disposed here. The other helpers are
                            // just released.
                            if (mUserFbLibraryInstallerHandler != null)
                            {
                                mUserFbLibraryInstallerHandler.Dispose();
                                mUserFbLibraryInstallerHandler = null;
                            }
                        }

                        mIsDisposed = true;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion // Package Overrides

        #region Work Methods

        /// <summary>
        /// Reads registry setting where "Alias Device Templates" directories are defined.
        /// These directories will then be used to setup the user prototype directory.
        /// </summary>
        private void InitializeAliasDevicePrototypeDirectory()
        {
            // Any failure while building the directory is swallowed. In that case
            // mAliasDevicePrototypeDirectory stays null, so users of AliasDevicePrototypeDirectory
            // must handle null.
            try
            {
                string vsUserTemplateDir = null;
                try
                {
                    // This is passed as the writable argument of both calls, so the registry keys
                    // are opened read-only.
                    bool autoCloseRegKey = false;

                    using (RegistryKey rk = VSRegistry.RegistryRoot(this, __VsLocalRegistryType.RegType_Configuration, autoCloseRegKey))
                    {
                        if (rk != null)
                        {
                            // ToString("B") formats each GUID wrapped in braces, so the key ends
                            // in "...\TemplateDirs\{guid}\1". The second GUID is the same value as
                            // this package's Guid attribute.
                            string regPath = string.Format("Projects\\{0}\\AddItemTemplates\\TemplateDirs\\{1}\\1", 
                                Privalix.SALDesigner.TC3CustomCode.VirtualProjectGuids.guidFSOEDevice.ToString("B"),
                                new Guid("9d1c2038-1880-43d6-b49f-db604855f2a9").ToString("B"));
                            using (RegistryKey rkTemplate = rk.OpenSubKey(regPath, autoCloseRegKey))
                            {
                                if (rkTemplate != null)
                                {
                                    string val = rkTemplate.GetValue("TemplatesDir") as string;
                                    if (val != null)
                                    {
                                        // Environment variable references stored in the registry
                                        // value are expanded, so the directory can be given
                                        // relative to per-machine folders.
                                        vsUserTemplateDir = EnvironmentVariableReplacer.Replace(val);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A registry failure does not stop initialization. The directory is then built
                    // without a user template directory.
                    vsUserTemplateDir = null;
                }

                var aliasDevicePrototypeDirectory = new AliasDevicePrototypeDirectory(vsUserTemplateDir);
                aliasDevicePrototypeDirectory.Initialize();
                // Templates are refreshed only after a successful initialization. The object is
                // stored either way, and InitializingHasFailed tells callers which case applies.
                if (!aliasDevicePrototypeDirectory.InitializingHasFailed)
                {
                    aliasDevicePrototypeDirectory.UpdateTemplates();
                }

                this.mAliasDevicePrototypeDirectory = aliasDevicePrototypeDirectory;
            }
            catch
            {
                //ignore
            }
        }

        #endregion // Work Methods

        #region Project Status

        /// <summary>
        /// Is called from <see cref="SafetyProjectNode"/> to signal a state change if project is switched to or from online mode
        /// </summary>
        /// <param name="safetyProjectNode"><see cref="SafetyProjectNode"/> which switched</param>
        /// <param name="newOnlineState">The state to which the project switched to</param>
        internal void OnOnlineStateSwitched(SafetyProjectNode safetyProjectNode, bool newOnlineState)
        {
            // This depends on the registrar created in Initialize. If the command id does not map
            // to the expected command type, the notification is silently dropped.
            ProjectOnlineViewToggleMenuCommand cmd = this.mCmdRegistrar.GetMenuCommand(Constants.OnlineViewToggleCmdId) as ProjectOnlineViewToggleMenuCommand;
            if (cmd != null)
                cmd.SetOnlineViewState(safetyProjectNode, newOnlineState);
        }

        /// <summary>
        /// Is called from <see cref="SafetyProjectNode"/> to signal a state change if project is switched to or from debugger mode
        /// </summary>
        /// <param name="safetyProjectNode"><see cref="SafetyProjectNode"/> which switched</param>
        /// <param name="newDebuggerState">The state to which the project switched to</param>
        internal void OnDebuggerStateSwitched(SafetyProjectNode safetyProjectNode, bool newDebuggerState)
        {
            // Same pattern as the online-state notification: this depends on the registrar, and a
            // command of a different type is ignored.
            DebuggerCommand cmd = this.mCmdRegistrar.GetMenuCommand(Constants.DebuggerProjectCmdId) as DebuggerCommand;
            if (cmd != null)
                cmd.SetDebuggerState(safetyProjectNode, newDebuggerState);
        }

        internal void OnProjectCrcChanged(SafetyProjectNode safetyProjectNode)
        {
            // The checksum display is refreshed only for the given project node. It is skipped
            // when the command is not a ProjectCrcDisplayMenuCommand.
            ProjectCrcDisplayMenuCommand cmd = this.mCmdRegistrar.GetMenuCommand(Constants.ProjectCrcDisplayCmdId) as ProjectCrcDisplayMenuCommand;
            if (cmd != null)
                cmd.UpdateProjectCrcs(safetyProjectNode);
        }
        #endregion // Project Status

        #region ModelElementLocator

        /// <summary>
        /// Creates a locator that additionally expands the diagram up to the navigated shapes
        /// and scrolls them into view
        /// </summary>
        /// <returns></returns>
        protected override ModelElementLocator CreateLocator()
        {
            // This replaces the default locator so navigation also expands collapsed parts of the
            // diagram.
            return new ExpandingModelElementLocator(this);
        }

        private class ExpandingModelElementLocator : ModelElementLocator
        {
            public ExpandingModelElementLocator(IServiceProvider serviceProvider)
                : base(serviceProvider)
            {
            }

            /// <summary>
            /// Expansion and scrolling happen only when the base navigation succeeded and the
            /// selection is meant to change. Otherwise the base result is returned unchanged.
            /// </summary>
            public override bool NavigateTo(Guid logicalView, DiagramItem targetDiagramItem, ICollection<DiagramItem> extendedSelection, bool changeSelection)
            {
                bool navigated = base.NavigateTo(logicalView, targetDiagramItem, extendedSelection, changeSelection);
                if (navigated && changeSelection)
                {
                    // Collect the target shape and all selected shapes of the same diagram
                    // and expand the diagram up to them
                    Diagram diagram = targetDiagramItem.Shape.Diagram;
                    List<ShapeElement> newSelection = new List<ShapeElement>();
                    newSelection.Add(targetDiagramItem.Shape);
                    if (extendedSelection != null)
                    {
                        foreach (DiagramItem item in extendedSelection)
                        {
                            if (item != null)
                            {
                                ShapeElement shapeElement = item.Shape;
                                // Shapes from other diagrams are skipped, because expansion works
                                // on one diagram only.
                                if (shapeElement != null && shapeElement.Diagram == diagram)
                                {
                                    newSelection.Add(shapeElement);
                                }
                            }
                        }
                    }

                    // Expanding changes the layout, so the positions the base navigation scrolled
                    // to may no longer match.
                    DslHelper.ExpandUpTo(diagram, newSelection, true);

                    // With the amended state of elements scroll up selected element again
                    SingleDiagramDocView docView = this.FindDocView(logicalView, diagram) as SingleDiagramDocView;
                    // The shapes to show are read back from the designer's current selection
                    // rather than the list built above. That way scrolling follows what is
                    // actually selected after expansion.
                    if (docView != null && docView.CurrentDesigner != null && docView.CurrentDesigner.Selection != null)
                    {
                        List<ShapeElement> shapes = new List<ShapeElement>();
                        foreach (DiagramItem item in docView.CurrentDesigner.Selection)
                        {
                            if (item != null && item.Shape != null && item.Shape.Diagram == diagram)
                            {
                                shapes.Add(item.Shape);
                            }
                        }

                        // EnsureVisible is called only when at least one selected shape lies on
                        // this diagram.
                        if (shapes.Count > 0)
                        {
                            docView.CurrentDesigner.DiagramClientView.EnsureVisible(shapes);
                        }
                    }
                }
                return navigated;
            }
        }


        #endregion // ModelElementLocator

        #endregion // Methods

        #region ITcNestedProjectTemplate Implementierung

        // This gives the template GUID under which nested safety projects are created.
        public Guid GetProjectTemplateGuid()
        {
            return Privalix.SALDesigner.TC3CustomCode.VirtualProjectGuids.guidVirtualProjectTemplates;
        }

        #endregion

    }

    #endregion
}
