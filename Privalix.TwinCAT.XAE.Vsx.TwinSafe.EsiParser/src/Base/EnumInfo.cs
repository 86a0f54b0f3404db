/*
 * Parses one enumeration entry of a data type: a numeric Enum value plus any number of Text and
 * Comment elements. Those elements are kept as lists of Name objects, and Utilities.GetName
 * reduces each list to a single string every time Text or Comment is read.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class EnumInfo {
        private const string XML_TEXT = "Text";
        private const string XML_ENUM = "Enum";
        private const string XML_COMMENT = "Comment";

        private List<Name> mTexts;
        private List<Name> mComments;

        public string Text {
            get { return Utilities.GetName(mTexts); }
        }

        /// <summary>
        /// Enumerationswert
        /// </summary>
        public int Enum { get; private set; }

        public string Comment {
            get { return Utilities.GetName(mComments); }
        }

        public DataType Parent { get; private set; }

        /// <summary>
        /// The private constructor ensures both lists exist even when the node has no Text or
        /// Comment children.
        /// </summary>
        private EnumInfo() {
            this.mTexts = new List<Name>();
            this.mComments = new List<Name>();
        }

        public EnumInfo(DataType parent, XmlNode node)
            : this() {
            this.Parent = parent;

            foreach (XmlNode childNode in node.ChildNodes) {
                switch (childNode.Name) {
                case XML_TEXT:
                    Name text = new Name(childNode);
                    mTexts.Add(text);
                    break;

                case XML_ENUM:
                    // int.Parse throws on text that is not a plain integer. Without an Enum child
                    // the value stays 0, and a later Enum child overwrites an earlier one.
                    this.Enum = int.Parse(childNode.InnerText);
                    break;

                case XML_COMMENT:
                    Name comment = new Name(childNode);
                    mComments.Add(comment);
                    break;
                }
            }
        }
    }
}
