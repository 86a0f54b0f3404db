/*
 * Supplies the fixed values that the alias-device CRC classes share: a generator polynomial, an
 * initial value, a text encoding and a table of XML names. The static constructor builds the table
 * once, on first use of any member, and fills it only from the block whose encoding name matches
 * Encoding.WebName. The accumulator reads GeneratorPolynomial, the reader settings read Encoding,
 * and the writer settings read CrcDictionary, so all of these classes draw on this one class.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    /// <summary>
    /// Static, so every value here is process-wide and is the same for every reader, writer and
    /// verifier.
    /// </summary>
    public static class AliasDeviceXmlCrcSettings
    {
        /// <summary>
        /// Returns a constant on each call; the accumulator constructor and the dictionary
        /// constructor both receive it, so the two are always built from the same polynomial.
        /// </summary>
        public static uint GeneratorPolynomial
        {
            get { return (uint)0x04C11DB7; }
        }

        /// <summary>
        /// Passed only to the dictionary constructor; the accumulators created in this namespace
        /// receive the polynomial alone.
        /// </summary>
        public static uint InitialValue
        {
            get { return (uint)0x00000000; }
        }

        /// <summary>
        /// Reads the static field, which its initializer has set before the static constructor body
        /// starts, so the constructor sees a non-null encoding when it builds the dictionary and
        /// checks WebName.
        /// </summary>
        public static Encoding Encoding
        {
            get { return mEncoding; }
        }

        /// <summary>
        /// Unset until the static constructor runs; callers can never observe it unset, because any
        /// access to the class runs that constructor first.
        /// </summary>
        private static AliasDeviceXmlCrcDictionary mCrcDictionary;
        /// <summary>
        /// One shared instance: each AliasDeviceXmlCrcWriterSettings passes this same object to its
        /// base, whereas a new accumulator is created for each settings object.
        /// </summary>
        public static AliasDeviceXmlCrcDictionary CrcDictionary
        {
            get { return mCrcDictionary; }
        }

        /// <summary>
        /// Declared after mCrcDictionary, but C# runs all static field initializers before the
        /// static constructor body, so Encoding already returns UTF-8 when the dictionary is built.
        /// If this assignment were moved into the constructor after the dictionary is created, the
        /// dictionary would receive null.
        /// </summary>
        private static Encoding mEncoding = Encoding.UTF8;
        /// <summary>
        /// Runs once, before the first member access. The dictionary is created first and then
        /// filled. If the encoding's WebName matches neither "utf-8" nor "utf-16", the table stays
        /// empty. Example: Encoding.UTF8 reports "utf-8", so only the first block runs;
        /// Encoding.Unicode reports "utf-16" and would select only the second. The two checks
        /// exclude each other, because one WebName cannot equal both strings, so no name is added
        /// twice.
        /// </summary>
        static AliasDeviceXmlCrcSettings()
        {
            // Uses the polynomial, initial value and encoding read from this class; it must exist
            // before any Add call below.
            mCrcDictionary = new AliasDeviceXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);

            // UTF-8 DICTIONARY
            if (string.Compare(Encoding.WebName, "utf-8", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Each call registers one name with two numbers. The WebName comparison ignores
                // case, so a name such as "UTF-8" also selects this block. Both blocks list the
                // same 62 names in the same order, so a name added to one belongs in the other as
                // well, to keep the two encodings in step.
                mCrcDictionary.Add("SafetyDeviceDesc", 1676530512u, 128);
                mCrcDictionary.Add("FileFormatVersion", 1344222589u, 136);
                mCrcDictionary.Add("AliasDeviceType", 1678158994u, 120);
                mCrcDictionary.Add("Type", 3482266777u, 32);
                mCrcDictionary.Add("SubType", 2184658848u, 56);
                mCrcDictionary.Add("VendorId", 3512179581u, 64);
                mCrcDictionary.Add("SDSID", 2763296197u, 40);
                mCrcDictionary.Add("SafetyAliasDevice", 3221135600u, 136);
                mCrcDictionary.Add("ObjectId", 3215349234u, 64);
                mCrcDictionary.Add("IsExternalDevice", 4254178988u, 128);
                mCrcDictionary.Add("ConnectionId", 157728998u, 96);
                mCrcDictionary.Add("ConnectionMode", 3245081120u, 112);
                mCrcDictionary.Add("ConnectionType", 1607709926u, 112);
                mCrcDictionary.Add("MapDiag", 1513317608u, 56);
                mCrcDictionary.Add("MapInputs", 2134566019u, 72);
                mCrcDictionary.Add("MapOutputs", 1557677062u, 80);
                mCrcDictionary.Add("MapState", 1811200750u, 64);
                mCrcDictionary.Add("ModuleFaultIsComErr", 2880099912u, 152);
                mCrcDictionary.Add("SafeAddress", 383976487u, 88);
                mCrcDictionary.Add("Watchdog", 3694467079u, 64);
                mCrcDictionary.Add("ComErrAck", 3116349228u, 72);
                mCrcDictionary.Add("Params", 2266214643u, 48);
                mCrcDictionary.Add("Param", 522107629u, 40);
                mCrcDictionary.Add("Index", 1994981595u, 40);
                mCrcDictionary.Add("SubIndex", 3417427839u, 64);
                mCrcDictionary.Add("Messages", 3153448244u, 64);
                mCrcDictionary.Add("InputMessageSize", 1952466586u, 128);
                mCrcDictionary.Add("OutputMessageSize", 934556194u, 136);
                mCrcDictionary.Add("IO", 366879496u, 16);
                mCrcDictionary.Add("Name", 1660954005u, 32);
                mCrcDictionary.Add("DataType", 643204435u, 64);
                mCrcDictionary.Add("Direction", 1092549725u, 72);
                mCrcDictionary.Add("SafetyType", 2149945665u, 80);
                mCrcDictionary.Add("BitSize", 842898873u, 56);
                mCrcDictionary.Add("BitOffsMessage", 3597448771u, 112);
                mCrcDictionary.Add("BitOffsData", 1484765868u, 88);
                mCrcDictionary.Add("Value1", 3193322673u, 48);
                mCrcDictionary.Add("Value2", 3004504680u, 48);
                mCrcDictionary.Add("Value3", 3084126175u, 48);
                mCrcDictionary.Add("Value4", 2845005786u, 48);
                mCrcDictionary.Add("Tc2ConnectionType", 1415675307u, 136);
                mCrcDictionary.Add("SIL", 1901402600u, 24);
                mCrcDictionary.Add("ProfiSafe", 2668848251u, 72);
                mCrcDictionary.Add("FParameter", 137436069u, 80);
                mCrcDictionary.Add("CustomSafeUserParameters", 339149403u, 192);
                mCrcDictionary.Add("StandardAliasDevice", 2281346187u, 152);
                mCrcDictionary.Add("LinkingMode", 423259087u, 88);
                mCrcDictionary.Add("UseAsSafeTimerReference", 2177213018u, 184);
                mCrcDictionary.Add("IsSafeTimer", 3844195523u, 88);
                mCrcDictionary.Add("DynPortSafeAddress", 4225327161u, 144);
                mCrcDictionary.Add("InternalDirectMappings", 559888169u, 176);
                mCrcDictionary.Add("Mappings", 570622306u, 64);
                mCrcDictionary.Add("Mapping", 2260500119u, 56);
                mCrcDictionary.Add("FunctionId", 4187797180u, 80);
                mCrcDictionary.Add("ArrayDefinition", 1299769621u, 120);
                // The three NumberOfElementsDim names differ only in their last digit, yet their
                // uint values are unrelated, so each entry has to be copied exactly rather than
                // derived from its neighbour.
                mCrcDictionary.Add("NumberOfElementsDim1", 3828562911u, 160);
                mCrcDictionary.Add("NumberOfElementsDim2", 3916438790u, 160);
                mCrcDictionary.Add("NumberOfElementsDim3", 3987800241u, 160);
                mCrcDictionary.Add("InternalIOs", 2333125211u, 88);
                mCrcDictionary.Add("CustomFSoEConnectionId", 3583819453u, 176);
                mCrcDictionary.Add("IncrementalDownloadEnabled", 729897855u, 208);
                mCrcDictionary.Add("MapInfoData", 4037715452u, 88);
            }

            // UTF-16 DICTIONARY
            if (string.Compare(Encoding.WebName, "utf-16", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Runs only when the encoding reports "utf-16", so it never runs with the current
                // UTF-8 initializer. For most names the uint here differs from the one in the
                // UTF-8 block, so one table cannot serve both encodings.
                mCrcDictionary.Add("SafetyDeviceDesc", 463820861u, 256);
                mCrcDictionary.Add("FileFormatVersion", 2021559254u, 272);
                mCrcDictionary.Add("AliasDeviceType", 254240526u, 240);
                mCrcDictionary.Add("Type", 2410027754u, 64);
                mCrcDictionary.Add("SubType", 434987938u, 112);
                mCrcDictionary.Add("VendorId", 2114341716u, 128);
                mCrcDictionary.Add("SDSID", 2039833131u, 80);
                mCrcDictionary.Add("SafetyAliasDevice", 2299141084u, 272);
                mCrcDictionary.Add("ObjectId", 1917001209u, 128);
                mCrcDictionary.Add("IsExternalDevice", 681931720u, 256);
                mCrcDictionary.Add("ConnectionId", 101968355u, 192);
                mCrcDictionary.Add("ConnectionMode", 2205641616u, 224);
                mCrcDictionary.Add("ConnectionType", 3335670062u, 224);
                mCrcDictionary.Add("MapDiag", 220021015u, 112);
                mCrcDictionary.Add("MapInputs", 3783813154u, 144);
                mCrcDictionary.Add("MapOutputs", 4105673997u, 160);
                mCrcDictionary.Add("MapState", 2835660754u, 128);
                mCrcDictionary.Add("ModuleFaultIsComErr", 1387118306u, 304);
                mCrcDictionary.Add("SafeAddress", 188593879u, 176);
                mCrcDictionary.Add("Watchdog", 3117672565u, 128);
                mCrcDictionary.Add("ComErrAck", 176247671u, 144);
                mCrcDictionary.Add("Params", 3719974169u, 96);
                mCrcDictionary.Add("Param", 2330562995u, 80);
                mCrcDictionary.Add("Index", 2012916547u, 80);
                mCrcDictionary.Add("SubIndex", 1718938744u, 128);
                mCrcDictionary.Add("Messages", 4231381716u, 128);
                mCrcDictionary.Add("InputMessageSize", 2764591793u, 256);
                mCrcDictionary.Add("OutputMessageSize", 1862190580u, 272);
                mCrcDictionary.Add("IO", 139838348u, 32);
                mCrcDictionary.Add("Name", 2161515367u, 64);
                mCrcDictionary.Add("DataType", 3631724133u, 128);
                mCrcDictionary.Add("Direction", 3329055780u, 144);
                mCrcDictionary.Add("SafetyType", 1173302320u, 160);
                mCrcDictionary.Add("BitSize", 962064001u, 112);
                mCrcDictionary.Add("BitOffsMessage", 331403996u, 224);
                mCrcDictionary.Add("BitOffsData", 3889187588u, 176);
                mCrcDictionary.Add("Value1", 2875342701u, 96);
                mCrcDictionary.Add("Value2", 3649659070u, 96);
                mCrcDictionary.Add("Value3", 194027874u, 96);
                mCrcDictionary.Add("Value4", 1012915992u, 96);
                mCrcDictionary.Add("Tc2ConnectionType", 3226940017u, 272);
                mCrcDictionary.Add("SIL", 822235730u, 48);
                mCrcDictionary.Add("ProfiSafe", 3225372610u, 144);
                mCrcDictionary.Add("FParameter", 2019538580u, 160);
                mCrcDictionary.Add("CustomSafeUserParameters", 3039277113u, 384);
                mCrcDictionary.Add("StandardAliasDevice", 3609311811u, 304);
                mCrcDictionary.Add("LinkingMode", 1950390627u, 176);
                mCrcDictionary.Add("UseAsSafeTimerReference", 2932398023u, 368);
                mCrcDictionary.Add("IsSafeTimer", 4169767288u, 176);
                mCrcDictionary.Add("DynPortSafeAddress", 284749376u, 288);
                mCrcDictionary.Add("InternalDirectMappings", 709169214u, 352);
                mCrcDictionary.Add("Mappings", 3233722156u, 128);
                mCrcDictionary.Add("Mapping", 1889254403u, 112);
                mCrcDictionary.Add("FunctionId", 3310818861u, 160);
                mCrcDictionary.Add("ArrayDefinition", 1299769621u, 120);
                mCrcDictionary.Add("NumberOfElementsDim1", 3828562911u, 160);
                mCrcDictionary.Add("NumberOfElementsDim2", 3916438790u, 160);
                mCrcDictionary.Add("NumberOfElementsDim3", 3987800241u, 160);
                mCrcDictionary.Add("InternalIOs", 1390863352u, 176);
                mCrcDictionary.Add("CustomFSoEConnectionId", 2253530694u, 352);
                mCrcDictionary.Add("IncrementalDownloadEnabled", 1448910941u, 416);
                // The constructor ends after this entry; every later read of CrcDictionary returns
                // this same filled instance, and nothing else in the class adds entries.
                mCrcDictionary.Add("MapInfoData", 4203442872u, 176);
            }
        }
    }
}
