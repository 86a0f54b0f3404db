/*
 * A node of the hash value tree that keeps its identity, display state, checked state and a lazily
 * computed SHA-256 hash. Checked state is not stored on the item: a leaf asks the definition
 * returned by GetSelectedHashValueDefinition, and an inner node derives its state from its
 * children. Children get the parent's selector, category and level from AttachToParent. HashValue
 * computes the hash on first read, and CalculateHash also hands the result to the definition. The
 * refresh and recalculation walks go down the subtree first and then up through the ancestors,
 * using calledFrom so that no node is sent back the way the call came.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// A node of the hash value tree. A leaf's hash is built from its name and value, an inner
    /// node's hash from the hashes of its checked children in their order. The checked state of a
    /// leaf is kept by the selected hash value definition; an inner node is checked when all its
    /// children are, unchecked when none is, and undetermined otherwise. An unchecked node has no
    /// hash.
    /// </summary>
    public class ListItemBase : IListItem
    {
        /// <summary>
        /// Width added for each tree level; Indentation is TreeLevel times this value, so level 2
        /// gives 32.0.
        /// </summary>
        private const double IndentationPerLevel = 16.0;

        private string mLocalId;
        private HashValueListCategory mCategory;
        private IListItem mParent;
        private int mTreeLevel;
        private bool mIsExpanded;
        /// <summary>
        /// Visibility from expansion only; the IsVisible getter also requires IsSearchVisible.
        /// </summary>
        protected bool mIsVisible;
        private bool mIsSearchVisible = true;
        private bool mIsExpandedVisible = true;
        private bool mIsReadOnly;
        /// <summary>
        /// Read together with mIsHashCalculated, so a hash that was calculated as null (an
        /// unchecked item) is not calculated again on every read.
        /// </summary>
        private byte[] mHashValue;
        private bool mIsHashCalculated;
        private string mName;
        private string mDescription;
        private bool mHasValue;
        private object mValue;
        private ListItemExistence mExistence;

        public ListItemBase()
        {
            Children = new ObservableCollection<IListItem>();
            NavigateToType = NavigateToType.None;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            // The ancestors' local ids are joined with no separator, so a parent with local id "A"
            // and a child with local id "1" give "A1". The leaf's Id is the key its checked state
            // is stored under in the definition.
            get { return (mParent == null) ? mLocalId : mParent.Id + mLocalId; }
        }

        public string LocalId
        {
            get { return mLocalId; }
            set
            {
                if (value != mLocalId)
                {
                    mLocalId = value;
                    OnPropertyChanged("LocalId");
                    // Id is derived from LocalId, so views bound to Id are told as well.
                    OnPropertyChanged("Id");
                }
            }
        }

        public HashValueListCategory Category
        {
            get { return mCategory; }
            set
            {
                if (value != mCategory)
                {
                    mCategory = value;
                    OnPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// The selector is a delegate, so every read goes to whatever definition it returns at that
        /// moment. Children copy this delegate from their parent in AttachToParent.
        /// </summary>
        public Func<IHashValueDefinition> GetSelectedHashValueDefinition { get; set; }

        public IListItem Parent
        {
            get { return mParent; }
            set
            {
                if (value != mParent)
                {
                    mParent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        public ObservableCollection<IListItem> Children { get; private set; }

        public double Indentation
        {
            get { return TreeLevel * IndentationPerLevel; }
        }

        public int TreeLevel
        {
            get { return mTreeLevel; }
            set
            {
                if (value != mTreeLevel)
                {
                    mTreeLevel = value;
                    OnPropertyChanged("TreeLevel");
                    // Indentation is derived from TreeLevel.
                    OnPropertyChanged("Indentation");
                }
            }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set
            {
                if (value != mIsExpanded)
                {
                    mIsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                    // Pushes the new expansion state down so that the children show or hide.
                    RefreshVisibility(this);
                }
            }
        }

        public virtual bool IsVisible
        {
            // An item hidden by the search reads as invisible even when its expansion would show
            // it.
            get { return mIsVisible && IsSearchVisible; }
            set
            {
                // The comparison is against the stored expansion flag, not against the combined
                // value the getter returns.
                if (value != mIsVisible)
                {
                    mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public bool IsSearchVisible
        {
            get { return mIsSearchVisible; }
            set
            {
                if (value != mIsSearchVisible)
                {
                    mIsSearchVisible = value;
                    OnPropertyChanged("IsSearchVisible");
                    // IsVisible depends on this flag, so its binding is told too.
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public bool IsExpandedVisible
        {
            get { return mIsExpandedVisible; }
            set
            {
                if (value != mIsExpandedVisible)
                {
                    mIsExpandedVisible = value;
                    OnPropertyChanged("IsExpandedVisible");
                }
            }
        }

        public bool IsToggleButtonVisible
        {
            get { return Children.Count > 0; }
        }

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                if (value != mIsReadOnly)
                {
                    mIsReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                    OnPropertyChanged("IsCheckable");
                }
            }
        }

        public bool IsCheckable
        {
            get
            {
                var definition = SelectedDefinition;
                // A check box can only be toggled when the item is not read-only and a selected
                // definition exists that allows changes.
                return !IsReadOnly && definition != null && definition.IsChangeable;
            }
        }

        public bool? IsChecked
        {
            get
            {
                // A leaf takes its state from the selected definition. It counts as checked when
                // there is no definition, when it has no Id, or when the definition has no entry
                // for it.
                if (Children.Count == 0)
                {
                    var definition = SelectedDefinition;
                    bool result;
                    if (definition != null && Id != null && definition.GetIsChecked(Id, out result))
                    {
                        return result;
                    }
                    return true;
                }
                bool anyChecked = false;
                bool anyUnchecked = false;
                // An undetermined child counts as both checked and unchecked. For example,
                // children true and false give null, children all true give true, and children all
                // false give false.
                foreach (var child in Children)
                {
                    var isChecked = child.IsChecked;
                    if (isChecked != false)
                    {
                        anyChecked = true;
                    }
                    if (isChecked != true)
                    {
                        anyUnchecked = true;
                    }
                }
                if (anyChecked && anyUnchecked)
                {
                    return null;
                }
                return anyChecked;
            }
            set
            {
                // A null value, which a three-state box can send, is ignored, and so is the value
                // the item already has. Otherwise every leaf below is set, and the tree is then
                // refreshed and rehashed.
                if (value.HasValue && value != IsChecked)
                {
                    SetIsChecked(value.Value);
                    UpdateCheckboxAndHash(this);
                }
            }
        }

        public byte[] HashValue
        {
            get
            {
                // The hash is calculated lazily on its first read.
                if (!mIsHashCalculated)
                {
                    CalculateHash();
                }
                return mHashValue;
            }
            set
            {
                // Marking the hash as calculated keeps an assigned hash, such as one read from
                // XML, from being recomputed on the next read.
                mIsHashCalculated = true;
                mHashValue = value;
                OnPropertyChanged("HashValue");
                OnPropertyChanged("HashValueString");
            }
        }

        public string HashValueString
        {
            get { return HashValueCalculatoreHelper.ConvertToString(HashValue); }
        }

        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public NavigateToType NavigateToType { get; set; }

        public object NavigateToObject { get; set; }

        public bool HasValue
        {
            get { return mHasValue; }
            set
            {
                if (value != mHasValue)
                {
                    mHasValue = value;
                    OnPropertyChanged("HasValue");
                }
            }
        }

        public object Value
        {
            get { return mValue; }
            set
            {
                // object.Equals compares boxed values by value, so setting an equal number again
                // raises no notification.
                if (!Equals(value, mValue))
                {
                    mValue = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool IsThreeState
        {
            // Only items with children offer the undetermined third state, matching the
            // aggregation in IsChecked.
            get { return Children.Count > 0; }
        }

        public ListItemExistence Existence
        {
            get { return mExistence; }
            set
            {
                if (value != mExistence)
                {
                    mExistence = value;
                    OnPropertyChanged("Existence");
                }
            }
        }

        private IHashValueDefinition SelectedDefinition
        {
            // This is null when no selector is set, which every caller checks for.
            get { return GetSelectedHashValueDefinition?.Invoke(); }
        }

        /// <summary>
        /// Links this item below its parent: it becomes the parent's last child one level deeper and
        /// takes over the parent's category and definition selector.
        /// </summary>
        protected void AttachToParent(IListItem parent)
        {
            Parent = parent;
            if (parent != null)
            {
                // The item is appended, so its position among the siblings is the order used when
                // the parent's hash is calculated.
                parent.Children.Add(this);
                TreeLevel = parent.TreeLevel + 1;
                Category = parent.Category;
                // Sharing the parent's delegate keeps the whole subtree on the same selected
                // definition.
                GetSelectedHashValueDefinition = parent.GetSelectedHashValueDefinition;
            }
            // Levels 0 and 1 start expanded, level 2 collapsed, deeper levels hidden.
            mIsVisible = TreeLevel <= 2;
            mIsExpanded = TreeLevel <= 1;
        }

        /// <summary>
        /// Shows the children of an expanded, visible item and hides those of a collapsed one, down
        /// the whole subtree.
        /// </summary>
        public void RefreshVisibility(IListItem calledFrom)
        {
            foreach (var child in Children)
            {
                // A child is shown only when this item is both visible and expanded. Because the
                // walk recurses, collapsing an item also hides its grandchildren even where their
                // own parent stays expanded.
                child.IsExpandedVisible = IsExpandedVisible && IsExpanded;
                child.IsVisible = IsVisible && IsExpanded;
                child.RefreshVisibility(this);
            }
        }

        /// <summary>
        /// Only leaves hold a checked state, so an inner node passes the value to each child. This
        /// raises no notifications; the IsChecked setter calls UpdateCheckboxAndHash afterwards.
        /// </summary>
        public void SetIsChecked(bool valueToSetOnLeafes)
        {
            if (Children.Count == 0)
            {
                var definition = SelectedDefinition;
                if (definition != null && Id != null)
                {
                    definition.SetIsChecked(Id, valueToSetOnLeafes);
                }
            }
            else
            {
                foreach (var child in Children)
                {
                    child.SetIsChecked(valueToSetOnLeafes);
                }
            }
        }

        /// <summary>
        /// Tells the views the checked state of the subtree and of the ancestors, walking down
        /// first unless called from a child, then up unless called from the parent.
        /// </summary>
        public void RefreshIsChecked(IListItem calledFrom)
        {
            // The walk descends unless it came up from a child, whose subtree is already done.
            if (!Children.Contains(calledFrom))
            {
                foreach (var child in Children)
                {
                    child.RefreshIsChecked(this);
                }
            }
            OnPropertyChanged("IsChecked");
            OnPropertyChanged("IsCheckable");
            // The walk goes up when it started here (null or this) or came from a child. A call
            // arriving from the parent does not go back up, so a walk started at the root ends
            // after one pass.
            if (calledFrom == null || calledFrom == this || Children.Contains(calledFrom))
            {
                Parent?.RefreshIsChecked(this);
            }
        }

        /// <summary>
        /// Calculates this item's hash from its own content (a leaf) or from its children's hashes
        /// (an inner node) and stores it with the selected definition. An unchecked item gets no
        /// hash.
        /// </summary>
        public void CalculateHash()
        {
            byte[] hash = null;
            // Undetermined inner nodes are hashed as well, over their checked children only.
            if (IsChecked != false)
            {
                var bytes = new List<byte>();
                if (Children.Count == 0)
                {
                    // A leaf hashes the UTF-8 bytes of its name, followed by a zero byte and the
                    // value in invariant culture when it has a value. For example, name "A" with
                    // value 5 gives the bytes 0x41, 0x00, 0x35.
                    bytes.AddRange(Encoding.UTF8.GetBytes(Name ?? string.Empty));
                    if (HasValue)
                    {
                        bytes.Add(0);
                        bytes.AddRange(Encoding.UTF8.GetBytes(Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty));
                    }
                }
                else
                {
                    foreach (var child in Children)
                    {
                        // Reading a child's HashValue calculates that child's hash if it is not
                        // yet known. Unchecked children have a null hash and add nothing.
                        var childHash = child.HashValue;
                        if (childHash != null)
                        {
                            bytes.AddRange(childHash);
                        }
                    }
                }
                // The hash is calculated even over an empty byte list, so a checked leaf with no
                // name and no value still gets a hash.
                using (var sha = SHA256.Create())
                {
                    hash = sha.ComputeHash(bytes.ToArray());
                }
            }
            // The setter marks the hash as calculated and notifies the views.
            HashValue = hash;
            // The definition gets the result as well, including null for an unchecked item.
            SelectedDefinition?.SetCalculatedHashValue(this, hash);
        }

        /// <summary>
        /// Recalculates the hashes of the subtree first (unless called from a child), then this
        /// item's, then those of the ancestors (unless called from the parent).
        /// </summary>
        public void RecalculateHashes(IListItem calledFrom)
        {
            if (!Children.Contains(calledFrom))
            {
                foreach (var child in Children)
                {
                    // Children are recalculated first so that this item's hash reads their fresh
                    // hashes.
                    child.RecalculateHashes(this);
                }
            }
            CalculateHash();
            if (calledFrom == null || calledFrom == this || Children.Contains(calledFrom))
            {
                // Ancestors are updated after this item, since their hashes include this one.
                Parent?.RecalculateHashes(this);
            }
        }

        /// <summary>
        /// Brings checked state and hashes of the subtree and the ancestors up to date after the
        /// definition or a checked state changed.
        /// </summary>
        public void UpdateCheckboxAndHash(IListItem calledFrom)
        {
            if (!Children.Contains(calledFrom))
            {
                foreach (var child in Children)
                {
                    child.UpdateCheckboxAndHash(this);
                }
            }
            // Notifications come before the hash so that the views read the new checked state,
            // which CalculateHash also depends on.
            OnPropertyChanged("IsChecked");
            OnPropertyChanged("IsCheckable");
            CalculateHash();
            if (calledFrom == null || calledFrom == this || Children.Contains(calledFrom))
            {
                Parent?.UpdateCheckboxAndHash(this);
            }
        }

        /// <summary>
        /// An empty search matches everything. Otherwise the name, the value's text, the hash
        /// string and the description are each searched for the text, ignoring case. Reading
        /// HashValueString may trigger a hash calculation.
        /// </summary>
        public virtual bool MatchesSearchText(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }
            if (Name != null && Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (Value != null && Value.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (HashValueString != null && HashValueString.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (Description != null && Description.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
