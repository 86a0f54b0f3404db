/*
 * Decides where arrow-key navigation goes from a function block shape or from a child shape of it.
 * Inside an expanded network it runs three searches in order: the editable children of the focused
 * shape, then same-type siblings under the function block, then the base search on the function
 * block itself. The first non-null result is returned; otherwise the base class's default
 * navigation applies. The two sibling-style searches return null while the function block itself
 * is the focused primary shape, so only the third search can answer then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class FunctionBlockNavigator : ShapeNavigatorBase, IShapeNavigator
    {
        public FunctionBlockNavigator(FunctionBlockBaseShape fb)
        {
            base.Parent = fb;
        }

        protected override DiagramItem GetNextDiagramItem(NavigationDirection direction, DiagramClientView view)
        {
            _ = view.Selection;
            DiagramItem diagramItem = null;
            NetworkSwimLane networkSwimLane = GetNetwork(base.Parent);
            if (networkSwimLane != null && networkSwimLane.IsExpanded)
            {
                diagramItem = GetDiagramItemOnSamePort(direction, view);
                if (diagramItem != null)
                {
                    return diagramItem;
                }

                diagramItem = GetDiagramItemOnSamePortType(direction, view);
                if (diagramItem != null)
                {
                    return diagramItem;
                }

                diagramItem = GetDiagramItemOnFunctionBlock(base.Parent, direction, view);
                if (diagramItem != null)
                {
                    return diagramItem;
                }
            }

            return base.GetNextDiagramItem(direction, view);
        }

        /// <summary>
        /// Moves within the focused child shape. Candidates are its visible relative children that
        /// have at least one field not read-only by default, plus the focused shape itself when it
        /// has such a field. The candidate picked is the one in the arrow direction from the
        /// focused item's center.
        /// </summary>
        private DiagramItem GetDiagramItemOnSamePort(NavigationDirection direction, DiagramClientView view)
        {
            SelectedShapesCollection selection = view.Selection;
            ShapeElement nextPort = null;
            // This search applies only when a child, not the function block itself, is the focused
            // primary shape.
            if (base.FocusedPrimaryShape == base.Parent)
            {
                return null;
            }

            List<ShapeElement> list = base.FocusedPrimaryShape.RelativeChildShapes.FindAll((ShapeElement c) => c.IsVisible && c.ShapeFields.Any((ShapeField cc) => !NavigationTextField.DefaultIsReadOnly(base.FocusedPrimaryShape, cc)));
            if (base.FocusedPrimaryShape.ShapeFields.Any((ShapeField field) => !NavigationTextField.DefaultIsReadOnly(base.FocusedPrimaryShape, field)))
            {
                list.Add(base.FocusedPrimaryShape);
            }

            // Coordinates come from the selection's focused item, not from the focused primary
            // shape.
            double x = selection.FocusedItem.AbsoluteBoundingBox.Center.X;
            double y = selection.FocusedItem.AbsoluteBoundingBox.Center.Y;
            switch (direction)
            {
                case NavigationDirection.Up:
                    nextPort = TryToGetItemAbove(x, y, list);
                    break;
                case NavigationDirection.Down:
                    nextPort = TryToGetItemBelow(x, y, list);
                    break;
                case NavigationDirection.Left:
                    // Left and right searches receive only the x coordinate.
                    nextPort = TryToGetItemLeftHandSide(x, list);
                    break;
                case NavigationDirection.Right:
                    nextPort = TryToGetItemRightHandSide(x, list);
                    break;
                default:
                    return null;
            }

            if (nextPort == null)
            {
                return null;
            }

            // For a port, the result is the Parent of the first child that FindFirstChild(true)
            // returns.
            if (nextPort is FunctionBlockPortShape)
            {
                return nextPort.FindFirstChild(true).Parent;
            }

            // Other shapes are resolved through GetDiagramItemByName, using the name of their
            // first shape field.
            string name = nextPort.ShapeFields.FirstOrDefault().Name;
            return GetDiagramItemByName(nextPort, name);
        }

        /// <summary>
        /// Jumps from the focused child to a sibling of the same runtime type in the arrow
        /// direction. It then goes to the editable target inside that sibling that lies nearest the
        /// current focus.
        /// </summary>
        private DiagramItem GetDiagramItemOnSamePortType(NavigationDirection direction, DiagramClientView view)
        {
            SelectedShapesCollection selection = view.Selection;
            ShapeElement nearestShape = null;
            ShapeElement nextPort = null;
            if (base.FocusedPrimaryShape == base.Parent)
            {
                return null;
            }

            // Matching uses exact GetType equality, so subclasses don't match. The focused shape
            // is excluded so the search can't land on itself.
            List<ShapeElement> list = base.Parent.RelativeChildShapes.FindAll((ShapeElement child) => child.GetType() == base.FocusedPrimaryShape.GetType() && !child.Equals(base.FocusedPrimaryShape));
            List<ShapeElement> targetShapes = new List<ShapeElement>();
            // The directional step measures from the focused shape's center. The later
            // nearest-target step uses the focused item's center instead.
            double x = base.FocusedPrimaryShape.AbsoluteBoundingBox.Center.X;
            double y = base.FocusedPrimaryShape.AbsoluteBoundingBox.Center.Y;
            switch (direction)
            {
                case NavigationDirection.Up:
                    nextPort = TryToGetItemAbove(x, y, list);
                    break;
                case NavigationDirection.Down:
                    nextPort = TryToGetItemBelow(x, y, list);
                    break;
                case NavigationDirection.Right:
                    nextPort = TryToGetItemRightHandSide(x, list);
                    break;
                case NavigationDirection.Left:
                    nextPort = TryToGetItemLeftHandSide(x, list);
                    break;
                default:
                    return null;
            }

            if (nextPort == null)
            {
                return null;
            }
            targetShapes.AddRange(nextPort.RelativeChildShapes.FindAll((ShapeElement child) => child.IsVisible && child.ShapeFields.Any((ShapeField cc) => !NavigationTextField.DefaultIsReadOnly(nextPort, cc))));
            // The sibling itself becomes a target when any of its fields can be edited in this
            // view.
            if (nextPort.ShapeFields.Any((ShapeField field) => field.CanEditValue(nextPort, view)))
            {
                targetShapes.Add(nextPort);
            }

            x = selection.FocusedItem.AbsoluteBoundingBox.Center.X;
            y = selection.FocusedItem.AbsoluteBoundingBox.Center.Y;
            // With no targets, nearestShape stays null and the method returns null.
            if (targetShapes.Count > 0)
            {
                nearestShape = GetNearestShape(x, y, targetShapes);
            }

            if (nearestShape == null)
            {
                return null;
            }

            if (nearestShape is FunctionBlockPortShape)
            {
                return nearestShape.FindFirstChild(true).Parent;
            }

            string name = nearestShape.ShapeFields.FirstOrDefault().Name;
            return GetDiagramItemByName(nearestShape, name);
        }
    }
}
