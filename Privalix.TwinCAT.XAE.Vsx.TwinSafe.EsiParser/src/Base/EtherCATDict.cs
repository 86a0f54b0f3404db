/*
 * Loads a separate dictionary XML file and keeps its single /EtherCATDict/Dictionary node. Later
 * it grafts a deep copy of that node into another document in place of a reference node. Create
 * returns null instead of throwing for a missing file, unreadable XML, or a Dictionary node count
 * other than one.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class EtherCATDict {
        private const string XPATH_DICTIONARY = "/EtherCATDict/Dictionary";

        private XmlNode mNode;

        public string FileName { get; private set; }

        protected EtherCATDict() {
        }

        /// <summary>
        /// Loads an EtherCATDict file and create a new instance of EtherCATDict
        /// </summary>
        internal static EtherCATDict Create(string dictFile) {
            if (!File.Exists(dictFile)) {
                return null;
            }

            // Loads the XML Document
            try {
                using (var xmlReader = XmlReader.Create(dictFile)) {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(xmlReader);

                    XmlNodeList dictionaryNodeList = xmlDoc.SelectNodes(XPATH_DICTIONARY);
                    // Both zero matches and several matches are rejected.
                    if (dictionaryNodeList.Count != 1) {
                        return null;
                    }

                    return new EtherCATDict() { FileName = dictFile, mNode = dictionaryNodeList[0] };
                }
            }
            catch {
                return null;
            }
        }

        public void Replace(XmlNode nodeToReplace) {
            // ImportNode is required because a node owned by one XmlDocument cannot be inserted
            // into another. The deep copy leaves the stored node untouched, so one instance can
            // replace several reference nodes.
            var newNode = nodeToReplace.OwnerDocument.ImportNode(mNode, true);
            nodeToReplace.ParentNode.ReplaceChild(newNode, nodeToReplace);
        }
    }
}
