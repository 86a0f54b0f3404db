// Stand-in members of WPF's PresentationFramework that the firmware update wizard's view models call
// under Mono: a collection's default view (the items of the source in order, filtered, with a current
// item; the group descriptions are kept for the view, which is not drawn) and grouping by a property.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public partial class CollectionViewSource : DependencyObject
    {
        private static readonly ConditionalWeakTable<object, ICollectionView> views = new ConditionalWeakTable<object, ICollectionView>();

        /// <summary>The one view of the source: the same view for each call.</summary>
        public static ICollectionView GetDefaultView(object source)
        {
            return source == null ? null : views.GetValue(source, s => s is IList ? new ListCollectionView((IList)s) : new CollectionView((IEnumerable)s));
        }
    }

    public partial class PropertyGroupDescription : GroupDescription
    {
        public PropertyGroupDescription(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; set; }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            // Reads only a direct public property of the item: a dotted path or a missing property
            // gives null, and a null PropertyName throws, where WPF groups by the item itself.
            return item == null ? null : item.GetType().GetProperty(PropertyName)?.GetValue(item);
        }
    }

    public partial class CollectionView : ICollectionView
    {
        /// <summary>
        /// Starts before the first item, so CurrentItem is null until a MoveCurrent call; WPF's
        /// views start on the first item of a non-empty source.
        /// </summary>
        private int position = -1;

        public CollectionView(IEnumerable collection)
        {
            SourceCollection = collection;
            var changed = collection as INotifyCollectionChanged;
            if (changed != null)
                changed.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;

        public IEnumerable SourceCollection { get; }
        public Predicate<object> Filter { get; set; }
        public CultureInfo Culture { get; set; }
        public bool CanFilter { get { return true; } }
        public bool CanGroup { get { return true; } }
        public bool CanSort { get { return false; } }
        public ObservableCollection<GroupDescription> GroupDescriptions { get; } = new ObservableCollection<GroupDescription>();
        public ReadOnlyObservableCollection<object> Groups { get { return null; } }
        public SortDescriptionCollection SortDescriptions { get { return SortDescriptionCollection.Empty; } }
        public bool IsEmpty { get { return Items().Count == 0; } }
        public object CurrentItem { get { return position >= 0 && position < Items().Count ? Items()[position] : null; } }
        public int CurrentPosition { get { return position; } }
        public bool IsCurrentAfterLast { get { return position >= Items().Count; } }
        public bool IsCurrentBeforeFirst { get { return position < 0; } }

        private ArrayList Items()
        {
            var items = new ArrayList();
            foreach (object item in SourceCollection)
                if (Filter == null || Filter(item))
                    items.Add(item);
            return items;
        }

        public IEnumerator GetEnumerator() { return Items().GetEnumerator(); }
        public bool Contains(object item) { return Items().Contains(item); }
        public void Refresh() { CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); }
        public IDisposable DeferRefresh() { throw new NotSupportedException(); }

        public bool MoveCurrentToPosition(int newPosition)
        {
            var changing = new CurrentChangingEventArgs();
            CurrentChanging?.Invoke(this, changing);
            if (changing.Cancel)
                return false;
            // Out-of-range positions are clamped here (for three items, 7 becomes 3, after the
            // last; -5 becomes -1), where WPF throws.
            position = Math.Max(-1, Math.Min(newPosition, Items().Count));
            CurrentChanged?.Invoke(this, EventArgs.Empty);
            return !IsCurrentAfterLast && !IsCurrentBeforeFirst;
        }

        public bool MoveCurrentTo(object item) { return MoveCurrentToPosition(Items().IndexOf(item)); }
        public bool MoveCurrentToFirst() { return MoveCurrentToPosition(0); }
        public bool MoveCurrentToLast() { return MoveCurrentToPosition(Items().Count - 1); }
        public bool MoveCurrentToNext() { return MoveCurrentToPosition(position + 1); }
        public bool MoveCurrentToPrevious() { return MoveCurrentToPosition(position - 1); }
    }

    public partial class ListCollectionView
    {
        public ListCollectionView(IList list) : base(list) { }
    }
}
