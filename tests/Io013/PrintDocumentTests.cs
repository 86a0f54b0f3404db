/*
 * Builds a two-network group in a modeling store and a print document set up field by field, then
 * draws pages, links and saves the PDF and reads it back to check what each page shows. BuildGroup
 * returns the model and hands its Store to the caller, which must dispose it. NewDocument skips
 * the document's constructor, so every member the pages use is set by hand. PageText decodes a
 * saved page's content streams and, through AppendForms, the form XObjects drawn into it. Pages
 * are drawn and their graphics disposed before LinkDocument and the save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Xunit;
using Images = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images;

namespace Tests.Io013
{
    // The print job rests on these: a group's diagram cut into pages, and the save of the PDF. The whole job
    // runs in GenerateDocumentationTests; here the document is set up through its own setters with
    // what its constructor makes (PDF document, resources, string and link infos, logo), without a
    // loaded project.
    [Collection("Sal store")]
    public class PrintDocumentTests
    {
        /// <summary>
        /// Gives two networks, DoorGuard and EStop, two FBAnd blocks each, with the first block's
        /// first output wired to the second block's first input. The caller owns the returned store
        /// and must dispose it.
        /// </summary>
        internal static SafetyApplication BuildGroup(out Store store)
        {
            store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
            // Diagram rules are enabled before anything is built; the diagram test later looks up
            // each block's shape with Single().
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                // The diagram lives in its own new partition, apart from the model in the default
                // partition.
                SafetyApplicationLanguageDiagram diagram = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(new Partition(store), app);
                foreach (string name in new[] { "DoorGuard", "EStop" })
                {
                    ElementGroup networkGroup = new ElementGroup(store);
                    // The network is merged through an element group the way the diagram merges
                    // elements; the merge returns nothing, so the new network is read back as the
                    // last one.
                    networkGroup.Add(new Network(store), true);
                    diagram.ElementOperations.MergeElementGroup(app, networkGroup);
                    Network network = app.Networks.Last();
                    network.NetworkName = name;
                    var blocks = new List<FunctionBlock>();
                    for (int b = 0; b < 2; b++)
                    {
                        FunctionBlock block = new FunctionBlockInitializer().createBlock((FunctionBlock)store.ElementFactory.CreateElement(FBAnd.DomainClassId));
                        ElementGroup group = new ElementGroup(store);
                        group.Add(block, true);
                        // The ports go into the group with their block so the merge carries them
                        // too.
                        group.AddRange(block.InPorts);
                        group.AddRange(block.OutPorts);
                        diagram.ElementOperations.MergeElementGroup(network, group);
                        blocks.Add(block);
                    }
                    WiredLinkConnectionBuilder.Connect(blocks[0].OutPorts.First(), blocks[1].InPorts.First());
                }
                // Only a committed transaction keeps the model; if building throws, disposing the
                // uncommitted transaction rolls it back.
                t.Commit();
            }
            return app;
        }

        internal static SafetyProjectDocument NewDocument()
        {
            PdfFontResolver.Install();
            // No constructor runs, so each member set below is one the drawing and saving read;
            // leaving one out leaves it null.
            var document = (SafetyProjectDocument)FormatterServices.GetUninitializedObject(typeof(SafetyProjectDocument));
            // The node as the project factory makes it for the host (it is not loaded: SetSite needs
            // the VS shell); the drawing asks it for global variables and alias devices.
            document.SafetyProjectNode = new SafetyProjectNode(new Host.SystemManager(), 1);
            document.Resources = new ComponentResourceManager(typeof(PrintDocumentDialog));
            document.DocumentationSetting = new DocumentationSetting { ProjectName = "Plant", DocuEditor = "Tester", CompanyName = "ACME", PlotDate = new DateTime(2026, 1, 2) };
            document.PdfDocument = new PdfDocument();
            document.PdfLinkInfos = new PdfLinkInfos();
            document.PdfImageInfos = new PdfImageInfos();
            document.PdfStringInfos = new PdfStringInfos();
            document.PdfChapters = new List<PdfChapter>();
            // The logo is read from a bitmap resource after PdfImageInfos.BitmapToSource turns it
            // into a stream.
            document.CompanyLogo = XImage.FromStream(PdfImageInfos.BitmapToSource(Images.Print_Privalix_Font));
            return document;
        }

        // The text a page shows: its content and the forms drawn into it, as PDFsharp reads them back.
        internal static string PageText(PdfPage page)
        {
            var text = new StringBuilder();
            // Each content entry is a reference to a stream dictionary. UnfilteredValue gives the
            // decompressed bytes, and code page 1252 turns the text operators into readable
            // strings such as "(FBAnd1)".
            foreach (PdfDictionary stream in page.Contents.Elements.Select(e => (PdfDictionary)((PdfReference)e).Value))
                text.Append(Encoding.GetEncoding(1252).GetString(stream.Stream.UnfilteredValue));
            AppendForms(page.Resources, text);
            return text.ToString();
        }

        private static void AppendForms(PdfDictionary resources, StringBuilder text)
        {
            // Recursion stops when a dictionary has no resources or no XObjects. Non-form XObjects
            // such as images are skipped, and forms nested in forms are read too.
            PdfDictionary forms = resources?.Elements.GetDictionary("/XObject");
            if (forms == null)
                return;
            foreach (PdfItem item in forms.Elements.Values)
            {
                var form = (PdfDictionary)((PdfReference)item).Value;
                if (form.Elements.GetName("/Subtype") != "/Form")
                    continue;
                text.Append(Encoding.GetEncoding(1252).GetString(form.Stream.UnfilteredValue));
                AppendForms(form.Elements.GetDictionary("/Resources"), text);
            }
        }

        // The diagram is cut into page areas 18.5 x 10.5 diagram units (with a 20 point overlap);
        // each area's page shows only the blocks that reach into it.
        [Fact]
        public void AWideNetworkIsCutIntoPagesEachShowingItsOwnBlocks()
        {
            SafetyApplication app = BuildGroup(out Store store);
            try
            {
                FunctionBlock far = app.Networks.First().FunctionBlocks.OfType<FunctionBlock>().Last();
                var shape = PresentationViewsSubject.GetPresentation(far).OfType<FunctionBlockBaseShape>().Single();
                using (Transaction t = store.TransactionManager.BeginTransaction("move"))
                {
                    // The diagram and its network lanes as the designer stores them: as wide as the
                    // far block needs.
                    var diagram = (SafetyApplicationLanguageDiagram)shape.Diagram;
                    // With the diagram and lanes 36 units wide, 36 / 18.5 is about 1.95, so two
                    // areas. The far block moved to x = 30 lies past 18.5 and appears only in the
                    // second area, while the first block stays in the first.
                    diagram.AbsoluteBounds = new RectangleD(0, 0, 36, 4);
                    foreach (NodeShape lane in diagram.NestedChildShapes.OfType<NetworkSwimLane>())
                        lane.AbsoluteBounds = new RectangleD(0, lane.AbsoluteBounds.Y, 36, lane.AbsoluteBounds.Height);
                    shape.Location = new PointD(30, shape.Location.Y);
                    t.Commit();
                }
                SafetyProjectDocument document = NewDocument();

                var layout = new PdfLayoutHelper(app, document);

                // Areas are taken in order, so pages 0 and 1 of the saved file are the left and
                // right parts of the diagram.
                Assert.Equal(2, layout.PdfDiagramLayoutList.Count);
                var texts = layout.PdfDiagramLayoutList.Select(area =>
                {
                    var page = new SafetyApplicationDiagramPage(document, app, "G1", area.XForm);
                    page.Draw();
                    // Disposing the graphics ends the page's drawing before the document is linked
                    // and saved.
                    page.Gfx.Dispose();
                    return page;
                }).ToList();
                // Only the chapter's page list is set; nothing else of the chapter is used here.
                var chapter = (PdfChapter)FormatterServices.GetUninitializedObject(typeof(PdfChapter));
                chapter.PdfPages = new List<PdfPageBase>(texts);
                document.PdfChapters.Add(chapter);
                Assert.True(document.LinkDocument());
                var stream = new MemoryStream();
                // The document is saved to memory and reopened for import, so the test reads the
                // pages as written.
                document.PdfDocument.Save(stream, false);
                PdfDocument read = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
                string left = PageText(read.Pages[0]), right = PageText(read.Pages[1]);
                // The parentheses match the PDF string literal as a whole, so a longer name that
                // starts with the same text doesn't count.
                Assert.Contains("(" + far.InstanceName + ")", right);
                Assert.DoesNotContain("(" + far.InstanceName + ")", left);
                // The first block of the first network is expected as FBAnd1; it stays near x = 0,
                // so it shows only on the left page.
                Assert.Contains("(FBAnd1)", left);
                Assert.DoesNotContain("(FBAnd1)", right);
            }
            finally
            {
                store.Dispose();
            }
        }
    
        // Saving over an existing file: refused while another handle holds it open (the file keeps
        // its bytes), done once it is closed.
        [Fact]
        public void SaveRefusesAFileOpenElsewhereAndOverwritesItWhenClosed()
        {
            SafetyProjectDocument document = NewDocument();
            // One network page, needing no group model, is enough to give the document something
            // to save.
            var page = new NetworkPage(document, "EStop");
            page.Draw();
            page.Gfx.Dispose();
            var chapter = (PdfChapter)FormatterServices.GetUninitializedObject(typeof(PdfChapter));
            chapter.PdfPages = new List<PdfPageBase> { page };
            document.PdfChapters.Add(chapter);
            Assert.True(document.LinkDocument());
            // A fresh GUID name keeps test runs from meeting each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(file, "old");
            try
            {
                // The file is opened read-only but shares read and write, yet SaveDocument still
                // returns false, and the old bytes remain.
                using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    Assert.False(document.SaveDocument(file));
                }
                Assert.Equal("old", File.ReadAllText(file));

                // With the handle closed the same call overwrites the file, and the single page
                // reads back.
                Assert.True(document.SaveDocument(file));
                Assert.Equal(1, PdfReader.Open(file, PdfDocumentOpenMode.Import).PageCount);
            }
            finally
            {
                // The temp file is removed even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
