/*
 * Holds, in static state, the settings for serializing group configuration XML with CRC checksums:
 * a 32-bit generator polynomial, an initial value of zero, UTF-8 as the text encoding, and a
 * dictionary pre-filled with element names and checksum values. The static constructor sets the
 * encoding first. It then builds the dictionary from the polynomial, initial value and encoding,
 * and fills it with the table that matches the encoding's web name. Callers read everything
 * through four read-only properties, none of which has a setter.
 */
using System;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    /// <summary>
    /// settings and constants for serialization of group config
    /// </summary>
    public static class GroupConfigXmlCrcSettings
    {
        /// <summary>
        /// Created and filled once by the static constructor, then shared by every caller of
        /// CrcDictionary.
        /// </summary>
        private static GroupConfigXmlCrcDictionary mCrcDictionary;

        /// <summary>
        /// Must be assigned before mCrcDictionary is constructed, because that construction reads
        /// it back through the Encoding property.
        /// </summary>
        private static Encoding mEncoding;

        /// <summary>
        /// CRC generator polynomial, 0x4C11DB7
        /// </summary>
        public static UInt32 GeneratorPolynomial
        {
            get { return 0x04C11DB7U; }
        }

        /// <summary>
        /// CRC initial value
        /// </summary>
        public static UInt32 InitialValue
        {
            get { return 0x0; }
        }

        /// <summary>
        /// Encoding for serialization to XML and checksum calculation
        /// </summary>
        public static Encoding Encoding
        {
            get { return mEncoding; }
        }

        /// <summary>
        /// dictionary with elements and checksum values
        /// </summary>
        public static GroupConfigXmlCrcDictionary CrcDictionary
        {
            get { return mCrcDictionary; }
        }

        static GroupConfigXmlCrcSettings()
        {
            mEncoding = Encoding.UTF8;

            // Passes the same polynomial, initial value and encoding that the public properties
            // expose, so the dictionary is built from exactly the settings other callers read.
            mCrcDictionary = new GroupConfigXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);

            // Chooses the table by comparing WebName ordinally and ignoring case. UTF8's WebName
            // is utf-8, so with the encoding set above this first branch fills the dictionary. An
            // encoding that matches neither name leaves the dictionary empty.
            if (0 == String.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase))
            {
                // In this table each last argument equals the name's character count times 8. For
                // example, Version has 7 characters and 7 × 8 = 56, and GroupConfig has 11
                // characters and 11 × 8 = 88.
                mCrcDictionary.Add("Version", 0xAC1333C9U, 56);
                mCrcDictionary.Add("GroupConfig", 0xE3846840U, 88);
                mCrcDictionary.Add("GroupGeneralConfig", 0x2B946F2C, 144);
                mCrcDictionary.Add("GroupOrderId", 0x4C9046F0, 96);
                mCrcDictionary.Add("MapDiag", 0x5A3364E8, 56);
                mCrcDictionary.Add("MapState", 0x6BF4BAEE, 64);
                mCrcDictionary.Add("GroupPortsConfig", 0x9E0A4B5C, 128);
                mCrcDictionary.Add("ErrAck", 0x208DBE1B, 48);
                mCrcDictionary.Add("RunStop", 0x4E8241DC, 56);
                mCrcDictionary.Add("ComErr", 0x6831F461, 48);
                mCrcDictionary.Add("FbErr", 0x7B25F71E, 40);
                mCrcDictionary.Add("OutErr", 0x5F63434F, 48);
                mCrcDictionary.Add("SdsId", 0xED6BED34, 40);
                mCrcDictionary.Add("FunctionId", 0xF99CB6BC, 80);
                mCrcDictionary.Add("ChannelId", 0xE1A16AAD, 72);
                mCrcDictionary.Add("GroupName", 0x161DDF58, 72);
                mCrcDictionary.Add("Direction", 0x411EFC5D, 72);
                mCrcDictionary.Add("Mapping", 0x86BC7E97, 56);
                mCrcDictionary.Add("GroupInputsConfig", 0x49BE13A4, 136);
                mCrcDictionary.Add("GroupOutputsConfig", 0x1B610057, 144);
                mCrcDictionary.Add("IOElement", 0xA66B4027, 72);
                mCrcDictionary.Add("IOName", 0xCD2D7FD3, 48);
                mCrcDictionary.Add("IODataType", 0x359BFFED, 80);
                mCrcDictionary.Add("IOBitSize", 0xC3A32923, 72);
                mCrcDictionary.Add("IOBitOffset", 0xB3FF283F, 88);
            }
            else if (0 == String.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase))
            {
                // Lists the same names in the same order as the UTF-8 table, but each last
                // argument is the character count times 16, for example Version gives 7 × 16 =
                // 112, and every checksum value differs.
                mCrcDictionary.Add("Version", 0x902294ECU, 112);
                mCrcDictionary.Add("GroupConfig", 0xE3B019C2U, 176);
                mCrcDictionary.Add("GroupGeneralConfig", 0x837214F1, 288);
                mCrcDictionary.Add("GroupOrderId", 0x0B7F469C, 192);
                mCrcDictionary.Add("MapDiag", 0x0D1D4117, 112);
                mCrcDictionary.Add("MapState", 0xA904BFD2, 128);
                mCrcDictionary.Add("GroupPortsConfig", 0x60409C8B, 256);
                mCrcDictionary.Add("ErrAck", 0xDBD5A9FF, 96);
                mCrcDictionary.Add("RunStop", 0xFF270A48, 112);
                mCrcDictionary.Add("ComErr", 0x88198D0F, 96);
                mCrcDictionary.Add("FbErr", 0xE247A0DE, 80);
                mCrcDictionary.Add("OutErr", 0xB7E37C4D, 96);
                mCrcDictionary.Add("SdsId", 0x6E048FF5, 80);
                mCrcDictionary.Add("FunctionId", 0xC557162D, 160);
                mCrcDictionary.Add("ChannelId", 0xECFEC1A1, 144);
                mCrcDictionary.Add("GroupName", 0x6576015D, 144);
                mCrcDictionary.Add("Direction", 0xC66D5C24, 144);
                mCrcDictionary.Add("Mapping", 0x709BBC03, 112);
                mCrcDictionary.Add("GroupInputsConfig", 0x43F1251C, 272);
                mCrcDictionary.Add("GroupOutputsConfig", 0x49A3F657, 288);
                mCrcDictionary.Add("IOElement", 0x73D3C1D7, 144);
                mCrcDictionary.Add("IOName", 0x64D4A14E, 96);
                mCrcDictionary.Add("IODataType", 0x2B56C2A1, 160);
                mCrcDictionary.Add("IOBitSize", 0x10020A00, 144);
                mCrcDictionary.Add("IOBitOffset", 0x487D2E3B, 176);
            }
        }
    }
}
