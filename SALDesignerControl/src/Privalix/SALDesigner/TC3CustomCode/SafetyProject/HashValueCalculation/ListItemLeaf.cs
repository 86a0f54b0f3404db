/*
 * ListItemLeaf is a node placed under a parent, either empty (as the XML reader builds it before
 * filling it from the element) or with its data given. Every constructor links the node below the
 * parent through AttachToParent.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// An item below a root or another item of the hash value tree.
    /// </summary>
    public class ListItemLeaf : ListItemBase
    {
        /// <summary>
        /// With a null parent the item stays at level 0, visible and expanded, and has no
        /// definition selector.
        /// </summary>
        public ListItemLeaf(IListItem parent)
        {
            AttachToParent(parent);
        }

        public ListItemLeaf(IListItem parent, string localId, string name, bool hasValue, object value)
            : this(parent, localId, name, hasValue, value, null)
        {
        }

        public ListItemLeaf(IListItem parent, string localId, string name, bool hasValue, object value, string description)
            : this(parent, localId, name, hasValue, value, description, NavigateToType.None, null)
        {
        }

        public ListItemLeaf(IListItem parent, string localId, string name, bool hasValue, object value, string description, NavigateToType navigateToType, object navigateToObject)
        {
            LocalId = localId;
            Name = name;
            HasValue = hasValue;
            Value = value;
            Description = description;
            NavigateToType = navigateToType;
            NavigateToObject = navigateToObject;
            // Attaching comes last, after the data is set. The level, the category and the
            // definition selector are taken from the parent.
            AttachToParent(parent);
        }
    }
}
