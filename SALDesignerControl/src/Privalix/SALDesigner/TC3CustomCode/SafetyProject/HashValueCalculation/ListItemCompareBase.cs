/*
 * Builds a tree that pairs a left and a right item at each node and decides whether the two match
 * by checked state and hash bytes, for display through WPF data binding. The constructor adds each
 * node to its parent's Children, copies the parent's category and definition getter, and sets
 * starting visibility by depth. CalculateHashes and UpdateComparison walk down into the children
 * first and then climb back to the root, and the calledFrom argument stops the walk from turning
 * back on itself. The leaf and root subclasses create the item pairs, and the converter shortens
 * multi-line text for display.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public class ListItemCompareBase : ListItemBase
    {
        /// <summary>
        /// These texts are the possible values of CauseOfDifference, and MatchesSearchText also
        /// searches them.
        /// </summary>
        private const string OnlyRight = "Only Right";
        private const string OnlyLeft = "Only Left";
        private const string OnlyRightChecked = "Only right checked";
        private const string OnlyLeftChecked = "Only left checked";
        private const string ValuesDiffer = "Values differ";

        #region Properties

        /// <summary>
        /// IsVisible combines this flag with the base visibility and search flags.
        /// </summary>
        private bool mIsCompareVisible;

        private ListItemBase mLeftItem;
        public ListItemBase LeftItem
        {
            get
            {
                return mLeftItem;
            }
            set
            {
                if (value != this.mLeftItem)
                {
                    this.mLeftItem = value;
                    OnPropertyChanged("LeftItem");
                }
            }
        }

        private ListItemBase mRightItem;
        public ListItemBase RightItem
        {
            get
            {
                return mRightItem;
            }
            set
            {
                if (value != this.mRightItem)
                {
                    this.mRightItem = value;
                    OnPropertyChanged("RightItem");
                }
            }
        }

        /// <summary>
        /// These are plain fields, so assigning them raises no change notification.
        /// </summary>
        public HashValueDefinitions LeftDefinitions;
        public HashValueDefinitions RightDefinitions;

        #endregion Properties

        public ListItemCompareBase(IListItem item, ListItemCompareBase parent, HashValueDefinitions leftDefs, HashValueDefinitions rightDefs)
        {
            this.Parent = parent;

            this.LocalId = item.LocalId;
            this.Name = item.Name;
            this.HasValue = item.HasValue;
            // The depth comes from the source item's parent, not from the compare parent passed
            // in, so a root item gives 0 and its direct child gives 1.
            this.TreeLevel = item.Parent == null ? 0 : item.Parent.TreeLevel + 1;
            this.Description = item.Description;

            Parent?.Children.Add(this);

            if (Parent != null)
            {
                // The parent is read through IListItem, so the child takes the same category and
                // the same definition selector as the parent.
                IListItem parentItem = this.Parent;
                this.Category = parentItem.Category;
                this.GetSelectedHashValueDefinition = parentItem.GetSelectedHashValueDefinition;
            }

            // Setting IsCompareVisible from its default of false to true raises an IsVisible
            // notification from the constructor.
            this.IsVisible = true;
            this.IsSearchVisible = true;
            this.IsCompareVisible = true;
            this.IsExpanded = true;

            // For example, levels 0 and 1 start expanded, level 2 starts collapsed but visible,
            // and level 3 or deeper starts collapsed and hidden.
            if (TreeLevel > 1)
            {
                IsExpanded = false;
            }

            if (TreeLevel > 2)
            {
                IsVisible = false;
            }

            LeftDefinitions = leftDefs;
            RightDefinitions = rightDefs;
        }

        #region Compare methods

        /// <summary>
        /// Sets visibility by individual filter
        /// </summary>
        public bool IsCompareVisible
        {
            get
            {
                return mIsCompareVisible;
            }
            set
            {
                if (value != this.mIsCompareVisible)
                {
                    this.mIsCompareVisible = value;
                    // This raises IsVisible rather than its own name, because bindings read the
                    // combined value.
                    OnPropertyChanged("IsVisible");
                }
            }
        }
        public override bool IsVisible
        {
            get
            {
                // A node shows only when its own flag, the search filter and the compare filter
                // are all true.
                return (mIsVisible && IsSearchVisible && IsCompareVisible);
            }
            set
            {
                if (value != this.mIsVisible)
                {
                    this.mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public string CauseOfDifference { get; set; }
        public System.Windows.Media.Brush ValueDifferColor
        {
            get
            {
                // Nodes with children get the lighter shade and leaf rows the stronger one. Each
                // read builds a new brush from the hex string.
                if (Children != null && Children.Count > 0)
                    return (Brush)new BrushConverter().ConvertFrom("#FFB3B1");
                return (Brush)new BrushConverter().ConvertFrom("#FFFF726F");
            }
        }
        public bool ValuesAreEqual
        {
            get
            {
                // Reading this getter also resets and then sets CauseOfDifference.
                // UpdateComparison therefore raises ValuesAreEqual before CauseOfDifference, so
                // the cause is already set when it is read.
                CauseOfDifference = string.Empty;

                if (LeftItem != null && LeftItem.HashValue != null && RightItem != null && RightItem.HashValue != null)
                {
                    // both left and right item are enabled

                    if (LeftItem.IsChecked == false && RightItem.IsChecked == false)
                    {
                        // hash value might differ, however both elements are unchecked (disabled) -> they have no effect overall, so they are considered equal
                        return true;
                    }

                    // If the left item is checked and the right one is not, the cause becomes
                    // "Only left checked". The cause is set only when the left item has a value,
                    // but false is returned either way.
                    if (LeftItem.IsChecked != RightItem.IsChecked)
                    {
                        // the values differ because of the checkbox
                        if (LeftItem.HasValue == true)
                        {
                            CauseOfDifference = LeftItem.IsChecked == true ? OnlyLeftChecked : OnlyRightChecked;
                        }
                        
                        return false;
                    }

                    // hash value differences accepted for comparison
                    var equalsSafety = RightItem.HashValue.SequenceEqual(LeftItem.HashValue);

                    // When the hashes differ but the left value is null, the method returns false
                    // with an empty cause.
                    if (!equalsSafety && LeftItem.Value != null)
                    {
                        CauseOfDifference = ValuesDiffer;
                    }

                    return equalsSafety;
                }
                else
                {
                    // we have an element that is only enabled in either the left or right project
                    
                    if (LeftItem.HashValue == null && RightItem.HashValue == null)
                    {
                        // This branch runs when at least one item or hash is missing. If both
                        // hashes are null, the pair counts as equal.
                        return true;
                    }

                    if (LeftItem.IsChecked == false && RightItem.IsChecked == false)
                    {
                        // the element has no effect overall, we consider the elements equal
                        return true;
                    }

                    if (LeftItem != null && LeftItem.HashValue != null && LeftItem.Value != null)
                    {
                        // This check runs before the right-side one, so if both conditions held,
                        // OnlyRight would win.
                        CauseOfDifference = OnlyLeft;
                    }

                    // The cause text names the side whose hash is set.
                    if (RightItem != null && RightItem.HashValue != null && RightItem.Value != null)
                    {
                        CauseOfDifference = OnlyRight;
                    }

                    return false;
                }
            }
        }

        public bool CheckedIsEqual
        {
            get
            {
                return LeftItem.IsChecked == RightItem.IsChecked;
            }
        }

        /// <summary>
        /// Called with null on a leaf, it skips the descent and recalculates nothing there, then
        /// climbs to the parent with the leaf as calledFrom. The parent sees the leaf in its
        /// Children, skips the descent, recalculates both hashes and climbs on to the root. Called
        /// with null on an inner node, it first descends with itself as calledFrom. The children
        /// then do not climb back, because the caller is neither null, themselves, nor one of their
        /// children.
        /// </summary>
        public void CalculateHashes(ListItemCompareBase calledFrom)
        {
            if (!Children.Contains(calledFrom) && Children != null && Children.Count > 0)
            {
                // calculate hash values for contained children
                foreach (var child in Children)
                {
                    ((ListItemCompareBase)child).CalculateHashes(this);
                }
            }

            // Only nodes with children recalculate here, after their children have been handled.
            if (Children != null && Children.Count > 0)
            {
                LeftItem.CalculateHash();
                RightItem.CalculateHash();
            }

            if ((calledFrom == null) || ((Object)calledFrom == (Object)this) || Children.Contains(calledFrom))
            {
                ((ListItemCompareBase)Parent)?.CalculateHashes(this);
            }
        }

        /// <summary>
        /// This uses the same walk as CalculateHashes, down first and then up, but raises
        /// notifications instead of recalculating hashes.
        /// </summary>
        public void UpdateComparison(ListItemCompareBase calledFrom)
        {
            if (!Children.Contains(calledFrom) && Children != null && Children.Count > 0)
            {
                // update properties for contained children
                foreach (var child in Children)
                {
                    ((ListItemCompareBase)child).UpdateComparison(this);
                }
            }

            // update comparison properties
            OnPropertyChanged("ValuesAreEqual");
            // The colour and the cause are raised after ValuesAreEqual, so bindings read the cause
            // that this comparison just produced.
            OnPropertyChanged("ValueDifferColor");
            OnPropertyChanged("CheckedIsEqual");
            OnPropertyChanged("CauseOfDifference");

            if ((calledFrom == null) || ((Object)calledFrom == (Object)this) || Children.Contains(calledFrom))
            {
                ((ListItemCompareBase)Parent)?.UpdateComparison(this);
            }
        }

        #endregion Compare methods

        public override bool MatchesSearchText(string searchText)
        {
            // Every check is a case-insensitive ordinal substring match. The cause text reflects
            // the most recent read of ValuesAreEqual.
            if (Name != null && Name.IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (LeftItem.Value != null && LeftItem.Value.ToString().IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (RightItem.Value != null && RightItem.Value.ToString().IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (LeftItem.HashValueString != null && LeftItem.HashValueString.IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (RightItem.HashValueString != null && RightItem.HashValueString.IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;

            if (CauseOfDifference != null && CauseOfDifference.IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (Description != null && Description.IndexOf(searchText, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }
    }

    public class ListItemCompareLeaf : ListItemCompareBase
    {
        public ListItemCompareLeaf(IListItem item, ListItemCompareBase parent, HashValueDefinitions leftDefinitions, HashValueDefinitions rightDefinitions, object leftValue, object rightValue)
            : base (item, parent, leftDefinitions, rightDefinitions)
        {
            // The root of a compare tree has no parent, so its leaf items would get null as their
            // parent item.
            var parentLeft = parent?.LeftItem;
            var parentRight = parent?.RightItem;

            // create leaf items with item hash definitions left and right
            LeftItem = new ListItemLeaf(parentLeft, item.LocalId, item.Name, item.HasValue, leftValue);
            // Both sides share the id, name and HasValue flag and differ only in their value and
            // their parent item.
            RightItem = new ListItemLeaf(parentRight, item.LocalId, item.Name, item.HasValue, rightValue);
        }
    }

    public class ListItemCompareRoot : ListItemCompareBase
    {
        public ListItemCompareRoot(IListItem item, HashValueDefinitions leftDefinitions, HashValueDefinitions rightDefinitions, Func<IHashValueDefinition> getLeft, Func<IHashValueDefinition> getRight)
            : base(item, null, leftDefinitions, rightDefinitions)
        {
            // create root items with item hash definitions left and right
            LeftItem = new ListItemRoot(item.Parent, item.LocalId, item.Name, item.HasValue, item.Value, item.Category, getLeft, true);
            // Each side gets its own definition selector, getLeft or getRight, so the left and
            // right hashes can be based on different definitions.
            RightItem = new ListItemRoot(item.Parent, item.LocalId, item.Name, item.HasValue, item.Value, item.Category, getRight, true);
        }
    }

    public class SingleLineTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is String)
            {
                string valueString = value as string;
                // Only "\n" is tested. With "\r\n", the "\r" ends up at the end of the first line,
                // and Trim removes it.
                if (valueString.Contains("\n"))
                {
                    // For example, "abc \ndef" becomes "abc […]".
                    return valueString.Substring(0, valueString.IndexOf("\n")).Trim() + " […]";
                }
                else
                {
                    return value;
                }
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only, so binding text back to the source is rejected.
            throw new NotSupportedException();
        }
    }
}
