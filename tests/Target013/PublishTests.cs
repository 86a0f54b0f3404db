using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Windows;
using TCatSysManagerLib;
using System.Windows.Controls;
using Ads.StandIn;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Tests.Io013;
using TwinCAT.Ads;
using Xunit;
using AccessRights = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigEL6910.AccessRights;

namespace Tests.Target013
{
    // Download and online view through a loaded EL6910 project the complete verification accepts (the export's
    // project, ProjectImportTests.LoadVerifiedProject, with Door and Lamp on an FSoE terminal from
    // an ESI file, Lamp through the group's GVL), its terminal given relative to the host's target
    // (setting HOST_TARGET_NETID) and linked in the host's I/O tree as the target system page
    // enters it, the device read as the handler reads it (UpdateProjectValues). The multi-download's steps run as its wizard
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
        private readonly List<string> mFolders = new List<string>();
        private AmsNetId mSecondNetId;

        public void Dispose()
        {
            mEl6910.Dispose();
            if (mSecondNetId != null) AdsRouter.Unregister(mSecondNetId);
            mFolders.ForEach(f => Directory.Delete(f, true));
            Directory.Delete(mEsiFolder, true);
        }

        private TargetSystemConfigEL6910 LoadOnTerminal(out SafetyProjectNode project)
        {
            TargetSystemConfigEL6910 tsc = OnTerminal(project = Load(mEl6910.Host), mEl6910.NetId, 1);
            var page = new DownloadPageViewModel { CfgDownloadCollection = new ObservableCollection<DownloadInfo>() };
            typeof(TargetSystemConfigHSafetyPLC).GetField("mDownloadPageViewModel", Hidden).SetValue(tsc, page);
            tsc.SetWizardAndVsProgressBar_MultiDownload(new HostWizardViewModel(new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>
                { { page, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, null, null) } }), null, new VisualStudioProgressBar(null));
            tsc.SetLogincredentialsForComplete_MultiDwonload("Administrator", El6910OnHost.AdminPassword, tsc.SerialNumber.ToString());
            return tsc;
        }

        private SafetyProjectNode Load(SystemManager host)
        {
            SafetyProjectNode project = ProjectImportTests.LoadVerifiedProject(host, mEsiFolder);
            mFolders.Add(project.ProjectFolder);
            return project;
        }

        /// <summary>The project's EL6910 as the n-th EtherCAT device's terminal in its host, on the logic of that device's net id.</summary>
        private TargetSystemConfigEL6910 OnTerminal(SafetyProjectNode project, AmsNetId logicNetId, int n)
        {
            var host = (SystemManager)project.GetSysManagerHierarchy();
            var tsc = (TargetSystemConfigEL6910)project.TargetSystemHandler.ActiveTargetSystemConfig;
            byte[] netId = logicNetId.ToBytes();
            tsc.AmsNetId = new AmsNetId(new byte[] { 0, 0, 0, 0, netId[4], netId[5] });
            tsc.AmsPort = El6910OnHost.PhysAddr;
            var devices = (TreeItem)host.LookupTreeItem("TIID");
            var device = new TreeItem(host, devices, "Device " + n + " (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE);
            devices.AddChild(device);
            var terminal = new TreeItem(host, device, "Term " + n + " (EL6910)", TREEITEMTYPES.TREEITEMTYPE_BOX);
            device.AddChild(terminal);
            terminal.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + tsc.AmsNetId + "</AmsNetId><AmsPort>" + tsc.AmsPort + "</AmsPort></AmsAddress><Slave><ProcessData>" +
                "<Sm2><StartAddress>4096</StartAddress></Sm2><Sm3><StartAddress>6144</StartAddress></Sm3><Sm4><StartAddress>8192</StartAddress></Sm4><Sm5><StartAddress>10240</StartAddress></Sm5>" +
                "</ProcessData></Slave></EtherCAT></TreeItem>");
            tsc.TargetSystemObjectId = (int)terminal.TreeItemId;
            tsc.TargetSystemObjectName = terminal.Name;
            tsc.SoftwareVersion = "01";
            tsc.UpdateProjectValues();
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
            string sal = Path.Combine(project.ProjectFolder, "Group1", "Group1.sal");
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

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Hidden).SetValue(target, value);
        }

        private static SecureString Secure(string password)
        {
            var secure = new SecureString();
            foreach (char c in password)
                secure.AppendChar(c);
            return secure;
        }

        // The multi-download of two projects on two logics (the second on another EtherCAT
        // device, net id, of the same target): the multi-download command saves the projects and hands them to
        // MultiDownload, whose MultiDownloadProjects builds its pages (WPF views whose constructors
        // make the page models) and shows them in the VS Shell's modal window. The test starts at
        // the MultiDownload the command makes, behind the views and the window: the page models,
        // filled as MultiDownloadProjects fills them, with its next actions, in the wizard host, the
        // two views its actions read holding their models. Next through the pages as the user
        // goes: both projects are downloaded and activated.
        [Fact]
        public void MultiDownloadOfTwoProjectsReachesActivation()
        {
            byte[] id = mEl6910.NetId.ToBytes();
            id[4]++;
            SafetyLogic secondLogic = El6910OnHost.AddLogic(mSecondNetId = new AmsNetId(id), El6910OnHost.Serial + 1);
            // the second project in an automation project of its own (the wizard resolves each
            // project's relative net id in the project it is nested in)
            SafetyProjectNode first = Load(mEl6910.Host), second = Load(new SystemManager());
            var configs = new[] { OnTerminal(first, mEl6910.NetId, 1), OnTerminal(second, mSecondNetId, 2) };
            var md = (MultiDownload)Activator.CreateInstance(typeof(MultiDownload), Hidden, null, new object[] { first.Package, new List<SafetyProjectNode> { first, second } }, null);

            var projects = new ObservableCollection<ProjectModel>();
            foreach (SafetyProjectNode project in new[] { first, second })
            {
                var pm = new ProjectModel(project, project.GetSysManagerHierarchy());
                pm.Download = pm.Activate = pm.Valid;
                projects.Add(pm);
            }
            var select = new SelectProjectsViewModel { ProjectCollection = projects };
            var settings = new GeneralSettingsViewModel { ProjectCollection = projects, CompleteDownloadVisibility = Visibility.Visible };
            var result = new FinalVerificationViewModel { ProjectCollection = projects };
            var activation = new ActivationViewModel { ProjectCollection = projects };
            Func<string, MoveNextAction> next = name => (MoveNextAction)Delegate.CreateDelegate(typeof(MoveNextAction), md, typeof(MultiDownload).GetMethod(name, Hidden));
            var host = new HostWizardViewModel(new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>
            {
                { select, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, next("DelegateVerifySelection"), null) },
                { settings, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, next("DelegateDownload"), null) },
                { new CustomizeProjectsViewModel { ProjectCollection = projects }, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, next("DelegateNextPage"), null) },
                { result, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, next("DelegateNextPage"), null) },
                { activation, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, next("DelegateActivate"), null) },
            });
            Set(md, "mProjectCollection", projects);
            Set(md, "mHostWizardViewModel", host);
            object settingsView = FormatterServices.GetUninitializedObject(typeof(GeneralSettingsView)), activationView = FormatterServices.GetUninitializedObject(typeof(ActivationView));
            Set(settingsView, "mViewModel", settings);
            Set(activationView, "mViewModel", activation);
            Set(md, "mGeneralSettingsView", settingsView);
            Set(md, "mActivationView", activationView);
            ((VisualStudioProgressBar)typeof(MultiDownload).GetField("mVsProgressBar", Hidden).GetValue(md)).ProgressBarInit(MultiDownload.WizardTitle, 4);

            // Both projects on one logic are refused; on their own logics they pass the complete
            // verification.
            AmsNetId own = configs[1].AmsNetId;
            configs[1].AmsNetId = configs[0].AmsNetId;
            Assert.False(select.IsValid);
            configs[1].AmsNetId = own;
            host.MoveNextCommand.Execute(null);
            Assert.Same(settings, host.CurrentPage);

            // The credentials typed, validated as the bound fields validate them, each device's
            // serial number confirmed: both projects are downloaded.
            settings.UserNameTextbox = "Administrator";
            settings.Password = El6910OnHost.AdminPassword;
            settings.SecurePassword = Secure(El6910OnHost.AdminPassword);
            Assert.Equal(string.Empty, settings["UserNameTextbox"] + settings["SecurePassword"]);
            Assert.False(settings.IsValid);
            foreach (ProjectModel pm in projects)
                pm.CheckSerialNumber = true;
            host.MoveNextCommand.Execute(null);
            Assert.True(projects.All(p => p.DownloadResultOk), host.StatusMessage);
            host.MoveNextCommand.Execute(null);
            Assert.Same(result, host.CurrentPage);
            result.ManualCheck = true;
            host.MoveNextCommand.Execute(null);
            Assert.Same(activation, host.CurrentPage);

            activation.UserNameTextbox = "Administrator";
            activation.Password = El6910OnHost.AdminPassword;
            activation.SecurePasswordActivation = Secure(El6910OnHost.AdminPassword);
            Assert.Equal(string.Empty, activation["SecurePasswordActivation"]);
            bool closed = false;
            host.RequestClose += (s, e) => closed = true;
            host.MoveNextCommand.Execute(null);
            Assert.True(closed, host.StatusMessage);
            Assert.Equal(HostWizardViewModel.ButtonText.Finish, host.LastButtonActivation);
            SafetyLogic[] logics = { mEl6910.Logic, secondLogic };
            for (int i = 0; i < 2; i++)
            {
                Assert.NotEqual(0, configs[i].OfflineProjectCRC);
                Assert.Equal(configs[i].OfflineProjectCRC, (int)BitConverter.ToUInt32(logics[i].GetObject(SafetyLogic.SerialNumberIndex, SafetyLogic.ProjectCrcSubIndex), 0));
                Assert.True(configs[i].AreProjectCRCsEqual, configs[i].OnlineProjectCRC + " " + configs[i].OfflineProjectCRC);
            }
        }
    }
}
