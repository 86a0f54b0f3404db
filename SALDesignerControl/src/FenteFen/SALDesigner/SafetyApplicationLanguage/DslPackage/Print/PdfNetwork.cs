/*
 * Holds the page-space layout of one network swimlane and its function blocks and wired links for
 * PDF printing. The constructor converts the swimlane's bounding box, using its expanded size for
 * the height. Child collections start null and must be assigned before
 * CalculateCumulativeExpandHeigh runs. That method sums the extra height of every collapsed
 * swimlane listed earlier in the parent application. It then shifts the swimlane, each block, each
 * port and each link point down by that sum. This stands in for the Y offset the diagram would
 * otherwise apply to later networks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfNetwork : PdfCoordinateDiagram
    {
        #region Attributes

        private Network mNetwork;
        /// <summary>
        /// Offset in diagram units. It is converted with ConvertToXRectSize each time it is added
        /// to a page-space Y.
        /// </summary>
        private double mCumulativeExpandHeigh;
        private XRect mSwimlaneXRect;
        private PdfWiredLinks mWiredLinks;
        private PdfFunctionBlocks mFunctionBlocks;

        #endregion

        #region Properties

        public NetworkSwimLane Swimlane
        {
            get;
            set;
        }

        public PdfSafetyApplication Application
        {
            get { return Parent as PdfSafetyApplication; }
        }

        public Network Network
        {
            // Casts the swimlane's model element, so Swimlane must be non-null.
            get { return (Network)Swimlane.ModelElement; }
            set { mNetwork = value; }
        }

        public double CumulativeExpandHeigh
        {
            get
            {
                return mCumulativeExpandHeigh;
            }
            set
            {
                mCumulativeExpandHeigh = value;
            }
        }

        public XRect SwimlaneXRect
        {
            get
            {
                return mSwimlaneXRect;
            }
            set
            {
                 mSwimlaneXRect = value;
            }
        }

        public PdfWiredLinks WiredLinks
        {
            get
            {
                return mWiredLinks;
            }
            set
            {
                mWiredLinks = value;
            }
        }

        public PdfFunctionBlocks FunctionBlocks
        {
            get
            {
                return mFunctionBlocks;
            }
            set
            {
                mFunctionBlocks = value;
            }
        }

        public PdfNetwork(PdfSafetyApplication parent, NetworkSwimLane swimlane)
            : base(parent)
        {
            Swimlane = swimlane;

            Initialize();
        }


        private void Initialize()
        {
            mWiredLinks = null;
            mFunctionBlocks = null;

            // The height comes from ExpandSize rather than the bounding box, so the rectangle
            // spans the swimlane's expanded height.
            mSwimlaneXRect = new XRect(
                PdfPrintHelper.ConvertToXRectSize(Swimlane.AbsoluteBoundingBox.X),
                PdfPrintHelper.ConvertToXRectSize(Swimlane.AbsoluteBoundingBox.Y),
                PdfPrintHelper.ConvertToXRectSize(Swimlane.AbsoluteBoundingBox.Width),
                PdfPrintHelper.ConvertToXRectSize(Swimlane.ExpandSize(Swimlane).Height));
        }

        #endregion

        #region Children Implementation

        /// <summary>
        /// Links are listed before blocks. Either entry is null until its collection has been
        /// assigned.
        /// </summary>
        public override IEnumerable<PdfCoordinateDiagram> Children
        {
            get
            {
                return new List<PdfCoordinateDiagram>
                {
                    WiredLinks, FunctionBlocks
                };
            }
        }

        #endregion

        /*
         * The FB point of y coordinate is pre-calculate when printing with PDF.
         * The original coordinate will not be calculated while using PDF in printing.
         */
        #region PDF Y-coordinate

        public void CalculateCumulativeExpandHeigh()
        {
            // Parent must be a PdfSafetyApplication, or parentList is null and the next line
            // throws. If this network is not in Networks, IndexOf returns -1 and no offset
            // accumulates.
            var parentList = Parent as PdfSafetyApplication;
            var index = parentList.Networks.IndexOf(this);

            // Only networks before this one in the list contribute, and only those whose swimlane
            // is not expanded. Example: two earlier collapsed swimlanes with expanded heights 4
            // and 1.5 add 2.5 and 0, giving 2.5.
            for (var i = 0; i < index; i++)
            {
                var network = parentList.Networks[i];
                if (!network.Swimlane.IsExpanded)
                {
                    var expandHeigh = network.Swimlane.ExpandSize(network.Swimlane).Height;

                    // The following statement is because the default value of a new swimlane is 1.5
                    if (expandHeigh > 1.5)
                    {
                        // The sum is added onto the current field value, not reset. Because
                        // UpdateChildExpandHeigh also shifts relative to current Y values, this
                        // method should run once per layout.
                        mCumulativeExpandHeigh = mCumulativeExpandHeigh + expandHeigh - 1.5;
                    }
                }
            }

            // Runs after the sum is complete so that every child is shifted by the same final
            // offset.
            UpdateChildExpandHeigh();
        }

        /// <summary>
        /// Adds the converted offset to the Y of every stored rectangle and link point and leaves
        /// X, width and height unchanged. FunctionBlocks, WiredLinks and each block's three port
        /// collections must be non-null, or the foreach loops throw.
        /// </summary>
        private void UpdateChildExpandHeigh()
        {
            // Update the swimlane.
            mSwimlaneXRect = new XRect(
                SwimlaneXRect.X,
                SwimlaneXRect.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh),
                SwimlaneXRect.Width,
                SwimlaneXRect.Height);

            // Update the FB.
            foreach (PdfFunctionBlock fb in FunctionBlocks)
            {
                fb.FunctionBlockBaseShapeXRect = new XRect(
                    fb.FunctionBlockBaseShapeXRect.X,
                    fb.FunctionBlockBaseShapeXRect.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh),
                    fb.FunctionBlockBaseShapeXRect.Width,
                    fb.FunctionBlockBaseShapeXRect.Height);

                // Update the in port.
                foreach (PdfInPort inPort in fb.InPorts)
                {
                    inPort.InPortShapeXRect = new XRect(
                        inPort.InPortShapeXRect.X,
                        inPort.InPortShapeXRect.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh),
                        inPort.InPortShapeXRect.Width,
                        inPort.InPortShapeXRect.Height);
                }

                // Update the out port.
                foreach (PdfOutPort outPort in fb.OutPorts)
                {
                    outPort.OutPortShapeXRect = new XRect(
                        outPort.OutPortShapeXRect.X,
                        outPort.OutPortShapeXRect.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh),
                        outPort.OutPortShapeXRect.Width,
                        outPort.OutPortShapeXRect.Height);
                }

                // Update the parameter port.
                foreach (PdfParameterPort paramPort in fb.ParameterPorts)
                {
                    paramPort.ParamPortShapeXRect = new XRect(
                        paramPort.ParamPortShapeXRect.X,
                        paramPort.ParamPortShapeXRect.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh),
                        paramPort.ParamPortShapeXRect.Width,
                        paramPort.ParamPortShapeXRect.Height);
                }
            }

            // Update the wiredLink.
            foreach (PdfWiredLink wiredLink in WiredLinks)
            {
                // These points are already in page units (PdfWiredLink converts them), so only the
                // offset is converted here.
                var edgePoints = wiredLink.WiredLinkConnectorXRect;
                var edgePointCollection = new EdgePointCollection();

                // A link with fewer than two points keeps its existing collection unchanged.
                if (edgePoints == null || edgePoints.Count <= 1)
                {
                    continue;
                }

                // The first point is added only when i is 1, and each later point is added once.
                // The new collection therefore has the same count and order as the old one, each
                // point moved down by the offset.
                var fromEdgePoint = edgePoints[0];
                var toEdgePoint = new EdgePoint();
                for (var i = 1; i < edgePoints.Count; i++)
                {
                    toEdgePoint = edgePoints[i];

                    var line1 = fromEdgePoint.Point.X;
                    var line2 = fromEdgePoint.Point.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh);
                    var line3 = toEdgePoint.Point.X;
                    var line4 = toEdgePoint.Point.Y + PdfPrintHelper.ConvertToXRectSize(mCumulativeExpandHeigh);

                    if (i == 1)
                    {
                        var edgePoint11 = new EdgePoint { Point = new PointD(line1, line2) };
                        edgePointCollection.Add(edgePoint11);
                    }
                    var edgePoint21 = new EdgePoint { Point = new PointD(line3, line4) };
                    edgePointCollection.Add(edgePoint21);

                    fromEdgePoint = toEdgePoint;
                }

                // Update the wiredLink.
                wiredLink.WiredLinkConnectorXRect = edgePointCollection;
            }
        }

        #endregion
    }
}
