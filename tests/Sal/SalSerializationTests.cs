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
    // J11: a safety application and its diagram saved by the application's serialization helper
    // with CRC, the model loaded back equal; a file changed after saving fails its CRC check.
    // (Loading the diagram back stops in the stand-in: no serializer for PresentationViewsSubject.)
    [Collection("Sal store")]
    public class SalSerializationTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sal-" + Guid.NewGuid().ToString("N"));

        public SalSerializationTests() { Directory.CreateDirectory(this.dir); }

        public void Dispose() { Directory.Delete(this.dir, true); }

        [Fact]
        public void ChangedFileFailsItsCrcCheck()
        {
            string model = Path.Combine(this.dir, "App.sal");
            Save(model);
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
            return new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
        }

        [Fact]
        public void ModelAndDiagramSavedWithCrcLoadBackEqual()
        {
            string model = Path.Combine(this.dir, "App.sal");
            string diagram = model + ".diagram";
            Store store = NewStore();
            SerializationResult saved = new SerializationResult();
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                Network network = new Network(store);
                network.Name = "Net1";
                app.Networks.Add(network);
                FBAnd and = new FBAnd(store);
                and.Name = "And1";
                network.FunctionBlocks.Add(and);
                SafetyApplicationLanguageDiagram d = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(store.DefaultPartition, app);
                t.Commit();
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, app, model, d, diagram, Encoding.UTF8, false);
            }
            Assert.False(saved.Failed, string.Join("; ", saved.Select(m => m.Message)));
            Assert.True(File.Exists(model) && File.Exists(diagram));

            bool crcValid;
            SafetyApplication back = Load(model, out crcValid);
            Assert.True(crcValid);
            Assert.Equal("Net1", back.Networks.Single().Name);
            Assert.Equal("And1", back.Networks.Single().FunctionBlocks.Single().Name);
        }
    }
}
