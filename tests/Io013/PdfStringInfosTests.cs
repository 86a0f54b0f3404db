using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Xunit;

namespace Tests.Io013
{
    // The print job rests on this: the print pages wrap their texts into table cells with PdfStringInfos.
    // Nothing that prints is in the build yet (the pages wait for the project document), so the
    // splitting is run here on a page of a document made for the test, with the print fonts.
    public class PdfStringInfosTests
    {
        [Fact]
        public void SplitByLengthWrapsAtWordsAndBreaksAWordWiderThanTheCell()
        {
            PdfFontResolver.Install();
            var document = new PdfDocument();
            XGraphics gfx = XGraphics.FromPdfPage(document.AddPage());
            var font = new XFont("Arial", 10, XFontStyleEx.Regular);
            var infos = new PdfStringInfos();
            double width = gfx.MeasureString("Emergency stop", font).Width + gfx.MeasureString("...", font).Width;

            var lines = infos.SplitByLength(font, gfx, "Emergency stop of the door Supercalifragilisticexpialidocious", width);

            // The cell keeps room for "..." at the end of each line; no line is wider than the rest.
            double usable = width - gfx.MeasureString("...", font).Width;
            Assert.All(lines, line => Assert.True(gfx.MeasureString(line.TrimEnd('-'), font).Width <= usable + 0.01, line));
            Assert.Equal("Emergency stop", lines[0]);
            Assert.Equal("of the door", lines[1]);
            // The long word is cut into hyphenated pieces that give the word back.
            Assert.True(lines.Count > 3);
            Assert.EndsWith("-", lines[2]);
            Assert.Equal("Supercalifragilisticexpialidocious", string.Concat(lines.Skip(2).Select(l => l.TrimEnd('-'))));
        }

        // A font without a size cache (bold 12, as the print headings use) is wrapped the same way.
        [Fact]
        public void SplitByLengthWrapsAFontWithoutASizeCache()
        {
            PdfFontResolver.Install();
            var document = new PdfDocument();
            XGraphics gfx = XGraphics.FromPdfPage(document.AddPage());
            var font = new XFont("Arial", 12, XFontStyleEx.Bold);
            double width = gfx.MeasureString("Emergency stop", font).Width + gfx.MeasureString("...", font).Width;

            Assert.Equal(new[] { "Emergency stop", "of the door" }, new PdfStringInfos().SplitByLength(font, gfx, "Emergency stop of the door", width));
        }
    }
}
