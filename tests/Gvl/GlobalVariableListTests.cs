/*
 * Builds a two-variable GlobalVariableList with usages on both sides and compares lists through
 * Describe, a string of each variable's id, name, comment and source and target usages. The tests
 * check that a save and load round trip keeps that string equal with the CRC accepted. They also
 * check that edits push items the UndoManager can undo and redo by id, and that
 * GlobalVariableListXmlCrcVerifier refuses altered files and, from format 1.0 on, files without a
 * CRC. Finally they check that QueryCanChangeCallback and the usage lists refuse additions.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization;
using Xunit;

namespace Tests.Gvl
{
    // A global variable list saved and loaded with its CRC, edited with undo, verified.
    public class GlobalVariableListTests
    {
        // the ports and IO pins of an application, as the editor hands them to the list
        private sealed class FbPort : IFbPortSpecifier
        {
            /// <summary>
            /// Immutable holders for what AddUsage receives. TargetAssignsValueToVariable picks the
            /// side, and the last test shows TargetUsages refusing a port with it set to true.
            /// </summary>
            public FbPort(Guid id, bool assigns) { FbPortId = id; TargetAssignsValueToVariable = assigns; }
            public Guid FbPortId { get; }
            public bool TargetAssignsValueToVariable { get; }
        }

        private sealed class GroupPort : IGroupPortSpecifier
        {
            public GroupPort(Guid id, bool assigns) { GroupPortId = id; TargetAssignsValueToVariable = assigns; }
            public Guid GroupPortId { get; }
            public bool TargetAssignsValueToVariable { get; }
        }

        private sealed class AliasIo : IAliasDeviceIoSpecifier
        {
            /// <summary>
            /// Describe writes the three ids as io{SdsId}.{ChannelId}.{FunctionId}, e.g. io5.1.7.
            /// </summary>
            public AliasIo(int sdsId, int channelId, int functionId, bool assigns) { SdsId = sdsId; ChannelId = channelId; FunctionId = functionId; TargetAssignsValueToVariable = assigns; }
            public int SdsId { get; }
            public int ChannelId { get; }
            public int FunctionId { get; }
            public bool TargetAssignsValueToVariable { get; }
        }

        /// <summary>
        /// New ids each run; they only need to match between a list and its reloaded copy within
        /// one run.
        /// </summary>
        private static readonly Guid InPort = Guid.NewGuid(), OutPort = Guid.NewGuid(), Group = Guid.NewGuid();

        private static GlobalVariableList MakeList()
        {
            // The callback answers true, so Add, renaming and new variables are allowed. When it
            // answers false, Add throws and AddNewVariable returns null.
            var list = new GlobalVariableList { QueryCanChangeCallback = () => true };
            var start = new GlobalVariable("Start");
            list.Add(start);
            start.Comment = "start button";
            // Start gets one usage per side: the IO function with true and the input port with
            // false. AddUsage returns true for a first usage on the fitting side.
            Assert.True(start.AddUsage(new AliasIo(5, 1, 7, true)));
            Assert.True(start.AddUsage(new FbPort(InPort, false)));
            var stop = new GlobalVariable("Stop");
            list.Add(stop);
            // Stop gets an output port and a group port, so loaded[1].IsInUse holds.
            Assert.True(stop.AddUsage(new FbPort(OutPort, true)));
            Assert.True(stop.AddUsage(new GroupPort(Group, false)));
            return list;
        }

        private static string Describe(GlobalVariableList list)
        {
            // Variables are joined by ';', fields by '|' and usages by ','; a variable with no
            // usages gives "src:|tgt:".
            return string.Join(";", list.Select(v => string.Format("{0}|{1}|{2}|src:{3}|tgt:{4}", v.Id, v.Name, v.Comment,
                string.Join(",", v.SourceUsages.Select(Describe)), string.Join(",", v.TargetUsages.Select(Describe)))));
        }

        private static string Describe(GlobalVariableUsage u)
        {
            var fb = u as GlobalVariableFbPortUsage;
            var gp = u as GlobalVariableGroupPortUsage;
            var io = u as GlobalVariableAliasDeviceIoUsage;
            // Anything that is neither an FB port nor a group port usage is read as an alias IO
            // usage.
            return fb != null ? "fb" + fb.FbPortId : gp != null ? "gp" + gp.GroupPortId : string.Format("io{0}.{1}.{2}", io.SdsId, io.ChannelId, io.FunctionId);
        }

        [Fact]
        public void SavedListLoadsBackEqualWithCrcChecked()
        {
            var list = MakeList();
            MemoryStream saved = list.SaveToMemoryStream();

            var loaded = GlobalVariableList.CreateFromMemoryStream(saved);
            Assert.False(loaded.FileCrcMismatch);
            Assert.Equal(list.Id, loaded.Id);
            Assert.Equal(2, loaded.Count);
            Assert.Equal(Describe(list), Describe(loaded));
            Assert.Contains("io5.1.7", Describe(loaded));
            Assert.Equal("start button", loaded[0].Comment);
            // After loading, the source usage's display name shows its variable's name.
            Assert.Equal("Start", loaded[0].SourceUsages.Single().DisplayName);
            Assert.True(loaded[1].IsInUse);

            var reloaded = new GlobalVariableList();
            reloaded.LoadFromMemoryStream(saved);
            Assert.Equal(Describe(list), Describe(reloaded));
        }

        [Fact]
        public void EditIsUndoneAndRedone()
        {
            var list = MakeList();
            Guid lastUndo = Guid.Empty, lastRedo = Guid.Empty;
            // The handlers keep the id of the item last pushed on each stack, which the Undo and
            // Redo calls then take.
            list.UndoManager.UndoStackAdded += (s, e) => lastUndo = e.ItemId;
            list.UndoManager.RedoStackAdded += (s, e) => lastRedo = e.ItemId;

            list[0].Name = "Run";
            Assert.NotEqual(Guid.Empty, lastUndo);

            list.UndoManager.Undo(lastUndo);
            Assert.Equal("Start", list[0].Name);
            // Undo moves the item to the redo stack under the same id.
            Assert.Equal(lastUndo, lastRedo);

            list.UndoManager.Redo(lastRedo);
            Assert.Equal("Run", list[0].Name);

            // removing a variable is undone by putting it back where it was
            var stop = list[1];
            list.Remove(stop);
            // Remove pushed a new undo item, so lastUndo now names the removal, and undoing it
            // puts the same instance back at index 1.
            list.UndoManager.Undo(lastUndo);
            Assert.Same(stop, list[1]);
        }

        private static XmlDocument Document(MemoryStream stream)
        {
            var doc = new XmlDocument();
            // Loads from a copy of the bytes; ToArray ignores the stream's position, so the
            // verifier neither depends on it nor moves it.
            doc.Load(new MemoryStream(stream.ToArray()));
            return doc;
        }

        [Fact]
        public void TamperedFileIsRefused()
        {
            var saved = MakeList().SaveToMemoryStream();
            var verifier = new GlobalVariableListXmlCrcVerifier(new Version(1, 0));
            Assert.True(verifier.Verify(Document(saved)));

            string text = Encoding.UTF8.GetString(saved.ToArray());
            // The saved CRC stays as it was, so the changed comment alone makes the check fail.
            var tampered = new MemoryStream(Encoding.UTF8.GetBytes(text.Replace("start button", "stop button")));
            Assert.False(verifier.Verify(Document(tampered)));
            // A mismatch does not stop loading; the list comes back flagged instead.
            Assert.True(GlobalVariableList.CreateFromMemoryStream(tampered).FileCrcMismatch);
        }

        [Fact]
        public void MissingCrcIsAcceptedOnlyBeforeFormatOne()
        {
            var doc = new XmlDocument();
            // A minimal document with no CRC: the verifier for 0.9 accepts it and the one for 1.0
            // refuses it.
            doc.LoadXml("<GlobalVariables Id=\"" + Guid.NewGuid() + "\"><Variable Id=\"" + Guid.NewGuid() + "\"><Name>A</Name></Variable></GlobalVariables>");
            Assert.True(new GlobalVariableListXmlCrcVerifier(new Version(0, 9)).Verify(doc));
            Assert.False(new GlobalVariableListXmlCrcVerifier(new Version(1, 0)).Verify(doc));
        }

        [Fact]
        public void NewVariablesGetFreeNamesAndDuplicateTargetsAreRefused()
        {
            var list = MakeList();
            IVariableContainer container = list;
            Assert.True(container.CanAddNewVariable());
            // New variables get the name VariableN with the first free N, here 1 and then 2.
            var first = container.AddNewVariable();
            var second = container.AddNewVariable();
            Assert.Equal("Variable1", first.Name);
            Assert.Equal("Variable2", second.Name);

            // the same port once more, or a port on the wrong side, adds nothing
            Assert.False(list[1].AddUsage(new GroupPort(Group, false)));
            Assert.False(list[1].TargetUsages.AddUsage(new FbPort(Guid.NewGuid(), true)));

            // a list nobody allows to change stays as it is
            list.QueryCanChangeCallback = () => false;
            Assert.Null(container.AddNewVariable());
            Assert.Throws<InvalidOperationException>(() => list.Add(new GlobalVariable("Late")));
            // Two from MakeList plus two new ones; the refused calls added nothing.
            Assert.Equal(4, list.Count);
        }
    }
}
