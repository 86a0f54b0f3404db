/*
 * Supplies the CRC dictionary used when writing user function block library files: on first access
 * it takes the model and diagram CRC dictionary and adds an entry for each library element name it
 * lacks. The writer settings class reads CrcDictionary in its constructor, so these entries are in
 * place before any library XML is written.
 */
using System;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    [CLSCompliant(false)]
    public static class UserFbLibraryCrcSettings
    {
        /// <summary>
        /// Cached dictionary; null until CrcDictionary is first read.
        /// </summary>
        private static FenteFen.SALDesigner.SafetyApplicationLanguage.ModelAndDiagramCrcDictionary mCrcDictionary;

        public static FenteFen.SALDesigner.SafetyApplicationLanguage.ModelAndDiagramCrcDictionary CrcDictionary
        {
            get
            {
                // Rebuilt when unset or empty, so an empty dictionary is fetched and filled again
                // on the next access instead of being kept.
                if (mCrcDictionary == null || mCrcDictionary.Count < 1)
                {
                    // The cached field then refers to the object returned by
                    // ModelAndDiagramCrcSettings.CrcDictionary, and the Add calls below act on
                    // that object.
                    mCrcDictionary = FenteFen.SALDesigner.SafetyApplicationLanguage.ModelAndDiagramCrcSettings.CrcDictionary;

                    // Each key is added only when absent, so an entry already present in the model
                    // dictionary keeps its own two values and is not replaced.
                    if (!mCrcDictionary.ContainsKey("UserFbLibrary"))
                    {
                        mCrcDictionary.Add("UserFbLibrary", 0x457A320A, 0x0068);
                    }
                    if (!mCrcDictionary.ContainsKey("InternalVersion"))
                    {
                        mCrcDictionary.Add("InternalVersion", 0xE83AAB2B, 0x0078);
                    }
                    if (!mCrcDictionary.ContainsKey("SafetyEditorVersion"))
                    {
                        mCrcDictionary.Add("SafetyEditorVersion", 0x9DA30CC4, 0x0098);
                    }
                    if (!mCrcDictionary.ContainsKey("TwinCATVersion"))
                    {
                        mCrcDictionary.Add("TwinCATVersion", 0x10755388, 0x0070);
                    }                    
                    if (!mCrcDictionary.ContainsKey("Id"))
                    {
                        mCrcDictionary.Add("Id", 0xA6B65E89, 0x0010);
                    }
                    if (!mCrcDictionary.ContainsKey("Author"))
                    {
                        mCrcDictionary.Add("Author", 0xE29DD5E8, 0x0030);
                    }
                    if (!mCrcDictionary.ContainsKey("Name"))
                    {
                        mCrcDictionary.Add("Name", 0x63002595, 0x0020);
                    }
                    if (!mCrcDictionary.ContainsKey("Version"))
                    {
                        mCrcDictionary.Add("Version", 0xAC1333C9, 0x0038);
                    }
                    if (!mCrcDictionary.ContainsKey("Company"))
                    {
                        mCrcDictionary.Add("Company", 0x049FDE36, 0x0038);
                    }
                    if (!mCrcDictionary.ContainsKey("Category"))
                    {
                        mCrcDictionary.Add("Category", 0x3D3A2954, 0x0040);
                    }                    
                    if (!mCrcDictionary.ContainsKey("Description"))
                    {
                        mCrcDictionary.Add("Description", 0x31884D29, 0x0058);
                    }
                    if (!mCrcDictionary.ContainsKey("Debug"))
                    {
                        mCrcDictionary.Add("Debug", 0xA7B8DF7B, 0x0028);
                    }
                    if (!mCrcDictionary.ContainsKey("UserFB"))
                    {
                        mCrcDictionary.Add("UserFB", 0x1DD5FDCC, 0x0030);
                    }
                    if (!mCrcDictionary.ContainsKey("Crc"))
                    {
                        mCrcDictionary.Add("Crc", 0x04E26B71, 0x0018);
                    }
                    if (!mCrcDictionary.ContainsKey("TargetSystem"))
                    {
                        mCrcDictionary.Add("TargetSystem", 0xEA2F6FEF, 0x0060);
                    }
                    if (!mCrcDictionary.ContainsKey("TargetSystemFirmwareVersion"))
                    {
                        mCrcDictionary.Add("TargetSystemFirmwareVersion", 0x1ADDC5CD, 0x00D8);
                    }
                }

                // Once the dictionary is filled, later reads return the same instance without
                // running any of the checks again.
                return mCrcDictionary;
            }
        }
    }
}
