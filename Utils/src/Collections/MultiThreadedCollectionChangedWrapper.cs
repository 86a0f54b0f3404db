/*
 * Wraps a collection that raises CollectionChanged and re-raises its collection and property
 * change events to each subscriber on the Dispatcher of the thread that subscribed, so subscribers
 * receive changes made on other threads on their own thread. The wrapper listens to the wrapped
 * collection through the weak event managers and keeps each subscriber with its Dispatcher in two
 * locked dictionaries. All IList, IList<T> and ICollection members pass straight to the wrapped
 * collection by casting it, so that collection must implement the interface used, or the cast
 * throws InvalidCastException. Events are raised with the wrapper, not the wrapped collection, as
 * sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections
{
    public class MultiThreadedCollectionChangedWrapper<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged, IWeakEventListener
    {
        /// <summary>
        /// Set once in the constructor; the events this collection raises are the ones re-raised.
        /// </summary>
        private INotifyCollectionChanged mWrappedCollection;
        /// <summary>
        /// Maps each subscribed handler to the Dispatcher of the subscribing thread, or to null
        /// when that thread has none; the dictionary object itself also serves as the lock.
        /// </summary>
        private Dictionary<NotifyCollectionChangedEventHandler, Dispatcher> mNotifyCollectionChangedEventHandlers;
        private Dictionary<PropertyChangedEventHandler, Dispatcher> mPropertyChangedEventHandlers;

        protected INotifyCollectionChanged WrappedCollection
        {
            get { return mWrappedCollection; }
        }
        /// <summary>
        /// A copy taken under the lock, so handlers may subscribe or unsubscribe on any thread, or
        /// from a handler, while the copy is enumerated.
        /// </summary>
        protected Dictionary<NotifyCollectionChangedEventHandler, Dispatcher> NotifyCollectionChangedEventHandlers
        {
            get { lock (mNotifyCollectionChangedEventHandlers) { return new Dictionary<NotifyCollectionChangedEventHandler, Dispatcher>(mNotifyCollectionChangedEventHandlers); } }
        }
        protected Dictionary<PropertyChangedEventHandler, Dispatcher> PropertyChangedEventHandlers
        {
            get { lock (mPropertyChangedEventHandlers) { return new Dictionary<PropertyChangedEventHandler, Dispatcher>(mPropertyChangedEventHandlers); } }
        }
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Dictionary.Add throws ArgumentException if an equal delegate is already subscribed,
            // so a handler can be added only once, and removing an unknown handler does nothing.
            // Dispatcher.FromThread returns null on a thread without a Dispatcher, and such a
            // handler is later called directly on the raising thread.
            add { lock (mNotifyCollectionChangedEventHandlers) { mNotifyCollectionChangedEventHandlers.Add(value, Dispatcher.FromThread(System.Threading.Thread.CurrentThread)); } }
            remove { lock (mNotifyCollectionChangedEventHandlers) { mNotifyCollectionChangedEventHandlers.Remove(value); } }
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { lock (mPropertyChangedEventHandlers) { mPropertyChangedEventHandlers.Add(value, Dispatcher.FromThread(System.Threading.Thread.CurrentThread)); } }
            remove { lock (mPropertyChangedEventHandlers) { mPropertyChangedEventHandlers.Remove(value); } }
        }

        #region Constructor/Destructor

        public MultiThreadedCollectionChangedWrapper(INotifyCollectionChanged collectionToWrap)
            : base()
        {
            if (null == collectionToWrap)
            {
                throw new ArgumentNullException("collectionToWrap");
            }

            mWrappedCollection = collectionToWrap;
            mNotifyCollectionChangedEventHandlers = new Dictionary<NotifyCollectionChangedEventHandler, Dispatcher>();
            mPropertyChangedEventHandlers = new Dictionary<PropertyChangedEventHandler, Dispatcher>();

            // The weak event managers hold this wrapper only weakly, so subscribing here does not
            // keep it alive as long as the wrapped collection. Property changes are listened to
            // only when the wrapped collection also raises PropertyChanged, and String.Empty
            // subscribes to every property name.
            CollectionChangedEventManager.AddListener((INotifyCollectionChanged)mWrappedCollection, this);
            if (mWrappedCollection is INotifyPropertyChanged)
            {
                PropertyChangedEventManager.AddListener((INotifyPropertyChanged)mWrappedCollection, this, String.Empty);
            }
        }

        /// <summary>
        /// Unregisters the same listeners the constructor added, once the wrapper is collected.
        /// </summary>
        ~MultiThreadedCollectionChangedWrapper()
        {
            CollectionChangedEventManager.RemoveListener((INotifyCollectionChanged)mWrappedCollection, this);
            if (mWrappedCollection is INotifyPropertyChanged)
            {
                PropertyChangedEventManager.RemoveListener((INotifyPropertyChanged)mWrappedCollection, this, String.Empty);
            }
        }

        #endregion

        #region IWeakEventListener Members

        /// <summary>
        /// Forwards only collection events and property events whose sender is the wrapped
        /// collection, matched by reference; any other event returns false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager) &&
                mWrappedCollection == sender as INotifyCollectionChanged)
            {
                OnWrappedCollectionChanged(sender, e as NotifyCollectionChangedEventArgs);
                return (true);
            }
            if (managerType == typeof(PropertyChangedEventManager) &&
                mWrappedCollection is INotifyPropertyChanged &&
                (INotifyPropertyChanged)(mWrappedCollection as INotifyPropertyChanged) == (sender as INotifyPropertyChanged))
            {
                OnWrappedPropertyChanged(sender, e as PropertyChangedEventArgs);
                return (true);
            }

            return (false);
        }

        #endregion

        #region On collection changed methods

        protected virtual void OnWrappedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Dispatcher.Invoke is synchronous, so the raising thread waits for each handler to
            // finish on its own thread before the next is called, and all subscribers have seen
            // this change before the method returns.
            foreach (var kvp in NotifyCollectionChangedEventHandlers)
            {
                // Each lambda captures this iteration's pair and passes the wrapper as sender.
                Action<NotifyCollectionChangedEventArgs> invokeCallback = (args) => kvp.Key(this, args);
                if (null != kvp.Value)
                {
                    kvp.Value.Invoke(invokeCallback, DispatcherPriority.DataBind, e);
                }
                else
                {
                    invokeCallback(e);
                }
            }
        }

        protected virtual void OnWrappedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var kvp in PropertyChangedEventHandlers)
            {
                Action<PropertyChangedEventArgs> invokeCallback = (args) => kvp.Key(this, args);
                if (null != kvp.Value)
                {
                    // Unlike collection changes, property changes are queued with BeginInvoke and
                    // this loop does not wait for them, so a handler may run after later changes
                    // have been made.
                    kvp.Value.BeginInvoke(invokeCallback, DispatcherPriority.DataBind, e);
                }
                else
                {
                    invokeCallback(e);
                }
            }
        }

        #endregion

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return (((IList<T>)mWrappedCollection).IndexOf(item));
        }

        /// <summary>
        /// Changes go to the wrapped collection on the calling thread; the events they cause come
        /// back through ReceiveWeakEvent and are re-raised from there.
        /// </summary>
        public void Insert(int index, T item)
        {
            ((IList<T>)mWrappedCollection).Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            ((IList<T>)mWrappedCollection).RemoveAt(index);
        }

        public T this[int index]
        {
            get { return (((IList<T>)mWrappedCollection)[index]); }
            set { ((IList<T>)mWrappedCollection)[index] = value; }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            ((ICollection<T>)mWrappedCollection).Add(item);
        }

        public void Clear()
        {
            ((ICollection<T>)mWrappedCollection).Clear();
        }

        public bool Contains(T item)
        {
            return (((ICollection<T>)mWrappedCollection).Contains(item));
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ((ICollection<T>)mWrappedCollection).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return (((ICollection<T>)mWrappedCollection).Count); }
        }

        public bool IsReadOnly
        {
            get { return (((ICollection<T>)mWrappedCollection).IsReadOnly); }
        }

        public bool Remove(T item)
        {
            return (((ICollection<T>)mWrappedCollection).Remove(item));
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return (((IEnumerable<T>)mWrappedCollection).GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (((IEnumerable)mWrappedCollection).GetEnumerator());
        }

        #endregion

        #region IList Members

        public int Add(object value)
        {
            return (((IList)mWrappedCollection).Add(value));
        }

        public bool Contains(object value)
        {
            return (((IList)mWrappedCollection).Contains(value));
        }

        public int IndexOf(object value)
        {
            return (((IList)mWrappedCollection).IndexOf(value));
        }

        public void Insert(int index, object value)
        {
            ((IList)mWrappedCollection).Insert(index, value);
        }

        public bool IsFixedSize
        {
            get { return (((IList)mWrappedCollection).IsFixedSize); }
        }

        public void Remove(object value)
        {
            ((IList)mWrappedCollection).Remove(value);
        }

        object IList.this[int index]
        {
            get { return (((IList)mWrappedCollection)[index]); }
            set { ((IList)mWrappedCollection)[index] = value; }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            ((ICollection)mWrappedCollection).CopyTo(array, index);
        }

        /// <summary>
        /// IsSynchronized and SyncRoot cast to IList, not ICollection, so the wrapped collection
        /// needs IList for these two.
        /// </summary>
        public bool IsSynchronized
        {
            get { return (((IList)mWrappedCollection).IsSynchronized); }
        }

        public object SyncRoot
        {
            get { return (((IList)mWrappedCollection).SyncRoot); }
        }

        #endregion
    }
}
