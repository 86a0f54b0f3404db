using System;
using Xunit;

namespace Tests.Target013
{
    // J24, J26: a download to the EL6910 (El6910OnHost). The data sets of a project are built from
    // a loaded project node (followed); the clearing data set that completes a download is made
    // here with the fields the publisher fills (validity 0xC0DE, project CRC in bytes 2-3). The
    // CRC is read as the terminal selection reads it (net id and port given: without a project
    // node the configuration has no process image to tell a disabled terminal).
    public class PublishTests : IDisposable
    {
        private readonly El6910OnHost mEl6910 = new El6910OnHost();

        public void Dispose()
        {
            mEl6910.Dispose();
        }

        private static byte[] Clearing(ushort projectCrc)
        {
            byte[] clearing = new byte[0x800];
            BitConverter.GetBytes((ushort)0xC0DE).CopyTo(clearing, 0);
            BitConverter.GetBytes(projectCrc).CopyTo(clearing, 2);
            return clearing;
        }

        private int OnlineProjectCrc()
        {
            return mEl6910.Tsc.AdsCommunicator.GetOnlineProjectCRC(mEl6910.Tsc.AmsNetId, El6910OnHost.PhysAddr);
        }

        [Fact]
        public void DownloadCompletedByTheClearingDataSetIsReportedWithItsProjectCrc()
        {
            Assert.Equal(0, OnlineProjectCrc());

            mEl6910.Tsc.Publisher.BuildLoginDataSet("Administrator", El6910OnHost.AdminPassword, El6910OnHost.Serial.ToString());
            Assert.Equal(0, mEl6910.Tsc.Publisher.PublishLoginDataSet());
            Assert.Equal(0, mEl6910.Tsc.AdsCommunicator.DownloadDataSet(Clearing(0x4A1F), mEl6910.Tsc.ClearingDataSet_DeviceAddress, 1));
            Assert.Equal(0, mEl6910.Tsc.Publisher.PublishLogoutDataSet());

            Assert.Equal(0x4A1F, OnlineProjectCrc());
        }

        [Fact]
        public void DownloadIsRefusedWithoutALogin()
        {
            mEl6910.Tsc.Publisher.BuildLoginDataSet("Administrator", "wrong", El6910OnHost.Serial.ToString());
            Assert.NotEqual(0, mEl6910.Tsc.Publisher.PublishLoginDataSet());
            Assert.Equal(1, mEl6910.Tsc.AdsCommunicator.DownloadDataSet(Clearing(0x4A1F), mEl6910.Tsc.ClearingDataSet_DeviceAddress, 1));
            Assert.Equal(0, OnlineProjectCrc());
        }
    }
}
