using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
    /// <summary>
    /// Performs a side by side ordered layout of all FBs according to the order of execution of the respective
    /// Networks.
    /// </summary>
    public class OrderOfExecutionLayoutCreator : AbstractLayoutCreator
    {
        #region Fields

        private uint mFunctionBlocksPerRow;

        /// <summary>
        /// Represents the minimum x-offset of a shape.
        /// </summary>
        protected const double MinX = 0.25;

        /// <summary>
        /// Represents the minimum y-offset of a shape.
        /// </summary>
        protected const double MinY = 0.25;

        /// <summary>
        /// Represents the horizontal spacing between the shape boundaries.
        /// </summary>
        protected const double DeltaX = 0.5;

        /// <summary>
        /// Represents the vertical spacing between the shape boundaries.
        /// </summary>
        protected const double DeltaY = 0.5;

        #endregion

        #region Related Properties

        /// <summary>
        /// Gets or sets the function blocks per row
        /// </summary>
        [CLSCompliant(false)]
        public uint FunctionBlocksPerRow
        {
            get
            {
                // Zero means no explicit count was given, so the grid setting is used instead,
                // clamped to at least 1 so the row arithmetic never divides by zero.
                if (0 == mFunctionBlocksPerRow)
                {
                    return (uint) Math.Max(1, FunctionBlockBaseShape.GridBlocksPerRow);
                }
                return mFunctionBlocksPerRow;
            }
            private set
            {
                mFunctionBlocksPerRow = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderOfExecutionLayoutCreator"/> class.
        /// </summary>
        public OrderOfExecutionLayoutCreator()
            : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderOfExecutionLayoutCreator"/> class.
        /// </summary>
        /// <param name="functionBlocksPerRow">The functionBlocksPerRow.</param>
        [CLSCompliant(false)]
        public OrderOfExecutionLayoutCreator(uint functionBlocksPerRow)
            : base()
        {
            // Passing 0 here selects the grid-based default in the getter.
            FunctionBlocksPerRow = functionBlocksPerRow;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Performs the layout with out additional transaction.
        /// </summary>
        public override void LayoutWithoutTransaction(SafetyApplication application)
        {
            foreach (Network network in application.Networks)
            {
                // Blocks are placed in ascending OrderOfExecution, so reading each row left to
                // right follows the execution order within the network.
                List<FunctionBlock> orderedFBs = network.FunctionBlocks.OrderBy(fb => fb.OrderOfExecution).ToList();

                uint numberOfFBs = (uint) orderedFBs.Count;
                uint fbsPerRow = FunctionBlocksPerRow;

                // Ceiling division so a partly filled last row still counts. Example: 7 blocks at
                // 3 per row give (7 + 2) / 3 = 3 rows. FunctionBlocksPerRow is never 0, so this
                // cannot divide by zero.
                uint rowCount = (numberOfFBs + fbsPerRow - 1) / fbsPerRow;
                // maxY carries the top edge of the current row. It starts at MinY and grows by
                // each row's tallest shape plus DeltaY.
                double maxY = MinY;

                for (uint currRow = 0; currRow < rowCount; currRow++)
                {
                    double runningX = MinX;
                    double currRowMaxY = 0;

                    // The second condition stops the last row early when it holds fewer than
                    // fbsPerRow blocks.
                    for (uint currFB = 0;
                         (currFB < fbsPerRow) && ((currRow * fbsPerRow + currFB) < numberOfFBs);
                         currFB++)
                    {
                        FunctionBlock fb = orderedFBs[(int) (currRow*fbsPerRow + currFB)];
                        LinkedElementCollection<PresentationElement> presentations
                            = PresentationViewsSubject.GetPresentation(fb);
                        FunctionBlockBaseShape baseShape = null;
                        // Only the first FunctionBlockBaseShape among the block's presentations is
                        // moved. Other presentation kinds are ignored.
                        foreach (PresentationElement elem in presentations)
                        {
                            baseShape = elem as FunctionBlockBaseShape;
                            if (null != baseShape)
                            {
                                break;
                            }
                        }

                        // A block with no shape gets no position and takes up no width, so the
                        // next block in the row moves left into its place.
                        if (null == baseShape)
                        {
                            continue;
                        }

                        // Room for the widest input-side variable label is reserved to the left of
                        // the shape, so labels drawn outside the shape do not overlap the previous
                        // block.
                        runningX += GetMaxDisplayedAssignedVariableTextLength(fb, true);

                        RectangleD tmpBo = baseShape.Bounds;

                        tmpBo.X = runningX;
                        tmpBo.Y = maxY;
                        baseShape.Bounds = tmpBo;

                        // Only shapes that were placed add to the row height. A row in which no
                        // block has a shape stays at 0.
                        currRowMaxY = Math.Max(currRowMaxY, tmpBo.Height);

                        runningX += tmpBo.Width;
                        // The widest output-side label is reserved to the right before the fixed
                        // DeltaX gap is added.
                        runningX += GetMaxDisplayedAssignedVariableTextLength(fb, false);
                        runningX += DeltaX;
                    }

                    maxY += currRowMaxY;
                    // A row with no placed shapes adds no spacing, so empty rows take up no
                    // vertical room.
                    if (currRowMaxY > 0)
                    {
                        maxY += DeltaY;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the length of the max displayed assigned variable text for inports or outports.
        /// </summary>
        /// <param name="fb">The function block must not be null.</param>
        /// <param name="fromInPorts">if set to <c>true</c> [from in ports] else [from out ports].</param>
        /// <returns>Double.</returns>
        private double GetMaxDisplayedAssignedVariableTextLength(
            FunctionBlock fb,
            bool fromInPorts)
        {
            double result = 0;
            // A null block yields 0, which means no extra horizontal space.
            if (null != fb)
            {
                if (fromInPorts)
                {
                    double temp =
                        GetMaxDisplayedAssignedVariableTextLength<InPort, InPortShape>(fb.InPorts);
                    result = Math.Max(result, temp);
                }
                else
                {
                    double temp = GetMaxDisplayedAssignedVariableTextLength<OutPort, OutPortShape>(fb.OutPorts);
                    result = Math.Max(result, temp);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the length of the max displayed assigned variable text.
        /// </summary>
        /// <typeparam name="V">InPort, OutPort.</typeparam>
        /// <typeparam name="T">InPortShape, OutPortShape.</typeparam>
        /// <param name="ports">List of Inports or Outports of the function block.</param>
        /// <returns>Double.</returns>
        /// <exception cref="System.ArgumentException">
        /// V is not a supported port type or T is not a supported port shape type.
        /// </exception>
        private double GetMaxDisplayedAssignedVariableTextLength<V, T>(
            LinkedElementCollection<V> ports)
            where V : FunctionBlockPort
            where T : FunctionBlockPortShape
        {

            // Only the InPort/InPortShape and OutPort/OutPortShape type pairs are accepted. Any
            // other type argument throws before any port is examined.
            if (typeof(V) != typeof(InPort) && typeof(V) != typeof(OutPort))
            {
                throw new ArgumentException(ErrorLists.OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthV);
            }

            if (typeof(T) != typeof(InPortShape) && typeof(T) != typeof(OutPortShape))
            {
                throw new ArgumentException(ErrorLists.OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthT);
            }


            double result = 0;
            // The result is the widest "AssignedVariable" decorator among all the ports. Ports
            // with no shape or no such decorator add nothing, and an empty port list gives 0.
            foreach (V port in ports)
            {
                LinkedElementCollection<PresentationElement> presentations
                    = PresentationViewsSubject.GetPresentation(port);
                T baseShape = null;
                foreach (PresentationElement elem in presentations)
                {
                    baseShape = elem as T;
                    if (null != baseShape)
                    {
                        break;
                    }
                }

                if (null != baseShape)
                {
                    Decorator decorator = baseShape.FindDecorator("AssignedVariable");
                    if (null != decorator)
                    {
                        RectangleD tmpBo = decorator.Field.GetBounds(baseShape);
                        result = Math.Max(result, tmpBo.Width);
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }
}
