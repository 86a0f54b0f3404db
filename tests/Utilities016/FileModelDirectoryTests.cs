using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Xunit;

namespace Tests.Utilities016
{
    // Part 016's FileModelDirectory over the file nodes of a project read from its MSBuild file:
    // every matching node's model loaded, edited on a clone, saved in place and taken back.
    public class FileModelDirectoryTests
    {
        private sealed class TestProject : ProjectNode { }

        private sealed class TextModel : IFileModel
        {
            public string Text;
            public Func<bool> QueryCanChangeCallback { get; set; }
            public MemoryStream SaveToMemoryStream() => new MemoryStream(Encoding.UTF8.GetBytes(Text));
            public void LoadFromMemoryStream(MemoryStream memStream) => Text = Encoding.UTF8.GetString(memStream.ToArray());
            public object Clone() => new TextModel { Text = Text };
        }

        private sealed class TextModelDirectory : FileModelDirectory<TextModel>
        {
            public TextModelDirectory(ProjectNode project) : base(project) { }
            protected override bool IsFileModelNode(FileNode candidate) => Path.GetExtension(candidate.Url) == ".txtm";
            protected override TextModel LoadFileModel(FileNode candidate)
            {
                var model = new TextModel();
                model.LoadFromMemoryStream(new MemoryStream(File.ReadAllBytes(candidate.Url)));
                return model;
            }
            protected override TextModel ReloadFileModel(TextModel fileModel, FileNode candidate) => LoadFileModel(candidate);
            protected override void SaveFileModel(TextModel fileModel, string filename) => File.WriteAllBytes(filename, fileModel.SaveToMemoryStream().ToArray());
            public override void AdaptTemplate(string filename) { }
            public override string CreateUniqueNewFilename(HierarchyNode parent) => null;
        }

        private static TestProject LoadProject(out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "G1"));
            File.WriteAllText(Path.Combine(dir, "G1", "a.txtm"), "alpha");
            File.WriteAllText(Path.Combine(dir, "G1", "b.txtm"), "beta");
            File.WriteAllText(Path.Combine(dir, "G1", "c.other"), "gamma");
            File.WriteAllText(Path.Combine(dir, "p.splcproj"),
                "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup>" +
                "<Folder Include=\"G1\\\" /><None Include=\"G1\\a.txtm\" /><None Include=\"G1\\b.txtm\" /><None Include=\"G1\\c.other\" />" +
                "</ItemGroup></Project>");
            var project = new TestProject();
            Guid iid = Guid.Empty;
            project.Load(Path.Combine(dir, "p.splcproj"), null, null, 0, ref iid, out _);
            return project;
        }

        [Fact]
        public void LoadsEditsAndSavesTheModelsOfTheProjectsFileNodes()
        {
            var project = LoadProject(out string dir);
            var nodeA = (FileNode)project.FindChild(Path.Combine(dir, "G1", "a.txtm"));
            var nodeB = (FileNode)project.FindChild(Path.Combine(dir, "G1", "b.txtm"));
            var nodeC = (FileNode)project.FindChild(Path.Combine(dir, "G1", "c.other"));
            var directory = new TextModelDirectory(project);
            var saved = new List<string>();
            directory.ItemSaved += (s, e) => saved.Add(((TextModel)e.OldItem).Text + "->" + ((TextModel)e.NewItem).Text);

            Assert.Equal("alpha", directory.GetFileModel(nodeA).Text);
            Assert.Equal("beta", directory.GetFileModel(nodeB.ID).Text);
            Assert.Null(directory.GetFileModel(nodeC));

            TextModel edit = directory.GetFileModel(nodeA, true);
            Assert.NotSame(directory.GetFileModel(nodeA), edit);
            Assert.Same(edit, directory.GetFileModel(nodeA.ID, true));
            edit.Text = "changed";
            Assert.Equal("alpha", directory.GetFileModel(nodeA).Text);
            Assert.Same(nodeA, directory.GetFileNode(edit));

            directory.Save(edit);

            Assert.Equal("changed", File.ReadAllText(nodeA.Url));
            Assert.Equal("changed", directory.GetFileModel(nodeA).Text);
            Assert.Equal(new[] { "alpha->changed" }, saved);

            directory.EndEdit(edit);
            Assert.NotSame(edit, directory.GetFileModel(nodeA, true));
        }

        [Fact]
        public void SavingTheSavedModelWritesNothing()
        {
            var project = LoadProject(out string dir);
            var nodeB = (FileNode)project.FindChild(Path.Combine(dir, "G1", "b.txtm"));
            var directory = new TextModelDirectory(project);

            TextModel savedModel = directory.GetFileModel(nodeB);
            savedModel.Text = "not saved";
            directory.Save(nodeB);
            directory.Save(savedModel);

            Assert.Equal("beta", File.ReadAllText(nodeB.Url));
        }
    }
}
