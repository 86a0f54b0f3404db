/*
 * Fixed CRC parameters shared by the LUTS configuration XML accumulator, reader and writer:
 * generator polynomial, initial value, text encoding and a dictionary of precomputed values for
 * the known element names. The static constructor sets the encoding and then builds the dictionary
 * from it, filling it only for the encoding in use.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public static class ProjectLUTSConfigXmlCrcSettings
    {
        #region Properties

        /// <summary>
        /// Passed to every ProjectLUTSConfigXmlCrcAccumulator and to the shared dictionary.
        /// </summary>
        public static uint GeneratorPolynomial
        {
            get { return 79764919; }
        }

        public static uint InitialValue
        {
            // Starting value the shared dictionary is built with.
            get { return 0; }
        }

        public static Encoding Encoding
        {
            // Do NOT change this, this "will" make all xml CRCs invalid!!
            get { return mEncoding; }
        }

        /// <summary>
        /// One instance shared by every ProjectLUTSConfigXmlCrcWriterSettings, built once in the
        /// static constructor.
        /// </summary>
        public static ProjectLUTSConfigXmlCrcDictionary CrcDictionary
        {
            get { return mCrcDictionary; }
        }

        #endregion


        #region Attributes

        private static ProjectLUTSConfigXmlCrcDictionary mCrcDictionary;

        // Do NOT change this, this "will" make all xml CRCs invalid!!
        private static Encoding mEncoding;

        #endregion



        static ProjectLUTSConfigXmlCrcSettings()
        {
            // Must come first, because the dictionary below is built from the Encoding property,
            // which would otherwise still return null.
            mEncoding = Encoding.UTF8;
            mCrcDictionary = new ProjectLUTSConfigXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);

            // With UTF-8 set above, only this branch runs; for any encoding other than UTF-8 or
            // UTF-16, the dictionary stays empty.
            if(String.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Each entry gives an element name, its stored CRC and a bit count equal to the
                // name's encoded byte length times eight; "ProjectLUTSConfig" has 17 characters of
                // one byte each in UTF-8, which gives 136.
                mCrcDictionary.Add("ProjectLUTSConfig", 2913510365, 17 * 8);
                mCrcDictionary.Add("General", 2805526969, 7 * 8);
                mCrcDictionary.Add("ProjectLUT", 1263029404, 10 * 8);
                mCrcDictionary.Add("ID", 1050011753, 2 * 8);
                mCrcDictionary.Add("Name", 1660954005, 4 * 8);
                mCrcDictionary.Add("NumberOfElemsDim1", 1807067628, 17 * 8);
                mCrcDictionary.Add("NumberOfElemsDim2", 1727434549, 17 * 8);
                mCrcDictionary.Add("NumberOfElemsDim3", 1647809154, 17 * 8);
                mCrcDictionary.Add("DataType", 643204435, 8 * 8);
                mCrcDictionary.Add("Data", 2113206791, 4 * 8);
                mCrcDictionary.Add("Elem", 1587731384, 4 * 8);
                mCrcDictionary.Add("Version", 2886939593, 7 * 8);
                mCrcDictionary.Add("Comment", 2622917090, 7 * 8);
                mCrcDictionary.Add("ShowInHex", 2457402658, 9 * 8);
            }
            else if(String.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Same names with two bytes per character, so every bit count doubles:
                // "ProjectLUTSConfig" becomes 34 bytes, or 272 bits.
                mCrcDictionary.Add("ProjectLUTSConfig", 1064889455, 34 * 8);
                mCrcDictionary.Add("General", 599605337, 14 * 8);
                mCrcDictionary.Add("ProjectLUT", 111146895, 20 * 8);
                mCrcDictionary.Add("ID", 4042710797, 4 * 8);
                mCrcDictionary.Add("Name", 2161515367, 8 * 8);
                mCrcDictionary.Add("NumberOfElemsDim1", 3628987315, 34 * 8);
                mCrcDictionary.Add("NumberOfElemsDim2", 2863049824, 34 * 8);
                mCrcDictionary.Add("NumberOfElemsDim3", 2025811388, 34 * 8);
                mCrcDictionary.Add("DataType", 3631724133, 16 * 8);
                mCrcDictionary.Add("Data", 1957589370, 8 * 8);
                mCrcDictionary.Add("Elem", 1708272391, 8 * 8);
                mCrcDictionary.Add("Version", 2418185452, 14 * 8);
                mCrcDictionary.Add("Comment", 3522023049, 14 * 8);
                mCrcDictionary.Add("ShowInHex", 1704692091, 18 * 8);
            }
        }
    }
}
