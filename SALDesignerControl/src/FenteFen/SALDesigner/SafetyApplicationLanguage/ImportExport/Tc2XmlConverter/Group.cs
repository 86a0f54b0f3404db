/*
 * Reads and writes one group element of the XML project format, and also serves as the list of its
 * FBs children. Load first resets the object through Initialize, then reads the child elements one
 * after another and stops at the first count check that marks the result failed. Problems are
 * recorded in the ConversionMessages passed in rather than thrown. Write first checks that every
 * required value is set, then emits the children in its own fixed order, which differs from the
 * read order. Children exposes Vars, InfoDataVar and the FBs items to code that walks the element
 * tree.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using T = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class Group : SerializationElement, IList<FBs>
    {
        public const string XML_NAME = "Group";
        #region XML Element names
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_ID = "Id";
        private const string XML_ELEMENT_NAME_CONLISTID = "ConListId";
        private const string XML_ELEMENT_NAME_CONLISTNAME = "ConListName";
        private const string XML_ELEMENT_NAME_FLAGS = "Flags";
        #endregion XML Element names
        #region private member variables
        /// <summary>
        /// Null means the value was never set or loaded. The public getters turn null into 0, and
        /// the matching Specified properties tell a stored 0 apart from a missing value.
        /// </summary>
        int? mId;
        int? mIndex;
        int? mFlags;
        int? mConListId;
        
        /// <summary>
        /// FBs children in document order. Load appends to this list, Write emits it in the same
        /// order, and every IList member works directly on it.
        /// </summary>
        List<FBs> mItems;

        Vars mVars;
        InfoDataVar mInfoDataVar;
        #endregion private member variables

        #region Safety application
        public SafetyApplication SafetyApplication { get; set; }
        public uint SafetyFolderNodeId { get; set; }
        #endregion Safety application

        #region Overriden
        /// <summary>
        /// The constructor only accepts a Groups parent, so this returns that parent. The as-cast
        /// yields null rather than throwing if Parent is of another type.
        /// </summary>
        public Groups Groups
        {
            get
            {
                return Parent as Groups;
            }
        }
        #endregion Overriden

        #region Public Properties

        #region Name
        /// <summary>
        /// A whitespace-only name counts as unspecified, so Write reports it as a missing required
        /// setting.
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

        #region Id
        public bool IdSpecified
        {
            get
            {
                return mId.HasValue;
            }
        }

        /// <summary>
        /// Before any set, Id is 0 and IdSpecified is false. After Id = 0, Id is still 0 but
        /// IdSpecified is true.
        /// </summary>
        public int Id
        {
            get
            {
                if (!mId.HasValue)
                    return 0;
                return mId.Value;
            }
            internal set
            {
                mId = value;
            }
        }
        #endregion Id

        #region Index
        public bool IndexSpecified
        {
            get
            {
                return mIndex.HasValue;
            }
        }
        public int Index
        {
            get
            {
                if (!mIndex.HasValue)
                    return 0;
                return mIndex.Value;
            }
            internal set
            {
                mIndex = value;
            }
        }
        #endregion Index

        #region ConListName

        public bool ConListNameSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ConListName);
            }
        }
        public string ConListName { get; internal set; }
        #endregion ConListName

        #region ConListId
        public bool ConListIdSpecified
        {
            get
            {
                return mConListId.HasValue;
            }
        }

        public int ConListId
        {
            get
            {
                if (!mConListId.HasValue)
                    return 0;
                return mConListId.Value;
            }
            internal set
            {
                mConListId = value;
            }
        }
        #endregion ConListId

        #region Flags
        public bool FlagsSpecified
        {
            get
            {
                return mFlags.HasValue;
            }
        }

        public int Flags
        {
            get
            {
                if (!mFlags.HasValue)
                    return 0;
                return mFlags.Value;
            }
            internal set
            {
                mFlags = value;
            }
        }
        #endregion Flags

        #region Vars
        /// <summary>
        /// Becomes true only through the internal setter. Initialize assigns the field directly, so
        /// a new group has a Vars object but VarsSpecified stays false until Load finds a Vars
        /// element.
        /// </summary>
        public bool VarsSpecified { get; private set; }
        public Vars Vars
        {
            get
            {
                return mVars;
            }
            internal set
            {
                this.mVars = value;
                this.VarsSpecified = true;
            }
        }
        #endregion Vars

        #region InfoDataVar
        public bool InfoDataVarSpecified { get; private set; }
        public InfoDataVar InfoDataVar
        {
            get
            {
                return mInfoDataVar;
            }
            internal set
            {
                this.mInfoDataVar = value;
                this.InfoDataVarSpecified = true;
            }
        }
        #endregion InfoDataVar

        #endregion Public Properties

        #region SerializationElement overrides
        /// <summary>
        /// Builds a new list on each read, in the order Vars, InfoDataVar, then each FBs.
        /// Initialize always creates Vars and InfoDataVar, so both appear even when the XML
        /// contained neither.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> mChildren = new List<SerializationElement>();
                if (Vars != null)
                    mChildren.Add(Vars);
                if (InfoDataVar != null)
                    mChildren.Add(InfoDataVar);
                if (mItems != null)
                    mChildren.AddRange(mItems);
                return mChildren;
            }
        }
        #endregion SerializationElement overrides

        #region Construction and disposal
        public Group(Groups parent)
            : base(parent)
        {
            Initialize();
        }
        /// <summary>
        /// Clears every loaded value and creates empty Vars, InfoDataVar and FBs containers. Load
        /// calls this first, so a second load starts fresh instead of appending to the earlier FBs.
        /// </summary>
        private void Initialize()
        {
            Name = null;
            mId = null;
            mConListId = null;
            ConListName = null;
            mFlags = null;
            mVars = new Vars(this);
            mInfoDataVar = new InfoDataVar(this);
            mItems = new List<FBs>();
        }
        #endregion Construction and disposal

        #region Tc2Xml import and export
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is reported through result instead of thrown. LoadChildNodes runs only
            // while result is not marked failed.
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
            // Every scalar element follows one pattern: take the first match, let
            // CheckElementCount enforce the allowed range (here 0..1), and return at the first
            // failure so later elements are not read.
            XmlNodeList nodes = node.SelectNodes(XML_ELEMENT_NAME_NAME); if (nodes.Count > 0) Name = nodes[0].InnerText.Trim(); CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodes, 0, 1); if (result.Failed) return;
            nodes = node.SelectNodes(XML_ELEMENT_NAME_ID);
            if (nodes.Count > 0) 
            {
                int id = 0;
                // The value is stored only when parsing succeeds, so a malformed Id leaves
                // IdSpecified false. The parse message is recorded and the count check below still
                // runs.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out id))
                    Id = id;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID, nodes[0].InnerText.Trim(), typeof(int)); 
            }
            // Id must occur exactly once (minimum 1, maximum 1), so a missing Id fails the load.
            CheckElementCount(result, node, XML_ELEMENT_NAME_ID, nodes, 1, 1); if (result.Failed) return;

            nodes = node.SelectNodes(XML_ELEMENT_NAME_CONLISTNAME); if (nodes.Count > 0) ConListName = nodes[0].InnerText.Trim(); CheckElementCount(result, node, XML_ELEMENT_NAME_CONLISTNAME, nodes, 0, 1); if (result.Failed) return;
            nodes = node.SelectNodes(XML_ELEMENT_NAME_CONLISTID);
            if (nodes.Count > 0)
            {
                int listId = 0;
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out listId))
                    ConListId = listId;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONLISTID, nodes[0].InnerText.Trim(), typeof(int));
            }
            // ConListId and, below, Flags are required exactly once. Name and ConListName are
            // optional on load, although Write demands both.
            CheckElementCount(result, node, XML_ELEMENT_NAME_CONLISTID, nodes, 1, 1); if (result.Failed) return;

            nodes = node.SelectNodes(XML_ELEMENT_NAME_FLAGS);
            if (nodes.Count > 0)
            {
                int flags = 0;
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out flags))
                    this.Flags = flags;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FLAGS, nodes[0].InnerText.Trim(), typeof(int));
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_FLAGS, nodes, 1, 1); if (result.Failed) return;

            nodes = node.SelectNodes("InfoDataVar");
            // InfoDataVar has no count check. Only the first match is loaded, and it replaces the
            // instance created by Initialize.
            if (nodes.Count > 0)
            {
                this.InfoDataVar = new InfoDataVar(this);
                this.InfoDataVar.Load(result, nodes[0]);
            }

            nodes = node.SelectNodes("Vars");
            if (nodes.Count > 0)
            {
                this.Vars = new Vars(this);
                this.Vars.Load(result, nodes[0]);
            }
            // Vars is optional but may appear at most once.
            CheckElementCount(result, node, "Vars", nodes, 0, 1); if (result.Failed) return;

            // Load FB elements, they are optional (1 FBs element contains 0..* FB elements)
            nodes = node.SelectNodes("FBs");
            // Each FBs element becomes its own child and is appended even if its Load recorded a
            // failure. That failure is acted on after the loop.
            foreach (XmlNode childNode in nodes)
            {
                FBs item = new FBs(this);
                item.Load(result, childNode);
                mItems.Add(item);
            }
            // Only a minimum of 0 is given, so any number of FBs elements is accepted.
            CheckElementCount(result, node, "FBs", nodes, 0);
            if (result.Failed) return; // sanity check
        }
        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Versions below 1204.0 are reported as unsupported. The method does not return here,
            // so writing stops only if that message marks result failed before the check below.
            if (version < new System.Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // Name and ConListName must be non-whitespace, and Id, ConListId and Flags must have
            // been set. Each missing one is reported before the single Failed check.
            if (!NameSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            if (!IdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);
            if (!ConListIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_CONLISTID);
            if (!ConListNameSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_CONLISTNAME);
            if (!FlagsSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_FLAGS);
            if (result.Failed) return;

            // Output order: Name, Id, Vars, ConListId, ConListName, the FBs items, the optional
            // InfoDataVar, then Flags.
            writer.WriteStartElement(XML_NAME);

            writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));
            
            // Vars is written unconditionally and relies on Initialize or Load having created it.
            Vars.Write(result, writer, version);

            writer.WriteElementString(XML_ELEMENT_NAME_CONLISTID, XmlConvert.ToString(ConListId));
            writer.WriteElementString(XML_ELEMENT_NAME_CONLISTNAME, ConListName);

            foreach (FBs item in this)
            {
                // Writing stops at the first FBs whose output marks result failed. Later items,
                // InfoDataVar and Flags are then not written.
                item.Write(result, writer, version); if (result.Failed) return;
            }

            // InfoDataVar is written only for positive Flags, so a value of 0 or -1 omits it.
            // InfoDataVar.Write tests its parent's Flags again and also needs a non-empty Name.
            if (Flags > 0)
            {
                this.InfoDataVar.Write(result, writer, version);
            }

            writer.WriteElementString(XML_ELEMENT_NAME_FLAGS, XmlConvert.ToString(Flags));

            writer.WriteEndElement(); // Group
        }
        #endregion Tc2Xml import and export

        #region IList<FBs> implementation

        public int IndexOf(FBs item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, FBs item)
        {
            // IsReadOnly always returns false, so this guard, like the same guard in every mutator
            // below, does not throw as written.
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
            }
            mItems.RemoveAt(index);
        }

        /// <summary>
        /// Indexing follows List semantics: an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public FBs this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(FBs item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
            }
            mItems.Clear();
        }

        public bool Contains(FBs item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(FBs[] array, int arrayIndex)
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

        public bool Remove(FBs item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(T.ErrorLists.GeneralString_ReadOnly, "IList<FBs>"));
            }
            return mItems.Remove(item);
        }

        public IEnumerator<FBs> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        #endregion IList<FBs> implementation
    }
}
