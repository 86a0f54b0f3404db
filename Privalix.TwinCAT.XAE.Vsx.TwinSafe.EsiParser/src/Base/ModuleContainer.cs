/*
 * Shared loader for the two file kinds that hold modules. Create reads a file and picks
 * EtherCATInfo or EtherCATModule from the root element's local name. That subclass then calls
 * Load(string, XmlDocument), which checks the root name, reads the vendor, imports dictionary
 * files, and reads only modules that carry safety settings. It then asks a native routine for each
 * module's expected CRC and finally calls the virtual Load(XmlDocument) for subclass parsing.
 * Subclasses supply the root name and the XPaths. Most failures come back as false or null rather
 * than as exceptions.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public abstract class ModuleContainer {
        /// <summary>
        /// Appended to a module XPath as a predicate. Only modules that have a SafetyParaMapping
        /// child or a VendorSpecific/TwinSAFE/SafetySettingsIndex path are selected.
        /// </summary>
        protected const string XPATH_MODULE_SAFETYFILTER = @"[SafetyParaMapping | VendorSpecific/TwinSAFE/SafetySettingsIndex]";
        /// <summary>
        /// Appended after the filtered module path, so it selects DictionaryFile elements under
        /// each selected module's Profile child.
        /// </summary>
        protected const string XPATH_MODULE_DICTIONARY_FILE = @"/Profile/DictionaryFile";

        private List<Module> mModules;
        private List<EtherCATDict> mDictionaryFiles;

        public Vendor Vendor { get; protected set; }

        public string FileName { get; protected set; }

        public IEnumerable<Module> Modules {
            get { return mModules; }
        }

        public IEnumerable<EtherCATDict> DictionaryFiles {
            get { return mDictionaryFiles; }
        }

        protected abstract string XmlRootElementName { get; }
        protected abstract string XPathVendor { get; }
        protected abstract string XPathModule { get; }

        protected ModuleContainer() {
            mModules = new List<Module>();
            mDictionaryFiles = new List<EtherCATDict>();
        }

        protected static bool Load(string fileName, out XmlDocument xmlDoc) {
            xmlDoc = null;
            if (!File.Exists(fileName)) {
                return false;
            }

            try {
                xmlDoc = new XmlDocument();
                // With no resolver, external resources that the file references, such as DTDs, are
                // not fetched during loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fileName);
                return true;
            }
            catch {
                // Any load error is reported only as false, with xmlDoc reset to null.
                xmlDoc = null;
                return false;
            }
        }

        /// <summary>
        /// determines the correct ModuleContainer type, creates it and returns the (initialized) instance 
        /// </summary>
        public static ModuleContainer Create(string fileName) {
            if (!File.Exists(fileName)) {
                return null;
            }

            ModuleContainer result = null;
            // Loads the XML Document
            try {
                XmlDocument xmlDoc;
                if (!Load(fileName, out xmlDoc)) {
                    return null;
                }

                // Any other root element leaves result null, and so does an exception thrown by
                // either Create call.
                switch (xmlDoc.DocumentElement.LocalName) {
                case EtherCATInfo.XML_ROOT_ELEMENT:
                    result = EtherCATInfo.Create(fileName, xmlDoc);
                    break;
                case EtherCATModule.XML_ROOT_ELEMENT:
                    result = EtherCATModule.Create(fileName, xmlDoc);
                    break;
                }
            }
            catch {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// loads the specified ESI file and returns whether it was successful.
        /// </summary>
        protected bool Load(string fileName, XmlDocument xmlDoc) {
            this.mModules.Clear();
            this.mDictionaryFiles.Clear();

            // Loads the XML Document
            try {
                // FileName is set before the root check, so it keeps this path even when false is
                // returned.
                FileName = fileName;

                if (xmlDoc.DocumentElement.LocalName != this.XmlRootElementName) {
                    return false;
                }

                // Vendor specific data
                XmlNode vendorNode = xmlDoc.SelectSingleNode(this.XPathVendor);
                // Vendor is built even when the XPath matches nothing, in which case vendorNode is
                // null.
                this.Vendor = new Vendor(vendorNode);

                // Runs before the modules are read. It replaces DictionaryFile elements in xmlDoc
                // with the imported dictionary content, so the module nodes selected next already
                // contain that content.
                this.ImportDictionaryFiles(xmlDoc);

                // EtherCAT slave information
                // Attention!
                // This only imports modules marked for TwinSAFE
                XmlNodeList modulesNodeList = xmlDoc.SelectNodes(this.XPathModule + XPATH_MODULE_SAFETYFILTER);
                foreach (XmlNode moduleNode in modulesNodeList) {
                    Module module = new Module(moduleNode, this.Vendor);
                    this.mModules.Add(module);
                }

                // Calculate the module verifier CRCs
                try {
                    // The identifiers are in list order, so index ix of the native result arrays
                    // belongs to mModules[ix]. Any exception in this block is swallowed, which
                    // leaves Crc32Expected unset while loading continues.
                    uint[] moduleIdents = this.mModules.Select(m => (uint)m.ModuleIdent).ToArray();
                    int moduleCount = moduleIdents.Length;
                    if (moduleCount > 0) {
                        uint[] crcs = new uint[moduleCount];
                        int[] error = new int[moduleCount];
                        string tmp = null;
                        UnsafeNativeMethods.TCMODULEVERIFIERCALCULATECRCS(fileName, (uint)moduleCount, moduleIdents, error, crcs, tmp);
                        // Only modules whose error entry is 0 receive a CRC. The others keep
                        // whatever value Module gave Crc32Expected.
                        for (int ix = 0; ix < moduleCount; ++ix) {
                            if (error[ix] == 0) {
                                this.mModules[ix].Crc32Expected = crcs[ix];
                            }
                        }
                    }
                }
                catch (Exception) {
                    // no CRC available
                }

                // Subclass parsing runs last. An exception from it, such as the rooted-path
                // ArgumentException in EtherCATInfo, is caught below and becomes false.
                return this.Load(xmlDoc);
            }
            catch {
                return false;
            }
        }

        protected virtual bool Load(XmlDocument xmlDoc) {
            return true;
        }

        /// <summary>
        /// Each DictionaryFile path under a selected module is resolved against this file's
        /// directory. Example: DictionaryFile Dicts/Safe.xml in Esi/Main.xml resolves to
        /// Esi/Dicts/Safe.xml.
        /// </summary>
        protected void ImportDictionaryFiles(XmlDocument xmlDoc) {
            string xpath_module_dictionaryfiles = this.XPathModule + XPATH_MODULE_SAFETYFILTER + XPATH_MODULE_DICTIONARY_FILE;
            foreach (XmlNode dictNode in xmlDoc.SelectNodes(xpath_module_dictionaryfiles)) {
                string dictFile = dictNode.InnerText;
                if (Path.IsPathRooted(dictFile)) {
                    // Throws. When called from Load, the catch there turns this into a false
                    // result for the whole file.
                    throw new ArgumentException(string.Format(@"DictionaryFile does not contain a relative path (""{0}"")", dictFile));
                }
                dictFile = Path.Combine(Path.GetDirectoryName(this.FileName), dictFile);
                if (File.Exists(dictFile)) {
                    // A dictionary already loaded from the same path is reused instead of read
                    // again. It is still added again below, so the list holds one entry per
                    // reference.
                    var dict = this.mDictionaryFiles.FirstOrDefault(d => d.FileName == dictFile) ?? EtherCATDict.Create(dictFile);
                    if (dict != null) {
                        // A missing or unloadable dictionary file leaves the DictionaryFile
                        // element in the document unchanged.
                        dict.Replace(dictNode);
                        this.mDictionaryFiles.Add(dict);
                    }
                }
            }
        }

        /// <summary>
        /// The base versions ignore recursive. EtherCATInfo overrides them to include the
        /// referenced module files.
        /// </summary>
        public virtual IEnumerable<Module> GetModules(bool recursive) {
            return this.Modules;
        }

        public virtual IEnumerable<EtherCATDict> GetDictionaryFiles(bool recursive) {
            return this.DictionaryFiles;
        }

        public virtual IEnumerable<string> DependsOnFiles(bool recursive) {
            return this.DictionaryFiles.Select(d => d.FileName);
        }
    }
}
