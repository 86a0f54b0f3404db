namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    using System.Collections.Generic;
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    /// <summary>
    /// This class represents a sub-item of a <see cref="DataType"/>.
    /// </summary>
    public class SubItem
    {
        #region Constant and Readonly Declarations
        /// <summary>
        /// Element names are matched case-sensitively against the child nodes of the sub-item.
        /// </summary>
        private const string XML_SUBIDX = @"SubIdx";
        private const string XML_NAME = @"Name";
        private const string XML_DISPLAYNAME = @"DisplayName";
        private const string XML_TYPE = @"Type";
        private const string XML_COMMENT = @"Comment";
        private const string XML_BITSIZE = @"BitSize";
        private const string XML_BITOFFS = @"BitOffs";
        private const string XML_DEFAULTSTRING = @"DefaultString";
        private const string XML_DEFAULTDATA = @"DefaultData";
        private const string XML_DEFAULTVALUE = @"DefaultValue";
        private const string XML_MINVALUE = @"MinValue";
        private const string XML_MAXVALUE = @"MaxValue";
        private const string XML_FLAGS = @"Flags";
        private const string XML_PROPERTY = @"Property";
        #endregion // Constant and Readonly Declarations

        #region Fields
        /// <summary>
        /// Nullable so that a missing SubIdx can be told apart from an explicit zero through
        /// SubIdxSpecified.
        /// </summary>
        private int? mSubIndex;

        private List<Name> mDisplayNames;
        private List<Name> mComments;
        #endregion // Fields

        #region Properties

        /// <summary>
        /// The sub index as a four-digit hex number, matching the one in the <see cref="SM"/>&gt;<see cref="PDO"/>&gt;<see cref="Entry"/>&gt;ElementInfo
        /// </summary>
        public int SubIdx
        {
            get
            {
                if (this.mSubIndex.HasValue)
                {
                    return this.mSubIndex.Value;
                }
                // An absent SubIdx reads as 0; check SubIdxSpecified to distinguish it from a real
                // zero.
                return 0;
            }
            set { this.mSubIndex = value; }
        }

        public bool SubIdxSpecified
        {
            get { return this.mSubIndex.HasValue; }
        }

        /// <summary>
        /// Identifier for programming. It corresponds with the object name of the CoE catalogue.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Displayed name if an <see cref="Entry"/> is linked in the <see cref="TcModuleClass.Service"/> tool. If it is not specified, the <see cref="Entry.Name"/> is used.
        /// </summary>
        public string DisplayName
        {
            get { return Utilities.GetName(this.mDisplayNames); }
        }

        /// <summary>
        /// Data type
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Optional comment
        /// </summary>
        public string Comment
        {
            get { return Utilities.GetName(this.mComments); }
        }


        /// <summary>
        /// bit length of the entry.
        /// </summary>
        public int BitSize { get; private set; }

        /// <summary>
        /// bit offset of the entry.
        /// </summary>
        public int BitOffs { get; private set; }

        /// <summary>
        /// The parent / can be a <see cref="Base.DataType"/> or a <see cref="Base.TwinSAFELogic"/>.
        /// </summary>
        public DataType Parent { get; private set; }

        /// <summary>
        /// The default value. DefaultString takes precedence, followed by DefaultData and then DefaultValue.
        /// </summary>
        public object Default { get; private set; }

        /// <summary>
        /// The minimum value
        /// </summary>
        public object Min { get; private set; }

        /// <summary>
        /// The maximum value
        /// </summary>
        public object Max { get; private set; }

        /// <summary>
        /// The Flags of the entry.
        /// </summary>
        public Flags Flags { get; private set; }

        /// <summary>
        /// Additional key-value-pairs. Supported pairs for safety are defined in <see cref="Privalix.TwinCAT.XAE.Vsx.TwinSafe.Safety.Configuration.EcSafetyProperties"/>
        /// </summary>
        public PropertyCollection Properties { get; private set; } 

        #endregion // Properties

        #region Construction

        /// <summary>
        /// Initialises the collections so DisplayName, Comment and Properties work even when the
        /// XML has none of those elements.
        /// </summary>
        private SubItem()
        {
            this.mDisplayNames = new List<Name>();
            this.mComments = new List<Name>();
            this.Properties = new PropertyCollection();
        }

        /// <summary>
        /// Standard Constructor.
        /// </summary>
        /// <param name="parent">The parent / can be a <see cref="Base.DataType"/> or a <see cref="Base.TwinSAFELogic"/>.</param>
        /// <param name="node"> The element to be parsed.</param>
        public SubItem(DataType parent, XmlNode node) : this()
        {
            this.Parent = parent;

            // These flags make the first default kind seen in document order win; later elements
            // of another kind are ignored, while a repeat of the same kind overwrites it.
            bool hasDefaultString = false;
            bool hasDefaultData = false;
            bool hasDefaultValue = false;
            // The node is dereferenced directly, so it must not be null.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case XML_SUBIDX:
                        // Unlike the other numeric fields, parsing failures here throw rather than
                        // being skipped.
                        this.mSubIndex = StringParsing.ParseHexDecValue(child.InnerText);
                        break;
                    case XML_NAME:
                        this.Name = child.InnerText;
                        break;
                    case XML_DISPLAYNAME:
                        // Display names and comments are collected per element and resolved
                        // through Utilities.GetName when read.
                        Name dn = new Name(child);
                        mDisplayNames.Add(dn);
                        break;
                    case XML_TYPE:
                        this.Type = child.InnerText;
                        break;
                    case XML_COMMENT:
                        Name c = new Name(child);
                        mComments.Add(c);
                        break;
                    case XML_BITSIZE:
                        // BitSize and BitOffs are decimal only; non-numeric text throws here.
                        this.BitSize = int.Parse(child.InnerText);
                        break;
                    case XML_BITOFFS:
                        this.BitOffs = int.Parse(child.InnerText);
                        break;
                    case XML_DEFAULTSTRING:
                        // A string default is taken only if no data or value default and no min or
                        // max limit came before it.
                        if (!hasDefaultData && !hasDefaultValue)
                        {
                            this.Default = child.InnerText;
                            hasDefaultString = true;
                        }
                        break;
                    case XML_DEFAULTDATA:
                        if (!hasDefaultString && !hasDefaultValue)
                        {
                            // The default then holds the result of ParseHexBinary instead of a
                            // string or a number.
                            this.Default = StringParsing.ParseHexBinary(child.InnerText);
                            hasDefaultData = true;
                        }
                        break;
                    case XML_DEFAULTVALUE:
                        if (!hasDefaultString && !hasDefaultData)
                        {
                            this.Default = StringParsing.ParseHexDecValue(child.InnerText);
                            hasDefaultValue = true;
                        }
                        break;
                    case XML_MINVALUE:
                        // Limits are read only while no string or data default has been seen;
                        // setting hasDefaultValue afterwards also blocks any later string or data
                        // default, so numeric limits and a non-numeric default never coexist.
                        if (!hasDefaultString && !hasDefaultData)
                        {
                            this.Min = StringParsing.ParseHexDecValue(child.InnerText);
                            hasDefaultValue = true; //bad usage of hasDefaultValue, but results in desired effect
                        }
                        break;
                    case XML_MAXVALUE:
                        if (!hasDefaultString && !hasDefaultData)
                        {
                            this.Max = StringParsing.ParseHexDecValue(child.InnerText);
                            hasDefaultValue = true; //bad usage of hasDefaultValue, but results in desired effect
                        }
                        break;
                    case XML_FLAGS:
                        // A repeated Flags element replaces the earlier one.
                        this.Flags = new Flags(this, child);
                        break;
                    case XML_PROPERTY:
                        Property p = new Property(child);
                        // Properties are unique by name; the first occurrence is kept and later
                        // ones with the same name are dropped.
                        if (!this.Properties.Contains(p.Name))
                        {
                            this.Properties.Add(p);
                        }
                        break;
                }
            }
        } 
        #endregion
    }
}
