using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class DslHelper
    {
        /// <summary>
        /// Gets first ancestor of given ModelElement, which is of given type T.
        /// </summary>
        public static T GetNextAncestorOfType<T>(ModelElement modelElement) where T : ModelElement
        {
            // Starts from the parent, so the element itself is never returned even when it is of
            // type T.
            return GetSelfOrNextAncestorOfType<T>(GetParentingModelElement(modelElement));
        }

        /// <summary>
        /// Gets self OR first ancestor of given ModelElement, which is of given type T.
        /// </summary>
        public static T GetSelfOrNextAncestorOfType<T>(this ModelElement modelElement) where T : ModelElement
        {
            ModelElement result = modelElement;
            // Walks up the embedding chain; returns null when the root is reached without finding
            // a T.
            while (result != null && !(result is T))
            {
                result = GetParentingModelElement(result);
            }
            return result as T;
        }

        public static ModelElement GetParentingModelElement(ModelElement modelElement)
        {
            if (modelElement == null) { return null; }

            // Takes the first role in which this element is embedded (its own side is not
            // embedding, the opposite side is). An element with no such role is a root and yields
            // null.
            DomainRoleInfo domainRole = modelElement.GetDomainClass().AllDomainRolesPlayed
                .Where(d => !d.IsEmbedding && d.OppositeDomainRole.IsEmbedding).FirstOrDefault();
            if (domainRole == null) { return null; }

            return DomainRoleInfo.GetLinkedElement(modelElement, domainRole.Id);
        }

        /// <summary>
        /// If given targetShape is hidden (eg. collapsed), expand all ancestor shapes
        /// until it is visible.
        /// If targetShape is already visible, nothing happens.
        /// </summary>
        /// <param name="targetShape">Target <see cref="ShapeElement"/>.</param>
        /// <param name="useBundlingTransaction">Bundle all expansions together in a single operation
        /// or perform them separately enabling granular undo/redo operation (Default).</param>
        /// <returns>false if targetShape is NULL, deleted, does not have a Diagram object, or is referencing a different Store.
        ///          true when no other error occurs.</returns>
        public static bool ExpandUpTo(ShapeElement targetShape, bool useBundlingTransaction = false)
        {
            // The Store checks are left to the diagram overload, which returns false for a
            // disposed store or one in undo, redo or serialization.
            if ((targetShape == null) || targetShape.IsDeleted || (targetShape.Diagram == null))
            {
                return false;
            }

            return DslHelper.ExpandUpTo(targetShape.Diagram, new ShapeElement[] { targetShape }, useBundlingTransaction);
        }

        /// <summary>
        /// If given targetShapes contain hidden shapes (eg. collapsed), expand all ancestor shapes
        /// until they are visible.
        /// If a given targetShape is already visible, nothing happens.
        /// </summary>
        /// <param name="targetShapes">Collection of target <see cref="ShapeElement"/>s.</param>
        /// <param name="useBundlingTransactions">Bundle all expansions together in a single operation
        /// or perform them separately enabling granular undo/redo operation (Default).</param>
        public static void ExpandUpTo(IEnumerable<ShapeElement> targetShapes, bool useBundlingTransactions = false)
        {
            // Shapes are grouped by diagram, because the diagram overload only expands shapes that
            // belong to one diagram and one store.
            if (targetShapes == null) { return; }

            Dictionary<Diagram, List<ShapeElement>> diagramToShapesMap = new Dictionary<Diagram, List<ShapeElement>>();

            foreach (ShapeElement targetShape in targetShapes)
            {
                // Skips shapes whose store is being loaded or is in undo, redo or rollback, since
                // opening a transaction there would fail or be recorded in the wrong place.
                if ((targetShape == null) || targetShape.IsDeleted ||
                    (targetShape.Diagram == null) || targetShape.Diagram.IsDeleted ||
                    (targetShape.Store == null) || targetShape.Store.Disposed ||
                    targetShape.Store.InSerializationTransaction || targetShape.Store.InUndoRedoOrRollback)
                {
                    continue;
                }

                if (!diagramToShapesMap.ContainsKey(targetShape.Diagram))
                {
                    diagramToShapesMap.Add(targetShape.Diagram, new List<ShapeElement>());
                }

                diagramToShapesMap[targetShape.Diagram].Add(targetShape);
            }

            foreach (var entry in diagramToShapesMap)
            {
                List<ShapeElement> shapeList = entry.Value;

                // A list is never empty here, because a key is only added together with a shape;
                // the check guards later changes.
                if (shapeList.Count > 0)
                {
                    DslHelper.ExpandUpTo(entry.Key, shapeList, useBundlingTransactions);
                }
            }
        }

        /// <summary>
        /// If given targetShapes contain hidden shapes (eg. collapsed), expand all ancestor shapes
        /// until they are visible.
        /// If a given targetShape is already visible, nothing happens.
        /// </summary>
        /// <param name="targetDiagram">Target <see cref="Diagram"/>.</param>
        /// <param name="targetShapes">Collection of target <see cref="ShapeElement"/>s.</param>
        /// <param name="useBundlingTransaction">Bundle all expansions together in a single operation
        /// or perform them separately enabling granular undo/redo operation (Default).</param>
        /// <returns>
        /// true if (NO error occured AND at least one shape is expanded) and False in all other cases.
        /// </returns>
        public static bool ExpandUpTo(Diagram targetDiagram, IEnumerable<ShapeElement> targetShapes, bool useBundlingTransaction = false)
        {
            if (targetDiagram == null) { return false; }
            if (targetShapes == null) { return false; }
            // An empty sequence returns false, matching the documented rule that true needs at
            // least one shape to work on.
            if (!targetShapes.Any()) { return false; }

            //MDD Validations
            if (targetDiagram.Store == null) { return false; }
            if (targetDiagram.Store.TransactionManager == null) { return false; }
            if (targetDiagram.Store.Disposed) { return false; }
            // No transaction may be opened during undo, redo, rollback or serialization, so the
            // call does nothing and reports false.
            if (targetDiagram.Store.InUndoRedoOrRollback || targetDiagram.Store.InSerializationTransaction) { return false; }

            try
            {
                Store usedStore = targetDiagram.Store;

                HashSet<ShapeElement> localTargetShapes = new HashSet<ShapeElement>();
                foreach (ShapeElement targetShape in targetShapes)
                {
                    // Shapes from another diagram or another store are dropped, because every
                    // transaction below runs on this diagram's store.
                    if ((targetShape != null) && (targetDiagram == targetShape.Diagram) && (targetShape.Store == usedStore))
                    {
                        localTargetShapes.Add(targetShape);
                    }
                }

                // Returns true even when nothing is collapsed, which differs from the summary;
                // callers only learn that no error occurred.
                if (localTargetShapes.Count == 0) { return false; }

                //Shapes that are checked for visibility and if required expanded.
                HashSet<ShapeElement> checkedShapes = new HashSet<ShapeElement>();
                //Collapsed shapes to expand.
                List<NodeShape> shapesToExpand = new List<NodeShape>();

                foreach (ShapeElement targetShape in localTargetShapes)
                {
                    Stack<NodeShape> tmpShapesToExpandStack = new Stack<NodeShape>();

                    // Stops at an ancestor already seen, because that chain was handled by an
                    // earlier target; siblings therefore share one expansion.
                    for (ShapeElement tmpShape = targetShape.ParentShape; ((tmpShape != null) && !tmpShape.IsDeleted) && !checkedShapes.Contains(tmpShape); tmpShape = tmpShape.ParentShape)
                    {
                        checkedShapes.Add(tmpShape);

                        NodeShape nodeShape = tmpShape as NodeShape;
                        if ((nodeShape != null) && nodeShape.CanExpandAndCollapse && !nodeShape.IsExpanded)
                        {
                            // The walk goes from child to root, so a stack is used to expand the
                            // outermost collapsed shape first.
                            tmpShapesToExpandStack.Push(nodeShape);
                        }
                    }

                    while (tmpShapesToExpandStack.Count > 0)
                    {
                        shapesToExpand.Add(tmpShapesToExpandStack.Pop());
                    }
                }

                if (shapesToExpand.Count > 0)
                {
                    String transactionName = Resources.TransactionName_ExpandCollapseShape;

                    // With bundling on, the inner transactions are nested in one outer transaction
                    // and undo as a single step; otherwise each expansion is its own undo step.
                    using (Transaction bundlingTransaction = useBundlingTransaction ?
                           usedStore.TransactionManager.BeginTransaction(transactionName) : null)
                    {
                        foreach (NodeShape shapeToExpand in shapesToExpand)
                        {
                            using (Transaction transaction = usedStore.TransactionManager.BeginTransaction(transactionName))
                            {
                                shapeToExpand.IsExpanded = true;
                                transaction.Commit();
                            }
                        }

                        if (bundlingTransaction != null)
                        {
                            bundlingTransaction.Commit();
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                //NOP
            }

            return false;
        }
    }
}
