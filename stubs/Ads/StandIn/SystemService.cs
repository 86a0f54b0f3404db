// Device stand-in: the system service of a target (AMS port 10000) with the file services part 013
// reads a safety PLC's files through: open by name, status, read from a handle, close. The files
// are the target's own: what is stored on it (PutFile) is what is read back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public class SystemService : AdsDevice
    {
        public const int Port = 10000;
        private const uint FOPEN = 120, FCLOSE = 121, FREAD = 122, FGETSTATUS = 134;
        private const uint AccessRead = 0x0001;

        private class OpenFile
        {
            public byte[] Data;
            public int Position;
        }

        private readonly Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, DateTime> mModified = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<uint, OpenFile> mOpen = new Dictionary<uint, OpenFile>();
        private uint mNextHandle = 1;

        /// <summary>Stores a file on the target under its path.</summary>
        public void PutFile(string path, byte[] data)
        {
            lock (mLock)
            {
                mFiles[path] = (byte[])data.Clone();
                mModified[path] = DateTime.UtcNow;
            }
        }

        public int OpenHandles
        {
            get { lock (mLock) { return mOpen.Count; } }
        }

        /// <summary>The file name of a request: ANSI, ended by the first zero byte.</summary>
        private static string FileName(byte[] data)
        {
            int end = Array.IndexOf(data, (byte)0);
            return Encoding.Default.GetString(data, 0, end < 0 ? data.Length : end);
        }

        public override AdsErrorCode ReadWrite(uint indexGroup, uint indexOffset, byte[] writeData, int readLength, out byte[] data)
        {
            data = null;
            lock (mLock)
            {
                byte[] file;
                OpenFile open;
                switch (indexGroup)
                {
                    case FOPEN:
                        // The access mode is the index offset; only reading is served.
                        if ((indexOffset & AccessRead) == 0) return AdsErrorCode.DeviceServiceNotSupported;
                        if (!mFiles.TryGetValue(FileName(writeData), out file)) return AdsErrorCode.DeviceNotFound;
                        mOpen[mNextHandle] = new OpenFile { Data = file };
                        data = BitConverter.GetBytes(mNextHandle++);
                        return AdsErrorCode.NoError;
                    case FREAD:
                        if (!mOpen.TryGetValue(indexOffset, out open)) return AdsErrorCode.DeviceInvalidOffset;
                        data = open.Data.Skip(open.Position).Take(readLength).ToArray();
                        open.Position += data.Length;
                        return AdsErrorCode.NoError;
                    case FCLOSE:
                        return mOpen.Remove(indexOffset) ? AdsErrorCode.NoError : AdsErrorCode.DeviceInvalidOffset;
                    case FGETSTATUS:
                        string name = FileName(writeData);
                        if (!mFiles.TryGetValue(name, out file)) return AdsErrorCode.DeviceNotFound;
                        long time = mModified[name].ToFileTimeUtc();
                        data = BitConverter.GetBytes((ulong)file.Length)
                            .Concat(BitConverter.GetBytes(time)).Concat(BitConverter.GetBytes(time)).Concat(BitConverter.GetBytes(time))
                            .Concat(BitConverter.GetBytes((uint)0x80)).ToArray();
                        return AdsErrorCode.NoError;
                }
            }
            return base.ReadWrite(indexGroup, indexOffset, writeData, readLength, out data);
        }
    }
}
