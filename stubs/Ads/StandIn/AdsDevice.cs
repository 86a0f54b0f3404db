// Device stand-in: one ADS port of a device. Keeps what is written by index group and offset and
// answers reads from it; keeps the ADS state (Run/Stop/Config). Devices with services (EtherCAT
// master and slaves, the safety logic) derive from it and take over the groups they serve.
using System.Collections.Generic;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public class AdsDevice
    {
        protected readonly object mLock = new object();
        private readonly Dictionary<ulong, byte[]> mMemory = new Dictionary<ulong, byte[]>();

        public AdsState State { get; set; } = AdsState.Run;
        public short DeviceState { get; set; }

        private static ulong Key(uint indexGroup, uint indexOffset)
        {
            return ((ulong)indexGroup << 32) | indexOffset;
        }

        /// <summary>What was last written at the group and offset, or null.</summary>
        public byte[] GetMemory(uint indexGroup, uint indexOffset)
        {
            lock (mLock)
            {
                byte[] data;
                return mMemory.TryGetValue(Key(indexGroup, indexOffset), out data) ? (byte[])data.Clone() : null;
            }
        }

        public void SetMemory(uint indexGroup, uint indexOffset, byte[] data)
        {
            lock (mLock)
            {
                mMemory[Key(indexGroup, indexOffset)] = (byte[])data.Clone();
            }
        }

        public virtual StateInfo ReadState()
        {
            return new StateInfo(State, DeviceState);
        }

        /// <summary>Answers with at most length bytes of what was written there.</summary>
        public virtual AdsErrorCode Read(uint indexGroup, uint indexOffset, int length, out byte[] data)
        {
            data = GetMemory(indexGroup, indexOffset);
            if (data == null)
            {
                return AdsErrorCode.DeviceInvalidOffset;
            }
            if (data.Length > length)
            {
                System.Array.Resize(ref data, length);
            }
            return AdsErrorCode.NoError;
        }

        public virtual AdsErrorCode Write(uint indexGroup, uint indexOffset, byte[] data)
        {
            SetMemory(indexGroup, indexOffset, data);
            return AdsErrorCode.NoError;
        }

        /// <summary>Keeps the written data and answers with it, as an echo of the store.</summary>
        public virtual AdsErrorCode ReadWrite(uint indexGroup, uint indexOffset, byte[] writeData, int readLength, out byte[] data)
        {
            AdsErrorCode code = Write(indexGroup, indexOffset, writeData);
            data = null;
            return code == AdsErrorCode.NoError ? Read(indexGroup, indexOffset, readLength, out data) : code;
        }
    }
}
