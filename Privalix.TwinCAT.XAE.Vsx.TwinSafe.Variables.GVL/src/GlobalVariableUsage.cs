/*
 * Models one usage of a global variable inside a global-variable-list hierarchy, with a Guid
 * identity, an owning GlobalVariableUsages collection, a using object and an online value, raising
 * PropertyChanged for each. Id changes are allowed only if the hierarchy agrees: the question goes
 * up through the owner unless the object is initializing or serializing, and accepted changes are
 * reported upward with undo and redo delegates. Event subscriptions on the owner and its variable
 * are moved whenever the owner or its variable is replaced, so DisplayName notifications follow
 * the current variable. XML reading first gives the usage a fresh Guid, then takes the Id
 * attribute if present and lets subclasses handle child elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
    /// <summary>
    /// Serialized under the name "VariableUsage" with an empty namespace; concrete subclasses
    /// supply Clone and any extra attributes or elements.
    /// </summary>
    [Serializable]
    [XmlType("VariableUsage", Namespace = "")]
    public abstract class GlobalVariableUsage : IVariableUsage, INotifyPropertyChanged, IXmlSerializable, ISerializingStatus, IGlobalVariableListHierarchyItem, ICloneable
    {
        /// <summary>
        /// Used both as the XML attribute name and as the property name sent in PropertyChanged
        /// when Id changes.
        /// </summary>
        private const string XML_ID = "Id";

        #region Fields

        /// <summary>
        /// True while the constructor or CopyFrom runs; while set, SuccessorQueryCanChange allows
        /// changes without asking the parent.
        /// </summary>
        private bool mIsInitializing;
        /// <summary>
        /// True while ReadXml or WriteXml runs, with the same effect on SuccessorQueryCanChange as
        /// mIsInitializing.
        /// </summary>
        private bool mIsSerializing;
        private Guid mId;
        private GlobalVariableUsages mVariableUsages;
        private object mUsingObject;
        private OnlineValue mOnlineValue;
        /// <summary>
        /// Created on first access to Children; nothing in this class adds to it, so a usage
        /// reports no children.
        /// </summary>
        private IEnumerable<IGlobalVariableListHierarchyItem> mGVLHierarchyItemChildren;

        #endregion Fields

        public bool IsInitializing
        {
            get { return mIsInitializing; }
            protected set
            {
                if (value != mIsInitializing)
                {
                    mIsInitializing = value;
                    OnPropertyChanged(nameof(IsInitializing));
                }
            }
        }

        public Guid Id
        {
            get { return mId; }
            private set
            {
                if (value != mId)
                {
                    // If the hierarchy refuses, mId keeps its old value and no change event goes
                    // up, but the PropertyChanged below is still raised.
                    if (CanChange())
                    {
                        var oldValue = mId;
                        var newValue = value;
                        mId = newValue;
                        // The undo and redo delegates assign through this setter again, so they
                        // are also subject to CanChange.
                        OnChanged(new ModelHierarchyItemChangedEventArgs
                        (
                            this,
                            oldValue,
                            newValue,
                            () => Id = oldValue,
                            () => Id = newValue,
                            Resources.ChangeIdName
                        ));
                    }

                    OnPropertyChanged(XML_ID);
                }
            }
        }

        public GlobalVariableUsages VariableUsages
        {
            get { return mVariableUsages; }
            set
            {
                // Only a different instance triggers the swap; reassigning the same collection
                // does not touch subscriptions.
                if (!ReferenceEquals(value, mVariableUsages))
                {
                    // Called before the field is overwritten because OnVariableUsagesChanging
                    // reads the property, which must still return the old owner to unsubscribe
                    // from it.
                    OnVariableUsagesChanging();

                    mVariableUsages = value;

                    OnVariableUsagesChanged();

                    OnPropertyChanged(nameof(VariableUsages));
                    // DisplayName depends on the owner's variable, so it may change with the
                    // owner.
                    OnPropertyChanged("DisplayName");
                    OnPropertyChanged(nameof(OnlineValue));
                }
            }
        }

        /// <summary>
        /// Without an owner, SuccessorQueryCanChange returns false, so InitDefaults' Guid would be
        /// refused; raising IsInitializing lets it through. The previous flag value is restored in
        /// finally.
        /// </summary>
        public GlobalVariableUsage()
        {
            var isInitializing = IsInitializing;
            try
            {
                IsInitializing = true;

                InitDefaults();
            }
            finally
            {
                IsInitializing = isInitializing;
            }
        }

        #region IVariableUsage

        IVariableUsages IVariableUsage.VariableUsages
        {
            get { return VariableUsages; }
        }

        /// <summary>
        /// The name of the used variable; empty while the usage belongs to no variable.
        /// </summary>
        public string DisplayName
        {
            get { return VariableUsages != null && VariableUsages.Variable != null ? VariableUsages.Variable.Name : string.Empty; }
        }

        /// <summary>
        /// False while the usage has no owner; otherwise the owner decides.
        /// </summary>
        public bool IsAssignment
        {
            get { return VariableUsages != null && VariableUsages.IsAssignment; }
        }

        public bool IsUsage
        {
            get { return VariableUsages != null && VariableUsages.IsUsage; }
        }

        public object UsingObject
        {
            get { return mUsingObject; }
            set
            {
                if (value != mUsingObject)
                {
                    mUsingObject = value;

                    OnPropertyChanged(nameof(UsingObject));
                }
            }
        }

        public virtual OnlineValue OnlineValue
        {
            get { return mOnlineValue; }
            set
            {
                // Notifies listeners first, then forwards both values to the owner's variable via
                // OnOnlineValueChanged.
                if (value != mOnlineValue)
                {
                    var oldValue = mOnlineValue;

                    mOnlineValue = value;

                    OnPropertyChanged(nameof(OnlineValue));
                    OnOnlineValueChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Returns the same sequence as the public GetCounterParts.
        /// </summary>
        IEnumerable<IVariableUsage> IVariableUsage.GetCounterParts()
        {
            return GetCounterParts();
        }

        public IEnumerable<T> GetCounterParts<T>() where T : IVariableUsage
        {
            // Elements that are not T are dropped, so the result can be shorter than the full
            // counterpart list.
            return GetCounterParts().OfType<T>();
        }
        #endregion IVariableUsage

        #region class ModelItem

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a handler removed between the null check and the
            // call cannot cause a null invocation.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged

        #endregion class ModelItem

        #region ISerializingStatus

        public bool IsSerializing
        {
            get { return mIsSerializing; }
            private set
            {
                if (value != mIsSerializing)
                {
                    mIsSerializing = value;
                    OnPropertyChanged(nameof(IsSerializing));
                }
            }
        }

        #endregion ISerializingStatus

        #region IXmlSerialization

        public XmlSchema GetSchema()
        {
            // No schema is supplied; the layout is defined by WriteXml and ReadXml.
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            try
            {
                // While this flag is set, any Id change made during writing passes
                // SuccessorQueryCanChange without asking the parent.
                IsSerializing = true;

                WriteAttributes(writer);
                WriteElements(writer);
            }
            finally
            {
                IsSerializing = false;
            }
        }

        public void ReadXml(XmlReader reader)
        {
            try
            {
                IsSerializing = true;

                // Resets Id to a new Guid first, so XML without a usable Id attribute leaves a
                // fresh identity rather than the previous one.
                InitDefaults();

                // Moves to the element node so its attributes can be read before ReadElements
                // consumes the element.
                reader.MoveToContent();
                ReadAttributes(reader);
                ReadElements(reader);
            }
            finally
            {
                IsSerializing = false;
            }
        }

        #endregion IXmlSerialization

        #region IGlobalVariableListHierarchyItem

        GlobalVariableList IGlobalVariableListHierarchyItem.Root
        {
            get
            {
                // Walks upward through the parents; a usage detached from any owner has no root.
                var gvlHierarchyItem = (IGlobalVariableListHierarchyItem)this;

                return gvlHierarchyItem.Parent != null
                       ? gvlHierarchyItem.Parent.Root
                       : null;
            }
        }

        IGlobalVariableListHierarchyItem IGlobalVariableListHierarchyItem.Parent
        {
            // The owning collection acts as this item's parent in the hierarchy.
            get { return VariableUsages; }
        }

        IEnumerable<IGlobalVariableListHierarchyItem> IGlobalVariableListHierarchyItem.Children
        {
            get
            {
                if (mGVLHierarchyItemChildren == null)
                {
                    mGVLHierarchyItemChildren = new List<IGlobalVariableListHierarchyItem>();
                }

                return mGVLHierarchyItemChildren;
            }
        }

        bool IGlobalVariableListHierarchyItem.SuccessorQueryCanChange(IGlobalVariableListHierarchyItem successor)
        {
            // Checked in order: serializing, then initializing, then the parent's answer; with
            // none of these the answer is false.
            var canChange = false;
            var parent = ((IGlobalVariableListHierarchyItem)this).Parent;

            if (IsSerializing)
            {
                canChange = true;
            }
            else if (IsInitializing)
            {
                canChange = true;
            }
            else if (parent != null)
            {
                canChange = parent.SuccessorQueryCanChange(successor);
            }

            return canChange;
        }

        void IGlobalVariableListHierarchyItem.SuccessorChanged(IGlobalVariableListHierarchyItem successor, ModelHierarchyItemChangedEventArgs e)
        {
            var parent = ((IGlobalVariableListHierarchyItem)this).Parent;

            // A change made while the usage has no owner is not reported anywhere.
            if (parent != null)
            {
                parent.SuccessorChanged(successor, e);
            }
        }

        #endregion IGlobalVariableListHierarchyItem

        #region Init and Set Methods

        private void InitDefaults()
        {
            // Goes through the Id setter, so callers must have IsInitializing or IsSerializing set
            // for the new Guid to be kept.
            this.Id = Guid.NewGuid();
        }

        #endregion Init and Set Methods

        #region Notification Methods

        protected virtual bool CanChange()
        {
            // The usage asks about itself as the changing successor, starting the query that
            // travels up through the owner.
            return ((IGlobalVariableListHierarchyItem)this).SuccessorQueryCanChange(this);
        }

        protected virtual void OnChanged(ModelHierarchyItemChangedEventArgs e)
        {
            ((IGlobalVariableListHierarchyItem)this).SuccessorChanged(this, e);
        }

        protected virtual void OnVariableUsagesChanging()
        {
            if (VariableUsages != null)
            {
                if (VariableUsages.Variable != null)
                {
                    // The variable's handler is removed before the collection's, the reverse of
                    // the order used when subscribing.
                    VariableUsages.Variable.VariableNameChanged -= Variable_VariableNameChanged;
                }

                VariableUsages.VariableChanged -= VariableUsages_VariableChanged;
            }
        }

        protected virtual void OnVariableUsagesChanged()
        {
            // Reads the field, which at this point already holds the new owner.
            if (mVariableUsages != null)
            {
                mVariableUsages.VariableChanged += VariableUsages_VariableChanged;

                if (mVariableUsages.Variable != null)
                {
                    mVariableUsages.Variable.VariableNameChanged += Variable_VariableNameChanged;
                }
            }
        }

        private void Variable_VariableNameChanged(object sender, GlobalVariableNameChangedEventArgs e)
        {
            var sourceVariable = sender as GlobalVariable;

            // Checks that the sender is still the owner's current variable, so events from a
            // variable no longer in use do not raise DisplayName.
            if (sourceVariable != null && VariableUsages != null
                && VariableUsages.Variable != null
                && ReferenceEquals(sourceVariable, VariableUsages.Variable))
            {
                OnPropertyChanged("DisplayName");
            }
        }

        private void VariableUsages_VariableChanged(object sender, GlobalVariableChangedEventArgs e)
        {
            var variableUsages = sender as GlobalVariableUsages;

            if (variableUsages != null && VariableUsages != null
                && ReferenceEquals(variableUsages, VariableUsages))
            {
                // Moves the name-change subscription from the replaced variable to the new one,
                // keeping exactly one variable subscribed.
                if (e.OldVariable != null)
                {
                    e.OldVariable.VariableNameChanged -= Variable_VariableNameChanged;
                }

                if (e.NewVariable != null)
                {
                    e.NewVariable.VariableNameChanged += Variable_VariableNameChanged;
                }
            }
        }

        protected void OnOnlineValueChanged(OnlineValue oldValue, OnlineValue newValue)
        {
            // Without an owner or variable the change is not forwarded.
            if (VariableUsages != null && VariableUsages.Variable != null)
            {
                VariableUsages.Variable.NotifyOnlineValueChanged(oldValue, newValue);
            }
        }

        public IEnumerable<GlobalVariableUsage> GetCounterParts()
        {
            // A detached usage, or one whose owner has no variable, has no counterparts.
            if (VariableUsages == null || VariableUsages.Variable == null)
            {
                return new GlobalVariableUsage[0];
            }
            
            var globalVariable = VariableUsages.Variable;

            // A usage is paired with the variable's SourceUsages and an assignment with its
            // TargetUsages; IsUsage is tested first, so it wins if both are true.
            if (IsUsage)
            {
                if (globalVariable.SourceUsages == null || globalVariable.SourceUsages.Usages == null)
                {
                    return new GlobalVariableUsage[0];
                }

                // Returns the collection object itself as the sequence, not a copy.
                return globalVariable.SourceUsages;
            }

            if (IsAssignment)
            {
                if (globalVariable.TargetUsages == null || globalVariable.TargetUsages.Usages == null)
                {
                    return new GlobalVariableUsage[0];
                }

                return globalVariable.TargetUsages;
            }

            return new GlobalVariableUsage[0];
        }

        #endregion Notification Methods

        #region Serialization

        #region Writing

        protected virtual void WriteAttributes(XmlWriter writer)
        {
            // An empty Guid is not written, which ReadAttributes treats the same way on reading.
            if (Id != default(Guid))
            {
                writer.WriteAttributeString(XML_ID, XmlConvert.ToString(Id));
            }
        }

        /// <summary>
        /// The base type writes no child elements.
        /// </summary>
        protected virtual void WriteElements(XmlWriter writer)
        {
        }

        #endregion Writing

        #region Reading

        protected virtual void ReadAttributes(XmlReader reader)
        {
            var idString = reader.GetAttribute(XML_ID);
            if (idString != null)
            {
                // XmlConvert.ToGuid throws FormatException for a malformed value; an empty Guid is
                // ignored and the Guid from InitDefaults stays.
                var id = XmlConvert.ToGuid(idString);
                if (Guid.Empty != id)
                {
                    Id = id;
                }
            }
        }

        private void ReadElements(XmlReader reader)
        {
            // Remembers the depth of the usage's own element, or -1 if the reader is on no node.
            var initialDepth = reader.NodeType != XmlNodeType.None
                               ? reader.Depth
                               : -1;
            var wasEmptyElement = reader.IsEmptyElement;
            // For an empty element, this call consumes it entirely and there is nothing more to
            // read.
            reader.ReadStartElement();
            if (wasEmptyElement == false)
            {
                while (true)
                {
                    bool elementsWereLeft;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // ReadElement must move the reader past the child, otherwise this loop
                            // would see it again.
                            ReadElement(reader);
                            elementsWereLeft = true;
                            break;
                        default:
                            elementsWereLeft = false;
                            break;
                        case XmlNodeType.EndElement:
                            elementsWereLeft = false;
                            break;
                    }
                    // Non-element nodes such as text or the closing tag are stepped over; the loop
                    // ends at the end of input.
                    if (!elementsWereLeft && !reader.Read())
                        break;
                    // Keeps going while inside the element; when the element's own end tag is
                    // reached it takes one more pass, so the reader stops just after that tag.
                    if (initialDepth < reader.Depth || initialDepth == reader.Depth && reader.NodeType == XmlNodeType.EndElement)
                        continue;
                    break;
                }
            }
        }

        /// <summary>
        /// Base handling ignores every child element; overrides should consume the elements they
        /// handle so ReadElements can move on.
        /// </summary>
        protected virtual void ReadElement(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return;
            }

            var localName = reader.LocalName;
            // Skip moves past the whole child, including its contents.
            reader.Skip();
        }

        #endregion Reading

        #endregion Serialization

        public virtual void CopyFrom(GlobalVariableUsage copyFrom)
        {
            var isInitializing = IsInitializing;
            try
            {
                // With IsInitializing raised, both Id assignments below pass even without an
                // owner.
                IsInitializing = true;

                InitDefaults();

                // The copy takes the source's Id, so both objects end up with the same identity.
                Id = copyFrom.Id;
            }
            finally
            {
                IsInitializing = isInitializing;
            }
        }

        public abstract object Clone();
    }
}
