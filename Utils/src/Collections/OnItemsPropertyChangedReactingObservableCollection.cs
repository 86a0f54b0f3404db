/*
 * An ObservableCollection whose items raise PropertyChanged, turning any item property change into
 * a Replace CollectionChanged event that carries the item as both old and new value at its index,
 * so listeners that watch only collection changes also see item edits. Initialize listens weakly
 * to the items present at construction and hooks the collection's own CollectionChanged to follow
 * items added and removed later. ReceiveWeakEvent routes each item event into
 * Item_PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections
{
    public class OnItemsPropertyChangedReactingObservableCollection<T> : ObservableCollection<T>, IWeakEventListener
        where T : INotifyPropertyChanged
    {
        #region Constructors / Destructor

        public OnItemsPropertyChangedReactingObservableCollection()
            : base()
        {
            Initialize();
        }

        public OnItemsPropertyChangedReactingObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            Initialize();
        }

        public OnItemsPropertyChangedReactingObservableCollection(List<T> list)
            : base(list)
        {
            Initialize();
        }

        /// <summary>
        /// Unregisters the item listeners for the items still in the collection when it is
        /// collected.
        /// </summary>
        ~OnItemsPropertyChangedReactingObservableCollection()
        {
            foreach (var item in this)
            {
                PropertyChangedEventManager.RemoveListener((INotifyPropertyChanged)item, this, String.Empty);
            }
        }

        #endregion

        #region Initialization

        protected void Initialize()
        {
            // Keeps listener registration in step with adds, removes and replacements by reading
            // OldItems and NewItems of each change.
            this.CollectionChanged += new NotifyCollectionChangedEventHandler(PassTroughPropertyChangedObservableCollection_CollectionChanged);

            foreach (var item in this)
            {
                PropertyChangedEventManager.AddListener((INotifyPropertyChanged)item, this, String.Empty);
            }
        }

        #endregion

        #region Event handlers / callbacks

        protected void PassTroughPropertyChangedObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (null != e.OldItems)
            {
                foreach (T item in e.OldItems)
                {
                    PropertyChangedEventManager.RemoveListener((INotifyPropertyChanged)item, this, String.Empty);
                }
            }
            if (null != e.NewItems)
            {
                foreach (T item in e.NewItems)
                {
                    PropertyChangedEventManager.AddListener((INotifyPropertyChanged)item, this, String.Empty);
                }
            }
        }

        protected virtual void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is T)
            {
                T item = (T)sender;
                // Events from items no longer in the collection are ignored. IndexOf gives the
                // first position, so an item held twice is reported at its first index.
                if (this.Contains(item))
                {
                    NotifyCollectionChangedEventArgs propChanged = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, this.IndexOf(item));
                    this.OnPropertyChangedToOnCollectionCollectionChanged(propChanged);
                }
            }
        }
        
        #endregion

        /// <summary>
        /// The listener-tracking handler is detached while the synthetic Replace is raised, because
        /// that event's OldItems and NewItems hold the same item and would remove and re-add its
        /// listener. Re-attaching the handler moves it to the end of the invocation list.
        /// </summary>
        protected void OnPropertyChangedToOnCollectionCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            this.CollectionChanged -= PassTroughPropertyChangedObservableCollection_CollectionChanged;
            this.OnCollectionChanged(e);
            this.CollectionChanged += PassTroughPropertyChangedObservableCollection_CollectionChanged;
        }

        #region IWeakEventListener Members

        /// <summary>
        /// Handles only PropertyChanged events from an object of type T that is in the collection;
        /// everything else returns false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if ((managerType == typeof(PropertyChangedEventManager)) &&
                (sender is T) &&
                (this.Items.Contains((T)sender)))
            {
                Item_PropertyChanged(sender, (PropertyChangedEventArgs)e);
                return (true);
            }
            return (false);
        }

        #endregion
    }
}
