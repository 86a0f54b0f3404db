/*
 * Holds the page-space geometry of one function block shape for PDF printing. The constructor
 * takes the shape's absolute bounding box, converts each value with
 * PdfPrintHelper.ConvertToXRectSize, and stores the result as FunctionBlockBaseShapeXRect.
 * PdfNetwork later moves this rectangle down by the network's cumulative expand height. The in,
 * out and parameter port collections start as null and must be assigned by the caller before
 * Children or the network's Y update reads them. FunctionBlockBaseShapeWithPortSize widens the
 * stored rectangle by the port sizes to give the block's full printed extent.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Diagrams;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfFunctionBlock : PdfShapeElement
    {
         #region Attributes

        private FunctionBlockBase mFunctionBlockBase;
        private XRect mFunctionBlockBaseShapeXRect;
        private PdfInPorts mInPorts;
        private PdfOutPorts mOutPorts;
        private PdfParameterPorts mParameterPorts;

        #endregion

        #region Properties

        public PdfFunctionBlocks PdfFunctionBlocks
        {
            get { return Parent as PdfFunctionBlocks; }
        }

        /// <summary>
        /// In-port width (Item1) and out-port width (Item2), both in diagram units. A null value
        /// means no widening is applied in FunctionBlockBaseShapeWithPortSize.
        /// </summary>
        public System.Tuple<double, double> PortSize
        {
            get;
            set;
        }

        public FunctionBlockBaseShape FunctionBlockBaseShape
        {
            get;
            set;
        }

        /// <summary>
        /// The getter always casts the model element of FunctionBlockBaseShape, so
        /// FunctionBlockBaseShape must be set before this is read.
        /// </summary>
        public FunctionBlockBase FunctionBlockBase
        {
            get { return (FunctionBlockBase)FunctionBlockBaseShape.ModelElement; }
            set { mFunctionBlockBase = value; }
        }

        public XRect FunctionBlockBaseShapeXRect
        {
            get
            {
                return mFunctionBlockBaseShapeXRect;
            }
            set
            {
                mFunctionBlockBaseShapeXRect = value;
            }
        }

        public PdfInPorts InPorts
        {
            get
            {
                return mInPorts;
            }
            set
            {
                mInPorts = value;
            }
        }

        public PdfOutPorts OutPorts
        {
            get
            {
                return mOutPorts;
            }
            set
            {
                mOutPorts = value;
            }
        }

        public PdfParameterPorts ParameterPorts
        {
            get
            {
                return mParameterPorts;
            }
            set
            {
                mParameterPorts = value;
            }
        }

        #endregion

        #region Constructor

        public PdfFunctionBlock(PdfFunctionBlocks parent, FunctionBlockBaseShape fbBaseShape)
            : base(parent)
        {
            FunctionBlockBaseShape = fbBaseShape;

            Initialize();
        }

        private void Initialize()
        {
            mInPorts = null;
            mOutPorts = null;
            mParameterPorts = null;

            // Snapshot in page units taken at construction. Later changes to the shape's bounding
            // box do not reach this rectangle.
            mFunctionBlockBaseShapeXRect = new XRect(
                    PdfPrintHelper.ConvertToXRectSize(FunctionBlockBaseShape.AbsoluteBoundingBox.X),
                    PdfPrintHelper.ConvertToXRectSize(FunctionBlockBaseShape.AbsoluteBoundingBox.Y),
                    PdfPrintHelper.ConvertToXRectSize(FunctionBlockBaseShape.AbsoluteBoundingBox.Width),
                    PdfPrintHelper.ConvertToXRectSize(FunctionBlockBaseShape.AbsoluteBoundingBox.Height));
        }

        #endregion

        #region Children Implementation

        /// <summary>
        /// A new list is built on each read. It holds null entries for any port collection that has
        /// not been assigned yet.
        /// </summary>
        public override IEnumerable<PdfCoordinateDiagram> Children
        {
            get 
            {
                return new List<PdfCoordinateDiagram>
                {
                      InPorts, OutPorts, ParameterPorts
                };
            }
        }

        public XRect FunctionBlockBaseShapeWithPortSize
        {
            set
            {
            }
            get
            {
                // When PortSize is null, both widths fall back to 0 and the result equals the
                // stored rectangle.
                double inPortWithPortSize = PortSize == null ? 0 : PortSize.Item1;
                double outPortWithPortSize = PortSize == null ? 0 : PortSize.Item2;

                // X moves left by the in-port width only when it is positive, while the width
                // always grows by both port widths. Example: say the converted in and out widths
                // are 5 and 3 and the rectangle is X=10, W=40. The result is X=5, W=48. With X=0
                // the result is X=0, W=48.
                return new XRect(
                    mFunctionBlockBaseShapeXRect.X > 0
                        ? mFunctionBlockBaseShapeXRect.X - PdfPrintHelper.ConvertToXRectSize(inPortWithPortSize)
                        : mFunctionBlockBaseShapeXRect.X,
                    mFunctionBlockBaseShapeXRect.Y,
                    mFunctionBlockBaseShapeXRect.Width +
                        PdfPrintHelper.ConvertToXRectSize(inPortWithPortSize) +
                        PdfPrintHelper.ConvertToXRectSize(outPortWithPortSize),
                    mFunctionBlockBaseShapeXRect.Height);
            }
        }

        #endregion
    }
}
