/*
 * A global variable: an entry in a global variable list that holds an Id, a name, a comment and
 * two usage lists, one for source usages and one for target usages. Each setter first asks
 * CanChange, which climbs to the parent list through SuccessorQueryCanChange. An accepted change
 * is reported upward through SuccessorChanged as a ModelHierarchyItemChangedEventArgs that carries
 * undo and redo delegates. The IsInitializing and IsSerializing flags let the constructors,
 * CopyFrom and ReadXml assign fields without asking the parent. The variable writes itself as an
 * Id attribute followed by Name, Comment, SourceUsages and TargetUsages elements, and reads back
 * the same layout.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
    using IO = System.IO;

    /// <summary>
    /// The variable is its own hierarchy node: Parent and Root are both the owning
    /// GlobalVariableList, and Children are the non-null usage lists.
    /// </summary>
    public class GlobalVariable : IVariable, INotifyPropertyChanged, IXmlSerializable, ISerializingStatus, IGlobalVariableListHierarchyItem, ICloneable
    {
        /// <summary>
        /// While true, SuccessorQueryCanChange grants every change without consulting the parent,
        /// so defaults can be assigned to a variable that has no list yet.
        /// </summary>
        private bool mIsInitializing;

        /// <summary>
        /// Set only for the duration of WriteXml and ReadXml, and it grants changes the same way
        /// mIsInitializing does.
        /// </summary>
        private bool mIsSerializing;

        private Guid mId;

        private string mName;

        private string mComment;

        #region XML strings

        private const string XML_ID = "Id";
        private const string XML_NAME = "Name";
        private const string XML_COMMENT = "Comment";
        private const string XML_SOURCEUSAGES = "SourceUsages";
        private const string XML_TARGETUSAGES = "TargetUsages";

        #endregion

        #region Undo merge ID

        /// <summary>
        /// This Guid goes with every Comment change, and NameUndoItemMergeId goes with every Name
        /// change; Id and usage changes pass none.
        /// </summary>
        private static readonly Guid CommentUndoItemMergeId =
            new Guid("14009C83-79CA-402C-927A-819E771D38A6");

        private static readonly Guid NameUndoItemMergeId =
            new Guid("21E9415E-0CA0-4299-86F9-5717FB6ADBA9");

        #endregion

        #region Usages array

        /// <summary>
        /// Slot indexes into mUsages: slot 0 holds the source list and slot 1 holds the target
        /// list.
        /// </summary>
        private const int IDX_SOURCE_USAGE = 0;
        private const int IDX_TARGET_USAGE = 1;

        /// <summary>
        /// Created on first access through UsagesImpl, so it is never null once read.
        /// </summary>
        private GlobalVariableUsages[] mUsages;

        #endregion

        #region Events

        /// <summary>
        /// Raised from the Name setter only after the parent has accepted the change and the field
        /// has been updated, and before the undoable change is reported.
        /// </summary>
        public event EventHandler<GlobalVariableNameChangedEventArgs> VariableNameChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Private setter; it raises PropertyChanged only when the flag actually flips.
        /// </summary>
        public bool IsInitializing
        {
            get { return this.mIsInitializing; }
            private set
            {
                if (value != this.mIsInitializing)
                {
                    this.mIsInitializing = value;
                    this.OnPropertyChanged("IsInitializing");
                }
            }
        }

        /// <summary>
        /// Set from outside the class; while it is null, CanChange refuses every change made
        /// outside initialization and serialization.
        /// </summary>
        public GlobalVariableList GlobalVariableList { get; internal set; }

        /// <summary>
        /// List with output usages.
        /// </summary>
        public GlobalVariableUsages SourceUsages
        {
            // Lazily fills an empty slot with a fresh list, so this getter never returns null.
            get
            {
                if (this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE] == null)
                {
                    this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE] = new GlobalVariableUsages();
                }

                return this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE];
            }

            // Reached from InitDefaults, ReadElement, CopyFrom and the undo and redo delegates;
            // the slot keeps the exact instance passed in.
            private set
            {
                if (value != this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE])
                {
                    if (this.CanChange())
                    {
                        var oldValue = this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE];
                        var newValue = value;
                        this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE] = newValue;

                        // The new list is bound to this variable with true for the source slot,
                        // while the target setter passes false.
                        if (value != null)
                        {
                            this.UsagesImpl[GlobalVariable.IDX_SOURCE_USAGE].SetVariable(this, true);
                        }

                        // The closures capture both instances, so undo restores the previous list
                        // object itself rather than a copy of it.
                        OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue,
                            /* undo */ () => this.SourceUsages = oldValue,
                            /* redo */ () => this.SourceUsages = newValue,
                            Resources.ChangeVariableSourceUsagesName));
                    }

                    // Raised whenever the value differs, even when CanChange refused it and the
                    // slot was left unchanged.
                    this.OnPropertyChanged(GlobalVariable.XML_SOURCEUSAGES);
                }
            }
        }

        /// <summary>
        /// List with input usages.
        /// </summary>
        public GlobalVariableUsages TargetUsages
        {
            get
            {
                if (this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE] == null)
                {
                    this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE] = new GlobalVariableUsages();
                }

                return this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE];
            }

            // Mirrors the SourceUsages setter for slot 1 and passes false to SetVariable.
            private set
            {
                if (value != this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE])
                {
                    if (this.CanChange())
                    {
                        var oldValue = this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE];
                        var newValue = value;
                        this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE] = newValue;

                        if (value != null)
                        {
                            this.UsagesImpl[GlobalVariable.IDX_TARGET_USAGE].SetVariable(this, false);
                        }

                        OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue,
                            /* undo */ () => this.TargetUsages = oldValue,
                            /* redo */ () => this.TargetUsages = newValue,
                            Resources.ChangeVariableTargetUsagesName));
                    }

                    this.OnPropertyChanged(GlobalVariable.XML_TARGETUSAGES);
                }
            }
        }

        /// <summary>
        /// Exposes the raw two-slot array, so a slot may be null if it was never read or set.
        /// </summary>
        public IEnumerable<GlobalVariableUsages> Usages { get { return this.UsagesImpl; } }

        /// <summary>
        /// Always has length two; the public properties index it only with IDX_SOURCE_USAGE and
        /// IDX_TARGET_USAGE.
        /// </summary>
        private GlobalVariableUsages[] UsagesImpl
        {
            get
            {
                if (this.mUsages == null)
                {
                    this.mUsages = new GlobalVariableUsages[2];
                }

                return this.mUsages;
            }
        }
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// The previous flag value is saved and restored in finally, so InitDefaults runs with
        /// changes granted and the flag is cleared again even if a setter throws.
        /// </summary>
        public GlobalVariable()
        {
            var wasInitializing = this.IsInitializing;
            try
            {
                this.IsInitializing = true;

                this.InitDefaults();
            }
            finally
            {
                this.IsInitializing = wasInitializing;
            }
        }

        /// <summary>
        /// this() has already run InitDefaults, so Name goes from the empty string to the given
        /// name, still without asking a parent.
        /// </summary>
        public GlobalVariable(string name) : this()
        {
            var wasInitializing = this.IsInitializing;
            try
            {
                this.IsInitializing = true;

                this.Name = name;
            }
            finally
            {
                this.IsInitializing = wasInitializing;
            }
        }

        #endregion // Construction/Destruction

        #region IVariable
        /// <summary>
        /// Comment edits carry CommentUndoItemMergeId; null is a legal value and is the default.
        /// </summary>
        public string Comment
        {
            get { return this.mComment; }
            set
            {
                if (value != this.mComment)
                {
                    if (this.CanChange())
                    {
                        var oldValue = this.mComment;
                        var newValue = value;
                        this.mComment = newValue;

                        // The delegates re-enter this setter, so an undo or redo goes through
                        // CanChange and reports a change again.
                        OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue,
                            /* undo */ () => this.Comment = oldValue,
                            /* redo */ () => this.Comment = newValue,
                            Resources.ChangeVariableCommentName,
                            GlobalVariable.CommentUndoItemMergeId));
                    }

                    this.OnPropertyChanged(GlobalVariable.XML_COMMENT);
                }
            }
        }

        /// <summary>
        /// Changed only by InitDefaults, ReadAttributes and CopyFrom; every new or read variable
        /// first receives a random Guid.
        /// </summary>
        public Guid Id
        {
            get { return this.mId; }
            private set
            {
                if (value != this.mId)
                {
                    if (this.CanChange())
                    {
                        var oldValue = this.mId;
                        var newValue = value;
                        this.mId = newValue;

                        OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue,
                            /* undo */ () => this.Id = oldValue,
                            /* redo */ () => this.Id = newValue,
                            Resources.ChangeIdName));
                    }

                    this.OnPropertyChanged(GlobalVariable.XML_ID);
                }
            }
        }

        /// <summary>
        /// Because the usage getters create empty lists on demand, this reduces to whether either
        /// list has at least one entry.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                var sourceUsed = this.SourceUsages != null && this.SourceUsages.Count > 0;
                var targetUsed = this.TargetUsages != null && this.TargetUsages.Count > 0;
                return sourceUsed || targetUsed;
            }
        }

        /// <summary>
        /// The target list is consulted only when the source list does not hold exactly one usage.
        /// For example, with 2 sources and 1 target the target's value is returned; with 0 sources
        /// and 2 targets the result is null; with 1 source whose entry is null the result is null.
        /// </summary>
        public OnlineValue OnlineValue
        {
            get
            {
                if (this.SourceUsages != null && this.SourceUsages.Count == 1)
                {
                    var usage = this.SourceUsages.FirstOrDefault();
                    if (usage != null)
                    {
                        return usage.OnlineValue;
                    }
                }
                else if (this.TargetUsages != null && this.TargetUsages.Count == 1)
                {
                    var usage = this.TargetUsages.FirstOrDefault();
                    if (usage != null)
                    {
                        return usage.OnlineValue;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The new name is stored before VariableNameChanged fires, so handlers already see the new
        /// value when they read Name.
        /// </summary>
        public string Name
        {
            get { return this.mName; }
            set
            {
                if (value != this.mName)
                {
                    if (this.CanChange())
                    {
                        var oldValue = this.mName;
                        var newValue = value;
                        this.mName = newValue;

                        this.OnVariableNameChanged(oldValue, newValue);

                        OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue,
                            /* undo */ () => this.Name = oldValue,
                            /* redo */ () => this.Name = newValue,
                            Resources.ChangeVariableNameName,
                            GlobalVariable.NameUndoItemMergeId));
                    }

                    this.OnPropertyChanged(GlobalVariable.XML_NAME);
                }
            }
        }

        /// <summary>
        /// Scope of the global variable ist always Global.
        /// </summary>
        public VariableScope Scope
        {
            get { return VariableScope.Global; }
        }

        /// <summary>
        /// These explicit members hand out the same instances as the public properties, typed as
        /// IVariableUsages.
        /// </summary>
        IVariableUsages IVariable.SourceUsages
        {
            get { return this.SourceUsages; }
        }

        IVariableUsages IVariable.TargetUsages
        {
            get { return this.TargetUsages; }
        }

        IEnumerable<IVariableUsages> IVariable.Usages
        {
            get { return this.Usages; }
        }

        /// <summary>
        /// This is the owning GlobalVariableList, found through the hierarchy Root.
        /// </summary>
        public IVariableContainer VariableContainer
        {
            get { return ((IGlobalVariableListHierarchyItem)this).Root; }
        }

        /// <summary>
        /// Prefixes the name with the container file name minus its extension. For example, a
        /// container named "Lists/Main.gvl" and a variable named "Speed" give "Main.Speed". Without
        /// a container, or with a blank container name, the plain Name is returned.
        /// </summary>
        public string GetDisplayName()
        {
            var displayName = this.Name;
            if (this.VariableContainer != null && !string.IsNullOrWhiteSpace(this.VariableContainer.VariableContainerName))
            {
                displayName = string.Format("{0}.{1}", IO.Path.GetFileNameWithoutExtension(this.VariableContainer.VariableContainerName), displayName);
            }
            return displayName;
        }
        #endregion // IVariable

        #region GlobalVariableUsages

        /// <summary>
        /// The helper decides which of this variable's lists the specifier belongs to. A result
        /// that is null or not a GlobalVariableUsages gives false with nothing changed; otherwise
        /// the list's own AddUsage result is returned.
        /// </summary>
        public bool AddUsage(IFbPortSpecifier fbPortSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, fbPortSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.AddUsage(fbPortSpecifier);
        }

        public bool AddUsage(IGroupPortSpecifier groupPortSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, groupPortSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.AddUsage(groupPortSpecifier);
        }

        public bool AddUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, aliasDeviceIoSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.AddUsage(aliasDeviceIoSpecifier);
        }

        /// <summary>
        /// The same list lookup as AddUsage, but the matching entry is removed instead.
        /// </summary>
        public bool RemoveUsage(IFbPortSpecifier fbPortSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, fbPortSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.RemoveUsage(fbPortSpecifier);
        }

        public bool RemoveUsage(IGroupPortSpecifier groupPortSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, groupPortSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.RemoveUsage(groupPortSpecifier);
        }

        public bool RemoveUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            var usages = UsageTargetSpecifierHelper.GetTargetedUsages(this, aliasDeviceIoSpecifier) as GlobalVariableUsages;
            if (usages == null)
            {
                return false;
            }

            return usages.RemoveUsage(aliasDeviceIoSpecifier);
        }

        /// <summary>
        /// Raises PropertyChanged("OnlineValue") only when the two values differ under the !=
        /// operator, so equal or identical values stay silent.
        /// </summary>
        internal void NotifyOnlineValueChanged(OnlineValue oldValue, OnlineValue newValue)
        {
            if (oldValue != newValue)
            {
                this.OnPropertyChanged("OnlineValue");
            }
        }

        /// <summary>
        /// A usage that appears in both lists is removed from each. Each RemoveUsage call stands
        /// left of ||, so it always runs and is never skipped by short-circuiting. The result is
        /// true if either removal reported a change.
        /// </summary>
        public bool RemoveUsage(IVariableUsage usage)
        {
            var modified = false;
            if (Enumerable.Contains<IVariableUsage>(this.SourceUsages, usage))
            {
                modified = this.SourceUsages.RemoveUsage(usage) || modified;
            }

            if (Enumerable.Contains<IVariableUsage>(this.TargetUsages, usage))
            {
                modified = this.TargetUsages.RemoveUsage(usage) || modified;
            }

            return modified;
        }
        #endregion // GlobalVariableUsages

        #region INotifyPropertyChanged members
        /// <summary>
        /// Raised for IsInitializing, IsSerializing, Id, Name, Comment, SourceUsages, TargetUsages
        /// and OnlineValue, with the XML element name used as the property name where one exists.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion // INotifyPropertyChanged members

        #region ISerializingStatus member

        /// <summary>
        /// Set by WriteXml and ReadXml, and reset to false in their finally blocks rather than
        /// restored to an earlier value.
        /// </summary>
        public bool IsSerializing
        {
            get { return this.mIsSerializing; }
            private set
            {
                if (value != this.mIsSerializing)
                {
                    this.mIsSerializing = value;
                    this.OnPropertyChanged("IsSerializing");
                }
            }
        }

        #endregion // ISerializingStatus member

        #region IXmlSerializable members

        /// <summary>
        /// Returns null, as IXmlSerializable implementations commonly do.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The caller has already opened the variable's own element; this writes the attributes
        /// before any child element, which XmlWriter requires.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            try
            {
                this.IsSerializing = true;

                this.WriteAttributes(writer);
                this.WriteElements(writer);

            }
            finally
            {
                this.IsSerializing = false;
            }
        }

        /// <summary>
        /// InitDefaults runs first, so anything missing from the XML falls back to a new Guid, an
        /// empty Name, a null Comment and empty usage lists.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                this.IsSerializing = true;

                this.InitDefaults();

                // Skips any leading whitespace or declarations so that the attributes are read
                // from the variable's element.
                reader.MoveToContent();
                this.ReadAttributes(reader);
                this.ReadElements(reader);
            }
            finally
            {
                this.IsSerializing = false;
            }
        }

        /// <summary>
        /// The Id is written in XmlConvert's Guid format, which ReadAttributes parses back with
        /// XmlConvert.ToGuid.
        /// </summary>
        protected virtual void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(GlobalVariable.XML_ID, XmlConvert.ToString(this.Id));
        }

        /// <summary>
        /// Name and Comment are omitted when null, while both usage elements are always written,
        /// even when empty.
        /// </summary>
        protected virtual void WriteElements(XmlWriter writer)
        {
            #region Name

            if (this.Name != null)
            {
                // Ordinary text and the empty string are written as plain element text; only a
                // non-empty, all-whitespace value goes into CDATA. For example, "Speed" and ""
                // stay plain, while "   " becomes CDATA.
                if (!string.IsNullOrWhiteSpace(this.Name) || string.IsNullOrEmpty(this.Name))
                {
                    writer.WriteElementString(GlobalVariable.XML_NAME, this.Name);
                }
                else
                {
                    writer.WriteStartElement(GlobalVariable.XML_NAME);
                    writer.WriteCData(this.Name);
                    writer.WriteEndElement();
                }
            }

            #endregion

            #region Comment

            if (this.Comment != null)
            {
                if (!string.IsNullOrWhiteSpace(this.Comment) || string.IsNullOrEmpty(this.Comment))
                {
                    writer.WriteElementString(GlobalVariable.XML_COMMENT, this.Comment);
                }
                else
                {
                    writer.WriteStartElement(GlobalVariable.XML_COMMENT);
                    writer.WriteCData(this.Comment);
                    writer.WriteEndElement();
                }
            }

            #endregion

            #region Source Usages

            // The usage list writes its content inside this wrapper, and ReadElement hands the
            // same wrapper element to a new list's ReadXml.
            writer.WriteStartElement(GlobalVariable.XML_SOURCEUSAGES);

            if (this.SourceUsages != null)
            {
                this.SourceUsages.WriteXml(writer);
            }

            writer.WriteEndElement();

            #endregion

            #region Target Usages

            writer.WriteStartElement(GlobalVariable.XML_TARGETUSAGES);

            if (this.TargetUsages != null)
            {
                this.TargetUsages.WriteXml(writer);
            }

            writer.WriteEndElement();

            #endregion
        }

        /// <summary>
        /// A missing, blank or all-zero Id attribute leaves the random Id that InitDefaults
        /// assigned.
        /// </summary>
        private void ReadAttributes(XmlReader reader)
        {
            var str = reader.GetAttribute(GlobalVariable.XML_ID);
            if (!string.IsNullOrWhiteSpace(str))
            {
                var id = XmlConvert.ToGuid(str);
                if (Guid.Empty != id)
                {
                    this.Id = id;
                }
            }
        }

        /// <summary>
        /// Consumes the variable element from its start tag through its end tag.
        /// </summary>
        private void ReadElements(XmlReader reader)
        {
            // Captures the depth of the variable's start element before moving into it; -1 stands
            // for a reader that has not started.
            var depth = reader.NodeType != XmlNodeType.None ? reader.Depth : -1;
            // Captured before ReadStartElement, because after that call the reader no longer
            // reports on the variable's own element.
            var isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();

            if (!isEmptyElement)
            {
                // Tracing <Var><Name>a</Name></Var> from depth 0: ReadElement consumes Name and
                // leaves the reader on </Var> at depth 0. That end element keeps the loop running
                // once more, and the default branch's Read moves past it, ending the loop.
                do
                {
                    bool hasMoved;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // reading the child element already moves the reader on
                            this.ReadElement(reader);
                            hasMoved = true;
                            break;

                        default:
                            hasMoved = false;
                            break;
                    }

                    // Text, comments and end tags are stepped over one node at a time; the loop
                    // stops at the end of input.
                    if (!hasMoved && !reader.Read())
                    {
                        break;
                    }
                }
                while (depth < reader.Depth || (depth == reader.Depth && reader.NodeType == XmlNodeType.EndElement));
            }
        }

        /// <summary>
        /// Each case consumes its whole element, leaving the reader on the next sibling or on the
        /// parent's end tag, which is what the loop in ReadElements expects.
        /// </summary>
        protected virtual void ReadElement(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return;
            }

            switch (reader.LocalName)
            {
                case GlobalVariable.XML_NAME:
                {
                    // ReadElementString returns the element's text whether it was written plainly
                    // or as CDATA, so whitespace-only names read back unchanged.
                    var value = reader.ReadElementString();
                    this.Name = value;
                    break;
                }

                case GlobalVariable.XML_COMMENT:
                {
                    var value = reader.ReadElementString();
                    this.Comment = value;
                    break;
                }

                case GlobalVariable.XML_SOURCEUSAGES:
                {
                    // The list is filled before it is assigned, so the setter binds it to this
                    // variable and reports a single change.
                    var value = new GlobalVariableUsages();
                    value.ReadXml(reader);
                    this.SourceUsages = value;
                    break;
                }

                case GlobalVariable.XML_TARGETUSAGES:
                {
                    var value = new GlobalVariableUsages();
                    value.ReadXml(reader);
                    this.TargetUsages = value;
                    break;
                }

                default:
                {
                    // Skip moves past unknown elements together with their children, so extra
                    // content is ignored.
                    reader.Skip();
                    break;
                }
            }
        }

        #endregion // IXmlSerializable members

        #region IGlobalVariableListHierarchyItem member

        GlobalVariableList IGlobalVariableListHierarchyItem.Root
        {
            get { return this.GlobalVariableList; }
        }

        IGlobalVariableListHierarchyItem IGlobalVariableListHierarchyItem.Parent
        {
            get { return this.GlobalVariableList; }
        }

        /// <summary>
        /// Null usage slots are left out, so hierarchy walks see only lists that exist.
        /// </summary>
        IEnumerable<IGlobalVariableListHierarchyItem> IGlobalVariableListHierarchyItem.Children
        {
            get
            {
                return this.Usages.Where(u =>
                    u != null);
            }
        }

        /// <summary>
        /// Serialization and initialization grant the change outright. Otherwise the answer comes
        /// from the parent list; with no parent the change is refused.
        /// </summary>
        bool IGlobalVariableListHierarchyItem.SuccessorQueryCanChange(IGlobalVariableListHierarchyItem successor)
        {
            var result = false;
            var parent = ((IGlobalVariableListHierarchyItem)this).Parent;

            if (this.IsSerializing)
            {
                result = true;
            }
            else if (this.IsInitializing)
            {
                result = true;
            }
            else if (parent != null)
            {
                result = parent.SuccessorQueryCanChange(successor);
            }

            return result;
        }

        /// <summary>
        /// Forwards the change report unchanged to the parent list; with no parent it is dropped.
        /// </summary>
        void IGlobalVariableListHierarchyItem.SuccessorChanged(IGlobalVariableListHierarchyItem successor, ModelHierarchyItemChangedEventArgs e)
        {
            var parent = ((IGlobalVariableListHierarchyItem)this).Parent;
            if (parent != null)
            {
                parent.SuccessorChanged(successor, e);
            }
        }

        #endregion
        #region ICloneable Members

        /// <summary>
        /// The clone keeps the same Id and receives cloned usage lists, which are rebound to the
        /// clone by the usage setters.
        /// </summary>
        public virtual object Clone()
        {
            var obj = new GlobalVariable();
            obj.CopyFrom(this);
            return obj;
        }

        #endregion

        /// <summary>
        /// Called from the constructor, ReadXml and CopyFrom, always while one of the two flags is
        /// set, so each setter here is granted without asking a parent.
        /// </summary>
        protected virtual void InitDefaults()
        {
            this.Id = Guid.NewGuid();
            this.Name = string.Empty;
            this.Comment = null;
            this.SourceUsages = new GlobalVariableUsages();
            this.TargetUsages = new GlobalVariableUsages();
        }

        /// <summary>
        /// Every setter asks this before it stores a new value.
        /// </summary>
        protected virtual bool CanChange()
        {
            return ((IGlobalVariableListHierarchyItem)this).SuccessorQueryCanChange(this);
        }

        /// <summary>
        /// Hands the change, with its undo and redo delegates, to SuccessorChanged, which passes it
        /// to the parent list.
        /// </summary>
        protected virtual void OnChanged(ModelHierarchyItemChangedEventArgs e)
        {
            ((IGlobalVariableListHierarchyItem)this).SuccessorChanged(this, e);
        }

        /// <summary>
        /// Notifies subscribers of a rename with the old and new names.
        /// </summary>
        protected virtual void OnVariableNameChanged(string oldName, string newName)
        {
            var handler = this.VariableNameChanged;
            if (handler != null)
            {
                handler(this, new GlobalVariableNameChangedEventArgs(oldName, newName));
            }
        }

        /// <summary>
        /// Runs with IsInitializing set, so the copy needs no parent and overwrites whatever the
        /// target held before.
        /// </summary>
        internal virtual void CopyFrom(GlobalVariable copyFrom)
        {
            var wasInitializing = this.IsInitializing;
            try
            {
                this.IsInitializing = true;

                // Resetting first means a value that the source lacks cannot linger from the
                // target's previous state.
                this.InitDefaults();

                // Replaces the Guid that InitDefaults just generated, so the copy carries the same
                // Id as the source.
                this.Id = copyFrom.Id;
                this.Name = copyFrom.Name;
                this.Comment = copyFrom.Comment;
                // Each list is cloned before it is assigned, so the copy and the source never
                // share a usage list instance.
                this.TargetUsages = (GlobalVariableUsages)copyFrom.TargetUsages.Clone();
                this.SourceUsages = (GlobalVariableUsages)copyFrom.SourceUsages.Clone();
            }
            finally
            {
                this.IsInitializing = wasInitializing;
            }
        }
    }
}
