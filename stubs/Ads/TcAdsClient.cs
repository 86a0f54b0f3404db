// Stand-in for the ADS client library's TcAdsClient. A request goes through the in-process ADS
// router (Ads.StandIn.AdsRouter) to the device registered there under the connected NetId and
// port; which devices exist is set by whoever runs the code (a test, the host example), never by
// an address in the code.
using System;
using Ads.StandIn;

namespace TwinCAT.Ads
{
    public class TcAdsClient : IDisposable
    {
        private AmsAddress mAddress;

        public TcAdsClient()
        {
            Timeout = 5000;
        }

        /// <summary>
        /// In this stub the timeout is only stored and never bounds a request. In the ADS library,
        /// it is the time in milliseconds a request waits for its reply.
        /// </summary>
        public int Timeout { get; set; }
        public bool IsConnected { get { return mAddress != null && !Disposed; } }
        public bool Disposed { get; private set; }
        public AmsAddress ServerAddress { get { return mAddress; } }

        public void Connect(AmsAddress address)
        {
            if (Disposed)
            {
                throw new ObjectDisposedException("TcAdsClient");
            }
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            mAddress = new AmsAddress(address);
        }

        public void Connect(AmsNetId netId, int port)
        {
            Connect(new AmsAddress(netId, port));
        }

        public void Connect(string netId, int port)
        {
            Connect(new AmsAddress(netId, port));
        }

        public void Connect(int port)
        {
            Connect(new AmsAddress(AdsRouter.LocalNetId, port));
        }

        public void Disconnect()
        {
            mAddress = null;
        }

        public void Dispose()
        {
            Disconnect();
            Disposed = true;
        }

        private AdsErrorCode Route(out AdsDevice device)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("The client is not connected.");
            }
            return AdsRouter.Find(mAddress, out device);
        }

        public AdsErrorCode TryRead(long indexGroup, long indexOffset, byte[] buffer, int offset, int length, out int readBytes)
        {
            readBytes = 0;
            AdsDevice device;
            AdsErrorCode code = Route(out device);
            byte[] data = null;
            if (code == AdsErrorCode.NoError)
            {
                code = device.Read((uint)indexGroup, (uint)indexOffset, length, out data);
            }
            if (code == AdsErrorCode.NoError && data != null)
            {
                if (data.Length > length)
                {
                    return AdsErrorCode.DeviceInvalidSize;
                }
                Array.Copy(data, 0, buffer, offset, data.Length);
                readBytes = data.Length;
            }
            return code;
        }

        public AdsErrorCode TryRead(long indexGroup, long indexOffset, AdsStream stream, out int readBytes)
        {
            return TryRead(indexGroup, indexOffset, stream.GetBuffer(), 0, (int)stream.Length, out readBytes);
        }

        public int Read(long indexGroup, long indexOffset, AdsStream stream, int offset, int length)
        {
            int readBytes;
            Check(TryRead(indexGroup, indexOffset, stream.GetBuffer(), offset, length, out readBytes));
            return readBytes;
        }

        public int Read(long indexGroup, long indexOffset, AdsStream stream)
        {
            return Read(indexGroup, indexOffset, stream, 0, (int)stream.Length);
        }

        public AdsErrorCode TryWrite(long indexGroup, long indexOffset, byte[] buffer, int offset, int length)
        {
            AdsDevice device;
            AdsErrorCode code = Route(out device);
            if (code == AdsErrorCode.NoError)
            {
                byte[] data = new byte[length];
                Array.Copy(buffer, offset, data, 0, length);
                code = device.Write((uint)indexGroup, (uint)indexOffset, data);
            }
            return code;
        }

        public AdsErrorCode TryWrite(long indexGroup, long indexOffset, AdsStream stream)
        {
            return TryWrite(indexGroup, indexOffset, stream.GetBuffer(), 0, (int)stream.Length);
        }

        public void Write(long indexGroup, long indexOffset, byte[] buffer, int offset, int length)
        {
            Check(TryWrite(indexGroup, indexOffset, buffer, offset, length));
        }

        public void Write(long indexGroup, long indexOffset, AdsStream stream, int offset, int length)
        {
            Write(indexGroup, indexOffset, stream.GetBuffer(), offset, length);
        }

        public void Write(long indexGroup, long indexOffset, AdsStream stream)
        {
            Write(indexGroup, indexOffset, stream.GetBuffer(), 0, (int)stream.Length);
        }

        public void Write(long indexGroup, long indexOffset)
        {
            Write(indexGroup, indexOffset, new byte[0], 0, 0);
        }

        public AdsErrorCode TryReadWrite(long indexGroup, long indexOffset, byte[] readBuffer, int readOffset, int readLength,
                                         byte[] writeBuffer, int writeOffset, int writeLength, out int readBytes)
        {
            readBytes = 0;
            AdsDevice device;
            AdsErrorCode code = Route(out device);
            byte[] data = null;
            if (code == AdsErrorCode.NoError)
            {
                byte[] written = new byte[writeLength];
                Array.Copy(writeBuffer, writeOffset, written, 0, writeLength);
                code = device.ReadWrite((uint)indexGroup, (uint)indexOffset, written, readLength, out data);
            }
            if (data != null)
            {
                // Error replies may carry text (FoE); it is handed back like data.
                int n = Math.Min(data.Length, readLength);
                Array.Copy(data, 0, readBuffer, readOffset, n);
                readBytes = n;
                if (code == AdsErrorCode.NoError && data.Length > readLength)
                {
                    code = AdsErrorCode.DeviceInvalidSize;
                }
            }
            return code;
        }

        public int ReadWrite(long indexGroup, long indexOffset, AdsStream readStream, int readOffset, int readLength,
                             AdsStream writeStream, int writeOffset, int writeLength)
        {
            int readBytes;
            Check(TryReadWrite(indexGroup, indexOffset, readStream.GetBuffer(), readOffset, readLength,
                               writeStream.GetBuffer(), writeOffset, writeLength, out readBytes));
            return readBytes;
        }

        /// <summary>A null stream reads or writes nothing.</summary>
        public int ReadWrite(long indexGroup, long indexOffset, AdsStream readStream, AdsStream writeStream)
        {
            readStream = readStream ?? new AdsStream(0);
            writeStream = writeStream ?? new AdsStream(0);
            return ReadWrite(indexGroup, indexOffset, readStream, 0, (int)readStream.Length, writeStream, 0, (int)writeStream.Length);
        }

        public AdsErrorCode TryReadState(out StateInfo stateInfo)
        {
            stateInfo = new StateInfo();
            AdsDevice device;
            AdsErrorCode code = Route(out device);
            if (code == AdsErrorCode.NoError)
            {
                stateInfo = device.ReadState();
            }
            return code;
        }

        public StateInfo ReadState()
        {
            StateInfo stateInfo;
            Check(TryReadState(out stateInfo));
            return stateInfo;
        }

        private static void Check(AdsErrorCode code)
        {
            if (code != AdsErrorCode.NoError)
            {
                throw AdsErrorException.Create(code);
            }
        }
    }
}
