using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{


    /// <summary>
    /// Converter that converts a LinkedElementCollection to an observable collection.
    /// </summary>
    /// <typeparam name="T">Generic type parameter that has to be convertible to a LinkedElementCollection.</typeparam>
    public class LinkedElementCollectionToWrapperConverter<T> : System.Windows.Data.IValueConverter where T : Microsoft.VisualStudio.Modeling.ModelElement
    {
        #region IValueConverter Members
        /// <summary>
        /// Wraps the value in a LinkedCollectionWrapper of the given type if it is a LinkedElementCollection and the target type is a LinkedCollectionWrapper.
        /// </summary>
        /// <param name="value">The value to wrap.</param>
        /// <param name="targetType">The type to wrap the value in, has to be a LinkedCollectionWrapper.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>The value wrapped in a LinkedCollectionWrapper if it was a LinkedElementCollection and targetType was a LinkedCollectionWrapper.</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The target type must accept the wrapper, so bindings to object, IList, IBindingList
            // or INotifyCollectionChanged all get a wrapper. A target of the concrete
            // LinkedElementCollection type falls through unchanged.
            if (value != null && value is Microsoft.VisualStudio.Modeling.LinkedElementCollection<T> && targetType.IsAssignableFrom(typeof(LinkedElementCollectionWrapper<T>)))
            {
                // Each call builds a new wrapper, and each wrapper registers its own three weak
                // listeners on the same collection. Re-evaluating a binding therefore produces a
                // separate wrapper instance rather than reusing one.
                return new LinkedElementCollectionWrapper<T>(value as Microsoft.VisualStudio.Modeling.LinkedElementCollection<T>);
            }
            else
            {
                // Anything that is not a matching collection is returned as is, including null, so
                // the converter can sit on any binding without breaking it.
                return value;
            }
        }

        /// <summary>
        /// Not supported!
        /// Wouldn't make sense, as the source type is known.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Not applicable.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way. Bindings using it must not be TwoWay or OneWayToSource, or
            // the push back to the source throws.
            throw new System.NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Converter that converts a LinkedElementCollection to an observable collection of VariableUsages.
    /// </summary>
    public class VariableUsagesWrapperConverter : LinkedElementCollectionToWrapperConverter<VariableUsage>
	{ }

    /// <summary>
    /// Wrapper collection that implements IBindingList so a LinkedElementCollection can be used in a WPF binding as ObservableCollection.
    /// This is a customer driven issue because this is not possible currently because LinkedElementCollection doesn't implement e.g. INotifyCollectionChanged!
    /// </summary>
    /// <typeparam name="T">The type of the objects in the collection.</typeparam>
    public class LinkedElementCollectionWrapper<T> : System.ComponentModel.IBindingList, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable,
        System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.Generic.IList<T>,
        System.Collections.Specialized.INotifyCollectionChanged, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IRaiseItemChangedEvents where T : Microsoft.VisualStudio.Modeling.ModelElement
    {
        #region Members, private accessors.
        // Weak event listeners to avoid any allocation.
        private System.Windows.IWeakEventListener mListChangedWeakEventListener;
        /// <summary>
        /// WeakEventManager references its listeners weakly. These fields are the only strong
        /// references to the listener objects, so they must live as long as the wrapper; otherwise
        /// the listeners would be collected and forwarding would stop silently.
        /// </summary>
        private System.Windows.IWeakEventListener mCollectionChangedWeakEventListener;
        private System.Windows.IWeakEventListener mPropertyChangedWeakEventListener;

        /// <summary>
        /// Gets the wrapped LinkedElementCollection.
        /// </summary>
        public Microsoft.VisualStudio.Modeling.LinkedElementCollection<T> Wrapped { get; private set; }
        #endregion

        #region Construction and destruction.
        /// <summary>
        /// Initializes a new instance of the LinkedElementCollectionWrapper class.
        /// </summary>
        /// <param name="toWrap">The LinkedElementCollection that this instance should wrap.</param>
        public LinkedElementCollectionWrapper(Microsoft.VisualStudio.Modeling.LinkedElementCollection<T> toWrap)
        {
            // Checked before anything is assigned or registered, so a failed construction leaves
            // no listener attached to any manager.
            if (object.ReferenceEquals(toWrap, null))
            {
                throw new System.ArgumentNullException("toWrap");
            }

            // Wrapped must be set before the listeners are built. Each listener captures it as the
            // only sender it accepts, and the handlers compare against it.
            this.Wrapped = toWrap;

            // Create weak event handlers.
            this.mListChangedWeakEventListener =
                new WeakEventListener<BindingListWeakEventManager, System.ComponentModel.ListChangedEventArgs>(
                    this.Wrapped, this.Wrapped_ListChanged);
            // Each listener pairs one manager type with one event-args type. ReceiveWeakEvent only
            // dispatches when both match, so the three listeners cannot receive each other's
            // events.
            this.mCollectionChangedWeakEventListener =
                new WeakEventListener<NotifyCollectionChangedWeakEventManager, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(
                    this.Wrapped, this.Wrapped_CollectionChanged);
            this.mPropertyChangedWeakEventListener =
                new WeakEventListener<NotifyPropertyChangedWeakEventManager, System.ComponentModel.PropertyChangedEventArgs>(
                    this.Wrapped, this.Wrapped_PropertyChanged);

            // Register all event listeners.
            BindingListWeakEventManager.AddListener((System.ComponentModel.IBindingList)this.Wrapped,
                this.mListChangedWeakEventListener);
            // The casts rely on LinkedElementCollection implementing all three notification
            // interfaces; they are resolved at run time, not by the compiler.
            NotifyCollectionChangedWeakEventManager.AddListener(
                (System.Collections.Specialized.INotifyCollectionChanged)this.Wrapped,
                this.mCollectionChangedWeakEventListener);
            NotifyPropertyChangedWeakEventManager.AddListener(
                (System.ComponentModel.INotifyPropertyChanged)this.Wrapped,
                this.mPropertyChangedWeakEventListener);
        }

        /// <summary>
        /// Finalize the object before the garbage collector removes it.
        /// </summary>
        ~LinkedElementCollectionWrapper()
        {
            // Remove all event listeners.
            NotifyPropertyChangedWeakEventManager.RemoveListener(
                (System.ComponentModel.INotifyPropertyChanged)this.Wrapped,
                this.mPropertyChangedWeakEventListener);
            // Listeners are removed in the reverse order of registration, with the same source and
            // listener instances that were added, so each manager finds the exact pair it stored.
            NotifyCollectionChangedWeakEventManager.RemoveListener(
                (System.Collections.Specialized.INotifyCollectionChanged)this.Wrapped,
                this.mCollectionChangedWeakEventListener);
            BindingListWeakEventManager.RemoveListener((System.ComponentModel.IBindingList)this.Wrapped,
                this.mListChangedWeakEventListener);

            // Destroy all event handlers.
            this.mListChangedWeakEventListener = null;
            // The listener fields are cleared only after all three removals, because each removal
            // still needs its listener reference.
            this.mCollectionChangedWeakEventListener = null;
            this.mPropertyChangedWeakEventListener = null;
        }
        #endregion

        #region IBindingList Members
        /// <summary>
        /// Forwards the ListChanged event of the wrapped object.
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        /// <summary>
        /// Flag that indicates whether the contents of the collection may be modified.
        /// </summary>
        public bool AllowNew { get { return ((System.ComponentModel.IBindingList)this.Wrapped).AllowNew; } }
        /// <summary>
        /// Flag that indicates whether the contents of the collection items may be modified.
        /// </summary>
        public bool AllowEdit { get { return ((System.ComponentModel.IBindingList)this.Wrapped).AllowEdit; } }
        /// <summary>
        /// Flag that indicates whether objects can be removed from the collection.
        /// </summary>
        public bool AllowRemove { get { return ((System.ComponentModel.IBindingList)this.Wrapped).AllowRemove; } }
        /// <summary>
        /// Flag that indicates whether the collection contents are dynamic and event notifications will be raised whenever the collection contents change.
        /// </summary>
        public bool SupportsChangeNotification { get { return ((System.ComponentModel.IBindingList)this.Wrapped).SupportsChangeNotification; } }
        /// <summary>
        /// Flag that indicates whether the collection supports indexed searches.
        /// </summary>
        public bool SupportsSearching { get { return ((System.ComponentModel.IBindingList)this.Wrapped).SupportsSearching; } }
        /// <summary>
        /// Flag that indicates whether the collection supports custom sorting.
        /// </summary>
        public bool SupportsSorting { get { return ((System.ComponentModel.IBindingList)this.Wrapped).SupportsSorting; } }
        /// <summary>
        /// Flag that indicates whether the collection is sorted using the ApplySort method.
        /// </summary>
        public bool IsSorted { get { return ((System.ComponentModel.IBindingList)this.Wrapped).IsSorted; } }
        /// <summary>
        /// Gets the property descriptor that is used for sorting the list if sorting is implemented.
        /// </summary>
        public System.ComponentModel.PropertyDescriptor SortProperty { get { return ((System.ComponentModel.IBindingList)this.Wrapped).SortProperty; } }
        /// <summary>
        /// Gets the direction the list is sorted.
        /// </summary>
        public System.ComponentModel.ListSortDirection SortDirection { get { return ((System.ComponentModel.IBindingList)this.Wrapped).SortDirection; } }

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <returns>Each call to AddNew does not result in a new object being added to the list.</returns>
        public object AddNew()
        {
            // Pure forwarding. Any change this causes in the wrapped collection reaches binding
            // clients through the forwarded ListChanged or CollectionChanged events, not from
            // here.
            return ((System.ComponentModel.IBindingList)this.Wrapped).AddNew();
        }

        /// <summary>
        /// Adds the PropertyDescriptor to the indexes used for searching.
        /// </summary>
        /// <param name="property">The PropertyDescriptor to add to the indexes used for searching.</param>
        public void AddIndex(System.ComponentModel.PropertyDescriptor property)
        {
            ((System.ComponentModel.IBindingList)this.Wrapped).AddIndex(property);
        }

        /// <summary>
        /// Sorts the list based on a PropertyDescriptor and a ListSortDirection.
        /// </summary>
        /// <param name="property">The PropertyDescriptor to sort by.</param>
        /// <param name="direction">One of the ListSortDirection values.</param>
        public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            ((System.ComponentModel.IBindingList)this.Wrapped).ApplySort(property, direction);
        }

        /// <summary>
        /// Searches for the index of the item that has the specified PropertyDescriptor value.
        /// </summary>
        /// <param name="property">The PropertyDescriptor to search on.</param>
        /// <param name="key">The value of the property parameter to search for.</param>
        /// <returns>The index of the item that has the specified property value.</returns>
        public int Find(System.ComponentModel.PropertyDescriptor property, object key)
        {
            return ((System.ComponentModel.IBindingList)this.Wrapped).Find(property, key);
        }

        /// <summary>
        /// Removes the PropertyDescriptor from the indexes used for searching.
        /// </summary>
        /// <param name="property">The PropertyDescriptor to remove from the indexes used for searching.</param>
        public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
        {
            ((System.ComponentModel.IBindingList)this.Wrapped).RemoveIndex(property);
        }

        /// <summary>
        /// Removes any sort applied using ApplySort.
        /// </summary>
        public void RemoveSort()
        {
            ((System.ComponentModel.IBindingList)this.Wrapped).RemoveSort();
        }
        #endregion

        #region ICollection<T> Members
        // Fordwarding members.
        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly { get { return ((System.Collections.Generic.ICollection<T>)this.Wrapped).IsReadOnly; } }
        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The object to add to the collection.</param>
        public void Add(T item) { ((System.Collections.Generic.ICollection<T>)this.Wrapped).Add(item); }
        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear() { ((System.Collections.Generic.ICollection<T>)this.Wrapped).Clear(); }
        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">Determines whether the collection contains a specific value.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public bool Contains(T item) { return ((System.Collections.Generic.ICollection<T>)this.Wrapped).Contains(item); }
        /// <summary>
        /// Copies the elements of the collection to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex) { ((System.Collections.Generic.ICollection<T>)this.Wrapped).CopyTo(array, arrayIndex); }
        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        /// <returns>true if item was removed from the collection; otherwise, false.</returns>
        public bool Remove(T item) { return ((System.Collections.Generic.ICollection<T>)this.Wrapped).Remove(item); }
        #endregion

        #region ICollection Members
        // Forwarding members.
        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public int Count { get { return ((System.Collections.ICollection)this.Wrapped).Count; } }
        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot { get { return ((System.Collections.ICollection)this.Wrapped).SyncRoot; } }
        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized { get { return ((System.Collections.ICollection)this.Wrapped).IsSynchronized; } }
        /// <summary>
        /// Copies the elements of the collection to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(System.Array array, int index) { ((System.Collections.ICollection)this.Wrapped).CopyTo(array, index); }
        #endregion

        #region IEnumerable<T> Members
        /// <summary>
        /// Implemented explicitly so the public GetEnumerator stays the non-generic one. The
        /// generic enumerator is only reached through an IEnumerable&lt;T&gt; reference, which LINQ
        /// uses.
        /// </summary>
        System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<T>)this.Wrapped).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator that can be used to iterate through the collection.</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Both enumerators come from the wrapped collection, so changing it while enumerating
            // behaves exactly as on the collection itself.
            return ((System.Collections.IEnumerable)this.Wrapped).GetEnumerator();
        }
        #endregion

        #region IList<T> Members
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        public T this[int index]
        {
            get
            {
                // All list members forward through an interface cast, which picks the wrapped
                // collection's implementation of that interface. Index range checks and their
                // exceptions are therefore the wrapped collection's.
                return ((System.Collections.Generic.IList<T>)this.Wrapped)[index];
            }
            set
            {
                ((System.Collections.Generic.IList<T>)this.Wrapped)[index] = value;
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>The index of item if found in the collection; otherwise, -1.</returns>
        public int IndexOf(T item)
        {
            // Returns -1 when the item is absent, as the wrapped collection reports it.
            return ((System.Collections.Generic.IList<T>)this.Wrapped).IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        public void Insert(int index, T item)
        {
            ((System.Collections.Generic.IList<T>)this.Wrapped).Insert(index, item);
        }
        #endregion

        #region IList Members
        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        public bool IsFixedSize { get { return ((System.Collections.IList)this.Wrapped).IsFixedSize; } }

        /// <summary>
        /// Explicit so the public indexer is typed T. Bindings and other non-generic callers that
        /// use IList reach this object-typed indexer instead.
        /// </summary>
        object System.Collections.IList.this[int index]
        {
            get
            {
                return ((System.Collections.IList)this.Wrapped)[index];
            }
            set
            {
                ((System.Collections.IList)this.Wrapped)[index] = value;
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="value">The object to add to the collection.</param>
        /// <returns>The position into which the new element was inserted, or -1 to indicate that the item was not inserted into the collection,</returns>
        public int Add(object value)
        {
            // Values not of type T are passed to the wrapped collection unchecked; it decides
            // whether to accept or reject them.
            return ((System.Collections.IList)this.Wrapped).Add(value);
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>true if the value parameter is found in the collection; otherwise, false.</returns>
        public bool Contains(object value)
        {
            return ((System.Collections.IList)this.Wrapped).Contains(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>The index of value if found in the collection; otherwise, -1.</returns>
        public int IndexOf(object value)
        {
            return ((System.Collections.IList)this.Wrapped).IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The object to insert into the System.Collections.IList.</param>
        public void Insert(int index, object value)
        {
            ((System.Collections.IList)this.Wrapped).Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the System.Collections.IList.
        /// </summary>
        /// <param name="value">The object to remove from the System.Collections.IList.</param>
        public void Remove(object value)
        {
            ((System.Collections.IList)this.Wrapped).Remove(value);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            ((System.Collections.IList)this.Wrapped).RemoveAt(index);
        }
        #endregion

        #region INotifyCollectionChanged
        /// <summary>
        /// Occurs when an item is added, removed, changed, moved, or the entire list is refreshed.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IRaiseItemChangedEvents

        /// <summary>
        /// Gets a value indicating whether the IBindingList raises ListChanged events as a result of property changes to an item in the list.
        /// </summary>
        public bool RaisesItemChangedEvents
        {
            // This does not look at the wrapper's own forwarding; the answer is whatever the
            // wrapped collection reports.
            get { return ((System.ComponentModel.IRaiseItemChangedEvents)this.Wrapped).RaisesItemChangedEvents; }
        }
        #endregion

        #region Event handlers.
        // Event handlers that forward the target events.
        private void Wrapped_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Only events whose sender is the wrapped collection itself are forwarded. The null
            // check skips all work, including the extra Reset below, while nobody is subscribed.
            if (object.ReferenceEquals(sender, this.Wrapped) && this.ListChanged != null)
            {
                // Forward the event.
                this.ListChanged(this, e);

                // When a transaction is committed the intermediate count should reach the committed count and the committed list has to be bound a second time
                // as it first is only in the intermediate state. This needs to be done in a BeginTransaction/Committed block.
                if (this.Wrapped.IntermediateCount == this.Wrapped.CommittedCount)
                {
                    // Once the intermediate count equals the committed count, the original event
                    // is followed by a Reset so bound views rebuild from the committed state. For
                    // example, when an add brings both counts to 3, subscribers see ItemAdded and
                    // then Reset.
                    switch (e.ListChangedType)
                    {
                        // Reset and the descriptor-change types are deliberately left out. Because
                        // of that, the Reset raised here can never trigger another Reset.
                        case System.ComponentModel.ListChangedType.ItemAdded:
                        case System.ComponentModel.ListChangedType.ItemChanged:
                        case System.ComponentModel.ListChangedType.ItemDeleted:
                        case System.ComponentModel.ListChangedType.ItemMoved:
                            // A Reset carries no item position, so both indices are -1.
                            this.ListChanged(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1, -1));
                            break;
                    }
                }
            }
        }
        private void Wrapped_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Same sender filter and subscriber check as the ListChanged handler.
            if (object.ReferenceEquals(sender, this.Wrapped) && this.CollectionChanged != null)
            {
                // Forward the event.
                this.CollectionChanged(this, e);

                // When a transaction is committed the intermediate count should reach the committed count and the committed list has to be bound a second time
                // as it first is only in the intermediate state. This needs to be done in a BeginTransaction/Committed block.
                if (this.Wrapped.IntermediateCount == this.Wrapped.CommittedCount)
                {
                    // Unlike the ListChanged path, every action is followed by a Reset here,
                    // including a forwarded Reset. When the counts are equal, subscribers
                    // therefore always get two notifications per change.
                    this.CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                }
            }
        }
        private void Wrapped_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property changes are only forwarded. They never add a Reset, so they do not depend
            // on the transaction counts.
            if (object.ReferenceEquals(sender, this.Wrapped) && this.PropertyChanged != null)
            {
                // Forward the event.
                this.PropertyChanged(this, e);
            }
        }
        #endregion

        #region Nested classes types.
        /// <summary>
        /// Weak event listener that should be fully optimized and doesn't allocate any memory but uses generics and only has to assign two references.
        /// </summary>
        private sealed class WeakEventListener<TManager, TEventArgs> : System.Windows.IWeakEventListener
            where TManager : System.Windows.WeakEventManager where TEventArgs : System.EventArgs
        {
            #region Members
            // Members are limited to two reference to avoid any allocations.
            private System.EventHandler<TEventArgs> mEventHandler;
            /// <summary>
            /// The sender is kept only to compare identity in ReceiveWeakEvent. It holds the
            /// wrapped collection strongly for the listener's lifetime.
            /// </summary>
            private object mSender;
            #endregion

            /// <summary>
            /// Initializes a new instance of the WeakEventListener class.
            /// </summary>
            /// <param name="sender">The sender that should send events to the event handler.</param>
            /// <param name="eventHandler">The event handler to receive events from the sender.</param>
            public WeakEventListener(object sender, System.EventHandler<TEventArgs> eventHandler)
            {
                // Both references are required up front, so ReceiveWeakEvent never has to handle
                // null.
                if (object.ReferenceEquals(sender, null))
                {
                    throw new System.ArgumentNullException("sender");
                }
                if (object.ReferenceEquals(eventHandler, null))
                {
                    throw new System.ArgumentNullException("eventHandler");
                }

                this.mSender = sender;
                this.mEventHandler = eventHandler;
            }

            #region IWeakEventListener Members
            public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
            {
                // All three conditions must hold: the event comes from this listener's manager
                // type, it carries the expected args type, and it comes from the captured sender,
                // compared by reference. Any other event is reported as not handled.
                if (managerType == typeof(TManager) && e is TEventArgs && sender == this.mSender)
                {
                    // The `is` test above guarantees that the `as` cast here yields a non-null
                    // TEventArgs.
                    this.mEventHandler(sender, e as TEventArgs);
                    return true;
                }
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Generic binding list weak event manager that manages events of the type ListChanged.
        /// </summary>
        private sealed class BindingListWeakEventManager : System.Windows.WeakEventManager
        {
            #region Construction
            // Private constructor.
            private BindingListWeakEventManager()
            {
                // Do nothing.
            }
            #endregion

            #region Public API.
            /// <summary>
            /// Adds the specified event listener for the given source.
            /// </summary>
            /// <param name="source">The source for which to add the event listener.</param>
            /// <param name="listener">The event listener to add.</param>
            public static void AddListener(System.ComponentModel.IBindingList source, System.Windows.IWeakEventListener listener)
            {
                // Argument checks happen before the manager is fetched, so invalid calls never
                // create or register a manager.
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                // A source's event is hooked through StartListening only when its first listener
                // is added, and unhooked when its last one is removed.
                BindingListWeakEventManager.CurrentManager.ProtectedAddListener(source, listener);
            }

            /// <summary>
            /// Removes the specified listener for the specified source.
            /// </summary>
            /// <param name="source">The source for which to remove the event listener.</param>
            /// <param name="listener">The event listener to remove.</param>
            public static void RemoveListener(System.ComponentModel.IBindingList source, System.Windows.IWeakEventListener listener)
            {
                // A null source or listener throws here as well, so the finalizer's removals
                // depend on Wrapped and the listener fields still being set.
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                BindingListWeakEventManager.CurrentManager.ProtectedRemoveListener(source, listener);
            }
            #endregion

            #region Private methods and members.
            /// <summary>
            /// The manager is created lazily and registered for its own type. WeakEventManager
            /// keeps current managers per dispatcher thread, so each UI thread gets its own
            /// instance.
            /// </summary>
            private static BindingListWeakEventManager CurrentManager
            {
                get
                {
                    System.Type type = typeof(BindingListWeakEventManager);
                    // GetCurrentManager returns null until a manager has been set for this type on
                    // the current thread.
                    BindingListWeakEventManager manager = (BindingListWeakEventManager)System.Windows.WeakEventManager.GetCurrentManager(type);
                    if (object.ReferenceEquals(manager, null))
                    {
                        manager = new BindingListWeakEventManager();
                        // Registering the new instance makes later calls return the same manager,
                        // so listeners added and removed on one thread share one table.
                        System.Windows.WeakEventManager.SetCurrentManager(type, manager);
                    }
                    return manager;
                }
            }

            // Virtual methods of the weak event manager.
            protected override void StartListening(object source)
            {
                ((System.ComponentModel.IBindingList)source).ListChanged += this.OnListChanged;
            }

            /// <summary>
            /// The handler must be the same delegate target that StartListening attached, which is
            /// why both use this.OnListChanged on the single manager instance.
            /// </summary>
            protected override void StopListening(object source)
            {
                ((System.ComponentModel.IBindingList)source).ListChanged -= this.OnListChanged;
            }

            /// <summary>
            /// DeliverEvent passes the event to every listener registered for this sender. Each
            /// listener then filters by manager type, args type and sender.
            /// </summary>
            private void OnListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
            {
                this.DeliverEvent(sender, e);
            }
            #endregion
        }

        /// <summary>
        /// Generic notify collection changed weak event manager that manages events of the type CollectionChanged.
        /// </summary>
        private sealed class NotifyCollectionChangedWeakEventManager : System.Windows.WeakEventManager
        {
            #region Construction
            // Private constructor.
            private NotifyCollectionChangedWeakEventManager()
            {
                // Do nothing.
            }
            #endregion

            #region Public API.
            /// <summary>
            /// Adds the specified event listener for the given source.
            /// </summary>
            /// <param name="source">The source for which to add the event listener.</param>
            /// <param name="listener">The event listener to add.</param>
            public static void AddListener(System.Collections.Specialized.INotifyCollectionChanged source, System.Windows.IWeakEventListener listener)
            {
                // Same checks and lazy manager as the ListChanged manager, but for
                // CollectionChanged.
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                NotifyCollectionChangedWeakEventManager.CurrentManager.ProtectedAddListener(source, listener);
            }

            /// <summary>
            /// Removes the specified listener for the specified source.
            /// </summary>
            /// <param name="source">The source for which to remove the event listener.</param>
            /// <param name="listener">The event listener to remove.</param>
            public static void RemoveListener(System.Collections.Specialized.INotifyCollectionChanged source, System.Windows.IWeakEventListener listener)
            {
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                NotifyCollectionChangedWeakEventManager.CurrentManager.ProtectedRemoveListener(source, listener);
            }
            #endregion

            #region Private methods and members.
            /// <summary>
            /// Kept separate from the other managers so each event type has its own listener table
            /// and its own StartListening and StopListening hooks.
            /// </summary>
            private static NotifyCollectionChangedWeakEventManager CurrentManager
            {
                get
                {
                    System.Type type = typeof(NotifyCollectionChangedWeakEventManager);
                    NotifyCollectionChangedWeakEventManager manager = (NotifyCollectionChangedWeakEventManager)System.Windows.WeakEventManager.GetCurrentManager(type);
                    if (object.ReferenceEquals(manager, null))
                    {
                        manager = new NotifyCollectionChangedWeakEventManager();
                        System.Windows.WeakEventManager.SetCurrentManager(type, manager);
                    }
                    return manager;
                }
            }

            // Virtual methods of the weak event manager.
            protected override void StartListening(object source)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)source).CollectionChanged += this.OnCollectionChanged;
            }

            protected override void StopListening(object source)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)source).CollectionChanged -= this.OnCollectionChanged;
            }

            /// <summary>
            /// Delivered to every listener registered for this sender; WeakEventListener keeps only
            /// the ones whose manager type is this one.
            /// </summary>
            private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                this.DeliverEvent(sender, e);
            }
            #endregion
        }

        /// <summary>
        /// Generic property changed weak event manager that manages events of the type PropertyChanged.
        /// </summary>
        private sealed class NotifyPropertyChangedWeakEventManager : System.Windows.WeakEventManager
        {
            #region Construction
            // Private constructor.
            private NotifyPropertyChangedWeakEventManager()
            {
                // Do nothing.
            }
            #endregion

            #region Public API.
            /// <summary>
            /// Adds the specified event listener for the given source.
            /// </summary>
            /// <param name="source">The source for which to add the event listener.</param>
            /// <param name="listener">The event listener to add.</param>
            public static void AddListener(System.ComponentModel.INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
            {
                // Same checks and lazy manager pattern as above, but for PropertyChanged.
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                NotifyPropertyChangedWeakEventManager.CurrentManager.ProtectedAddListener(source, listener);
            }

            /// <summary>
            /// Removes the specified listener for the specified source.
            /// </summary>
            /// <param name="source">The source for which to remove the event listener.</param>
            /// <param name="listener">The event listener to remove.</param>
            public static void RemoveListener(System.ComponentModel.INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
            {
                if (object.ReferenceEquals(source, null))
                {
                    throw new System.ArgumentNullException("source");
                }
                if (object.ReferenceEquals(listener, null))
                {
                    throw new System.ArgumentNullException("listener");
                }

                NotifyPropertyChangedWeakEventManager.CurrentManager.ProtectedRemoveListener(source, listener);
            }
            #endregion

            #region Private methods and members.
            /// <summary>
            /// One instance per thread, created on first use. The static AddListener and
            /// RemoveListener only ever go through this property.
            /// </summary>
            private static NotifyPropertyChangedWeakEventManager CurrentManager
            {
                get
                {
                    System.Type type = typeof(NotifyPropertyChangedWeakEventManager);
                    NotifyPropertyChangedWeakEventManager manager = (NotifyPropertyChangedWeakEventManager)System.Windows.WeakEventManager.GetCurrentManager(type);
                    if (object.ReferenceEquals(manager, null))
                    {
                        manager = new NotifyPropertyChangedWeakEventManager();
                        System.Windows.WeakEventManager.SetCurrentManager(type, manager);
                    }
                    return manager;
                }
            }

            // Virtual methods of the weak event manager.
            protected override void StartListening(object source)
            {
                ((System.ComponentModel.INotifyPropertyChanged)source).PropertyChanged += this.OnPropertyChanged;
            }

            protected override void StopListening(object source)
            {
                ((System.ComponentModel.INotifyPropertyChanged)source).PropertyChanged -= this.OnPropertyChanged;
            }

            /// <summary>
            /// Property change events of the wrapped collection arrive here, not those of its
            /// elements.
            /// </summary>
            private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                this.DeliverEvent(sender, e);
            }
            #endregion
        }
        #endregion
    }
}
