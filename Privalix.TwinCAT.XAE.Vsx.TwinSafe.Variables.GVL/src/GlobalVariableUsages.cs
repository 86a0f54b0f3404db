/*
 * Holds the usage entries of one global variable as an observable collection that serializes
 * itself to XML, takes part in undo/redo and asks its owning variable before every change. Each
 * insert, set, move, remove or clear first calls CanChange. CanChange allows the change while
 * IsSerializing or IsInitializing is set and otherwise asks the parent chain. The override then
 * snapshots the list, applies the base change and sends a ModelHierarchyItemChangedEventArgs with
 * undo and redo delegates up through SuccessorChanged. The variable given to SetVariable is both
 * the hierarchy Parent for those calls and the value behind Variable, SourceVariable and
 * TargetVariable. ReadXml and WriteXml map each concrete usage type to an element name through two
 * static dictionaries, and OnCollectionChanged keeps each usage's VariableUsages back-reference on
 * this collection.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

    /// <summary>
    /// <para>Represents a collection of variable usages.</para>
    /// </summary>
    [Serializable()]
    [XmlType("Usages", Namespace = "")]
    public class GlobalVariableUsages
        : ObservableCollection<GlobalVariableUsage>, IVariableUsages
        , IXmlSerializable, ISerializingStatus, IGlobalVariableListHierarchyItem, ICloneable
    {
        /// <summary>
        /// Element names written for, and recognised as, the three usage types. Both static maps
        /// are built from these same strings, so changing one renames the element on both write and
        /// read.
        /// </summary>
        private const string XML_ALIASDEVICEIOUSAGE = "AliasDeviceIoUsage";
        private const string XML_GROUPPORTUSAGE = "GroupPortUsage";
        private const string XML_FBPORTUSAGE = "FbPortUsage";

        /// <summary>
        /// Name-to-type lookup used by ReadElement to pick the concrete usage class for an element;
        /// element names not in it are skipped.
        /// </summary>
        private static Dictionary<string, Type> UsageSerializedNameToType;
        /// <summary>
        /// Inverse of the map above, used by WriteElements; the two must stay in step or a written
        /// element will not be read back as the same type.
        /// </summary>
        private static Dictionary<Type, string> UsageTypeToSerializedName;


        /// <summary>
        /// Owning variable, which is also the hierarchy Parent, so it answers CanChange queries and
        /// receives change records; it is null after InitDefaults.
        /// </summary>
        private GlobalVariable mVariable;
        /// <summary>
        /// Decides which property exposes mVariable: when false the variable appears as
        /// SourceVariable, when true as TargetVariable.
        /// </summary>
        private bool mIsSourceUsages;


        /// <summary>
        /// Fills both lookup maps once, before any instance is used; Dictionary.Add throws on a
        /// duplicate key, so each name and each type may appear only once.
        /// </summary>
        static GlobalVariableUsages()
        {
            GlobalVariableUsages.UsageSerializedNameToType = new Dictionary<string, Type>();
            GlobalVariableUsages.UsageSerializedNameToType.Add(XML_ALIASDEVICEIOUSAGE, typeof(GlobalVariableAliasDeviceIoUsage));
            GlobalVariableUsages.UsageSerializedNameToType.Add(XML_GROUPPORTUSAGE, typeof(GlobalVariableGroupPortUsage));
            GlobalVariableUsages.UsageSerializedNameToType.Add(XML_FBPORTUSAGE, typeof(GlobalVariableFbPortUsage));

            GlobalVariableUsages.UsageTypeToSerializedName = new Dictionary<Type, string>();
            GlobalVariableUsages.UsageTypeToSerializedName.Add(typeof(GlobalVariableAliasDeviceIoUsage), XML_ALIASDEVICEIOUSAGE);
            GlobalVariableUsages.UsageTypeToSerializedName.Add(typeof(GlobalVariableGroupPortUsage), XML_GROUPPORTUSAGE);
            GlobalVariableUsages.UsageTypeToSerializedName.Add(typeof(GlobalVariableFbPortUsage), XML_FBPORTUSAGE);
        }


        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableUsages"/> instance.</para>
        /// </summary>
        public GlobalVariableUsages()
        {
            // The flag is raised around InitDefaults because its Clear goes through ClearItems and
            // CanChange. A new instance has no parent, so without the flag SuccessorQueryCanChange
            // returns false and ClearItems throws InvalidOperationException. Restoring the saved
            // value rather than false lets such blocks nest.
            bool wasInitializing = this.IsInitializing;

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
        /// Set only by the constructor and CopyFrom, each restoring the earlier value in a finally
        /// block.
        /// </summary>
        private bool mIsInitializing;
        /// <summary>
        /// <para>Gets whether this <see cref="GlobalVariableUsages"/> is <see cref="InitDefaults">initializing</see>.</para>
        /// </summary>
        public bool IsInitializing
        {
            get { return this.mIsInitializing; }
            private set
            {
                // The equality check raises PropertyChanged only on a real transition, so a nested
                // save-and-restore that leaves the value as it was stays silent.
                if (value != this.mIsInitializing)
                {
                    this.mIsInitializing = value;
                    this.OnPropertyChanged("IsInitializing");
                }
            }
        }


        /// <summary>
        /// While set, SuccessorQueryCanChange allows every change, so ReadXml can clear and add
        /// items without asking the parent.
        /// </summary>
        private bool mIsSerializing;
        /// <summary>
        /// <para>Gets whether data are being loaded and stored (XML serialization).</para>
        /// </summary>
        public bool IsSerializing
        {
            get { return this.mIsSerializing; }
            private set
            {
                // Same transition-only notification as IsInitializing.
                if (value != this.mIsSerializing)
                {
                    this.mIsSerializing = value;
                    this.OnPropertyChanged("IsSerializing");
                }
            }
        }


        /// <summary>
        /// <para>Gets the associated variable if these are source usages.</para>
        /// </summary>
        public GlobalVariable SourceVariable
        {
            // Non-null only when a variable is set and the flag passed to SetVariable was false;
            // IsUsage tests exactly this.
            get { return (!this.mIsSourceUsages) ? this.mVariable : null; }
        }


        /// <summary>
        /// <para>Gets the associated variable if these are target usages.</para>
        /// </summary>
        public GlobalVariable TargetVariable
        {
            // The complement of SourceVariable: non-null only when a variable is set and the flag
            // was true; IsAssignment tests exactly this.
            get { return (!this.mIsSourceUsages) ? null : this.mVariable; }
        }


        /// <summary>
        /// <para>Gets the associated variable.</para>
        /// </summary>
        public GlobalVariable Variable
        {
            get { return this.mVariable; }
        }


        /// <summary>
        /// <para>Occurs after a change to <see cref="GlobalVariableUsages.Variable"/>, <see cref="GlobalVariableUsages.SourceVariable"/> or <see cref="GlobalVariableUsages.TargetVariable"/>.</para>
        /// </summary>
        public event EventHandler<GlobalVariableChangedEventArgs> VariableChanged;


        #region IXmlSerializable interface handling

        /// <summary>
        /// <para>See <see cref="IXmlSerializable.GetSchema"/>.</para>
        /// </summary>
        public XmlSchema GetSchema()
        {
            // Returns null; the XML layout is defined only by ReadXml and WriteXml.
            XmlSchema schema = null;

            return schema;
        }


        /// <summary>
        /// <para>See <see cref="IXmlSerializable.WriteXml"/>.</para>
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            try
            {
                // The flag is cleared in finally, also when a usage's WriteXml throws; it is set
                // to false, not back to an earlier value.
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
        /// <para>See <see cref="IXmlSerializable.ReadXml"/>.</para>
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                this.IsSerializing = true;
                // Clears existing items and detaches the variable before loading, so the result
                // holds only what is read. The clear is allowed because IsSerializing is already
                // set. Its change record still reaches the old parent because Clear runs before
                // SetVariable(null), and the variable stays null after ReadXml returns.
                this.InitDefaults();
                // Moves past any declaration, whitespace or comments so the reader sits on the
                // collection's own element before its attributes and children are read.
                reader.MoveToContent();
                this.ReadAttributes(reader);
                this.ReadElements(reader);
            }
            finally
            {
                this.IsSerializing = false;
            }
        }

        #endregion


        #region IXmlSerializable support

        /// <summary>
        /// <para>Writes the attributes.</para>
        /// </summary>
        protected virtual void WriteAttributes(XmlWriter writer)
        {
        }


        /// <summary>
        /// <para>Writes the elements.</para>
        /// </summary>
        protected virtual void WriteElements(XmlWriter writer)
        {
            // Null entries are skipped, so they are not written and are missing after a reload.
            foreach (GlobalVariableUsage usage in this)
            {
                if (null != usage)
                {
                    Type type = usage.GetType();
                    string xmlName = type.Name;
                    // The element name comes from the type-to-name map so that ReadElement maps it
                    // back to the same concrete class; each usage then writes its own content
                    // inside that element.
                    GlobalVariableUsages.UsageTypeToSerializedName.TryGetValue(type, out xmlName);
                    writer.WriteStartElement(xmlName);
                    usage.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
        }


        /// <summary>
        /// <para>Reads the attributes.</para>
        /// </summary>
        protected virtual void ReadAttributes(XmlReader reader)
        {
        }


        /// <summary>
        /// <para>Reads the elements.</para>
        /// </summary>
        private void ReadElements(XmlReader reader)
        {
            // Depth of the collection element itself, or -1 when the reader has not started; the
            // loop keeps going while the reader is inside this element. With -1 every node passes
            // the depth test, and only end of input stops the loop.
            int startDepth = reader.NodeType == XmlNodeType.None ? -1 : reader.Depth;

            // Must be read before ReadStartElement moves the reader off the start tag. For an
            // empty element that call consumes the whole element and nothing else is read.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                // Trace for <Usages><FbPortUsage/></Usages> at depth 1: after ReadStartElement the
                // reader is on FbPortUsage at depth 2, and ReadElement handles it. Then comes
                // </Usages> at depth 1, which the while condition keeps in the loop. That pass
                // reads past it, the next node lies outside the element, and the loop ends after
                // the collection's end tag.
                do
                {
                    bool isElementRead;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Because isElementRead suppresses the Read below, ReadElement must
                            // leave the reader past the element it handled, as Skip does for
                            // unknown names. A handler that did not advance would make the loop
                            // see the same element again.
                            this.ReadElement(reader);
                            isElementRead = true;
                            break;

                        case XmlNodeType.EndElement:
                            isElementRead = false;
                            break;

                        default:
                            isElementRead = false;
                            break;
                    }

                    // End tags and other nodes are stepped over one at a time; Read returning
                    // false at end of input ends the loop even while the depth test still holds.
                    if (!isElementRead && !reader.Read())
                    {
                        break;
                    }

                } while ((startDepth < reader.Depth) || (startDepth == reader.Depth && reader.NodeType == XmlNodeType.EndElement));
            }
        }


        /// <summary>
        /// <para>Reads a element.</para>
        /// </summary>
        protected virtual void ReadElement(XmlReader reader)
        {
            if (XmlNodeType.Element == reader.NodeType)
            {
                // An unknown element name is not an error: reader.Skip passes over the whole
                // element, children included.
                if (GlobalVariableUsages.UsageSerializedNameToType.ContainsKey(reader.LocalName))
                {
                    // The mapped type must have a public parameterless constructor for
                    // Activator.CreateInstance to build it.
                    GlobalVariableUsage usage = Activator.CreateInstance(GlobalVariableUsages.UsageSerializedNameToType[reader.LocalName]) as GlobalVariableUsage;
                    // The usage reads itself before Add, so it is not yet linked to this
                    // collection while reading. Add then goes through InsertItem, which is allowed
                    // because IsSerializing is set, and OnCollectionChanged sets the
                    // back-reference.
                    usage.ReadXml(reader);
                    Add(usage);
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        #endregion


        #region ICloneable interface

        /// <summary>
        /// <para>Supports cloning, which creates a new instance of a class with the same value as an existing instance.</para>
        /// </summary>
        public virtual object Clone()
        {
            // The clone starts without a variable, since CopyFrom resets it through InitDefaults;
            // only the items are carried over, each through its own Clone.
            GlobalVariableUsages clone = new GlobalVariableUsages();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion


        #region ObservableCollection change handling

        /// <summary>
        /// <para>Raises the <see cref="ObservableCollection{T}.CollectionChanged"/> event.</para>
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // handle old items removed from the collection
            if (null != e.OldItems)
            {
                foreach (object obj in e.OldItems)
                {
                    GlobalVariableUsage usage = obj as GlobalVariableUsage;
                    // An old item is unlinked only if it still points at this collection, so an
                    // item already added to another collection keeps its new owner.
                    if ((null != usage) && ReferenceEquals(usage.VariableUsages, this))
                    {
                        usage.VariableUsages = null;
                    }
                }
            }

            // handle new items added to the collection
            if (null != e.NewItems)
            {
                // Old items are handled before new ones. When SetItem replaces an item with
                // itself, the item is unlinked and then linked again, so it ends up linked.
                foreach (object obj in e.NewItems)
                {
                    GlobalVariableUsage usage = obj as GlobalVariableUsage;
                    if (null != usage)
                    {
                        usage.VariableUsages = this;
                    }
                }
            }

            // do the notification
            base.OnCollectionChanged(e);
        }

        #endregion


        #region ObservableCollection modification

        /// <summary>
        /// <para>Removes all items from the collection.</para>
        /// </summary>
        protected override void ClearItems()
        {
            // Every modification override follows the same order: permission check, snapshot, base
            // change, second snapshot, then an undo record sent up the parent chain. The check
            // runs even for an empty collection, because Clear always reaches ClearItems.
            if (this.CanChange())
            {
                string undoItemName = Resources.ClearVariableUsageName;

                // The snapshots copy the list of references into new collections, so later edits
                // here do not alter the recorded OldValue and NewValue; the usage objects
                // themselves are shared.
                ObservableCollection<GlobalVariableUsage> oldValue = new ObservableCollection<GlobalVariableUsage>(this);

                base.ClearItems();

                ObservableCollection<GlobalVariableUsage> newValue = new ObservableCollection<GlobalVariableUsage>(this);

                // create undo action object
                ModelHierarchyItemChangedEventArgs args = new ModelHierarchyItemChangedEventArgs(
                        this,
                        oldValue,
                        newValue,
                        delegate
                        {
                            // Undo re-adds the recorded items in their old order; each Add passes
                            // through InsertItem and its own permission check.
                            foreach (GlobalVariableUsage item in oldValue)
                            {
                                this.Add(item);
                            }
                        },
                        delegate
                        {
                            // Redo calls this override again, not the base, so it is checked and
                            // reported like any other clear.
                            this.ClearItems();
                        },
                        undoItemName
                    );

                // fire changed event
                this.OnChanged(args);
            }
            else
            {
                // Thrown before anything changes, so a refused change leaves the collection as it
                // was.
                throw new System.InvalidOperationException();
            }
        }


        /// <summary>
        /// <para>Inserts an item into the collection at the specified index.</para>
        /// </summary>
        protected override void InsertItem(int index, GlobalVariableUsage item)
        {
            if (this.CanChange())
            {
                string undoItemName = Resources.AddVariableUsageName;

                ObservableCollection<GlobalVariableUsage> oldValue = new ObservableCollection<GlobalVariableUsage>(this);

                base.InsertItem(index, item);

                ObservableCollection<GlobalVariableUsage> newValue = new ObservableCollection<GlobalVariableUsage>(this);

                // create undo action object
                ModelHierarchyItemChangedEventArgs args = new ModelHierarchyItemChangedEventArgs(
                        this,
                        oldValue,
                        newValue,
                        delegate
                        {
                            // Undo and redo capture index and item and expect the collection to be
                            // as it was right after the insert. Example: inserting x at 2 into [a,
                            // b, c] gives [a, b, x, c]. Undo RemoveAt(2) restores [a, b, c], and
                            // redo Insert(2, x) applies the insert again.
                            this.RemoveAt(index);
                        },
                        delegate
                        {
                            this.Insert(index, item);
                        },
                        undoItemName
                    );

                // fire changed event
                this.OnChanged(args);
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }


        /// <summary>
        /// <para>Moves the item at the specified index to a new location in the collection.</para>
        /// </summary>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            if (this.CanChange())
            {
                // A move is recorded as a single change under the change name, not as a remove
                // followed by an add.
                string undoItemName = Resources.ChangeVariableUsageName;

                ObservableCollection<GlobalVariableUsage> oldValue = new ObservableCollection<GlobalVariableUsage>(this);

                base.MoveItem(oldIndex, newIndex);

                ObservableCollection<GlobalVariableUsage> newValue = new ObservableCollection<GlobalVariableUsage>(this);

                // create undo action object
                ModelHierarchyItemChangedEventArgs args = new ModelHierarchyItemChangedEventArgs(
                        this,
                        oldValue,
                        newValue,
                        delegate
                        {
                            // Undo swaps the two indexes: moving index 0 to 2 turns [a, b, c] into
                            // [b, c, a], and MoveItem(2, 0) restores [a, b, c].
                            this.MoveItem(newIndex, oldIndex);
                        },
                        delegate
                        {
                            this.MoveItem(oldIndex, newIndex);
                        },
                        undoItemName
                    );

                // fire changed event
                this.OnChanged(args);
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }


        /// <summary>
        /// <para>Replaces the element at the specified index.</para>
        /// </summary>
        protected override void SetItem(int index, GlobalVariableUsage item)
        {
            if (this.CanChange())
            {
                string undoItemName = Resources.ChangeVariableUsageName;

                ObservableCollection<GlobalVariableUsage> oldValue = new ObservableCollection<GlobalVariableUsage>(this);

                // The replaced item must be taken before base.SetItem overwrites the slot; undo
                // puts it back at the same index.
                GlobalVariableUsage replacedItem = this[index];
                base.SetItem(index, item);

                ObservableCollection<GlobalVariableUsage> newValue = new ObservableCollection<GlobalVariableUsage>(this);

                // create undo action object
                ModelHierarchyItemChangedEventArgs args = new ModelHierarchyItemChangedEventArgs(
                        this,
                        oldValue,
                        newValue,
                        delegate
                        {
                            this.SetItem(index, replacedItem);
                        },
                        delegate
                        {
                            this.SetItem(index, item);
                        },
                        undoItemName
                    );

                // fire changed event
                this.OnChanged(args);
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }


        /// <summary>
        /// <para>Removes the item at the specified index of the collection.</para>
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (this.CanChange())
            {
                string undoItemName = Resources.RemoveVariableUsageName;

                ObservableCollection<GlobalVariableUsage> oldValue = new ObservableCollection<GlobalVariableUsage>(this);

                // Captured before removal so undo can put the same object back at the same index.
                // Example: removing index 1 from [a, b, c] leaves [a, c], and undo restores [a, b,
                // c].
                GlobalVariableUsage removedUsage = this[index];
                base.RemoveItem(index);

                ObservableCollection<GlobalVariableUsage> newValue = new ObservableCollection<GlobalVariableUsage>(this);

                // create undo action object
                ModelHierarchyItemChangedEventArgs args = new ModelHierarchyItemChangedEventArgs(
                        this,
                        oldValue,
                        newValue,
                        delegate
                        {
                            // Undo and redo call the overrides directly, so both go through
                            // CanChange and raise their own change records.
                            this.InsertItem(index, removedUsage);
                        },
                        delegate
                        {
                            this.RemoveItem(index);
                        },
                        undoItemName
                    );

                // fire changed event
                this.OnChanged(args);
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }

        #endregion


        #region Defaults, states and changes

        /// <summary>
        /// <para>Initiates values to their system default values.</para>
        /// </summary>
        protected virtual void InitDefaults()
        {
            // Clear reaches ClearItems and needs permission, so callers set IsInitializing or
            // IsSerializing first, as the constructor, CopyFrom and ReadXml do.
            this.Clear();
            // Detaching the variable also removes the Parent, so afterwards only those two flags
            // allow changes.
            this.SetVariable(null, false);
        }


        /// <summary>
        /// <para>Checks change access before doing any model modification.</para>
        /// </summary>
        protected virtual bool CanChange()
        {
            // Goes through the explicit interface method. Its rule: serializing or initializing
            // allows the change, otherwise the parent decides, and without a parent the answer is
            // false.
            return (this as IGlobalVariableListHierarchyItem).SuccessorQueryCanChange(this);
        }


        /// <summary>
        /// <para>Called before the specified model item modification.</para>
        /// </summary>
        protected virtual void OnChanged(ModelHierarchyItemChangedEventArgs e)
        {
            (this as IGlobalVariableListHierarchyItem).SuccessorChanged(this, e);
        }


        /// <summary>
        /// <para>Notifies about a changed property.</para>
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Wraps the name and passes it to the base ObservableCollection handler, which raises
            // PropertyChanged.
            System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(e);
        }


        /// <summary>
        /// Attaches the collection to its owning variable and sets its direction; this also sets
        /// the Parent used for permission queries and change forwarding.
        /// </summary>
        internal void SetVariable(GlobalVariable variable, bool isSourceUsage)
        {
            // Nothing is raised when both the variable and the flag are unchanged. A change of
            // either raises all three property notifications, since SourceVariable and
            // TargetVariable depend on both. Example: keeping the variable and switching the flag
            // from false to true moves it from SourceVariable to TargetVariable, and
            // VariableChanged fires with equal old and new variables.
            if ((variable != this.mVariable) || (isSourceUsage != this.mIsSourceUsages))
            {
                GlobalVariable oldVariable = this.mVariable;
                this.mVariable = variable;
                this.mIsSourceUsages = isSourceUsage;

                this.OnPropertyChanged("Variable");
                this.OnPropertyChanged("SourceVariable");
                this.OnPropertyChanged("TargetVariable");
                // VariableChanged is raised last, after the fields and property notifications are
                // up to date, so handlers see the new state.
                this.OnVariableChanged(oldVariable, this.mVariable);
            }
        }


        /// <summary>
        /// <para>Called after the <see cref="GlobalVariableUsages.VariableChanged"/> event was set.</para>
        /// </summary>
        protected virtual void OnVariableChanged(GlobalVariable oldVariable, GlobalVariable newVariable)
        {
            // Copying the delegate to a local means an unsubscription between the null check and
            // the call cannot lead to calling null.
            EventHandler<GlobalVariableChangedEventArgs> handler = this.VariableChanged;
            if(null != handler)
            {
                handler(this, new GlobalVariableChangedEventArgs(oldVariable, newVariable));
            }
        }

        #endregion


        #region IVariableUsages implementation

        /// <summary>
        /// These explicit implementations expose the typed properties through the interface as
        /// IVariable.
        /// </summary>
        IVariable IVariableUsages.SourceVariable { get { return this.SourceVariable; } }

        IVariable IVariableUsages.TargetVariable { get { return this.TargetVariable; } }

        IVariable IVariableUsages.Variable { get { return this.Variable; } }


        /// <summary>
        /// <para>Enumerates all usages.</para>
        /// </summary>
        public IEnumerable<IVariableUsage> Usages
        {
            // Returns the collection itself, a live view and not a copy; changing the collection
            // while enumerating it makes the enumerator throw.
            get { return this; }
        }


        /// <summary>
        /// <para>Gets whether variable is asigned to a target.</para>
        /// </summary>
        public bool IsAssignment { get { return null != this.TargetVariable; } }


        /// <summary>
        /// <para>Gets whether variable is used.</para>
        /// </summary>
        public bool IsUsage { get { return null != this.SourceVariable; } }


        /// <summary>
        /// <para>Adds a z-Bus group assignment, respectively usage.</para>
        /// </summary>
        public bool AddUsage(IFbPortSpecifier fbPortSpecifier)
        {
            // A usage is added only if its direction matches this collection, meaning the
            // specifier's TargetAssignsValueToVariable equals IsAssignment. No existing usage of
            // the same type may already name the same target; otherwise false is returned and
            // nothing changes. Example: with no target variable IsAssignment is false, so a
            // specifier that assigns to the variable is refused.
            if((this.IsAssignment == fbPortSpecifier.TargetAssignsValueToVariable)
                && !this.OfType<GlobalVariableFbPortUsage>().Any<GlobalVariableFbPortUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, fbPortSpecifier)))
            {
                GlobalVariableFbPortUsage usage = new GlobalVariableFbPortUsage();
                // The id is set after Add, so the collection change and its undo record see the
                // usage with its default id, and the usage is already linked here when the id is
                // set. If CanChange refuses, Add throws and the method does not return.
                this.Add(usage);
                usage.FbPortId = fbPortSpecifier.FbPortId;
                return true;
            }
            return false;
        }


        /// <summary>
        /// <para>Adds a z-Bus group assignment, respectively usage.</para>
        /// </summary>
        public bool AddUsage(IGroupPortSpecifier groupPortSpecifier)
        {
            // Same rule as the FB port overload, checked only against existing group port usages.
            if((this.IsAssignment == groupPortSpecifier.TargetAssignsValueToVariable)
                && !this.OfType<GlobalVariableGroupPortUsage>().Any<GlobalVariableGroupPortUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, groupPortSpecifier)))
            {
                GlobalVariableGroupPortUsage usage = new GlobalVariableGroupPortUsage();
                this.Add(usage);
                usage.GroupPortId = groupPortSpecifier.GroupPortId;
                return true;
            }
            return false;
        }


        /// <summary>
        /// <para>Adds an SDS alias device I/O assignment, respectively usage.</para>
        /// </summary>
        public bool AddUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            if((this.IsAssignment == aliasDeviceIoSpecifier.TargetAssignsValueToVariable)
                && !this.OfType<GlobalVariableAliasDeviceIoUsage>().Any<GlobalVariableAliasDeviceIoUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, aliasDeviceIoSpecifier)))
            {
                GlobalVariableAliasDeviceIoUsage usage = new GlobalVariableAliasDeviceIoUsage();
                // As in the other overloads the usage is added first, and the three ids are then
                // copied from the specifier.
                this.Add(usage);
                usage.SdsId = aliasDeviceIoSpecifier.SdsId;
                usage.ChannelId = aliasDeviceIoSpecifier.ChannelId;
                usage.FunctionId = aliasDeviceIoSpecifier.FunctionId;
                return true;
            }
            return false;
        }


        /// <summary>
        /// <para>Removes a z-Bus group assignment, respectively usage.</para>
        /// </summary>
        public bool RemoveUsage(IFbPortSpecifier fbPortSpecifier)
        {
            // Matches are copied into a list first because removing while enumerating the
            // collection would throw. Every match is removed, duplicates included, and the result
            // tells whether any was found.
            List<GlobalVariableFbPortUsage> usages = this.OfType<GlobalVariableFbPortUsage>().Where<GlobalVariableFbPortUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, fbPortSpecifier)).ToList<GlobalVariableFbPortUsage>();
            foreach (GlobalVariableFbPortUsage usage in usages)
            {
                this.Remove(usage);
            }
            return usages.Count > 0;
        }


        /// <summary>
        /// <para>Removes a z-Bus group assignment, respectively usage.</para>
        /// </summary>
        public bool RemoveUsage(IGroupPortSpecifier groupPortSpecifier)
        {
            // Same pattern as the FB port removal, for group port usages.
            List<GlobalVariableGroupPortUsage> usages = this.OfType<GlobalVariableGroupPortUsage>().Where<GlobalVariableGroupPortUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, groupPortSpecifier)).ToList<GlobalVariableGroupPortUsage>();
            foreach (GlobalVariableGroupPortUsage usage in usages)
            {
                this.Remove(usage);
            }
            return usages.Count > 0;
        }


        /// <summary>
        /// <para>Removes an SDS alias device I/O assignment, respectively usage.</para>
        /// </summary>
        public bool RemoveUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            List<GlobalVariableAliasDeviceIoUsage> usages = this.OfType<GlobalVariableAliasDeviceIoUsage>().Where<GlobalVariableAliasDeviceIoUsage>(u => UsageTargetSpecifierHelper.SpecifiesSameTarget(u, aliasDeviceIoSpecifier)).ToList<GlobalVariableAliasDeviceIoUsage>();
            foreach (GlobalVariableAliasDeviceIoUsage usage in usages)
            {
                this.Remove(usage);
            }
            return usages.Count > 0;
        }


        /// <summary>
        /// <para>Removes an assignment, respectively usage.</para>
        /// </summary>
        public bool RemoveUsage(IVariableUsage usage)
        {
            // Only GlobalVariableUsage instances can be members; any other IVariableUsage, or
            // null, returns false.
            GlobalVariableUsage sdsVariableUsage = usage as GlobalVariableUsage;
            if((null != sdsVariableUsage) && this.Contains(sdsVariableUsage))
            {
                // Remove deletes only the first occurrence, so the loop repeats until none is
                // left; an instance added twice takes two passes, each a separate recorded change.
                while(this.Contains(sdsVariableUsage))
                {
                    this.Remove(sdsVariableUsage);
                }
                return true;
            }
            return false;
        }

        #endregion


        #region Xml serialization helper methods

        /// <summary>
        /// <para>Replaces the content of this collection with clones of the usages of the specified collection.</para>
        /// </summary>
        public virtual void CopyFrom(GlobalVariableUsages copyFrom)
        {
            // Same save-and-restore of IsInitializing as the constructor, so the clear and the
            // adds pass CanChange without asking the parent.
            bool wasInitializing = this.IsInitializing;

            try
            {
                this.IsInitializing = true;
                // Clears this collection and drops the variable first. Copying from this same
                // instance therefore yields an empty collection, because the source is emptied
                // before the loop.
                this.InitDefaults();
                foreach(GlobalVariableUsage usage in copyFrom)
                {
                    // Adding what Clone returns rather than the source objects leaves the source
                    // usages' back-references alone, since every added item is repointed to this
                    // collection.
                    this.Add((GlobalVariableUsage)usage.Clone());
                }
            }
            finally
            {
                this.IsInitializing = wasInitializing;
            }
        }

        #endregion


        #region IGlobalVariableListHierarchyItem implementation

        GlobalVariableList IGlobalVariableListHierarchyItem.Root
        {
            get
            {
                // Root is found by walking up through the variable; with no variable attached it
                // is null.
                IGlobalVariableListHierarchyItem hierarchyItem = this as IGlobalVariableListHierarchyItem;
                return (null != hierarchyItem.Parent) ? hierarchyItem.Parent.Root : null;
            }
        }


        IGlobalVariableListHierarchyItem IGlobalVariableListHierarchyItem.Parent
        {
            // Changing the variable through SetVariable changes where permission queries and
            // change records go.
            get { return this.mVariable; }
        }


        IEnumerable<IGlobalVariableListHierarchyItem> IGlobalVariableListHierarchyItem.Children
        {
            // The usages are the children, so the collection itself is returned.
            get { return this; }
        }


        bool IGlobalVariableListHierarchyItem.SuccessorQueryCanChange(IGlobalVariableListHierarchyItem successor)
        {
            // Starts as false, so a collection with no parent that is neither serializing nor
            // initializing refuses every change.
            bool canChange = false;
            IGlobalVariableListHierarchyItem parent = (this as IGlobalVariableListHierarchyItem).Parent;
            // IsSerializing is checked first, then IsInitializing; either one allows the change
            // without consulting the parent.
            if(this.IsSerializing)
            {
                canChange = true;
            }
            else
            {
                if (this.IsInitializing)
                {
                    canChange = true;
                }
                else
                {
                    if (null != parent)
                    {
                        // The original successor is passed on unchanged, so the parent sees which
                        // item asked.
                        canChange = parent.SuccessorQueryCanChange(successor);
                    }
                }
            }
            return canChange;
        }


        void IGlobalVariableListHierarchyItem.SuccessorChanged(IGlobalVariableListHierarchyItem successor, ModelHierarchyItemChangedEventArgs e)
        {
            IGlobalVariableListHierarchyItem parent = (this as IGlobalVariableListHierarchyItem).Parent;
            // With no variable attached, the change record is not passed anywhere.
            if (null != parent)
            {
                parent.SuccessorChanged(successor, e);
            }
        }

        #endregion
    } 
}
