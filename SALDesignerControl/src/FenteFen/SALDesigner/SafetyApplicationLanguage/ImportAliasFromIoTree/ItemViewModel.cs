using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// A node of the import dialog's tree: one I/O tree item, its parent and children (loaded when
    /// the node is made; only those that match the filter or hold a match are kept), and the check
    /// box state the tree view binds to.
    /// </summary>
    public abstract class ItemViewModel : INotifyPropertyChanged
    {
        private XmlDocument mProducedXml;
        private uint? mObjectId;
        private bool mIsCheckBoxMarked;
        private bool mIsCheckBoxMarkable;
        private bool mIsCheckBoxVisible;
        private bool mIsEnabled = true;

        protected ItemViewModel(ITcSmTreeItem tcSmTreeItem, ItemViewModel parent, SelectFromlOTreeFilter filter)
        {
            ITcSmTreeItem = tcSmTreeItem;
            Parent = parent;
            Filter = filter;
            Children = new ObservableCollection<ItemViewModel>();
            LoadChildren();
            foreach (ItemViewModel child in Children.Where(c => !c.IsInFilter).ToList())
                Children.Remove(child);
        }

        /// <summary>
        /// True when this item matches the filter or has children that do.
        /// </summary>
        internal bool IsInFilter
        {
            get { return Children.Count > 0 || MatchesFilter(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ITcSmTreeItem ITcSmTreeItem { get; private set; }

        public ItemViewModel Parent { get; private set; }

        public SelectFromlOTreeFilter Filter { get; private set; }

        public ObservableCollection<ItemViewModel> Children { get; private set; }

        public string Name
        {
            get { return ITcSmTreeItem.Name; }
        }

        /// <summary>
        /// The item's own XML (not recursive), read once.
        /// </summary>
        public XmlDocument ITcSmTreeItemProducedXml
        {
            get
            {
                if (mProducedXml == null)
                {
                    mProducedXml = new XmlDocument();
                    mProducedXml.LoadXml(ITcSmTreeItem.ProduceXml(false));
                }
                return mProducedXml;
            }
        }

        /// <summary>
        /// The ObjectId of the item's XML (hex or decimal); 0 when it has none.
        /// </summary>
        public uint ObjectId
        {
            get
            {
                if (!mObjectId.HasValue)
                {
                    uint objectId = 0;
                    XmlText text = ITcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
                    if (text == null || !StringParsing.TryParseHexDecValue(text.Value, out objectId))
                        objectId = 0;
                    mObjectId = objectId;
                }
                return mObjectId.Value;
            }
        }

        public bool IsCheckBoxMarked
        {
            get { return mIsCheckBoxMarked; }
            set
            {
                if (mIsCheckBoxMarked != value)
                {
                    mIsCheckBoxMarked = value;
                    OnPropertyChanged("IsCheckBoxMarked");
                }
            }
        }

        public bool IsCheckBoxMarkable
        {
            get { return mIsCheckBoxMarkable; }
            set
            {
                if (mIsCheckBoxMarkable != value)
                {
                    mIsCheckBoxMarkable = value;
                    OnPropertyChanged("IsCheckBoxMarkable");
                }
            }
        }

        public bool IsCheckBoxVisible
        {
            get { return mIsCheckBoxVisible; }
            set
            {
                if (mIsCheckBoxVisible != value)
                {
                    mIsCheckBoxVisible = value;
                    OnPropertyChanged("IsCheckBoxVisible");
                }
            }
        }

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set
            {
                if (mIsEnabled != value)
                {
                    mIsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Ticks this item and all below it that can be ticked; locked items keep their state.
        /// </summary>
        public void MarkAll()
        {
            SetMarked(true);
        }

        public void UnMarkAll()
        {
            SetMarked(false);
        }

        private void SetMarked(bool marked)
        {
            if (IsEnabled && IsCheckBoxMarkable && IsCheckBoxVisible)
                IsCheckBoxMarked = marked;
            foreach (ItemViewModel child in Children)
                child.SetMarked(marked);
        }

        /// <summary>
        /// The tree items ticked by the user, this item first, then those below it. Locked items
        /// (already linked) are not part of the result.
        /// </summary>
        public List<ITcSmTreeItem> GetResultCollection()
        {
            var result = new List<ITcSmTreeItem>();
            if (IsCheckBoxMarked && IsCheckBoxMarkable)
                result.Add(ITcSmTreeItem);
            foreach (ItemViewModel child in Children)
                result.AddRange(child.GetResultCollection());
            return result;
        }

        protected abstract void LoadChildren();

        protected abstract bool MatchesFilter();

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
