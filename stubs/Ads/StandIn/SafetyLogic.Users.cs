// Device stand-in: the safety logic's user administration, safe address and slave CRC services.
// The user list is one object (0xFE09:00, 0x800 bytes): byte 0 the number of users after the
// Administrator, the Administrator's password hash at 16, then one 48-byte record per user (name
// 16, password hash 16, access rights 4, the command byte at 47). A written list runs the command
// of each record: 2 sets the password (and the name of a user), 4 the access rights, 7 sets the
// whole record (an empty name removes the user); the list is then kept without gaps. Logins are
// checked against this list; accounts the device knows outside it (or all, while it holds no
// list) are added with AddUser. A clearing data set written with byte 42 set carries a new safe
// address (bytes 20-21). The fail-safe debug data read the FRAM word at the address written
// before, the safe address in the word at 0x0814 (bytes 2-3). Slave backup/restore CRCs are kept per connection (0xFE24); the
// master's configuration writes them without a login of its own, so none is asked for.
using System;
using System.Linq;
using System.Text;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public partial class SafetyLogic
    {
        public const uint UserIndex = 0xFE09, SlaveCrcIndex = 0xFE24, SafeAddressSubIndex = 0x01;
        public const uint DebugAddressIndex = 0xF200, DebugDataIndex = 0xF201;
        private const int UserRecordLength = 48, MaxUsers = 40, SafeAddressFramOffset = 0x0816;
        private const uint FramDebugBase = 0x8000C000;
        private const byte CmdPassword = 2, CmdRights = 4, CmdRecord = 7;

        private uint mDebugAddress;

        private byte[] UserList
        {
            get { return GetObject(UserIndex, 0) ?? new byte[0x800]; }
        }

        private static string Name(byte[] list, int record)
        {
            return Encoding.ASCII.GetString(list, record * UserRecordLength, 16).TrimEnd('\0');
        }

        /// <summary>The password hash the user list holds for the user, or null (also without a list).</summary>
        private byte[] ListedPasswordHash(string user)
        {
            byte[] list = GetObject(UserIndex, 0);
            if (list == null) return null;
            int record = user == "Administrator" ? 0 : Enumerable.Range(1, list[0]).FirstOrDefault(i => Name(list, i) == user);
            return record == 0 && user != "Administrator" ? null : list.Skip(record * UserRecordLength + 16).Take(16).ToArray();
        }

        private AdsErrorCode WriteUserList(byte[] data)
        {
            if (data.Length < (MaxUsers + 1) * UserRecordLength) return AdsErrorCode.DeviceInvalidSize;
            byte[] list = UserList;
            for (int record = 0; record <= MaxUsers; record++)
            {
                int at = record * UserRecordLength;
                byte command = data[at + UserRecordLength - 1];
                if (command == CmdPassword || command == CmdRecord)
                {
                    if (record > 0 && (command == CmdRecord || data.Skip(at).Take(16).Any(b => b != 0))) Array.Copy(data, at, list, at, 16);
                    Array.Copy(data, at + 16, list, at + 16, 16);
                }
                if (command == CmdRights || (command == CmdRecord && record > 0))
                {
                    Array.Copy(data, at + 32, list, at + 32, 4);
                }
            }
            byte[] kept = new byte[0x800];
            Array.Copy(list, 16, kept, 16, 16);
            int count = 0;
            for (int record = 1; record <= MaxUsers; record++)
            {
                if (Name(list, record).Length == 0) continue;
                count++;
                Array.Copy(list, record * UserRecordLength, kept, count * UserRecordLength, 36);
            }
            kept[0] = (byte)count;
            SetObject(UserIndex, 0, kept);
            return AdsErrorCode.NoError;
        }

        /// <summary>Services of this file that a read reaches; false leaves the read to the rest.</summary>
        private bool ReadService(uint index, uint subIndex, out byte[] data, out AdsErrorCode code)
        {
            data = null;
            code = AdsErrorCode.NoError;
            if (index == UserIndex && subIndex == 0)
            {
                data = UserList;
                return true;
            }
            if (index != DebugDataIndex || subIndex == 0) return false;
            long offset = (long)mDebugAddress - FramDebugBase + 4 * (subIndex - 1);
            byte[] safeAddress = GetObject(SerialNumberIndex, SafeAddressSubIndex) ?? new byte[2];
            data = Enumerable.Range(0, 4).Select(k => offset + k - SafeAddressFramOffset)
                             .Select(k => k == 0 || k == 1 ? safeAddress[k] : (byte)0).ToArray();
            return true;
        }

        /// <summary>Services of this file that a write reaches; false leaves the write to the rest.</summary>
        private bool WriteService(uint index, uint subIndex, byte[] data, out AdsErrorCode code)
        {
            code = AdsErrorCode.NoError;
            if (index == DebugAddressIndex && subIndex == 1)
            {
                if (data.Length != 4) code = AdsErrorCode.DeviceInvalidSize;
                else mDebugAddress = BitConverter.ToUInt32(data, 0);
                return true;
            }
            if (index == SlaveCrcIndex)
            {
                SetObject(index, subIndex, data);
                return true;
            }
            if (index != UserIndex && index != ClearingIndex) return false;
            if (LoggedInUser == null)
            {
                code = AdsErrorCode.DeviceAccessDenied;
                return true;
            }
            if (index == UserIndex)
            {
                code = WriteUserList(data);
                return true;
            }
            if (data.Length > 42 && data[42] == 0x01)
            {
                byte[] safeAddress = GetObject(SerialNumberIndex, SafeAddressSubIndex) ?? new byte[2];
                Array.Copy(data, 20, safeAddress, 0, 2);
                SetObject(SerialNumberIndex, SafeAddressSubIndex, safeAddress, AccessRead);
            }
            return false;
        }
    }
}
