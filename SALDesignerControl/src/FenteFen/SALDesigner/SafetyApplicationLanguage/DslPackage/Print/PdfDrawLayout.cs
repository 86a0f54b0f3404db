/*
 * Renders one region of a safety application diagram into PDF graphics: network headers, function
 * block boxes with their in, out and parameter ports, and wire segments. All drawing happens in
 * the constructor. It walks each network and draws its header, then its function blocks, then its
 * wired links, so the header position saved in mNetworkTop is in place before that network's wires
 * use it. Every diagram coordinate becomes a local one by subtracting the origin of mXRect.
 * SetPortNameWidth runs for each function block before its ports are drawn, and the three port
 * methods share the width it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfDrawLayout
    {
        /// <summary>
        /// Local top-left of the most recently drawn network header; DrawWiredLink uses its X or Y
        /// in place of any negative wire coordinate.
        /// </summary>
        private XPoint mNetworkTop;
        /// <summary>
        /// Resource table taken from the document; here it supplies the delimiter text for scaling
        /// blocks.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager mResources;
        #region Fields

        /// <summary>
        /// Maximum width for port name text, recomputed by SetPortNameWidth for each function block
        /// and read by all three port drawing methods.
        /// </summary>
        private double _portNameWidth;
        private XForm mXForm;
        private XGraphics mGfx;
        /// <summary>
        /// Region being printed; its X and Y are subtracted from every diagram coordinate, so a
        /// shape at X 120 in a region starting at X 100 lands at 20.
        /// </summary>
        private XRect mXRect;        
        private SafetyProjectDocument mSafetyProjectDocument;
        /// <summary>
        /// Starts empty here and is exposed through PdfPageLinks.
        /// </summary>
        private List<PdfLinkBase> mPdfPageLinks;
        #endregion Fields

        #region Constructors
        //  constructor
        public PdfDrawLayout(XForm xform, XGraphics gfx, XRect xrect
            , SafetyProjectDocument safetyProjectDocument, PdfSafetyApplication pdfSafety)
        {
            this.mXForm = xform;
            this.mGfx = gfx;
            this.mXRect = xrect;
            this.mSafetyProjectDocument = safetyProjectDocument;
            // Resources are taken before the drawing loop because parameter ports of scaling
            // blocks read them while the loop runs.
            this.mResources = mSafetyProjectDocument.Resources;
            this.mPdfPageLinks = new List<PdfLinkBase>();

            // Callers get a finished drawing as soon as the object exists, since nothing is drawn
            // after construction.
            foreach (var pdfSafetyNetwork in pdfSafety)
            {
                this.DrawNetwork(pdfSafetyNetwork);
                foreach (var pdfFb in pdfSafetyNetwork.FunctionBlocks)
                {
                    this.DrawFunctionBlockBase(pdfFb);
                }
                foreach (var pdfWired in pdfSafetyNetwork.WiredLinks)
                {
                    this.DrawWiredLink(pdfWired);
                }
            }
        }

        #endregion Constructors

        #region Properties

        public XForm XForm
        {
            get 
            { 
                return this.mXForm; 
            }
            set 
            { 
                this.mXForm = value; 
            }
        }

        public XGraphics Gfx
        {
            get 
            { 
                return this.mGfx; 
            }
            set 
            {
                this.mGfx = value; 
            }
        }

        public XRect XRect
        {
            get 
            { 
                return this.mXRect; 
            }
            set 
            { 
                this.mXRect = value; 
            }
        }
        public SafetyProjectDocument SafetyProjectDocument
        {
            get
            {
                return this.mSafetyProjectDocument;
            }
            set
            {
                this.mSafetyProjectDocument = value;
            }
        }

        public List<PdfLinkBase> PdfPageLinks
        {
            get
            {
                return this.mPdfPageLinks;
            }
            set
            {
                this.mPdfPageLinks = value;
            }
        }
        
        #endregion Properties

        #region Methods
        /// <summary>
        /// Writes the network name at the swimlane's local top-left and draws a horizontal line
        /// from there to the right end. Negative local coordinates are clamped to 0, so a swimlane
        /// at X 80 in a region starting at 100 gives -20 and is drawn at 0. A null network draws
        /// nothing and leaves mNetworkTop unchanged.
        /// </summary>
        private void DrawNetwork(PdfNetwork pdfNet)
        {
            if (pdfNet != null)
            {
                XFont fontNetwork = new XFont("Arial", 5, XFontStyle.Regular);
                XStringFormat formatNetwork = new XStringFormat();
                double netWorldXRectX = pdfNet.SwimlaneXRect.X - mXRect.X;
                double netWorldXRectY = pdfNet.SwimlaneXRect.Y - mXRect.Y;
                // The right end is the swimlane's right edge taken without subtracting the region
                // origin, and it is clamped at 0 like the start point.
                double netWorldXRectRight = (pdfNet.SwimlaneXRect.X + pdfNet.SwimlaneXRect.Width);
                netWorldXRectX = (netWorldXRectX < 0) ? 0 : netWorldXRectX;
                netWorldXRectY = (netWorldXRectY < 0) ? 0 : netWorldXRectY;
                netWorldXRectRight = (netWorldXRectRight < 0) ? 0 : netWorldXRectRight;
                mGfx.DrawString(pdfNet.Network.NetworkName, fontNetwork, XBrushes.Black, new XPoint(netWorldXRectX, netWorldXRectY), formatNetwork);
                this.mGfx.DrawLine(new XPen(XColors.Black, 1), new XPoint(netWorldXRectX, netWorldXRectY), new XPoint(netWorldXRectRight, netWorldXRectY));
                this.mNetworkTop = new XPoint(netWorldXRectX, netWorldXRectY);
            }
        }

        /// <summary>
        /// Draws a box shifted 5 left of the shape, 2 narrower and 5 shorter, filled with
        /// half-transparent gold and outlined. The type name and instance name go at the top left
        /// and the execution order at the top right. Every in, out and parameter port of the block
        /// is drawn afterwards.
        /// </summary>
        private void DrawFunctionBlockBase(PdfFunctionBlock pdfFb)
        {
            //  fb rectangle & instance name section
            XFont fontFunctionBlockBase = new XFont("Arial", 5, XFontStyle.Regular);
            XStringFormat formatFormatFunctionBlockBase = new XStringFormat();
            XPen penPort = new XPen(XColors.Black, 1);

            int margin = 1;
            double x = pdfFb.FunctionBlockBaseShapeXRect.X - mXRect.X - 5;
            double y = pdfFb.FunctionBlockBaseShapeXRect.Y - mXRect.Y;
            double width = pdfFb.FunctionBlockBaseShapeXRect.Width - 2;
            double height = pdfFb.FunctionBlockBaseShapeXRect.Height - 5;

            // function block shape
            XSolidBrush xBrush = new XSolidBrush(XColor.FromArgb(128, XColors.Gold));
            this.mGfx.DrawRectangle(xBrush, new XRect(x, y, width, height));
            this.mGfx.DrawRectangle(penPort, new XRect(x, y, width, height));

            formatFormatFunctionBlockBase.Alignment = XStringAlignment.Near;
            formatFormatFunctionBlockBase.LineAlignment = XLineAlignment.Near;
            string functionBlockTypeName = string.Empty;

            // User blocks get their type name from GetUserFunctionNameValue and plain blocks use
            // the function name; any other kind keeps an empty type name.
            if (pdfFb.FunctionBlockBase is UserFunctionBlock)
            {
                //Create a new UserFunctionBlockResolver, because otherwise we will always get the UserFunctionBlock from the DiagramDocument
                if (((UserFunctionBlock)pdfFb.FunctionBlockBase).UserFunctionBlock.Network.SafetyApplication.UserFunctionBlockResolver == null)
                {
                    ((UserFunctionBlock)pdfFb.FunctionBlockBase).UserFunctionBlock.Network.SafetyApplication.UserFunctionBlockResolver = new UserFunctionBlockResolver(SafetyProjectDocument.SafetyProjectNode);
                }
                functionBlockTypeName = ((UserFunctionBlock)pdfFb.FunctionBlockBase).GetUserFunctionNameValue();
            }
            else if (pdfFb.FunctionBlockBase is FunctionBlock)
            {
                functionBlockTypeName = ((FunctionBlock)pdfFb.FunctionBlockBase).FunctionBlock.FunctionName;
            }
            // With Near alignment the type name is anchored by its top-left corner, 2 in from the
            // box corner; the instance name sits 6 lower.
            this.mGfx.DrawString(functionBlockTypeName, fontFunctionBlockBase, XBrushes.Black,
                new XPoint(x + (margin * 2), y + (margin * 2)), formatFormatFunctionBlockBase);

            this.mGfx.DrawString(pdfFb.FunctionBlockBase.InstanceName, fontFunctionBlockBase, XBrushes.Black,
                new XPoint(x + (margin * 2), y + (margin * 8)), formatFormatFunctionBlockBase);

            // Far alignment anchors the execution order by its bottom-right corner, so it ends 2
            // left of the box's right edge and 7 below its top.
            formatFormatFunctionBlockBase.Alignment = XStringAlignment.Far;
            formatFormatFunctionBlockBase.LineAlignment = XLineAlignment.Far;
            this.mGfx.DrawString(pdfFb.FunctionBlockBase.GetDisplayOrderOfExecutionValue(), fontFunctionBlockBase, XBrushes.Black,
                new XPoint(x + width - (margin * 2), y + (margin * 7)), formatFormatFunctionBlockBase);

            // Must run before the port loops, because they read the width it stores.
            this.SetPortNameWidth(pdfFb, width);

            //  in ports
            foreach (var pdfInPort in pdfFb.InPorts)
            {
                this.DrawInPort(pdfInPort);
            }
            //  out ports
            foreach (var pdfOutPort in pdfFb.OutPorts)
            {
                this.DrawOutPort(pdfOutPort);
            }
            //  parameter ports
            foreach (var pdfParameterPort in pdfFb.ParameterPorts)
            {
                this.DrawParameterPort(pdfParameterPort);
            }
        }

        /// <summary>
        /// Draws the first line of the port name on a background chosen by
        /// GetConnectableFilterBrush. It then adds channel marks from the block's input settings, a
        /// red dot for make-contact inputs, and the assigned variable to the left of the port.
        /// </summary>
        private void DrawInPort(PdfInPort pdfInp)
        {
            XFont fontPort = new XFont("Arial", 5, XFontStyle.Regular);
            XStringFormat formatPort = new XStringFormat();

            double xPortName = pdfInp.InPortShapeXRect.X - this.mXRect.X;
            double yPortName = pdfInp.InPortShapeXRect.Y - this.mXRect.Y - 2;

            double xAssignedVariables = pdfInp.InPortShapeXRect.X - this.mXRect.X - 5;
            double yAssignedVariables = pdfInp.InPortShapeXRect.Y - this.mXRect.Y + 3;

            //  in port name
            double yWired = yPortName - 1;
            formatPort.Alignment = XStringAlignment.Near;
            formatPort.LineAlignment = XLineAlignment.Near;
            // Only the first line of the split name is drawn. Its measured width sizes the
            // background rectangle and places the channel sketch. When the split is empty, neither
            // the name nor any channel mark is drawn.
            IList<string> sa1 = this.mSafetyProjectDocument.PdfStringInfos.SplitByLength(fontPort, this.Gfx, ((FunctionBlockPort)pdfInp.InPort).PortName, _portNameWidth);
            XSize sz1 = (sa1.Count > 0) ? this.mSafetyProjectDocument.PdfStringInfos.GetTextSize(fontPort, this.Gfx, sa1[0]) : new XSize(0, 0);
            double wPortName = sz1.Width;
            if (sa1.Count > 0)
            {
                this.mGfx.DrawRectangle(GetConnectableFilterBrush(pdfInp.InPort), new XRect(xPortName, yWired, wPortName, 5));
                this.mGfx.DrawString(sa1[0], fontPort, XBrushes.Black, new XPoint(xPortName, yWired), formatPort);

                if (pdfInp.InPort.FunctionBlock != null)
                {
                    IInPortSettings settings = pdfInp.InPort.FunctionBlock.GetIInPortSettings(pdfInp.InPort) as IInPortSettings;
                    // Settings are reloaded so the channel and contact flags reflect the current
                    // state before they are read.
                    settings.ReloadCurrentState();

                    if (settings.IsActivatedTwoChannel)
                    {
                        InPort master = pdfInp.InPort.GetMaster();

                        // A port with no master is itself the master, and its line bends down to
                        // the right, ending 10.2 below the name. A slave's line bends up, ending
                        // 1.2 below the name, and is labelled with the master's discrepancy time.
                        if (master == null)
                        {
                            // We are the master
                            master = pdfInp.InPort;

                            // Sketch
                            XPoint p1 = new XPoint(xPortName - 2, yWired + 6);
                            XPoint p2 = new XPoint(xPortName + wPortName + 5, yWired + 6);
                            XPoint p3 = new XPoint(xPortName + wPortName + 10.7, yWired + 10.2);

                            this.Gfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Black), 1), p1, p2);
                            this.Gfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Black), 1), p2, p3);
                        }
                        else
                        {
                            // Sketch
                            XPoint p1 = new XPoint(xPortName - 2, yWired + 6);
                            XPoint p2 = new XPoint(xPortName + wPortName + 5, yWired + 6);
                            XPoint p3 = new XPoint(xPortName + wPortName + 10.7, yWired + 1.2);

                            this.Gfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Black), 1), p1, p2);
                            this.Gfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Black), 1), p2, p3);

                            XPoint pDiscrep = new XPoint(p3.X + 4, yWired - 2);
                            mGfx.DrawString(master.DiscrepancyTime, fontPort, XBrushes.Black, pDiscrep, formatPort);
                        }
                    }
                    else if (settings.IsActivatedSingleChannel)
                    {
                        // Sketch
                        XPoint p1 = new XPoint(xPortName - 2, yWired + 6);
                        XPoint p2 = new XPoint(xPortName + wPortName + 5, yWired + 6);

                        this.Gfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Black), 1), p1, p2);
                    }

                    // This check is separate from the channel mode, so single-channel and
                    // two-channel inputs can both get the dot.
                    if (settings.IsMakeContact)
                    {
                        // Red sensor input
                        this.Gfx.DrawEllipse(XPens.Black, XBrushes.Red, new XRect(xPortName - 4, yPortName + 3, 4, 4));
                    }
                }


            }
            //assigned variables
            formatPort.Alignment = XStringAlignment.Far;
            formatPort.LineAlignment = XLineAlignment.Far;
            // The variable is split at width 100 and only the first line is shown, with "..."
            // added when more lines exist. Far alignment makes the text end at the point 5 left of
            // and 3 below the port's corner.
            IList<string> s = this.mSafetyProjectDocument.PdfStringInfos.SplitVariableByLength(fontPort, mGfx, ((FunctionBlockPort)pdfInp.InPort).AssignedVariable, 100);
            if (s.Count > 0)
            {
                string firstLine = s[0];
                if (s.Count > 1)
                {
                    firstLine += "...";
                }
                this.mGfx.DrawString(firstLine, fontPort, XBrushes.Black,
                    new XPoint(xAssignedVariables, yAssignedVariables), formatPort);
            }
        }


        /// <summary>
        /// Writes the port name so it ends 3 right and 4 below the port's local corner. The
        /// assigned variable starts 7 right and 2 above that corner and is cut to one line, with
        /// "..." added when it is longer.
        /// </summary>
        private void DrawOutPort(PdfOutPort pdfOutp)
        {
            XFont fontPort = new XFont("Arial", 5, XFontStyle.Regular);
            XStringFormat formatPort = new XStringFormat();
            // out port name
            double xPortName = pdfOutp.OutPortShapeXRect.X - this.mXRect.X + 3;
            double yPortName = pdfOutp.OutPortShapeXRect.Y - this.mXRect.Y + 4;
            // out assigned variables
            double xAssignedVariables = pdfOutp.OutPortShapeXRect.X - this.mXRect.X + 7;
            double yAssignedVariables = pdfOutp.OutPortShapeXRect.Y - this.mXRect.Y - 2;

            //  out port name
            formatPort.Alignment = XStringAlignment.Far;
            formatPort.LineAlignment = XLineAlignment.Far;
            // The name is cut to the first line that fits _portNameWidth; nothing is drawn for an
            // empty split.
            IList<string> s = this.mSafetyProjectDocument.PdfStringInfos.SplitByLength(
                fontPort, this.Gfx, ((FunctionBlockPort)pdfOutp.OutPort).PortName, _portNameWidth);
            XSize sz = (s.Count > 0) ? this.mSafetyProjectDocument.PdfStringInfos.GetTextSize(fontPort, this.Gfx, s[0]) : new XSize(0, 0);
            if (s.Count > 0)
            {
                this.mGfx.DrawString(s[0], fontPort, XBrushes.Black,
                new XPoint(xPortName, yPortName), formatPort);
            }
            //assigned variables
            formatPort.Alignment = XStringAlignment.Near;
            formatPort.LineAlignment = XLineAlignment.Near;
            IList<string> assignedVariableLines = this.mSafetyProjectDocument.PdfStringInfos.SplitVariableByLength(fontPort, this.mGfx, ((FunctionBlockPort)pdfOutp.OutPort).AssignedVariable, 100);
            if (assignedVariableLines.Count > 0)
            {
                string firstLine = assignedVariableLines[0];
                if (assignedVariableLines.Count > 1)
                {
                    firstLine += "...";
                }
                this.mGfx.DrawString(firstLine, fontPort, XBrushes.Black,
                    new XPoint(xAssignedVariables, yAssignedVariables), formatPort);
            }
        }

        /// <summary>
        /// Writes the parameter name centred on the port's local corner and its timing 7 below it.
        /// Before drawing, the point is shifted by fixed amounts that depend on the owning block's
        /// domain class and the port number. Nothing is drawn when the name splits into no lines.
        /// </summary>
        private void DrawParameterPort(PdfParameterPort pdfParamp)
        {
            XFont fontPort = new XFont("Arial", 5, XFontStyle.Regular);
            XStringFormat formatPort = new XStringFormat();
            double xParameterPort = pdfParamp.ParamPortShapeXRect.X - this.mXRect.X;
            double yParameterPort = pdfParamp.ParamPortShapeXRect.Y - this.mXRect.Y;

            //  parameter port
            formatPort.Alignment = XStringAlignment.Center;
            formatPort.LineAlignment = XLineAlignment.Center;

            // PortName
            IList<string> s = this.mSafetyProjectDocument.PdfStringInfos.SplitVariableByLength(fontPort, this.Gfx, ((FunctionBlockPort)pdfParamp.ParameterPort).PortName, _portNameWidth);

            // The exact domain class id of the owning block selects which offset rules apply; at
            // most one branch runs.
            Guid pdfParampFb = ((FunctionBlockPort)pdfParamp.ParameterPort).FbBase.GetDomainClass().Id;
            if (pdfParampFb == FBScalingBase.DomainClassId)
            {
                // For the sensor port a delimiter is written 12 below and the name moves 5 down; a
                // port at Y 50 puts the delimiter at 62 and the name at 55.
                if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBScalingBase.enumFBScaling.FSV_PortID.FSV_P_sensor)
                {
                    // Add delimiter
                    this.mGfx.DrawString(mResources.GetString("PDF_FBScaling_Delimiter"), fontPort, XBrushes.Black,
                        new XPoint(xParameterPort, yParameterPort + 12), formatPort);
                    yParameterPort += 5;
                }
                else if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBScalingBase.enumFBScaling.FSV_PortID.FSV_P_proofTest)
                {
                    // The proof test name moves 35 left and 2 up.
                    xParameterPort -= 35;
                    yParameterPort -= 2;
                }
            }
            else if(pdfParampFb == FBCamMonitorBase.DomainClassId)
            {
                // For this block, every port numbered at or after FSV_P_ControlSpeed moves up 7.
                if(((FunctionBlockPort)pdfParamp.ParameterPort).PortNum >= (int)FBCamMonitorBase.enumFBCamMonitor.FSV_PortID.FSV_P_ControlSpeed)
                {
                    yParameterPort -= 7;
                }
            }
            else if(pdfParampFb == FBSBTBase.DomainClassId)
            {
                if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSBTBase.enumFBSBT.FSV_PortID.FSV_P_speedRelationMode)
                {
                    yParameterPort -= 6;
                }
            }
            else if (pdfParampFb == FBSLPBase.DomainClassId)
            {
                // These rules apply only when the name has a line to draw: input select and
                // condition ports move up 7, and settings and ventilation ports move left 20.
                if (s.Count > 0)
                {
                    if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_inputSelect_minus
                        || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_inputSelect_plus
                        || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_slpCondition_feedback
                        || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_slpCondition_input)
                    {
                        yParameterPort -= 7;
                    }
                    else if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_settings_minus
                        || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_settings_plus
                        || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBSLPBase.enumFBSLP.FSV_PortID.FSV_P_ventilation)
                    {
                        xParameterPort -= 20;
                    }
                }
            }
            else if(pdfParampFb == FBMutingBase.DomainClassId)
            {
                if (((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBMutingBase.enumFBMuting.FSV_PortID.FSV_P_enlightening_lamp
                    || ((FunctionBlockPort)pdfParamp.ParameterPort).PortNum == (int)FBMutingBase.enumFBMuting.FSV_PortID.FSV_P_sensor_faults)
                {
                    // The two listed muting ports drop 110 below their shape.
                    yParameterPort += 110;
                }
            }
            else if(pdfParampFb == FBTwohandBase.DomainClassId)
            {
                // Every parameter port of this block shifts right 15.
                xParameterPort += 15;
            }
           
            if (s.Count > 0)
            {
                this.mGfx.DrawString(s[0], fontPort, XBrushes.Black, new XPoint(xParameterPort, yParameterPort), formatPort);

                // Scaling blocks draw the timing from the port's original point, so a port at Y 50
                // gets its timing at 57 whatever offset the name received.
                if (pdfParampFb == FBScalingBase.DomainClassId)
                {
                    xParameterPort = pdfParamp.ParamPortShapeXRect.X - this.mXRect.X;
                    yParameterPort = pdfParamp.ParamPortShapeXRect.Y - this.mXRect.Y;
                }

                // Timing
                this.mGfx.DrawString(pdfParamp.ParameterPort.Timing, fontPort, XBrushes.Black, new XPoint(xParameterPort, yParameterPort + 7), formatPort);
            }
           
        }
 
        /// <summary>
        /// Draws the connector as half-transparent gray segments between consecutive edge points; a
        /// null or single-point list draws nothing. A negative local coordinate is replaced by the
        /// matching coordinate of mNetworkTop, taken from the most recently drawn network header.
        /// </summary>
        private void DrawWiredLink(PdfWiredLink pdfWired)
        {
            var edgePoints = pdfWired.WiredLinkConnectorXRect;
            if ((edgePoints != null) && (edgePoints.Count > 1))
            {
                Microsoft.VisualStudio.Modeling.Diagrams.EdgePoint previousEdgePoint = edgePoints[0];
                Microsoft.VisualStudio.Modeling.Diagrams.EdgePoint currentEdgePoint = new Microsoft.VisualStudio.Modeling.Diagrams.EdgePoint();

                // Draw wired
                for (int i = 1; i < edgePoints.Count; i++)
                {
                    currentEdgePoint = edgePoints[i];
                    double x1_1 = previousEdgePoint.Point.X - this.mXRect.X;
                    double y1_1 = previousEdgePoint.Point.Y - this.mXRect.Y;
                    double x2_1 = currentEdgePoint.Point.X - this.mXRect.X;
                    double y2_1 = currentEdgePoint.Point.Y - this.mXRect.Y;
                    x1_1 = (x1_1 < 0) ? this.mNetworkTop.X : x1_1;
                    y1_1 = (y1_1 < 0) ? this.mNetworkTop.Y : y1_1;
                    x2_1 = (x2_1 < 0) ? this.mNetworkTop.X : x2_1;
                    y2_1 = (y2_1 < 0) ? this.mNetworkTop.Y : y2_1;
                    // A segment is skipped when both of its X values end up exactly 0.
                    if (!((x1_1 == 0) && (x2_1 == 0)))
                    {
                        this.mGfx.DrawLine(new XPen(XColor.FromArgb(128, XColors.Gray), 1), new XPoint(x1_1, y1_1), new XPoint(x2_1, y2_1));
                    }
                    previousEdgePoint = currentEdgePoint;
                }
            }
        }
        #endregion Methods

        /// <summary>
        /// Builds new resolvers on every call and looks up the alias device IOs connected to the
        /// port. Zero IOs, several IOs, or one IO on another device kind leave the brush at
        /// XColor.Empty.
        /// </summary>
        private XSolidBrush GetConnectableFilterBrush(FunctionBlockPort port)
        {
            XSolidBrush brush = new XSolidBrush(XColor.Empty);

            var globalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectDocument.SafetyProjectNode);
            var aliasDeviceResolver = new AliasDeviceIoUsageResolver(mSafetyProjectDocument.SafetyProjectNode);
            var aliasDeviceIOs = port.GetConnectedIAliasDeviceIOs(aliasDeviceResolver, globalVariableReferenceResolver).ToList();
            var testIoSet = aliasDeviceIOs.Count == 1 ? aliasDeviceIOs.FirstOrDefault() : null;

            // If there is only one single IO and this is a StandardAlias Device
            // Then this port should be colored 
            if (testIoSet != null && testIoSet.AliasDevice is StandardAliasDevice)
            {
                brush = new XSolidBrush(XColors.LightBlue);
            }

            return brush;
        }

        /// <summary>
        /// For user function blocks the block width is shared among the port kinds present; width
        /// 90 with in and out ports but no parameter ports gives 45. Other blocks keep 100, and so
        /// does a user block with no ports.
        /// </summary>
        private void SetPortNameWidth(PdfFunctionBlock pdfFb, double functionBlockWidth)
        {
            // Assume that 100 is enough ( for Muting, the displayed name is TransverseRef )
            _portNameWidth = 100;

            // Otherwise for Safe Functions we do not have such strings - we can split what is available
            int portsCount = 0;
            if (pdfFb.InPorts.Count > 0) portsCount++;
            if (pdfFb.OutPorts.Count > 0) portsCount++;
            if (pdfFb.ParameterPorts.Count > 0) portsCount++;

            if (pdfFb.FunctionBlockBase.GetDomainClass().Id == UserFunctionBlockBase.DomainClassId)
            {
                _portNameWidth = (portsCount > 0) ? functionBlockWidth / portsCount : 100;
            }
        }
    }
}
