/*
 * Each test gets its own temporary folder, which the constructor creates and Dispose deletes. Save
 * and Load each build a fresh store through NewStore, so a load never sees elements left in memory
 * by the save. The CRC test saves a model, edits the file text and loads it back. The round-trip
 * test saves a model and its diagram after moving a shape, then loads both into another store and
 * compares names, the shape's subject and the shape's bounds. Other test classes also use NewStore
 * to get a store.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace Tests.Sal
{
    // A safety application and its diagram saved by the application's serialization helper
    // with CRC, loaded back equal with its diagram (the block's shape keeps its subject and bounds);
    // a file changed after saving fails its CRC check.
    [Collection("Sal store")]
    public class SalSerializationTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each instance writes to a folder
        /// of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sal-" + Guid.NewGuid().ToString("N"));

        public SalSerializationTests() { Directory.CreateDirectory(this.dir); }

        /// <summary>
        /// The recursive delete also removes the model and diagram files written inside the folder.
        /// </summary>
        public void Dispose() { Directory.Delete(this.dir, true); }

        [Fact]
        public void ChangedFileFailsItsCrcCheck()
        {
            string model = Path.Combine(this.dir, "App.sal");
            Save(model);
            // The file is changed after its CRC was written. The load below still succeeds and
            // returns "Net2", but crcValid is false, so a CRC mismatch is reported rather than
            // failing the load.
            File.WriteAllText(model, File.ReadAllText(model).Replace("Net1", "Net2"));
            bool crcValid;
            SafetyApplication back = Load(model, out crcValid);
            Assert.False(crcValid);
            Assert.Equal("Net2", back.Networks.Single().Name);
        }

        private static void Save(string model)
        {
            Store store = NewStore();
            SerializationResult saved = new SerializationResult();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                Network network = new Network(store);
                network.Name = "Net1";
                app.Networks.Add(network);
                t.Commit();
            }
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(saved, app, model, Encoding.UTF8, false);
            // The serializer's messages are joined into the assertion text, so a failed save shows
            // why.
            Assert.False(saved.Failed, string.Join("; ", saved.Select(m => m.Message)));
        }

        private static SafetyApplication Load(string model, out bool crcValid)
        {
            Store store = NewStore();
            SerializationResult loaded = new SerializationResult();
            SafetyApplication back;
            uint crc;
            using (Transaction t = store.TransactionManager.BeginTransaction("load"))
            {
                back = SafetyApplicationLanguageSerializationHelper.Instance.LoadModel(loaded, store.DefaultPartition, model, null, null, null, out crcValid, out crc);
                t.Commit();
            }
            Assert.False(loaded.Failed, string.Join("; ", loaded.Select(m => m.Message)));
            return back;
        }

        internal static Store NewStore()
        {
            // The core design-surface domain model is loaded beside the language's model, because
            // the diagram and shape types depend on it.
            return new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
        }

        [Fact]
        public void ModelAndDiagramSavedWithCrcLoadBackEqual()
        {
            string model = Path.Combine(this.dir, "App.sal");
            string diagram = model + ".diagram";
            Store store = NewStore();
            SerializationResult saved = new SerializationResult();
            RectangleD bounds;
            // Diagram rules are enabled before the build, so committing the block creates the
            // shape that the Single() lookup below needs.
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                SafetyApplicationLanguageDiagram d = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(store.DefaultPartition, app);
                Network network = new Network(store);
                network.Name = "Net1";
                app.Networks.Add(network);
                FBAnd and = new FBAnd(store);
                and.Name = "And1";
                network.FunctionBlocks.Add(and);
                t.Commit();
                // The shape is looked up after the commit, once the diagram rules have run.
                NodeShape andShape = PresentationViewsSubject.GetPresentation(and).OfType<NodeShape>().Single();
                using (Transaction move = store.TransactionManager.BeginTransaction("move"))
                {
                    // The shape is moved by 1.25 and 0.5 away from its initial placement. Equal
                    // bounds after loading then show they came from the diagram file, not from a
                    // default position.
                    andShape.AbsoluteBounds = new RectangleD(andShape.AbsoluteBounds.X + 1.25, andShape.AbsoluteBounds.Y + 0.5, andShape.AbsoluteBounds.Width, andShape.AbsoluteBounds.Height);
                    move.Commit();
                }
                // The bounds are read after the move commits, so they are the values that get
                // saved.
                bounds = andShape.AbsoluteBounds;
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, app, model, d, diagram, Encoding.UTF8, false);
            }
            Assert.False(saved.Failed, string.Join("; ", saved.Select(m => m.Message)));
            Assert.True(File.Exists(model) && File.Exists(diagram));

            Store loadStore = NewStore();
            SerializationResult loaded = new SerializationResult();
            SafetyApplication back;
            bool crcValid;
            uint crc;
            using (Transaction t = loadStore.TransactionManager.BeginTransaction("load"))
            {
                // The model and the diagram load into the same default partition of the new store.
                back = SafetyApplicationLanguageSerializationHelper.Instance.LoadModelAndDiagram(loaded, loadStore.DefaultPartition, model, loadStore.DefaultPartition, diagram, null, null, null, out crcValid, out crc);
                t.Commit();
            }
            Assert.False(loaded.Failed, string.Join("; ", loaded.Select(m => m.Message)));
            Assert.True(crcValid);
            Assert.Equal("Net1", back.Networks.Single().Name);
            FunctionBlock block = back.Networks.Single().FunctionBlocks.Single();
            Assert.Equal("And1", block.Name);
            NodeShape shape = PresentationViewsSubject.GetPresentation(block).OfType<NodeShape>().Single();
            // Same checks that the shape points at the loaded block instance itself, not merely at
            // an element with the same name.
            Assert.Same(block, shape.ModelElement);
            Assert.Equal(bounds, shape.AbsoluteBounds);
        }
    }
}
