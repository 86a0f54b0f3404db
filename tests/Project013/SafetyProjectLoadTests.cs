using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Host;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Project013
{
    /// <summary>
    /// A safety project for tests, made as the host makes it: the host's system manager with the
    /// nested node under SAFETY, the editor's package holding Visual Studio's file change and
    /// query edit/save services (and the services its dialog pages need, their settings store), and the project created by the package's SafetyProjectFactory
    /// (node nested under the host's node, given the package, sited on it, InitializeForOuter:
    /// loaded from its file, its handlers made). The package is not sited (the host example sites it;
    /// a test starts behind that), so its Initialize's target system settings (and, where asked, its alias device
    /// prototype directory) are set as Initialize sets them. Given the running document table and its file change
    /// service, the package holds them as the host's shell offers them.
    /// </summary>
    internal static class SafetyProjects
    {
        public const string Template014 = "TcSafePlcWizard/Group.sal";

        public static SafetyProjectNode Load(string projectFile, SystemManager sysMan = null, bool aliasDevicePrototypes = false, IVsRunningDocumentTable documents = null, FileChangeService fileChange = null)
        {
            sysMan = sysMan ?? new SystemManager();
            var nested = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(Path.GetFileNameWithoutExtension(projectFile));

            var package = (Microsoft.VisualStudio.Shell.Package)Activator.CreateInstance(typeof(SafetyProjectFactory).Assembly.GetType(
                "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true), true);
            ((IServiceContainer)package).AddService(typeof(SVsFileChangeEx), fileChange ?? new FileChangeService());
            ((IServiceContainer)package).AddService(typeof(SVsQueryEditQuerySave), new QueryEditQuerySave());
            ((IServiceContainer)package).AddService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider), package);
            // Visual Studio's status bar and task list, which the verification and the error list use.
            ((IServiceContainer)package).AddService(typeof(SVsStatusbar), new StatusBar());
            ((IServiceContainer)package).AddService(typeof(SVsTaskList), new TaskList());
            // The task scheduler (the joinable task context) and the async service provider, which the
            // VS Shell library asks for when the package makes a dialog page (the Safety C options).
            ((IServiceContainer)package).AddService(typeof(SVsTaskSchedulerService), new TaskSchedulerService());
            ((IServiceContainer)package).AddService(typeof(SAsyncServiceProvider), new AsyncServices(package));
            // The settings store the dialog pages load from and save to, the profile data manager and
            // the options dialog they ask before loading.
            ((IServiceContainer)package).AddService(typeof(Microsoft.Internal.VisualStudio.Shell.Interop.SVsSettingsPersistenceManager), new SettingsStore());
            ((IServiceContainer)package).AddService(typeof(SVsProfileDataManager), new ProfileDataManager());
            ((IServiceContainer)package).AddService(typeof(SVsToolsOptions), new ToolsOptions());
            if (documents != null)
                ((IServiceContainer)package).AddService(typeof(SVsRunningDocumentTable), documents);
            package.GetType().GetField("mTargetSystemTemplateSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, new TargetSystemTemplateSettings(package));
            package.GetType().GetField("mProjects", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, Activator.CreateInstance(
                package.GetType().GetField("mProjects", BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            if (aliasDevicePrototypes)
            {
                package.GetType().GetMethod("InitializeAliasDevicePrototypeDirectory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, null);
            }

            // Visual Studio's global service provider (Package.GetGlobalService) answers the shell's
            // services; here they are the ones the package holds.
            GlobalServices.Package = package;
            Microsoft.VisualStudio.Shell.ServiceProvider.CreateFromSetSite(new GlobalServices());

            SafetyProjectNode project = new SafetyProjectFactory(package).CreateProject(sysMan, (int)nested.TreeItemId, projectFile);
            nested.NestedProject = project;
            return project;
        }

        /// <summary>
        /// The alias device prototypes and their item templates in the given folder, as the
        /// package's Initialize makes them, held by the project's package.
        /// </summary>
        public static AliasDevicePrototypeDirectory Prototypes(SafetyProjectNode project, string folder)
        {
            var prototypes = new AliasDevicePrototypeDirectory(Directory.CreateDirectory(folder).FullName);
            prototypes.Initialize();
            prototypes.UpdateTemplates();
            project.Package.GetType().GetField("mAliasDevicePrototypeDirectory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(project.Package, prototypes);
            return prototypes;
        }

        /// <summary>
        /// Visual Studio's global service provider, set once as the shell sets it: the last loaded
        /// project's package answers, the shell's activity log (which the VS Shell library writes to
        /// when it is set) writes to the trace.
        /// </summary>
        private class GlobalServices : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IVsActivityLog
        {
            public static Microsoft.VisualStudio.Shell.Package Package;

            public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
            {
                if (guidService != typeof(SVsActivityLog).GUID)
                    return ((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)Package).QueryService(ref guidService, ref riid, out ppvObject);
                IntPtr unknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(this);
                int hr = System.Runtime.InteropServices.Marshal.QueryInterface(unknown, ref riid, out ppvObject);
                System.Runtime.InteropServices.Marshal.Release(unknown);
                return hr;
            }

            public int LogEntry(uint actType, string pszSource, string pszDescription) { System.Diagnostics.Trace.WriteLine(pszSource + ": " + pszDescription); return VSConstants.S_OK; }
            public int LogEntryGuid(uint actType, string pszSource, string pszDescription, Guid guid) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryHr(uint actType, string pszSource, string pszDescription, int hr) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidHr(uint actType, string pszSource, string pszDescription, Guid guid, int hr) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryPath(uint actType, string pszSource, string pszDescription, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidPath(uint actType, string pszSource, string pszDescription, Guid guid, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryHrPath(uint actType, string pszSource, string pszDescription, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidHrPath(uint actType, string pszSource, string pszDescription, Guid guid, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
        }

        /// <summary>A project folder with a project file of the new-project template's form (014) and its group.</summary>
        public static string Write(string version, params string[] groups) => WriteOnTarget(version, "", "", groups);

        /// <summary>As <see cref="Write"/>, its target system configuration naming the host's tree item of its safety logic.</summary>
        public static string WriteOnTarget(string version, string targetObjectId, string targetObjectName, params string[] groups)
        {
            string dir = Path.Combine(Path.GetTempPath(), "safetyproject-" + Guid.NewGuid().ToString("N"));
            string items = string.Empty;
            foreach (string group in groups)
            {
                Directory.CreateDirectory(Path.Combine(dir, group));
                File.Copy(Template014, Path.Combine(dir, group, group + ".sal"));
                items += string.Format("    <Folder Include=\"{0}\" />\n    <None Include=\"{0}\\{0}.sal\" />\n", group);
            }
            string file = Path.Combine(dir, "Safety.splcproj");
            var config = new MemoryStream();
            using (var writer = new TargetSystemConfigXmlCrcWriter(config))
            {
                writer.WriteStartElement("TargetSystemConfig");
                writer.WriteAttributeString("Version", "1.5");
                foreach (string[] element in new[] { new[] { "TargetSystemType", "HSafetyPLC" }, new[] { "TargetSystemSubType", "EL6910" },
                    new[] { "IsExternalDevice", "false" }, new[] { "TargetSystemObjectId", targetObjectId }, new[] { "TargetSystemObjectName", targetObjectName },
                    new[] { "SoftwareVersion", "" }, new[] { "SerialNumber", "" }, new[] { "ProjectCRC", "" }, new[] { "MapProjectCRC", "false" }, new[] { "MapSerialNumber", "false" },
                    new[] { "VersionNumber", "" }, new[] { "FSOEAddress", "1" }, new[] { "DipSwitch", "" }, new[] { "AmsNetID", "" }, new[] { "AmsPort", "" } })
                {
                    writer.WriteElementString(element[0], element[1]);
                }
                writer.WriteStartElement("BackupRestore");
                writer.WriteAttributeString("Needed", "0");
                writer.WriteAttributeString("Activated", "false");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            File.WriteAllBytes(Path.Combine(dir, "TargetSystemConfig.xml"), config.ToArray());
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<Project DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <PropertyGroup>\n    <ProjectGuid>{6A1D6B3C-0F43-4C55-9D2A-1B7E8C3D4F50}</ProjectGuid>\n" +
                "    <TargetSystem>EL6910</TargetSystem>\n    <ProgrammingLanguage>Graphical Editor</ProgrammingLanguage>\n" +
                "    <SPlcProjVersion>" + version + "</SPlcProjVersion>\n  </PropertyGroup>\n" +
                "  <ItemGroup>\n" + items + "    <None Include=\"TargetSystemConfig.xml\">\n      <Visible>false</Visible>\n    </None>\n  </ItemGroup>\n</Project>\n");
            return file;
        }
    }

    /// <summary>
    /// Visual Studio's UI shell as the project's message boxes use it: ShowMessageBox keeps the
    /// text it shows and answers OK; given the running document table, it sets the wait cursor and
    /// saves a doc data to its file as the shell does (the table's SaveDocDataToFile).
    /// </summary>
    internal class MessageBoxes : System.Runtime.Remoting.Proxies.RealProxy
    {
        public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
        private readonly Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable documents;

        public MessageBoxes(Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable documents = null) : base(typeof(IVsUIShell)) { this.documents = documents; }

        public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
        {
            var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
            if (documents != null && call.MethodName == "SetWaitCursor")
                return new System.Runtime.Remoting.Messaging.ReturnMessage(VSConstants.S_OK, null, 0, call.LogicalCallContext, call);
            if (documents != null && call.MethodName == "SaveDocDataToFile")
            {
                object[] save = call.Args;
                int hr = documents.SaveDocDataToFile((VSSAVEFLAGS)save[0], save[1], (string)save[2], out string saved, out int canceled);
                save[3] = saved;
                save[4] = canceled;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(hr, save, save.Length, call.LogicalCallContext, call);
            }
            if (call.MethodName != "ShowMessageBox")
                return new System.Runtime.Remoting.Messaging.ReturnMessage(new NotSupportedException("IVsUIShell." + call.MethodName), call);
            Texts.Add((string)call.Args[3]);
            object[] args = call.Args;
            args[10] = 1;
            return new System.Runtime.Remoting.Messaging.ReturnMessage(VSConstants.S_OK, args, args.Length, call.LogicalCallContext, call);
        }
    }

    // The nested safety project loads from its project file (groups as group folders, their
    // .sal files as application files), takes a group file from the new-project template, loses
    // one on delete and writes the project file back on save.
    public class SafetyProjectLoadTests
    {
        [Fact]
        public void LoadsAddsFromTemplateDeletesAndSavesTheProjectFile()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var group = Assert.IsType<SafetyFolderNode>(project.FirstChild);
                Assert.Equal(FolderType.TwinSafeGroup, group.Type);
                var sal = Assert.IsType<SafetyFileNode>(group.FirstChild);
                Assert.Equal(SafetyFileType.ApplicationLanguage, sal.Type);
                Assert.Equal(new Version(1, 8, 0, 0), project.SavedSafetyProjectVersion);

                var result = new VSADDRESULT[1];
                Assert.Equal(VSConstants.S_OK, project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Second.sal", 1,
                    new[] { Path.GetFullPath(SafetyProjects.Template014) }, IntPtr.Zero, result));
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                string second = Path.Combine(dir, "Group1", "Second.sal");
                // The added application is loaded, given the next group order id and saved.
                Assert.Contains("dslVersion=\"1.5.0.0\"", File.ReadAllText(second));
                Assert.Equal(1, ((Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModel(second).GroupOrderId);
                Assert.IsType<SafetyFileNode>(project.FindChild(second));

                // deleted and saved as the shell does it, through the project's delete handler and persist file format
                Assert.Equal(VSConstants.S_OK, ((IVsHierarchyDeleteHandler)project).DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage, sal.ID));
                Assert.False(File.Exists(Path.Combine(dir, "Group1", "Group1.sal")));
                Assert.Null(project.NodeFromItemId(sal.ID));

                Assert.Equal(VSConstants.S_OK, ((IPersistFileFormat)project).Save(file, 1, 0));
                string saved = File.ReadAllText(file);
                Assert.Contains(@"<None Include=""Group1\Second.sal"" />", saved);
                Assert.DoesNotContain("Group1.sal", saved);
                Assert.Contains("<SPlcProjVersion>1.8.0.0</SPlcProjVersion>", saved);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The hash value definitions added as the add-definitions command adds them (its
        // selection step needs Marshal.GetTypedObjectForIUnknown: followed): the empty definitions
        // written to a temp file, opened into the project under the command's name; the project's
        // property pages listed for the shell, the target system page taking the project from the
        // project's browse object.
        [Fact]
        public void HashDefinitionsAreAddedUnderTheirNameAndThePropertyPagesFindTheProject()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                string temp = Path.GetTempFileName();
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel.FileModelSerializingHelper.Save(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation.HashValueDefinitions(), temp);
                string name = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.HashDefinitions_DefaultBaseFileName + ".shv";
                var result = new VSADDRESULT[1];
                Assert.Equal(VSConstants.S_OK, project.AddItem(project.ID, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, name, 1, new[] { temp }, IntPtr.Zero, result));
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                var shv = Assert.IsType<SafetyFileNode>(project.FindChild(Path.Combine(dir, name)));
                Assert.Equal(File.ReadAllText(temp), File.ReadAllText(shv.Url));
                Assert.Null(project.FindChild(Path.Combine(dir, Path.GetFileName(temp))));

                object pages, browseObject;
                Assert.Equal(VSConstants.S_OK, ((IVsHierarchy)project).GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID2.VSHPROPID_PropertyPagesCLSIDList, out pages));
                // (012 holds pages of the same names)
                Type pageType = typeof(SafetyProjectFactory).Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemPropertyPage", true);
                string[] guids = ((string)pages).Split(';');
                Assert.Equal(pageType.GUID, new Guid(guids[0]));
                Assert.Equal(typeof(SafetyProjectFactory).Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.ProjectSettingsPropertyPage", true).GUID, new Guid(guids[guids.Length - 1]));
                Assert.Equal(VSConstants.S_OK, ((IVsHierarchy)project).GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
                Assert.Equal("1", Assert.IsType<SafetyProjectNodeProperties>(browseObject).NumberOfGroups);
                var page = (Microsoft.VisualStudio.OLE.Interop.IPropertyPage)Activator.CreateInstance(pageType);
                page.SetObjects(1, new[] { browseObject });
                Assert.Same(project, pageType.GetProperty("ProjectMgr").GetValue(page));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A project of an older version is upgraded silently: backed up by copy, its group
        // file (here of the oldest format, with no dslVersion) written in the current format (with
        // its CRC), the project file in 1.8.0.0 form.
        [Fact]
        public void OlderProjectIsUpgradedTo180()
        {
            string file = SafetyProjects.Write("1.7.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            string before = File.ReadAllText(file);
            const string oldGroup = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<safetyApplication notes=\"old\" />\n";
            File.WriteAllText(Path.Combine(dir, "Group1", "Group1.sal"), oldGroup);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                Assert.Equal(VSConstants.S_OK, project.UpgradeProject((uint)__VSUPGRADEPROJFLAGS.UPF_SILENTMIGRATE));
                Assert.Contains("<SPlcProjVersion>1.8.0.0</SPlcProjVersion>", File.ReadAllText(file));
                string sal = File.ReadAllText(Path.Combine(dir, "Group1", "Group1.sal"));
                Assert.Contains("dslVersion=\"1.5.0.0\"", sal);
                Assert.Contains("Crc=", sal);

                string backup = Assert.Single(Directory.GetDirectories(Path.GetDirectoryName(dir), Path.GetFileName(dir) + "_old*"));
                Assert.Equal(before, File.ReadAllText(Path.Combine(backup, "Safety.splcproj")));
                Assert.Equal(oldGroup, File.ReadAllText(Path.Combine(backup, "Group1", "Group1.sal")));
            }
            finally
            {
                Directory.Delete(dir, true);
                foreach (string backup in Directory.GetDirectories(Path.GetDirectoryName(dir), Path.GetFileName(dir) + "_old*"))
                    Directory.Delete(backup, true);
            }
        }

        // A group file renamed as the shell renames it (the edit label of its node): the file
        // moves, the node and the saved project file take the new name.
        [Fact]
        public void GroupFileIsRenamedThroughItsEditLabel()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var sal = (SafetyFileNode)project.FirstChild.FirstChild;
                Assert.Equal(VSConstants.S_OK, ((IVsHierarchy)project).SetProperty(sal.ID, (int)__VSHPROPID.VSHPROPID_EditLabel, "Renamed.sal"));
                string renamed = Path.Combine(dir, "Group1", "Renamed.sal");
                Assert.Equal(File.ReadAllText(SafetyProjects.Template014), File.ReadAllText(renamed));
                Assert.False(File.Exists(Path.Combine(dir, "Group1", "Group1.sal")));
                Assert.Equal(renamed, sal.Url);

                Assert.Equal(VSConstants.S_OK, project.Save(file, 1, 0));
                Assert.Contains(@"<None Include=""Group1\Renamed.sal"" />", File.ReadAllText(file));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A group added as the shell adds a wizard item: the project runs the .vsz file
        // through Visual Studio's extensibility service, which runs the add-group wizard (015); a
        // name that is not C compliant is refused first, its message shown by the shell.
        [Fact]
        public void GroupIsAddedThroughTheGroupWizard()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var extensibility = new Microsoft.VisualStudio.Project.StandIn.Extensibility();
                extensibility.Register(typeof(TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass));
                var shell = new Microsoft.VisualStudio.Project.StandIn.Shell();
                shell.SetProperty((int)__VSSPROPID.VSSPROPID_InstallDirectory, dir);
                ((IServiceContainer)project.Package).AddService(typeof(EnvDTE.IVsExtensibility), extensibility);
                ((IServiceContainer)project.Package).AddService(typeof(IVsShell), shell);
                string vsz = Path.Combine(dir, "Group.vsz");
                File.WriteAllText(vsz, "VSWIZARD 7.0\nWizard=TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass\nParam=HSafetyPLC\nParam=GraphicalEditor\nParam=" +
                    Path.GetFullPath("TcTwinSafeGroupWizard/GraphicalEditor.xml") + "\n");

                // a name that is not C compliant is refused with its message in a message box (the
                // VS Shell library shows it on the shell's main thread: this one, for the add)
                var messages = new MessageBoxes();
                ((IServiceContainer)project.Package).AddService(typeof(SVsUIShell), messages.GetTransparentProxy());
                var result = new VSADDRESULT[1];
                Assert.Equal(VSConstants.E_FAIL, project.AddItem(VSConstants.VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD, "Group 2", 1, new[] { vsz }, IntPtr.Zero, result));
                Assert.Equal(VSADDRESULT.ADDRESULT_Failure, result[0]);
                Assert.Equal(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NotCCompliantFormatted_Message, "Group 2"), Assert.Single(messages.Texts));
                Assert.False(Directory.Exists(Path.Combine(dir, "Group 2")));

                Assert.Equal(VSConstants.S_OK, project.AddItem(VSConstants.VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD, "Group2", 1, new[] { vsz }, IntPtr.Zero, result));
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                string sal = Path.Combine(dir, "Group2", "Group2.sal");
                Assert.Contains("notes=\"Group2 of Safety", File.ReadAllText(sal));
                Assert.Equal(FolderType.TwinSafeGroup, Assert.IsType<SafetyFolderNode>(Assert.IsType<SafetyFileNode>(project.FindChild(sal)).Parent).Type);
                Assert.Contains(@"<None Include=""Group2\Group2.sal"" />", File.ReadAllText(file));
                Assert.NotNull(((Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group2"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A project saved by a newer editor is refused before anything in it is touched.
        [Fact]
        public void ProjectOfANewerVersionIsRefusedUntouched()
        {
            string file = SafetyProjects.Write("1.9.0.0", "Group1");
            try
            {
                string before = File.ReadAllText(file);
                SafetyProjectNode project = SafetyProjects.Load(file);
                Assert.Equal(VSConstants.OLE_E_PROMPTSAVECANCELLED, project.UpgradeProject((uint)__VSUPGRADEPROJFLAGS.UPF_SILENTMIGRATE));
                Assert.Equal(before, File.ReadAllText(file));
                Assert.False(File.Exists(file + ".old"));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // Renaming a group file onto another file of the group is refused; both files stay.
        [Fact]
        public void RenameOntoAnExistingFileIsRefused()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                File.WriteAllText(Path.Combine(dir, "Group1", "Other.sal"), "other");
                SafetyProjectNode project = SafetyProjects.Load(file);
                var sal = (SafetyFileNode)project.FirstChild.FirstChild;
                Assert.NotEqual(VSConstants.S_OK, sal.SetEditLabel("Other.sal"));
                Assert.Equal("other", File.ReadAllText(Path.Combine(dir, "Group1", "Other.sal")));
                Assert.True(File.Exists(Path.Combine(dir, "Group1", "Group1.sal")));
                Assert.Equal(Path.Combine(dir, "Group1", "Group1.sal"), sal.Url);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
