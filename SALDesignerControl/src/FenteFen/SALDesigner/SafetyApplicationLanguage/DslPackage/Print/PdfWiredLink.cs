/*
 * Converts one wired link connector's edge points into page units for PDF printing. The
 * constructor copies ConnectedFb from the parent PdfWiredLinks, so that parent must have it set
 * first. It then fills WiredLinkConnectorXRect from the connector's edge points. Each X and Y goes
 * through PdfPrintHelper.ConvertToXRectSize and point order is kept. A second branch handles links
 * that start at an out-port. PdfNetwork later moves these points down by its cumulative expand
 * height.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfWiredLink : PdfShapeElement
    {

        #region Attributes

        private WiredLink mWiredLink;
        /// <summary>
        /// The function block shape this link was collected for, taken from the parent at
        /// construction.
        /// </summary>
        private FunctionBlockBaseShape mConnectedFb;
        private EdgePointCollection mWiredLinkConnectorXRect;

        #endregion

        #region Properties

        public PdfWiredLinks PdfWiredLinks
        {
            get { return Parent as PdfWiredLinks; }
        }

        public WiredLinkConnector WiredLinkConnector
        {
            get;
            set;
        }

        public WiredLink WiredLink
        {
            // Casts the connector's model element. WiredLinkConnector must be non-null.
            get { return (WiredLink)WiredLinkConnector.ModelElement; }
            set { mWiredLink = value; }
        }

        public FunctionBlockBaseShape ConnectedFb
        {
            get
            {
                return mConnectedFb;
            }
            set
            {
                mConnectedFb = value;
            }
        }

        /// <summary>
        /// Despite the name, a list of page-unit points rather than a rectangle. It is empty when
        /// the connector has fewer than two points or starts at a port that is neither an in-port
        /// nor an out-port.
        /// </summary>
        public EdgePointCollection WiredLinkConnectorXRect
        {
            get
            {
                return mWiredLinkConnectorXRect;
            }
            set
            {
                mWiredLinkConnectorXRect = value;
            }
        }

        public PdfWiredLink(PdfWiredLinks parent, WiredLinkConnector connector)
            : base(parent)
        {
            WiredLinkConnector = connector;
            // Read once here. Changing the parent's ConnectedFb later does not update this link.
            mConnectedFb = parent.ConnectedFb;
            Initialize();
        }

        private void Initialize()
        {
            // The result is null when the from-shape's model element is not a FunctionBlockPort.
            // In that case neither branch runs and the collection stays empty.
            var fromShape = WiredLinkConnector.FromShape.ModelElement as FunctionBlockPort;
            var edgePoints = WiredLinkConnector.EdgePoints;
            mWiredLinkConnectorXRect = new EdgePointCollection();
            // Needs at least two points to form a segment. Otherwise the empty collection is kept.
            if (edgePoints != null && edgePoints.Count > 1)
            {
                // The first point is added only when i is 1, then each later point once. Example:
                // three source points give three converted points in the same order.
                if (fromShape is InPort)
                {
                    var fromEdgePoint = edgePoints[0];
                    var toEdgePoint = new EdgePoint();
                    for (var i = 1; i < edgePoints.Count; i++)
                    {
                        toEdgePoint = edgePoints[i];

                        var line1 = PdfPrintHelper.ConvertToXRectSize(fromEdgePoint.Point.X);
                        var line2 = PdfPrintHelper.ConvertToXRectSize(fromEdgePoint.Point.Y);
                        var line3 = PdfPrintHelper.ConvertToXRectSize(toEdgePoint.Point.X);
                        var line4 = PdfPrintHelper.ConvertToXRectSize(toEdgePoint.Point.Y);

                        if (i == 1)
                        {
                            var edgePoint11 = new EdgePoint { Point = new PointD(line1, line2) };
                            mWiredLinkConnectorXRect.Add(edgePoint11);
                        }
                        var edgePoint21 = new EdgePoint { Point = new PointD(line3, line4) };
                        mWiredLinkConnectorXRect.Add(edgePoint21);

                        fromEdgePoint = toEdgePoint;
                    }
                }
                else if (fromShape is OutPort)
                {
                    // The OutPort branch calls Reverse on the connector's points before running
                    // the same conversion loop as the InPort branch.
                    edgePoints.Reverse();
                    var fromEdgePoint = edgePoints[0];
                    var toEdgePoint = new EdgePoint();
                    for (var i = 1; i < edgePoints.Count; i++)
                    {
                        toEdgePoint = edgePoints[i];

                        var line1 = PdfPrintHelper.ConvertToXRectSize(fromEdgePoint.Point.X);
                        var line2 = PdfPrintHelper.ConvertToXRectSize(fromEdgePoint.Point.Y);
                        var line3 = PdfPrintHelper.ConvertToXRectSize(toEdgePoint.Point.X);
                        var line4 = PdfPrintHelper.ConvertToXRectSize(toEdgePoint.Point.Y);

                        if (i == 1)
                        {
                            var edgePoint11 = new EdgePoint { Point = new PointD(line1, line2) };
                            mWiredLinkConnectorXRect.Add(edgePoint11);
                        }
                        var edgePoint21 = new EdgePoint { Point = new PointD(line3, line4) };
                        mWiredLinkConnectorXRect.Add(edgePoint21);

                        fromEdgePoint = toEdgePoint;
                    }
                }
            }
        }

        #endregion
    }
}
