using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using TCatSysManagerLib;
using System.Windows.Controls;
using Ads.StandIn;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Tests.Io013;
using TwinCAT.Ads;
using Xunit;
using AccessRights = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigEL6910.AccessRights;

namespace Tests.Target013
{
    // J24, J26 through a loaded EL6910 project the complete verification accepts (the export's
    // project, ProjectImportTests.LoadVerifiedProject, with Door and Lamp on an FSoE terminal from
    // an ESI file), its terminal given relative to the host's target (setting HOST_TARGET_NETID)
    // and linked in the host's I/O tree as the target system page enters it, the device read as
    // the handler reads it (UpdateProjectValues). The multi-download's steps run as its wizard
    // runs them: the complete verification (DelegateVerifySelection), the download
    // (DelegateDownload: login, logic, mapping, parameter, info, logout) and the activation (the
    // clearing data set that carries the project CRC); then a change of the group's logic, and
    // the deletion as the delete wizard's data page runs it. The wizards' views are WPF, so their
    // page view models are given as the views would hand them on.
    [Collection("ESI folder")]
    public class PublishTests : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly El6910OnHost mEl6910 = new El6910OnHost();
        private readonly string mEsiFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "esi-" + Guid.NewGuid().ToString("N"))).FullName;
        private string mFolder;

        public void Dispose()
        {
            mEl6910.Dispose();
            if (mFolder != null) Directory.Delete(mFolder, true);
            Directory.Delete(mEsiFolder, true);
        }

        private TargetSystemConfigEL6910 LoadOnTerminal(out SafetyProjectNode project)
        {
            project = ProjectImportTests.LoadVerifiedProject(mEl6910.Host, mEsiFolder);
            mFolder = project.ProjectFolder;
            var tsc = (TargetSystemConfigEL6910)project.TargetSystemHandler.ActiveTargetSystemConfig;
            byte[] netId = mEl6910.NetId.ToBytes();
            tsc.AmsNetId = new AmsNetId(new byte[] { 0, 0, 0, 0, netId[4], netId[5] });
            tsc.AmsPort = El6910OnHost.PhysAddr;
            var devices = (TreeItem)mEl6910.Host.LookupTreeItem("TIID");
            var device = new TreeItem(mEl6910.Host, devices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE);
            devices.AddChild(device);
            var terminal = new TreeItem(mEl6910.Host, device, "Term 1 (EL6910)", TREEITEMTYPES.TREEITEMTYPE_BOX);
            device.AddChild(terminal);
            terminal.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + tsc.AmsNetId + "</AmsNetId><AmsPort>" + tsc.AmsPort + "</AmsPort></AmsAddress><Slave><ProcessData>" +
                "<Sm2><StartAddress>4096</StartAddress></Sm2><Sm3><StartAddress>6144</StartAddress></Sm3><Sm4><StartAddress>8192</StartAddress></Sm4><Sm5><StartAddress>10240</StartAddress></Sm5>" +
                "</ProcessData></Slave></EtherCAT></TreeItem>");
            tsc.TargetSystemObjectId = (int)terminal.TreeItemId;
            tsc.TargetSystemObjectName = terminal.Name;
            tsc.SoftwareVersion = "01";
            tsc.UpdateProjectValues();

            var page = new DownloadPageViewModel { CfgDownloadCollection = new ObservableCollection<DownloadInfo>() };
            typeof(TargetSystemConfigHSafetyPLC).GetField("mDownloadPageViewModel", Hidden).SetValue(tsc, page);
            tsc.SetWizardAndVsProgressBar_MultiDownload(new HostWizardViewModel(new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>
                { { page, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, null, null) } }), null, new VisualStudioProgressBar(null));
            tsc.SetLogincredentialsForComplete_MultiDwonload("Administrator", El6910OnHost.AdminPassword, tsc.SerialNumber.ToString());
            return tsc;
        }

        private static bool Download(TargetSystemConfigEL6910 tsc)
        {
            return (bool)typeof(TargetSystemConfigEL6910).GetMethod("DelegateDownload", Hidden).Invoke(tsc, new object[]
                { TargetSystemConfigEL6910.CfgDataIndex.LogicMappingParameterCfgData, AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info, true });
        }

        private static DownloadInfo LogicCrcs(TargetSystemConfigEL6910 tsc)
        {
            var logic = new DownloadInfo();
            Assert.True(tsc.DisplaySafeLogicDataSetsCRCs(ref logic));
            return logic;
        }

        [Fact]
        public void ActivatedProjectCrcMatchesTheProjectUntilDeletedOnTarget()
        {
            SafetyProjectNode project;
            TargetSystemConfigEL6910 tsc = LoadOnTerminal(out project);
            Assert.Equal((int)El6910OnHost.Serial, tsc.SerialNumber);
            Assert.Equal(0, tsc.OnlineProjectCRC);
            Assert.False(tsc.AreProjectCRCsEqual);

            bool firmwareError;
            Assert.True(tsc.VerifyComplete(out firmwareError), string.Join("\n", VerifyProjectTests.ErrorList(project)));
            Assert.False(firmwareError);
            Assert.False(LogicCrcs(tsc).DownloadResult);

            Assert.True(Download(tsc));
            DownloadInfo logic = LogicCrcs(tsc);
            Assert.True(logic.DownloadResult, logic.CalculatedCRC + " " + logic.OnlineCRC);
            Assert.Null(mEl6910.Logic.LoggedInUser);
            Assert.False(tsc.AreProjectCRCsEqual);

            Assert.True(tsc.ActivateDownloadedProject_MultiDownload(), string.Join("\n", VerifyProjectTests.ErrorList(project)));
            Assert.NotEqual(0, tsc.OfflineProjectCRC);
            Assert.Equal(tsc.OfflineProjectCRC, (int)BitConverter.ToUInt32(mEl6910.Logic.GetObject(SafetyLogic.SerialNumberIndex, SafetyLogic.ProjectCrcSubIndex), 0));
            Assert.True(tsc.AreProjectCRCsEqual, tsc.OnlineProjectCRC + " " + tsc.ProjectCrc + " " + tsc.OfflineProjectCRC);

            // the group's logic changed on disk (another block) and its item reloaded as the editor
            // reloads a changed file: the program's offline calculation no longer gives the CRC the
            // device runs
            int activated = tsc.OfflineProjectCRC;
            string sal = Path.Combine(mFolder, "Group1", "Group1.sal");
            VerifyProjectTests.WriteGroup(sal, "safeAnd And1 Net1; safeOr Or1 Net1", "Or1->OrOut = Ok; And1->AndIn2 = Ok", null);
            ((SafetyFileNode)project.FindChild(sal)).ReloadItem(0);
            tsc.CalculateOfflineProjectCrc();
            Assert.NotEqual(activated, tsc.OfflineProjectCRC);
            Assert.False(tsc.AreProjectCRCsEqual);

            var dataPage = new AccessRightsPageViewModel { SelectedCfgDataItem = new ComboBoxItemWithImage { AccessRight = AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter } };
            typeof(TargetSystemConfigEL6910).GetField("mAccessRightsPageViewModel", Hidden).SetValue(tsc, dataPage);
            Assert.True(tsc.PublishDeletionDataSet());
            Assert.False(LogicCrcs(tsc).DownloadResult);
            tsc.UpdateProjectCRC();
            Assert.Equal(0, tsc.OnlineProjectCRC);
            Assert.False(tsc.AreProjectCRCsEqual);
        }
    }
}
