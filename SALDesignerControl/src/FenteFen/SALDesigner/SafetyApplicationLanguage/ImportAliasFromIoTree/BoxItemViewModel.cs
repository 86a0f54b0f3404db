/*
 * Wraps an EtherCAT box from the TwinCAT system tree as a tree node in the alias import dialog.
 * The node's check box starts hidden and locked. It is shown as marked only when the box's
 * ObjectId is already in the filter's ObjectIDs, and in that case every EtherCAT module child is
 * marked and locked too. Child nodes are built by type: boxes, terminals and EtherCAT modules get
 * view models, and other items are skipped. A box never matches the filter itself.
 */
using System;
using System.Linq;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// A generic model for an uncommitted item in any hierarchy.
    /// </summary>
    public class BoxItemViewModel : ItemViewModel
    {
        #region Constructor

        public BoxItemViewModel( ITcSmTreeItem tcSmTreeItem, ItemViewModel parent, SelectFromlOTreeFilter filter)
            : base(tcSmTreeItem, parent, filter)
        {
            // By default the box shows no check box, so it cannot be picked.
            IsCheckBoxMarked = false;
            IsCheckBoxMarkable = false;
            IsCheckBoxVisible = false;

            // check if ObjectId of the Box already exist
            if (ObjectId != 0 && Filter != null && Filter.ObjectIDs != null && Filter.ObjectIDs.Contains(ObjectId))
            {
                // A box already in the filter is shown as checked but cannot be unchecked.
                IsCheckBoxMarked = true;
                IsCheckBoxMarkable = false;
                IsCheckBoxVisible = true;

                // mark all modules if ObjectId of the Box already exist
                foreach (ItemViewModel item in this.Children)
                {
                    // Only EtherCAT module children are locked here; terminal and nested box
                    // children are left as they are.
                    ECatModuleItemViewModel eCatModule = item as ECatModuleItemViewModel;
                    if (eCatModule != null)
                    {
                        eCatModule.IsCheckBoxMarked = true;
                        eCatModule.IsCheckBoxMarkable = false;
                        eCatModule.IsCheckBoxVisible = true;
                    }
                }
            }
        }

        #endregion Constructor

        #region Loading ViewModel

        /// <summary>
        /// Fills children with the boxes, terminals and EtherCAT modules below this item.
        /// </summary>
        protected override void LoadChildren()
        {
            // Get the list childs.
            foreach (ITcSmTreeItem child in ITcSmTreeItem)
            {
                ItemViewModel childItemViewModel = null;
                // The ItemType integer is compared with the ItemTypes enum values; any other type
                // gets no view model.
                switch (child.ItemType)
                {
                    case (int)ItemTypes.Box:
                        // Nested boxes recurse through this same class and receive the same
                        // filter.
                        childItemViewModel = new BoxItemViewModel(child, this, this.Filter);
                        break;
                    case (int)ItemTypes.Terminal:
                        childItemViewModel = new TerminalItemViewModel(child, this, this.Filter);
                        break;
                    case (int)ItemTypes.EtherCATModule:
                        childItemViewModel = new ECatModuleItemViewModel(child, this, this.Filter);
                        break;
                    default:
                        break;
                }
                if (childItemViewModel != null)
                {
                    this.Children.Add(childItemViewModel);
                }
            }
        }

        protected override bool MatchesFilter()
        {
            // Boxes are only containers, so the filter never selects a box on its own.
            return false;
        }

        #endregion Loading ViewModel
    }
}
