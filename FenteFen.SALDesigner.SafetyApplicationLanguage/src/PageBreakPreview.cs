/*
 * Splits a rectangular area into fixed-size page tiles for a page-break preview. The collection's
 * constructor builds the whole list once. Each tile is a PageBreakPreview that holds only its
 * bounds, and callers read the tiles through PageBreakPreviewList.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections.Generic;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MsPoint = System.Drawing.Point;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class PageBreakPreview
    {
        private RectangleD mBound; // Physical bounds of the page preview shape
        public RectangleD Bound
        {
            get { return mBound; }
            set { mBound = value; }
        }

        public PageBreakPreview( RectangleD bound)
        {
            mBound = bound;
        }
    }

    #region PrintPreviewShapeCollection

    public class PageBreakPreviewCollection
    {
        /// <summary>
        /// This class manages the layout of one or more PageBreakPreview shapes 
        /// </summary>
        private RectangleD mAreaSize; // The area that the print will layout to -use the drawing bounds of the whole diagram for this
        private List<PageBreakPreview> mPageBreakPreviewList;

        public List<PageBreakPreview> PageBreakPreviewList
        {
            get { return mPageBreakPreviewList; }
            set { mPageBreakPreviewList = value; }
        }

        public PageBreakPreviewCollection(RectangleD areaSize)
        {
            mAreaSize = areaSize;
            GetPageBreakPreviewCollection();
        }

        /// <summary>
        /// Tiles are 18.5 by 10.5, laid out column by column from the area's top-left corner. The
        /// last column and row are clipped to the area's edge. Example: an area 40 wide and 12 high
        /// gives x at 0, 18.5 and 37 and y at 0 and 10.5, so six tiles; the rightmost tiles are 3
        /// wide and the bottom row is 1.5 high. A zero or negative width or height gives an empty
        /// list.
        /// </summary>
        private void GetPageBreakPreviewCollection()
        {
            double width = 18.5;
            double height = 10.5;

            mPageBreakPreviewList = new List<PageBreakPreview>();
            for (double x = 0; x < mAreaSize.Width; x += width)
            {
                for (double y = 0; y < mAreaSize.Height; y += height)
                {
                    PointD topLeft = new PointD(mAreaSize.X + x, mAreaSize.Y + y);
                    SizeD widthHeight = new SizeD(Math.Min(width, mAreaSize.Width - x), Math.Min(height, mAreaSize.Height - y));
                    RectangleD rect = new RectangleD(topLeft, widthHeight);

                    mPageBreakPreviewList.Add(new PageBreakPreview(rect));
                }
            }
        }
    }

    #endregion
}
