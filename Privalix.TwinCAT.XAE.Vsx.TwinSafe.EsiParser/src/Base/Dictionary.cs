/*
 * Holds the three parts of an object dictionary (unit types, data types and objects) in
 * collections created up front. It then fills them from the matching child elements of a
 * Dictionary XML node. The data type and object collections receive this instance, so they can
 * reach back to the dictionary and its Profile.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.Xml;

    public class Dictionary {
        private const string XML_UNITTYPES = "UnitTypes";
        private const string XML_DATATYPES = "DataTypes";
        private const string XML_OBJECTS = "Objects";

        private UnitTypeCollection mUnitTypeCollection;
        private DataTypeCollection mDataTypeCollection;
        private ObjectTypeCollection mObjectTypeCollection;

        public Profile Profile { get; private set; }

        public UnitTypeCollection UnitTypes {
            get { return mUnitTypeCollection; }
        }

        public DataTypeCollection DataTypes {
            get { return mDataTypeCollection; }
        }

        public ObjectTypeCollection Objects {
            get { return mObjectTypeCollection; }
        }

        /// <summary>
        /// This internal constructor gives an empty but non-null dictionary. The XML constructor
        /// chains to it so the three collections exist before Add is called on them.
        /// </summary>
        internal Dictionary(Profile profile) {
            this.Profile = profile;
            mUnitTypeCollection = new UnitTypeCollection();
            mDataTypeCollection = new DataTypeCollection(this);
            mObjectTypeCollection = new ObjectTypeCollection(this);
        }

        public Dictionary(Profile profile, XmlNode node)
            : this(profile) {
            foreach (XmlNode childNode in node.ChildNodes) {
                // Matching here uses Name, which includes any prefix, not LocalName. Unknown
                // children are skipped, and a repeated section is passed to Add again.
                switch (childNode.Name) {
                case XML_UNITTYPES:
                    mUnitTypeCollection.Add(childNode);
                    break;
                case XML_DATATYPES:
                    mDataTypeCollection.Add(childNode);
                    break;
                case XML_OBJECTS:
                    mObjectTypeCollection.Add(childNode);
                    break;
                }
            }
        }
    }
}
