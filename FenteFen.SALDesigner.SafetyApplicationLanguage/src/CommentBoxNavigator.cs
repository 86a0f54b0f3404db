/*
 * Picks the next diagram item when arrow-key navigation leaves a comment box shape. If the comment
 * box sits in an expanded network, it first looks for a target on function blocks whose bounds
 * overlap the comment box. If no network is found for it, it tries the base search outside all
 * networks. Any case that yields nothing ends in the base class's default navigation.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    internal class CommentBoxNavigator : ShapeNavigatorBase, IShapeNavigator
    {
        protected override DiagramItem GetNextDiagramItem(NavigationDirection direction, DiagramClientView view)
        {
            DiagramItem diagramItem = null;
            NetworkSwimLane networkSwimLane = GetNetwork(base.Parent);
            // A collapsed network skips the overlap search. Only an expanded network tries the
            // function blocks lying under the comment box.
            if (networkSwimLane != null && networkSwimLane.IsExpanded)
            {
                diagramItem = GetDiagramItemOnIntersectingFunctionBlock(direction, view);
                if (diagramItem != null)
                {
                    return diagramItem;
                }
            }

            // An expanded network whose overlap search found nothing has a non-null
            // networkSwimLane, so it bypasses this branch and goes straight to the base default.
            if (networkSwimLane == null)
            {
                diagramItem = GetDiagramItemOutsideAllNetworks(direction, view);
                if (diagramItem != null)
                {
                    return diagramItem;
                }
            }

            return base.GetNextDiagramItem(direction, view);
        }

        internal CommentBoxNavigator(CommentBoxShape commentBoxShape)
        {
            base.Parent = commentBoxShape;
        }

        private DiagramItem GetDiagramItemOnIntersectingFunctionBlock(NavigationDirection direction, DiagramClientView view)
        {
            DiagramItem result = null;
            ShapeElement parent = base.Parent;
            // Only top-level diagram children are scanned here: first networks whose absolute
            // bounds intersect the comment box, then their nested function blocks that also
            // intersect it. Absolute boxes make the comparison independent of nesting offsets.
            List<ShapeElement> networkShapes = parent.Diagram.NestedChildShapes.FindAll((ShapeElement child) => child is NetworkSwimLane && child.AbsoluteBoundingBox.IntersectsWith(parent.AbsoluteBoundingBox));
            List<ShapeElement> functionBlockShapes = new List<ShapeElement>();
            foreach (ShapeElement networkShape in networkShapes)
            {
                functionBlockShapes.AddRange(networkShape.NestedChildShapes.FindAll((ShapeElement child) => child is FunctionBlockBaseShape && child.AbsoluteBoundingBox.IntersectsWith(parent.AbsoluteBoundingBox)));
            }

            // The first function block that yields an item wins, taken in network order and then
            // child order.
            foreach (ShapeElement functionBlockShape in functionBlockShapes)
            {
                result = GetDiagramItemOnFunctionBlock(functionBlockShape, direction, view);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
