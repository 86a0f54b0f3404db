using System.Linq;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// Helper class acting as a data cache, it will contain helpful information about how the TwinSAFE group file 
    /// names sants for header file and source file look like. Those information could be odd in case of renaming
    /// the TwiSAFE group node name, so current class is filling gap by caching those data.
    /// </summary>
    public class TwinSAFEGroupInfo
    {
        private List<uint?> mListOfHeaderFileIDs = new List<uint?>();
        private List<uint?> mListOfSourceFileIDs = new List<uint?>();
        private Dictionary<uint, uint> mDictionaryOfFileCRCs = new Dictionary<uint, uint>();

        /// <summary>
        /// TwinSAFE group node ID
        /// </summary>
        public uint? GroupNodeID;
        /// <summary>
        /// TwinSAFE group I/O header file node ID
        /// </summary>
        public uint? IoHeaderSafetyFileNodeID { get; set; }


        /// <summary>
        /// Get all header file IDs corresponding to TwinSAFE Group
        /// </summary>
        public List<uint?> ListOfHeaderFileIDs
        {
            get { return mListOfHeaderFileIDs; }
        }

        /// <summary>
        /// Get all source file IDs corresponding to TwinSAFE Group
        /// </summary>
        public List<uint?> ListOfSourceFileIDs
        {
            get { return mListOfSourceFileIDs; }
        }

        /// <summary>
        /// Cache all CRCs corresponding to particular header/source files. Knowing that Safety Designer
        /// doesn't have IDesignMergeable implementations for for SafetyFileNode nodes we need this 
        /// dictionary, where key is the unique Header or Source file node ID, while the value is a 
        /// recalculated CRCs during the project build activity (F6).
        /// </summary>
        public Dictionary<uint, uint> DictionaryOfFileCRCs
        {
            get { return mDictionaryOfFileCRCs; }
        }

        /// <summary>
        /// Get previously cached header file CRC values.
        /// </summary>
        /// <returns>Return cached CRC or 0 value in case precached CRCs doesn't
        /// match existing amount of header files in TwinSAFE group node</returns>
        public uint GetHeaderFileCRC()
        {
            // Only a group with exactly one header file has a single CRC to report; zero or
            // several cached IDs give 0, so 0 is also what the caller sees for "unknown".
            if (mListOfHeaderFileIDs == null || mListOfHeaderFileIDs.Count != 1)
                return 0;

            // The list holds uint? but the dictionary key is uint; a null entry at index 0 throws
            // InvalidOperationException on this cast, so callers must add only non-null IDs.
            if (!mDictionaryOfFileCRCs.ContainsKey((uint)mListOfHeaderFileIDs[0]))
                return 0;

            return mDictionaryOfFileCRCs[(uint)mListOfHeaderFileIDs[0]];
        }

        /// <summary>
        /// Get previously cached source file CRC values.
        /// </summary>
        /// <returns>Return cached CRC or 0 value in case precached CRCs doesn't
        /// match existing amount of source files in TwinSAFE group node</returns>
        public uint GetSourceFileCRC()
        {
            // Same rule as for headers: a CRC is returned only when exactly one source file ID is
            // cached, otherwise 0.
            if (mListOfSourceFileIDs == null || mListOfSourceFileIDs.Count != 1)
                return 0;

            // A null first entry throws on the cast to uint, as in GetHeaderFileCRC.
            if (!mDictionaryOfFileCRCs.ContainsKey((uint)mListOfSourceFileIDs[0]))
                return 0;

            return mDictionaryOfFileCRCs[(uint)mListOfSourceFileIDs[0]];
        }


        /// <summary>
        /// Adds header file node ID cache for the TwinSAFE group node.
        /// </summary>
        /// <param name="fileID">The uniqueID of SafetyFileNode header file node</param>
        public void AddHeaderFileID(uint? fileID)
        {
            // Duplicates are not checked, so adding the same ID twice makes the count 2 and
            // GetHeaderFileCRC returns 0 until one copy is removed.
            mListOfHeaderFileIDs.Add(fileID);
        }

        /// <summary>
        /// Adds source file node ID cache for the TwinSAFE group node.
        /// </summary>
        /// <param name="fileID">The uniqueID of SafetyFileNode header file node</param>
        public void AddSourceFileID(uint? fileID)
        {
            // Duplicates are kept here as well; two equal IDs make GetSourceFileCRC return 0.
            mListOfSourceFileIDs.Add(fileID);
        }

        /// <summary>
        /// Adds/Updates CRC value for the particular header/source file node.
        /// </summary>
        /// <param name="fileId">SafetyFileNode unique ID</param>
        /// <param name="crc">Calculated CRC</param>
        public void UpdateFileCRC(uint fileId, uint crc)
        {
            // The indexer alone would also add or overwrite; either way a later build replaces the
            // earlier CRC for the same file ID.
            if (mDictionaryOfFileCRCs.ContainsKey(fileId))
                mDictionaryOfFileCRCs[fileId] = crc;
            else
                mDictionaryOfFileCRCs.Add(fileId, crc);
        }

        /// <summary>
        /// Removes header file ID from TwinSAFE group cached info.
        /// </summary>
        /// <param name="fileID">SafetyFileNode unique ID</param>
        public void RemoveHeaderFileID(uint? fileID)
        {
            // List.Remove drops only the first matching entry, so a duplicated ID stays cached
            // once. CRCs for removed IDs are left in the dictionary.
            mListOfHeaderFileIDs.Remove(fileID);
        }

        /// <summary>
        /// Removes source file ID from TwinSAFE group cached info.
        /// </summary>
        /// <param name="fileID">SafetyFileNode unique ID</param>
        public void RemoveSourceFileID(uint? fileID)
        {
            mListOfSourceFileIDs.Remove(fileID);
        }
    }
}
