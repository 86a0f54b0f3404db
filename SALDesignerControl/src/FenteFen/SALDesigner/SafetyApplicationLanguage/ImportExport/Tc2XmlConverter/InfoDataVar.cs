/*
 * Holds an info-data variable element that can sit under a header node, a group, an FB or a
 * connection, together with a helper that prepares its names for restoring links. Load resets the
 * object, reads Name and Comment, collects every Link child, then branches on the parent's type.
 * Under a header node it reads BitSize and VarType; under the other three parents it reads SubVar
 * children. Write emits the element only when Name is non-empty and the parent's Flags is
 * positive, and it writes SubVars only for non-header parents. InfoDataVarStringHelper takes an
 * InfoDataVar or SubVar plus a link, and finds the related group, network, function block or
 * connection by walking Parent according to the restore type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using T = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Linq;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class InfoDataVar : SerializationElement, IList<SubVar>
    {
        public const string XML_NAME = "InfoDataVar";
        #region XML Element names
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_COMMENT = "Comment";
        private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
        private const string XML_ELEMENT_NAME_VARTYPE = "VarType";
        #endregion XML Element names
        #region private member variables
        /// <summary>
        /// Null means not loaded. The getters return 0 in that case, and the Specified properties
        /// report whether a value exists.
        /// </summary>
        int? mBitSize;
        int? mVarType;
        /// <summary>
        /// Link children in document order. Load fills this list and Write emits it in the same
        /// order.
        /// </summary>
        List<LinkInfoDataVar> mLinkInfoDataVarList;
        /// <summary>
        /// SubVar children read by Load and written by Write. The IList members and Children
        /// operate on this list, not on SubVarList.
        /// </summary>
        List<SubVar> mItems;
        List<SubVar> mSubVarList;
        #endregion private member variables
       

        #region Overriden
        /// <summary>
        /// The constructors accept these four parent kinds. Each accessor yields null when Parent
        /// is of another type.
        /// </summary>
        public Tc2XmlHeaderNode Tc2XmlHeaderNode
        {
            get
            {
                return Parent as Tc2XmlHeaderNode;
            }
        }
        public Group Group
        {
            get { return Parent as Group; }
        }
        public FB FB
        {
            get { return Parent as FB; }
        }
        public Connection Connection
        {
            get { return Parent as Connection; }
        }
        #endregion Overriden

        #region Public Properties
        #region Name
        /// <summary>
        /// Whitespace-only counts as unspecified. Load trims text, so a blank Name element ends up
        /// empty.
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }
        public string Name { get; internal set; }
        #endregion Name

        #region Comment
        public bool CommentSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Comment);
            }
        }
        public string Comment { get; internal set; }
        #endregion Comment

        #region BitSize
        public bool BitSizeSpecified
        {
            get
            {
                return mBitSize.HasValue;
            }
        }
        /// <summary>
        /// Read from XML only when the parent is a header node. For other parents it stays 0, and
        /// Write still outputs that 0.
        /// </summary>
        public int BitSize
        {
            get
            {
                if (!mBitSize.HasValue)
                    return 0;
                return mBitSize.Value;
            }
            internal set
            {
                mBitSize = value;
            }
        }
        #endregion BitSize

        #region VarType
        public bool VarTypeSpecified
        {
            get
            {
                return mVarType.HasValue;
            }
        }
        /// <summary>
        /// Like BitSize, this is loaded only under a header node and written as 0 when unset.
        /// </summary>
        public int VarType
        {
            get
            {
                if (!mVarType.HasValue)
                    return 0;
                return mVarType.Value;
            }
            internal set
            {
                mVarType = value;
            }
        }
        #endregion VarType

        #region LinkInfoDataVarList
        /// <summary>
        /// The internal setter replaces the list reference, and Write iterates whichever list is
        /// current at that moment.
        /// </summary>
        public List<LinkInfoDataVar> LinkInfoDataVarList
        {
            get
            {
                return mLinkInfoDataVarList;
            }
            internal set
            {
                this.mLinkInfoDataVarList = value;
            }
        }
        public List<SubVar> SubVarList
        {
            get
            {
                return mSubVarList;
            }
            internal set
            {
                this.mSubVarList = value;
            }
        }
        #endregion LinkInfoDataVarList

        #endregion Public Properties

        #region SerializationElement overrides
        /// <summary>
        /// Only SubVar items are reported as children. Link entries are not part of this
        /// enumeration.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> mChildren = new List<SerializationElement>();
                if (mItems != null)
                    mChildren.AddRange(mItems);
                return mChildren;
            }
        }
        #endregion SerializationElement overrides

        #region Construction and disposal
        /// <summary>
        /// There is one constructor per allowed parent kind. All of them call Initialize, so the
        /// starting state is the same whatever the parent.
        /// </summary>
        public InfoDataVar(Tc2XmlHeaderNode parent)
            : base(parent)
        {
            Initialize();
        }
        public InfoDataVar(Group parent)
            : base(parent)
        {
            Initialize();
        }
        public InfoDataVar(FB parent)
            : base(parent)
        {
            Initialize();
        }
        public InfoDataVar(Connection parent)
            : base(parent)
        {
            Initialize();
        }
        /// <summary>
        /// Clears the scalar values and creates fresh empty lists. Load calls this first, so
        /// reloading drops earlier links and SubVars instead of appending to them.
        /// </summary>
        private void Initialize()
        {
            Name = null;
            Comment = null;
            mBitSize = null;
            mVarType = null;
            mItems = new List<SubVar>();
            mSubVarList = new List<SubVar>();
            mLinkInfoDataVarList = new List<LinkInfoDataVar>();
        }
        #endregion Construction and disposal

        #region Tc2Xml import and export
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is recorded in result rather than thrown, and the Failed check below
            // then skips LoadChildNodes.
            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            if (result.Failed)
                return; // sanity check

            LoadChildNodes(result, node);

            if (result.Failed)
                return; // sanity check
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Name and Comment are optional (0..1) and trimmed. The first failed count check ends
            // the load.
            XmlNodeList nodes = node.SelectNodes(XML_ELEMENT_NAME_NAME); if (nodes.Count > 0) Name = nodes[0].InnerText.Trim(); CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodes, 0, 1); if (result.Failed) return;
            nodes = node.SelectNodes(XML_ELEMENT_NAME_COMMENT); if (nodes.Count > 0) Comment = nodes[0].InnerText.Trim(); CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, nodes, 0, 1); if (result.Failed) return;
            
            // Load Link in InfoDataVar element
            nodes = node.SelectNodes("Link");
            // Links have no count limit and are read for every parent kind. A Link is added even
            // when its own load recorded a failure.
            foreach (XmlNode childNodee in nodes)
            {
                LinkInfoDataVar childNode = new LinkInfoDataVar(this);
                childNode.Load(result, childNodee);
                mLinkInfoDataVarList.Add(childNode);
            }

            // The parent's runtime type decides which elements are read, not the XML content. A
            // BitSize under a group, for example, is ignored.
            if (Parent is Tc2XmlHeaderNode)
            {
                nodes = node.SelectNodes(XML_ELEMENT_NAME_BITSIZE);
                if (nodes.Count > 0)
                {
                    int bitSize = 0;
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out bitSize))
                        BitSize = bitSize;
                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, nodes[0].InnerText.Trim(), typeof(int));
                }
                // For header-node parents, BitSize must occur exactly once.
                CheckElementCount(result, node, XML_ELEMENT_NAME_BITSIZE, nodes, 1, 1); if (result.Failed) return;

                // VarType is taken from the first match but has no count check, so a missing or
                // repeated VarType does not fail the load.
                nodes = node.SelectNodes(XML_ELEMENT_NAME_VARTYPE);
                if (nodes.Count > 0)
                {
                    int varType = 0;
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out varType))
                        VarType = varType;
                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VARTYPE, nodes[0].InnerText.Trim(), typeof(int));
                }
            }
            else if (Parent is Group || Parent is FB || Parent is Connection)
            {
                // Load SubVar elements, they are optional
                nodes = node.SelectNodes("SubVar");
                // Each SubVar element becomes an item. The count check below sets only a minimum
                // of 0, so any number is accepted.
                foreach (XmlNode childNode in nodes)
                {
                    SubVar item = new SubVar(this);
                    item.Load(result, childNode);
                    mItems.Add(item);
                }
                CheckElementCount(result, node, "SubVar", nodes, 0);
                if (result.Failed) return; // sanity check
            }
        }
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Unsupported versions are reported, and the Failed check below stops the write only
            // if that message marked result failed.
            if (version < new System.Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed) return;

            // Casts that do not match the parent yield null. These four values drive both the
            // Flags test and whether SubVars are written.
            Tc2XmlHeaderNode tc2XmlHeaderNode = Parent as Tc2XmlHeaderNode;
            Group group = Parent as Group;
            FB fb = Parent as FB;
            Connection connection = Parent as Connection;

            // Check if InfoDataName is specified before writing InfoDataVar
            if (this.Name != "" && this.Name != null && this.Name != String.Empty)
            {
                // The element is skipped entirely unless Name is non-empty and the parent's Flags
                // is positive. For example, a group with Flags 0 writes no InfoDataVar.
                if((tc2XmlHeaderNode != null && tc2XmlHeaderNode.Flags > 0) ||
                    (group != null && group.Flags > 0)  ||
                    (fb != null && fb.Flags > 0) ||
                    (connection != null && connection.Flags > 0))
                {
                    #region Writing Data
                    writer.WriteStartElement(XML_NAME);

                    writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
                    // Comment, BitSize and VarType are written for every parent kind, with unset
                    // numbers written as 0.
                    writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, Comment);

                    writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, XmlConvert.ToString(BitSize));
                    writer.WriteElementString(XML_ELEMENT_NAME_VARTYPE, XmlConvert.ToString(VarType));

                    // Links are written before SubVars, and the first link that marks result
                    // failed ends the write.
                    foreach(LinkInfoDataVar link in mLinkInfoDataVarList)
                    {
                        link.Write(result, writer, version); if (result.Failed) return;
                    }

                    // SubVars are written only for group, FB or connection parents, never for a
                    // header node, which matches the parents for which Load reads them.
                    if ((group != null && group.Flags > 0) ||
                        (fb != null && fb.Flags > 0) ||
                        (connection != null && connection.Flags > 0))
                    {
                        foreach (SubVar subVar in this)
                        {
                            subVar.Write(result, writer, version); if (result.Failed) return;
                        }
                    }

                    writer.WriteEndElement(); // InfoDataVar
                    #endregion
                }
            }
        }
        #endregion Tc2Xml import and export

        #region IList<SubVar> implementation

        public int IndexOf(SubVar item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, SubVar item)
        {
            // IsReadOnly always returns false, so this guard and the same guard in the other
            // mutators do not throw as written.
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
            }
            mItems.RemoveAt(index);
        }

        public SubVar this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(SubVar item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
            }
            mItems.Clear();
        }

        public bool Contains(SubVar item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(SubVar[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(SubVar item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<SubVar>"));
            }
            return mItems.Remove(item);
        }

        public IEnumerator<SubVar> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        #endregion IList<SubVar> implementation
    }

    /// <summary>
    /// Holds the name pieces and related objects used to restore info-data links. TaskSysManString
    /// comes from the link's name, ModuleFSOEString from the info-data or SubVar name, and
    /// Initialize fills the object fields according to RestoreLinksType.
    /// </summary>
    public class InfoDataVarStringHelper
    {
        private RestoreLinksTypeEnum mRestoreLinksType;
        private bool mIsSubVar;
        private bool mIsInput;
        private string mCompareString;

        // TaskSysMan parameter
        private string mTaskSysManString;
        
        // ModuleFSOE parameter
        private string mParentModuleFSOEString;
        private string mModuleFSOEString;
        private string mRestoreString;

        /// <summary>
        /// Created only by the type-only constructor. The ModuleFSOEStringList property does not
        /// read this field; it splits ModuleFSOEString instead.
        /// </summary>
        private List<string> mModuleFSOEStringList;

        private List<string> mTaskSysManStringList;
        private List<string> mTaskSysManPathList;

        private Group mGroup;
        private FBs mNetwork;
        private FB mFunctionBlock;
        private Connection mConnection;
        private SubVar mSubVar;

        #region Public Parameter
        public RestoreLinksTypeEnum RestoreLinksType
        {
            get
            {
                return mRestoreLinksType;
            }
            set
            {
                mRestoreLinksType = value;
            }
        }

        public bool IsSubVar
        {
            get
            {
                return mIsSubVar;
            }
            set
            {
                mIsSubVar = value;
            }
        }

        public bool IsInput
        {
            get
            {
                return mIsInput;
            }
            set
            {
                mIsInput = value;
            }
        }

        #region Compare String
        public string CompareString
        {
            get
            {
                return mCompareString;
            }
            set
            {
                mCompareString = value;
            }
        }
        #endregion

        #region TaskSysMan Parameters
        public string TaskSysManString
        {
            get
            {
                return mTaskSysManString;
            }
            set
            {
                mTaskSysManString = value;
            }
        }

        public List<string> TaskSysManStringList
        {
            get
            {
                return mTaskSysManStringList;
            }
            set
            {
                mTaskSysManStringList = value;
            }
        }

        public List<string> TaskSysManPathList
        {
            get
            {
                return mTaskSysManPathList;
            }
            set
            {
                mTaskSysManPathList = value;
            }
        }
        #endregion

        #region ModuleFSOE Parameters
        public string ParentModuleFSOEString
        {
            get
            {
                return mParentModuleFSOEString;
            }
            set
            {
                mParentModuleFSOEString = value;
            }
        }
        public string ModuleFSOEString
        {
            get
            {
                return mModuleFSOEString;
            }
            set
            {
                mModuleFSOEString = value;
            }
        }

        public string RestoreString
        {
            get
            {
                return mRestoreString;
            }
            set
            {
                mRestoreString = value;
            }
        }

        /// <summary>
        /// Returns the segment after the last '^'. For example, "A^B^C" gives "C", and a name
        /// without '^' is returned whole. ModuleFSOEString must be non-null.
        /// </summary>
        public string ModuleFSOELastString
        {
            get
            {
                // return last value of splitted string
                return this.mModuleFSOEString.Split('^').Last();
            }
        }

        /// <summary>
        /// Same split as ModuleFSOELastString, applied to the link name. TaskSysManString must be
        /// non-null.
        /// </summary>
        public string TaskSysManLastString
        {
            get
            {
                return this.mTaskSysManString.Split('^').Last();
            }
        }

        /// <summary>
        /// Builds a new list on every read by splitting ModuleFSOEString at '^'. For example, "A^B"
        /// gives ["A", "B"], and changing the returned list does not change the helper.
        /// </summary>
        public List<string> ModuleFSOEStringList
        {
            get
            {
                return this.mModuleFSOEString.Split('^').ToList();
            }
        }

        #endregion

        #region Connection and  GRL Object
        public Group Group
        {
            get
            {
                return mGroup;
            }
            set
            {
                mGroup = value;
            }
        }

        public FBs Network
        {
            get
            {
                return mNetwork;
            }
            set
            {
                mNetwork = value;
            }
        }

        public FB FunctionBlock
        {
            get
            {
                return mFunctionBlock;
            }
            set
            {
                mFunctionBlock = value;
            }
        }

        public Connection Connection
        {
            get
            {
                return mConnection;
            }
            set
            {
                mConnection = value;
            }
        }

        public SubVar SubVar
        {
            get
            {
                return mSubVar;
            }
            set
            {
                mSubVar = value;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// IsSubVar stays false. For GroupInfo, Initialize then replaces ModuleFSOEString with the
        /// group's name.
        /// </summary>
        public InfoDataVarStringHelper(InfoDataVar infoDataVar, LinkInfoDataVar linkInfoDataVar, RestoreLinksTypeEnum type)
        {
            mTaskSysManPathList = new List<string>();
            mTaskSysManStringList = new List<string>();

            mTaskSysManString = linkInfoDataVar.Name;
            mModuleFSOEString = infoDataVar.Name;
            mRestoreLinksType = type;
            mIsSubVar = false;
            Initialize(infoDataVar, null);
        }

        /// <summary>
        /// subVar.Parent must be an InfoDataVar or the cast throws. That parent's name becomes
        /// ParentModuleFSOEString, and the SubVar's own name becomes ModuleFSOEString.
        /// </summary>
        public InfoDataVarStringHelper(SubVar subVar, LinkInfoDataVar linkInfoDataVar, RestoreLinksTypeEnum type)
        {
            mTaskSysManPathList = new List<string>();
            mTaskSysManStringList = new List<string>();

            mTaskSysManString = linkInfoDataVar.Name;
            mParentModuleFSOEString = ((InfoDataVar)subVar.Parent).Name;
            mModuleFSOEString = subVar.Name;
            mRestoreLinksType = type;
            mIsSubVar = true;
            Initialize(((InfoDataVar)subVar.Parent), subVar);
        }

        /// <summary>
        /// Leaves both name strings and all object references null, so ModuleFSOEString and
        /// TaskSysManString must be set before any of the split properties are read.
        /// </summary>
        public InfoDataVarStringHelper(RestoreLinksTypeEnum type)
        {
            mTaskSysManPathList = new List<string>();
            mModuleFSOEStringList = new List<string>();
            mRestoreLinksType = type;
        }

        private void Initialize(InfoDataVar infoDataVar, SubVar subVar)
        {
            // GroupInfo expects the info-data directly under a Group, and that group's name
            // replaces ModuleFSOEString.
            if(mRestoreLinksType == RestoreLinksTypeEnum.GroupInfo)
            {
                mGroup = (Group)infoDataVar.Parent;
                mModuleFSOEString = mGroup.Name;
            }
            else if(mRestoreLinksType == RestoreLinksTypeEnum.FBInfo)
            {
                // FBInfo walks up the chain FB, then FBs, then Group. A parent of the wrong type
                // throws InvalidCastException.
                mGroup = (Group)infoDataVar.Parent.Parent.Parent;
                mNetwork = (FBs)infoDataVar.Parent.Parent;
                mFunctionBlock = (FB)infoDataVar.Parent;
            }
            else if(mRestoreLinksType == RestoreLinksTypeEnum.ConnectionInfo)
            {
                // ConnectionInfo keeps the connection and the given SubVar, which is null when the
                // helper was built from an InfoDataVar. Any other restore type leaves all object
                // references null.
                mConnection = (Connection)infoDataVar.Parent;
                mSubVar = subVar;
            }
        }
    }
}
