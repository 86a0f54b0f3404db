/*
 * Contract for one node of the hash value tree. Each item has a parent, observable children, a
 * tree level and an indentation. It has separate visibility flags for expansion and search, a
 * check box that may be three-state, and a byte-array hash with a string form. The methods that
 * take a calledFrom item pass along the item the call came from, so visibility, check state and
 * hashes can be updated through the tree.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Interface for list items
    /// </summary>
    public interface IListItem : INotifyPropertyChanged
    {
        string Id { get; }
        string LocalId { get; set; }
        HashValueListCategory Category { get; set; }
        /// <summary>
        /// A delegate rather than a stored value, so the item can ask for the currently selected
        /// definition each time it needs one.
        /// </summary>
        Func<IHashValueDefinition> GetSelectedHashValueDefinition { get; set; }
        IListItem Parent { get; set; }
        ObservableCollection<IListItem> Children { get; }
        double Indentation { get; }
        int TreeLevel { get; set; }
        bool IsExpanded { get; set; }
        bool IsVisible { get; set; }
        bool IsSearchVisible { get; set; }
        bool IsExpandedVisible { get; set; }

        bool IsToggleButtonVisible { get; }
        bool IsReadOnly { get; set; }

        bool IsCheckable { get; }
        /// <summary>
        /// Nullable to allow the third, indeterminate state that IsThreeState reports.
        /// </summary>
        bool? IsChecked { get; set; }

        byte[] HashValue { get; set; }
        string HashValueString { get; }

        string Name { get; set; }
        string Description { get; set; }
        NavigateToType NavigateToType { get; set; }
        object NavigateToObject { get; set; }
        bool HasValue { get; set; }
        object Value { get; set; }
        bool IsThreeState { get; }
        ListItemExistence Existence { get; set; }
        void RefreshVisibility(IListItem calledFrom);
        void SetIsChecked(bool valueToSetOnLeafes);
        void RefreshIsChecked(IListItem calledFrom);
        void CalculateHash();
        void RecalculateHashes(IListItem calledFrom);
        void UpdateCheckboxAndHash(IListItem calledFrom);
        bool MatchesSearchText(string searchText);
    }
}
