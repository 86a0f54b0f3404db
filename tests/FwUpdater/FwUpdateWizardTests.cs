using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess;
using Ads.StandIn;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using TCatSysManagerLib;
using Tests.Project013;
using Xunit;
using GeneralResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using WizardResources = Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources;

namespace Tests.FwUpdater
{
    // The firmware update wizard: the firmware update wizard command hands the solution's system managers (by
    // project name; the command finds them through COM, Marshal.GetTypedObjectForIUnknown, which
    // crashes Mono for a managed object: here given as it hands them) to FwUpdateWizard (without
    // Alt+Ctrl+Shift no hidden-update keys). Its Run builds the pages and
    // shows them in a WPF dialog: the test starts behind ShowModal with the page view models Run
    // makes and the page actions it hands to the wizard host, and runs them on a UI thread of its
    // own (the background workers report back to it): the scan finds the logics in the host's tree,
    // the user picks the EL6910, logs in (a wrong password first), and the download page updates it through
    // 005 against the ADS device stand-in; a refused firmware download; the hidden-key gate.
    public partial class FwUpdaterTests
    {
        private const string HostProject = "TwinCAT Project1";

        /// <summary>The thread the views would run on: what the workers post back runs in RunUntil.</summary>
        private sealed class UiThread : SynchronizationContext
        {
            private readonly BlockingCollection<Action> mPosted = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state) { mPosted.Add(() => d(state)); }

            public override SynchronizationContext CreateCopy() { return this; }

            public void RunUntil(Func<bool> done)
            {
                DateTime end = DateTime.Now.AddMinutes(2);
                Action posted;
                while (!done() && DateTime.Now < end)
                {
                    if (mPosted.TryTake(out posted, 50))
                        posted();
                }
            }
        }

        /// <summary>
        /// The logics as the host lists them (TwinSAFE logic boxes at their EtherCAT addresses, with
        /// the EL6910's and the EL6900's device ids of the shipped target system settings; the
        /// second a logic like the first) in the loaded project's host, and the wizard the command
        /// makes, run by the test on its UI thread.
        /// </summary>
        private void RunWizard(Action<FwUpdateWizard, UiThread> run)
        {
            SafetyLogic second = mMaster.AddSlave(new SafetyLogic(PhysAddr + 1, SerialNo + 1));
            second.RequestState(EtherCATSlave.StateOp);
            foreach (uint index in new uint[] { 0x1018, 0x100A })
                second.SetObject(index, index == 0x1018 ? 2u : 0u, mLogic.GetObject(index, index == 0x1018 ? 2u : 0u), EtherCATSlave.AccessRead);
            var sysMan = new SystemManager();
            var device = (TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Device 1 (EtherCAT)");
            foreach (var logic in new[] { Tuple.Create("Term 3 (EL6910)", PhysAddr, "1AFE3052"), Tuple.Create("Term 4 (EL6900)", (ushort)(PhysAddr + 1), "1AF43052") })
            {
                var box = (TreeItem)device.CreateChild(logic.Item1);
                box.Categories.Add("TwinSAFELogic");
                box.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + NetId + "</AmsNetId><AmsPort>" + logic.Item2 + "</AmsPort></AmsAddress>" +
                    "<Slave><Info><PhysAddr>" + logic.Item2 + "</PhysAddr><AutoIncAddr>65535</AutoIncAddr><VendorId>2</VendorId><ProductCode>#x" + logic.Item3 + "</ProductCode></Info></Slave></EtherCAT></TreeItem>");
            }

            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            SynchronizationContext before = SynchronizationContext.Current;
            var ui = new UiThread();
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                // The package's type is named the same in 012 and 013: reached by reflection.
                var package = SafetyProjects.Load(file, sysMan).Package;
                run((FwUpdateWizard)Activator.CreateInstance(typeof(FwUpdateWizard), BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new object[] { package, new Dictionary<string, ITcSysManager4> { { HostProject, sysMan } } }, null), ui);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static T PageAction<T>(FwUpdateWizard wizard, string method) where T : class
        {
            return (T)(object)Delegate.CreateDelegate(typeof(T), wizard, typeof(FwUpdateWizard).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance));
        }

