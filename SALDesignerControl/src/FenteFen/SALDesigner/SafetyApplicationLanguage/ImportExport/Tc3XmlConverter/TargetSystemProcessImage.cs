/*
 * Holds the process-image PDO entries under a TwinCATExport and converts them to and from a
 * TargetSystemProcessImage XML element. Load clears the list, then creates an Rx or Tx entry for
 * each matching child in document order and lets each entry load itself. Write requires an export
 * version of 0.19 or later and at least one entry before writing them all.
 */
using System;
using System.Collections.Generic;
using System.Xml;


using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter {
    public class TargetSystemProcessImage : SerializationElement {

        #region XML names
        public const String XML_NAME = "TargetSystemProcessImage";
        #endregion

        /// <summary>
        /// Initialize creates this empty. It holds Rx and Tx entries mixed in document order.
        /// </summary>
        private List<TargetSystemProcessImagePdo> mItems;


        public TwinCATExport TwinCATExport {
            get {
                return Parent as TwinCATExport;
            }
        }

        /// <summary>
        /// Returns the live list, so entries that callers add or remove here are the ones Write
        /// exports.
        /// </summary>
        public List<TargetSystemProcessImagePdo> Pdos {
            get {
                return mItems;
            }
        }


        public override IEnumerable<SerializationElement> Children {
            get {
                List<SerializationElement> children = new List<SerializationElement>();
                if (null != mItems) {
                    children.AddRange(mItems);
                }
                return children;
            }
        }

        #region Constructors
        public TargetSystemProcessImage(TwinCATExport parent) : base(parent) {
            Initialize();
        }

        private void Initialize() {
            mItems = new List<TargetSystemProcessImagePdo>();
        }
        #endregion

        #region Import/export
        public override void Load(ConversionMessages result, XmlNode node) {
            Initialize();

            if (null == node) {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            if (result.Failed) {
                return;
            }

            LoadChildNodes(result, node);
            if (result.Failed) {
                return;
            }
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node) {
            XmlNodeList list;

            // The XPath union selects both element kinds in one query, and SelectNodes returns
            // them in document order, so Rx and Tx entries keep their original interleaving. The
            // same string is passed to CheckElementCount.
            String elem_names = String.Format("{0} | {1}", TargetSystemProcessImageRxPdo.XML_NAME, TargetSystemProcessImageTxPdo.XML_NAME);
            list = node.SelectNodes(elem_names);
            foreach (XmlNode child in list) {
                TargetSystemProcessImagePdo item = null;
                switch (child.LocalName) {
                    case TargetSystemProcessImageRxPdo.XML_NAME:
                        item = new TargetSystemProcessImageRxPdo(this);
                        break;

                    case TargetSystemProcessImageTxPdo.XML_NAME:
                        item = new TargetSystemProcessImageTxPdo(this);
                        break;

                    default: throw new NotImplementedException(child.LocalName);
                }
                item.Load(result, child);
                mItems.Add(item);
            }
            // Only the lower bound 1 is given. Write likewise reports an empty list as a missing
            // setting.
            CheckElementCount(result, node, elem_names, list, 1);
            if (result.Failed) {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version) {
            // For example, Version(0, 18) is reported as unsupported, while 0.19 and later pass.
            if (version < new Version(0, 19)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (mItems.Count == 0) {
                ExportMessages.MissingNonOptionalSetting(result, this, "mItems[0]");
            }
            if (result.Failed) {
                return;
            }

            writer.WriteStartElement(XML_NAME);
            // Entries are written in list order, each as its own child element.
            foreach (TargetSystemProcessImagePdo item in mItems) {
                item.Write(result, writer, version);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
