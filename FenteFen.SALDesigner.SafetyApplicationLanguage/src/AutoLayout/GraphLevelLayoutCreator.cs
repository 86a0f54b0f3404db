/*
 * Places each function block's shape on a grid taken from the trees that Graph.Create builds. A
 * node's column follows its GraphLevel relative to its parent, and its row comes after the rows
 * used by its earlier siblings' subtrees. Trees in the same network stack downward, each
 * continuing where the previous one ended.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System.Collections.Generic;



    public class GraphLevelLayoutCreator : GraphBasedLayoutCreator
    {
        #region Public Methods

        /// <summary>
        /// One start position is kept per network across all components, so later components in
        /// that network continue below earlier ones.
        /// </summary>
        public override void LayoutWithoutTransaction(SafetyApplication safetyApplication)
        {
            List<Graph> graphs = Graph.Create(safetyApplication);
            Dictionary<Network, PointD> nextStartPosition = new Dictionary<Network, PointD>();
            foreach (Graph graph in graphs)
            {
                LayoutGraph(graph, ref nextStartPosition);
            }
        }

        #endregion

        #region Private Methods

        private void LayoutGraph(Graph graph, ref Dictionary<Network, PointD> nextStartPosition)
        {
            if (graph.Count == 0)
            {
                return;
            }

            // The whole component is placed using the network of its first root's block.
            Network network = graph[0].FunctionBlock.Network;
            double minX = FunctionBlockBaseShape.GridMinX;
            double minY = FunctionBlockBaseShape.GridMinY;
            double dx = FunctionBlockBaseShape.GridDeltaX;
            double dy = FunctionBlockBaseShape.GridDeltaY;

            if (!nextStartPosition.ContainsKey(network))
            {
                nextStartPosition[network] = new PointD(minX, minY);
            }

            // Fetch from the dictionary
            var start = nextStartPosition[network];
            foreach (var gn in graph)
            {
                start = LayoutGraph(gn, dx, dy, start);
            }
            nextStartPosition[network] = start;
        }

        /// <summary>
        /// Graph layout method.
        /// </summary>
        /// <param name="dx">Grid delta in x-direction.</param>
        /// <param name="dy">Grid delta in y-direction</param>
        /// <param name="startPosition">Start position of the grid.</param>
        private PointD LayoutGraph(GraphNode graphNode, double dx, double dy, PointD startPosition)
        {
            // Connection nodes have no shape and take no row, so they return the position
            // unchanged.
            FunctionBlockGraphNode graphNodeAsFb = graphNode as FunctionBlockGraphNode;
            if (graphNodeAsFb == null)
            {
                return startPosition;
            }

            FunctionBlockBaseShape fbShape = null;
            // Uses the first FunctionBlockBaseShape among the block's presentations; if there is
            // none, nothing is moved but the children are still placed.
            foreach (var shape in PresentationViewsSubject.GetPresentation(graphNodeAsFb.FunctionBlock))
            {
                fbShape = shape as FunctionBlockBaseShape;
                if (fbShape != null)
                {
                    break;
                }
            }

            if (fbShape != null)
            {
                RectangleD qBounds = fbShape.Bounds;
                qBounds = new RectangleD(startPosition.X, startPosition.Y, qBounds.Width, qBounds.Height);
                fbShape.Bounds = qBounds;
            }

            PointD localStartPosition = new PointD(0, startPosition.Y);
            foreach (GraphNode node in graphNodeAsFb.Children)
            {
                // Column offset is the level difference times dx: parent level 1, child level 4
                // and dx 8 put the child 24 right of the parent. The first child shares the
                // parent's row, and each later child starts at the Y the previous child returned.
                localStartPosition.X = startPosition.X + dx * (node.GraphLevel - graphNodeAsFb.GraphLevel);
                localStartPosition = LayoutGraph(node, dx, dy, localStartPosition);
            }
            localStartPosition.X = startPosition.X;
            // Next free row is Breadth rows below: at Y 20, with breadth 3 and dy 5, the next
            // subtree starts at Y 35, back at this node's X.
            localStartPosition.Y = startPosition.Y + graphNodeAsFb.Breadth * dy;
            return localStartPosition;
        }

        #endregion
    }
}
