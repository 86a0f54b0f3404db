/*
 * Holds one PROFIsafe F-parameter object per ParameterType enum value, keyed by that type, and
 * converts them to and from a 14-byte block stored as hex text in an FParameter XML element.
 * Create fills the collection, Load unpacks the block into each parameter's CurrentValue, and
 * GetBytes packs the values back in the same big-endian layout. F_iPar_CRC fills bytes 0–3 and two
 * bit-field bytes follow at 4 and 5. F_Source_Add, F_Dest_Add, F_WD_Time and F_Par_CRC follow as
 * 16-bit words. UpdateParCrc should run after values change and before Write, so the stored
 * F_Par_CRC matches the packed bytes.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class ProfiSafeFParameters : KeyedCollection<ProfiSafeFParameter.ParameterType, ProfiSafeFParameter>, ICloneable
    {
        #region Constants
        public const string XML_ROOT = "FParameter";
        #endregion


        #region Construction
        /// <summary>
        /// Private so instances come from Create, which adds every parameter, or Clone, which
        /// copies them; each instance gets its own CRC calculator.
        /// </summary>
        private ProfiSafeFParameters()
        {
            mCrcCalculator = new Crc16Ccitt();
        }


        /// <summary>
        /// Adds one parameter per enum value, so the indexer lookups in Load, GetBytes and
        /// UpdateParCrc find an entry for every ParameterType.
        /// </summary>
        public static ProfiSafeFParameters Create()
        {
            ProfiSafeFParameters instance = new ProfiSafeFParameters();

            var parameters = Enum.GetValues(typeof(ProfiSafeFParameter.ParameterType)).Cast<ProfiSafeFParameter.ParameterType>();
            foreach(var p in parameters)
            {
                instance.Add(ProfiSafeFParameter.Create(p));
            }

            return instance;
        }
        #endregion


        #region Update
        public bool UpdateByTreeItem(XmlDocument xdoc, XPathNavigator xnav)
        {
            // Starts false for an empty collection, so an empty set never reports success; &= does
            // not short-circuit, so every parameter is updated even after one fails.
            bool res = Count > 0;

            foreach(var p in this)
            {
                res &= p.UpdateByTreeItem(xdoc, xnav);
            }

            return res;
        }
        #endregion


        #region Verification
        /// <summary>
        /// Runs each parameter's own check and records the outcome by type; the result is true only
        /// if none failed, so an empty collection yields true.
        /// </summary>
        public bool Verify(out Dictionary<ProfiSafeFParameter.ParameterType, bool> individualResults)
        {
            individualResults = new Dictionary<ProfiSafeFParameter.ParameterType, bool>();

            foreach(var p in this)
            {
                bool res = p.Verify();
                individualResults.Add(p.Parameter, res);
            }

            return !individualResults.Any(kvp => !kvp.Value);
        }


        public bool Verify()
        {
            Dictionary<ProfiSafeFParameter.ParameterType, bool> individualResults;
            return Verify(out individualResults);
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Expects the text form written by Write; a block of any length other than 14 bytes
        /// returns early and leaves every value unchanged.
        /// </summary>
        public void Load(XmlNode node)
        {
            var xtxt = node.SelectSingleNode("text()") as XmlText;
            byte[] bytes = ByteArrayHelper.FromHexBinaryString(xtxt.Value);
            if (bytes.Length != 14)
            {
                return;
            }

            int idx = 0;

            // F_iPar_CRC (big endian)
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes, idx, sizeof(UInt32));
            // Reverse flips the field in place so BitConverter reads it big-endian on a
            // little-endian host, e.g. bytes 00 00 01 02 give 258.
            this[ProfiSafeFParameter.ParameterType.F_iPar_CRC].CurrentValue = BitConverter.ToUInt32(bytes, idx); idx += sizeof(UInt32);
            
            // Byte 4
            byte byteSel = bytes[idx];

            // From the low bit up: sequence-number check in bit 0, iPar check in bit 1, F_SIL in
            // bits 2–3, F_CRC_Length in bits 4–5, and reserved bits 6 and 7; e.g. 0x19 gives 1, 0,
            // 2 and 1.
            this[ProfiSafeFParameter.ParameterType.F_Check_Seq_Nr].CurrentValue  = (uint)(byteSel >> 0) & 0x01;
            this[ProfiSafeFParameter.ParameterType.F_Check_iPar].CurrentValue    = (uint)(byteSel >> 1) & 0x01;
            this[ProfiSafeFParameter.ParameterType.F_SIL].CurrentValue           = (uint)(byteSel >> 2) & 0x03;
            this[ProfiSafeFParameter.ParameterType.F_CRC_Length].CurrentValue    = (uint)(byteSel >> 4) & 0x03;
            this[ProfiSafeFParameter.ParameterType.F_Prm_Flag1_ReservedBit6].CurrentValue   = (uint)(byteSel >> 6) & 0x01;
            this[ProfiSafeFParameter.ParameterType.F_Prm_Flag1_ReservedBit7].CurrentValue   = (uint)(byteSel >> 7) & 0x01;
            idx++;

            // Byte 5
            byteSel = bytes[idx];

            this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit0].CurrentValue  = (uint)(byteSel >> 0) & 0x01;
            this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit1].CurrentValue  = (uint)(byteSel >> 1) & 0x01;
            this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit2].CurrentValue  = (uint)(byteSel >> 2) & 0x01;
            // F_Block_ID takes bits 3–5 (mask 0x07) and F_Par_Version takes bits 6–7.
            this[ProfiSafeFParameter.ParameterType.F_Block_ID].CurrentValue         = (uint)(byteSel >> 3) & 0x07;
            this[ProfiSafeFParameter.ParameterType.F_Par_Version].CurrentValue      = (uint)(byteSel >> 6) & 0x03;
            idx++;

            // F_Source_Add
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes, idx, sizeof(UInt16));
            this[ProfiSafeFParameter.ParameterType.F_Source_Add].CurrentValue = BitConverter.ToUInt16(bytes, idx); idx += sizeof(UInt16);

            // F_Dest_Add
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes, idx, sizeof(UInt16));
            this[ProfiSafeFParameter.ParameterType.F_Dest_Add].CurrentValue = BitConverter.ToUInt16(bytes, idx); idx += sizeof(UInt16);

            // F_WD_Time
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes, idx, sizeof(UInt16));
            this[ProfiSafeFParameter.ParameterType.F_WD_Time].CurrentValue = BitConverter.ToUInt16(bytes, idx); idx += sizeof(UInt16);

            // F_Par_CRC
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes, idx, sizeof(UInt16));
            UInt16 parCrc = BitConverter.ToUInt16(bytes, idx);
            // The CRC is taken as stored and not checked against the other bytes here.
            this[ProfiSafeFParameter.ParameterType.F_Par_CRC].CurrentValue = parCrc; idx += sizeof(UInt16);
            
        }

        /// <summary>
        /// Returns false instead of throwing when the writer fails.
        /// </summary>
        public bool Write(XmlWriter xmlWriter)
        {
            bool result = false;

            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);

                string sOutput = ByteArrayHelper.ToHexBinaryString(GetBytes());
                xmlWriter.WriteValue(sOutput);

                xmlWriter.WriteEndElement();

                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        public Byte[] GetBytes()
        {
            // Packing has a side effect: a nonzero F_iPar_CRC turns on bit 0 of the stored
            // F_Block_ID, e.g. 2 becomes 3, so calling GetBytes can change a CurrentValue.
            if (this[ProfiSafeFParameter.ParameterType.F_iPar_CRC].CurrentValue != 0)
            {
                this[ProfiSafeFParameter.ParameterType.F_Block_ID].CurrentValue |= 0x01;
            }

            // Each 16-bit field below is cast to UInt16, which keeps only its low 16 bits, e.g.
            // 70000 is written as 4464. BitConverter output is reversed on little-endian hosts, so
            // each field lands most significant byte first.
            Byte[] res = new Byte[14];

            int idx = 0;

            // F_iPar_CRC (big endian)
            Byte[] fiParCrc = BitConverter.GetBytes(this[ProfiSafeFParameter.ParameterType.F_iPar_CRC].CurrentValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(fiParCrc);
            fiParCrc.CopyTo(res, idx);
            idx += fiParCrc.Length;

            // Byte 4
            res[idx] = (Byte)(  ((this[ProfiSafeFParameter.ParameterType.F_Check_Seq_Nr].CurrentValue                    & 0x1) << 0)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Check_iPar].CurrentValue                     & 0x1) << 1)
                              | ((this[ProfiSafeFParameter.ParameterType.F_SIL].CurrentValue                            & 0x3) << 2)
                              | ((this[ProfiSafeFParameter.ParameterType.F_CRC_Length].CurrentValue                     & 0x3) << 4)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Prm_Flag1_ReservedBit6].CurrentValue         & 0x1) << 6)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Prm_Flag1_ReservedBit7].CurrentValue         & 0x1) << 7));
            idx++;

            // Byte 5
            res[idx] = (Byte)(  ((this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit0].CurrentValue & 0x1) << 0)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit1].CurrentValue & 0x1) << 1)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Prm_Flag2_ReservedBit2].CurrentValue & 0x1) << 2)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Block_ID].CurrentValue         & 0x7) << 3)
                              | ((this[ProfiSafeFParameter.ParameterType.F_Par_Version].CurrentValue      & 0x3) << 6));
            idx++;

            // F_Source_Add
            Byte[] fSourceAdd = BitConverter.GetBytes((UInt16)this[ProfiSafeFParameter.ParameterType.F_Source_Add].CurrentValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(fSourceAdd);
            fSourceAdd.CopyTo(res, idx);
            idx += fSourceAdd.Length;

            // F_Dest_Add
            Byte[] fDestAdd = BitConverter.GetBytes((UInt16)this[ProfiSafeFParameter.ParameterType.F_Dest_Add].CurrentValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(fDestAdd);
            fDestAdd.CopyTo(res, idx);
            idx += fDestAdd.Length;

            // F_WD_Time
            Byte[] fWdTime = BitConverter.GetBytes((UInt16)this[ProfiSafeFParameter.ParameterType.F_WD_Time].CurrentValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(fWdTime);
            fWdTime.CopyTo(res, idx);
            idx += fWdTime.Length;

            // F_Par_CRC
            Byte[] fParCrc = BitConverter.GetBytes((UInt16)this[ProfiSafeFParameter.ParameterType.F_Par_CRC].CurrentValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(fParCrc);
            fParCrc.CopyTo(res, idx);
            idx += fParCrc.Length;

            return res;
        }

        public void UpdateParCrc()
        {
            // A nonzero F_iPar_CRC selects the longer checksum range below and sets bit 0 of
            // F_Block_ID, as GetBytes also does.
            bool isV2 = this[ProfiSafeFParameter.ParameterType.F_iPar_CRC].CurrentValue != 0;

            if (isV2)
            {
                this[ProfiSafeFParameter.ParameterType.F_Block_ID].CurrentValue |= 0x01;
            }

            Byte[] bytes = GetBytes();

            // exclude F_iPar_CRC(4 byte, V2 only) and F_Par_CRC (2byte) from CRC calculation
            if (bytes != null && bytes.Length >= 2)
            {
                // With F_iPar_CRC nonzero the checksum covers bytes 0–11 (14 − 2 − 0 = 12 bytes);
                // otherwise it starts at byte 4 and covers 8 bytes. The last two bytes, the old
                // F_Par_CRC, are always left out, so the old value cannot affect the new one.
                int startIndex = isV2 ? 0 : 4;
                Byte[] chksumBytes = new Byte[bytes.Length - 2 - startIndex];
                Array.Copy(bytes, startIndex, chksumBytes, 0, chksumBytes.Length);
                this[ProfiSafeFParameter.ParameterType.F_Par_CRC].CurrentValue = mCrcCalculator.ComputeChecksum(chksumBytes);
            }
        }
        #endregion


        #region Object Overrides
        /// <summary>
        /// Makes ParameterType the key, so the collection holds at most one parameter per type and
        /// the indexer looks parameters up by type.
        /// </summary>
        protected override ProfiSafeFParameter.ParameterType GetKeyForItem(ProfiSafeFParameter item)
        {
            return item.Parameter;
        }


        /// <summary>
        /// The new collection holds the objects returned by each parameter's Clone rather than the
        /// originals, plus its own CRC calculator from the private constructor.
        /// </summary>
        public object Clone()
        {
            ProfiSafeFParameters clone = new ProfiSafeFParameters();

            foreach (ProfiSafeFParameter param in this)
            {
                clone.Add((ProfiSafeFParameter)param.Clone());
            }

            return clone;
        }
        #endregion


        #region Members
        /// <summary>
        /// Read only by UpdateParCrc.
        /// </summary>
        private CrcUInt16 mCrcCalculator;
        #endregion
    }
}
