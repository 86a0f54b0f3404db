/*
 * Holds what every hash value definition shares: a Guid id created per instance, a name and
 * comment that raise change events, and two dictionaries of calculated hashes, one for root items
 * and one for all other items. Callers store and read hashes through SetCalculatedHashValue and
 * GetCalculatedHashValue, which choose the dictionary by whether the item has a parent.
 * HashValueOfCompleteDefinition folds the root hashes into one SHA-256 value. Subclasses supply
 * the checked state, changeability, pruning and XML reading, and fill the frame that WriteXml
 * opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Common part of the hash value definitions: identity, name and comment, the hashes calculated
    /// for the items of the tree under this definition, change events and the XML frame.
    /// </summary>
    public abstract class HashValueDefinitionBase : IHashValueDefinition, IXmlSerializable, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel.ISerializingStatus
    {
        /// <summary>
        /// Subclasses use these as XML names. XML_NAME and XML_COMMENT also serve as
        /// property-change names, which works because they equal the property names "Name" and
        /// "Comment".
        /// </summary>
        protected const string XML_ID = "Id";
        protected const string XML_NAME = "Name";
        protected const string XML_COMMENT = "Comment";
        protected const string XML_CHANGEABLE = "Changeable";
        protected const string XML_HASH = "Hash";
        protected const string XML_SELECTION = "Selection";
        protected const string XML_ISSELECTED = "IsSelected";

        protected Guid mId;
        private string mName;
        private string mComment;
        private HashValueDefinitions mHashValueDefinitions;

        protected HashValueDefinitionBase()
        {
            // Each new instance gets its own id. Only Copy yields a second object with the same
            // id.
            mId = Guid.NewGuid();
            CalculatedHashValuesDict = new Dictionary<string, byte[]>();
            CalculatedRootHashValuesDict = new Dictionary<string, byte[]>();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<EventArgs> IsChangeableChanged;
        public event EventHandler<EventArgs> NameChanged;
        public event EventHandler<EventArgs> CommentChanged;
        public event EventHandler<HashValueDefinitionChangedArgs> HashValueDefinitionChanged;

        public Guid Id
        {
            get { return mId; }
        }

        public virtual string Name
        {
            get { return mName; }
            set
            {
                // Assigning the current value raises nothing. On a real change, PropertyChanged
                // fires before NameChanged.
                if (value != mName)
                {
                    mName = value;
                    OnPropertyChanged(XML_NAME);
                    NameChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public virtual string Comment
        {
            get { return mComment; }
            set
            {
                if (value != mComment)
                {
                    mComment = value;
                    OnPropertyChanged(XML_COMMENT);
                    CommentChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public abstract bool IsDefaultChangeable { get; }

        public abstract bool DefaultIsChecked { get; }

        public abstract bool IsChangeable { get; set; }

        public HashValueDefinitions HashValueDefinitions
        {
            get { return mHashValueDefinitions; }
            set { mHashValueDefinitions = value; }
        }

        public bool IsSerializing { get; protected set; }

        protected bool IsInitializing { get; set; }

        /// <summary>
        /// The hashes of the items, by item id.
        /// </summary>
        protected Dictionary<string, byte[]> CalculatedHashValuesDict { get; set; }

        /// <summary>
        /// The hashes of the root items (hardware, software, multi setting), by item id.
        /// </summary>
        protected Dictionary<string, byte[]> CalculatedRootHashValuesDict { get; set; }

        /// <summary>
        /// One hash over all root hashes, in the order of the root ids; empty while no root hash
        /// has been calculated.
        /// </summary>
        public string HashValueOfCompleteDefinition
        {
            get
            {
                // With no root hash stored yet, the result is empty rather than the hash of zero
                // bytes.
                if (CalculatedRootHashValuesDict == null || CalculatedRootHashValuesDict.Count == 0)
                {
                    return string.Empty;
                }
                using (var sha = SHA256.Create())
                {
                    var bytes = new List<byte>();
                    // Ordinal key order makes the result independent of the order in which the
                    // roots were stored. For example, keys "b" and "A" are always hashed as "A"
                    // then "b", because 'A' (0x41) sorts before 'b' (0x62).
                    foreach (var key in CalculatedRootHashValuesDict.Keys.OrderBy(k => k, StringComparer.Ordinal))
                    {
                        // Each root's id bytes come before its hash bytes. A root whose stored
                        // hash is null still adds its id, so the result changes when that root is
                        // added or removed.
                        bytes.AddRange(Encoding.UTF8.GetBytes(key));
                        if (CalculatedRootHashValuesDict[key] != null)
                        {
                            bytes.AddRange(CalculatedRootHashValuesDict[key]);
                        }
                    }
                    return HashValueCalculatoreHelper.ConvertToString(sha.ComputeHash(bytes.ToArray()));
                }
            }
        }

        public abstract bool GetIsChecked(string Id, out bool result);

        public abstract void SetIsChecked(string Id, bool value);

        public bool GetCalculatedHashValue(IListItem Id, out byte[] result)
        {
            result = null;
            if (Id == null)
            {
                return false;
            }
            // An item with no parent counts as a root. For example, a top-level hardware item is
            // stored in the root dictionary and so feeds HashValueOfCompleteDefinition, while its
            // children do not.
            var dict = (Id.Parent == null) ? CalculatedRootHashValuesDict : CalculatedHashValuesDict;
            // An unknown id returns false, and result is then the default null.
            return dict.TryGetValue(Id.Id, out result);
        }

        public void SetCalculatedHashValue(IListItem Id, byte[] value)
        {
            if (Id == null)
            {
                return;
            }
            var dict = (Id.Parent == null) ? CalculatedRootHashValuesDict : CalculatedHashValuesDict;
            dict[Id.Id] = value;
            // Only root hashes feed the combined value, so only they announce a change to it.
            if (Id.Parent == null)
            {
                OnPropertyChanged("HashValueOfCompleteDefinition");
            }
        }

        public abstract void Prune(ICollection<string> keepIds);

        /// <summary>
        /// A copy with the same id, texts and hashes in dictionaries of its own, held by no
        /// definitions and heard by no one yet.
        /// </summary>
        internal virtual HashValueDefinitionBase Copy()
        {
            // MemberwiseClone copies every field as is, including the event delegates and the
            // dictionary references. These are reset below so that the original's listeners do not
            // hear the copy and the two objects never share a dictionary.
            var copy = (HashValueDefinitionBase)MemberwiseClone();
            copy.mHashValueDefinitions = null;
            copy.PropertyChanged = null;
            copy.IsChangeableChanged = null;
            copy.NameChanged = null;
            copy.CommentChanged = null;
            copy.HashValueDefinitionChanged = null;
            // The dictionaries are new, but the byte arrays inside them are the same array objects
            // as in the original.
            copy.CalculatedHashValuesDict = new Dictionary<string, byte[]>(CalculatedHashValuesDict);
            copy.CalculatedRootHashValuesDict = new Dictionary<string, byte[]>(CalculatedRootHashValuesDict);
            return copy;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnIsChangeableChanged()
        {
            IsChangeableChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnHashValueDefinitionChanged(string id, bool isChecked)
        {
            HashValueDefinitionChanged?.Invoke(this, new HashValueDefinitionChangedArgs(id, isChecked));
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public abstract void ReadXml(XmlReader reader);

        public void WriteXml(XmlWriter writer)
        {
            // The previous flag is saved and restored in finally, so a nested write or an
            // exception leaves IsSerializing as it was before the call.
            bool oldStatus = IsSerializing;
            try
            {
                IsSerializing = true;
                // Attributes go first because an XmlWriter accepts attributes only before any
                // child content of the element.
                WriteAttributes(writer);
                WriteElements(writer);
            }
            finally
            {
                IsSerializing = oldStatus;
            }
        }

        protected abstract void WriteAttributes(XmlWriter writer);

        protected abstract void WriteElements(XmlWriter writer);
    }
}
