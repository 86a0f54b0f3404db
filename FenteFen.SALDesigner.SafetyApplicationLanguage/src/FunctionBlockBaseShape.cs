using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base shape for function blocks
    /// </summary>
    [System.CLSCompliant(true)]
    public abstract partial class FunctionBlockBaseShape : FunctionBlockBaseShapeBase
    {
        #region "Constructors/Destructor"
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="propertyAssignments"></param>
        protected FunctionBlockBaseShape(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region "Methods"

        /// <summary>
        /// Init shape fields
        /// </summary>
        /// <param name="shapeFields"></param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The base fields must exist before the "state" text field can be found and swapped
            // for its read-only copy.
            base.InitializeShapeFields(shapeFields);
            // replace the state textfield with readonly so that the text cannot be changed
            string fieldName = "state";
            // Only the first field named "state" is replaced; if none exists or it is not a
            // TextField, the list is left unchanged.
            ShapeField currentField = shapeFields.FirstOrDefault<ShapeField>(field => field.Name == fieldName);
            if (null != currentField && currentField is TextField)
            {
                shapeFields.Remove(currentField);
                // The read-only field is built from the original, so it keeps that field's
                // settings, but it is appended at the end of the list rather than put back at the
                // original index.
                TextField newField = new ReadOnlyTextField((TextField)currentField);
                shapeFields.Add(newField);
            }
        }

        /// <summary>
        /// Init decorators
        /// </summary>
        /// <param name="shapeFields"></param>
        /// <param name="decorators"></param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);
            // The loop runs over a snapshot because the body removes from and inserts into
            // shapeFields, and changing a list while enumerating it throws.
            List<ShapeField> shapeFieldsCopy = new List<ShapeField>(shapeFields);  // work on a copy to be able to remove and add to original
            foreach (ShapeField field in shapeFieldsCopy)
            {
                // The exact type is compared, not "is", so fields that already derive from
                // ImageField, including UnscaledImageField itself, are never replaced a second
                // time.
                if (null != field && typeof(ImageField) == field.GetType())
                {
                    ImageField imageField = ShapeElement.FindShapeField(shapeFields, field.Name) as ImageField; // The field properties are private
                    UnscaledImageField unscaledImageField = new UnscaledImageField(field.Name, imageField.DefaultImage);
                    // The index is taken before removal, so after Remove the same index points at
                    // the field that followed, and Insert puts the new field back in the old slot.
                    int index = shapeFields.IndexOf(imageField);
                    shapeFields.Remove(imageField);
                    // Place this field on the same position if possible
                    if (index == -1 || (index > shapeFields.Count - 1)) // Its one of the default fields
                    {
                        shapeFields.Add(unscaledImageField);
                    }
                    else
                    {
                        shapeFields.Insert(index, unscaledImageField);
                    }
                    // Replace decorator to same position
                    Decorator decorator = ShapeElement.FindDecorator(decorators, field.Name);
                    if (null != decorator)
                    {
                        // The decorator's index is read before it is removed so the new decorator
                        // can be put back at the same place in draw order.
                        int posInDecorators = decorators.IndexOf(decorator);
                        if (null != imageField)
                        {
                            decorators.Remove(decorator);
                            // The cast assumes every decorator found for an image field is a
                            // ShapeDecorator; any other type throws here. Position and offset are
                            // copied so the image stays where it was drawn.
                            Decorator newDecorator = new ShapeDecorator(unscaledImageField, ((ShapeDecorator)decorator).Position, new PointD(decorator.Offset.X, decorator.Offset.Y));
                            if (posInDecorators == -1 || (posInDecorators > decorators.Count - 1)) // Its one of the default decorators
                            {
                                decorators.Add(newDecorator);
                            }
                            else
                            {
                                decorators.Insert(posInDecorators, newDecorator);
                            }
                        }
                    }
                }
            }
        }

        #endregion
        
        #region Can I contain Shapes / Can I resize  / ShouldAutoPlaceChildShapes
        /// <summary>
        /// This shape does not auto place its child shapes.
        /// </summary>
        public override bool ShouldAutoPlaceChildShapes
        {
            get
            {
                // Child shapes (ports) are placed by this class's own layout code, so automatic
                // placement by the base class is turned off.
                return false;
            }
        }
        #endregion
        
        #region Function Block Placement Handling

        public static int GridBlocksPerRow
        {
            get { return mGridBlocksPerRow; }
        }
        /// <summary>
        /// Grid used by GetNextPossibleGridPosition: slot n sits at column n % 5 and row n / 5.
        /// Slot 7, for example, is at X = 3 + 2 * 7 = 17, Y = 0.6 + 1 * 5.5 = 6.1.
        /// </summary>
        private const int mGridBlocksPerRow = 5;
        public static float GridMinX
        {
            get { return mGridMinX; }
        }
        private const float mGridMinX = 3f;  // as long as we dont have the ruler up an running additional space for it is added
        public static float GridMinY
        {
            get { return mGridMinY; }
        }
        private const float mGridMinY = 0.6f; // Z1_En_000136 improve automatic placement of UserFbs
        public static float GridDeltaX
        {
            get { return mGridDeltaX; }
        }
        private const float mGridDeltaX = 7f;
        public static float GridDeltaY
        {
            get { return mGridDeltaY; }
        }
        private const float mGridDeltaY = 5.5f;
        /// <summary>
        /// This child does not want to reparent itself as its parent is fixed.
        /// </summary>
        /// <returns>bool</returns>
        public override bool ShouldReparentOnMove()
        {
            // Moving a block never gives it a new parent shape, so a block dragged over another
            // block does not become nested in it.
            return false;
        }

        public override void OnBoundsFixup(Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
        {
            // Placement runs only for shapes created during view fixup. During undo, redo or
            // rollback the stored bounds are restored as they are, so no repositioning is done
            // then.
            if (createdDuringViewFixup && !this.Store.InUndoRedoOrRollback)
            {
                // a fbshape is created, place it in a fixed grid above to simulate link algorithm
                // to avoid overlapping of bounding boxes
                RectangleD useBounds = this.BoundingBox;
                if (this is UserFunctionBlockShape)
                {
                    // For user blocks the group minimum size is used instead of the current box,
                    // so the overlap test sees the block's full size even before it has grown to
                    // it.
                    useBounds = new RectangleD(new PointD(Location.X, Location.Y), ((UserFunctionBlockShape)this).CalculateGroupMinimumSize());
                }
                
                // Move function blocks outside the grid minimum (3,0.6) or overlapping a sibling to the next grid position
                if (useBounds.Location.X < GridMinX || useBounds.Location.Y < GridMinY || IsIntersectingSiblingFunctionBlock(useBounds))
                {
                    // The new position comes from a scan that starts at the first grid slot every
                    // time, not from the dropped position.
                    this.Bounds = GetNextPossibleGridPosition();
                }
                var view = Diagram.ActiveDiagramView;
                if (null != view)
                {
                    view.DiagramClientView.EnsureVisible(this.AbsoluteBounds); // When the element was dropped in a fb and this fb is out of view, the fb is zoomed to new element.
                }
                // UserFbs without ports are displayed in 1.50 cm. Otherwize the Name cannot be displayed because
                // its fixed to 0.15 and too small, to much text would enforce an extended boundary
                if (this.IsUserFunctionBlockWithOutPorts())
                {
                    // This runs after grid placement, so only the size changes and the chosen grid
                    // location is kept.
                    this.Bounds = new RectangleD(Bounds.Location, new SizeD(1.5d, 1d));
                }

            } // normal bound changes
            else
            {
                base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
            }
        }

        /// <summary>
        /// Moves the shape to the next free grid position when it overlaps a sibling function block
        /// </summary>
        /// <param name="e"></param>
        public override void OnAbsoluteBoundsChanged(AbsoluteBoundsChangedEventArgs e)
        {
            base.OnAbsoluteBoundsChanged(e);
            // This fires on every bounds change, user drags included. A block dropped onto a
            // sibling jumps to the first free grid slot.
            if (!this.Store.InUndoRedoOrRollback && IsIntersectingSiblingFunctionBlock())
            {
                // The bounds change needs its own transaction. Setting Bounds here starts this
                // handler again, but the new slot does not overlap, so the recursion stops.
                using (Transaction transaction = this.Store.TransactionManager.BeginTransaction("Auto FB repositioning"))
                {
                    RectangleD newBounds = GetNextPossibleGridPosition();
                    this.Bounds = newBounds;
                    transaction.Commit();
                }
                var view = Diagram.ActiveDiagramView;
                if (null != view)
                {
                    view.DiagramClientView.EnsureVisible(this.AbsoluteBounds);
                }
            }
        }

        /// <summary>
        /// Check if user function block has no ports
        /// </summary>
        /// <returns></returns>
        private bool IsUserFunctionBlockWithOutPorts()
        {
            bool result = false;
            UserFunctionBlock fb = this.ModelElement as UserFunctionBlock;
            // A block that has ports of any of the three kinds does not count; any other kind of
            // model element gives false.
            if (null != fb &&
                fb.InPorts.Count == 0 &&
                fb.OutPorts.Count == 0 &&
                fb.ParameterPorts.Count == 0
                )
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Checks if the shape is intersection it's sibling by using the current bounding box of this shape (not taking the passed bounding box into account).
        /// </summary>
        /// <returns>True or False</returns>
        private bool IsIntersectingSiblingFunctionBlock()
        {
            return IsIntersectingSiblingFunctionBlock(this.Bounds);
        }

        /// <summary>
        /// Checks if the shape is intersection it's sibling by using the passed bounding box (not the current boundig box of this shape).
        /// </summary>
        /// <param name="proposedBounds">The proposed bounds to use for the comparison.</param>
        /// <returns>True or False</returns>
        private bool IsIntersectingSiblingFunctionBlock(RectangleD proposedBounds)
        {
            var result = false;
            if (null != this.ParentShape)
            {
                foreach (var sibling in this.ParentShape.NestedChildShapes)
                {
                    // Only visible function block siblings count, and when this shape is hidden
                    // nothing counts, so hidden blocks never force a move.
                    if (sibling is FunctionBlockBaseShape &&
                        sibling != this &&
                        sibling.IsVisible && // otherwise links cannot be routed correctly with invisible fb's
                        this.IsVisible)
                    {
                        if (sibling.BoundingBox.IntersectsWith(proposedBounds) &&
                            sibling.IsVisible)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get new location in a gird position like the link position algorithm
        /// </summary>
        /// <returns></returns>
        private RectangleD GetNextPossibleGridPosition()
        {
            // The size stays fixed while the loop moves only the location from one slot to the
            // next.
            RectangleD useBounds = this.Bounds;  // do not get bounds each loop
            bool intersecting = true;
            int modellingCount = 0;
            // The loop has no upper bound. It ends because slots keep going to new rows until one
            // is clear of every sibling.
            while (intersecting)
            {

                int xPosition = modellingCount % GridBlocksPerRow;
                int yPosition = modellingCount / GridBlocksPerRow;
                useBounds.Location = new PointD(GridMinX + xPosition * GridDeltaX, GridMinY + yPosition * GridDeltaY);
                intersecting = IsIntersectingSiblingFunctionBlock(useBounds);
                modellingCount++;
            }
            return useBounds;
        }



        #endregion Function Block Placement Handling

        #region GetTerminalLocation
        /// <summary>
        /// Overloaded version
        /// </summary>
        /// <param name="terminal">InPort</param>
        /// <returns></returns>
        public virtual PointD GetTerminalLocation(InPort terminal)
        {
            if (terminal != null)
                return CalculateInPortLocation(terminal);

            return new PointD(0, 0);
        }
        /// <summary>
        /// Gets absolute input/output terminal position.
        /// </summary>
        /// <param name="terminal">Input/output terminal</param>
        public virtual PointD GetTerminalLocation(OutPort terminal)
        {
            if (terminal != null)
                return CalculateOutPortLocation(terminal);

            return new PointD(0, 0);
        }

        public virtual PointD GetTerminalLocation(ParameterPort terminal)
        {
            if (terminal != null)
                return new PointD(0, 0);

            return new PointD(0, 0);
        }

        public virtual PointD GetTerminalLocation(MetaParameterPort terminal)
        {
            if (terminal != null)
                return new PointD(0, 0);

            return new PointD(0, 0);
        }

        #endregion GetTerminalLocation

        #region InPort/OutPort location overrides
        /// <summary>
        /// Handles the inport location situation.
        /// </summary>
        /// <param name="terminal">The InPort terminal</param>
        /// <param name="shiftDir">Direction of the vertical shift</param>
        /// <returns>PointD</returns>
        protected PointD CalculateInPortLocation(InPort terminal, int shiftDir = 0)
        {
            double xValue = 0d;
            double yOffset = .5d;
            double spacerInPort = 0.27d;
            // Decrease Y value of ports to close the gap between them for small numbers of ports
            double shiftFactor = (terminal.PortNum % 2 == 0 ? -1 : 1);
            double shiftDistance = spacerInPort / 12.0;
            // Example: with port 3 and shiftDir 1, Y = 0.5 + 2 * 0.27 + 0.0225 = 1.0625. With
            // shiftDir 0 the shift term is dropped.
            return (new PointD(xValue, yOffset + ((terminal.PortNum - 1) * spacerInPort) + (((double)shiftDir) * shiftFactor * shiftDistance)));
        }
        /// <summary>
        /// Handles the outport location situation.
        /// </summary>
        /// <param name="terminal">The outport terminal</param>
        /// <returns>An absolute location of the terminal</returns>
        protected PointD CalculateOutPortLocation(OutPort terminal) // Z1_En_000107
        {
            // Output ports sit 0.1 inside the right edge. The width is taken from the absolute
            // box, but the point is relative to the shape.
            double xValue = this.AbsoluteBoundingBox.Width - 0.1;
            double yOffset = .5d;
            double spacerOutPort = 0.27d;
            return (new PointD(xValue, yOffset + ((terminal.PortNum - 1) * spacerOutPort)));
        }

        protected PointD CalculateParameterPortLocation(ParameterPort terminal, double x, double y, double z)
        {
            // The caller gives the X position, the Y of port 1 and the spacing z; port n sits (n -
            // 1) * z below port 1.
            return (new PointD(x, y + ((terminal.PortNum - 1) * z)));

        }
        #endregion InPort/OutPort location overrides
    }
}
