/*
 * Lines up the function blocks of a safety application after an automatic layered layout, choosing
 * each block by its execution order. FunctionBlocksAlignment runs the layout and pairs each
 * diagram shape with its FunctionBlockBase element. It then sets the vertical position of blocks 2
 * to 5 from the top of out port 2 of block 1, with block 3 also taking block 4's X. Last, it
 * shifts block 2 by the offset of in port 8 inside block 6. All of this happens in one store
 * transaction that is committed at the end, and nothing is moved after the layout if block 1 is
 * missing.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Windows;
using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class FunctionBlocksSs2SOSAlignment : IFunctionBlocksAlignment
    {
        public void FunctionBlocksAlignment(Store store, SafetyApplication safety)
        {
            // Shape bounds in the modeling store can only be changed inside a transaction;
            // disposing it without reaching Commit, for example after an exception, rolls back the
            // layout and every move.
            using (Transaction t = store.TransactionManager.BeginTransaction())
            {
                ((ILayoutCreator)new GraphLevelLayoutCreator()).Layout(safety);

                var blocks = new List<Tuple<FunctionBlockBase, FunctionBlockBaseShape>>();

                //
                // Find the blocks
                //
                foreach (var shape in store.ElementDirectory.FindElements<FunctionBlockBaseShape>())
                {
                    // Shapes whose model element is not a FunctionBlockBase are skipped.
                    var fb = shape.ModelElement as FunctionBlockBase;
                    if (fb != null)
                    {
                        blocks.Add(new Tuple<FunctionBlockBase, FunctionBlockBaseShape>(fb, shape));
                    }
                }

                // List.Find returns the first match or null, so if two blocks share an execution
                // order only the first one found is aligned, and a missing block skips its step.
                var block1 = blocks.Find(x => x.Item1.OrderOfExecution == 1);
                if (block1 != null)
                {
                    var output2 = block1.Item1.OutPorts.Find(x => x.ObjectIndex == 2).GetPortShape();
                    if (output2 != null)
                    {
                        var block4 = blocks.Find(x => x.Item1.OrderOfExecution == 4);
                        if (block4 != null)
                        {
                            // Block 4 keeps its X and gets its top on the top of block 1's out
                            // port 2.
                            block4.Item2.Bounds = new RectangleD(new PointD(
                                block4.Item2.AbsoluteBoundingBox.X,
                                output2.AbsoluteBoundingBox.Y), block4.Item2.AbsoluteBoundingBox.Size);
                        }
                    
                        // Block 3 gets its bottom on that same port top, so it sits directly above
                        // block 4: a port Y of 300 and a height of 60 give Y 240.
                        var block3 = blocks.Find(x => x.Item1.OrderOfExecution == 3);
                        if (block3 != null && block4 != null)
                        {
                            // Block 3 takes block 4's X, so this step runs only when block 4
                            // exists.
                            block3.Item2.Bounds = new RectangleD(new PointD(
                                block4.Item2.AbsoluteBoundingBox.X,
                                output2.AbsoluteBoundingBox.Y-block3.Item2.AbsoluteBoundingBox.Height), block3.Item2.AbsoluteBoundingBox.Size);
                        }

                        var block2 = blocks.Find(x => x.Item1.OrderOfExecution == 2);
                        if (block2 != null)
                        {
                            // Block 2's top is first set to the port top; the last step may
                            // replace this Y.
                            block2.Item2.Bounds = new RectangleD(new PointD(
                                block2.Item2.AbsoluteBoundingBox.X,
                                output2.AbsoluteBoundingBox.Y), block2.Item2.AbsoluteBoundingBox.Size);
                        }

                        var block5 = blocks.Find(x => x.Item1.OrderOfExecution == 5);
                        if (block3 != null && block5 != null)
                        {
                            // Block 5's top goes to block 3's bottom, read after the step above
                            // may have moved block 3.
                            block5.Item2.Bounds = new RectangleD(new PointD(
                                block5.Item2.AbsoluteBoundingBox.X,
                                block3.Item2.AbsoluteBoundingBox.Bottom), block5.Item2.AbsoluteBoundingBox.Size);
                        }

                        var block6 = blocks.Find(x => x.Item1.OrderOfExecution == 6);
                        // These are port 1 of block 3 and port 8 of block 6; the ?. operators give
                        // null instead of throwing when block 3 or block 6 is missing, and the
                        // check below then skips the step.
                        var block5link = (block3?.Item1.OutPorts.Find(x => x.ObjectIndex == 1)).GetPortShape();
                        var block6link = (block6?.Item1.InPorts.Find(x => x.ObjectIndex == 8)).GetPortShape();
                        if (block2 != null && block3 != null && block5link != null && block6 != null && block6link != null)
                        {
                            // Overrides the earlier Y of block 2 so that block 6's in port 8 lines
                            // up with block 3's out port 1; e.g. port Y 200 and a port offset in
                            // block 6 of 40 give Y 160. Runs only when block 2 exists.
                            block2.Item2.Bounds = new RectangleD(new PointD(
                                block2.Item2.AbsoluteBoundingBox.X,
                                block5link.AbsoluteBoundingBox.Y - (block6link.AbsoluteBoundingBox.Y- block6.Item2.AbsoluteBoundingBox.Y)), block2.Item2.AbsoluteBoundingBox.Size);
                        }
                    }
                }

                // Commits the layout and all shape moves as one change.
                t.Commit();
            }
        }
    }
}
