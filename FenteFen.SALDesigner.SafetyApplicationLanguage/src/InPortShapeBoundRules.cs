/*
 * Pins an in-port shape to the location its parent function block shape computes for that port,
 * and keeps the port's default size. When the parent is a user function block shape, each bounds
 * check also resizes the parent. Shapes that are not in-port shapes of a function block keep the
 * proposed bounds.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class InPortShapeBoundRules : BoundsRules
    {
        public override RectangleD GetCompliantBounds(ShapeElement shape, RectangleD proposedBounds)
        {
            if (!(shape.ModelElement is InPort)) { return proposedBounds; }

            InPort fnBlock = (InPort)shape.ModelElement;

            InPortShape fnBlockShape = shape as InPortShape;
            if (fnBlockShape == null) { return proposedBounds; }

            FunctionBlockBaseShape parentShape = fnBlockShape.ParentShape as FunctionBlockBaseShape;
            if (parentShape == null) { return proposedBounds; }

            PointD location = parentShape.GetTerminalLocation(fnBlock);

            if (parentShape is UserFunctionBlockShape)
            {
                UpdateUserFunctionBlockShape((UserFunctionBlockShape)parentShape, fnBlockShape);
            }

            // A location with no positive coordinate keeps the proposed bounds. Otherwise the
            // shape is offset up and left from the terminal point. Example: a location of (1.0,
            // 0.5) gives a top-left corner of (0.92, 0.475).
            if (location.X > 0 || location.Y > 0)
            {
                return new RectangleD(location.X - 0.08, location.Y - 0.025, fnBlockShape.DefaultSize.Width, fnBlockShape.DefaultSize.Height);
            }
            else
            {
                return proposedBounds;
            }
        }

        private void UpdateUserFunctionBlockShape(UserFunctionBlockShape userFunctionBlockShape, InPortShape inPortShape)
        {
            // Updates the parent's text width for this port, then resizes the parent to its group
            // minimum size at the same location. Any exception from the resize is caught and
            // dropped, so the bounds query still returns.
            userFunctionBlockShape.GetTextWidthSizeByFunctionBlockPort(inPortShape);

            try
            {
                userFunctionBlockShape.Bounds = new RectangleD(userFunctionBlockShape.Bounds.Location, userFunctionBlockShape.CalculateGroupMinimumSize());
            }
            catch {
                
            }
        }
    }
}
