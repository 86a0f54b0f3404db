/*
 * Holds the fixed CRC parameters shared by the TargetSystemConfig.xml readers, writers and
 * verifier. These are the generator polynomial, the initial value, the text encoding and a
 * dictionary of precomputed CRCs for names. All values are set up once in the static constructor.
 * The dictionary is filled for the encoding in use, pairing each name with a CRC and a bit length.
 * Every writer settings object uses the one dictionary instance.
 */
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: Settings for the CRC protected readers and
    /// writers of class UInt32Stack.
    /// </summary>
    public static class TargetSystemConfigXmlCrcSettings
    {
        /// <summary>
        /// Every TargetSystemConfigXmlCrcAccumulator and the dictionary receive this value, so
        /// reading, writing and verifying compute CRCs the same way.
        /// </summary>
        public static uint GeneratorPolynomial
        {
            // intentionally do not change
            // if you need a different polynomial, you need a new format version
            get { return 0x04C11DB7; }
        }

        /// <summary>
        /// Start value for the dictionary's CRCs; only the dictionary receives it here, while the
        /// accumulators get only the polynomial.
        /// </summary>
        public static uint InitialValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the field set in the static constructor. Reader settings pass it to their base,
        /// and the dictionary is built with it.
        /// </summary>
        public static Encoding Encoding
        {
            get { return mEncoding; }
        }

        /// <summary>
        /// One instance shared by all writer settings objects.
        /// </summary>
        public static TargetSystemConfigXmlCrcDictionary CrcDictionary
        {
            get { return mCrcDictionary; }
        }

        /// <summary>
        /// Order matters: mEncoding is assigned before the dictionary is built, because that
        /// constructor call reads Encoding, which would otherwise still be null.
        /// </summary>
        static TargetSystemConfigXmlCrcSettings()
        {
            // intentionally do not change
            // if you need him, you need a new format version
            mEncoding = Encoding.UTF8;

            // intentionally do not change
            // if you need him, you need a new format version
            mCrcDictionary = new TargetSystemConfigXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);

            // WebName is compared case-insensitively. Each entry gives a name, its precomputed CRC
            // and its length in bits. In UTF-8 each character of these names takes one byte, so
            // the length is characters times 8: TargetSystemConfig, 18 characters, is 144 bits. In
            // UTF-16 each character takes two bytes, so the length is characters times 16.
            if (string.Compare(Encoding.WebName, "utf-8", true) == 0)
            {
                // intentionally do not change
                // if you need some, you need a new format version

                mCrcDictionary.Add("TargetSystemConfig", 3176892690, 18 * 8);
                mCrcDictionary.Add("Version", 2886939593, 7 * 8);
                mCrcDictionary.Add("TargetSystemType", 104609848, 16 * 8);
                mCrcDictionary.Add("TargetSystemSubType", 701960845, 19 * 8);
                mCrcDictionary.Add("IsExternalDevice", 4254178988, 16 * 8);
                mCrcDictionary.Add("TargetSystemObjectId", 2247091613, 20 * 8);
                mCrcDictionary.Add("TargetSystemObjectName", 3489797992, 22 * 8);
                mCrcDictionary.Add("SoftwareVersion", 398965338, 15 * 8);
                mCrcDictionary.Add("SerialNumber", 2555531542, 12 * 8);
                mCrcDictionary.Add("ProjectCRC", 622828094, 10 * 8);
                mCrcDictionary.Add("MapProjectCRC", 2334546278, 13 * 8);
                mCrcDictionary.Add("MapSerialNumber", 1614864067, 15 * 8);
                mCrcDictionary.Add("TaskId", 226213480, 6 * 8);
                mCrcDictionary.Add("TaskName", 3039478240, 8 * 8);
                mCrcDictionary.Add("MapId", 1062177692, 5 * 8);
                mCrcDictionary.Add("VersionNumber", 1193175879, 13 * 8);
                mCrcDictionary.Add("FSOEAddress", 3244741660, 11 * 8);
                mCrcDictionary.Add("TakeFsoeConnAddress", 4153354782, 19 * 8);
                mCrcDictionary.Add("DipSwitch", 2518430607, 9 * 8);
                mCrcDictionary.Add("AmsNetID", 2551050604, 8 * 8);
                mCrcDictionary.Add("AmsPort", 3535529879, 7 * 8);
                mCrcDictionary.Add("BackupRestore", 1803625621, 13 * 8);
                mCrcDictionary.Add("Needed", 2804201699, 6 * 8);
                mCrcDictionary.Add("Activated", 2854233706, 9 * 8); 
                // Shortest name: Id, 2 characters, is 16 bits in UTF-8.
                mCrcDictionary.Add("Id", 2796969609, 2 * 8);

                // The remaining names follow the same rule;
                // TakeOverStandardAliasDeviceNamesInProcessImage, 46 characters, is 368 bits.
                mCrcDictionary.Add("RestoreUserAdministration", 3288252600, 25*8);
                mCrcDictionary.Add("ConnectionInfoDataConfigOld", 447073758, 27 * 8);
                mCrcDictionary.Add("TakeOverSafetyAliasDeviceNamesInProcessImage", 1086699895, 44 * 8);
                mCrcDictionary.Add("TakeOverStandardAliasDeviceNamesInProcessImage", 2957674462, 46 * 8);
                mCrcDictionary.Add("StoreProjectCrcInSlave", 1128401636, 22 * 8);
                mCrcDictionary.Add("StoreSlaveProjectCrcInMaster", 3061874152, 28 * 8);
                mCrcDictionary.Add("StoreMasterProjectCrcInSlave", 1381313932, 28 * 8);
                mCrcDictionary.Add("ReadProjectCrcFromMaster", 2863474411, 24 * 8);
                mCrcDictionary.Add("Customizing", 502294949, 11 * 8);
                mCrcDictionary.Add("Value", 3373393452, 5 * 8);
                mCrcDictionary.Add("Group", 3440399858, 5 * 8);
            }
            else
            if (string.Compare(Encoding.WebName, "utf-16", true) == 0)
            {
                // intentionally do not change
                // if you need some, you need a new format version

                mCrcDictionary.Add("TargetSystemConfig", 2634664996, 18 * 16);
                mCrcDictionary.Add("Version", 2418185452, 7 * 16);
                mCrcDictionary.Add("TargetSystemType", 1988926395, 16 * 16);
                mCrcDictionary.Add("TargetSystemSubType", 2964079803, 19 * 16);
                mCrcDictionary.Add("IsExternalDevice", 681931720, 16 * 16);
                mCrcDictionary.Add("TargetSystemObjectId", 2674072585, 20 * 16);
                mCrcDictionary.Add("TargetSystemObjectName", 1665477323, 22 * 16);
                mCrcDictionary.Add("SoftwareVersion", 1034328541, 15 * 16);
                mCrcDictionary.Add("SerialNumber", 3924064729, 12 * 16);
                mCrcDictionary.Add("ProjectCRC", 2770052389, 10 * 16);
                mCrcDictionary.Add("MapProjectCRC", 2111232271, 13 * 16);
                mCrcDictionary.Add("MapSerialNumber", 194820719, 15 * 16);
                mCrcDictionary.Add("TaskId", 3344073574, 6 * 16);
                mCrcDictionary.Add("TaskName", 543162025, 8 * 16);
                mCrcDictionary.Add("MapId", 1144542095, 5 * 16);
                mCrcDictionary.Add("VersionNumber", 4014425421, 13 * 16);
                mCrcDictionary.Add("FSOEAddress", 2628764468, 11 * 16);
                mCrcDictionary.Add("TakeFsoeConnAddress", 232250399, 19 * 16);
                mCrcDictionary.Add("DipSwitch", 3426201678, 9 * 16);
                mCrcDictionary.Add("AmsNetID", 2043229829, 8 * 16);
                mCrcDictionary.Add("AmsPort", 3985964733, 7 * 16);
                mCrcDictionary.Add("BackupRestore", 1690721703, 13 * 16);
                mCrcDictionary.Add("Needed", 68516958, 6 * 16);
                mCrcDictionary.Add("Activated", 2520206787, 9 * 16);
                mCrcDictionary.Add("Id", 3495291179, 2 * 16);

                mCrcDictionary.Add("RestoreUserAdministration", 3303805171, 25 * 16);
                mCrcDictionary.Add("ConnectionInfoDataConfigOld", 1904617758, 27 * 16);
                mCrcDictionary.Add("TakeOverSafetyAliasDeviceNamesInProcessImage", 2884575751, 44 * 16);
                mCrcDictionary.Add("TakeOverStandardAliasDeviceNamesInProcessImage", 3388011095, 46 * 16);
                mCrcDictionary.Add("StoreProjectCrcInSlave", 514476649, 22 * 16);
                mCrcDictionary.Add("StoreSlaveProjectCrcInMaster", 3043521317, 28 * 16);
                mCrcDictionary.Add("StoreMasterProjectCrcInSlave", 1940598502, 28 * 16);
                mCrcDictionary.Add("ReadProjectCrcFromMaster", 2671561120, 24 * 16);
                mCrcDictionary.Add("Customizing", 2997539919, 11 * 16);
                mCrcDictionary.Add("Value", 2962348587, 5 * 16);
                mCrcDictionary.Add("Group", 4096606207, 5 * 16);
            }
        }

        /// <summary>
        /// Assigned only in the static constructor, which the runtime runs once before first use,
        /// so all users see the same dictionary and encoding.
        /// </summary>
        private static TargetSystemConfigXmlCrcDictionary mCrcDictionary;
        private static Encoding mEncoding;
    }
}
