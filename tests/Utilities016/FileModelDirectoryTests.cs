/*
 * Tests a directory of global variable lists built over a real project loaded from an MSBuild
 * file, plus undo units built from a list's undo manager. LoadProject writes two .sgvl files and
 * an empty .sal file, along with a project that lists them and a Missing.sgvl that has no file.
 * GvlDirectory claims only .sgvl nodes and loads them through FileModelSerializingHelper,
 * returning null for an absent file. The tests check the split between the saved list from
 * GetFileModel and the clone handed out for editing, what Save and SaveAs write, how Add treats a
 * node already listed, and undo and redo of a rename.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Xunit;

namespace Tests.Utilities016
{
    // Part 016's editor base over a project read from its MSBuild file: FileModelDirectory keeps the
    // global variable lists of the project's file nodes (loaded, edited on a clone, saved in place),
    // and UndoUnit is what the shell's undo stack holds for a change of a list.
    // The project is read through MSBuild's evaluation; it runs apart from the parallel tests.
    [CollectionDefinition(nameof(FileModelDirectoryTests), DisableParallelization = true)]
    public class FileModelDirectoryCollection { }

    [Collection(nameof(FileModelDirectoryTests))]
    public class FileModelDirectoryTests
    {
        /// <summary>
        /// Nothing is overridden; the type only makes ProjectNode's Load callable.
        /// </summary>
        private sealed class TestProject : ProjectNode { }

        // Loads and saves the lists the way the safety project's directory does.
        private sealed class GvlDirectory : FileModelDirectory<GlobalVariableList>
        {
            public GvlDirectory(ProjectNode project) : base(project) { }
            /// <summary>
            /// This yields the editing clone where one exists, as the first test's Contains check
            /// shows.
            /// </summary>
            public IEnumerable<GlobalVariableList> Latest => GetEntriesPrefiltered(EntryRequest.ReloadedLatest).Select(e => e.FileModel);
            /// <summary>
            /// Lists nodes whose load produced no model; after LoadProject that is only
            /// Missing.sgvl.
            /// </summary>
            public IEnumerable<FileNode> LoadingFailed => GetEntriesPrefiltered(loadedFileModelAndName: false).Select(e => e.FileNode);
            protected override bool IsFileModelNode(FileNode candidate) => Path.GetExtension(candidate.Url) == ".sgvl";
            protected override GlobalVariableList LoadFileModel(FileNode candidate)
                => File.Exists(candidate.Url) ? FileModelSerializingHelper.Load<GlobalVariableList>(candidate.Url) : null;
            protected override GlobalVariableList ReloadFileModel(GlobalVariableList fileModel, FileNode candidate) => LoadFileModel(candidate);
            protected override void SaveFileModel(GlobalVariableList fileModel, string filename) => FileModelSerializingHelper.Save(fileModel, filename);
            public override void AdaptTemplate(string filename) { }
            public override string CreateUniqueNewFilename(HierarchyNode parent) => null;
        }

        private static GlobalVariableList List(params string[] names)
        {
            // Every list the tests change gets a callback returning true before Add or a rename,
            // including clones and lists loaded from file.
            var list = new GlobalVariableList { QueryCanChangeCallback = () => true };
            foreach (string name in names) list.Add(new GlobalVariable(name));
            return list;
        }

        private static TestProject LoadProject(out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "G1"));
            FileModelSerializingHelper.Save(List("Start", "Stop"), Path.Combine(dir, "G1", "GVL1.sgvl"));
            FileModelSerializingHelper.Save(List("Reset"), Path.Combine(dir, "G1", "GVL2.sgvl"));
            // The .sal node is listed but not claimed, so GetFileModel returns null for it.
            File.WriteAllText(Path.Combine(dir, "G1", "G1.sal"), "");
            File.WriteAllText(Path.Combine(dir, "p.splcproj"),
                "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup>" +
                "<Folder Include=\"G1\\\" /><None Include=\"G1\\GVL1.sgvl\" /><None Include=\"G1\\GVL2.sgvl\" />" +
                "<None Include=\"G1\\Missing.sgvl\" /><None Include=\"G1\\G1.sal\" /></ItemGroup></Project>");
            var project = new TestProject();
            Guid iid = Guid.Empty;
            // There is no factory or parent hierarchy; iid is passed by reference because the
            // signature requires it.
            project.Load(Path.Combine(dir, "p.splcproj"), null, null, 0, ref iid, out _);
            return project;
        }

        private static string[] Names(GlobalVariableList list) => list.Select(v => v.Name).ToArray();

        [Fact]
        public void LoadsEditsAndSavesTheListsOfTheProjectsFileNodes()
        {
            var project = LoadProject(out string dir);
            var gvl1 = (FileNode)project.FindChild(Path.Combine(dir, "G1", "GVL1.sgvl"));
            var gvl2 = (FileNode)project.FindChild(Path.Combine(dir, "G1", "GVL2.sgvl"));
            var directory = new GvlDirectory(project);
            var saved = new List<string>();
            // Records each save as old names -> new names, so one save of an edit appears as a
            // single entry.
            directory.ItemSaved += (s, e) => saved.Add(string.Join(",", Names((GlobalVariableList)e.OldItem)) + "->" + string.Join(",", Names((GlobalVariableList)e.NewItem)));

            Assert.Equal(new[] { "Start", "Stop" }, Names(directory.GetFileModel(gvl1)));
            Assert.Equal(new[] { "Reset" }, Names(directory.GetFileModel(gvl2.ID)));
            Assert.Null(directory.GetFileModel((FileNode)project.FindChild(Path.Combine(dir, "G1", "G1.sal"))));
            Assert.Equal(new[] { "Missing.sgvl" }, directory.LoadingFailed.Select(n => n.Caption));

            // Passing true asks for the editing clone. Asking again by node id returns the same
            // clone, and the saved list stays unchanged until Save.
            GlobalVariableList edit = directory.GetFileModel(gvl1, true);
            Assert.NotSame(directory.GetFileModel(gvl1), edit);
            Assert.Same(edit, directory.GetFileModel(gvl1.ID, true));
            edit.QueryCanChangeCallback = () => true;
            edit.Add(new GlobalVariable("EStop"));
            Assert.Equal(new[] { "Start", "Stop" }, Names(directory.GetFileModel(gvl1)));
            Assert.Contains(edit, directory.Latest);

            // Writes the clone to the node's file and makes it the saved model that GetFileModel
            // returns.
            directory.Save(edit);

            Assert.Equal(new[] { "Start", "Stop", "EStop" }, Names(FileModelSerializingHelper.Load<GlobalVariableList>(gvl1.Url)));
            Assert.Equal(new[] { "Start", "Stop", "EStop" }, Names(directory.GetFileModel(gvl1)));
            Assert.Equal(new[] { "Start,Stop->Start,Stop,EStop" }, saved);

            // Ending the edit drops the clone, so the next request for editing gets a new one.
            directory.EndEdit(edit);
            Assert.NotSame(edit, directory.GetFileModel(gvl1, true));
        }

        [Fact]
        public void SavingTheSavedListWritesNothing()
        {
            var project = LoadProject(out string dir);
            var gvl2 = (FileNode)project.FindChild(Path.Combine(dir, "G1", "GVL2.sgvl"));
            var directory = new GvlDirectory(project);

            GlobalVariableList savedList = directory.GetFileModel(gvl2);
            savedList.QueryCanChangeCallback = () => true;
            savedList.Add(new GlobalVariable("NotSaved"));
            // With no edit open, saving by node and saving the saved list itself both leave the
            // file as loaded, even though the in-memory list holds NotSaved.
            directory.Save(gvl2);
            directory.Save(savedList);

            Assert.Equal(new[] { "Reset" }, Names(FileModelSerializingHelper.Load<GlobalVariableList>(gvl2.Url)));
        }

        // Saving by node or item id writes the list being edited, as saving the list itself does.
        [Fact]
        public void SavingByNodeOrItemIdWritesTheEditedList()
        {
            var project = LoadProject(out string dir);
            var gvl2 = (FileNode)project.FindChild(Path.Combine(dir, "G1", "GVL2.sgvl"));
            var directory = new GvlDirectory(project);
            GlobalVariableList edit = directory.GetFileModel(gvl2, true);
            edit.QueryCanChangeCallback = () => true;
            edit.Add(new GlobalVariable("EStop"));
            string copy = Path.Combine(dir, "copy.sgvl");

            // While an edit is open, both Save by node and SaveAs by item id write the clone, not
            // the saved list.
            directory.Save(gvl2);
            directory.SaveAs(gvl2.ID, copy);

            Assert.Equal(new[] { "Reset", "EStop" }, Names(FileModelSerializingHelper.Load<GlobalVariableList>(gvl2.Url)));
            Assert.Equal(new[] { "Reset", "EStop" }, Names(directory.GetFileModel(gvl2)));
            Assert.Equal(new[] { "Reset", "EStop" }, Names(FileModelSerializingHelper.Load<GlobalVariableList>(copy)));
        }

        // A listed node added again (its file written since) is loaded into its entry, announced
        // once, and not listed twice.
        [Fact]
        public void AddingAListedNodeKeepsOneEntry()
        {
            var project = LoadProject(out string dir);
            var missing = (FileNode)project.FindChild(Path.Combine(dir, "G1", "Missing.sgvl"));
            var directory = new GvlDirectory(project);
            var added = new List<FileNode>();
            directory.ItemAdded += (s, e) => added.Add((FileNode)e.HierarchyNode);
            // The file is written after the project was loaded, so the node is still in
            // LoadingFailed until Add loads it.
            FileModelSerializingHelper.Save(List("EStop"), missing.Url);

            directory.Add(missing);

            Assert.Empty(directory.LoadingFailed);
            Assert.Equal(new[] { "Start,Stop", "Reset", "EStop" }, directory.Latest.Select(l => string.Join(",", Names(l))));
            Assert.Equal(new[] { missing }, added);
        }

        [Fact]
        public void UndoUnitsOfTheShellUndoAndRedoAListChange()
        {
            var list = List("Start");
            list.UndoManager = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel.UndoManager();
            var units = new List<UndoUnit>();
            // Each push onto a stack is wrapped in a unit; the last argument tells whether its
            // next Do undoes (true) or redoes.
            list.UndoManager.UndoStackAdded += (s, e) => units.Add(new UndoUnit((IUndoManager)s, e.ItemId, e.ItemName, true));
            list.UndoManager.RedoStackAdded += (s, e) => units.Add(new UndoUnit((IUndoManager)s, e.ItemId, e.ItemName, false));

            list.First().Name = "Go";
            UndoUnit undo = units.Single();
            undo.GetDescription(out string description);
            Assert.False(string.IsNullOrEmpty(description));

            // Undoing the rename pushes onto the redo stack, which adds a second unit;
            // units.Last() then picks that unit.
            undo.Do(null);
            Assert.Equal(new[] { "Start" }, Names(list));
            UndoUnit redo = units.Last();
            Assert.False(redo.NextDoIsUndo);

            redo.Do(null);
            Assert.Equal(new[] { "Go" }, Names(list));
        }
    }
}
