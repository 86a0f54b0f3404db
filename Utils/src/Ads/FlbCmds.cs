/*
 * Reads and writes EEPROM words of an EtherCAT slave, and checks whether that slave needs a power
 * cycle, by sending hand-built EtherCAT datagrams through an ADS read/write to the master device.
 * FlbCmd and EepromFlbCmd wrap one byte buffer that serves as the request and, after TryReadWrite
 * overwrites it, as the response, so fields such as Cnt are read back from the same object after
 * each send. EEPROM access follows a fixed order: wait until the EEPROM is idle, write a command
 * with the word address to the control/status register, then poll that register until the busy bit
 * clears and an error-free status, plus any read data, comes back. A reported error clears the
 * error bits and restarts the whole sequence a limited number of times, and exhausted counters
 * make the public methods return false rather than throw. Argument checks throw for a null,
 * disposed or unconnected client.
 */
using System.Collections.Generic;
using System.Threading;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads
{
    public static class FlbCmds
    {
        /// <summary>
        /// ADS index group passed to TryReadWrite for every datagram; the index offset is always 0.
        /// </summary>
        private const uint ECADS_IGRP_MASTER_FLBCMDS = 44;

        /// <summary>
        /// Written into the Idx byte of each datagram before sending; the retrying SendFlbCmd
        /// overload writes it again before each attempt because each reply is read into the same
        /// buffer.
        /// </summary>
        private const byte EC_HEAD_IDX_EXTERN_VALUE = 0xFF;

        /// <summary>
        /// Register offset read by NeedsPowerCycle, which reads 6 bytes from here: the state byte
        /// at data 0 and a 16-bit status code at data 4..5.
        /// </summary>
        private const ushort SOCCOM_REG_DEVICE_STATUS = 0x0130;

        /// <summary>
        /// Control/status register of the slave's EEPROM interface; every EEPROM datagram here
        /// targets it, with EepromFlbCmd laying out the control word, address and data behind it.
        /// </summary>
        private const ushort SOCCOM_REG_EEPROM_CTRL_STATUS = 0x0502;

        /// <summary>
        /// EEPROM word addresses that WriteAsicEeprom may leave untouched; the serial number
        /// occupies two words, 0x0E and 0x0F, so both are skipped together.
        /// </summary>
        private const ushort SOCCOM_EEPROM_WADDR_ALIAS_ADDR = 0x0004;
        private const ushort SOCCOM_EEPROM_WADDR_SERIALNO = 0x000E;
        private const ushort SOCCOM_EEPROM_WADDR_FW_VERSION = 0x0020;
        private const ushort SOCCOM_EEPROM_WADDR_HW_VERSION = 0x0021;
        private const ushort SOCCOM_EEPROM_WADDR_PRODUCTID = 0x0022;
        /// <summary>
        /// Word address of the first category header: its first word is compared to a category
        /// type, and its second word plus 2 gives the number of words WriteAsicEeprom skips.
        /// </summary>
        private const ushort SOCCOM_EEPROM_WADDR_FIRST_CAT = 0x0040;

        private const ushort SOCCOM_EEPROM_STATUS_CMD_ERR = 0x2000;
        private const ushort SOCCOM_EEPROM_STATUS_WRITE_ERR = 0x4000;
        private const ushort SOCCOM_EEPROM_STATUS_BUSY = 0x8000;
        /// <summary>
        /// Combined mask of the command-error and write-error bits, 0x2000 | 0x4000 = 0x6000;
        /// WriteAsicEeprom tests it only after the busy bit 0x8000 has cleared.
        /// </summary>
        private const ushort SOCCOM_EEPROM_STATUS_ERR_MASK = 0x6000;

        /// <summary>
        /// Category type that, when found at the first category word of a full image, makes
        /// WriteAsicEeprom skip that whole category.
        /// </summary>
        private const ushort ECAT_EEPROM_CAT_INDIVIDUAL_DATA = 0x0001;

        /// <summary>
        /// Compared against data bytes 4..5 of the NeedsPowerCycle read, low byte first.
        /// </summary>
        private const ushort ECAT_AL_STATUS_CODE_SLAVE_NEEDS_COLD_START = 0x0020;



        private const byte EC_CMD_TYPE_APRD = 0x01;     // Auto Increment Read
        private const byte EC_CMD_TYPE_APWR = 0x02;     // Auto Increment Write
        private const byte EC_CMD_TYPE_APRW = 0x03;     // Auto Increment Read / Write
        private const byte EC_CMD_TYPE_FPRD = 0x04;     // Configured Address Read
        private const byte EC_CMD_TYPE_FPWR = 0x05;     // Configured Address Write
        private const byte EC_CMD_TYPE_FPRW = 0x06;     // Configured Address Read / Write



        /// <summary>
        /// One datagram in a byte buffer laid out as a 10-byte header (command, index, slave
        /// address, register offset, length word, interrupt word), then the data area, then a
        /// 2-byte counter at the end, so the buffer is always 12 bytes longer than the data;
        /// multi-byte fields are little-endian.
        /// </summary>
        private class FlbCmd
        {
            /// <summary>
            /// Set only by the constructor; its length fixes the data size and the position of Cnt
            /// for the lifetime of the object.
            /// </summary>
            public byte[] Buffer
            {
                get;
                private set;
            }
            public byte Cmd
            {
                // Byte 0 holds the command type, one of the EC_CMD_TYPE values.
                get { return Buffer[0]; }
                set { Buffer[0] = value; }
            }
            public byte Idx
            {
                get { return Buffer[1]; }
                set { Buffer[1] = value; }
            }
            /// <summary>
            /// Slave address in bytes 2..3, low byte first: the configured address for the FP
            /// commands, the auto-increment position address for the AP commands.
            /// </summary>
            public ushort Adp
            {
                get { return (ushort)((Buffer[3] << 8) | Buffer[2]); }
                set
                {
                    Buffer[2] = (byte)((value >> 0) & 0xFF);
                    Buffer[3] = (byte)((value >> 8) & 0xFF);
                }
            }
            /// <summary>
            /// Register offset inside the slave, bytes 4..5.
            /// </summary>
            public ushort Ado
            {
                get { return (ushort)((Buffer[5] << 8) | Buffer[4]); }
                set
                {
                    Buffer[4] = (byte)((value >> 0) & 0xFF);
                    Buffer[5] = (byte)((value >> 8) & 0xFF);
                }
            }
            // Length:
            public ushort Length
            {
                // Whole 16-bit length word in bytes 6..7, including the bits that Length_Len,
                // Length_Reserved and Length_Next split out.
                get { return (ushort)((Buffer[7] << 8) | Buffer[6]); }
                set
                {
                    Buffer[6] = (byte)((value >> 0) & 0xFF);
                    Buffer[7] = (byte)((value >> 8) & 0xFF);
                }
            }
            /// <summary>
            /// Low 11 bits of the length word, the data byte count; the setter keeps bits 3..7 of
            /// byte 7. Example: 14 sets byte 6 to 0x0E and clears only the low three bits of byte
            /// 7.
            /// </summary>
            public ushort Length_Len
            {
                get { return (ushort)(((Buffer[7] & 0x07) << 8) | Buffer[6]); }
                set
                {
                    Buffer[6] = (byte)((value >> 0) & 0xFF);
                    Buffer[7] = (byte)((Buffer[7] & ~0x07) | ((value >> 8) & 0x07));
                }
            }
            /// <summary>
            /// Bits 3..6 of byte 7, bits 11..14 of the length word; values above 15 are masked to 4
            /// bits.
            /// </summary>
            public byte Length_Reserved
            {
                get { return (byte)((Buffer[7] >> 3) & 0x0F); }
                set { Buffer[7] = (byte)((Buffer[7] & ~0x78) | ((value & 0x0F) << 3)); }
            }
            /// <summary>
            /// Bit 15 of the length word, bit 7 of byte 7; Clear leaves it 0.
            /// </summary>
            public bool Length_Next
            {
                get { return (Buffer[7] & 0x80) != 0; }
                set { Buffer[7] = (byte)((Buffer[7] & ~0x80) | (value ? 0x80 : 0x00)); }
            }

            /// <summary>
            /// Bytes 8..9; every sender in this file sets it to 0.
            /// </summary>
            public ushort Irq
            {
                get { return (ushort)((Buffer[9] << 8) | Buffer[8]); }
                set
                {
                    Buffer[8] = (byte)((value >> 0) & 0xFF);
                    Buffer[9] = (byte)((value >> 8) & 0xFF);
                }
            }

            // Data:
            public virtual byte this[int index]
            {
                get
                {
                    // Valid indexes run from 0 to Buffer.Length - 13, the data bytes between
                    // header and Cnt; index 0 maps to buffer byte 10.
                    if (index < 0 || index >= (Buffer.Length - 12))
                        throw new System.IndexOutOfRangeException();
                    return Buffer[10 + index];
                }
                set
                {
                    if (index < 0 || index >= (Buffer.Length - 12))
                        throw new System.IndexOutOfRangeException();
                    Buffer[10 + index] = value;
                }
            }
            /// <summary>
            /// Last two bytes of the buffer; senders zero it, and after a reply the methods here
            /// count only a value of 1 as success, meaning the one addressed slave handled the
            /// datagram.
            /// </summary>
            public ushort Cnt
            {
                get { return (ushort)((Buffer[Buffer.Length - 1] << 8) | Buffer[Buffer.Length - 2]); }
                set
                {
                    Buffer[Buffer.Length - 2] = (byte)((value >> 0) & 0xFF);
                    Buffer[Buffer.Length - 1] = (byte)((value >> 8) & 0xFF);
                }
            }

            /// <summary>
            /// Allocates dataSize + 12 bytes and stores dataSize in the length field; e.g.
            /// FlbCmd(6) gives an 18-byte buffer with Cnt at bytes 16..17.
            /// </summary>
            internal FlbCmd(ushort dataSize)
            {
                Buffer = new byte[dataSize + 12];

                Length_Len = dataSize;
            }

            /// <summary>
            /// Zeroing also wipes the length field, so it is restored from the buffer size; without
            /// that step a reused command would be sent with length 0.
            /// </summary>
            public void Clear()
            {
                System.Array.Clear(Buffer, 0, Buffer.Length);

                Length_Len = (ushort)(Buffer.Length - 12);
            }
        }
        /// <summary>
        /// Datagram whose data area starts with the 2-byte EEPROM control/status word (bytes
        /// 10..11) and a 4-byte EEPROM address (bytes 12..15), followed by EEPROM data from byte
        /// 16; the boolean properties map single bits of the control/status word.
        /// </summary>
        private class EepromFlbCmd : FlbCmd
        {
            /// <summary>
            /// Bit 0 of the low control byte; WriteAsicEeprom sets it together with
            /// Eeprom_WriteReqBusy.
            /// </summary>
            public bool Eeprom_WriteEnable
            {
                get { return ((Buffer[10] & 0x01) != 0); }
                set { Buffer[10] = (byte)((Buffer[10] & ~0x01) | (value ? 0x01 : 0x00)); }
            }
            public byte Eeprom_Reserved1
            {
                get { return (byte)((Buffer[10] >> 1) & 0x1F); }
                set { Buffer[10] = (byte)((Buffer[10] & ~0x3E) | ((value & 0x1F) << 1)); }
            }
            /// <summary>
            /// Bit 6 of the low byte; ReadAsicEeprom reads it from the reply to decide whether 4 or
            /// 8 data bytes came back.
            /// </summary>
            public bool Eeprom_Read64Bit
            {
                get { return ((Buffer[10] & 0x40) != 0); }
                set { Buffer[10] = (byte)((Buffer[10] & ~0x40) | (value ? 0x40 : 0x00)); }
            }
            public bool Eeprom_Address2Byte
            {
                get { return ((Buffer[10] & 0x80) != 0); }
                set { Buffer[10] = (byte)((Buffer[10] & ~0x80) | (value ? 0x80 : 0x00)); }
            }

            /// <summary>
            /// Bit 0 of the high control byte, bit 8 of the word; set in the command that starts a
            /// read.
            /// </summary>
            public bool Eeprom_ReadReqBusy
            {
                get { return ((Buffer[11] & 0x01) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x01) | (value ? 0x01 : 0x00)); }
            }
            /// <summary>
            /// Bit 9 of the word; set in the command that starts a write.
            /// </summary>
            public bool Eeprom_WriteReqBusy
            {
                get { return ((Buffer[11] & 0x02) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x02) | (value ? 0x02 : 0x00)); }
            }
            public bool Eeprom_Reload
            {
                get { return ((Buffer[11] & 0x04) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x04) | (value ? 0x04 : 0x00)); }
            }
            public bool Eeprom_CrcError
            {
                get { return ((Buffer[11] & 0x08) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x08) | (value ? 0x08 : 0x00)); }
            }
            public bool Eeprom_LoadFailed
            {
                get { return ((Buffer[11] & 0x10) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x10) | (value ? 0x10 : 0x00)); }
            }
            /// <summary>
            /// Bit 13 of the word, the same bit as SOCCOM_EEPROM_STATUS_CMD_ERR (0x2000).
            /// </summary>
            public bool Eeprom_CmdFailed
            {
                get { return ((Buffer[11] & 0x20) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x20) | (value ? 0x20 : 0x00)); }
            }
            /// <summary>
            /// Bit 14 of the word, matching SOCCOM_EEPROM_STATUS_WRITE_ERR (0x4000).
            /// </summary>
            public bool Eeprom_WriteError
            {
                get { return ((Buffer[11] & 0x40) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x40) | (value ? 0x40 : 0x00)); }
            }
            /// <summary>
            /// Bit 15 of the word, matching SOCCOM_EEPROM_STATUS_BUSY (0x8000); the polling loops
            /// wait while it is set.
            /// </summary>
            public bool Eeprom_Busy
            {
                get { return ((Buffer[11] & 0x80) != 0); }
                set { Buffer[11] = (byte)((Buffer[11] & ~0x80) | (value ? 0x80 : 0x00)); }
            }

            /// <summary>
            /// Four-byte little-endian EEPROM word address in bytes 12..15.
            /// </summary>
            public uint Eeprom_Addr
            {
                get { return (uint)((Buffer[15] << 24) | (Buffer[14] << 16) | (Buffer[13] << 8) | Buffer[12]); }
                set
                {
                    Buffer[12] = (byte)((value >> 0) & 0xFF);
                    Buffer[13] = (byte)((value >> 8) & 0xFF);
                    Buffer[14] = (byte)((value >> 16) & 0xFF);
                    Buffer[15] = (byte)((value >> 24) & 0xFF);
                }
            }

            /// <summary>
            /// Index 0 maps to buffer byte 16, past the control word and address; valid indexes run
            /// to Buffer.Length - 19, so EepromFlbCmd(8) allows 0..7.
            /// </summary>
            public override byte this[int index]
            {
                get
                {
                    if (index < 0 || index >= (Buffer.Length - 18))
                        throw new System.IndexOutOfRangeException();
                    return Buffer[16 + index];
                }
                set
                {
                    if (index < 0 || index >= (Buffer.Length - 18))
                        throw new System.IndexOutOfRangeException();
                    Buffer[16 + index] = value;
                }
            }

            /// <summary>
            /// Adds the 6 control and address bytes to the requested data size; e.g.
            /// EepromFlbCmd(0) has a length field of 6 and an 18-byte buffer, enough for a command
            /// with no data.
            /// </summary>
            internal EepromFlbCmd(ushort dataSize)
                : base((ushort)(dataSize + 6))
            {
            }
        }

        internal static bool NeedsPowerCycle(TcAdsClient masterClient, ushort addr, bool bPhysAddr, out bool needsPowerCycle)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");

            // Reads 6 data bytes starting at the device status register.
            FlbCmd cmd = new FlbCmd(6);

            cmd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPRD : EC_CMD_TYPE_APRD;
            cmd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
            cmd.Adp = addr;
            cmd.Ado = SOCCOM_REG_DEVICE_STATUS;
            cmd.Irq = 0x0000;
            cmd.Cnt = 0x0000;

            // Set before sending so the out value is defined on every return path.
            needsPowerCycle = false;
            // The 5 attempts only cover ADS errors; a reply whose Cnt is not 1 is not resent and
            // makes the method return false.
            AdsErrorCode ret = SendFlbCmd(masterClient, cmd, 5);
            if (ret == AdsErrorCode.NoError && 1 == cmd.Cnt)
            {
                if ((cmd[0] & 0x1F) == 0x11)    // INIT + E-BUS ON
                {
                    needsPowerCycle = (ECAT_AL_STATUS_CODE_SLAVE_NEEDS_COLD_START == (ushort)((cmd[5] << 8) | cmd[4]));
                }

                // True whenever the read itself succeeded, even if needsPowerCycle stayed false
                // because the state byte did not match.
                return true;
            }
            return false;
        }

        public static bool ReadAsicEepromFwVersion(TcAdsClient masterClient, ushort addr, bool bPhysAddr, out ushort fwVersion)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            // Only configured-address mode is accepted; an auto-increment address throws.
            if (!bPhysAddr)
                throw new System.NotImplementedException();

            fwVersion = 0;

            ushort[] words;
            // Both operands are evaluated; the result is true only when the read succeeded and
            // exactly one word is in the array, otherwise fwVersion stays 0.
            bool ret = ReadAsicEeprom(masterClient, addr, bPhysAddr, SOCCOM_EEPROM_WADDR_FW_VERSION, 1, out words) &
                       (words != null && 1 == words.Length);
            if (ret)
            {
                fwVersion = words[0];
            }

            return ret;
        }
        public static bool WriteAsicEepromFwVersion(TcAdsClient masterClient, ushort addr, bool bPhysAddr, ushort fwVersion)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            if (!bPhysAddr)
                throw new System.NotImplementedException();

            // Writes the single word at the firmware-version address.
            ushort[] words = new ushort[] { fwVersion };

            // The firmware-version flag must be false here: with its default true the word would
            // be in the skip set, nothing would be sent, and the call would still return true.
            return WriteAsicEeprom(masterClient, addr, bPhysAddr, SOCCOM_EEPROM_WADDR_FW_VERSION, words,
                                   bPreserveFirmwareVersion:   false,
                                   bPreserveAlias:             false,
                                   bPreserveSerialNo:          false);
        }
        private static bool ReadAsicEeprom(TcAdsClient masterClient, ushort addr, bool bPhysAddr, ushort wordOffs, ushort nWords, out ushort[] words)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");

            // Allocated before any send, so the out array is never null, even when the method
            // returns false.
            words = new ushort[nWords];

            // wachd carries only the control word and address, no data; rachd reads control,
            // address and 8 data bytes so a 64-bit read fits.
            EepromFlbCmd wachd = new EepromFlbCmd(0);
            EepromFlbCmd rachd = new EepromFlbCmd(8);
            uint retries_accessCmd = 0, retries_accessCmd_l = 3;
            // Up to 200 busy polls per read command, against 40 in the write and ready-check
            // loops; busy replies reset the send-failure counter but not this one.
            uint retries_busycheck_l = 200, retries_busycheck_timeout = 0;

            // Waits, with its own retries, until no earlier EEPROM command is busy and any error
            // bits are cleared, before the first read command.
            CheckAsicEepromReady(masterClient, addr, bPhysAddr);

            // ------------------------------------------- read loop -------------------------------------------
            for (uint j = 0; j < (nWords + 1) / 2; ++j)
            {
                // Each pass reads from address wordOffs + 2 * j; the bound (nWords + 1) / 2 rounds
                // up, e.g. nWords 3 gives 2 passes at wordOffs and wordOffs + 2.
                bool writeFailed = false;
                const int MAX_NUMBER_TRIES = 3;

                // Up to 3 complete address-and-poll sequences; only a reported command error
                // starts another one.
                for (int tries = 0; tries < MAX_NUMBER_TRIES; ++tries)
                {
                    // 1. step: write address
                    for (retries_accessCmd = 0; retries_accessCmd++ < retries_accessCmd_l; )
                    {
                        wachd.Clear();
                        wachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPWR : EC_CMD_TYPE_APWR;
                        wachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                        wachd.Adp = addr;
                        wachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                        wachd.Irq = 0x0000;

                        // eeprom_64bit    = 0
                        // eeprom_addr2byte= 0
                        // eeprom_writeena = 0
                        // eeprom_cmd      = 0
                        wachd.Eeprom_ReadReqBusy = true;
                        // After a 64-bit read j has been advanced an extra step, so the next
                        // address is 4 words on, matching the words already copied.
                        wachd.Eeprom_Addr = wordOffs + 2 * j;
                        wachd.Cnt = 0x0000;

                        // Success requires both no ADS error and Cnt 1 in the reply.
                        if (AdsErrorCode.NoError == SendFlbCmd(masterClient, wachd) && 0x0001 == wachd.Cnt)
                            break;

                        Thread.Sleep(1);
                    }
                    // retries_accessCmd reaches 4 only when all 3 sends failed, since the
                    // post-increment in the condition runs once more; a success on the third send
                    // leaves it at 3.
                    if (retries_accessCmd > retries_accessCmd_l)
                        return false;
                    Thread.Sleep(1);


                    // 2. step: read value
                    for (retries_accessCmd = 0, retries_busycheck_timeout = 0, writeFailed = false; (retries_accessCmd < retries_accessCmd_l) && (retries_busycheck_timeout < retries_busycheck_l); )
                    {
                        // Each poll re-reads control, address and data; the loop ends on a reply
                        // that is neither busy nor failed, after 3 consecutive failed sends, or
                        // after 200 busy replies.
                        rachd.Clear();
                        rachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPRD : EC_CMD_TYPE_APRD;
                        rachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                        rachd.Adp = addr;
                        rachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                        rachd.Irq = 0x0000;
                        rachd.Cnt = 0x0000;

                        if (AdsErrorCode.NoError == SendFlbCmd(masterClient, rachd) && 1 == rachd.Cnt)
                        {
                            // Busy replies do not count as send failures: the counter restarts, so
                            // only consecutive send failures end the loop, while the busy total is
                            // bounded separately.
                            if (rachd.Eeprom_Busy)
                            {
                                // reset error counter - until timeout!
                                retries_accessCmd = 0;
                                ++retries_busycheck_timeout;
                                Thread.Sleep(1);
                                continue;
                            }
                            else if (rachd.Eeprom_CmdFailed)
                            {
                                // command access error!
                                ClearAsicEepromErrorBits(masterClient, addr, bPhysAddr);
                                // => try complete write sequence again
                                writeFailed = true;
                                // Leaves the poll after clearing the error bits so the outer tries
                                // loop resends the address command.
                                break;
                            }

                            // ok, move to next
                            break;
                        }

                        // try again to send command
                        ++retries_accessCmd;

                        Thread.Sleep(1);
                    }
                    // A poll that ended without a command error leaves the tries loop, whether it
                    // succeeded or ran out of a counter; the check below tells the two apart.
                    if (!writeFailed)
                        break;
                }
                // False when the last try still reported an error, 3 sends failed in a row, or the
                // EEPROM stayed busy for 200 polls.
                if (writeFailed || retries_accessCmd >= retries_accessCmd_l || retries_busycheck_timeout >= retries_busycheck_l)
                    return false;

                // 3. step: copy result to destination buffer
                words[2 * j + 0] = (ushort)((rachd[1] << 8) | rachd[0]);
                // Word 2j comes from data bytes 0..1, low byte first; bytes 2..3 are stored only
                // while the index stays below nWords, so an odd count drops the extra word of the
                // last pass.
                if (nWords > (2 * j + 1))
                    words[2 * j + 1] = (ushort)((rachd[3] << 8) | rachd[2]);
                // When the reply reports 64-bit reads, bytes 4..7 hold two more words and j is
                // advanced once more. Example: wordOffs 0x20, nWords 4 takes one pass, storing
                // words 0..3, then j goes 0 to 1 here and to 2 in the loop, ending it.
                if (rachd.Eeprom_Read64Bit && nWords > (2 * j + 2))
                {
                    words[2 * j + 2] = (ushort)((rachd[5] << 8) | rachd[4]);
                    if (nWords > (2 * j + 3))
                        words[2 * j + 3] = (ushort)((rachd[7] << 8) | rachd[6]);
                    ++j;
                }
            }
            return true;
        }
        /// <summary>
        /// Writes each word to EEPROM address wordOffs + index, one command per word, skipping
        /// protected addresses. Returns false at the first word that cannot be written, leaving
        /// earlier words written.
        /// </summary>
        private static bool WriteAsicEeprom(TcAdsClient masterClient, ushort addr, bool bPhysAddr, ushort wordOffs, ushort[] words,
                                            bool bPreserveFirmwareVersion = true, bool bPreserveAlias = false, bool bPreserveSerialNo = false)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            if (words == null)
                throw new System.ArgumentNullException("words");

            int nWords = words.Length;
            uint retries_accessCmd = 0, retries_accessCmd_l = 3;
            uint retries_busycheck_timeout = 0, retries_busycheck_timeout_l = 40;

            // Word addresses to leave untouched; hardware version and product ID are always added,
            // the others depend on the flags.
            HashSet<ushort> skipped = new HashSet<ushort>();

            if (bPreserveAlias)
            {
                skipped.Add(SOCCOM_EEPROM_WADDR_ALIAS_ADDR);
            }
            if (bPreserveSerialNo)
            {
                skipped.Add(SOCCOM_EEPROM_WADDR_SERIALNO + 0);
                skipped.Add(SOCCOM_EEPROM_WADDR_SERIALNO + 1);
            }
            if (bPreserveFirmwareVersion)
            {
                skipped.Add(SOCCOM_EEPROM_WADDR_FW_VERSION);
            }
            skipped.Add(SOCCOM_EEPROM_WADDR_HW_VERSION);
            skipped.Add(SOCCOM_EEPROM_WADDR_PRODUCTID);

            // Only a full image starting at address 0 and reaching past the first category word is
            // checked. If its first category has the individual-data type, header and body are
            // skipped: e.g. length word 0x10 gives w1 = 18 and skips 0x40..0x51, provided the
            // image holds at least 0x40 + w1 words.
            if ((0 == wordOffs) && (nWords > SOCCOM_EEPROM_WADDR_FIRST_CAT))
            {
                ushort w0 = words[SOCCOM_EEPROM_WADDR_FIRST_CAT + 0];
                // The ushort cast wraps, so a length word of 0xFFFE gives w1 = 0 and nothing is
                // skipped.
                ushort w1 = (ushort)(words[SOCCOM_EEPROM_WADDR_FIRST_CAT + 1] + 2);
                if (ECAT_EEPROM_CAT_INDIVIDUAL_DATA == w0 && (nWords >= SOCCOM_EEPROM_WADDR_FIRST_CAT + w1))
                {
                    for (ushort k = 0; k < w1; ++k)
                    {
                        skipped.Add((ushort)(SOCCOM_EEPROM_WADDR_FIRST_CAT + k + 0));
                    }
                }
            }

            // wachd carries control, address and the 2 data bytes of one word; rachd reads just
            // the 2-byte control/status word, assembled into status below.
            EepromFlbCmd wachd = new EepromFlbCmd(2);
            FlbCmd rachd = new FlbCmd(2);
            for (ushort i = 0; i < nWords; ++i)
            {
                ushort addrEepromWord = (ushort)(i + wordOffs);

                // A skipped address sends no command and does not count as a failure.
                if (skipped.Contains(addrEepromWord))
                {
                    skipped.Remove(addrEepromWord);

                    continue;
                }

                // 0. check if done
                CheckAsicEepromReady(masterClient, addr, bPhysAddr);
                // Each word gets its own ready check first, then up to 5 address-and-poll
                // sequences, with 5 ms pauses throughout.
                const int MAX_NUMBER_TRIES = 5;
                bool writeFailed = false;

                for (int tries = 0; tries < MAX_NUMBER_TRIES; ++tries)
                {
                    // 1. write address
                    for (retries_accessCmd = 0; retries_accessCmd++ < retries_accessCmd_l; )
                    {
                        wachd.Clear();
                        wachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPWR : EC_CMD_TYPE_APWR;
                        wachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                        wachd.Adp = addr;
                        wachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                        wachd.Irq = 0x0000;
                        // Write enable and write request are set in the same command that carries
                        // the address and the data word.
                        wachd.Eeprom_WriteEnable = true;
                        wachd.Eeprom_WriteReqBusy = true;
                        wachd.Eeprom_Addr = addrEepromWord;
                        // The word goes into the data bytes low byte first; e.g. 0x1234 sends 0x34
                        // then 0x12.
                        wachd[0] = (byte)((words[i] >> 0) & 0xFF);
                        wachd[1] = (byte)((words[i] >> 8) & 0xFF);
                        wachd.Cnt = 0x0000;

                        if (AdsErrorCode.NoError == SendFlbCmd(masterClient, wachd) && 0x0001 == wachd.Cnt)
                            break;
                        Thread.Sleep(5);
                    }
                    // As in ReadAsicEeprom, a value of 4 means all 3 sends failed.
                    if (retries_accessCmd > retries_accessCmd_l)
                        return false;
                    Thread.Sleep(5);

                    // 2. read value
                    for (retries_accessCmd = 0, retries_busycheck_timeout = 0, writeFailed = false; (retries_accessCmd < retries_accessCmd_l) && (retries_busycheck_timeout < retries_busycheck_timeout_l); )
                    {
                        rachd.Clear();
                        rachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPRD : EC_CMD_TYPE_APRD;
                        rachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                        rachd.Adp = addr;
                        rachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                        rachd.Irq = 0x0000;
                        rachd.Cnt = 0x0000;

                        if (AdsErrorCode.NoError == SendFlbCmd(masterClient, rachd) && 1 == rachd.Cnt)
                        {
                            // Rebuilds the 16-bit control/status word from the two data bytes so
                            // the SOCCOM_EEPROM_STATUS masks apply directly.
                            ushort status = (ushort)((rachd[1] << 8) | rachd[0]);
                            // Busy takes precedence over the error bits; the send-failure counter
                            // restarts while the 40-poll busy limit keeps counting.
                            if (0 != (status & SOCCOM_EEPROM_STATUS_BUSY))
                            {
                                // reset error counter - until timeout!
                                retries_accessCmd = 0;
                                ++retries_busycheck_timeout;
                                Thread.Sleep(5);
                                continue;
                            }
                            else if ((status & SOCCOM_EEPROM_STATUS_ERR_MASK) != 0)
                            {
                                // command access error!
                                ClearAsicEepromErrorBits(masterClient, addr, bPhysAddr);
                                // => try complete write sequence again
                                writeFailed = true;
                                // The error bits are cleared before breaking so the next try
                                // starts from a status without errors.
                                break;
                            }

                            // ok, move to next
                            break;
                        }

                        // try again to send command
                        ++retries_accessCmd;

                        Thread.Sleep(5);
                    }
                    if (!writeFailed)
                        break;
                }
                // Any unresolved error or exhausted counter aborts the whole write, leaving the
                // remaining words unwritten.
                if (writeFailed || retries_accessCmd >= retries_accessCmd_l || retries_busycheck_timeout >= retries_busycheck_timeout_l)
                    return false;
            }
            return true;
        }
        private static bool CheckAsicEepromReady(TcAdsClient masterClient, ushort addr, bool bPhysAddr)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");

            // Reads 8 data bytes after the control word and address, though only the
            // control/status bits are inspected.
            EepromFlbCmd rachd = new EepromFlbCmd(8);
            uint retries_busycheck = 0, retries_busycheck_l = 3;
            uint retries_busycheck_timeout = 0, retries_busycheck_timeout_l = 40;
            bool writeFailed = false;
            const int MAX_NUMBER_TRIES = 5;

            for (int tries = 0; tries < MAX_NUMBER_TRIES; ++tries)
            {
                // Reset on each try so an error in an earlier try does not decide the result once
                // a later poll succeeds.
                writeFailed = false;
                for (retries_busycheck = 0, retries_busycheck_timeout = 0; (retries_busycheck < retries_busycheck_l) && (retries_busycheck_timeout < retries_busycheck_timeout_l); )
                {
                    rachd.Clear();
                    rachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPRD : EC_CMD_TYPE_APRD;
                    rachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                    rachd.Adp = addr;
                    rachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                    rachd.Irq = 0x0000;
                    rachd.Cnt = 0x0000;
                    if (AdsErrorCode.NoError == SendFlbCmd(masterClient, rachd) && 1 == rachd.Cnt)
                    {
                        // Busy replies restart the send-failure count; up to 40 of them are
                        // tolerated per try.
                        if (rachd.Eeprom_Busy)
                        {
                            // reset error counter - until timeout!
                            retries_busycheck = 0;
                            ++retries_busycheck_timeout;
                            Thread.Sleep(5);
                            continue;
                        }
                        else if (rachd.Eeprom_CmdFailed || rachd.Eeprom_WriteError)
                        {
                            // read or write access error!
                            writeFailed = true;
                            // Unlike the read and write loops, the error bits are cleared after
                            // this inner loop, followed by a 5 ms pause before the next try.
                            break;
                        }

                        // ok, done!
                        break;
                    }

                    // try again to send command
                    ++retries_busycheck;

                    Thread.Sleep(5);
                }
                // A non-error exit, whether success or an exhausted counter, ends the tries
                // immediately; the return expression tells them apart.
                if (!writeFailed)
                    break;

                // reset error bits
                ClearAsicEepromErrorBits(masterClient, addr, bPhysAddr);
                Thread.Sleep(5);
            }
            // True only when the final poll saw no error, fewer than 3 consecutive send failures
            // and fewer than 40 busy replies.
            return !writeFailed && retries_busycheck < retries_busycheck_l && retries_busycheck_timeout < retries_busycheck_timeout_l;
        }
        private static bool ClearAsicEepromErrorBits(TcAdsClient masterClient, ushort addr, bool bPhysAddr)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");

            // Clear leaves every control bit zero, so this command sets no read or write request
            // and writes zero address and 2 zero data bytes.
            EepromFlbCmd wachd = new EepromFlbCmd(2);
            uint retries_accessCmd = 0, retries_accessCmd_l = 3;

            for (retries_accessCmd = 0; retries_accessCmd < retries_accessCmd_l; ++retries_accessCmd)
            {
                wachd.Clear();
                wachd.Cmd = bPhysAddr ? EC_CMD_TYPE_FPWR : EC_CMD_TYPE_APWR;
                wachd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                wachd.Adp = addr;
                wachd.Ado = SOCCOM_REG_EEPROM_CTRL_STATUS;
                wachd.Irq = 0x0000;
                wachd.Cnt = 0x0000;

                if (AdsErrorCode.NoError == SendFlbCmd(masterClient, wachd) && 1 == wachd.Cnt)
                    break;

                Thread.Sleep(5);
            }
            // This loop increments after each failed send, so a value of 3 means all attempts
            // failed.
            return retries_accessCmd < retries_accessCmd_l;
        }

        /// <summary>
        /// Sends at least once, since the loop is a do-while even for retries 0, and resends while
        /// ADS reports an error, up to retries sends in total; returns the last error code. Idx and
        /// Cnt are reset before each attempt because the previous reply has overwritten the buffer.
        /// </summary>
        private static AdsErrorCode SendFlbCmd(TcAdsClient masterClient, FlbCmd cmd, uint retries)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            if (cmd == null)
                throw new System.ArgumentNullException("cmd");
            AdsErrorCode ret = AdsErrorCode.NoError;
            uint retry = 0;
            do
            {
                cmd.Idx = EC_HEAD_IDX_EXTERN_VALUE;
                cmd.Cnt = 0;
                if (AdsErrorCode.NoError == (ret = SendFlbCmd(masterClient, cmd)))
                    break;
            } while ((++retry) < retries);
            return ret;
        }

        private static AdsErrorCode SendFlbCmd(TcAdsClient masterClient, FlbCmd cmd)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            if (cmd == null)
                throw new System.ArgumentNullException("cmd");
            // Callers read the reply from the same FlbCmd afterwards, through its buffer.
            return SendFlbCmd(masterClient, cmd.Buffer);
        }

        private static AdsErrorCode SendFlbCmd(TcAdsClient masterClient, byte[] cmd)
        {
            if (masterClient == null)
                throw new System.ArgumentNullException("masterClient");
            if (masterClient.Disposed)
                throw new System.ArgumentException("'masterClient' is disposed.", "masterClient");
            if (!masterClient.IsConnected)
                throw new System.ArgumentException("'masterClient' is not connected", "masterClient");
            if (cmd == null)
                throw new System.ArgumentNullException("cmd");

            int readData;
            // Write and read data share one array, so the reply overwrites the request in place;
            // the read byte count is ignored, and callers judge success by the returned code and
            // Cnt.
            return masterClient.TryReadWrite(ECADS_IGRP_MASTER_FLBCMDS, 0, cmd, 0, cmd.Length, cmd, 0, cmd.Length, out readData);
        }
    }
}
