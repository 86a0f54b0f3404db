/*
 * Reads EtherCAT slave description XML files through one lazily created parser and turns their
 * FSoE slave and TwinSAFE SC connection modules into alias device types and prototypes.
 * GetIncludedTypes and LoadPrototype both go through GetModules, which keeps the module list of
 * the last file parsed, so repeated calls for the same path parse it only once. GetDependendFiles
 * keeps a similar one-file cache of its own. A call for a different path replaces the cached
 * entry. Listing types never throws and yields an empty list on any failure, while loading a
 * prototype lets parser errors and ArgumentExceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EsiModule = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Module;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx;
using vsproject = Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Class for reading from *.xml-files and return prototype instances of AliasDevices.
    /// </summary>
    public class EsiFsoeAliasDevicePrototypeLoader : IAliasDevicePrototypeLoader
    {
        #region <private Field(s)>
        
        private Parser mEsiParser = null;

        private List<string> mPrototypeFileSearchPaths;

        /// <summary>
        /// Single-entry cache holding a file path, the vendor ID read from it and its modules. A
        /// null module list marks a failed parse, so the next call for that path parses the file
        /// again.
        /// </summary>
        private Tuple<string, int, List<EsiModule>> mModules = null;
        /// <summary>
        /// Single-entry cache holding a path and its dependent files, with the same null rule as
        /// mModules.
        /// </summary>
        private Tuple<string, List<string>> mDependendFiles = null;

        #endregion

        #region <private Propertie(s)>

        private Parser EsiParser
        {
            get
            {
                // Created on first use with the EtherCAT folder under the current install
                // directory, then kept for the loader's lifetime.
                if (mEsiParser == null)
                {
                    var xmlFileDir = Path.Combine(TcRegistry.GetCurrentInstallDir(), "Config", "Io", "EtherCAT");
                    mEsiParser = new Parser(xmlFileDir);
                }
                return mEsiParser;
            }
        }

        #endregion

        #region <IAliasDevicePrototypeLoader Members>

        /// <summary>
        /// Gets the type of the prototype.
        /// </summary>
        public AliasDeviceTypeEnum Type
        {
            get { return AliasDeviceTypeEnum.Esi; }
        }

        public bool IsFilenameNeeded
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the files search folders.
        /// </summary>
        public IEnumerable<string> PrototypeFileSearchFolders
        {
            get
            {
                // Built once; later calls return the same one-element list even if the registry or
                // the folder changes afterwards.
                if (mPrototypeFileSearchPaths == null)
                {
                    mPrototypeFileSearchPaths = new List<string>();
                    var sysDir = TcRegistry.GetCurrentInstallDir();
                    var ethercatInfoPath = TcRegistry.GetEtherCATInfoPath();
                    var ethercatInfoPathExists = false;
                    if (ethercatInfoPath != null)
                        ethercatInfoPathExists = Directory.Exists(ethercatInfoPath);
                    var path = default(string);
                    // Falls back to Config\Io\EtherCAT under the install directory when no
                    // EtherCAT info path is registered or the registered folder does not exist.
                    if ((ethercatInfoPath == null) || !ethercatInfoPathExists)
                        path = Path.Combine(sysDir, "Config", "Io", "EtherCAT");
                    else
                        path = ethercatInfoPath;
                    mPrototypeFileSearchPaths.Add(path);
                }

                return mPrototypeFileSearchPaths;
            }
        }

        /// <summary>
        /// Gets the search filter string of prototype files.
        /// </summary>
        public string PrototypeFileSearchPattern
        {
            get { return "*.xml"; }
        }

        /// <summary>
        /// Gets a list of included sub types from the specified file.
        /// </summary>
        /// <param name="filename"> The name of the file which should be searched. </param>
        /// <returns> A list of AliasDeviceType contained in the file. Maybe an empty list. </returns>
        public List<AliasDeviceType> GetIncludedTypes(string filename)
        {
            uint tmp;
            return GetIncludedTypes(filename, out tmp);
        }
        public List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId)
        {
            var ret = new List<AliasDeviceType>();
            vendorId = 0;
            // Any failure, including a parser error or a null module list, is caught and turns the
            // result into an empty list; vendorId then stays 0 unless GetModules had already
            // returned.
            try
            {
                var tmp = 0;
                var modules = GetModules(filename, out tmp);
                vendorId = (uint)tmp;
                if (modules.Count == 0)
                    return ret;

                foreach (var module in modules)
                {
                    // Only FSoE slave modules and TwinSAFE SC connection modules become types; all
                    // other modules are skipped.
                    if (module.IsFSoESlaveModule || module.IsTwinSafeScConnectionModule)
                    {
                        var adt = new AliasDeviceType(this.Type, module.ModuleIdent, (uint)module.VendorId);
                        // A specified and valid CRC32 becomes the comparison value. An SC
                        // connection module without a CRC32 uses its expected CRC32 instead. In
                        // the remaining cases, such as a specified but invalid CRC32,
                        // MultiDescrEqualObject is left unset.
                        if(module.Crc32Specified && module.Crc32IsValid)
                            adt.MultiDescrEqualObject = module.Crc32;
                        else if(!module.Crc32Specified && module.IsTwinSafeScConnectionModule)
                            adt.MultiDescrEqualObject = module.Crc32Expected;
                        ret.Add(adt);
                    }
                }
            }
            catch { ret.Clear(); }
            return ret;
        }

        public List<string> GetDependendFiles(string filename)
        {
            // Parses again when nothing is cached, when the cached path names a different file, or
            // when the last attempt left a null list.
            if ((mDependendFiles == null) || !vsproject.NativeMethods.IsSamePath(mDependendFiles.Item1, filename) || (mDependendFiles.Item2 == null))
            {
                List<string> tmpRet = null;
                try
                {
                    tmpRet = this.EsiParser.GetDependentFiles(filename);
                }
                finally
                {
                    // Runs even when the parser throws, so the cache entry is replaced with a null
                    // list while the exception still propagates.
                    mDependendFiles = Tuple.Create(filename, tmpRet);
                }
            }
            return mDependendFiles.Item2;
        }

        /// <summary>
        /// Loads a prototype instance of an AliasDevice from the specified 
        /// file and for the specified sub type.
        /// </summary>
        /// <param name="filename"> The filename in which the sub type is stored. </param>
        /// <param name="subType"> Identifies the sub type of the device. </param>
        public AliasDevice LoadPrototype(string filename, int subType)
        {
            var modules = GetModules(filename);
            if (modules.Count == 0)
                throw new ArgumentException("In the specified file are not defined any modules.");

            // Picks the first module whose ModuleIdent equals subType; if a file defines that
            // ident more than once, the later modules are ignored.
            var module = modules.FirstOrDefault(m =>
            {
                return (m.ModuleIdent == subType);
            });
            if (module == null)
                throw new ArgumentException("Within the specified file the sub type could not be found.");
            else
                return new EsiFsoeAliasDevice(module);
        }

        #endregion

        private List<EsiModule> GetModules(string filename)
        {
            var tmpVendorId = (int)0;
            return GetModules(filename, out tmpVendorId);
        }
        private List<EsiModule> GetModules(string filename, out int vendorId)
        {
            vendorId = 0;
            if ((mModules == null) || !vsproject.NativeMethods.IsSamePath(mModules.Item1, filename) || (mModules.Item3 == null))
            {
                List<EsiModule> tmpRet = null;
                try
                {
                    bool? pOnlyMailbox = null;
                    var useCachedValue = false;
                    tmpRet = this.EsiParser.GetModules(filename, pOnlyMailbox, useCachedValue, out vendorId); 
                }
                finally
                {
                    // Stored in finally so a failing parse also overwrites the cache, with a null
                    // list that forces a new parse on the next call.
                    mModules = Tuple.Create(filename, vendorId, tmpRet);
                }
            }
            else if (mModules != null)
            {
                // On a cache hit the parser is not called, so the vendor ID has to come from the
                // cached entry.
                vendorId = mModules.Item2;
            }
            return mModules.Item3;
        }
    }
}
