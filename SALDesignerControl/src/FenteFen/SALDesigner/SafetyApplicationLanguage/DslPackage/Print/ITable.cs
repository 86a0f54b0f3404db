/*
 * Describes a PDF table whose drawing can spill onto added pages. It keeps the current page, the
 * list of added pages and its line and table counters, and it takes link details when it splits
 * text or adds a page.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public interface ITable
    {
        bool IsDraw { get; set; }
        int LineCount { get; set; }
        int TableNum { get; set; }
        PdfPageBase NewPdfPage { get; set; }
        PdfLinkBaseInfo LinkBaseInfo { get; set; }
        List<PdfPageBase> NewPdfPages { get; set; }

        void SplitString(PdfLinkBaseInfo linkBaseInfo);
        void DrawTable();
        void AddPage();
        void AddPage(PdfLinkBaseInfo linkBaseInfo);
        void RemoveDuplicate();
    }
}
