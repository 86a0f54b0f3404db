/*
 * Holds the rectangles of clickable text areas for a printed PDF and writes them onto PDFsharp
 * pages. Each PdfLinkBase has a rectangle and a target page number, and AddLink draws its text
 * there and makes that area jump to the target page. PdfLinkBaseList groups entries into a column
 * and copies the column's rectangle onto each entry of its PdfLinkBases list. PdfLinkBaseInfo
 * gathers one item with its columns, column rectangles and EndColumnLines integers. The Clone
 * methods copy references, so clones share entries with their source.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Clone copies only references, so a change to a clone's Columns, ColumnRects or
    /// EndColumnLines list also shows in the source.
    /// </summary>
    public sealed class PdfLinkBaseInfo:System.ICloneable
    {
        PdfLinkBase mPdfLinkBase;
        List<PdfLinkBaseList> mLists;
        List<XRect> mColumnRects;
        List<int> mEndColumnLines;

        public PdfLinkBase Item
        {
            get { return mPdfLinkBase; }
            set { mPdfLinkBase = value; }
        }

        public List<PdfLinkBaseList> Columns
        {
            get { return mLists; }
            set { mLists = value; }
        }
        public List<XRect> ColumnRects
        {
            get { return mColumnRects; }
            set { mColumnRects = value; }
        }

        public List<int> EndColumnLines
        {
            get { return mEndColumnLines; }
            set { mEndColumnLines = value; }
        }
        /// <summary>
        /// Columns and EndColumnLines start empty, but ColumnRects stays null until it is set, so
        /// callers must assign it before reading it.
        /// </summary>
        public PdfLinkBaseInfo()
        {
            Columns = new List<PdfLinkBaseList>();
            EndColumnLines = new List<int>();
        }

        public object Clone()
        {
            PdfLinkBaseInfo clone = new PdfLinkBaseInfo()
            {
                Item = Item,
                Columns = Columns,
                ColumnRects = ColumnRects,
                EndColumnLines = EndColumnLines
            };

            return clone;
        }
    }

    /// <summary>
    /// This class is itself a List&lt;PdfLinkBase&gt; and also holds a separate PdfLinkBases list.
    /// The two start with the same entries only when built through the list constructor, and later
    /// adds to one do not reach the other.
    /// </summary>
    public sealed class PdfLinkBaseList: List<PdfLinkBase>, System.ICloneable
    {
        XRect mColumnRect;
        public XRect ColumnRect
        {
            get { return mColumnRect; }
            // Setting the rectangle overwrites RectanglePos on every entry in PdfLinkBases, so
            // they all share the column's box. When PdfLinkBases is null, as after the
            // parameterless constructor, only the value is stored.
            set
            {
                mColumnRect = value;
                if (PdfLinkBases == null)
                {
                    return;
                }
                foreach (PdfLinkBase b in PdfLinkBases)
                {
                    b.RectanglePos = mColumnRect;
                }
            }
        }

        public List<PdfLinkBase> PdfLinkBases
        {
            get;
            set;
        }

        public PdfLinkBaseList()
        {
        }

        /// <summary>
        /// The base constructor copies the entries into this list, while PdfLinkBases keeps the
        /// caller's own list object. Entries the caller adds afterwards are therefore moved by
        /// ColumnRect but are not items of this list.
        /// </summary>
        public PdfLinkBaseList(List<PdfLinkBase> pdfLinkBases):base(pdfLinkBases)
        {
            PdfLinkBases = pdfLinkBases;
        }

        public object Clone()
        {
            // ColumnRect is set before PdfLinkBases, so the setter finds PdfLinkBases null and
            // moves no entries; the clone gets its own copies of PdfLinkBases and of its base
            // list, holding the same entries.
            PdfLinkBaseList clone = new PdfLinkBaseList()
            {
                ColumnRect = ColumnRect,
                PdfLinkBases = PdfLinkBases == null ? null : new List<PdfLinkBase>(PdfLinkBases)
            };
            clone.AddRange(this);

            return clone;
        }
    }

    public class PdfLinkBase: System.ICloneable
    {
        XRect mRectanglePos;
        int mPageNumber;
        
        public bool HaveLink
        {
            get;
            set;
        }
        
        public bool IsBold
        {
            get;
            set;
        }
        
        public bool IsComboBox
        {
            get;
            set;
        }
        
        public object LinkObject
        {
            get;
            set;
        }
        
        public string LinkObjectText
        {
            get;
            set;
        }
        
        public IList<string> Texts
        {
            get;
            set;
        }

        public XRect RectanglePos
        {
            get { return mRectanglePos; }
            set { mRectanglePos = value; }
        }

        public int PageNumber
        {
            get { return mPageNumber; }
            set { mPageNumber = value; }
        }

        /// <summary>
        /// HaveLink starts true, so a new entry counts as linked until a caller clears it.
        /// </summary>
        public PdfLinkBase()
        {
            HaveLink = true;
        }

        /// <summary>
        /// Draws the text, if there is any, into RectanglePos, then adds a link over that rectangle
        /// to page PageNumber. The link is added even when the text is null or empty. The rectangle
        /// is converted through the open XGraphics transformer into PDF page coordinates before the
        /// link is made.
        /// </summary>
        public void AddLink(PdfPage page, string text)
        {
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // The text is left-aligned and centred vertically in the rectangle, in
                    // 10-point Arial regular.
                    XStringFormat format = new XStringFormat();

                    format.LineAlignment = XLineAlignment.Center;
                    format.Alignment = XStringAlignment.Near;
                    XFont font = new XFont("Arial", 10, XFontStyle.Regular);
                    gfx.DrawString(text, font, XBrushes.Black, mRectanglePos, format);

                }

                ////Get the coordinates in the PDF point system
                XRect pFrame = gfx.Transformer.WorldToDefaultPage(mRectanglePos);
                //Add the DocumentLinkAbsolute
                page.AddDocumentLink(new PdfRectangle(pFrame), mPageNumber);
            }
        }

        /// <summary>
        /// This is a shallow copy: LinkObject and the Texts list are shared with the source, so
        /// changing the Texts contents through either one shows in both.
        /// </summary>
        public object Clone()
        {
            PdfLinkBase clone = new PdfLinkBase()
            {
                LinkObject = LinkObject,
                LinkObjectText = LinkObjectText,
                Texts = Texts,
                RectanglePos = RectanglePos,
                PageNumber = PageNumber,
                HaveLink = HaveLink,
                IsBold = IsBold,
                IsComboBox = IsComboBox
            };

            return clone;

        }
    }
}
