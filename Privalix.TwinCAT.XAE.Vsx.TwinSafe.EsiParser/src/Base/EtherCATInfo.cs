/*
 * Specializes ModuleContainer for files whose root element is EtherCATInfo. First the base class
 * loads the vendor, the dictionary files and the safety-marked modules. The Load override then
 * resolves each InfoReference relative to this file, loads it as an EtherCATModule, reads every
 * Device element, and records on each module which file it came from. The Get and DependsOn
 * methods combine this file's own modules and dictionary files with those of the referenced module
 * files when asked to recurse.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public class EtherCATInfo : ModuleContainer {
        public const string XML_ROOT_ELEMENT = "EtherCATInfo";

        private const string XPATH_VENDOR = @"/EtherCATInfo/Vendor";
        private const string XPATH_MODULE = @"/EtherCATInfo/Descriptions/Modules/Module";
        private const string XPATH_DEVICE = @"/EtherCATInfo/Descriptions/Devices/Device";
        /// <summary>
        /// The text() step selects the text nodes themselves, so each selected node's Value is a
        /// referenced file name.
        /// </summary>
        private const string XPATH_INFO_REFERENCE = @"/EtherCATInfo/InfoReference/text()";

        private List<EtherCATModule> mInfoReferences;
        private List<Device> mDevices;

        protected override string XmlRootElementName { get { return XML_ROOT_ELEMENT; } }
        protected override string XPathVendor { get { return XPATH_VENDOR; } }
        protected override string XPathModule { get { return XPATH_MODULE; } }

        public IEnumerable<EtherCATModule> InfoReferences {
            get { return mInfoReferences; }
        }

        public IEnumerable<Device> Devices {
            get { return mDevices; }
        }

        protected EtherCATInfo()
            : base() {
            this.mInfoReferences = new List<EtherCATModule>();
            this.mDevices = new List<Device>();
        }

        /// <summary>
        /// Load an EtherCATInfo file and create a new instance of EtherCATInfo
        /// </summary>
        public static EtherCATInfo Create(string esiFileName) {
            XmlDocument xmlDoc;
            if (!ModuleContainer.Load(esiFileName, out xmlDoc)) {
                return null;
            }
            return EtherCATInfo.Create(esiFileName, xmlDoc);
        }

        /// <summary>
        /// Used by ModuleContainer.Create when the document is already parsed. Returns null when
        /// the base Load rejects the document.
        /// </summary>
        public static EtherCATInfo Create(string esiFileName, XmlDocument xmlDoc) {
            var esiInfo = new EtherCATInfo();

            if (!esiInfo.Load(esiFileName, xmlDoc)) {
                return null;
            }

            return esiInfo;
        }

        protected override bool Load(XmlDocument xmlDoc) {
            // Clearing first keeps a repeated load from appending to the results of an earlier
            // one.
            this.mInfoReferences.Clear();
            this.mDevices.Clear();

            // This reaches the virtual ModuleContainer.Load(XmlDocument), not the file-loading
            // overload. The base class calls this override at the end of Load(string,
            // XmlDocument), so FileName, Vendor and Modules are already set here.
            if (!base.Load(xmlDoc)) {
                return false;
            }

            // Info references
            // "Name” contains the relative path name (relative to the path of the referring ESI file) of the referred ESI”
            XmlNodeList infoReferenceFiles = xmlDoc.SelectNodes(XPATH_INFO_REFERENCE);
            foreach (XmlNode infoReferenceNode in infoReferenceFiles) {
                string infoReferenceFileName = infoReferenceNode.Value;
                // A rooted path throws. The base Load catches the ArgumentException and returns
                // false, so a single absolute reference makes the whole file fail to load.
                if (Path.IsPathRooted(infoReferenceFileName)) {
                    throw new ArgumentException(string.Format(@"InfoReference does not contain a relative path (""{0}"")", infoReferenceFileName));
                }
                // Example: with FileName Esi/Main.xml and InfoReference Sub/Mod.xml, the combined
                // path is Esi/Sub/Mod.xml.
                infoReferenceFileName = Path.Combine(Path.GetDirectoryName(this.FileName), infoReferenceFileName);
                EtherCATModule etherCATModule = EtherCATModule.Create(infoReferenceFileName);
                // A referenced file that is missing or fails to load is skipped without error.
                if (etherCATModule != null) {
                    this.mInfoReferences.Add(etherCATModule);
                }
            }

            // Devices
            XmlNodeList deviceNodeList = xmlDoc.SelectNodes(XPATH_DEVICE);
            foreach (XmlNode deviceNode in deviceNodeList) {
                // Devices are read without the safety filter that the base class applies to
                // modules, so every Device element is kept.
                Device device = new Device(deviceNode, this.Vendor);
                this.mDevices.Add(device);
            }

            // This file's own modules get EsiFile set and InfoReferenceFile cleared. Modules of
            // referenced files get both set: the referenced file and this file. Their EsiFile =
            // null from EtherCATModule.Load is overwritten here.
            foreach (Module module in this.Modules) {
                module.InfoReferenceFile = null;
                module.EsiFile = this.FileName;
            }

            foreach (EtherCATModule ecm in InfoReferences) {
                foreach (Module module in ecm.Modules) {
                    module.InfoReferenceFile = ecm.FileName;
                    module.EsiFile = this.FileName;
                }
            }

            return true;
        }

        public override IEnumerable<Module> GetModules(bool recursive) {
            var modules = Modules;
            if (recursive) {
                // Concat and SelectMany are lazy, so the referenced modules are gathered when the
                // result is enumerated.
                modules = modules.Concat(InfoReferences.SelectMany(ir => ir.Modules));
            }
            return modules;
        }

        public override IEnumerable<EtherCATDict> GetDictionaryFiles(bool recursive) {
            var dictionaryFiles = base.DictionaryFiles;
            if (recursive) {
                dictionaryFiles = dictionaryFiles.Concat(InfoReferences.SelectMany(ir => ir.DictionaryFiles));
            }
            return dictionaryFiles;
        }

        /// <summary>
        /// Without recursion this lists this file's dictionary files plus the referenced module
        /// files. With recursion it adds the referenced files' dictionary files and removes
        /// duplicates. Only the recursive result is made distinct.
        /// </summary>
        public override IEnumerable<string> DependsOnFiles(bool recursive) {
            var dependsOnFiles = base.DictionaryFiles.Select(d => d.FileName);
            dependsOnFiles = dependsOnFiles.Concat(InfoReferences.Select(ir => ir.FileName));
            if (recursive) {
                dependsOnFiles = dependsOnFiles.Concat(InfoReferences.SelectMany(ir => ir.DictionaryFiles).Select(d => d.FileName)).Distinct();
            }

            return dependsOnFiles;
        }

        /// <summary>
        /// The recursive argument does not change the result: only this file's own devices are
        /// returned.
        /// </summary>
        public virtual IEnumerable<Device> GetDevices(bool recursive) {
            return this.Devices;
        }
    }
}
