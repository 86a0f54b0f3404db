/*
 * Declares a tree node that knows its root list, its parent and its children, and that can be
 * asked about, and told of, changes in a successor item.
 */
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
    internal interface IGlobalVariableListHierarchyItem
    {
        GlobalVariableList Root { get; }
        IGlobalVariableListHierarchyItem Parent { get; }
        IEnumerable<IGlobalVariableListHierarchyItem> Children { get; }
        bool SuccessorQueryCanChange(IGlobalVariableListHierarchyItem successor);
        void SuccessorChanged(IGlobalVariableListHierarchyItem successor, ModelHierarchyItemChangedEventArgs e);
    }
}