        /// <summary>
        /// Run's pages in its order (without their views; the login page's model as its view makes
        /// it) in the wizard host, with the actions Run hands it: the scan starts.
        /// </summary>
        private static HostWizardViewModel Pages(FwUpdateWizard wizard)
        {
            var login = new DeleteProjectDataViewModel { DisplayName = GeneralResources.GeneralStrings_Login };
            var testing = new TestingLoginsViewModel { DisplayName = WizardResources.FwUpdateWizard_StatusMessage_LoginInProgress };
            var host = new HostWizardViewModel(new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>
            {
                { new DeviceSelectionViewModel(wizard, null), Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, PageAction<MoveNextAction>(wizard, "OnDevicesSelected"), null) },
                { login, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, PageAction<MoveNextAction>(wizard, "OnLoginEntered"), null) },
                { testing, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, PageAction<MoveNextAction>(wizard, "OnLoginsTested"), PageAction<MoveBackAction>(wizard, "OnLoginsTestingLeft")) },
                { new DownloadViewModel(wizard), Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(null, () => true, () => false) },
            });
            Set(wizard, "mLoginViewModel", login);
            Set(wizard, "mTestingLoginsViewModel", testing);
            Set(wizard, "mHostWizardViewModel", host);
            return host;
        }

        /// <summary>The user picks the EL6910 among the logics the scan found and goes on to the login page.</summary>
        private static DeviceViewModel ChooseLogic(HostWizardViewModel host, UiThread ui)
        {
            var selection = (DeviceSelectionViewModel)host.CurrentPage;
            ui.RunUntil(() => !selection.IsLoading);
            DeviceViewModel[] logics = selection.Devices.Cast<DeviceViewModel>().ToArray();
            Assert.Equal(new[] { "Term 3 (EL6910)", "Term 4 (EL6900)" }, logics.Select(d => d.Name));
            Assert.IsType<TargetSystemConfigEL6900>(logics[1].Device.MultiLoginModel.TargetSystemConfig);
            DeviceViewModel found = logics[0];
            Assert.False(selection.IsValid);
            found.IsSelected = true;
            host.MoveNextCommand.Execute(null);
            Assert.IsType<DeleteProjectDataViewModel>(host.CurrentPage);
            return found;
        }

        /// <summary>
        /// What the user types on the login page, validated as WPF validates the bound fields; the
        /// serial numbers confirmed; then Next: the logins are tested.
        /// </summary>
        private static void LogIn(HostWizardViewModel host, string password)
        {
            var login = (DeleteProjectDataViewModel)host.CurrentPage;
            var secure = new SecureString();
            foreach (char c in password)
                secure.AppendChar(c);
            login.UserNameTextbox = "Administrator";
            login.Password = password;
            login.SecurePassword = secure;
            Assert.Equal(string.Empty, login["UserNameTextbox"]);
            Assert.Equal(string.Empty, login["SecurePassword"]);
            foreach (TargetModel target in login.TargetCollection)
                target.CheckSerialNumber = true;
            host.MoveNextCommand.Execute(null);
            Assert.IsType<TestingLoginsViewModel>(host.CurrentPage);
        }

        /// <summary>Next on the tested logins: the download page runs the updates to their end.</summary>
        private static DownloadViewModel Update(HostWizardViewModel host, UiThread ui)
        {
            var testing = (TestingLoginsViewModel)host.CurrentPage;
            ui.RunUntil(() => testing.IsValid);
            var download = (DownloadViewModel)host.Pages.Last();
            // The page's and the devices' log lists hand items over to the WPF dispatcher, which
            // Mono's WindowsBase cannot do from the workers (Dispatcher.BeginInvoke(Delegate,
            // object[]) is not implemented there): they are taken off the device's logger once
            // filled, before the updates start; the wizard's log file collects on.
            download.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "LogFile")
                    foreach (DownloadDeviceViewModel d in download.Devices)
                        ((HashSet<IFwUpdateLogCollector>)typeof(FwUpdateLogger).GetField("mCollectors", BindingFlags.NonPublic | BindingFlags.Instance)
                            .GetValue(d.Device.Logger)).RemoveWhere(c => c is BindableLogCollector);
            };
            host.MoveNextCommand.Execute(null);
            Assert.Same(download, host.CurrentPage);
            ui.RunUntil(() => download.IsValid);
            return download;
        }

        [Fact]
        public void WizardUpdatesTheChosenLogicAfterTheLoginIsTested()
        {
            RunWizard((wizard, ui) =>
            {
                HostWizardViewModel host = Pages(wizard);
                DeviceViewModel found = ChooseLogic(host, ui);
                Assert.Equal(HostProject, found.SystemManagerProject);
                Assert.Equal("Term 3 (EL6910)", found.Name);
                Assert.Equal("11", found.FromFwVersion);
                Assert.Equal("12", found.ToFwVersion);
                Assert.Equal(SerialNo, found.SerialNumber);
                var login = (DeleteProjectDataViewModel)host.CurrentPage;
                TargetModel target = Assert.Single(login.TargetCollection);
                Assert.IsType<TargetSystemConfigEL6910>(target.TargetSystemConfig);
                Assert.Equal((int)SerialNo, target.TargetSystemConfig.SerialNumber);

                // A refused login keeps the wizard on the testing page; back to the login page.
                LogIn(host, "wrong-pw");
                ui.RunUntil(() => host.StatusMessage.Length > 0);
                Assert.Equal(GeneralResources.GeneralStrings_LoginFailed, host.StatusMessage);
                Assert.Equal(100, ((TestingLoginsViewModel)host.CurrentPage).ProgressPercentage);
                Assert.False(host.CurrentPage.IsValid);
                host.MovePreviousCommand.Execute(null);
                Assert.Same(login, host.CurrentPage);

                LogIn(host, DefaultPassword);
                DownloadViewModel download = Update(host, ui);
                DownloadDeviceViewModel run = Assert.Single(download.Devices);
                Assert.Equal(State.Succeeded, run.ExternalState);
                Assert.Equal(100, download.ProgressPercentage);
                Assert.Equal(WizardResources.FwUpdateWizard_SuccessMessage_OverallFinished, download.Message);
                Assert.Contains(run.LogItems, i => i.Message.Contains(SerialNo.ToString()));
                Assert.Equal(Firmware, mLogic.Files["FW"]);
                Assert.Equal(12, mLogic.GetEepromWord(0x20));

                DeviceModel device = run.Device;
                string log = File.ReadAllText(wizard.LogPath);
                Assert.Contains(WizardResources.FwUpdateWizard_FwUpdateSucceeded, log);
                Assert.Contains(WizardResources.FwUpdateWizard_FinalStepsSucceeded, log);
                // The logic's download history (none yet: its column labels) and the backup beside the log.
                Assert.EndsWith(WizardResources.FwUpdateWizard_HistoryLogProjectCrcLabel + Environment.NewLine, File.ReadAllText(device.HistoryPath));
                Assert.Equal(device.DataBackup.Data, File.ReadAllBytes(device.DataBackupFile));
                foreach (string written in new[] { wizard.LogPath, device.HistoryPath, device.DataBackupFile })
                    File.Delete(written);
            });
        }

        // A firmware download the logic refuses (another FoE password) ends that device's run in the
        // failed update: no restore follows, the page shows the failure.
        [Fact]
        public void WizardShowsTheFailedUpdate()
        {
            mLogic.FoePassword = 0x5AFE;
            RunWizard((wizard, ui) =>
            {
                HostWizardViewModel host = Pages(wizard);
                ChooseLogic(host, ui);
                LogIn(host, DefaultPassword);
                DownloadViewModel download = Update(host, ui);
                DownloadDeviceViewModel run = Assert.Single(download.Devices);
                Assert.Equal(State.DownloadingFwUpdateFailed, run.ExternalState);
                Assert.Equal(WizardResources.FwUpdateWizard_SuccessMessage_FwUpdateFailed, run.ExternalState.ToText());
                Assert.False(mLogic.Files.ContainsKey("FW"));
                string log = File.ReadAllText(wizard.LogPath);
                Assert.Contains(WizardResources.FwUpdateWizard_FwUpdateFailed, log);
                Assert.DoesNotContain("Restore started", log);
                foreach (string written in new[] { wizard.LogPath, run.Device.HistoryPath, run.Device.DataBackupFile })
                    File.Delete(written);
            });
        }

        // The hidden-key gate: a logic that only a hidden update fits is not offered, with no key
        // (as the command starts the wizard) or with keys typed that are none.
        [Fact]
        public void WizardOffersNoLogicThatOnlyAHiddenUpdateFits()
        {
            mLogic.SetObject(0x1018, 2, new byte[] { 0x37, 0x1B, 0x00, 0x00 }, Ads.StandIn.EtherCATSlave.AccessRead);
            RunWizard((wizard, ui) =>
            {
                foreach (string[] keys in new[] { null, new[] { "TwinSAFE", "12" } })
                {
                    var selection = new DeviceSelectionViewModel(wizard, keys);
                    ui.RunUntil(() => !selection.IsLoading);
                    Assert.Empty(selection.Devices.Cast<object>());
                    Assert.Empty(wizard.Devices);
                    Assert.Equal(100, selection.LoadingPercentage);
                    Assert.False(selection.IsValid);
                }
            });
        }
    }
}
