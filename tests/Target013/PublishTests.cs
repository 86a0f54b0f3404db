using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using Host;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Tests.Project013;
using TwinCAT.Ads;
using Xunit;
using AccessRights = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigEL6910.AccessRights;

namespace Tests.Target013
{
    // J24, J26 through a loaded EL6910 project, its terminal given relative to the host's target
    // (setting HOST_TARGET_NETID) as the target system page enters it, the device read as the
    // handler reads it (UpdateProjectValues). The download runs as the multi-download wizard's
    // download step runs it (DelegateDownload: login, logic, mapping, parameter, info, logout),
    // the online compare as the result page makes it (calculated against online logic CRC), the
    // deletion as the delete wizard's data page runs it; the wizards' views are WPF, so their
    // page view models are given as the views would hand them on. Activation (the clearing data
    // set, the project CRC) is followed: it carries the first input/output mapping data set, and
    // a project without alias devices has none (its verification says so).
    public class PublishTests : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly El6910OnHost mEl6910 = new El6910OnHost();
        private readonly TaskList mErrorList = new TaskList();
        private readonly string mFile = SafetyProjects.Write("1.8.0.0", "Group1");

        public void Dispose()
        {
            mEl6910.Dispose();
            Directory.Delete(Path.GetDirectoryName(mFile), true);
        }

        private TargetSystemConfigEL6910 LoadOnTerminal()
        {
            SafetyProjectNode project = SafetyProjects.Load(mFile, mEl6910.Host);
            ((IServiceContainer)project.Package).AddService(typeof(SVsTaskList), mErrorList);
            var tsc = (TargetSystemConfigEL6910)project.TargetSystemHandler.ActiveTargetSystemConfig;
            byte[] netId = mEl6910.NetId.ToBytes();
            tsc.AmsNetId = new AmsNetId(new byte[] { 0, 0, 0, 0, netId[4], netId[5] });
            tsc.AmsPort = El6910OnHost.PhysAddr;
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
        public void PublishedLogicMatchesTheProjectUntilDeletedOnTarget()
        {
            TargetSystemConfigEL6910 tsc = LoadOnTerminal();
            Assert.Equal((int)El6910OnHost.Serial, tsc.SerialNumber);
            Assert.Equal(0, tsc.OnlineProjectCRC);

            // Behind the verification page: a template group holds no blocks, so the complete
            // verification stops before its last step, which builds the data sets from the groups.
            var publisher = (TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher;
            Assert.Equal(0, publisher.BuildLogicDataSets() + publisher.BuildInputMappingDataSets() + publisher.BuildOutputMappingDataSets() + publisher.BuildSafeParameterDataSets());
            Assert.False(LogicCrcs(tsc).DownloadResult);

            Assert.True(Download(tsc));
            DownloadInfo logic = LogicCrcs(tsc);
            Assert.True(logic.DownloadResult, logic.CalculatedCRC + " " + logic.OnlineCRC);
            Assert.Null(mEl6910.Logic.LoggedInUser);

            var dataPage = new AccessRightsPageViewModel { SelectedCfgDataItem = new ComboBoxItemWithImage { AccessRight = AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter } };
            typeof(TargetSystemConfigEL6910).GetField("mAccessRightsPageViewModel", Hidden).SetValue(tsc, dataPage);
            Assert.True(tsc.PublishDeletionDataSet());
            Assert.False(LogicCrcs(tsc).DownloadResult);
        }
    }
}
