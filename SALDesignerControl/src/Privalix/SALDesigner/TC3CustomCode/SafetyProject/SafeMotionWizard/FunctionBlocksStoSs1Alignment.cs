/*
 * Rearranges the function block shapes of a safety application diagram after an automatic
 * graph-level layout, using each block's execution order to decide where it goes. In one store
 * transaction it collects every shape whose model element is a FunctionBlockBase and stacks the
 * blocks with orders 1 to Count-4 in a column. It then places the four highest-ordered blocks
 * relative to ports of the blocks before them. Port heights, a top edge and a left edge measured
 * on earlier blocks feed the placement of later ones, so the steps must run in this order. Port
 * shapes come from an extension that returns a port's first port presentation, or null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// IFunctionBlocksAlignment instance
    /// </summary>
    public class FunctionBlocksStoSs1Alignment : IFunctionBlocksAlignment
    {
        /// <summary>
        /// Each block's role is identified only by its OrderOfExecution relative to the number of
        /// shapes found, and the four highest orders get dedicated placement.
        /// </summary>
        public void FunctionBlocksAlignment(Store store, SafetyApplication safety)
        {
            // All moves are made in one transaction that is committed only at the end, so an
            // exception part way through leaves nothing committed.
            using (var transaction = store.TransactionManager.BeginTransaction())
            {
                ILayoutCreator layout = new GraphLevelLayoutCreator();
                layout.Layout(safety);

                // Get function blocks list
                var fbs = new List<Tuple<FunctionBlockBase, FunctionBlockBaseShape>>();
                // Shapes whose model element is not a FunctionBlockBase are skipped, so fbs.Count
                // counts block shapes only, and every order threshold below depends on it.
                foreach (var shape in store.ElementDirectory.FindElements<FunctionBlockBaseShape>())
                {
                    var fb = shape.ModelElement as FunctionBlockBase;
                    if (fb != null)
                    {
                        fbs.Add(new Tuple<FunctionBlockBase, FunctionBlockBaseShape>(fb, shape));
                    }
                }

                // -1 marks a value not yet measured; later steps check for a positive value before
                // using it.
                var minPortPosY = -1.0;
                var flgInPortY = -1.0;
                var fbSafeLogicPosY = -1.0;

                // Layout DTime FBs according to execution order
                {
                    var firstY = -1.0;
                    var lastY = -1.0;
                    var lastBottom = -1.0;
                    // With 9 block shapes this stacks orders 1 to 5, and orders 6 to 9 are placed
                    // by the steps below; an order with no block is skipped.
                    for (int orderOfExecution = 1; orderOfExecution <= fbs.Count - 4; orderOfExecution++)
                    {
                        var fb = fbs.Find(x => x.Item1.OrderOfExecution == orderOfExecution);
                        if (fb == null)
                        {
                            continue;
                        }

                        // The first block found keeps its laid-out position; each later one keeps
                        // its X and moves to 0.25 below the previous block's bottom.
                        if (0 <= lastBottom)
                        {
                            fb.Item2.Bounds = new RectangleD(fb.Item2.AbsoluteBoundingBox.X, lastBottom + 0.25f, fb.Item2.Size.Width, fb.Item2.Size.Height);
                        }
                        // Read after the move, so the next block stacks under this block's new
                        // position.
                        lastBottom = fb.Item2.AbsoluteBoundingBox.Bottom;

                        // GetPortShape accepts null, so a block without out port 1 just
                        // contributes no port height.
                        var outPort = fb.Item1.OutPorts.Find(x => x.ObjectIndex == 1).GetPortShape();
                        if (outPort != null)
                        {
                            if (firstY < 0)
                            {
                                firstY = outPort.AbsoluteBoundingBox.Center.Y;
                            }
                            lastY = outPort.AbsoluteBoundingBox.Center.Y;
                        }
                    }
                    // PosY center for all In and Out ports
                    minPortPosY = (firstY + lastY) / 2.0;

                    // FbSafeLogic
                    var fbSafeLogic = fbs.Find(x => x.Item1.OrderOfExecution == fbs.Count - 3);
                    if (fbSafeLogic != null)
                    {
                        // Adjust In ToSignal posY
                        var inToSignalPortShape = fbSafeLogic.Item1.InPorts.Find(x => x.ObjectIndex == 10).GetPortShape();
                        // If the midpoint is 4.0 and the centre of in port 10 is 3.4, the block
                        // moves down by 0.6; a port already at or below the midpoint gives zero or
                        // less, and the block stays where it is.
                        var diffTmp = inToSignalPortShape != null ? minPortPosY - inToSignalPortShape.AbsoluteBoundingBox.Center.Y : 0.0;
                        if (0 < diffTmp)
                        {
                            fbSafeLogic.Item2.Bounds = new RectangleD(new PointD(fbSafeLogic.Item2.AbsoluteBoundingBox.X, fbSafeLogic.Item2.AbsoluteBoundingBox.Y + diffTmp), fbSafeLogic.Item2.Size);
                        }
                        // Taken after any shift; it later becomes the top of the last block.
                        fbSafeLogicPosY = fbSafeLogic.Item2.AbsoluteBoundingBox.Y;

                        // Get out FlgIn Y position
                        var outFlgInPortShape = fbSafeLogic.Item1.OutPorts.Find(x => x.ObjectIndex == 2).GetPortShape();
                        if (outFlgInPortShape != null)
                        {
                            // This is the top edge of out port 2, not its centre.
                            flgInPortY = outFlgInPortShape.AbsoluteBoundingBox.Y;
                        }
                    }
                }

                // Adjust next posY for other FBs
                var fbmaOutPortY = -1.0;
                var fbDspApplyPosX = -1.0;

                // FbUnsafeLogic
                var fbUnsafeLogic = fbs.Find(x => x.Item1.OrderOfExecution == fbs.Count - 2);
                if (fbUnsafeLogic != null)
                {
                    if (0 < flgInPortY)
                    {
                        // FlgIn posY alignment for all subsequent FBs
                        var diffTmp = flgInPortY + 0.5f;
                        var inFlgInPortShape = fbUnsafeLogic.Item1.InPorts.Find(x => x.ObjectIndex == 9).GetPortShape();
                        if (inFlgInPortShape != null)
                        {
                            // The offset of in port 9 inside its block is subtracted, so the
                            // port's top lands 0.5 below the top of out port 2. For example, 3.0
                            // and an offset of 1.2 give a block top of 2.3, clamped at 0.
                            diffTmp = Math.Max(0, diffTmp - (inFlgInPortShape.AbsoluteBoundingBox.Y - fbUnsafeLogic.Item2.AbsoluteBoundingBox.Y));
                        }
                        // Only Y changes; the block keeps its X.
                        fbUnsafeLogic.Item2.Bounds = new RectangleD(new PointD(fbUnsafeLogic.Item2.AbsoluteBoundingBox.X, diffTmp), fbUnsafeLogic.Item2.Size);
                    }

                    var outPort = fbUnsafeLogic.Item1.OutPorts.Find(x => x.ObjectIndex == 1).GetPortShape();
                    if (outPort != null)
                    {
                        fbmaOutPortY = outPort.AbsoluteBoundingBox.Y;
                    }
                }

                // FbDspApply
                var fbDspApply = fbs.Find(x => x.Item1.OrderOfExecution == fbs.Count - 1);
                if (fbDspApply != null)
                {
                    if (0 < fbmaOutPortY)
                    {
                        // fbma mask_y alignment
                        var diffTmp = fbmaOutPortY + 0.5f;
                        var inMask_yPortShape = fbDspApply.Item1.InPorts.Find(x => x.ObjectIndex == 8).GetPortShape();
                        if (inMask_yPortShape != null)
                        {
                            // Same rule as above: the top of in port 8 is placed 0.5 below the top
                            // of the previous block's out port 1, with the block top clamped at 0.
                            diffTmp = Math.Max(0, diffTmp - (inMask_yPortShape.AbsoluteBoundingBox.Y - fbDspApply.Item2.AbsoluteBoundingBox.Y));
                        }
                        fbDspApply.Item2.Bounds = new RectangleD(new PointD(fbDspApply.Item2.AbsoluteBoundingBox.X, diffTmp), fbDspApply.Item2.Size);
                    }

                    // Read whether or not the block moved, then reused as the X of the last block.
                    fbDspApplyPosX = fbDspApply.Item2.AbsoluteBoundingBox.X;
                }

                // ServoOff
                var fbDriveController = fbs.Find(x => x.Item1.OrderOfExecution == fbs.Count);
                // The last block moves only if both anchors were measured; its top-left corner
                // becomes the X of the Count-1 block and the top of the Count-3 block.
                if (fbDriveController != null && 0 < fbDspApplyPosX && 0 < fbSafeLogicPosY)
                {
                    fbDriveController.Item2.Bounds = new RectangleD(new PointD(fbDspApplyPosX, fbSafeLogicPosY), fbDriveController.Item2.Size);
                }
            
                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// FunctionBlocksAlignmentExtensions
    /// </summary>
    public static class FunctionBlocksAlignmentExtensions
    {
        /// <summary>
        /// FunctionBlockPortShape extensions
        /// </summary>
        public static FunctionBlockPortShape GetPortShape(this FunctionBlockPort port)
        {
            // The null check lets callers chain Find(...).GetPortShape() when Find returns null.
            if (port == null)
            {
                return null;
            }

            FunctionBlockPortShape portShape = null;
            // Returns the first presentation element that is a FunctionBlockPortShape and skips
            // any other kind; null means the port has no such shape.
            foreach (var shape in PresentationViewsSubject.GetPresentation(port))
            {
                portShape = shape as FunctionBlockPortShape;
                if (portShape != null)
                {
                    return portShape;
                }
            }
            return null;
        }
    }
}
