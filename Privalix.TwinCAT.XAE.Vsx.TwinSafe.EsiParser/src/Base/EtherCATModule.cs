/*
 * Specializes ModuleContainer for files whose root element is EtherCATModule, as loaded for each
 * InfoReference of an EtherCATInfo file. It supplies the root name and the XPaths that the base
 * loader uses. After loading, it marks every module as coming from this file, with no EsiFile.
 * EtherCATInfo later fills in EsiFile for modules of the files it references.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.IO;
    using System.Xml;

    public class EtherCATModule : ModuleContainer {
        public const string XML_ROOT_ELEMENT = "EtherCATModule";

        private const string XPATH_VENDOR = @"/EtherCATModule/Vendor";
        private const string XPATH_MODULE_ETHERCATMODULE = @"/EtherCATModule/Modules/Module";

        protected override string XmlRootElementName { get { return XML_ROOT_ELEMENT; } }
        protected override string XPathVendor { get { return XPATH_VENDOR; } }
        protected override string XPathModule { get { return XPATH_MODULE_ETHERCATMODULE; } }

        protected EtherCATModule()
            : base() {
            // empty
        }

        /// <summary>
        /// Load an EtherCATModule file (InfoReference) and create a new instance of EtherCATModule
        /// </summary>
        public static EtherCATModule Create(string infoReferenceFileName) {
            // Returns null for a missing file, for unparsable XML, or for a document the base Load
            // rejects, such as one with another root element.
            XmlDocument xmlDoc;
            if (!ModuleContainer.Load(infoReferenceFileName, out xmlDoc)) {
                return null;
            }
            return EtherCATModule.Create(infoReferenceFileName, xmlDoc);
        }

        public static EtherCATModule Create(string infoReferenceFileName, XmlDocument xmlDoc) {
            var ecModule = new EtherCATModule();

            if (!ecModule.Load(infoReferenceFileName, xmlDoc)) {
                return null;
            }

            return ecModule;
        }

        protected override bool Load(XmlDocument xmlDoc) {
            // Calls the empty base override, which returns true. By this point Modules has already
            // been filled by ModuleContainer.Load(string, XmlDocument).
            if (!base.Load(xmlDoc)) {
                return false;
            }

            foreach (Module module in this.Modules) {
                module.InfoReferenceFile = this.FileName;
                module.EsiFile = null;
            }

            return true;
        }
    }
}
