/*
 * Builds one network of five AND blocks on a diagram by merging element groups, as the editor
 * does. It wires 0→1, 0→2 and 1→3, leaves block 4 unwired, and runs the graph-level layout over
 * the whole application. It then compares each block's single shape position with a grid point
 * built from the shape class's grid constants. Diagram rules are enabled before the build so that
 * each merged block has a shape for the final lookup.
 */
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace Tests.Sal
{
    // The graph-level layout puts a block one grid column right of the block that feeds it,
    // siblings one row below each other (a subtree takes as many rows as its leaves), and a
    // block wired to nothing below the group it does not belong to, on the same network.
    [Collection("Sal store")]
    public class SalLayoutTests
    {
        [Fact]
        public void GraphLevelLayoutPlacesBlocksByLevel()
        {
            Store store = SalSerializationTests.NewStore();
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            SafetyApplication app;
            List<FunctionBlock> blocks = new List<FunctionBlock>();
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                // The diagram goes into its own partition, while the model stays in the default
                // partition.
                Partition partition = new Partition(store);
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                SafetyApplicationLanguageDiagram diagram = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(partition, app);
                ElementGroup networkGroup = new ElementGroup(store);
                networkGroup.Add(new Network(store), true);
                diagram.ElementOperations.MergeElementGroup(app, networkGroup);
                Network network = app.Networks.Single();
                for (int b = 0; b < 5; b++)
                {
                    // The block is created from its class id, the way a toolbox merge creates it,
                    // and initialized so that it has ports before it is grouped.
                    FunctionBlock block = new FunctionBlockInitializer().createBlock((FunctionBlock)store.ElementFactory.CreateElement(FBAnd.DomainClassId));
                    ElementGroup group = new ElementGroup(store);
                    group.Add(block, true);
                    // The ports join the group as non-root members beside the root block, so one
                    // merge brings the block and its ports into the network together.
                    group.AddRange(block.InPorts);
                    group.AddRange(block.OutPorts);
                    diagram.ElementOperations.MergeElementGroup(network, group);
                    blocks.Add(block);
                }
                WiredLinkConnectionBuilder.Connect(blocks[0].OutPorts.First(), blocks[1].InPorts.First());
                WiredLinkConnectionBuilder.Connect(blocks[0].OutPorts.First(), blocks[2].InPorts.First());
                WiredLinkConnectionBuilder.Connect(blocks[1].OutPorts.First(), blocks[3].InPorts.First());
                t.Commit();
            }
            // The layout runs after the wiring commit, so it sees all three links.
            new GraphLevelLayoutCreator().Layout(app);

            double x = FunctionBlockBaseShape.GridMinX, y = FunctionBlockBaseShape.GridMinY;
            double dx = FunctionBlockBaseShape.GridDeltaX, dy = FunctionBlockBaseShape.GridDeltaY;
            // Block 0 feeds 1 and 2, so those sit one column right at rows y and y+dy. Block 3 is
            // fed by 1 and sits at x+2dx on row y. Block 0's subtree has two leaves (3 and 2) and
            // takes two rows, so unwired block 4 lands at (x, y+2dy).
            PointD[] expected =
            {
                new PointD(x, y), new PointD(x + dx, y), new PointD(x + dx, y + dy),
                new PointD(x + 2 * dx, y), new PointD(x, y + 2 * dy),
            };
            for (int i = 0; i < blocks.Count; i++)
            {
                RectangleD bounds = PresentationViewsSubject.GetPresentation(blocks[i]).OfType<FunctionBlockBaseShape>().Single().Bounds;
                // The coordinates are doubles, so they are compared to six decimal places.
                Assert.Equal(expected[i].X, bounds.X, 6);
                Assert.Equal(expected[i].Y, bounds.Y, 6);
            }
        }
    }
}
