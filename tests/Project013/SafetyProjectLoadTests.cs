using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Host;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Project013
{
    /// <summary>
    /// A safety project for tests, made as the host makes it: the host's system manager with the
    /// nested node under SAFETY, the editor's package holding Visual Studio's file change and
    /// query edit/save services, and the project created by the package's SafetyProjectFactory
    /// (node nested under the host's node, given the package, sited on it, InitializeForOuter:
    /// loaded from its file, its handlers made). The package is not sited (the VS Shell library
    /// needs WPF), so its Initialize's target system settings (and, where asked, its alias device
    /// prototype directory) are set as Initialize sets them.
    /// </summary>
    internal static class SafetyProjects
    {
        public const string Template014 = "TcSafePlcWizard/Group.sal";

        public static SafetyProjectNode Load(string projectFile, SystemManager sysMan = null, bool aliasDevicePrototypes = false)
        {
            sysMan = sysMan ?? new SystemManager();
            var nested = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(Path.GetFileNameWithoutExtension(projectFile));

            var package = (Microsoft.VisualStudio.Shell.Package)Activator.CreateInstance(typeof(SafetyProjectFactory).Assembly.GetType(
                "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true), true);
            ((IServiceContainer)package).AddService(typeof(SVsFileChangeEx), new FileChangeService());
            ((IServiceContainer)package).AddService(typeof(SVsQueryEditQuerySave), new QueryEditQuerySave());
            ((IServiceContainer)package).AddService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider), package);
            package.GetType().GetField("mTargetSystemTemplateSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, new TargetSystemTemplateSettings(package));
            package.GetType().GetField("mProjects", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, Activator.CreateInstance(
                package.GetType().GetField("mProjects", BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            if (aliasDevicePrototypes)
            {
                package.GetType().GetMethod("InitializeAliasDevicePrototypeDirectory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, null);
            }

            SafetyProjectNode project = new SafetyProjectFactory(package).CreateProject(sysMan, (int)nested.TreeItemId, projectFile);
            nested.NestedProject = project;
            return project;
        }

        /// <summary>A project folder with a project file of the new-project template's form (014) and its group.</summary>
        public static string Write(string version, params string[] groups)
        {
            string dir = Path.Combine(Path.GetTempPath(), "safetyproject-" + Guid.NewGuid().ToString("N"));
            string items = string.Empty;
            foreach (string group in groups)
            {
                Directory.CreateDirectory(Path.Combine(dir, group));
                File.WriteAllText(Path.Combine(dir, group, group + ".sal"), File.ReadAllText(Template014).Replace("<safetyApplication ", "<safetyApplication dslVersion=\"1.0.0.0\" "));
                items += string.Format("    <Folder Include=\"{0}\" />\n    <None Include=\"{0}\\{0}.sal\" />\n", group);
            }
            string file = Path.Combine(dir, "Safety.splcproj");
            var config = new MemoryStream();
            using (var writer = new TargetSystemConfigXmlCrcWriter(config))
            {
                writer.WriteStartElement("TargetSystemConfig");
                writer.WriteAttributeString("Version", "1.5");
                foreach (string[] element in new[] { new[] { "TargetSystemType", "HSafetyPLC" }, new[] { "TargetSystemSubType", "EL6910" },
                    new[] { "IsExternalDevice", "false" }, new[] { "TargetSystemObjectId", "" }, new[] { "TargetSystemObjectName", "" },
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
                "  <ItemGroup>\n" + items + "  </ItemGroup>\n</Project>\n");
            return file;
        }
    }

    // J21: the nested safety project loads from its project file (groups as group folders, their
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
                Assert.Equal(File.ReadAllText(SafetyProjects.Template014), File.ReadAllText(second));
                Assert.IsType<SafetyFileNode>(project.FindChild(second));

                Assert.Equal(VSConstants.S_OK, project.DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage, sal.ID));
                Assert.False(File.Exists(Path.Combine(dir, "Group1", "Group1.sal")));
                Assert.Null(project.NodeFromItemId(sal.ID));

                Assert.Equal(VSConstants.S_OK, project.Save(file, 1, 0));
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
