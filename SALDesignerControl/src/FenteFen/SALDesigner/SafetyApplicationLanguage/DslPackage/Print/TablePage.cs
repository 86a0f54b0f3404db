/*
 * Lays out a table of column data over one or more PDF pages, in rows 20 points high, and records
 * clickable link areas on those pages. SplitString must run first: it gives each column its
 * rectangle from ColumnRects, wraps each item's text to the column width, and adds one
 * written-line counter per column to EndColumnLines. DrawTable then walks the items by index
 * across all columns and draws each text line or circle at the column's current row. When a row
 * would pass the page limit, it notes in mColumnToItemTextInfo where that column stopped. After
 * drawing the block borders, it trims the data to the unfinished part, opens a fresh page and
 * calls itself again. Finished pages collect in NewPdfPages with their graphics disposed, and
 * RemoveDuplicate then prunes LinkBaseItems entries that repeat from one page to the next.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// further pages (model-pages)
    /// </summary>
    public class TablePage : ITable
    {
        #region attributes

        /// <summary>
        /// max container value
        /// </summary>
        private int mMaxItemNumCompareToEachColumn;

        /// <summary>
        /// create new page
        /// </summary>
        private Func<int, PdfPageBase> mCreateNewPage;

        /// <summary>
        /// link base info
        /// </summary>
        private PdfLinkBaseInfo mLinkBaseInfo;

        /// <summary>
        /// dictionary of string
        /// column, item, position
        /// </summary>
        private Dictionary<int, Tuple<int, int>> mColumnToItemTextInfo;

        #endregion

        #region poperty

        /// <summary>
        /// link base info
        /// </summary>
        public PdfLinkBaseInfo LinkBaseInfo
        {
            // The PdfLinkBaseInfo being drawn; SplitString, AddPage and the CreateNewLinkBaseInfo
            // overloads replace it, the last ones with a trimmed clone.
            get { return mLinkBaseInfo; }
            set { mLinkBaseInfo = value; }
        }

        /// <summary>
        /// is draw
        /// </summary>
        public bool IsDraw
        {
            // Set to false when a column runs past the page limit and to true once DrawTable
            // finishes a pass; AddPage(PdfLinkBaseInfo) only opens a new page while it is false.
            get;
            set;
        }

        /// <summary>
        /// max line number can draw item
        /// </summary>
        public int LineCount
        {
            // Row on the current page where the next table block starts; each row is 20 points, so
            // the y offset is 20 * LineCount.
            get;
            set;
        }

        /// <summary>
        /// multi table in one page
        /// </summary>
        public int TableNum
        {
            // Passed to the page factory each time a page is created, and AddPage() only creates a
            // page when it is above zero.
            get;
            set;
        }

        /// <summary>
        /// newpdfpage
        /// </summary>
        public PdfPageBase NewPdfPage
        {
            // Page currently drawn on; its Gfx is disposed when it is moved into NewPdfPages.
            get;
            set;
        }

        /// <summary>
        /// get list NewPdfPage
        /// </summary>
        public List<PdfPageBase> NewPdfPages
        {
            // Pages finished so far, in the order they were filled; RemoveDuplicate compares
            // neighbours in this list.
            get;
            set;
        }

        /// <summary>
        /// [int index]
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public Tuple<int, int> this[int column]
        {
            // Returns the (item index, text line index) where drawing of a column stopped, or null
            // when that column has nothing left over.
            get
            {
                if (mColumnToItemTextInfo.ContainsKey(column))
                {
                    return mColumnToItemTextInfo[column];
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region construction function

        /// <summary>
        /// construction function
        /// </summary>
        public TablePage(Func<int, PdfPageBase> createNewPage)
        {
            // Does nothing here because the dictionary is still null; it is created a few lines
            // below.
            Clear();

            mCreateNewPage = createNewPage;
            // TableNum has not been set yet, so the factory gets its default value.
            NewPdfPage = mCreateNewPage(TableNum);
            // The back reference is set before Draw runs, so the page can reach this table while
            // drawing.
            NewPdfPage._table = this;
            NewPdfPages = new List<PdfPageBase>();
            mColumnToItemTextInfo = new Dictionary<int, Tuple<int, int>>();
            // The starting row is 0 here, while AddPage takes it from the new page's LineCount
            // instead.
            LineCount = 0;
            NewPdfPage.Draw();
        }

        /// <summary>
        /// clear
        /// </summary>
        private void Clear()
        {
            if (mColumnToItemTextInfo != null)
            {
                mColumnToItemTextInfo.Clear();
                mColumnToItemTextInfo = null;
            }
        }

        /// <summary>
        /// add page when network next
        /// </summary>
        public void AddPage(PdfLinkBaseInfo linkBaseInfo)
        {
            NewPdfPages.Add(NewPdfPage);
            // After this the stored page's graphics can no longer be drawn on, so a new page must
            // be made before more output.
            NewPdfPage.Gfx.Dispose();

            if (!IsDraw)
            {
                // The remainder map is reset because its indices refer to the data before
                // trimming, which linkBaseInfo has already replaced.
                Clear();
                mColumnToItemTextInfo = new Dictionary<int, Tuple<int, int>>();
                mLinkBaseInfo = linkBaseInfo;
                NewPdfPage = mCreateNewPage(TableNum);
                NewPdfPage._table = this;
                // The new page decides where its table area begins.
                LineCount = NewPdfPage.LineCount;
            }
        }

        /// <summary>
        /// add page when frist
        /// </summary>
        public void AddPage()
        {
            NewPdfPages.Add(NewPdfPage);
            NewPdfPage.Gfx.Dispose();

            // With TableNum at zero NewPdfPage is not replaced, and the LineCount below is read
            // from the page just stored.
            if (TableNum > 0)
            {
                NewPdfPage = mCreateNewPage(TableNum);
                NewPdfPage._table = this;
            }

            LineCount = NewPdfPage.LineCount;
        }

        /// <summary>
        /// 将PdfLinkBase中的内容按照列宽进行切割
        /// </summary>
        /// <param name="linkBaseInfo">需要调整的PdfLinkBaseInfo</param>
        public void SplitString(PdfLinkBaseInfo linkBaseInfo)
        {
            mLinkBaseInfo = linkBaseInfo;

            int nColumnCount = 0;
            // LINQ Max throws InvalidOperationException when Columns is empty, so at least one
            // column is required.
            mMaxItemNumCompareToEachColumn = mLinkBaseInfo.Columns.Max(x => x.Count);
            //根据列宽对数据进行裁剪
            foreach (var column in mLinkBaseInfo.Columns)
            {
                mMaxItemNumCompareToEachColumn = Math.Max(mMaxItemNumCompareToEachColumn, column.Count);
                //设置列宽和行高
                column.ColumnRect = mLinkBaseInfo.ColumnRects.ElementAt(nColumnCount);
                // The text of each item is replaced by the lines the page splits it into for this
                // width; DrawTable draws one of these lines per row.
                column.ForEach(x => x.Texts = NewPdfPage.SplitTextInPdfLinkBase(x, column.ColumnRect.Width));
                // The same counter indexes ColumnRects, and EndColumnLines gets one zero per
                // column, so it lines up with Columns only if it was empty before the call.
                nColumnCount++;
                //重置每列的已写行数
                mLinkBaseInfo.EndColumnLines.Add(0);
            }
        }

        /// <summary>
        /// get max line number
        /// </summary>
        /// <returns></returns>
        private int GetMaxLineTable()
        {
            // 18 rows is the limit for a landscape page and 35 for a portrait one.
            int maxLine = 18;

            if (NewPdfPage.Page != null)
            {
                if (NewPdfPage.Page.Orientation == PdfSharp.PageOrientation.Portrait)
                {
                    maxLine = 35;
                }
            }
            else
            {
                //A4纸 竖向
                if (NewPdfPage.XForm.Size.Width == 595)
                {
                    maxLine = 35;
                }
            }

            if (NewPdfPage is UserAdministrationTablePage)
            {
                // Pages of this type lose one row of table space.
                maxLine--;
            }

            return maxLine;
        }

        /// <summary>
        /// 绘制表格
        /// </summary>
        public void DrawTable()
        {
            // Rows whose index is greater than this limit go to the next page.
            int nMaxLine = GetMaxLineTable();

            bool bForceBreak = false;   //强制换页
            //对每个Container中的数据循环遍历
            for (int i = 0; i < mMaxItemNumCompareToEachColumn; i++)
            {
                // The flag is reset for every column, so here it holds what the last column of the
                // previous item left.
                if (bForceBreak)
                {
                    break;  //换页后的列不输出
                }
                for (int j = 0; j < mLinkBaseInfo.Columns.Count; j++)
                {
                    var container = mLinkBaseInfo.Columns[j];
                    // nLine counts the rows this item takes in column j; it is added to
                    // EndColumnLines[j] after the item, so later items in the column start below
                    // it.
                    int nLine = 0;
                    bForceBreak = false;

                    // Columns with fewer items than i are skipped for this index.
                    if ((container != null) && (container.PdfLinkBases.Count > i))
                    {
                        // Absolute row on the page for this column's next line, e.g. LineCount 4
                        // and 6 lines already written gives row 10, drawn at RectanglePos.Y + 200.
                        int nColumnLines = LineCount + mLinkBaseInfo.EndColumnLines[j];

                            var linkBaseInfo = container.PdfLinkBases[i];

                            if (linkBaseInfo != null)
                            {
                                if (linkBaseInfo.IsComboBox)
                                {
                                    // Centres the 10-point circle in the cell: a width of 60 gives
                                    // an x offset of 25.
                                    double x = linkBaseInfo.RectanglePos.Width / 2 - 5;
                                    double y = linkBaseInfo.RectanglePos.Height / 4;

                                    //超出有限值，则进行分页
                                    if (nColumnLines > nMaxLine)
                                    {
                                        bForceBreak = true;
                                        // The text position stored for a circle is LinkObject
                                        // converted to int; CreateNewLinkBaseInfo() does not trim
                                        // texts for such items.
                                        IsDraw = false;
                                        //记录剩余文字的开始输出位置
                                        UpdateRemainder(j, i, Convert.ToInt32(linkBaseInfo.LinkObject));
                                        //Select的数据不需要拼接
                                        if (mColumnToItemTextInfo.Count == 0)
                                        {
                                            if (!NewPdfPage.LinkBaseItems.Contains(mLinkBaseInfo.Item))
                                            {
                                                NewPdfPage.LinkBaseItems.Add(mLinkBaseInfo.Item);
                                            }
                                            linkBaseInfo = CreateNewLinkBaseInfo(j, i);
                                            nColumnLines = 0;
                                            nLine = 0;
                                            AddPage(mLinkBaseInfo);
                                            bForceBreak = false; //换页标志复位
                                        }
                                    }

                                    if (!bForceBreak)
                                    {
                                        // A filled circle is drawn when LinkObject converts to
                                        // true and a hollow one otherwise; either way it uses one
                                        // row.
                                        if (Convert.ToBoolean(linkBaseInfo.LinkObject))
                                        {
                                            NewPdfPage.Gfx.DrawEllipse(XPens.Black, XBrushes.Black, new XRect(linkBaseInfo.RectanglePos.X + x, linkBaseInfo.RectanglePos.Y + y + 20 * nColumnLines, 10, 10));
                                        }
                                        else
                                        {
                                            NewPdfPage.Gfx.DrawEllipse(XPens.Black, XBrushes.White, new XRect(linkBaseInfo.RectanglePos.X + x, linkBaseInfo.RectanglePos.Y + y + 20 * nColumnLines, 10, 10));
                                        }
                                        nLine++;
                                        nColumnLines++;
                                    }

                                }
                                else
                                {
                                    // Reset per item so the link height below covers only this
                                    // item's lines.
                                    nLine = 0;
                                    //遍历linkBaseInfo的各个文本数据
                                    for (int k = 0; k < linkBaseInfo.Texts.Count; k++)
                                    {
                                        string text = linkBaseInfo.Texts[k];
                                        // The check runs before drawing, so line k is the first
                                        // one not on this page and is what UpdateRemainder
                                        // records.
                                        if (nColumnLines > nMaxLine)
                                        {
                                            bForceBreak = true;
                                            //追加链接
                                            if (linkBaseInfo.HaveLink && LineCount <= nMaxLine)
                                            {
                                                // The link covers only the k lines already drawn,
                                                // starting at the column's row before this item,
                                                // e.g. LineCount 2, 3 written lines and k 4 gives a
                                                // rectangle at Y + 60, 80 points high.
                                                AddLink(linkBaseInfo, linkBaseInfo.RectanglePos, new Tuple<int, int>(LineCount + mLinkBaseInfo.EndColumnLines[j], k));
                                            }
                                            IsDraw = false;
                                            //换页并记录剩余数据
                                            UpdateRemainder(j, i, k);
                                            // UpdateRemainder has just stored an entry for column
                                            // j, so the loop leaves here with bForceBreak still
                                            // set, and the rest of the item is drawn on the next
                                            // page.
                                            if (mColumnToItemTextInfo.Count != 0)
                                            {
                                                break;
                                            }
                                            if (!NewPdfPage.LinkBaseItems.Contains(mLinkBaseInfo.Item))
                                            {
                                                NewPdfPage.LinkBaseItems.Add(mLinkBaseInfo.Item);
                                            }
                                            linkBaseInfo = CreateNewLinkBaseInfo(j, i, k);
                                            nColumnLines = 0;
                                            k = 0;
                                            nLine = 0;
                                            AddPage(mLinkBaseInfo);
                                            bForceBreak = false; //换页标志复位
                                        }

                                        //文本型链接不为空则将其绘制在内存Pdf上
                                        if (!bForceBreak)
                                        {
                                            // Items with an empty rectangle draw nothing and use
                                            // up no rows.
                                            if (linkBaseInfo.RectanglePos != XRect.Empty)
                                            {
                                                // Each line is centred vertically in its 20-point
                                                // row and inset 2 points from the left edge of the
                                                // cell.
                                                XStringFormat drawFormat = new XStringFormat
                                                {
                                                    LineAlignment = XLineAlignment.Center,
                                                    Alignment = XStringAlignment.Near,
                                                };
                                                XFont textFont = new XFont("Arial", 10, XFontStyle.Regular);

                                                NewPdfPage.Gfx.DrawString(text, textFont, XBrushes.Black, new XRect(linkBaseInfo.RectanglePos.X + 2, linkBaseInfo.RectanglePos.Y + 20 * nColumnLines, linkBaseInfo.RectanglePos.Width - 2, 20), drawFormat);

                                                nLine++;
                                                //重新定位行数
                                                nColumnLines++;
                                            }
                                        }
                                    }

                                    //最后的链接                                        
                                    if (linkBaseInfo.HaveLink && !bForceBreak)
                                    {
                                        // EndColumnLines[j] is not yet increased here, so the link
                                        // starts at the item's first row and spans its nLine rows.
                                        AddLink(linkBaseInfo, linkBaseInfo.RectanglePos, new Tuple<int, int>(LineCount + mLinkBaseInfo.EndColumnLines[j], nLine));
                                    }
                                }
                            }
                }
                //本列行数叠加
                mLinkBaseInfo.EndColumnLines[j] += nLine;
                }
            }
            //找出占用最大行数 设置之后块的绘制位置
            int nMaxColumnLines = mLinkBaseInfo.EndColumnLines.Max(x => x);

            //由于自定义页时，取到的nMaxLine=18
            if (NewPdfPage is CustomPage)
            {
                // With nMaxLine at 18 for such pages, the block border is drawn at a fixed 36 rows
                // instead of the tallest column.
                nMaxColumnLines = 36;
            }

            //绘制水平信息(MaxLine为该Container的每列都用了的高度，XLines为共占了的每列行数)
            DrawBlocks(new Tuple<int, int>(LineCount, nMaxColumnLines));

            // The next block on this page starts below the tallest column, e.g. LineCount 10 with
            // columns of 3 and 5 lines moves it to 15.
            IsDraw = true;
            LineCount += nMaxColumnLines;
            //存在剩余数据时，新建页并把剩余数据绘制到下一页
            if (mColumnToItemTextInfo.Count > 0)
            {
                // This recursion repeats, one page per pass, until a pass leaves no remainder.
                DrawRemainder();
            }
            //将本次循环的LinkBaseInfo添加到LinkBaseItems集合中，最后一个network时添加
            if (!NewPdfPage.LinkBaseItems.Contains(mLinkBaseInfo.Item))
            {
                // Done after any remainder pages are made, so the item is listed on whichever page
                // is current at the end.
                NewPdfPage.LinkBaseItems.Add(mLinkBaseInfo.Item);
            }
        }

        /// <summary>
        /// 绘制剩余的数据
        /// </summary>
        private void DrawRemainder()
        {
            //特殊情况
            var beCome = false;
            if ((mColumnToItemTextInfo.Count == 1) && (mColumnToItemTextInfo.Keys.ElementAt(0) == 0) &&
                (mColumnToItemTextInfo.Values.ElementAt(0).Item1 == 0) && (mColumnToItemTextInfo.Values.ElementAt(0).Item2 == 0))
            {
                beCome = true;
            }
            if (!beCome)
            {
                if (!NewPdfPage.LinkBaseItems.Contains(mLinkBaseInfo.Item))
                {
                    NewPdfPage.LinkBaseItems.Add(mLinkBaseInfo.Item);
                }
                // This must run before AddPage, because AddPage clears the remainder map it reads.
                CreateNewLinkBaseInfo();
                // AddPage only opens a fresh page while IsDraw is false, and the previous pass set
                // it to true.
                IsDraw = false;

                AddPage(mLinkBaseInfo);
                DrawTable();
            }
        }

        /// <summary>
        /// 创建新的数据结构
        /// </summary>
        /// <param name="column">列索引</param>
        /// <param name="item">行索引</param>
        /// <returns>返回一个PdfLinkBase</returns>
        private PdfLinkBase CreateNewLinkBaseInfo(int column, int item)
        {
            // Works on a clone and returns the moved item, or null when remainder entries already
            // exist; mLinkBaseInfo becomes the clone in both cases.
            PdfLinkBase pdfLinkBase = null;
            PdfLinkBaseInfo mLinkBaseInfoNew = (PdfLinkBaseInfo)mLinkBaseInfo.Clone();
            //Select的数据不需要拼接
            if (mColumnToItemTextInfo.Count == 0)
            {
                // The item is moved up to the top of the column area so that its rows count from
                // LineCount on the new page.
                PdfLinkBase info1 = mLinkBaseInfoNew.Columns[column].ElementAt(item);
                info1.RectanglePos = new XRect(info1.RectanglePos.X, mLinkBaseInfo.ColumnRects.ElementAt(0).Y,
                    info1.RectanglePos.Width, info1.RectanglePos.Height);
                pdfLinkBase = info1;
            }
            mLinkBaseInfo = mLinkBaseInfoNew;

            return pdfLinkBase;
        }

        /// <summary>
        /// 记录剩余数据的索引信息
        /// </summary>
        /// <param name="column">列索引</param>
        /// <param name="item">行索引</param>
        /// <param name="text">字符串索引</param>
        private void UpdateRemainder(int column, int item, int text)
        {
            if (mColumnToItemTextInfo.ContainsKey(column))
            {
                // Each column keeps its earliest point not yet drawn: an earlier item replaces the
                // entry, and for the same item the higher text line is kept.
                if (item < mColumnToItemTextInfo[column].Item1)
                {
                    // For example, with (2, 3) stored, a call with (1, 0) replaces it, (2, 5)
                    // gives (2, 5), and (4, 0) leaves it unchanged.
                    mColumnToItemTextInfo[column] = new Tuple<int, int>(item, text);
                }
                else if (item == mColumnToItemTextInfo[column].Item1)
                {
                    int temp = Math.Max(mColumnToItemTextInfo[column].Item2, text);
                    mColumnToItemTextInfo[column] = new Tuple<int, int>(mColumnToItemTextInfo[column].Item1, temp);
                }
            }
            else
            {
                mColumnToItemTextInfo.Add(column, new Tuple<int, int>(item, text));
            }
        }

        /// <summary>
        /// 创建新的数据结构
        /// </summary>
        /// <param name="column">列索引</param>
        /// <param name="item">行索引</param>
        /// <param name="text">字符串索引</param>
        /// <returns>返回一个PdfLinkBase</returns>
        private PdfLinkBase CreateNewLinkBaseInfo(int column, int item, int text)
        {
            PdfLinkBase pdfLinkBase = null;
            PdfLinkBaseInfo mLinkBaseInfoNew = (PdfLinkBaseInfo)mLinkBaseInfo.Clone();
            //Select的数据不需要拼接
            if (mColumnToItemTextInfo.Count == 0)
            {
                PdfLinkBase info1 = mLinkBaseInfoNew.Columns[column].ElementAt(item);
                info1.RectanglePos = new XRect(info1.RectanglePos.X, mLinkBaseInfo.ColumnRects.ElementAt(0).Y,
                    info1.RectanglePos.Width, info1.RectanglePos.Height);
                info1.Texts = info1.Texts.ToList().GetRange(text, info1.Texts.Count - text);
                pdfLinkBase = info1;
            }
            mLinkBaseInfo = mLinkBaseInfoNew;

            return pdfLinkBase;
        }

        /// <summary>
        /// 创建新的数据结构
        /// </summary>
        private void CreateNewLinkBaseInfo()
        {
            // Builds the data for the next page from the remainder map: each column with an entry
            // starts at its stopped item, and every other column is emptied.
            PdfLinkBaseInfo mLinkBaseInfoNew = (PdfLinkBaseInfo)mLinkBaseInfo.Clone();
            // Recomputed below from the trimmed columns, so the next DrawTable loops only over
            // items that are left.
            mMaxItemNumCompareToEachColumn = 0;

            for (int i = 0; i < mLinkBaseInfo.Columns.Count; i++)
            {
                if (mColumnToItemTextInfo.Keys.Contains(i))
                {
                    Tuple<int, int> itemTextPos = mColumnToItemTextInfo[i];
                    PdfLinkBaseList container = mLinkBaseInfoNew.Columns[i];
                    PdfLinkBase info1 = container.ElementAt(itemTextPos.Item1);
                    // The items before the stopped one are removed from both the list and its
                    // PdfLinkBases so the two stay in step; with item 2, the first two are removed
                    // and the stopped item becomes index 0.
                    if (container.Count > 1)
                    {
                        container.RemoveRange(0, itemTextPos.Item1);
                        container.PdfLinkBases.RemoveRange(0, itemTextPos.Item1);
                    }
                    mMaxItemNumCompareToEachColumn = Math.Max(mMaxItemNumCompareToEachColumn, container.Count);
                    // The stopped item's rectangle moves to the top of the column area; the other
                    // items keep their positions.
                    info1.RectanglePos = new XRect(info1.RectanglePos.X, mLinkBaseInfo.ColumnRects.ElementAt(0).Y,
                        info1.RectanglePos.Width, info1.RectanglePos.Height);
                    if (!info1.IsComboBox)
                    {
                        // Checkbox circles keep their data, because their stored text index is not
                        // a line position.
                        info1.Texts = info1.Texts.ToList().GetRange(itemTextPos.Item2, info1.Texts.Count - itemTextPos.Item2);
                    }
                }
                else
                {
                    //当前列已全部添加，不需要
                    mLinkBaseInfoNew.Columns[i].Clear();
                    // Both lists are cleared so that neither the loop bound nor the PdfLinkBases
                    // count check in DrawTable finds items in this column.
                    mLinkBaseInfoNew.Columns[i].PdfLinkBases.Clear();
                }
                //重置每列的数据行数
                mLinkBaseInfoNew.EndColumnLines[i] = 0;
            }

            // Each column's written-line counter was reset to 0 in the loop, so the next pass
            // starts counting from LineCount on the new page.
            mLinkBaseInfo = mLinkBaseInfoNew;
        }

        /// <summary>
        /// 绘制单元格横向列数
        /// </summary>
        private void DrawBlocks(Tuple<int, int> X_H)
        {
            // Item1 of X_H is the starting row and Item2 the height in rows, each 20 points.
            foreach (var column in mLinkBaseInfo.Columns)
            {
                // Columns without a rectangle get no border.
                if (column.ColumnRect != XRect.Empty)
                {
                    XRect xRect = new XRect(new XPoint(column.ColumnRect.X, column.ColumnRect.Y + 20 * X_H.Item1), new XSize(column.ColumnRect.Width, 20 * X_H.Item2));
                    NewPdfPage.Gfx.DrawRectangle(XPens.Black, xRect);
                }
            }
        }

        /// <summary>
        /// 添加链接
        /// </summary>
        /// <param name="linkBase">PdfLinkBase</param>
        /// <param name="xRect">矩形对象</param>
        /// <param name="X_H">每列占用的长宽</param>
        private void AddLink(PdfLinkBase linkBase, XRect xRect, Tuple<int, int> X_H)
        {
            // Item1 of X_H is the starting row and Item2 the number of rows covered; an empty
            // rectangle adds no link.
            if (xRect != XRect.Empty)
            {
                // The item's own RectanglePos is overwritten before the clone is stored, so the
                // item keeps this link rectangle afterwards.
                linkBase.RectanglePos = new XRect(new XPoint(xRect.X, xRect.Y + 20 * X_H.Item1), new XSize(xRect.Width, 20 * X_H.Item2));
                NewPdfPage.PdfPageLinks.Add((PdfLinkBase)linkBase.Clone());
            }
        }

        /// <summary>
        /// 删除重复的链接数据
        /// </summary>
        public void RemoveDuplicate()
        {
            // Collects the LinkBaseItems of every page up to the current one, so each page is
            // checked against all pages before it.
            List<PdfLinkBase> pdfLinkBases = new List<PdfLinkBase>();

            //删除重复的LinkObject
            for (int i = 0; i < NewPdfPages.Count; i++)
            {
                // The last page is only ever handled as the next page of its predecessor.
                if (i < NewPdfPages.Count - 1)
                {
                    var pageItems = NewPdfPages[i].LinkBaseItems;
                    var nextPageItems = NewPdfPages[i + 1].LinkBaseItems;
                    pdfLinkBases.AddRange(pageItems);
                    // ToList materialises the matches before any removal, so the removals do not
                    // change the set being looped over.
                    foreach (var info in pdfLinkBases.Where(x => nextPageItems.Any(y => y.LinkObject == x.LinkObject)).ToList())
                    {
                        // Remove is given the earlier page's entry, so it only takes out an
                        // element that List.Remove finds equal to it; an absent entry is ignored.
                        NewPdfPages[i + 1].LinkBaseItems.Remove(info);
                    }
                }
            }
        }
        #endregion
    }
}
