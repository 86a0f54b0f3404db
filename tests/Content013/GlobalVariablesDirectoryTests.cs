using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Tests.Project013;
using Xunit;

namespace Tests.Content013
{
    // Global variable lists in the project: the project's GlobalVariablesDirectory (made as the node's
    // InitializeForOuter makes it; under Mono the node is loaded without its handlers) over the
    // project's file nodes. A GVL is added as the add-GVL command prepares one (a list
    // written to a temp file, the directory's next free name, the project's AddItem), opened
    // when the project is opened again, a variable renamed on the edit copy and saved. (The command
    // adds with OPENFILE and its item name, which the project stand-in names after the source, so
    // the list comes in as the add-item dialog's templates do.) A list added to the open project
    // joins the project's own directory as it is added.
    public class GlobalVariablesDirectoryTests
    {
        [Fact]
        public void AGvlOfTheProjectIsOpenedThroughTheDirectoryAndAVariableRenamed()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var group = (SafetyFolderNode)project.FirstChild;
                string source = Path.GetTempFileName();
                var list = new GlobalVariableList { QueryCanChangeCallback = () => true };
                list.Add(new GlobalVariable("Start"));
                FileModelSerializingHelper.Save(list, source);
                Assert.Empty(project.GlobalVariablesDirectory.GlobalVariableLists);
                string name = project.GlobalVariablesDirectory.CreateUniqueNewFilename(group);
                Assert.Equal("GVL1.sgvl", name);
                var result = new VSADDRESULT[1];
                project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, name, 1, new[] { source }, IntPtr.Zero, result);
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                // the open project's own directory took the added list
                Assert.Equal("Start", project.GlobalVariablesDirectory.GlobalVariableLists.Single().Single().Name);
                Assert.Equal("GVL2.sgvl", project.GlobalVariablesDirectory.CreateUniqueNewFilename(group));
                project.Save(file, 1, 0);

                // the project opened again: its directory opens the list of the GVL's file node
                project = SafetyProjects.Load(file);
                group = (SafetyFolderNode)project.FirstChild;
                var directory = new GlobalVariablesDirectory(project);
                var node = Assert.IsType<SafetyFileNode>(project.FindChild(Path.Combine(dir, "Group1", name)));

                GlobalVariableList saved = directory.GetFileModel(node);
                Assert.Equal(Path.Combine("Group1", "GVL1.sgvl"), saved.VariableContainerName);
                Assert.Equal("GVL2.sgvl", directory.CreateUniqueNewFilename(group));

                GlobalVariableList edit = directory.GetFileModel(node, true);
                edit.QueryCanChangeCallback = () => true;
                Guid id = edit.Single().Id;
                edit.Single().Name = "Go";
                Assert.Equal("Go", directory.GetLatestGlobalVariable(id).Name);
                Assert.Equal("Start", directory.GetGlobalVariable(id).Name);

                directory.Save(edit);
                Assert.Equal("Go", directory.GetGlobalVariable(id).Name);
                Assert.Equal("Go", FileModelSerializingHelper.Load<GlobalVariableList>(node.Url).Single().Name);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The find text of a GVL document made before it is registered with the project: its first
        // read loads the list, and a variable renamed afterwards shows in the next read.
        [Fact]
        public void TheFindTextOfALazilyLoadedGvlFollowsARename()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var group = (SafetyFolderNode)project.FirstChild;
                string source = Path.GetTempFileName();
                var list = new GlobalVariableList { QueryCanChangeCallback = () => true };
                list.Add(new GlobalVariable("Start"));
                FileModelSerializingHelper.Save(list, source);
                var result = new VSADDRESULT[1];
                project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "GVL1.sgvl", 1, new[] { source }, IntPtr.Zero, result);
                var node = Assert.IsType<SafetyFileNode>(project.FindChild(Path.Combine(dir, "Group1", "GVL1.sgvl")));

                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(ILocalRegistry), new OleUndoRegistry());
                GlobalVariableListDocData doc = GlobalVariableListDocData.Create(project.Package, node.Url);
                Assert.Null(doc.GlobalVariableList);
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).OnRegisterDocData(1, project, node.ID));
                Func<string> firstLine = () =>
                {
                    doc.TextBuffer.GetLineCount(out int count);
                    doc.TextBuffer.GetLengthOfLine(0, out int length);
                    doc.TextBuffer.GetLineText(0, 0, 0, length, out string text);
                    return text;
                };
                Assert.Equal("Start", firstLine());

                doc.GlobalVariableList.QueryCanChangeCallback = () => true;
                doc.GlobalVariableList.Single().Name = "Go";
                Assert.Equal("Go", firstLine());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The shell's local registry as far as a doc data's undo manager needs it: CreateInstance
        // gives an OLE undo manager that keeps nothing.
        private class OleUndoRegistry : ILocalRegistry2, Microsoft.VisualStudio.OLE.Interop.IOleUndoManager
        {
            public int CreateInstance(Guid clsid, object punkOuter, ref Guid riid, uint dwFlags, out IntPtr ppvObj)
            {
                ppvObj = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(this);
                return VSConstants.S_OK;
            }
            int ILocalRegistry.GetClassObjectOfClsid(ref Guid clsid, uint dwFlags, IntPtr lpReserved, ref Guid riid, out IntPtr ppv) { ppv = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
            int ILocalRegistry2.GetClassObjectOfClsid(ref Guid clsid, uint dwFlags, IntPtr lpReserved, ref Guid riid, IntPtr ppv) { return VSConstants.E_NOTIMPL; }
            public int GetLocalRegistryRoot(out string root) { root = null; return VSConstants.E_NOTIMPL; }
            public int GetTypeLibOfClsid(Guid clsid, out System.Runtime.InteropServices.ComTypes.ITypeLib lib) { lib = null; return VSConstants.E_NOTIMPL; }
            public void Add(Microsoft.VisualStudio.OLE.Interop.IOleUndoUnit unit) { }
            public int Close(Microsoft.VisualStudio.OLE.Interop.IOleParentUndoUnit unit, int commit) { return VSConstants.S_OK; }
            public void DiscardFrom(Microsoft.VisualStudio.OLE.Interop.IOleUndoUnit unit) { }
            public void Enable(int enable) { }
            public void EnumRedoable(out Microsoft.VisualStudio.OLE.Interop.IEnumOleUndoUnits units) { units = null; }
            public void EnumUndoable(out Microsoft.VisualStudio.OLE.Interop.IEnumOleUndoUnits units) { units = null; }
            public void GetLastRedoDescription(out string text) { text = null; }
            public void GetLastUndoDescription(out string text) { text = null; }
            public int GetOpenParentState(out uint state) { state = 0; return VSConstants.S_OK; }
            public void Open(Microsoft.VisualStudio.OLE.Interop.IOleParentUndoUnit unit) { }
            public void RedoTo(Microsoft.VisualStudio.OLE.Interop.IOleUndoUnit unit) { }
            public void UndoTo(Microsoft.VisualStudio.OLE.Interop.IOleUndoUnit unit) { }
        }
    }
}
