/*
 * Draws an input port on a function block. The shape connects links at one point on its left edge
 * and positions itself through InPortShapeBoundRules. It swaps four text decorators, and every
 * plain image decorator, for custom field types. It paints a warning overlay on top of the normal
 * drawing and gives keyboard navigation targets among the block's ports. Decorators are replaced
 * once, when they are initialized; painting and navigation read the model port and its owning
 * function block on each call.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class InPortShape : InPortShapeBase
    {
        public InPortShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(InPortShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public InPortShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Together with the override of EnsureConnectionPoints, links attach only at the single
        /// point created there.
        /// </summary>
        public override bool HasConnectionPoints => true;

        /// <summary>
        /// A new rules object is returned on every access.
        /// </summary>
        public override BoundsRules BoundsRules => new InPortShapeBoundRules();

        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);
            // Each of the four named decorators is handled the same way. If its field is a
            // TextField, the decorator is removed and a new ShapeDecorator wrapping that field is
            // appended, so replaced decorators move to the end of the list. A missing name, or a
            // field that is not a TextField, is left as it is.
            Decorator decorator = ShapeElement.FindDecorator(decorators, "AssignedVariable");

            if (decorator != null)
            {
                TextField textField = decorator.Field as TextField;
                if (textField != null)
                {
                    decorators.Remove(decorator);
                    Decorator dec = new ShapeDecorator(new AssignedVariableTextField(textField, MaxWidthAssignedVariableTextField), ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
                    decorators.Add(dec);
                }
            }

            decorator = null;

            decorator = ShapeElement.FindDecorator(decorators, "PortName");
            if (decorator != null)
            {
                TextField textField = decorator.Field as TextField;
                if (textField != null)
                {
                    decorators.Remove(decorator);
                    // The port name is shown outside the shape at its middle right, wrapped in a
                    // NavigationTextField.
                    Decorator dec = new ShapeDecorator(new NavigationTextField(textField, false), ShapeDecoratorPosition.OuterMiddleRight, PointD.Empty);
                    decorators.Add(dec);
                }
            }
            decorator = null;

            decorator = ShapeElement.FindDecorator(decorators, "DiscrepancyTime");
            if (decorator != null)
            {
                TextField textfield = decorator.Field as TextField;
                if (textfield != null)
                {
                    decorators.Remove(decorator);
                    // The discrepancy time sits at the outer top right, offset 0.9 horizontally.
                    Decorator dec = new ShapeDecorator(new NavigationTextField(textfield, false), ShapeDecoratorPosition.OuterTopRight, new PointD(0.9, 0));
                    decorators.Add(dec);
                }
            }
            decorator = null;

            decorator = ShapeElement.FindDecorator(decorators, "OnlineValue");
            if (decorator != null)
            {
                TextField textfield = decorator.Field as TextField;
                if (textfield != null)
                {
                    decorators.Remove(decorator);
                    // The online value shares the outer middle-left position with the assigned
                    // variable.
                    Decorator dec = new ShapeDecorator(new OnlineValueTextfield(textfield), ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
                    decorators.Add(dec);
                }

            }
            #region Initialize decorators for Unscaled image field

            // Iterates over a copy because decorators is changed inside the loop. The exact-type
            // check converts only plain ImageField decorators, not derived types. After removal,
            // the new decorator goes back at the old index, or is appended when that index is now
            // past the end. Example: with three decorators and the image at index 2, removal
            // leaves two; 2 is greater than 1, so the new one is added and again sits at index 2.
            List<Decorator> listOfUiDeck = new List<Decorator>(decorators);
            foreach (Decorator dec in listOfUiDeck)
            {
                if (dec.Field != null && typeof(ImageField) == dec.Field.GetType())
                {
                    UnscaledImageField uimagefld = new UnscaledImageField(dec.Field.Name, ((ImageField)dec.Field).DefaultImage);
                    int indxOfDecorator = decorators.IndexOf(dec);
                    Decorator decorator1 = new ShapeDecorator(uimagefld, ((ShapeDecorator)dec).Position, new PointD(dec.Offset.X, dec.Offset.Y));
                    decorators.Remove(dec);
                    if (indxOfDecorator == -1 || (indxOfDecorator > (decorators.Count - 1)))
                    {
                        decorators.Add(decorator1);
                    }
                    else
                    {
                        decorators.Insert(indxOfDecorator, decorator1);
                    }
                }
            }
            #endregion
        }

        public override void EnsureConnectionPoints(LinkShape link)
        {
            // Ignores which link asks and creates one point at the middle of the left edge.
            // Example: absolute bounds at (2, 1) with height 0.1 give the point (2, 1.05).
            base.CreateConnectionPoint(new PointD(AbsoluteBoundingBox.X, AbsoluteBoundingBox.Y + AbsoluteBoundingBox.Height / 2));
        }

        public override void OnPaintShape(DiagramPaintEventArgs e)
        {
            base.OnPaintShape(e);
            // The overlay is drawn only when ClipWhenDrawingFields is set and the shape is
            // visible.
            if (ClipWhenDrawingFields)
            {
                if (!IsVisible)
                {
                    return;
                }
                var warningShapeField = new ShapeField[] { base.FindShapeField("WarningOverlay")};

                if (warningShapeField != null)
                {
                    // Painting stops here when no WarningOverlay field is found.
                    if (!warningShapeField.Any(f => f != null))
                    {
                        return;
                    }
                }

                PointD origin = new PointD(0, 0);
                // When child shapes are not painted with this shape, the graphics are first moved
                // to the parent's absolute origin. This puts the parent-relative BoundingBox used
                // below in the right place.
                if (!e.PaintChildShapes)
                {
                    ShapeElement parentShape = base.ParentShape;
                    if (parentShape != null)
                    {
                        RectangleD parentShapeBounds = parentShape.AbsoluteBoundingBox;
                        origin.X = parentShapeBounds.X;
                        origin.Y = parentShapeBounds.Y;
                    }
                }

                System.Drawing.Drawing2D.GraphicsState graphicsState = null;

                try
                {
                    // Each saved graphics state is restored in a finally block, so neither
                    // translation carries into later painting, even if a field throws.
                    graphicsState = e.Graphics.Save();

                    e.Graphics.TranslateTransform((float)origin.X, (float)origin.Y);
                    if (warningShapeField != null && warningShapeField.Any())
                    {
                        RectangleD rectangleD = this.BoundingBox;

                        System.Drawing.Drawing2D.GraphicsState graphicsState2 = null;

                        try
                        {
                            graphicsState2 = e.Graphics.Save();

                            e.Graphics.TranslateTransform((float)rectangleD.Left, (float)rectangleD.Top);
                            foreach (ShapeField shapeField in warningShapeField)
                            {
                                if (shapeField != null)
                                {
                                    if (shapeField.GetVisible(this))
                                    {
                                        shapeField.DoPaint(e, this);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (graphicsState2 != null)
                            {
                                e.Graphics.Restore(graphicsState2);
                            }
                        }
                    }
                }
                finally
                {
                    if (graphicsState != null)
                    {
                        e.Graphics.Restore(graphicsState);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the ports to move to from this in-port. Right goes to the block's parameter ports,
        /// or to its out ports if there are none, and returns null when there are neither. Up
        /// returns the in-ports before this one and Down those after it, in the block's InPorts
        /// order; other directions return null. Example: with in-ports [A, B, C] and B current, Up
        /// gives [A] and Down gives [C].
        /// </summary>
        public override List<Microsoft.VisualStudio.Modeling.ModelElement> GetNextPorts(ShapeNavigatorBase.NavigationDirection direction)
        {
            List<Microsoft.VisualStudio.Modeling.ModelElement> portCollection = null;
            int curIndex;
            FunctionBlockBase curFnBlock = ((InPort)ModelElement).FunctionBlockBase;

            switch (direction)
            {
                case ShapeNavigatorBase.NavigationDirection.Right:
                    if (curFnBlock.ParameterPorts.Count > 0)
                    {
                        portCollection = new List<Microsoft.VisualStudio.Modeling.ModelElement>(curFnBlock.ParameterPorts);
                    }
                    else if (curFnBlock.OutPorts.Count > 0)
                    {
                        portCollection = new List<Microsoft.VisualStudio.Modeling.ModelElement>(curFnBlock.OutPorts);
                    }
                    break;
                case ShapeNavigatorBase.NavigationDirection.Up:
                    portCollection = new List<Microsoft.VisualStudio.Modeling.ModelElement>(curFnBlock.InPorts);

                    curIndex = portCollection.FindIndex(p => p.Id == ModelElement.Id);
                    portCollection.RemoveRange(curIndex, portCollection.Count - curIndex);
                    break;
                case ShapeNavigatorBase.NavigationDirection.Down:
                    portCollection = new List<Microsoft.VisualStudio.Modeling.ModelElement>(curFnBlock.InPorts);

                    curIndex = portCollection.FindIndex(p => p.Id == ModelElement.Id);
                    portCollection.RemoveRange(0, curIndex + 1);
                    break;
                default:
                    return null;
            }
            return portCollection;
        }
    }
}
