using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using StringUtils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Defines a mailbox.
    /// </summary>
    public class Mailbox
    {
        #region Constants

        /// <summary>
        /// Xml node name for CANopen over EtherCAT.
        /// </summary>
        private const string XML_COE = "CoE";

        #endregion // Constants

        #region Properties

        /// <summary>
        /// CANopen over EtherCAT
        /// </summary>
        public CoE CoE { get; private set; }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        public object Parent { get; private set; }

        #endregion

        #region Constructor

        /// <summary>Loads the information from an XML node.</summary>
        /// <param name="parent">The parent module.</param>
        /// <param name="node">The XML node.</param>
        public Mailbox(Module parent, XmlNode node)
        {
            this.Parent = parent;
            
            // Only the CoE child is read; other mailbox protocols are skipped, and if there are
            // several CoE elements the last one wins.
            if (node.HasChildNodes)
            {
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    switch (childnode.Name)
                    {
                        case XML_COE:
                            this.CoE = new CoE(this, childnode);
                            break;
                    }
                }
            }
        }

        #endregion
    } // class Mailbox

    /// <summary>
    /// Defines a module.
    /// </summary>
    public class Module
    {
        #region Constants

        // xml attribute names
        // -------------------

        /// <summary>
        /// XML attribute Crc32 to identify the "last in effect" checksum of the 
        /// module description.
        /// </summary>
        private const string XML_CRC32 = "Crc32";


        // xml element names
        // -----------------


        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_TYPE = "Type";

        /// <summary>XML element ModuleIdent to identify the module.</summary>
        private const string XML_TYPE_MODULEIDENT = "ModuleIdent";

        /// <summary>Attribute ModuleClass for a module.</summary>
        private const string XML_TYPE_MODULECLASS = "ModuleClass";

        /// <summary>Attribute ModulePdoGroup for a module.</summary>
        private const string XML_TYPE_MODULEPDOGROUP = "ModulePdoGroup";

        /// <summary>Attribute SRA_ParameterSupported for the SRA Parameters.</summary>
        private const string XML_TYPE_SRAPARAMETERSUPPORTED = "SRA_ParameterSupported";


        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_NAME = "Name";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_RXPDO = "RxPdo";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_TXPDO = "TxPdo";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_SAFETYPARAMAPPING = "SafetyParaMapping";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_MAILBOX = "Mailbox";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_PROFILE = "Profile";

        /// <summary><see cref="string"/> constant for a node name.</summary>
        private const string XML_VENDORSPECIFIC = "VendorSpecific";

        /// <summary>
        /// Regular expression for a module id.
        /// </summary>
        private const string XML_MODULEREGEX = "<Type[^>]*? ModuleIdent\\s*=\\s*\"{0}\"[^>]*?>";

        /// <summary>Opening module node of a file entry.</summary>
        private const string XML_MODULEOPENING = @"<Module";

        /// <summary>Closing module node of a file entry.</summary>
        private const string XML_MODULECLOSING = @"</Module>";


        #endregion

        #region Accessors

        #region Straight forward properties.

        /// <summary>
        /// Vendor of the module.
        /// </summary>
        public Vendor Vendor { get; internal set; }

        /// <summary>
        /// Esi file with the mosule description.
        /// </summary>
        public string EsiFile { get; internal set; }

        /// <summary>
        /// Reference file for image references.
        /// </summary>
        public string InfoReferenceFile { get; internal set; }

        #endregion // Straight simple properties.

        #region Crc32 to identify or check the module description

        /// <summary>
        /// Crc32
        /// </summary>
        public uint Crc32 { get; private set; }

        /// <summary>
        /// Determines, whether the <see cref="Crc32"/> is specified.
        /// </summary>
        public bool Crc32Specified { get; private set; }

        /// <summary>
        /// Expected value for the crc32 checksum of the module.
        /// </summary>
        public uint Crc32Expected { get; internal set; }

        /// <summary>
        /// Determines whether the checksum is valid.
        /// </summary>
        public bool Crc32IsValid
        {
            // A module without a Crc32 attribute always counts as valid; only a specified checksum
            // is compared against Crc32Expected, so leaving Crc32Expected at 0 does not fail
            // modules that carry no checksum.
            get { return !this.Crc32Specified || this.Crc32Expected == this.Crc32; }
        }

        #endregion // Crc32 to identify or check the module description

        #region Type, Ident, Classification Information etc.

        /// <summary>
        /// Type of the module.
        /// </summary>
        public string ModuleType { get; private set; }

        /// <summary>
        /// Id of the module.
        /// </summary>
        public int ModuleIdent { get; private set; }

        /// <summary>
        /// Module class annotation.
        /// </summary>
        public string ModuleClass { get; private set; }

        /// <summary>
        /// Determines, whether the module class is specified.
        /// </summary>
        public bool ModuleClassSpecified { get; private set; }

        /// <summary>
        /// Specifies a pdo group where the module is assigned to.
        /// </summary>
        public int ModulePdoGroup { get; private set; }

        /// <summary>
        /// Determiens, whether the <see cref="ModulePdoGroup"/> has been specified.
        /// </summary>
        public bool ModulePdoGroupSpecified { get; private set; }

        /// <summary>
        /// Specifies whether the module supports SRA parameters.
        /// </summary>
        public bool SRA_ParameterSupported { get; private set; }

        #endregion // Module-Info

        #region Module name

        /// <summary>
        /// List of all possible names, including all their lcid informations.
        /// </summary>
        private List<Name> mNameList;

        /// <summary>
        /// The the default name.
        /// </summary>
        public string Name
        {
            // Picks one entry from all localized Name elements; the list is empty when the module
            // has no Name element.
            get { return Utilities.GetName(mNameList); }
        }

        #endregion // Module name

        #region Pdos

        #region Receive Pdos

        /// <summary>
        /// Backing member for property <see cref="RxPdos"/>.
        /// </summary>
        private PdoCollection mRxPdos;

        /// <summary>
        /// List of RxPdos.
        /// </summary>
        public PdoCollection RxPdos { get { return this.mRxPdos; } }

        #endregion // Receive Pdos

        #region Transmit Pdos

        /// <summary>
        /// Backing member for property <see cref="TxPdos"/>.
        /// </summary>
        private PdoCollection mTxPdos;

        /// <summary>
        /// List of TxPdos
        /// </summary>
        public PdoCollection TxPdos { get { return this.mTxPdos; } }

        #endregion // Transmit Pdos

        #region Pdos for In/Output channels

        /// <summary>
        /// Backing member for property <see cref="SafetyParaMappings"/>.
        /// </summary>
        private PdoCollection mSafetyParaMappings;

        /// <summary>
        /// List of SafetyParaMapping, that describes a channel for the in- or
        /// output data.
        /// </summary>
        public PdoCollection SafetyParaMappings 
        { 
            get { return this.mSafetyParaMappings; } 
        }

        /// <summary>
        /// Returns true, if the module describes a safety connection, i.e. the <see cref="SafetyParaMappings"/> is not empty.
        /// </summary>
        public bool DescribesSafetyConnection
        {
            // The null check is redundant after construction, but it keeps the property from
            // throwing.
            get { return this.mSafetyParaMappings != null && this.mSafetyParaMappings.Count > 0; }
        } 

        #endregion // Pdos for In/Output channels

        #endregion // Pdos

        #region Profile, vendor specific data and mailbox

        /// <summary>
        /// Gets the profile of the module.
        /// </summary>
        public Profile Profile { get; private set; }

        /// <summary>
        /// Gets the vendor specific data of the module.
        /// </summary>
        public VendorSpecific VendorSpecific { get; private set; }

        /// <summary>
        /// Gets the mailbox of the module.
        /// </summary>
        public Mailbox Mailbox { get; private set; }

        #endregion // Profile, vendor specific data and mailbox

        #endregion // Accessors

        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        private Module()
        {
            this.mNameList = new List<Name>();
            // Collections are created up front so that a module with no Pdo elements exposes empty
            // lists, never null.
            this.mRxPdos = new PdoCollection();
            this.mTxPdos = new PdoCollection();
            this.mSafetyParaMappings = new PdoCollection();
        }

        /// <summary>
        /// Loads the information from an XML node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="vendor">The parent vendor.</param>
        public Module(XmlNode node, Vendor vendor)
            : this()
        {
            this.Vendor = vendor;

            // Elements are read in document order; repeated Mailbox, Profile or VendorSpecific
            // elements overwrite earlier ones, while Name and Pdo elements accumulate.
            foreach (XmlNode childnode in node.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case XML_TYPE:
                        LoadType(childnode);
                        break;
                    case XML_NAME:
                        // name
                        {
                            Name name = new Name(childnode);
                            this.mNameList.Add(name);
                        }
                        break;
                    case XML_RXPDO:
                        // RxPdo
                        {
                            Pdo rxPdo = new Pdo(this, childnode, Pdo.PdoTypeEnum.RxPdo);
                            this.mRxPdos.Add(rxPdo);
                        }
                        break;
                    case XML_TXPDO:
                        // TxPdo
                        {
                            Pdo txPdo = new Pdo(this, childnode, Pdo.PdoTypeEnum.TxPdo);
                            this.mTxPdos.Add(txPdo);
                        }
                        break;
                    case XML_SAFETYPARAMAPPING:
                        // SafetyParaMapping
                        {
                            Pdo safetyParaMapping = new Pdo(this, childnode, Pdo.PdoTypeEnum.SafetyParaMapping);
                            this.mSafetyParaMappings.Add(safetyParaMapping);
                        }
                        break;
                    case XML_MAILBOX:
                        // Mailbox 
                        {
                            this.Mailbox = new Mailbox(this, childnode);
                        }
                        break;
                    case XML_PROFILE:
                        this.Profile = new Profile(this, childnode);
                        break;
                    case XML_VENDORSPECIFIC:
                        this.VendorSpecific = new VendorSpecific(this, childnode);
                        break;
                }
            }


            // any attributes?
            if (node.Attributes != null)
            {
                // crc32 attribute
                {
                    // An empty or whitespace Crc32 counts as absent, so Crc32Specified stays false
                    // and Crc32IsValid stays true.
                    var current = node.Attributes.GetNamedItem(XML_CRC32) as XmlAttribute;
                    if (current != null && !string.IsNullOrWhiteSpace(current.Value))
                    {
                        // convert the value
                        string s = node.Attributes.GetNamedItem(XML_CRC32).Value;
                        // The parsed int is cast to uint, so checksums with the top bit set keep
                        // their bit pattern instead of coming out negative.
                        this.Crc32 = (uint)StringUtils.StringParsing.ParseHexDecValue(s);
                        this.Crc32Specified = true;
                    }
                } // crc32

            }
        }

        /// <summary>Loads information from type element.</summary>
        /// <param name="node">The type node.</param>
        /// <returns>Returns the moduleclassification.</returns>
        private string LoadType(XmlNode node)
        {
            string moduleclassification = null;
            // Reset so a Type element without the attribute reports false; the other Type fields
            // keep their previous values when absent.
            this.SRA_ParameterSupported = false;


            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.Name)
                {
                    case XML_TYPE_MODULEIDENT:
                        moduleclassification = attribute.Value;
                        this.ModuleIdent = StringUtils.StringParsing.ParseHexDecValue(attribute.Value);
                        break;
                    case XML_TYPE_MODULECLASS:
                        this.ModuleClass = attribute.Value;
                        this.ModuleClassSpecified = true;
                        break;
                    case XML_TYPE_MODULEPDOGROUP:
                        // ModulePdoGroup is read as decimal by Convert.ToInt32, while ModuleIdent
                        // accepts hex or decimal.
                        this.ModulePdoGroup = Convert.ToInt32(attribute.Value);
                        this.ModulePdoGroupSpecified = true;
                        break;
                    case XML_TYPE_SRAPARAMETERSUPPORTED:
                        this.SRA_ParameterSupported = StringUtils.StringParsing.ParseBool(attribute.Value);
                        break;
                }
            }

            // InnerText of Type is the module type text, including the text of any child elements.
            this.ModuleType = node.InnerText;
            return moduleclassification;
        }

        #endregion // Constructor
    } // class Module

    /// <summary>
    /// Defines a name.
    /// </summary>
    class Name
    {
        #region Constants
        /// <summary>
        /// Constant for lcid.
        /// </summary>
        private const string XML_LCID = "LcId";

        #endregion
        
        #region Accessors

        /// <summary>
        /// Specifies the locale id.
        /// </summary>
        public int LcId { get; private set; }

        /// <summary>
        /// The name content.
        /// </summary>
        public string Value { get; private set; }

        #endregion // Accessors

        /// <summary>Loads the information from an XML node.</summary>
        /// <param name="node">The node.</param>
        public Name(XmlNode node)
        {// load node name and node value
            // A Name without an LcId attribute is taken as locale 1033; a non-numeric LcId makes
            // Convert.ToInt32 throw.
            if (node.Attributes != null && node.Attributes.GetNamedItem(XML_LCID) != null)
                this.LcId = Convert.ToInt32(node.Attributes.GetNamedItem(XML_LCID).Value);
            else
                this.LcId = 1033;

            this.Value = node.InnerText;
        }
    } // class Name

    /// <summary>
    /// Defines an object type.
    /// </summary>
    public class ObjectType
    {
        #region Constants

        /// <summary>
        /// The index of a coe object entry.
        /// </summary>
        private const string XML_INDEX = "Index";

        /// <summary>
        /// The name of the coe object.
        /// </summary>
        private const string XML_NAME = "Name";

        /// <summary>
        /// The comment about the coe object.
        /// </summary>
        private const string XML_COMMENT = "Comment";

        /// <summary>
        /// The type name of the coe object.
        /// </summary>
        private const string XML_TYPE = "Type";

        /// <summary>
        /// The bit size of the coe object.
        /// </summary>
        private const string XML_BITSIZE = "BitSize";

        /// <summary>
        /// Information of a coe object.
        /// </summary>
        private const string XML_INFO = "Info";

        /// <summary>
        /// Flags about accessibilty and its behaviour.
        /// </summary>
        private const string XML_FLAGS = "Flags";

        /// <summary>
        /// Additional propertiers
        /// </summary>
        private const string XML_PROPERTIES = "Properties";

        /// <summary>
        /// Defines a property
        /// </summary>
        private const string XML_PROPERTY = "Property";

        #endregion // Constants

        #region Members

        /// <summary>
        /// Stays null when the Object element has no Index child; Index and the IndexDependOn… and
        /// IndexOverwrittenByModule accessors then throw.
        /// </summary>
        private Index mIndex;

        /// <summary>
        /// Backing member for names.
        /// </summary>
        private List<Name> mNames;

        /// <summary>
        /// Backing member for comments
        /// </summary>
        private List<Name> mComments;

        /// <summary>
        /// Backing member for object type items.
        /// </summary>
        private ObjectTypeItemCollection mItems;

        #endregion // Members

        #region Accessors

        /// <summary>
        /// Index of a coe object.
        /// </summary>
        public uint Index { get { return this.mIndex.Value; } }

        /// <summary>
        /// Determines whether the object depends on the slot in which it is used.
        /// </summary>
        public bool IndexDependOnSlot
        {
            get { return this.mIndex.DependOnSlot; }
        }

        /// <summary>
        /// Determines whether the object depends on the slot group in which it is used.
        /// </summary>
        public bool IndexDependOnSlotGroup
        {
            get { return this.mIndex.DependOnSlotGroup; }
        }

        /// <summary>
        /// Determines whether this index is overwritten by the module.
        /// </summary>
        public bool IndexOverwrittenByModule
        {
            get { return this.mIndex.OverwrittenByModule; }
        }

        /// <summary>
        /// Name of the coe object.
        /// </summary>
        public string Name
        {
            get { return Utilities.GetName(this.mNames); }
        }

        /// <summary>
        /// A comment about the coe object.
        /// </summary>
        public string Comment
        {
            get { return Utilities.GetName(this.mComments); }
        }

        /// <summary>
        /// The type of the coe object.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// The bit size of the coe object.
        /// </summary>
        public int BitSize { get; private set; }

        /// <summary>
        /// The items of the coe object.
        /// </summary>
        public ObjectTypeItemCollection Items { get { return this.mItems; } }

        /// <summary>
        /// Flags knows the accessibility of a coe object and its behaviour in different states.
        /// </summary>
        public Flags Flags { get; private set; }

        /// <summary>
        /// Gets the parent dictionary.
        /// </summary>
        public Dictionary Dictionary { get; private set; }

        /// <summary>
        /// Backing member for property <see cref="Properties"/>.
        /// </summary>
        /// <value>Specifies a list of properties <see cref="Property"/> that specifies additional information about the object.</value>
        public PropertyCollection Properties { get; private set; }

        #endregion // Accessors

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectType"/> class. Not accessible.
        /// </summary>
        private ObjectType()
        {
            this.mNames = new List<Name>();
            this.mComments = new List<Name>();
            this.mItems = new ObjectTypeItemCollection(this);
            this.Properties = new PropertyCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectType"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The xml node.</param>
        public ObjectType(Dictionary parent, XmlNode node)
            : this()
        {
            // backing member
            this.Dictionary = parent;

            foreach (XmlNode childnode in node.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case XML_INDEX:
                        this.mIndex = new Index(childnode);
                        break;
                    case XML_NAME:
                        {
                            Name name = new Name(childnode);
                            this.mNames.Add(name);
                        }
                        break;
                    case XML_COMMENT:
                        {
                            Name comment = new Name(childnode);
                            this.mComments.Add(comment);
                        }
                        break;
                    case XML_TYPE:
                        this.Type = childnode.InnerText;
                        break;
                    case XML_BITSIZE:
                        this.BitSize = int.Parse(childnode.InnerText);
                        break;
                    case XML_INFO:
                        this.mItems.Add(childnode);
                        break;
                    case XML_FLAGS:
                        this.Flags = new Flags(this, childnode);
                        break;
                    case XML_PROPERTIES:
                        LoadProperties(childnode);
                        break;
                }
            }
        }

        /// <summary>Loads information from "Properties"-XML node.</summary>
        /// <param name="node">The node.</param>
        private void LoadProperties(XmlNode node)
        {
            foreach (XmlNode childnode in node.ChildNodes)
            {
                if (childnode.Name == XML_PROPERTY)
                {
                    Property item = new Property(childnode);

                    // for now ignore duplicates
                    if (!this.Properties.Contains(item.Name))
                        this.Properties.Add(item);
                }
            }
        }

        #endregion // Constructor
    } // class ObjectType

    /// <summary>
    /// Defines a collection of object types.
    /// </summary>
    public class ObjectTypeCollection : System.Collections.ObjectModel.KeyedCollection<uint, ObjectType>
    {
        #region Constants

        /// <summary>
        /// XML node name for the container element, that defines properties.
        /// </summary>
        private const string XML_OBJECT = "Object";

        #endregion // Constants

        #region Accessors

        /// <summary>
        /// Backing member for the object type collection.
        /// </summary>
        public Dictionary Parent { get; private set; }

        #endregion // Accessors


        /// <summary>Initializes a new instance of the class.</summary>
        /// <param name="dictionary">The parent <see cref="Dictionary"/></param>
        public ObjectTypeCollection(Dictionary dictionary)
        {
            this.Parent = dictionary;
        }
        
        /// <summary>
        /// Gets the key for the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The item's index.</returns>
        protected override uint GetKeyForItem(ObjectType item)
        {
            // Dereferences the Index element of the object; an Object without one cannot be added.
            return item.Index ;
        }

        /// <summary>Reads an XML node and adds the object type.</summary>
        /// <param name="node">The node to read.</param>
        public void Add(XmlNode node)
        {
            if (node.HasChildNodes)
            {
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    if (childnode.Name == XML_OBJECT)
                    {
                        // Objects are keyed by Index, so two Object elements with the same Index
                        // make Add throw, and an Object without an Index element leaves mIndex
                        // null, so reading the key fails.
                        ObjectType dictionaryObject = new ObjectType(Parent, childnode);
                        this.Add(dictionaryObject);
                    }
                }
            }
        }
    } // class ObjectTypeCollection

    /// <summary>
    /// Defines a sub item.
    /// </summary>
    public class ObjectTypeItem
    {
        #region Constants

        private const string XML_DEFAULTSTRING = "DefaultString";

        private const string XML_MINDATA = "MinData";
        private const string XML_MAXDATA = "MaxData";
        private const string XML_DEFAULTDATA = "DefaultData";

        private const string XML_MINVALUE = "MinValue";
        private const string XML_MAXVALUE = "MaxValue";
        private const string XML_DEFAULTVALUE = "DefaultValue";

        private const string XML_SUBITEM = "SubItem";
        private const string XML_NAME = "Name";
        private const string XML_INFO = "Info";

        private const string XML_UNIT = "Unit";

        #endregion // Constants

        #region Data members

        /// <summary>
        /// Backing member for property <see cref="Unit"/>.
        /// </summary>
        private uint? mUnit;

        #endregion // Data members

        #region Accessors

        /// <summary>
        /// Gets/sets the name of the object type item.
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// Default value of the object type item.
        /// </summary>
        public object Default { get; private set; }

        /// <summary>
        /// Minimum value of the object type item
        /// </summary>
        public object Min { get; private set; }

        /// <summary>
        /// Maximum value of the object type item.
        /// </summary>
        public object Max { get; private set; }

        /// <summary>
        /// Specifies the unit.
        /// </summary>
        public uint Unit
        {
            // Reports 0 when no unit was stored; use UnitSpecified to tell 0 apart from absent.
            get { if (this.mUnit != null) return this.mUnit.Value; else return 0; }
            private set { this.mUnit = value; }
        }

        /// <summary>
        /// Determines whether <see cref="Unit"/> has been specified.
        /// </summary>
        public bool UnitSpecified
        {
            get { return this.mUnit != null; }
        }
        #endregion // Accessors

        #region Accessors

        /// <summary>
        /// Gets the parent info.
        /// </summary>
        public ObjectType Parent { get; private set; }

        #endregion

        /// <summary>
        /// Creates an type item for the given node.
        /// </summary>
        /// <param name="parent">The object type, in which the node was defined in.</param>
        /// <param name="node">The node of the type item.</param>
        /// <returns>A list of items that is equivalent to the definition in the node.</returns>
        public static List<ObjectTypeItem> CreateObjectTypeItems(ObjectType parent , XmlNode node)
        {
            List<ObjectTypeItem> items = new List<ObjectTypeItem>();
            bool CreateSingleItem = false;

            if (node.HasChildNodes)
            {
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    // Each SubItem becomes its own item; the flag only records that at least one
                    // was found, so the fallback single item below is not added as well.
                    if (childnode.Name == XML_SUBITEM)
                    {
                        items.Add(new ObjectTypeItem(parent, childnode));
                        CreateSingleItem = true;
                    }
                }
            }

            // Without any SubItem children the Info node itself becomes a single unnamed item. Its
            // Name stays null, which is the key in ObjectTypeItemCollection.
            if (!CreateSingleItem)
            {
                items.Add(new ObjectTypeItem(parent, node));
            }
            return items;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectTypeItem"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The node.</param>
        private ObjectTypeItem(ObjectType parent , XmlNode node)
        {// initialize default type members
            this.Parent = parent;
            
            // A SubItem carries its data inside an Info child, so the node is swapped for that
            // Info before the data loop; a SubItem without Info leaves node null and only Name is
            // set.
            if (node.Name == XML_SUBITEM)
            {// this item is a sub item, find further nodes
                XmlNode info = null;
                
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    switch (childnode.Name)
                    {
                        case XML_NAME:  
                            // load name
                            this.Name = childnode.InnerText;
                            break;
                        case XML_INFO:  
                            info = childnode;
                            break;
                    }
                }

                // store info
                node = info;
            }

            // load info
            if (node != null && node.HasChildNodes)
            {
                // flags for invalid data combination
                bool dataTypeVALSpecified = false;
                bool dataTypeHEXSpecified = false;
                bool dataTypeBITSpecified = false;

                // local flag for determine unit
                uint? flag_mUnit = null;

                // The first data family that appears wins: once DefaultString is seen, the hex
                // (…Data) and numeric (…Value) elements are skipped, and the same holds in the
                // other directions. For example, MinValue followed by MinData leaves Min as the
                // parsed number and ignores MinData. The order of elements in the XML therefore
                // decides which family is kept.
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    switch (childnode.Name)
                    {
                        case XML_DEFAULTSTRING:
                            if (dataTypeHEXSpecified || dataTypeBITSpecified)
                                break;

                            this.Default = childnode.InnerText;
                            dataTypeVALSpecified = true;
                            break;
                        case XML_MINDATA:
                            if (dataTypeVALSpecified || dataTypeBITSpecified)
                                break;

                            this.Min = StringUtils.StringParsing.ParseHexBinary(childnode.InnerText);
                            dataTypeHEXSpecified = true;
                            break;
                        case XML_MAXDATA:
                            if (dataTypeVALSpecified || dataTypeBITSpecified)
                                break;

                            this.Max = StringUtils.StringParsing.ParseHexBinary(childnode.InnerText);
                            dataTypeHEXSpecified = true;
                            break;
                        case XML_DEFAULTDATA:
                            if (dataTypeVALSpecified || dataTypeBITSpecified)
                                break;

                            this.Default = StringUtils.StringParsing.ParseHexBinary(childnode.InnerText);
                            dataTypeHEXSpecified = true;
                            break;
                        case XML_MINVALUE:
                            if (dataTypeVALSpecified || dataTypeHEXSpecified)
                                break;

                            this.Min = StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                            dataTypeBITSpecified = true;
                            break;
                        case XML_MAXVALUE:
                            if (dataTypeVALSpecified || dataTypeHEXSpecified)
                                break;

                            this.Max = StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                            dataTypeBITSpecified = true;
                            break;
                        case XML_DEFAULTVALUE:
                            if (dataTypeVALSpecified || dataTypeHEXSpecified)
                                break;

                            this.Default = StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                            dataTypeBITSpecified = true;
                            break;
                        case XML_UNIT:
                            flag_mUnit = (uint)StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                            break;
                    }
                }

                // write the property values (both values must be written at the end of the constructor)
                if ((dataTypeHEXSpecified || dataTypeBITSpecified) && flag_mUnit != null)
                    this.mUnit = flag_mUnit;
            }            
        }
    }

    /// <summary>
    /// Defines a collection of object type items.
    /// </summary>
    public class ObjectTypeItemCollection : KeyedCollection<string, ObjectTypeItem>
    {
        #region Accessors

        /// <summary>
        /// Gets the parent object type.
        /// </summary>
        public ObjectType Parent { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectTypeItemCollection"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public ObjectTypeItemCollection(ObjectType parent)
        {
            this.Parent = parent;
        }

        #endregion // Constructor

        /// <summary>
        /// Gets the key for the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The index.</returns>
        protected override string GetKeyForItem(ObjectTypeItem item)
        {
            // The key is the SubItem name and may be null for an item built from a bare Info node.
            return item.Name;
        }

        /// <summary>Reads the nodes and converts them to object type items.</summary>
        /// <param name="node">The node.</param>
        public void Add(XmlNode node)
        {
            // Items are keyed by Name, so two SubItems with the same Name make the keyed
            // collection throw on Add.
            foreach (ObjectTypeItem item in ObjectTypeItem.CreateObjectTypeItems(this.Parent, node))
            {
                this.Add(item);
            }
        }
    }
    public class Parser
    {
        #region Constructors
        /// <summary>
        /// xsdFolder is not used by the constructor.
        /// </summary>
        public Parser(string xsdFolder)
        {
        }
        #endregion

        #region Module Container

        /// <summary>
        /// Gets an instance of a module container for a given esi file.
        /// </summary>
        /// <param name="esiFileName">The esi file, from which a module container should be created.</param>
        /// <returns>An instance of a class, that inherits from <see cref="ModuleContainer"/>.</returns>
        protected ModuleContainer GetModuleContainer(string esiFileName)
        {
            return ModuleContainer.Create(esiFileName);
        }

        /// <summary>
        /// Gets an instance of the <see cref="EtherCATInfo"/> class for a given esi file.
        /// </summary>
        /// <param name="esiFileName">The file name of the esi xml.</param>
        /// <returns>An instance of a <see cref="EtherCATInfo"/> object.</returns>
        public EtherCATInfo GetEtherCATInfo(string esiFileName)
        {
            // Yields null when the file is a module definition container rather than an
            // EtherCATInfo file.
            return GetModuleContainer(esiFileName) as EtherCATInfo;
        }

        #endregion

        #region Devices, Modules, Dependent files

        /// <summary>
        /// All devices, that are placed in a esi xml.
        /// </summary>
        /// <param name="esiFileName">The esi file name that should be processed.</param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <returns>All devices of this esi xml file.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the esi file was not found.</exception>
        public List<Device> GetDevices(string esiFileName, bool recursive)
        {
            Vendor vendor;
            return GetDevices(esiFileName, recursive, out vendor);
        }


        /// <summary>
        /// All devices, that are placed in a esi xml.
        /// </summary>
        /// <param name="esiFileName">The esi file name from which devices should be resolved.</param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <param name="vendor">Outputs the optional vendor information.</param>
        /// <returns>All devices of this esi xml file.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the esi file was not found.</exception>
        public List<Device> GetDevices(string esiFileName, bool recursive, out Vendor vendor)
        {
            vendor = null;
            List<Device> list = new List<Device>();

            ModuleContainer container = GetModuleContainer(esiFileName);

            if (container != null)
                vendor = container.Vendor;

            // Non-EtherCATInfo containers give an empty list, though vendor is still set when a
            // container exists.
            EtherCATInfo info = container as EtherCATInfo;
            if (info != null)
                list.AddRange(info.GetDevices(recursive));

            return list;
        }

        /// <summary>
        /// Gets all modules from a an esi xml.
        /// </summary>
        /// <param name="esiFileName">The esi file name from which devices should be resolved.</param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <returns>The complete module definitions of all <see cref="Device"/> entries the esi provides.</returns>
        public List<Module> GetModules(string esiFileName, bool recursive)
        {
            return GetModules(esiFileName, null, recursive);
        }

        /// <summary>
        /// Gets all modules from a an esi xml.
        /// </summary>
        /// <param name="esiFileName">The esi file name from which devices should be resolved.</param>
        /// <param name="isEtherCATInfo">Determines whether only modules from an <see cref="EtherCATInfo"/> or an <see cref="EtherCATModule"/> object should be returned, 
        /// <c>true</c> determines <see cref="EtherCATInfo"/>, <c>false</c> determines <see cref="EtherCATModule"/></param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <returns>The complete module definitions of all <see cref="Device"/> entries the esi provides.</returns>
        public List<Module> GetModules(string esiFileName, bool? isEtherCATInfo, bool recursive)
        {
            Vendor vendor;
            return GetModules(esiFileName, isEtherCATInfo, recursive, out vendor);
        }

        /// <summary>
        /// Gets all modules from a an esi xml.
        /// </summary>
        /// <param name="esiFileName">The esi file name from which devices should be resolved.</param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <param name="vendor">Outputs the vendor data.</param>
        /// <param name="isEtherCATInfo">Determines whether only modules from an <see cref="EtherCATInfo"/> or an <see cref="EtherCATModule"/> object should be returned, 
        /// <c>true</c> determines <see cref="EtherCATInfo"/>, <c>false</c> determines <see cref="EtherCATModule"/></param>
        /// <returns>The complete module definitions of all <see cref="Device"/> entries the esi provides.</returns>
        public List<Module> GetModules(string esiFileName, bool? isEtherCATInfo, bool recursive, out Vendor vendor)
        {
            vendor = null;
            List<Module> list = new List<Module>();

            ModuleContainer container = GetModuleContainer(esiFileName);
            
            if (container != null)
            {
                // add vendor
                vendor = container.Vendor;

                // add modules
                bool add = true;
                // null keeps modules from either container type; true or false restricts them to
                // EtherCATInfo or EtherCATModule files and otherwise returns an empty list.
                if (isEtherCATInfo.HasValue)
                {
                    add = false;

                    if (isEtherCATInfo.Value && container as EtherCATInfo != null)
                        add = true;

                    if (!isEtherCATInfo.Value && container as EtherCATModule != null)
                        add = true;
                }

                if (add)
                    list.AddRange(container.GetModules(recursive));
            }

            return list;
        }

        /// <summary>
        /// All file names, that are coined in the supplied "file name". This file could
        /// be a "EtherCATInfo-File" or it could be a "ModuleDef-File".
        /// </summary>
        /// <param name="esiFileName">The esi file name from which devices should be resolved.</param>
        /// <param name="recursive">Determines whether nested devices should be resolved or not.</param>
        /// <returns>A list of file names.</returns>
        public List<String> GetDependentFiles(string esiFileName, bool recursive)
        {
            List<String> files = new List<String>();

            // Builds the container directly rather than through GetModuleContainer, so an override
            // of that method does not affect this call.
            var moduleContainer = ModuleContainer.Create(esiFileName);
            if (moduleContainer != null)
            {
                files.AddRange(moduleContainer.DependsOnFiles(recursive));
            }
            return files;
        }
        #endregion
    }

    /// <summary>
    /// Defines a Pdo.
    /// </summary>
    public class Pdo
    {
        #region Constants

        // xml attribute names
        // -------------------

        /// <summary>XML attribute to determine whether the pdo is fixed.</summary>
        private const string XML_FIXED = "Fixed";

        /// <summary>XML attribute to determine whether the pdo is overwritten by a module.</summary>
        private const string XML_OVERWRITTENBYMODULE = "OverwrittenByModule";

        /// <summary>Attribute "SRA_Parameter" for the SRA Parameters.</summary>
        private const string XML_SRAPARAMETER = "SRA_Parameter";

        /// <summary>Attribute "SafetyPdoType" for the Safety Pdo Type.</summary>
        private const string XML_SAFETYPDOTYPE = "SafetyPdoType";


        // xml element names
        // -----------------

        /// <summary>XML element, that contains the pdo index.</summary>
        private const string XML_INDEX = "Index";

        /// <summary>XML element, that contains the name of the pdo.</summary>
        private const string XML_NAME = "Name";

        /// <summary>XML element, that contains object indicies, that have been excluded.</summary>
        private const string XML_EXCLUDE = "Exclude";

        /// <summary>XML element, that represents a entry.</summary>
        private const string XML_ENTRY = "Entry";

        /// <summary>XML element, that describes a sm, which should have been excluded.</summary>
        private const string XML_EXCLUDEDSM = "ExcludedSm";

        #endregion // Constants

        /// <summary>Indicates whether the PDO is fixed or not.</summary>
        private bool mFixed;

        /// <summary>Safety PDO Type attribute</summary>
        private SafetyPdoTypeEnum? mSafetyPdoType;

        /// <summary>Backing member for "Index"/"Pdo".</summary>
        private Index mIndex;

        /// <summary>names of PDO.</summary>
        private List<Name> mNames;

        /// <summary>List of objects to exclude.</summary>
        private List<Index> mExcludes;

        /// <summary>List of PDO entries.</summary>
        private List<PdoEntry> mEntries;

        /// <summary>List of sms, that should be excluded.</summary>
        private List<int> mExcludedSms;

        /// <summary>Defines the Pdo type.</summary>
        public enum PdoTypeEnum
        {
            /// <summary>Receive pdo.</summary>
            RxPdo = 1,

            /// <summary>Transmit PDO</summary>
            TxPdo,

            /// <summary>SafetyParaMapping</summary>
            SafetyParaMapping,

            /// <summary>Local copy of a RxPdo.</summary>
            LocalRxPdo,

            /// <summary>Local copy of a TxPdo.</summary>
            LocalTxPdo,

            /// <summary>Local copy of a SafetyParaMapping</summary>
            LocalSafetyParaMapping
        }

        /// <summary>Defines the Safety Pdo Type.</summary>
        public enum SafetyPdoTypeEnum
        {
            /// <summary>Unknown Safety PDO Type</summary>
            Unknown = 0,
            
            /// <summary>Safety Related Slave</summary>
            FSoESlave = 1,
            
            /// <summary>Multiple Safety Related Slave</summary>
            FSoEMultipleSlave = 2,
            
            /// <summary>Safety Related Master</summary>
            FSoEMaster = 3,

            /// <summary>Multiple Safety Related Master</summary>
            FSoEMultipleMaster = 4,

            Out = 5,

            InOut = 6
        }


        #region Accessors

        #region struct-like properties

        /// <summary>Indicates whether the PDO is fixed or not.</summary>
        public bool IsFixed
        {
            get { return this.mFixed; }
        }

        public SafetyPdoTypeEnum SafetyPdoType
        {
            // Null means the attribute was absent or could not be parsed, and both cases are
            // reported as Unknown.
            get { return this.mSafetyPdoType == null ? SafetyPdoTypeEnum.Unknown : this.mSafetyPdoType.Value; }
        }

        /// <summary>Determines whether the pdo is overwritten by a module.</summary>
        public bool OverwrittenByModule { get; private set; }

        /// <summary>Determiens whether this item is a source for an SRA parameter.</summary>
        public bool SraParameter { get; private set; }

        /// <summary>Gets the pdo index.</summary>
        public uint Index { get { return this.mIndex.Value; } }

        /// <summary>
        /// Determines whether the pdo index depends on the slot in which it is used.
        /// </summary>
        public bool IndexDependOnSlot
        {
            get { return this.mIndex.DependOnSlot; }
        }

        /// <summary>
        /// Determines whether the pdo index depends on the slot group in which it is used.
        /// </summary>
        public bool IndexDependOnSlotGroup
        {
            get { return this.mIndex.DependOnSlotGroup; }
        }

        /// <summary>
        /// Gets the pdo index.
        /// </summary>
        public Index PdoIndex { get { return this.mIndex; } }

        /// <summary>Gets the pdo name.</summary>
        public string Name
        {
            get { return Utilities.GetName(this.mNames); }
        }

        /// <summary>Type of Pdo</summary>
        public PdoTypeEnum PdoType { get; private set; }

        /// <summary>
        /// Gets the parent module.
        /// </summary>
        public Module Module { get; private set; }

        #endregion // struct-like properties
        
        /// <summary>Collection of PDO entries.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<PdoEntry> PdoEntries
        {
            get
            {
                // A new read-only wrapper is created on each call; it is a view over mEntries and
                // not a copy.
                return new System.Collections.ObjectModel.ReadOnlyCollection<PdoEntry>(this.mEntries);
            }
        }

        /// <summary>Gets the excludes.</summary>
        public List<Index> Excludes { get { return this.mExcludes; } }

        #endregion // Accessors

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdo"/> class.
        /// </summary>
        private Pdo()
        {
            this.mNames = new List<Name>();
            this.mExcludes = new List<Index>();
            this.mExcludedSms = new List<int>();
            this.mEntries = new List<PdoEntry>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdo"/> class.
        /// </summary>
        /// <param name="module">The parent module.</param>
        /// <param name="node">The XML node.</param>
        /// <param name="pdoType">Specifies the pdo type.</param>
        public Pdo(Module module, XmlNode node, PdoTypeEnum pdoType)
            : this()
        {
            this.Module = module;
            this.PdoType = pdoType;

            // any attributes?
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case XML_FIXED:
                            this.mFixed = StringUtils.StringParsing.ParseBool(attribute.Value);
                            break;
                        case XML_SAFETYPDOTYPE:
                            SafetyPdoTypeEnum spte;
                            // An unknown or missing SafetyPdoType leaves the field null, so
                            // SafetyPdoType reports Unknown. Enum.TryParse also accepts numeric
                            // text, such as "3" for FSoEMaster.
                            if (Enum.TryParse(attribute.Value, out spte))
                                this.mSafetyPdoType = spte;
                            break;
                        case XML_OVERWRITTENBYMODULE:
                            this.OverwrittenByModule = StringUtils.StringParsing.ParseBool(attribute.Value);
                            break;
                        case XML_SRAPARAMETER:
                            this.SraParameter = StringUtils.StringParsing.ParseBool(attribute.Value);
                            break;
                    }

                }
            }


            foreach (XmlNode childnode in node.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case XML_INDEX:
                        this.mIndex = new Index(childnode);
                        break;
                    case XML_NAME:
                        {
                            Name name = new Name(childnode);
                            this.mNames.Add(name);
                        }
                        break;
                    case XML_EXCLUDE:
                        {
                            Index exclude = new Index(childnode);
                            this.mExcludes.Add(exclude);
                        }
                        break;
                    case XML_ENTRY:
                        {
                            PdoEntry pdoEntry = new PdoEntry(this, childnode);
                            this.mEntries.Add(pdoEntry);
                        }
                        break;
                    case XML_EXCLUDEDSM:
                        {
                            int sm = StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                            this.mExcludedSms.Add(sm);
                        }
                        break;
                }
            }
        }

        #endregion
    } // class Pdo

    /// <summary>
    /// Defines a <see cref="PdoCollection"/>
    /// </summary>
    public class PdoCollection : System.Collections.ObjectModel.KeyedCollection<uint, Pdo>
    {
        /// <summary>
        /// Gets the key for an item.
        /// </summary>
        /// <param name="item">The item, for which the key should be returned.</param>
        /// <returns>The key of the <paramref name="item"/></returns>
        protected override uint GetKeyForItem(Pdo item)
        {
            // Pdos are keyed by Index: a second Pdo with the same Index in the same list makes Add
            // throw, and a Pdo without an Index element cannot be added.
            return item.Index;
        }

    }

    /// <summary>
    /// Defines a pdo entry.
    /// </summary>
    public class PdoEntry
    {
        #region Constants

        /// <summary>XML attribute to determine whether the pdo is fixed.</summary>
        private const string XML_FIXED = "Fixed";


        /// <summary>XML element, that contains the pdo entry index.</summary>
        private const string XML_INDEX = "Index";

        /// <summary>XML element, that contains the sub index of the pdo entry index.</summary>
        private const string XML_SUBINDEX = "SubIndex";

        /// <summary>XML element, that contains the bit length of the pdo entry.</summary>
        private const string XML_BITLEN = "BitLen";

        /// <summary>XML element, that contains the name of the pdo entry.</summary>
        private const string XML_NAME = "Name";

        /// <summary>XML element, that contains the comment of the pdo entry.</summary>
        private const string XML_COMMENT = "Comment";

        /// <summary>XML element, that contains the data type of the pdo entry.</summary>
        private const string XML_DATATYPE = "DataType";

        #endregion // Constants

        #region Members

        /// <summary>Backing member for pdo property.</summary>
        private Pdo mPdo;

        /// <summary>Backing member for pdo index properties.</summary>
        private Index mIndex;

        /// <summary>Fixed flag.</summary>
        private bool mFixed;

        /// <summary>names of PDO.</summary>
        private List<Name> mNames;
        #endregion // Members

        #region Accessors

        /// <summary>Pdo owner property.</summary>
        public Pdo Pdo
        {
            get { return this.mPdo; }
        }

        /// <summary>Gets the index of pdo entry.</summary>
        public uint Index { get { return this.mIndex.Value; } }

        /// <summary>
        /// Determines whether the pdo index depends on the slot in which it is used.
        /// </summary>
        public bool IndexDependOnSlot
        {
            get { return this.mIndex.DependOnSlot; }
        }

        /// <summary>
        /// Determines whether the pdo index depends on the slot group in which it is used.
        /// </summary>
        public bool IndexDependOnSlotGroup
        {
            get { return this.mIndex.DependOnSlotGroup; }
        }

        /// <summary>
        /// Gets the index object of pdo entry.
        /// </summary>
        public Index PdoEntryIndex { get { return this.mIndex; } }

        /// <summary>
        /// Gets the position in the Pdo.
        /// </summary>
        public uint Position
        {
            // Position is the zero-based place of this entry among the entries of its Pdo, in XML
            // order. It is found by a linear search on each call, and becomes uint.MaxValue (from
            // -1) if the entry is not in its Pdo's list.
            get { return (uint)this.mPdo.PdoEntries.IndexOf(this); }
        }

        /// <summary>Returns the fixed flag.</summary>
        public bool IsFixed
        {
            get
            {
                // An entry is fixed when either it or its whole Pdo is marked Fixed.
                return this.mFixed || this.mPdo.IsFixed;
            }
        }

        /// <summary>Gets the sub index of pdo entry index.</summary>
        public uint SubIndex { get; private set; }

        /// <summary>Gets the bit length.</summary>
        public int BitLen { get; private set; }

        /// <summary>Gets the name of the pdo entry.</summary>
        public string Name
        {
            get { return Utilities.GetName(this.mNames); }
        }

        /// <summary>Gets the comment of the pdo entry.</summary>
        public string Comment { get; private set; }

        /// <summary>Gets the type of the pdo entry.</summary>
        public string DataType { get; private set; }

        #endregion // Accessors

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdoEntry"/> class.
        /// </summary>
        private PdoEntry()
        {
            this.mNames = new List<Name>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdoEntry"/> class.
        /// </summary>
        /// <param name="pdo">The owner.</param>
        /// <param name="node">The xml node.</param>
        public PdoEntry(Pdo pdo, XmlNode node)
            : this()
        {
            this.mPdo = pdo;

            if (node.Attributes != null)
            {
                // Attributes are enumerated as XmlNode, so the type check guards the cast even
                // though an attribute collection holds only attributes.
                foreach (XmlNode item in node.Attributes)
                {
                    if (item is XmlAttribute)
                    {
                        XmlAttribute attribute = (XmlAttribute) item;

                        if (attribute.Name == XML_FIXED)
                            this.mFixed = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseBool(attribute.Value);
                    }
                }
            }

            foreach (XmlNode childnode in node.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case XML_INDEX:
                        this.mIndex = new Index(childnode);
                        break;
                    case XML_SUBINDEX:
                        // Sub-indices may be written in hex or decimal, while BitLen below must be
                        // decimal.
                        this.SubIndex = (uint)Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseHexDecValue(childnode.InnerText);
                        break;
                    case XML_BITLEN:
                        this.BitLen = int.Parse(childnode.InnerText);
                        break;
                    case XML_NAME:
                        {
                            Name name = new Name(childnode);
                            this.mNames.Add(name);
                        }
                        break;
                    case XML_COMMENT:
                        this.Comment = childnode.InnerText;
                        break;
                    case XML_DATATYPE:
                        this.DataType = childnode.InnerText;
                        break;
                }
            }
        }

        #endregion // Constructor
    } // class PdoEntry 

    /// <summary>
    /// Defines a profile.
    /// </summary>
    public class Profile
    {
        #region Constants

        /// <summary>
        /// XML node name for the profile no node.
        /// </summary>
        private const string XML_PROFILENO = "ProfileNo";

        /// <summary>
        /// XML node name for the add info node.
        /// </summary>
        private const string XML_ADDINFO = "AddInfo";

        /// <summary>
        /// XML node name for the channe count node.
        /// </summary>
        private const string XML_CHANNELCOUNT = "ChannelCount";

        /// <summary>
        /// XML node name for the channel info node.
        /// </summary>
        private const string XML_CHANNELINFO = "ChannelInfo";

        /// <summary>
        /// XML node name for the dictionary.
        /// </summary>
        private const string XML_DICTIONARY = "Dictionary";

        /// <summary>
        /// XML node name (merely exists in esi xml files) for the file, that describes the
        /// dictionary of the slave.
        /// </summary>
        private const string XML_DICTIONARYFILE = "DictionaryFile";

        #endregion // Constants

        #region Members

        /// <summary>
        /// backing member for property <see cref="ChannelInfos"/>
        /// </summary>
        private List<ChannelInfo> mChannelInfos;

        #endregion // Members

        #region Accessors

        /// <summary>
        /// Gets the channel infos.
        /// </summary>
        public List<ChannelInfo> ChannelInfos
        {
            get { return this.mChannelInfos; }
        }

        #region Data structures per data type

        /// <summary>
        /// Gets the profile type.
        /// </summary>
        /// <value>Specifies the profile type that is supported by the EtherCAT slave.</value>
        public int? ProfileNo { get; private set; }

        /// <summary>
        /// This element can carry additional information about the profile,
        /// e.g. 'Safety Profile (High Density)'.
        /// </summary>
        /// <value>Specifies additional type information.</value>
        public int? AddInfo { get; private set; }

        /// <summary>
        /// The number of channels the slave supports is described in that element.
        /// The number of channels is not the same as the count of the available _I/O_
        /// modules, which is declared by the appropriate entries in the list of available 
        /// modules. All available options, that means, all _rx pdos_, all _tx pdos_ and
        /// all pdos for safety connection entries must be taken into account for the 
        /// determination, whether the slave is supported or not. 
        /// </summary>
        /// <value>
        /// Specifies the count of channels.
        /// </value>        
        public int? ChannelCount { get; private set; }

        /// <summary>
        /// <c>True</c>, if at least on of the profile type information nodes were 
        /// specified.
        /// </summary>
        internal bool AnyProfileTypeInformationSpecified
        {
            get
            {
                // Dictionary content does not count here; only the type information elements and
                // channel infos do.
                return
                    ProfileNo != null ||
                    AddInfo != null ||
                    ChannelCount != null ||
                    ChannelInfos.Any();
            }
        }

        #endregion // Data structures per data type

        /// <summary>
        /// Backing member for property <see cref="Module"/>.
        /// </summary>
        public Module Module { get; private set; }

        /// <summary>
        /// Backing member for property <see cref="Dictionary"/>.
        /// </summary>
        public Dictionary Dictionary { get; private set; }

        #endregion // Accessors

        #region Constructor

        /// <summary>Loads the information from an XML node.</summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The node.</param>
        public Profile(Module parent , XmlNode node)
        {
            this.Module = parent;
            this.mChannelInfos = new List<ChannelInfo>();

            if (node.HasChildNodes)
            {
                foreach (XmlNode childnode in node.ChildNodes)
                {
                    switch (childnode.Name)
                    {
                        // Data types according to the profiles.
                        case XML_PROFILENO:
                            // int.Parse takes decimal text only and throws on hex or empty
                            // content, unlike the hex/dec parser used for idents.
                            this.ProfileNo = int.Parse(childnode.InnerText);
                            break;
                        case XML_ADDINFO:
                            this.AddInfo = int.Parse(childnode.InnerText);
                            break;
                        case XML_CHANNELCOUNT:
                            this.ChannelCount = int.Parse(childnode.InnerText);
                            break;    
                        case XML_CHANNELINFO:
                            ChannelInfo channelInfo = new ChannelInfo(this, childnode);
                            this.mChannelInfos.Add(channelInfo);
                            break;

                        // Data types defining the dictionary
                        case XML_DICTIONARY:
                            // Only the first Dictionary element is used; any later ones are
                            // ignored.
                            if (this.Dictionary == null)
                            {
                                this.Dictionary = new Dictionary(this, childnode);
                            }
                            break;
                        case XML_DICTIONARYFILE:
                            // A DictionaryFile reference must be resolved into an inline
                            // Dictionary before parsing, so meeting one here aborts the whole
                            // module load.
                            throw new System.Exception("DictionaryFile should have been replaced before.");
                    }
                }
            }

            // create new dictionary, if there was no on e defined in the profile.
            if (this.Dictionary == null)
            {
                this.Dictionary = new Dictionary(this);
            }
        }

        #endregion // Constructor
    } // class Profile

    /// <summary>
    /// Defines a property.
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Contains all property names that have default meanings.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Standard property, that indicates whether a module is the default module.
            /// </summary>
            public const string Standard = "Standard";
        }

        #region Constants
        private const string XML_NAME = "Name";
        private const string XML_VALUE= "Value";
        private const string XML_DESC= "Desc";
        #endregion // Constants

        #region Data Members
        /// <summary>
        /// Backing member for property <see cref="Desc"/>
        /// </summary>
        private List<Name> mDesc = null;
        #endregion // Data Members

        #region Accessors

        /// <summary>
        /// Specifies the name of the property.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Specifies the value of the property.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Specifies a description.
        /// </summary>
        public string Desc
        {
            get
            {
                // Desc is null when the property had no Desc element, rather than whatever the
                // name lookup returns for an empty list.
                if (this.mDesc == null)
                    return null;
                else
                    return Utilities.GetName(this.mDesc);
            }
        }
        #endregion // Accessors

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="Property"/> class.</summary>
        /// <param name="node">The node with the representation of the property.</param>
        public Property(XmlNode node)
        {
            foreach (XmlNode childnode in node.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case XML_NAME:
                        // The first Name and first Value win; later ones are ignored, while every
                        // Desc is kept for language selection.
                        if (this.Name != null)
                            break;
                        this.Name = childnode.InnerText;
                        break;
                    case XML_VALUE:
                        if (this.Value != null)
                            break;
                        this.Value = childnode.InnerText;
                        break;
                    case XML_DESC:
                        {
                            Name name = new Name(childnode);
                            if (this.mDesc == null)
                                this.mDesc = new List<Name>();
                            this.mDesc.Add(name);
                        }
                        break;
                }
            }
        }
        #endregion // Constructor
    }

    /// <summary>
    /// Defines a collection of <see cref="Property"/> objects.
    /// </summary>
    public class PropertyCollection : KeyedCollection<string, Property>
    {
        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="PropertyCollection"/> class.</summary>
        public PropertyCollection()
        {
            // Intentionally left blank
        }
        #endregion

        /// <summary>
        /// Gets the key for an item in this collection.
        /// </summary>
        /// <param name="item">The item, of which the key should be retrieved.</param>
        /// <returns>The key for the item.</returns>
        protected override string GetKeyForItem(Property item)
        {
            return item.Name;
        }

        #region Internals

        /// <summary>
        /// Adds a list of properties to this collection and overwrites (if selected) existing values.
        /// </summary>
        /// <param name="propertiesToTakeOver">A list with properties, that should be added.</param>
        /// <param name="overwriteExistingProperties">Determines whether properties that exist should be overwritten by the
        /// properties supplied via <paramref name="propertiesToTakeOver"/>.</param>
        internal void Merge(IEnumerable<Property> propertiesToTakeOver, bool overwriteExistingProperties)
        {
            if (propertiesToTakeOver != null)
            {
                foreach (var property in propertiesToTakeOver)
                {
                    if (property != null)
                    {
                        // A property with a null Name cannot be keyed, because Contains and Add on
                        // the keyed collection reject a null key.
                        string key = this.GetKeyForItem(property);
                        if (this.Contains(key))
                        {
                            // Remove then Add replaces the existing entry with the new one and
                            // moves it to the end of the collection, so order does not follow the
                            // source.
                            if (overwriteExistingProperties)
                            {
                                this.Remove(key);
                                this.Add(property);
                            }
                        }
                        else
                        {
                            this.Add(property);
                        }
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Defines a safe drive with child axis elements that belong to the same servo driver/power sections
    /// </summary>
    internal class SafeDrive
    {
        #region constants
        /// <summary>
        /// XML node name for child axis elements
        /// </summary>
        private const string XML_AXIS = "Axis";
        #endregion

        #region accessors
        /// <summary>
        /// Gets/sets the axis collection of the safe drive
        /// </summary>
        internal List<SafeDriveAxis> Axes { get; private set; }
        #endregion

        /// <summary>
        /// Creates a safe drive with child axis elements that belong to the same servo driver/power sections
        /// </summary>
        /// <param name="parent">parent vendor specific element</param>
        /// <param name="node">xml node to analyze</param>
        public SafeDrive(VendorSpecific parent, XmlNode node)
        {
            // initialize axis list
            this.Axes = new List<SafeDriveAxis>();

            // A null node yields a drive with an empty axis list rather than failing.
            if (node != null)
            {
                // find child axis nodes
                if (node.HasChildNodes)
                {
                    // add the child axis nodes
                    foreach (XmlNode childnode in node.ChildNodes)
                    {
                        switch (childnode.Name)
                        {
                            case XML_AXIS:
                                // Axes are kept in document order and duplicates are not filtered.
                                SafeDriveAxis axis = new SafeDriveAxis(this, childnode);
                                this.Axes.Add(axis);
                                break;
                        }
                    }
                }
            }
        }
    }
}
