using System;
using System.ComponentModel.Design;
using System.IO;
using Host;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Xunit;

namespace Tests.Project013
{
    /// <summary>
    /// A loaded safety project for tests: the host's system manager with the nested node under
    /// SAFETY, the editor's package holding Visual Studio's file change and query edit/save
    /// services, and the project node made as SafetyProjectFactory.CreateProject makes it
    /// (nested under the host's node, given the package, sited on it) and loaded from its file.
    /// Under Mono the package can't be sited (the VS Shell library needs WPF) and the node's
    /// InitializeForOuter can't be compiled (it names the hardware target configurations, whose
    /// base holds a WPF login view), so the node is loaded through its own Load, which
    /// InitializeForOuter hands the file to first; its handlers (target system, alias devices,
    /// application language) are not made.
    /// </summary>
    internal static class SafetyProjects
    {
        public const string Template014 = "TcSafePlcWizard/Group.sal";

        public static SafetyProjectNode Load(string projectFile, SystemManager sysMan = null)
        {
            sysMan = sysMan ?? new SystemManager();
            var nested = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(Path.GetFileNameWithoutExtension(projectFile));

            var package = (Microsoft.VisualStudio.Shell.Package)Activator.CreateInstance(typeof(SafetyProjectFactory).Assembly.GetType(
                "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true), true);
            ((IServiceContainer)package).AddService(typeof(SVsFileChangeEx), new FileChangeService());
            ((IServiceContainer)package).AddService(typeof(SVsQueryEditQuerySave), new QueryEditQuerySave());

            var project = new SafetyProjectNode(sysMan, (int)nested.TreeItemId);
            project.Package = package;
            project.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)package);
            Guid iid = typeof(IVsHierarchy).GUID;
            int canceled;
            project.Load(projectFile, Path.GetDirectoryName(projectFile), Path.GetFileNameWithoutExtension(projectFile), (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out canceled);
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
                File.Copy(Template014, Path.Combine(dir, group, group + ".sal"));
                items += string.Format("    <Folder Include=\"{0}\" />\n    <None Include=\"{0}\\{0}.sal\" />\n", group);
            }
            string file = Path.Combine(dir, "Safety.splcproj");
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
