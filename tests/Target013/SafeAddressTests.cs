using System;
using System.Collections.Generic;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;
using Xunit;

namespace Tests.Target013
{
    // The safe address of a terminal the host lists, read through the target system handler
    // from the terminal's EtherCAT address; a new safe address downloaded in the clearing data set
    // as the download-safe-address wizard's DelegateDownloadSafeAddress does it (the wizard and
    // the login page it makes in InitializeDelete are WPF views: started behind them, the
    // delegate's steps in its order); a slave's backup/restore CRC stored in the master.
    public class SafeAddressTests : IDisposable
    {
        private readonly El6910OnHost mTarget = new El6910OnHost();
        private readonly TreeItem mTerminal;

        public SafeAddressTests()
        {
            var devices = (TreeItem)mTarget.Host.LookupTreeItem("TIID");
            var device = new TreeItem(mTarget.Host, devices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE);
            devices.AddChild(device);
            mTerminal = new TreeItem(mTarget.Host, device, "Term 2 (EL6910)", TREEITEMTYPES.TREEITEMTYPE_BOX);
            device.AddChild(mTerminal);
            mTerminal.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + mTarget.NetId + "</AmsNetId><AmsPort>" +
                                 El6910OnHost.PhysAddr + "</AmsPort></AmsAddress></EtherCAT></TreeItem>");
            mTarget.Logic.SetObject(0xF980, 1, BitConverter.GetBytes((ushort)0x0011), Ads.StandIn.EtherCATSlave.AccessRead);
        }

        public void Dispose()
        {
            mTarget.Dispose();
        }

        [Fact]
        public void SafeAddressIsDownloadedToTheListedTerminalAndReadBack()
        {
            var handler = new TargetSystemHandler();
            Assert.Equal(0x11, handler.GetHSafetyPLCSafeAddress("EL6910", mTerminal));

            TargetSystemConfigEL6910 tsc = mTarget.Tsc;
            var publisher = (TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher;
            var communicator = (TargetSystemConfigEL6910.AdsCommunicatorEL6910)tsc.AdsCommunicator;
            tsc.FsoeAddress = 0x2A;
            Assert.Equal(0, publisher.PublishLogoutDataSet());
            byte[] clearingDataSet = communicator.GetClearingDataSet();
            Assert.NotNull(clearingDataSet);
            Array.Copy(BitConverter.GetBytes(tsc.FsoeAddress), 0, clearingDataSet, 20, 2);
            Array.Copy(publisher.GetDataTime(), 0, clearingDataSet, 12, 8);
            Array.Copy(publisher.GetUserName(), 0, clearingDataSet, 26, 16);
            clearingDataSet[42] = 0x01;
            clearingDataSet = publisher.BuildControlInfo(clearingDataSet);
            Assert.Equal(0, tsc.DoLoginOnUserAdminPage("Administrator", El6910OnHost.AdminPassword, El6910OnHost.Serial.ToString()));
            Assert.Equal(0, communicator.DownloadDataSet(clearingDataSet, tsc.ClearingDataSet_DeviceAddress, 0x01));
            Assert.Equal(0, publisher.PublishLogoutDataSet());

            byte[] read;
            Assert.True(communicator.GetFramData(0x0814, 4, out read));
            Assert.Equal(0x2A, BitConverter.ToUInt16(read, 2));
            Assert.Equal(0x2A, handler.GetHSafetyPLCSafeAddress("EL6910", mTerminal));
        }

        // Without a login the clearing data set is refused and the safe address stays.
        [Fact]
        public void SafeAddressIsKeptWithoutLogin()
        {
            TargetSystemConfigEL6910 tsc = mTarget.Tsc;
            var communicator = (TargetSystemConfigEL6910.AdsCommunicatorEL6910)tsc.AdsCommunicator;
            byte[] clearingDataSet = communicator.GetClearingDataSet();
            Array.Copy(BitConverter.GetBytes(0x2A), 0, clearingDataSet, 20, 2);
            clearingDataSet[42] = 0x01;
            clearingDataSet = ((TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher).BuildControlInfo(clearingDataSet);
            Assert.NotEqual(0, communicator.DownloadDataSet(clearingDataSet, tsc.ClearingDataSet_DeviceAddress, 0x01));
            Assert.Equal(0x11, new TargetSystemHandler().GetHSafetyPLCSafeAddress("EL6910", mTerminal));
        }

        // The master stores the CRC of an FSoE master connection that its backup/restore settings
        // name (connection number: the device's place among the safety alias devices, from 1);
        // a connection they don't name is refused and nothing is written.
        [Fact]
        public void SlaveBackupRestoreCrcIsStoredForTheConfiguredConnection()
        {
            TargetSystemConfigEL6910 tsc = mTarget.Tsc;
            var other = new CustomFsoeAliasDevice(0);
            other.SetSdsId(4);
            var master = new CustomFsoeAliasDevice(0) { ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_master };
            master.SetSdsId(7);
            tsc.SafetyAliasDevices_MultiSetting = new List<SafetyAliasDevice> { other, master };
            tsc.SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>
            {
                new SafetyAliasDeviceBackupRestoreObject(7, "Slave", false, true, false, false),
                new SafetyAliasDeviceBackupRestoreObject(4, "Other", false, false, false, false)
            };

            Assert.Equal(StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded, tsc.PublishSlaveBackupRestoreCrc(7, 0xBEEF));
            byte[] stored = mTarget.Logic.GetObject(0xFE24, 2);
            Assert.Equal(0xBEEF, BitConverter.ToUInt16(stored, 0));

            other.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_master;
            Assert.Equal(StoreSlaveBackupRestoreCrcResults.MasterNotConfiguredForStoringSlaveCrc, tsc.PublishSlaveBackupRestoreCrc(4, 0x1234));
            Assert.Null(mTarget.Logic.GetObject(0xFE24, 1));
        }
    }
}
