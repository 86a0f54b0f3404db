using System;
using System.IO;
using System.Linq;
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
    }
}
