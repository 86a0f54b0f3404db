using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Tests.Project013;
using Xunit;
using SubType = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice.StandardAliasDeviceSubType;

namespace Tests.Alias013
{
    // Sorting in a loaded project: a group's alias device folder (made as the safe motion
    // wizard makes it, through CreateFolderNodes) with two subfolders and three standard devices
    // from the prototypes' item templates. The sort commands set the folder's sort mode (their
    // first step, the selection: Marshal.GetTypedObjectForIUnknown on the selected hierarchy
    // crashes Mono, so that step is followed); the mode re-sorts the folder, is kept in the
    // project file and sorts the folder again when the project loads.
    public class AliasDeviceSortTests
    {
        private static string Order(HierarchyNode folder)
        {
            var names = new System.Collections.Generic.List<string>();
            for (HierarchyNode n = folder.FirstChild; n != null; n = n.NextSibling) names.Add(n.Caption);
            return string.Join(",", names);
        }

        [Fact]
        public void AliasDevicesFollowTheFolderSortModeWhichTheProjectKeeps()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                var prototypes = SafetyProjects.Prototypes(project, Path.Combine(dir, "Templates"));

                string devicesPath = Path.Combine("Group1", global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices);
                var devices = (SafetyFolderNode)project.CreateFolderNodes(devicesPath);
                Assert.Equal(FolderType.FSOEDevices, devices.Type);
                foreach (string sub in new[] { "West", "East" })
                {
                    var folder = (SafetyFolderNode)project.CreateFolderNodes(Path.Combine(devicesPath, sub));
                    Assert.Equal(FolderType.FSOEDevicesSubFolder, folder.Type);
                    folder.CreateDirectory();
                }
                foreach (var d in new[] { Tuple.Create("Zeta", SubType.In_1), Tuple.Create("Alpha", SubType.In_1), Tuple.Create("Mid", SubType.Out_1) })
                {
                    string template = prototypes.GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.Standard, (int)d.Item2, 0));
                    Assert.Equal(VSConstants.S_OK, project.AddItem(devices.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, d.Item1 + ".sds", 1, new[] { template }, IntPtr.Zero, new VSADDRESULT[1]));
                }
                Assert.Equal("East,West,Alpha.sds,Mid.sds,Zeta.sds", Order(devices));

                // Process image position: outputs before inputs, inputs by SdsId; subfolders alphabetically.
                devices.AliasDeviceSortMode = AliasDeviceSortMode.ProcessImagePosition;
                Assert.Equal("East,West,Mid.sds,Zeta.sds,Alpha.sds", Order(devices));
                devices.AliasDeviceSortMode = AliasDeviceSortMode.AlphabeticalDescending;
                Assert.Equal("West,East,Zeta.sds,Mid.sds,Alpha.sds", Order(devices));

                Assert.Equal(VSConstants.S_OK, project.Save(file, 1, 0));
                Assert.Single(File.ReadAllLines(file), l => l.Contains("<Folder Include=\"" + devicesPath.Replace('/', '\\') + "\\\">"));
                var reloaded = (SafetyFolderNode)SafetyProjects.Load(file, null, true).FindChild(devices.Url);
                Assert.Equal(AliasDeviceSortMode.AlphabeticalDescending, reloaded.AliasDeviceSortMode);
                Assert.Equal("West,East,Zeta.sds,Mid.sds,Alpha.sds", Order(reloaded));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
