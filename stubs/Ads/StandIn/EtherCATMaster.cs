// Device stand-in: the EtherCAT master's ADS port (0xFFFF) of a device. Sets and reports the
// state of its slaves by physical address, their auto-increment offsets, and carries raw fieldbus
// datagrams (register reads/writes) to them.
using System;
using System.Collections.Generic;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public class EtherCATMaster : AdsDevice
    {
        public const int Port = 0xFFFF;
        private const uint IGRP_SLAVE_STATEMACHINE = 0x09;
        private const uint IGRP_SLAVE_AUTOINC_OFFS = 0x1A;
        private const uint IGRP_FLBCMDS = 44;

        private readonly List<EtherCATSlave> mSlaves = new List<EtherCATSlave>();

        public EtherCATMaster(AmsNetId netId)
        {
            NetId = netId;
            AdsRouter.Register(new AmsAddress(netId, Port), this);
        }

        public AmsNetId NetId { get; private set; }
        public IList<EtherCATSlave> Slaves { get { return mSlaves.AsReadOnly(); } }

        /// <summary>Puts the slave on the bus behind the last one and makes it reachable at its port.</summary>
        public T AddSlave<T>(T slave) where T : EtherCATSlave
        {
            mSlaves.Add(slave);
            AdsRouter.Register(new AmsAddress(NetId, slave.PhysAddr), slave);
            return slave;
        }

        private EtherCATSlave FindByPhysAddr(uint physAddr)
        {
            return mSlaves.Find(s => s.PhysAddr == physAddr);
        }

        public override AdsErrorCode Read(uint indexGroup, uint indexOffset, int length, out byte[] data)
        {
            data = null;
            EtherCATSlave slave = FindByPhysAddr(indexOffset);
            switch (indexGroup)
            {
                case IGRP_SLAVE_STATEMACHINE:
                    if (slave == null) return AdsErrorCode.DeviceInvalidOffset;
                    data = BitConverter.GetBytes(slave.EcState);
                    break;
                case IGRP_SLAVE_AUTOINC_OFFS:
                    if (slave == null) return AdsErrorCode.DeviceInvalidOffset;
                    data = BitConverter.GetBytes(slave.AutoIncrOffset);
                    break;
                default:
                    return base.Read(indexGroup, indexOffset, length, out data);
            }
            return data.Length > length ? AdsErrorCode.DeviceInvalidSize : AdsErrorCode.NoError;
        }

        public override AdsErrorCode Write(uint indexGroup, uint indexOffset, byte[] data)
        {
            if (indexGroup != IGRP_SLAVE_STATEMACHINE)
            {
                return base.Write(indexGroup, indexOffset, data);
            }
            EtherCATSlave slave = FindByPhysAddr(indexOffset);
            if (slave == null) return AdsErrorCode.DeviceInvalidOffset;
            if (data.Length != 2) return AdsErrorCode.DeviceInvalidSize;
            slave.RequestState(BitConverter.ToUInt16(data, 0));
            return AdsErrorCode.NoError;
        }

        /// <summary>
        /// A datagram is a 10-byte header (command, index, address, register, length, irq), the
        /// data and a 2-byte working counter; the reply is the same datagram as the slave leaves it.
        /// </summary>
        public override AdsErrorCode ReadWrite(uint indexGroup, uint indexOffset, byte[] writeData, int readLength, out byte[] data)
        {
            if (indexGroup != IGRP_FLBCMDS)
            {
                return base.ReadWrite(indexGroup, indexOffset, writeData, readLength, out data);
            }
            data = null;
            if (writeData.Length < 12) return AdsErrorCode.DeviceInvalidSize;
            byte[] frame = (byte[])writeData.Clone();
            byte cmd = frame[0];
            ushort adp = BitConverter.ToUInt16(frame, 2);
            ushort ado = BitConverter.ToUInt16(frame, 4);
            int length = BitConverter.ToUInt16(frame, 6) & 0x07FF;
            if (frame.Length != length + 12) return AdsErrorCode.DeviceInvalidSize;
            EtherCATSlave slave = null;
            if (cmd >= 1 && cmd <= 3)
            {
                // On an EtherCAT bus every slave increments the ADP field of an auto-increment
                // datagram as it passes and ORs its events into the IRQ field; this stub sends the
                // header back unchanged, so the returned address and IRQ equal those that were
                // sent.
                int position = (ushort)(0 - adp);
                slave = position < mSlaves.Count ? mSlaves[position] : null;
            }
            else if (cmd >= 4 && cmd <= 6)
            {
                slave = FindByPhysAddr(adp);
            }
            else
            {
                return AdsErrorCode.DeviceInvalidData;
            }
            ushort workingCounter = 0;
            if (slave != null)
            {
                bool read = (cmd == 1 || cmd == 3 || cmd == 4 || cmd == 6);
                bool write = (cmd == 2 || cmd == 3 || cmd == 5 || cmd == 6);
                byte[] payload = new byte[length];
                Array.Copy(frame, 10, payload, 0, length);
                byte[] before = slave.ReadRegisters(ado, length);
                if (write) slave.WriteRegisters(ado, payload);
                if (read) Array.Copy(before, 0, frame, 10, length);
                workingCounter = (ushort)((read ? 1 : 0) + (write ? (read ? 2 : 1) : 0));
            }
            frame[frame.Length - 2] = (byte)(workingCounter & 0xFF);
            frame[frame.Length - 1] = (byte)(workingCounter >> 8);
            data = frame;
            return frame.Length > readLength ? AdsErrorCode.DeviceInvalidSize : AdsErrorCode.NoError;
        }
    }
}
