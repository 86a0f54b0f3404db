/*
 * Registers a SystemService for one net id and puts a file into it, then drives an ADS client
 * through status, open, read and close on that file. The two marshal helpers turn the request
 * structures into the byte streams that ReadWrite sends, and turn the replies back into
 * structures. The status reply gives the size that FileRead asks for. The open reply gives the
 * handle that FileRead and FileClose both take.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Ads.StandIn;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TwinCAT.Ads;
using Xunit;

namespace Tests.Target013
{
    // A file of the safety PLC read through TwinSAFEPlcFileAccess over the target's system
    // service. Nothing in the tree opens the file yet (the debugger that does is not in the tree):
    // the test opens it and asks its status with the project's request structures.
    public class PlcFileAccessTests : IDisposable
    {
        private const uint SYSTEMSERVICE_FOPEN = 120, SYSTEMSERVICE_FGETSTATUS = 134, amRead = 0x0001, amBinary = 0x0010;
        private readonly AmsNetId mNetId = new AmsNetId("5.80.201.10.1.1");
        private readonly SystemService mService = new SystemService();

        public PlcFileAccessTests()
        {
            // The service is keyed by net id and SystemService.Port, so the client's Connect below
            // reaches this instance; xUnit builds a new class instance for each test, so the
            // constructor and Dispose bracket every test.
            AdsRouter.Register(new AmsAddress(mNetId, SystemService.Port), mService);
        }

        public void Dispose()
        {
            AdsRouter.Unregister(mNetId);
        }

        /// <summary>
        /// Sizes the array with Marshal.SizeOf, copies the marshalled layout through an unmanaged
        /// buffer, and frees that buffer in finally even if StructureToPtr throws; fDeleteOld is
        /// false because the buffer is fresh.
        /// </summary>
        private static byte[] ToBytes<T>(T value)
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(value, p, false);
                Marshal.Copy(p, bytes, 0, bytes.Length);
            }
            finally { Marshal.FreeHGlobal(p); }
            return bytes;
        }

        /// <summary>
        /// Pinning keeps the array's address fixed while PtrToStructure reads it; the array must
        /// hold at least SizeOf(T) bytes.
        /// </summary>
        private static T FromBytes<T>(byte[] bytes)
        {
            GCHandle h = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try { return (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T)); }
            finally { h.Free(); }
        }

        [Fact]
        public void FileOfTheLogicIsReadAndClosed()
        {
            byte[] content = Encoding.ASCII.GetBytes("group 1: crc 0x4A1F\r\ngroup 2: crc 0x0C3E\r\n");
            mService.PutFile(@"C:\TwinCAT\3.1\Boot\Safety\Debug.dat", content);
            using (TcAdsClient client = new TcAdsClient())
            {
                client.Connect(mNetId, SystemService.Port);
                AdsStream name = new AdsStream(ToBytes(new SYSTEMSERVICE_SRI_FGETSTATUS { Filename = @"C:\TwinCAT\3.1\Boot\Safety\Debug.dat" }));
                AdsStream status = new AdsStream(Marshal.SizeOf(typeof(SYSTEMSERVICE_SRO_FGETSTATUS)));
                // Command goes in the index group with offset 0; the reply fills status, whose
                // length comes from the output structure.
                client.ReadWrite(SYSTEMSERVICE_FGETSTATUS, 0, status, name);
                TcDbgFileStatus fileStatus = new TcDbgFileStatus(FromBytes<SYSTEMSERVICE_SRO_FGETSTATUS>(status.ToArray()));

                AdsStream handle = new AdsStream(4);
                // The access mode travels in the index offset: amRead | amBinary gives 0x0001 |
                // 0x0010 = 0x0011.
                client.ReadWrite(SYSTEMSERVICE_FOPEN, amRead | amBinary, handle,
                                 new AdsStream(ToBytes(new SYSTEMSERVICE_SRI_FOPEN { Filename = @"C:\TwinCAT\3.1\Boot\Safety\Debug.dat" })));
                uint hFile = FromBytes<SYSTEMSERVICE_SRO_FOPEN>(handle.ToArray()).hFile;

                TwinSAFEPlcFileAccess access = new TwinSAFEPlcFileAccess(client);
                MemoryStream data;
                // Asking for exactly the reported size returns the whole content in one call.
                access.FileRead(hFile, (uint)fileStatus.FileSize, out data);
                Assert.Equal(content, data.ToArray());

                // After the close the service counts no open handles, and reusing the handle
                // raises AdsErrorException.
                access.FileClose(hFile);
                Assert.Equal(0, mService.OpenHandles);
                Assert.Throws<AdsErrorException>(() => access.FileRead(hFile, 4, out data));
            }
        }
    }
}
