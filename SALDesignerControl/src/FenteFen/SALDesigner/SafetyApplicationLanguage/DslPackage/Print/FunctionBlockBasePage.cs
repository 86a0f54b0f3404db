/*
 * Lays out one function block as a drawing on a landscape PDF page: a box centred on x = 421,
 * input port stubs and names on the left, output stubs and names on the right, and parameter names
 * and timings stacked in the middle. Link text is drawn beside connected ports and also recorded
 * as clickable areas in PdfPageLinks. The factory picks a user-block or standard-block page. The
 * protected constructor stores the block and computes the box width, which is cached per key in
 * the document's shared PdfImageInfos dictionary. DrawImage reads PortNum, the Min/Max index
 * ranges and Rect, so these need to be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Function block base page
    /// </summary>
    public class FunctionBlockBasePage : PdfPageBase
    {
        #region Property

        /// <summary>
        /// Function block size
        /// </summary>
        protected int FunctionBlockSize { get; set; }

        /// <summary>
        /// Function block base
        /// </summary>
        public FunctionBlockBase FunctionBlockBase { get; set; }

        /// <summary>
        /// Port number
        /// </summary>
        public int PortNum { get; set; }

        /// <summary>
        /// Minimum value
        /// </summary>
        public int MinI { get; set; }

        /// <summary>
        /// Maximum value
        /// </summary>
        public int MaxI { get; set; }

        /// <summary>
        /// Minimum value
        /// </summary>
        public int MinO { get; set; }

        /// <summary>
        /// Maximum value
        /// </summary>
        public int MaxO { get; set; }

        /// <summary>
        /// Minimum value
        /// </summary>
        public int MinP { get; set; }

        /// <summary>
        /// Maximum value
        /// </summary>
        public int MaxP { get; set; }

        /// <summary>
        /// Safety functione rectangle drawing info
        /// Item1 : Discrepancy time point draw flag
        /// Item2 : Activated two channel flag
        /// </summary>
        public Tuple<bool, bool> Rect { get; set; }

        /// <summary>
        /// Function block rectnagle drawing infos
        /// </summary>
        public static Tuple<bool, bool>[] Rects = new Tuple<bool, bool>[]
        {
            new Tuple<bool, bool>(false, false),
            new Tuple<bool, bool>(false, true),
            new Tuple<bool, bool>(true, true),
            new Tuple<bool, bool>(true, false),
        };

        #endregion Property

        #region Constructor

        /// <summary>
        ///  Parameterized Constructor
        /// </summary>
        /// <param name="safetyProjectDocument">SafetyProjectDocument</param>
        /// <param name="fb">FunctionBlockBase</param>
        /// <param name="orientation">PageOrientation</param>
        protected FunctionBlockBasePage(SafetyProjectDocument safetyProjectDocument, FunctionBlockBase fb, PageOrientation orientation)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            // Function block
            FunctionBlockBase = fb;
            // The page is labelled with the block's instance name.
            PageInfo = FunctionBlockBase.InstanceName;

            // Runs after FunctionBlockBase is stored because the width is measured from its port
            // names. A width of 0 later makes DrawImage draw the 'no external port' text instead
            // of ports.
            FunctionBlockSize = GetFunctionBlockSizeInfo(this.FunctionBlockBase, this.Gfx);
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="safetyProjectDocument">SafetyProjectDocument</param>
        /// <param name="document">PdfDocument</param>
        /// <param name="orientation">PageOrientation</param> 
        public FunctionBlockBasePage(SafetyProjectDocument safetyProjectDocument, PdfDocument document, PageOrientation orientation)
            : base(safetyProjectDocument, document, orientation)
        {
        }

        #endregion Constructor

        /// <summary>
        /// Factory method
        /// </summary>
        /// <param name="safetyProjectDocument">SafetyProjectDocument</param>
        /// <param name="fb">FunctionBlockBase</param>
        /// <returns>FunctionBlockBasePage</returns>
        public static FunctionBlockBasePage FactoryMethod(SafetyProjectDocument safetyProjectDocument, FunctionBlockBase fb)
        {
            // Only UserFunctionBlock instances get a UserFunctionBlockPage. Every other block, of
            // any type, gets a FunctionBlockPage, and both use landscape orientation.
            if (fb is UserFunctionBlock)
            {
                return new UserFunctionBlockPage(safetyProjectDocument, fb, PageOrientation.Landscape);
            }
            else
            {
                return new FunctionBlockPage(safetyProjectDocument, fb, PageOrientation.Landscape);
            }
        }

        /// <summary>
        ///  Get function block size information
        /// </summary>
        /// <param name="fb">FunctionBlockBase</param>
        /// <param name="gfx">XGraphics</param>
        /// <returns>Size value</returns>
        protected int GetFunctionBlockSizeInfo(FunctionBlockBase fb, XGraphics gfx)
        {
            // The initial -1 is overwritten by TryGetValue's out parameter, which is 0 on a miss,
            // and then by the computed width.
            int width = -1;
            // A block that is neither FunctionBlock nor UserFunctionBlock keeps Guid.Empty, so all
            // such blocks share one cache entry.
            Guid domainClassId = Guid.Empty;

            if (fb is FunctionBlock)
            {
                // Standard blocks are keyed by their domain class, so every instance of one class
                // reuses the first instance's width.
                domainClassId = ((FunctionBlock)fb).GetDomainClass().Id;
            }
            else if (fb is UserFunctionBlock)
            {
                // User blocks are keyed by their own Id, so each user block gets its own cached
                // width.
                domainClassId = ((UserFunctionBlock)fb).Id;
            }

            // Decide whether info is in pdf image infos
            if (!SafetyProjectDocument.PdfImageInfos.DomainClassToFunctionBlockSizeInfo.TryGetValue(domainClassId, out width))
            {
                // The same Arial 8 regular font is used for drawing in DrawImage, so the measured
                // widths match the drawn text.
                XFont font = new XFont("Arial", 8, XFontStyle.Regular);

                // Takes the widest input name. Math.Max returns a double here and Convert.ToInt32
                // rounds it to the nearest integer.
                int in_width = 0;
                foreach (InPort port in fb.InPorts)
                {
                    XSize size = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, port.PortName);
                    in_width = Convert.ToInt32(Math.Max(in_width, size.Width));
                }
                // The 15-point padding is added only when some input name has nonzero width, so a
                // side with no ports adds nothing.
                if (in_width > 0)
                {
                    in_width += 15;
                }

                // Same measurement for the output names.
                int out_width = 0;
                foreach (OutPort port in fb.OutPorts)
                {
                    XSize size = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, port.PortName);
                    out_width = Convert.ToInt32(Math.Max(out_width, size.Width));
                }
                if (out_width > 0)
                {
                    out_width += 15;
                }
                // Same measurement for the parameter names.
                int param_width = 0;
                foreach (ParameterPort port in fb.ParameterPorts)
                {
                    XSize size = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, port.PortName);
                    param_width = Convert.ToInt32(Math.Max(param_width, size.Width));
                }
                if (param_width > 0)
                {
                    param_width += 15;
                }

                // Example: a widest input of 40 becomes 55, a widest output of 30 becomes 45, and
                // no parameters gives 0, for a sum of 100. A block with no named ports sums to 0.
                int sum = in_width + out_width + param_width;

                // Limit
                width = (sum > 270) ? 270 : sum;
                // Add is reached only after a failed TryGetValue, so the key is never present yet.
                // Later pages with the same key return the cached width without measuring.
                SafetyProjectDocument.PdfImageInfos.DomainClassToFunctionBlockSizeInfo.Add(domainClassId, width);
            }

            return width;
        }

        /// <summary>
        /// Create function block rectangle
        /// </summary>
        /// <param name="fbX">Function block draw x</param>
        /// <param name="fbY">Function block draw y</param>
        /// <param name="fbW">Function block width</param>
        /// <param name="fbH">Function block height</param>
        protected void DrawRectangle(int fbX, int fbY, int fbW, int fbH)
        {
            // The solid pen draws edges that are always shown. The dashed pen, 2 points on and 2
            // off, marks the top and bottom bands that change with Rect.
            XPen pen1 = XPens.Black;
            XPen pen2 = new XPen(XColors.Black, 1.0) { DashStyle = XDashStyle.Dash };
            double[] dashes = { 2.0, 2.0, 2.0, 2.0 };
            pen2.DashPattern = dashes;

            // The frame is split into a 12-point top band, a middle section and a 12-point bottom
            // band. Example: fbY 90 and fbH 85 give topY 102, belowY 163 and endY 175.
            int beginX = fbX;
            int endX = fbX + fbW;
            int beginY = fbY;
            int topY = fbY + 12;
            int belowY = fbY + fbH - 12;
            int endY = fbY + fbH;

            // Two-channel without discrepancy time: solid top edge and upper sides, dashed lower
            // side segments, and no bottom edge.
            if (!Rect.Item1 && Rect.Item2)   // Discrepancy time : No, Activated two channel : Yes
            {
                Gfx.DrawLine(pen1, beginX, topY, beginX, belowY);
                Gfx.DrawLine(pen1, beginX, beginY, beginX, topY);
                Gfx.DrawLine(pen1, beginX, beginY, endX, beginY);
                Gfx.DrawLine(pen1, endX, beginY, endX, topY);
                Gfx.DrawLine(pen1, endX, topY, endX, belowY);
                Gfx.DrawLine(pen2, endX, belowY, endX, endY);
                Gfx.DrawLine(pen2, beginX, belowY, beginX, endY);
            }
            else if (Rect.Item1 && Rect.Item2)   // Discrepancy time : Yes, Activated two channel : Yes
            {
                Gfx.DrawLine(pen1, beginX, topY, beginX, belowY);
                Gfx.DrawLine(pen2, beginX, beginY, beginX, topY);
                Gfx.DrawLine(pen2, endX, beginY, endX, topY);
                Gfx.DrawLine(pen1, endX, topY, endX, belowY);
                Gfx.DrawLine(pen2, endX, belowY, endX, endY);
                Gfx.DrawLine(pen2, beginX, belowY, beginX, endY);
            }
            else if (Rect.Item1 && !Rect.Item2)  // Discrepancy time : Yes, Activated two channel : No
            {
                Gfx.DrawLine(pen1, beginX, topY, beginX, belowY);
                Gfx.DrawLine(pen2, beginX, beginY, beginX, topY);
                Gfx.DrawLine(pen2, endX, beginY, endX, topY);
                Gfx.DrawLine(pen1, endX, topY, endX, belowY);
                Gfx.DrawLine(pen1, endX, belowY, endX, endY);
                Gfx.DrawLine(pen1, beginX, endY, endX, endY);
                Gfx.DrawLine(pen1, beginX, belowY, beginX, endY);
            }
            else if (!Rect.Item1 && !Rect.Item2)  // Discrepancy time : No, Activated two channel : No
            {
                Gfx.DrawRectangle(pen1, fbX, fbY, fbW, fbH);
            }
        }

        /// <summary>
        /// Draw pdf page
        /// </summary>
        public override void Draw()
        {
            // Need to override to decribe class implementation
        }

        /// <summary>
        /// Draw function block image
        /// </summary>
        protected void DrawImage()
        {
            // Centres the box on x = 421. Example: a width of 200 gives x 321 and a right edge of
            // 521. The first port line sits at portRectRef (110), and each following row is 15
            // points lower.
            int x = 421 - FunctionBlockSize / 2;
            int y = 90;
            int w = FunctionBlockSize;
            int portArea = 20;
            int portRectRef = y + portArea;
            int portRectHeight = 15;
            int portLineWidth = 40;

            XStringFormat format = new XStringFormat();
            XFont font = new XFont("Arial", 8, XFontStyle.Regular);

            // If no port area, Draw only text without draw image
            if (FunctionBlockSize == 0)
            {
                // With no ports, the page uses three rows' height and the maximum width of 270.
                // The FunctionBlockSize property itself is overwritten, so later uses on this page
                // also see 270.
                PortNum = 3;
                FunctionBlockSize = 270;

                x = 421 - FunctionBlockSize / 2;
                w = FunctionBlockSize;
                double textWidth = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, Resources.GetString("PDF_UserFb_NoExternalPort")).Width;
                // Centres the message in the box. FunctionBlockSize / 2 is integer division, which
                // is 135 here.
                double startPointX = x + ((FunctionBlockSize / 2) - (textWidth / 2));
                Gfx.DrawString(Resources.GetString("PDF_UserFb_NoExternalPort"), font, XBrushes.Black, new XPoint(startPointX, portRectRef + portRectHeight), format);
            }

            // portDivideY is 86. The parameter rows and the two-channel diagonals are measured
            // from it.
            int portDivideY = y - 4;

            // Area to draw port strings
            int portStartY = portArea * 2 + (portRectHeight * PortNum);

            // start point y
            int portStringY = portDivideY + portArea - 4;

            // Label width starts at 50. Once any name is wider, it becomes half the box minus 5
            // and stays at that value for all later ports, including the outputs.
            double portStringWidth = 50;

            // Port string max width
            int portStringMaxWidth = 200;

            // Function block domain class id
            Guid functionBlockId = FunctionBlockBase.GetDomainClass().Id;

            this.DrawRectangle(x, y, w, portStartY);

            // Draw input ports
            if (MinI >= 0 && MaxI > 0)
            {
                int labelCnt = 0;
                for (int i = MinI; i < MaxI; i++)
                {
                    int j = i;

                    // For the FBSLPBase class, indexes 3 and 5, and 4 and 6, are swapped, so
                    // InPorts[5] is drawn in the row where index 3 would go. j saves the loop
                    // variable so that the next line can restore it and the loop still steps 3, 4,
                    // 5, 6 in order.
                    if (functionBlockId == FBSLPBase.DomainClassId)
                    {
                        if (i == 3)
                        {
                            i = 5;
                        }
                        else if (i == 4)
                        {
                            i = 6;
                        }
                        else if (i == 5)
                        {
                            i = 3;
                        }
                        else if (i == 6)
                        {
                            i = 4;
                        }
                    }

                    InPort inPort = FunctionBlockBase.InPorts[i];
                    i = j;

                    // A name wider than the current label width widens the label area before
                    // splitting.
                    if (SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, inPort.PortName).Width > portStringWidth)
                    {
                        portStringWidth = FunctionBlockSize / 2 - 5;
                    }

                    // Only the first split piece is drawn. An ellipsis is added when the name
                    // needed more than one piece.
                    IList<String> splitInPortNames = SafetyProjectDocument.PdfStringInfos.SplitByLength(font, Gfx, inPort.PortName, portStringWidth);

                    // Draw make contact or normal contact
                    if (inPort.FunctionBlock != null)
                    {
                        // The settings are reloaded before IsMakeContact and the channel flags are
                        // read, so the drawing reflects the current state.
                        IInPortSettings inPortSettings = inPort.FunctionBlock.GetIInPortSettings(inPort);
                        inPortSettings.ReloadCurrentState();

                        if (inPortSettings.IsMakeContact)
                        {
                            // A make contact is marked with a 3 by 3 filled dot on the left box
                            // edge, centred on the port line.
                            Gfx.DrawEllipse(XPens.Black, XBrushes.Black, x - 2, portRectRef + (labelCnt * portRectHeight) - 1, 3, 3);
                        }

                        // The contact stroke runs under the label, 4 points past its text width,
                        // before any diagonal.
                        double substringWidth = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, splitInPortNames[0]).Width + 4;
                        if (inPortSettings.IsActivatedTwoChannel)
                        {
                            InPort topInport = inPort.GetMaster();
                            // A port without a master angles down to 8.5 points below its own line
                            // (118.5 + 15n). A slave angles up to 6.5 points above its line (103.5
                            // + 15n). So a master in row n and a slave in row n + 1 meet at the
                            // same point.
                            if (topInport == null)
                            {
                                topInport = inPort;

                                // Draw port line
                                XPoint start = new XPoint(x, portRectRef + (labelCnt * portRectHeight));
                                XPoint mid = new XPoint(x + substringWidth, portRectRef + (labelCnt * portRectHeight));
                                XPoint end = new XPoint(x + substringWidth + 12.5, portDivideY + portArea + (labelCnt * portRectHeight) + 12.5);
                                Gfx.DrawLine(XPens.Black, start, mid);
                                Gfx.DrawLine(XPens.Black, mid, end);
                            }
                            else
                            {
                                // Draw port line
                                XPoint start = new XPoint(x, portRectRef + (labelCnt * portRectHeight));
                                XPoint mid = new XPoint(x + substringWidth, portRectRef + (labelCnt * portRectHeight));
                                XPoint end = new XPoint(x + substringWidth + 12.5, portDivideY + portArea + (labelCnt * portRectHeight) - 2.5);
                                Gfx.DrawLine(XPens.Black, start, mid);
                                Gfx.DrawLine(XPens.Black, mid, end);

                                // Draw discrepancy time
                                XPoint pos = new XPoint(end.X + 17.5, end.Y + 5);
                                // The discrepancy time is taken from the master port and written
                                // 17.5 points to the right of the meeting point.
                                Gfx.DrawString(topInport.DiscrepancyTime, font, XBrushes.Black, pos, format);
                            }
                        }
                        else if (inPortSettings.IsActivatedSingleChannel)
                        {
                            // A single-channel port gets only the straight underline, with no
                            // diagonal.
                            Gfx.DrawLine(XPens.Black, new XPoint(x, portRectRef + (labelCnt * portRectHeight)), new XPoint(x + substringWidth, portRectRef + (labelCnt * portRectHeight)));
                        }
                    }

                    // Draw port line
                    Gfx.DrawLine(XPens.Black, x - portLineWidth, portRectRef + (labelCnt * portRectHeight), x, portRectRef + (labelCnt * portRectHeight));

                    // Draw input port string
                    format.Alignment = XStringAlignment.Near;
                    format.LineAlignment = XLineAlignment.Near;
                    string portString = splitInPortNames[0];
                    if (splitInPortNames.Count > 1)
                    {
                        portString += "..."; // overflow.
                    }

                    // The text row starts 2 points inside the left edge and is portStringWidth
                    // wide.
                    Gfx.DrawString(portString, font, XBrushes.Black, new XRect(x + 2, portStringY + (labelCnt * portRectHeight), portStringWidth, portRectHeight), format);

                    // Draw link string
                    PdfLinkBaseInfo linkInfo = SafetyProjectDocument.PdfLinkBaseInfoList[inPort];
                    // Input link text is drawn only when the second column holds exactly one
                    // entry. Inputs with none, or with several, get no link text.
                    if (linkInfo != null &&
                        linkInfo.Columns.ElementAt(1).Count == 1)
                    {
                        PdfLinkBase pdfLinkBase = linkInfo.Columns.ElementAt(1)[0];

                        format.Alignment = XStringAlignment.Far;
                        format.LineAlignment = XLineAlignment.Far;

                        // Right-aligned and bottom-aligned text ending 2 points left of the stub.
                        // The 200-point box starts 12 points above the port line and ends 3 points
                        // below it.
                        double portStringX = x - portLineWidth - portStringMaxWidth - 2;
                        double portStringY2 = portRectRef + labelCnt * portRectHeight - 12;

                        int lineCnt = 1;
                        DrawMultiLineText(format, font, pdfLinkBase.LinkObjectText, new XRect(portStringX, portStringY2, portStringMaxWidth, portRectHeight), 0, ref lineCnt, true);

                        // Add link infos
                        PdfLinkBase pdfLink = (PdfLinkBase)pdfLinkBase.Clone();
                        // The clickable area is placed on the clone at the port's text row
                        // (portStringY), slightly wider than the text box, and added to this
                        // page's links.
                        pdfLink.RectanglePos = new XRect(portStringX - 6, portStringY + (labelCnt * portRectHeight), portStringMaxWidth + 8, portRectHeight);
                        PdfPageLinks.Add(pdfLink);
                    }

                    labelCnt++;
                }
            }

            // Draw output ports
            if (MinO >= 0 && MaxO > 0)
            {
                int labelCnt = 0;
                for (int i = MinO; i < MaxO; i++)
                {
                    // Output ports are read by index with no remapping.
                    OutPort outPort = FunctionBlockBase.OutPorts[i];

                    if (SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, outPort.PortName).Width > portStringWidth)
                    {
                        portStringWidth = FunctionBlockSize / 2 - 5;
                    }

                    IList<String> splitOutPortNames = SafetyProjectDocument.PdfStringInfos.SplitByLength(font, Gfx, outPort.PortName, portStringWidth);

                    // Draw port line
                    Gfx.DrawLine(XPens.Black, x + w + portLineWidth, portRectRef + (labelCnt * portRectHeight), x + w, portRectRef + (labelCnt * portRectHeight));

                    // Draw output port string
                    format.Alignment = XStringAlignment.Far;
                    format.LineAlignment = XLineAlignment.Near;
                    string portString = splitOutPortNames[0];
                    if (splitOutPortNames.Count > 1)
                    {
                        portString += "..."; // overflow.
                    }

                    // Right-aligned so that the name ends 2 points inside the right edge.
                    Gfx.DrawString(portString, font, XBrushes.Black, new XRect(x + w - portStringWidth - 2, portStringY + (labelCnt * portRectHeight), portStringWidth, portRectHeight), format);

                    // Draw link string
                    PdfLinkBaseInfo linkInfo = SafetyProjectDocument.PdfLinkBaseInfoList[outPort];
                    // One link shows its own text. More than one shows the first entry of the
                    // third column, which holds the count text. Neither case is drawn when the
                    // second column is empty.
                    if (linkInfo != null)
                    {
                        if (linkInfo.Columns.ElementAt(1).Count == 1)
                        {
                            PdfLinkBase pdfLinkBase = linkInfo.Columns.ElementAt(1)[0];

                            format.Alignment = XStringAlignment.Near;
                            format.LineAlignment = XLineAlignment.Near;

                            double portStringX = x + w + portLineWidth + 4;
                            // Left-aligned and top-aligned from 6 points above the line, starting
                            // 4 points past the stub end.
                            double portStringY2 = portRectRef + labelCnt * portRectHeight - 6;

                            int lineCnt = 1;
                            DrawMultiLineText(format, font, pdfLinkBase.LinkObjectText, new XRect(portStringX, portStringY2, portStringMaxWidth, portRectHeight), 0, ref lineCnt, true);

                            // Add link infos
                            PdfLinkBase pdfLink = (PdfLinkBase)pdfLinkBase.Clone();
                            pdfLink.RectanglePos = new XRect(portStringX - 4, portStringY + (labelCnt * portRectHeight), portStringMaxWidth + 8, portRectHeight);
                            PdfPageLinks.Add(pdfLink);
                        }
                        else if (linkInfo.Columns.ElementAt(1).Count > 1)
                        {
                            // Write link count.
                            PdfLinkBase pdfLinkBase = linkInfo.Columns.ElementAt(2)[0];

                            format.Alignment = XStringAlignment.Near;
                            format.LineAlignment = XLineAlignment.Near;

                            double portStringX = x + w + portLineWidth + 4;
                            double portStringY2 = portRectRef + labelCnt * portRectHeight - 6;

                            int lineCnt = 1;
                            DrawMultiLineText(format, font, pdfLinkBase.LinkObjectText, new XRect(portStringX, portStringY2, portStringMaxWidth, portRectHeight), 0, ref lineCnt, true);

                            // Add link infos
                            PdfLinkBase pdfLink = (PdfLinkBase)pdfLinkBase.Clone();
                            pdfLink.RectanglePos = new XRect(portStringX - 4, portStringY + (labelCnt * portRectHeight), portStringMaxWidth + 8, portRectHeight);
                            PdfPageLinks.Add(pdfLink);
                        }
                    }

                    labelCnt++;
                }
            }

            // Draw parameter ports
            if (MinP >= 0 && MaxP > 0)
            {
                // Parameters start one row below the taller of the input and output columns.
                // Example: three inputs and two outputs give row 4, at y = 86 + 60.
                int labelCnt = Math.Max(MaxI - MinI, MaxO - MinO) + 1;

                if (functionBlockId == FBCamMonitorBase.DomainClassId)
                {
                    // These three classes use fixed starting rows instead.
                    labelCnt = 3;   // CAMMONITOR
                }
                else if (functionBlockId == FBSBTBase.DomainClassId)
                {
                    labelCnt = 4;   // SPEEDBEAM
                }
                else if (functionBlockId == FBSLPBase.DomainClassId)
                {
                    labelCnt = 4;   // SPEEDLINE
                }

                for (int i = MinP; i < MaxP; i++)
                {
                    ParameterPort paramPort = FunctionBlockBase.ParameterPorts[i];

                    // Draw parameter port strings
                    format.Alignment = XStringAlignment.Center;
                    format.LineAlignment = XLineAlignment.Center;

                    string portString = paramPort.PortName;

                    if (functionBlockId == FBScalingBase.DomainClassId)
                    {
                        // For FBScalingBase, the element's Name is shown instead of PortName.
                        portString = ((NamedElement)paramPort).Name;
                    }

                    double textWidth = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, portString).Width;
                    // Centres the text in the box. w / 2 is integer division.
                    double startPointX = x + ((w / 2) - (textWidth / 2));

                    // For FBCamMonitorBase, index 0 writes its name and timing in two rows and
                    // then skips one more row. Later ports write only their timing, 2 points
                    // higher, using one row. Example: starting at row 3, the name goes in row 3,
                    // the timing in row 4, and the next port's timing in row 6.
                    if (functionBlockId == FBCamMonitorBase.DomainClassId)
                    {
                        if (i == 0)
                        {
                            Gfx.DrawString(portString, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight), textWidth, portRectHeight), format);
                            labelCnt++;
                            Gfx.DrawString(paramPort.Timing, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight), textWidth, portRectHeight), format);
                            labelCnt++;
                        }
                        else
                        {
                            Gfx.DrawString(paramPort.Timing, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight) - 2, textWidth, portRectHeight), format);
                        }

                        labelCnt++;
                    }
                    else if (functionBlockId == FBSLPBase.DomainClassId)
                    {
                        // For FBSLPBase, ports numbered 8, 9, 12 and 13 show only their timing.
                        // Ports numbered 14, 16 and 18 show their name with their own timing and
                        // that of the port numbered one higher. Port 14 first skips two rows.
                        // Ports with other numbers draw nothing.
                        if (paramPort.PortNum == 8 || paramPort.PortNum == 9 || paramPort.PortNum == 12 || paramPort.PortNum == 13)
                        {
                            Gfx.DrawString(paramPort.Timing, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight) - 2, textWidth, portRectHeight), format);
                            labelCnt++;
                        }
                        else if (paramPort.PortNum == 14 || paramPort.PortNum == 16 || paramPort.PortNum == 18)
                        {
                            if (paramPort.PortNum == 14)
                            {
                                labelCnt += 2;
                            }

                            ParameterPort lastParamPort = FunctionBlockBase.ParameterPorts.FirstOrDefault(port => port.PortNum == paramPort.PortNum + 1);
                            string portNameAndTiming = string.Format("{0}: {1} {2}", paramPort.PortName, paramPort.Timing, lastParamPort.Timing);
                            Gfx.DrawString(portNameAndTiming, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight), textWidth, portRectHeight), format);
                            labelCnt++;
                        }
                    }
                    else
                    {
                        // A name wider than the box is cut to its first split piece plus an
                        // ellipsis, and its rectangle spans the whole box.
                        if (textWidth > FunctionBlockSize)
                        {
                            IList<String> splitVariableNames = SafetyProjectDocument.PdfStringInfos.SplitVariableByLength(font, Gfx, portString, FunctionBlockSize);
                            portString = splitVariableNames.Count > 0 ? string.Format("{0}...", splitVariableNames[0]) : portString;
                            startPointX = x;
                            textWidth = FunctionBlockSize;
                        }

                        // Other blocks use two rows per parameter: the name, then the timing under
                        // it.
                        Gfx.DrawString(portString, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight), textWidth, portRectHeight), format);
                        labelCnt++;

                        Gfx.DrawString(paramPort.Timing, font, XBrushes.Black, new XRect(startPointX, portDivideY + (labelCnt * portRectHeight), textWidth, portRectHeight), format);
                        labelCnt++;
                    }
                }
            }
        }
    }
}
