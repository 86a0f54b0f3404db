using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// The rows of the compare view of a hash value document.
    /// </summary>
    public class HashValueCompareList : ObservableCollection<ListItemCompareBase>
    {
        private readonly HashValueDocData mDocData;
        private IHashValueDefinition mLeftDefinition;
        private IHashValueDefinition mRightDefinition;

        public HashValueCompareList(HashValueDocData docData)
        {
            mDocData = docData;
        }

        public HashValueDefinitions LeftDefinitions { get; private set; }

        public HashValueDefinitions RightDefinitions { get; private set; }

        /// <summary>
        /// The definitions of both sides, as the definitions list of the compare tab shows them.
        /// </summary>
        public HashValueDefinitionsCompare DefinitionsCompare { get; } = new HashValueDefinitionsCompare();

        /// <summary>
        /// Builds the rows from the trees of two definitions: each item of the left tree paired
        /// with the item of the same local id and place on the right, then the right's items the
        /// left lacks; a side without the item (or with it only missing) has no value. Each side
        /// is hashed with its first (the default) definition.
        /// </summary>
        internal void Load(HashValueDefinitions left, HashValueDefinitions right)
        {
            Clear();
            LeftDefinitions = left;
            RightDefinitions = right;
            mLeftDefinition = left.FirstOrDefault();
            mRightDefinition = right.FirstOrDefault();
            DefinitionsCompare.Load(left, right);
            AddRows(left.BasedOnTree.Where(i => i.Parent == null), right.BasedOnTree.Where(i => i.Parent == null), null);
            foreach (ListItemCompareBase root in this.Where(i => i.Parent == null).ToList())
            {
                root.CalculateHashes(null);
            }
        }

        private void AddRows(IEnumerable<IListItem> left, IEnumerable<IListItem> right, ListItemCompareBase parent)
        {
            var pairs = left.Select(l => new { Left = l, Right = right.FirstOrDefault(r => r.LocalId == l.LocalId) }).ToList();
            pairs.AddRange(right.Where(r => !left.Any(l => l.LocalId == r.LocalId)).Select(r => new { Left = (IListItem)null, Right = r }));
            foreach (var pair in pairs)
            {
                // A left item kept only as missing (gone from the project) takes its row from the right.
                IListItem item = pair.Left != null && (pair.Left.Existence != ListItemExistence.Missing || pair.Right == null) ? pair.Left : pair.Right;
                ListItemCompareBase row = parent == null
                    ? (ListItemCompareBase)new ListItemCompareRoot(item, LeftDefinitions, RightDefinitions, () => mLeftDefinition, () => mRightDefinition)
                    : new ListItemCompareLeaf(item, parent, LeftDefinitions, RightDefinitions, pair.Left?.Value, pair.Right?.Value);
                Add(row);
                AddRows(pair.Left?.Children ?? Enumerable.Empty<IListItem>(), pair.Right?.Children ?? Enumerable.Empty<IListItem>(), row);
            }
        }
    }
}
