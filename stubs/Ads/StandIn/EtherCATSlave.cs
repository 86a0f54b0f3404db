// Device stand-in: one EtherCAT slave behind the master, reached at NetId:PhysAddr. It keeps the
// EtherCAT state machine, its registers and ASIC EEPROM, a CoE object dictionary (SDO reads and
// writes, SDO information) and the files written to it by FoE. What is read back is what was
// written or set, or follows from the state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public class EtherCATSlave : AdsDevice
    {
        public const ushort StateInit = 0x01, StatePreOp = 0x02, StateBootstrap = 0x03, StateSafeOp = 0x04, StateOp = 0x08;
        public const ushort StateError = 0x10;
        public const ushort AccessRead = 0x07, AccessWrite = 0x38, AccessReadWrite = 0x3F;

        private const uint IGRP_COE_SDO = 0xF302;
        private const uint IGRP_CANOPEN_SDO = 0xF422;
        private const uint IGRP_SDO_INFO_LIST = 0xF0FC;
        private const uint IGRP_SDO_INFO_OBJ = 0xF0FD;
        private const uint IGRP_SDO_INFO_ENTRY = 0xF0FE;
        private const uint IGRP_FOE_FOPENWRITE = 0xF442;
        private const uint IGRP_FOE_FCLOSE = 0xF443;
        private const uint IGRP_FOE_FWRITE = 0xF445;
        private const int REG_AL_STATUS = 0x0130, REG_AL_STATUS_CODE = 0x0134;
        private const int REG_EEPROM_CTRL = 0x0502, REG_EEPROM_ADDR = 0x0504, REG_EEPROM_DATA = 0x0508;

        private class CoeEntry
        {
            public byte[] Data;
            public ushort Access;
        }

        private readonly SortedDictionary<uint, CoeEntry> mObjects = new SortedDictionary<uint, CoeEntry>();
        private readonly byte[] mRegisters = new byte[0x1000];
        private readonly ushort[] mEeprom = new ushort[0x800];
        private readonly Dictionary<uint, KeyValuePair<string, List<byte>>> mOpenFiles = new Dictionary<uint, KeyValuePair<string, List<byte>>>();
        private uint mNextFileHandle = 1;

        public EtherCATSlave(ushort physAddr)
        {
            PhysAddr = physAddr;
            EcState = StateInit;
            Files = new Dictionary<string, byte[]>();
        }

        public ushort PhysAddr { get; private set; }
        /// <summary>Low four bits the state, StateError the error flag.</summary>
        public ushort EcState { get; set; }
        public ushort AlStatusCode { get; set; }
        public ushort AutoIncrOffset { get; set; }
        public uint FoePassword { get; set; }
        /// <summary>Files completely written by FoE, by name.</summary>
        public Dictionary<string, byte[]> Files { get; private set; }

        #region EtherCAT state machine, registers, EEPROM

        /// <summary>
        /// Writing the error flag alone acknowledges the error. The master takes the slave to any
        /// state of the state machine (through Init where the machine needs it); a value that is no
        /// state leaves the state and sets the error flag (AL status code 0x11).
        /// </summary>
        public virtual void RequestState(ushort requested)
        {
            lock (mLock)
            {
                ushort target = (ushort)(requested & 0x0F);
                if (requested == StateError)
                {
                    EcState &= 0x0F;
                    AlStatusCode = 0;
                }
                else if (target == StateInit || target == StatePreOp || target == StateBootstrap || target == StateSafeOp || target == StateOp)
                {
                    EcState = (ushort)(target | (target == StateInit ? 0 : EcState & StateError));
                    if (target == StateInit) AlStatusCode = 0;
                }
                else
                {
                    EcState |= StateError;
                    AlStatusCode = 0x0011;
                }
            }
        }

        private bool MailboxReady
        {
            get
            {
                ushort state = (ushort)(EcState & 0x0F);
                return state == StatePreOp || state == StateSafeOp || state == StateOp;
            }
        }

        public ushort GetEepromWord(int address) { return mEeprom[address]; }
        public void SetEepromWord(int address, ushort value) { mEeprom[address] = value; }

        public byte[] ReadRegisters(int address, int length)
        {
            lock (mLock)
            {
                BitConverter.GetBytes(EcState).CopyTo(mRegisters, REG_AL_STATUS);
                BitConverter.GetBytes(AlStatusCode).CopyTo(mRegisters, REG_AL_STATUS_CODE);
                byte[] data = new byte[length];
                Array.Copy(mRegisters, address, data, 0, Math.Max(0, Math.Min(length, mRegisters.Length - address)));
                return data;
            }
        }

        /// <summary>A write that reaches the EEPROM control register runs the command it holds at once.</summary>
        public void WriteRegisters(int address, byte[] data)
        {
            lock (mLock)
            {
                Array.Copy(data, 0, mRegisters, address, Math.Max(0, Math.Min(data.Length, mRegisters.Length - address)));
                if (address <= REG_EEPROM_CTRL + 1 && address + data.Length > REG_EEPROM_CTRL)
                {
                    RunEepromCommand();
                }
            }
        }

        private void RunEepromCommand()
        {
            ushort control = BitConverter.ToUInt16(mRegisters, REG_EEPROM_CTRL);
            uint address = BitConverter.ToUInt32(mRegisters, REG_EEPROM_ADDR);
            // Command 4 sets the command error bit 0x2000 here, whereas an EtherCAT slave
            // controller reloads its configuration from the EEPROM; a write without the
            // write-enable bit also gives 0x2000 here, where the controller reports it in bit 14
            // (0x4000).
            int command = (control >> 8) & 0x07;
            ushort status = (ushort)(control & 0x00C0);
            if (command == 0)
            {
                status = (ushort)(control & 0x00C0); // clears the error bits
            }
            else if (address + 1 >= mEeprom.Length)
            {
                status |= 0x2000;
            }
            else if (command == 1)
            {
                BitConverter.GetBytes(mEeprom[address]).CopyTo(mRegisters, REG_EEPROM_DATA);
                BitConverter.GetBytes(mEeprom[address + 1]).CopyTo(mRegisters, REG_EEPROM_DATA + 2);
            }
            else if (command == 2 && (control & 0x0001) != 0)
            {
                mEeprom[address] = BitConverter.ToUInt16(mRegisters, REG_EEPROM_DATA);
            }
            else
            {
                status |= 0x2000;
            }
            BitConverter.GetBytes(status).CopyTo(mRegisters, REG_EEPROM_CTRL);
        }

        #endregion

        #region CoE object dictionary

        public void SetObject(uint index, uint subIndex, byte[] data, ushort access = AccessReadWrite)
        {
            lock (mLock)
            {
                mObjects[(index << 16) | subIndex] = new CoeEntry { Data = (byte[])data.Clone(), Access = access };
            }
        }

        /// <summary>The object's data, or null when the dictionary has no such entry.</summary>
        public byte[] GetObject(uint index, uint subIndex)
        {
            lock (mLock)
            {
                CoeEntry entry;
                return mObjects.TryGetValue((index << 16) | subIndex, out entry) ? (byte[])entry.Data.Clone() : null;
            }
        }

        public bool RemoveObject(uint index, uint subIndex)
        {
            lock (mLock)
            {
                return mObjects.Remove((index << 16) | subIndex);
            }
        }

        public IEnumerable<uint> ObjectKeys
        {
            get { lock (mLock) { return mObjects.Keys.ToList(); } }
        }

        /// <summary>SDO upload; services computed by a derived device override this.</summary>
        protected virtual AdsErrorCode ReadObject(uint index, uint subIndex, out byte[] data)
        {
            data = null;
            CoeEntry entry;
            if (!mObjects.TryGetValue((index << 16) | subIndex, out entry)) return AdsErrorCode.DeviceInvalidOffset;
            // Any of the read bits in 0x07 allows the read in every state here; in CoE the bits
            // are per state (0x01 PreOp, 0x02 SafeOp, 0x04 Op), so a real slave refuses a read
            // that its current state does not allow.
            if ((entry.Access & AccessRead) == 0) return AdsErrorCode.DeviceInvalidAccess;
            data = (byte[])entry.Data.Clone();
            return AdsErrorCode.NoError;
        }

        /// <summary>SDO download into an existing, writable entry; services override this.</summary>
        protected virtual AdsErrorCode WriteObject(uint index, uint subIndex, byte[] data)
        {
            CoeEntry entry;
            if (!mObjects.TryGetValue((index << 16) | subIndex, out entry)) return AdsErrorCode.DeviceInvalidOffset;
            // As with reads, any write bit in 0x38 allows the download in every state here, not
            // only the bit for the current state as on a real slave.
            if ((entry.Access & AccessWrite) == 0) return AdsErrorCode.DeviceInvalidAccess;
            entry.Data = (byte[])data.Clone();
            return AdsErrorCode.NoError;
        }

        private byte[] SdoInformation(uint indexGroup, uint indexOffset)
        {
            uint index = indexOffset >> 16;
            uint subIndex = indexOffset & 0xFFFF;
            List<uint> indices = mObjects.Keys.Select(k => k >> 16).Distinct().ToList();
            List<byte> reply = new List<byte>();
            switch (indexGroup)
            {
                case IGRP_SDO_INFO_LIST:
                    reply.AddRange(BitConverter.GetBytes((ushort)index));
                    if (index == 0)
                    {
                        // Lengths of the lists: all objects; no PDO, backup or settings lists.
                        reply.AddRange(BitConverter.GetBytes((ushort)indices.Count));
                        reply.AddRange(new byte[8]);
                    }
                    else if (index == 1)
                    {
                        indices.ForEach(i => reply.AddRange(BitConverter.GetBytes((ushort)i)));
                    }
                    return reply.ToArray();
                case IGRP_SDO_INFO_OBJ:
                    if (!indices.Contains(index)) return null;
                    List<uint> subIndices = mObjects.Keys.Where(k => (k >> 16) == index).Select(k => k & 0xFFFF).ToList();
                    reply.AddRange(BitConverter.GetBytes((ushort)index));
                    // A real slave reports each object's data type, object code and name from its
                    // dictionary; this stub gives data type 0, RECORD (0x09) for any object with
                    // more than one subindex and VAR (0x07) otherwise, and the name Object
                    // followed by the index in hex.
                    reply.AddRange(BitConverter.GetBytes((ushort)0));
                    reply.Add((byte)subIndices.Max());
                    reply.Add((byte)(subIndices.Count > 1 ? 0x09 : 0x07));
                    reply.AddRange(Encoding.ASCII.GetBytes(string.Format("Object {0:X4}", index)));
                    return reply.ToArray();
                default:
                    CoeEntry entry;
                    if (!mObjects.TryGetValue(indexOffset, out entry)) return null;
                    reply.AddRange(BitConverter.GetBytes((ushort)index));
                    reply.Add((byte)subIndex);
                    reply.Add(0);
                    // The entry description of a real slave carries the entry's data type and its
                    // exact bit length; here the data type is 0 and the bit length is eight times
                    // the stored byte count, so a one-bit BOOL kept in one byte reads as 8.
                    reply.AddRange(BitConverter.GetBytes((ushort)0));
                    reply.AddRange(BitConverter.GetBytes((ushort)(entry.Data.Length * 8)));
                    reply.AddRange(BitConverter.GetBytes(entry.Access));
                    return reply.ToArray();
            }
        }

        #endregion

        #region FoE

        /// <summary>Called when a file was closed after writing, with all its bytes.</summary>
        protected virtual void OnFileWritten(string name, byte[] data)
        {
        }

        private AdsErrorCode FoeService(uint indexGroup, uint indexOffset, byte[] writeData, out byte[] data)
        {
            data = null;
            if ((EcState & 0x0F) == StateInit) return AdsErrorCode.DeviceInvalidState;
            KeyValuePair<string, List<byte>> file;
            switch (indexGroup)
            {
                case IGRP_FOE_FOPENWRITE:
                    if (indexOffset != FoePassword)
                    {
                        data = Encoding.ASCII.GetBytes("Wrong password.");
                        return AdsErrorCode.DeviceAccessDenied;
                    }
                    uint handle = mNextFileHandle++;
                    mOpenFiles[handle] = new KeyValuePair<string, List<byte>>(Encoding.ASCII.GetString(writeData), new List<byte>());
                    data = BitConverter.GetBytes(handle);
                    return AdsErrorCode.NoError;
                case IGRP_FOE_FWRITE:
                    if (!mOpenFiles.TryGetValue(indexOffset, out file)) return AdsErrorCode.DeviceNotFound;
                    file.Value.AddRange(writeData);
                    return AdsErrorCode.NoError;
                default:
                    if (!mOpenFiles.TryGetValue(indexOffset, out file)) return AdsErrorCode.DeviceNotFound;
                    mOpenFiles.Remove(indexOffset);
                    Files[file.Key] = file.Value.ToArray();
                    OnFileWritten(file.Key, file.Value.ToArray());
                    return AdsErrorCode.NoError;
            }
        }

        #endregion

        public override AdsErrorCode Read(uint indexGroup, uint indexOffset, int length, out byte[] data)
        {
            lock (mLock)
            {
                data = null;
                AdsErrorCode code = AdsErrorCode.NoError;
                switch (indexGroup)
                {
                    case IGRP_COE_SDO:
                    case IGRP_CANOPEN_SDO:
                        code = MailboxReady ? ReadObject(indexOffset >> 16, indexOffset & 0xFFFF, out data) : AdsErrorCode.DeviceInvalidState;
                        break;
                    case IGRP_SDO_INFO_LIST:
                    case IGRP_SDO_INFO_OBJ:
                    case IGRP_SDO_INFO_ENTRY:
                        data = MailboxReady ? SdoInformation(indexGroup, indexOffset) : null;
                        code = data == null ? AdsErrorCode.DeviceInvalidOffset : AdsErrorCode.NoError;
                        break;
                    default:
                        return base.Read(indexGroup, indexOffset, length, out data);
                }
                if (code == AdsErrorCode.NoError && data.Length > length)
                {
                    data = null;
                    code = AdsErrorCode.DeviceInvalidSize;
                }
                return code;
            }
        }

        public override AdsErrorCode Write(uint indexGroup, uint indexOffset, byte[] data)
        {
            lock (mLock)
            {
                if (indexGroup == IGRP_COE_SDO || indexGroup == IGRP_CANOPEN_SDO)
                {
                    return MailboxReady ? WriteObject(indexOffset >> 16, indexOffset & 0xFFFF, data) : AdsErrorCode.DeviceInvalidState;
                }
                return base.Write(indexGroup, indexOffset, data);
            }
        }

        public override AdsErrorCode ReadWrite(uint indexGroup, uint indexOffset, byte[] writeData, int readLength, out byte[] data)
        {
            lock (mLock)
            {
                if (indexGroup == IGRP_FOE_FOPENWRITE || indexGroup == IGRP_FOE_FWRITE || indexGroup == IGRP_FOE_FCLOSE)
                {
                    return FoeService(indexGroup, indexOffset, writeData, out data);
                }
                return base.ReadWrite(indexGroup, indexOffset, writeData, readLength, out data);
            }
        }
    }
}
