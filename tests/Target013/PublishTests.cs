using System;
using Ads.StandIn;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using TwinCAT.Ads;
using Xunit;

namespace Tests.Target013
{
    // J24, J26: an EL6910 target configuration talks to the safety logic stand-in. The project
    // keeps the terminal's net id relative to its target; the host resolves it against its
    // target net id (setting HOST_TARGET_NETID). The data sets of a project are built from a
    // loaded project node (followed); the clearing data set that completes a download is made
    // here with the fields the publisher fills (validity 0xC0DE, project CRC in bytes 2-3). The
    // CRC is read as the terminal selection reads it (net id and port given: without a project
    // node the configuration has no process image to tell a disabled terminal).
    public class PublishTests : IDisposable
    {
        private const ushort PhysAddr = 1004;
        private const uint SerialNo = 123456;
        private static readonly AmsNetId Relative = new AmsNetId("0.0.0.0.2.1");
        private readonly Host.SystemManager mSysMan = new Host.SystemManager();
        private readonly AmsNetId mNetId;
        private readonly SafetyLogic mLogic;
        private readonly TargetSystemConfigEL6910 mTsc;

        public PublishTests()
        {
            mNetId = Relative.ResolveRelative(mSysMan);
            mLogic = new EtherCATMaster(mNetId).AddSlave(new SafetyLogic(PhysAddr, SerialNo));
            mLogic.RequestState(EtherCATSlave.StateOp);
            mLogic.AddUser("Administrator", "TwinSAFE");
            mTsc = new TargetSystemConfigEL6910((SafetyProjectNode)null) { AmsNetId = Relative, AmsPort = PhysAddr };
            mTsc.AdsCommunicator.SysManager = mSysMan;
        }

        public void Dispose()
        {
            AdsRouter.Unregister(mNetId);
        }

        private static byte[] Clearing(ushort projectCrc)
        {
            byte[] clearing = new byte[0x800];
            BitConverter.GetBytes((ushort)0xC0DE).CopyTo(clearing, 0);
            BitConverter.GetBytes(projectCrc).CopyTo(clearing, 2);
            return clearing;
        }

        [Fact]
        public void DownloadCompletedByTheClearingDataSetIsReportedWithItsProjectCrc()
        {
            Assert.Equal(0, mTsc.AdsCommunicator.GetOnlineProjectCRC(Relative, PhysAddr));

            mTsc.Publisher.BuildLoginDataSet("Administrator", "TwinSAFE", SerialNo.ToString());
            Assert.Equal(0, mTsc.Publisher.PublishLoginDataSet());
            Assert.Equal(0, mTsc.AdsCommunicator.DownloadDataSet(Clearing(0x4A1F), mTsc.ClearingDataSet_DeviceAddress, 1));
            Assert.Equal(0, mTsc.Publisher.PublishLogoutDataSet());

            Assert.Equal(0x4A1F, mTsc.AdsCommunicator.GetOnlineProjectCRC(Relative, PhysAddr));
        }

        [Fact]
        public void DownloadIsRefusedWithoutALogin()
        {
            mTsc.Publisher.BuildLoginDataSet("Administrator", "wrong", SerialNo.ToString());
            Assert.NotEqual(0, mTsc.Publisher.PublishLoginDataSet());
            Assert.Equal(1, mTsc.AdsCommunicator.DownloadDataSet(Clearing(0x4A1F), mTsc.ClearingDataSet_DeviceAddress, 1));
            Assert.Equal(0, mTsc.AdsCommunicator.GetOnlineProjectCRC(Relative, PhysAddr));
        }
    }
}
