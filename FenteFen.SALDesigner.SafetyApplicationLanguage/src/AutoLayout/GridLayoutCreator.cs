/*
 * Moves the shapes of each network's function blocks onto a grid. Blocks are sorted by execution
 * order, cut into rows of FunctionBlocksPerRow, and each shape is moved to a point that steps
 * DeltaX across and DeltaY down from MinX, MinY. The constructors store the settings as given, and
 * the getters swap zero or negative values for the shape's grid defaults each time they are read.
 * Every network starts again at the same origin, so networks are laid out on top of one another
 * rather than stacked.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System.Linq;

    /// <summary>
    /// Places the blocks of each network row by row in execution order, FunctionBlocksPerRow blocks
    /// per row.
    /// </summary>
    public class GridLayoutCreator : AbstractLayoutCreator
    {
        #region Properties

        /// <summary>
        /// Zero selects the shape's default blocks per row; this default keeps the row computation
        /// below from dividing by zero.
        /// </summary>
        [System.CLSCompliant(false)]
        protected uint FunctionBlocksPerRow
        {
            get
            {
                // The default is looked up on each read rather than copied into the field, so the
                // stored zero stays as it is.
                if (mFunctionBlocksPerRow == 0)
                {
                    return (uint)FunctionBlockBaseShape.GridBlocksPerRow;
                }
                else
                {
                    return mFunctionBlocksPerRow;
                }
            }
            set
            {
                mFunctionBlocksPerRow = value;
            }
        }

        /// <summary>
        /// Zero or negative values fall back to the shape's grid defaults; the same holds for MinY,
        /// DeltaX and DeltaY.
        /// </summary>
        protected double MinX
        {
            get
            {
                if (mMinX <= 0)
                {
                    return FunctionBlockBaseShape.GridMinX;
                }
                else
                {
                    return mMinX;
                }
            }
            set
            {
                mMinX = value;
            }
        }

        protected double MinY
        {
            get
            {
                if (mMinY <= 0)
                {
                    return FunctionBlockBaseShape.GridMinY;
                }
                else
                {
                    return mMinY;
                }
            }
            set
            {
                mMinY = value;
            }
        }

        protected double DeltaX
        {
            get
            {
                if (mDeltaX <= 0)
                {
                    return FunctionBlockBaseShape.GridDeltaX;
                }
                else
                {
                    return mDeltaX;
                }
            }
            set
            {
                mDeltaX = value;
            }
        }

        protected double DeltaY
        {
            get
            {
                if (mDeltaY <= 0)
                {
                    return FunctionBlockBaseShape.GridDeltaY;
                }
                else
                {
                    return mDeltaY;
                }
            }
            set
            {
                mDeltaY = value;
            }
        }

        #endregion

        #region Overriden Methods

        public override void LayoutWithoutTransaction(SafetyApplication application)
        {
            foreach (Network network in application.Networks)
            {
                // Position follows execution order: the block at index i goes to row i / fbPerRow
                // and column i % fbPerRow. Example: with 3 per row, index 4 lands in row 1, column
                // 1.
                var allFunctionBlocksOnNetwork = network.FunctionBlockBases.ToList().OrderBy(x => x.OrderOfExecution).ToList();

                uint allFunctionBlocksCount = (uint)(allFunctionBlocksOnNetwork.Count);
                uint fbPerRow = this.FunctionBlocksPerRow;
                // Rounds up. Example: 7 blocks with 3 per row give (7 + 2) / 3 = 3 rows.
                uint rowsCount = (allFunctionBlocksCount + fbPerRow - 1) / fbPerRow;

                // Reset for every network, so each network's first row sits at MinY.
                double retY = this.MinY;

                // An empty network gives zero rows, so none of its shapes are touched.
                for (uint row = 0; row < rowsCount; ++row)
                {
                    double retX = this.MinX;

                    // The second condition ends the last, partial row once the blocks run out.
                    // Example: 7 blocks and 3 per row leave row 2 with only column 0.
                    for (uint col = 0; col < fbPerRow && (row * fbPerRow + col) < allFunctionBlocksCount; ++col)
                    {
                        // The block's index is rebuilt from row and column, which matches the
                        // bound in the condition above.
                        Microsoft.VisualStudio.Modeling.LinkedElementCollection<PresentationElement> fbPresentations = PresentationViewsSubject.GetPresentation(allFunctionBlocksOnNetwork[(int)row * (int)fbPerRow + (int)col]);
                        FunctionBlockBaseShape fbBaseShape = null;
                        // Only the first presentation element that is a FunctionBlockBaseShape is
                        // moved; any other presentations of the block are skipped.
                        foreach (PresentationElement tempElement in fbPresentations)
                        {
                            fbBaseShape = tempElement as FunctionBlockBaseShape;
                            if (fbBaseShape != null)
                            {
                                break;
                            }
                        }

                        if (fbBaseShape != null)
                        {
                            // Bounds is read into a local, its position changed and the whole
                            // value assigned back, so the width and height stay as they were.
                            RectangleD qBounds = fbBaseShape.Bounds;
                            qBounds.X = retX;
                            qBounds.Y = retY;
                            fbBaseShape.Bounds = qBounds;

                            // Advances only when a shape was found, so blocks without a shape
                            // leave no gap.
                            retX += this.DeltaX;
                        }
                    }

                    // A row in which no shape was placed does not move the next row down.
                    if (retX > this.MinX)
                    {
                        retY += this.DeltaY;
                    }
                }
            }
        }

        #endregion

        #region Fields

        private uint mFunctionBlocksPerRow;
        private double mMinX;
        private double mMinY;
        private double mDeltaX;
        private double mDeltaY;

        #endregion

        #region Constructors

        [System.CLSCompliant(false)]
        public GridLayoutCreator(uint functionBlocksPerRow, double deltaX, double deltaY, double minX, double minY)
            : base()
        {
            // Each value goes through its property setter unchanged; the fallback to defaults
            // happens only in the getters.
            this.FunctionBlocksPerRow = functionBlocksPerRow;
            this.DeltaX = deltaX;
            this.DeltaY = deltaY;
            this.MinX = minX;
            this.MinY = minY;
        }


        /// <summary>
        /// Passing zero for minX and minY leaves the origin to the shape's grid defaults.
        /// </summary>
        [System.CLSCompliant(false)]
        public GridLayoutCreator(uint functionBlocksPerRow, double deltaX, double deltaY)
            : this(functionBlocksPerRow, deltaX, deltaY, 0, 0)
        {
        }

        /// <summary>
        /// Zero spacing makes the DeltaX and DeltaY getters return the shape's default distances.
        /// </summary>
        [System.CLSCompliant(false)]
        public GridLayoutCreator(uint functionBlocksPerRow)
            : this(functionBlocksPerRow, 0, 0)
        {
        }

        /// <summary>
        /// Uses every grid default of the shape.
        /// </summary>
        public GridLayoutCreator()
            : this(0)
        {
        }
        #endregion
    }
}
