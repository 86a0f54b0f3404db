// Added for the served PDFsharp 6.2.4 (core build): its font style enum is XFontStyleEx, and it finds
// no system fonts by itself outside Windows, so this resolver reads the font files from the machine.
global using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using System;
    using System.IO;
    using System.Linq;
    using PdfSharp.Fonts;

    /// <summary>
    /// Resolves the font families the print pages ask for to font files of the machine: the file
    /// named like the family (arial.ttf, arialbd.ttf for bold) or else DejaVu Sans.
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        private static readonly string[] FontFolders =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts"
        };

        /// <summary>Sets this resolver unless one is set already (PDFsharp takes it once).</summary>
        public static void Install()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string name = familyName.Replace(" ", string.Empty).ToLowerInvariant();
            string file = isBold ? FindFile(name + "bd") ?? FindFile("dejavusans-bold") : FindFile(name) ?? FindFile("dejavusans");
            return file == null ? null : new FontResolverInfo(file, false, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        private static string FindFile(string baseName)
        {
            return FontFolders.Where(folder => !string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                .SelectMany(folder => Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
                .FirstOrDefault(file => string.Equals(Path.GetFileNameWithoutExtension(file), baseName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
