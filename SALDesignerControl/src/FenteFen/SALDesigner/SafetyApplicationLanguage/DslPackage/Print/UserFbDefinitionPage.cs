/*
 * Renders the PDF pages that document one user function block: a drawn block symbol with its
 * ports, then tables for its notes, input ports, output ports and parameter ports. FactoryMethod
 * picks a constructor by table number. The full constructor only measures the block and leaves the
 * drawing to Draw, while the other constructors draw their table's header at once. Draw works
 * through the tables in order, driven by _table.TableNum; each table step advances that number, so
 * one call can fall through several tables and a later call resumes where the last one stopped.
 * LineCount counts 20-point rows from y=50 and is copied to and from _table so both agree on where
 * the next row goes, while the block width is cached per block Id in
 * SafetyProjectDocument.PdfImageInfos.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Each instance holds the port lists of one block. It draws onto its own XForm right after
    /// construction, and onto the current page of _table once DrawTable runs.
    /// </summary>
    public class UserFbDefinitionPage : FunctionBlockBasePage
    {
        /// <summary>
        /// Set only by the full constructor: true when the measured block width is 0, which makes
        /// Draw add a page once the parameter stage is reached even though no table was drawn
        /// there.
        /// </summary>
        private bool _hasNoPort;
        private string mUfbName;
        private SafetyApplication mSafetyUfb;
        /// <summary>
        /// Each entry pairs a port's variable with its port; only the full constructor and the
        /// constructor for the matching table set these lists, so otherwise they stay null.
        /// </summary>
        private List<Tuple<Variable, InPort>> mInps;
        private List<Tuple<Variable, OutPort>> mOutps;
        /// <summary>
        /// Parameters are keyed by a plain name string rather than a Variable; Item2 supplies the
        /// FbBase link, the Timing value and the Notes.
        /// </summary>
        private List<Tuple<string, ParameterPort>> mParamps;

        /// <summary>
        /// Maps a table number to the constructor that draws that table's header: FuncNDesc gets
        /// the full constructor, and Description, InPort and OutPort get their own. Any other
        /// number, not only ParameterPort, falls to the parameter-port constructor. Lists that the
        /// chosen constructor does not take are dropped.
        /// </summary>
        public static UserFbDefinitionPage FactoryMethod(SafetyProjectDocument safetyProjectDocument,
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName,
            List<Tuple<Variable, InPort>> inps, List<Tuple<Variable, OutPort>> outps, List<Tuple<string, ParameterPort>> paramps, int tableNum)
        {
            if (tableNum == Convert.ToInt32(UserDefinitionTable.FuncNDesc))
            {
                return new UserFbDefinitionPage(safetyProjectDocument, orientation, safetyUfb, ufbName, inps, outps, paramps);
            }
            else if (tableNum == Convert.ToInt32(UserDefinitionTable.Description))
            {
                return new UserFbDefinitionPage(safetyProjectDocument, orientation, safetyUfb, ufbName);
            }
            else if (tableNum == Convert.ToInt32(UserDefinitionTable.InPort))
            {
                return new UserFbDefinitionPage(safetyProjectDocument, orientation, safetyUfb, ufbName, inps);
            }
            else if (tableNum == Convert.ToInt32(UserDefinitionTable.OutPort))
            {
                return new UserFbDefinitionPage(safetyProjectDocument, orientation, safetyUfb, ufbName, outps);
            }
            else
            {
                return new UserFbDefinitionPage(safetyProjectDocument, orientation, safetyUfb, ufbName, paramps);
            }
        }

        /// <summary>
        /// Used for the function block stage: stores all three lists and measures the block but
        /// draws nothing, since Draw does that later. All three lists must be non-null unless a
        /// width for this block Id is already cached, because the measurement iterates each of
        /// them.
        /// </summary>
        public UserFbDefinitionPage(SafetyProjectDocument safetyProjectDocument,
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName,
            List<Tuple<Variable, InPort>> inps, List<Tuple<Variable, OutPort>> outps, List<Tuple<string, ParameterPort>> paramps)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mInps = inps;
            this.mOutps = outps;
            this.mParamps = paramps;
            XForm = new XForm(safetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            // Gfx must be assigned before GetFunctionBlockSizeInfo runs, because that method
            // measures text with this field rather than with its gfx argument.
            Gfx = XGraphics.FromForm(XForm);
            FunctionBlockSize = GetFunctionBlockSizeInfo(mSafetyUfb.Id, Gfx);
            // A width of 0 means no name measured any width, for example when all three lists are
            // empty.
            _hasNoPort = FunctionBlockSize == 0 ? true : false;
            PageInfo = Resources.GetString("PDF_UserFbDefinition") + " " + mUfbName;
            // LineCount rises by three rows; starting from 0, this places the next header at y =
            // 50 + 20*3 = 110.
            LineCount += 3;
        }

        /// <summary>
        /// Description-stage constructor: draws the grey Description header at once onto its own
        /// form, while the notes rows are drawn later through DrawTable.
        /// </summary>
        public UserFbDefinitionPage(SafetyProjectDocument safetyProjectDocument, 
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            XForm = new XForm(safetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            Gfx = XGraphics.FromForm(XForm);
            PageInfo = Resources.GetString("PDF_UserFbDefinition") + " " + mUfbName;
            LineCount += 3;
            DrawHeaderDescription();
        }

        /// <summary>
        /// Input-port-stage constructor: keeps only the input list and draws its three-column
        /// header at once.
        /// </summary>
        public UserFbDefinitionPage(SafetyProjectDocument safetyProjectDocument, 
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName, List<Tuple<Variable, InPort>> inps)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mInps = inps;
            XForm = new XForm(safetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            Gfx = XGraphics.FromForm(XForm);
            PageInfo = Resources.GetString("PDF_UserFbDefinition") + " " + mUfbName;
            LineCount += 3;
            DrawHeaderInPort();
        }

        /// <summary>
        /// Output-port-stage constructor: keeps only the output list and draws its header at once.
        /// </summary>
        public UserFbDefinitionPage(SafetyProjectDocument safetyProjectDocument, 
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName, List<Tuple<Variable, OutPort>> outps)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mOutps = outps;
            XForm = new XForm(safetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            Gfx = XGraphics.FromForm(XForm);
            PageInfo = Resources.GetString("PDF_UserFbDefinition") + " " + mUfbName;
            LineCount += 3;
            DrawHeaderOutPort();
        }

        /// <summary>
        /// Parameter-stage constructor: keeps only the parameter list and draws its header at once.
        /// </summary>
        public UserFbDefinitionPage(SafetyProjectDocument safetyProjectDocument, 
            PdfSharp.PageOrientation orientation, SafetyApplication safetyUfb, string ufbName, List<Tuple<string, ParameterPort>> paramps)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            this.mSafetyUfb = safetyUfb;
            this.mUfbName = ufbName;
            this.mParamps = paramps;
            XForm = new XForm(safetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            Gfx = XGraphics.FromForm(XForm);
            PageInfo = Resources.GetString("PDF_UserFbDefinition") + " " + mUfbName;
            LineCount += 3;
            DrawHeaderParameterPort();
        }

        /// <summary>
        /// Advances through the stages in enum order. A stage draws its table when it has content
        /// and is current; otherwise Description, InPort and OutPort are skipped by incrementing
        /// TableNum, so one call can draw several consecutive tables on the same page. The +1 steps
        /// reach the next check only if those enum values are consecutive.
        /// </summary>
        public override void Draw()
        {
            // The block symbol is drawn only when the base has a Rect and the stage is FuncNDesc.
            if (Rect != null && _table.TableNum == Convert.ToInt32(UserDefinitionTable.FuncNDesc))
            {
                DrawFunctionBlock();
                // When Rect is neither Rects[0] nor Rects[3], the call ends right after requesting
                // a new page and TableNum stays at FuncNDesc, so no table is reached in this call.
                if (Rect != FunctionBlockBasePage.Rects[0] && Rect != FunctionBlockBasePage.Rects[3])
                {
                    _table.AddPage();
                    return;
                }
                else
                {
                    // Leaves three rows below the block before the Description stage and hands
                    // that row position to _table.
                    LineCount += 3;
                    _table.LineCount = LineCount;
                    _table.TableNum = Convert.ToInt32(UserDefinitionTable.Description);
                }
            }
            // Null or empty notes skip the Description table entirely.
            if((!string.IsNullOrEmpty(mSafetyUfb.Notes)) && _table.TableNum == Convert.ToInt32(UserDefinitionTable.Description))
            {
                DrawTable();
            }
            else if (_table.TableNum == Convert.ToInt32(UserDefinitionTable.Description))
            {
                _table.TableNum += 1;
            }
            // Because each DrawTable call advances TableNum, this check also sees the stage that
            // the previous block moved to.
            if (mInps != null && mInps.Count > 0 && _table.TableNum == Convert.ToInt32(UserDefinitionTable.InPort))
            {
                DrawTable();
            }
            else if (_table.TableNum == Convert.ToInt32(UserDefinitionTable.InPort))
            {
                _table.TableNum += 1;
            }
            if (mOutps != null && mOutps.Count > 0 && _table.TableNum == Convert.ToInt32(UserDefinitionTable.OutPort))
            {
                DrawTable();
            }
            else if (_table.TableNum == Convert.ToInt32(UserDefinitionTable.OutPort))
            {
                _table.TableNum += 1;
            }
            // ParameterPort is the last stage and has no skip branch, so an empty list leaves
            // TableNum at that stage.
            if (mParamps != null && mParamps.Count > 0 && _table.TableNum == Convert.ToInt32(UserDefinitionTable.ParameterPort))
            {
                DrawTable();
            }
            // A page is added after any table was drawn, or for a block with no ports once the
            // last stage is reached even though nothing was drawn there.
            if (_table.IsDraw || (_hasNoPort && _table.TableNum == Convert.ToInt32(UserDefinitionTable.ParameterPort)))
            {
                _table.AddPage();
            }
        }

        /// <summary>
        /// Draws the header and rows of the current stage on _table's current page, then moves
        /// TableNum to the next stage.
        /// </summary>
        private void DrawTable()
        {
            // Starts a new page when the header's three rows would reach row 35: with
            // _table.LineCount at 32, 32 + 3 = 35 forces the break and the header then goes to row
            // 3.
            if (_table.LineCount + 3 >= 35)
            {
                LineCount = 0;
                _table.AddPage();
            }
            // Three rows are reserved before the header is drawn, and _table is told the new
            // position so its rows follow the header.
            LineCount += 3;
            _table.LineCount = LineCount;
            // From here on, headers are drawn on _table's current page, not on this object's
            // XForm.
            Gfx = _table.NewPdfPage.Gfx;
            switch (_table.TableNum)
            {
                case (int)UserDefinitionTable.Description:
                    DrawHeaderDescription();
                    DrawTableDescription();
                    _table.TableNum = Convert.ToInt32(UserDefinitionTable.InPort);
                    break;
                case (int)UserDefinitionTable.InPort:
                    DrawHeaderInPort();
                    DrawTableInPort();
                    _table.TableNum = Convert.ToInt32(UserDefinitionTable.OutPort);
                    break;
                case (int)UserDefinitionTable.OutPort:
                    DrawHeaderOutPort();
                    DrawTableOutPort();
                    _table.TableNum = Convert.ToInt32(UserDefinitionTable.ParameterPort);
                    break;
                case (int)UserDefinitionTable.ParameterPort:
                    DrawHeaderParameterPort();
                    DrawTableParameterPort();
                    break;
            }
            // Copies back the row count that _table reached, so the next stage's page check and
            // header start below these rows.
            LineCount = _table.LineCount;
        }

        /// <summary>
        /// Prints the library's model CRC as upper-case hex padded to four digits at (55, 100) on
        /// the current Gfx; for example, 418 becomes 0x01A2. Nothing is drawn if either argument is
        /// null.
        /// </summary>
        public void DrawCRC(UserFbLibrary userFbLibrary, LibraryUserFbData libraryUserFbData)
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Near;
            format.Alignment = XStringAlignment.Near;
            XFont font = new XFont("Arial", 10, XFontStyle.Regular);
            int y = 100;
            if (userFbLibrary != null && libraryUserFbData != null)
            {
                Gfx.DrawString(Resources.GetString("PDF_UserFbCRC") + " " + string.Format("0x{0:X4}", libraryUserFbData.ModelCrc), font, XBrushes.Black, new XRect(55, y, 100, 12), format);
            }
        }

        /// <summary>
        /// Uses the same position and font as the other overload, but prints mSafetyUfb.Crc in its
        /// default string form and has no null check.
        /// </summary>
        public void DrawCRC()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Near;
            format.Alignment = XStringAlignment.Near;
            XFont font = new XFont("Arial", 10, XFontStyle.Regular);
            int y = 100;
            Gfx.DrawString(Resources.GetString("PDF_UserFbCRC") + " " + mSafetyUfb.Crc, font, XBrushes.Black, new XRect(55, y, 100, 12), format);
        }

        /// <summary>
        /// Returns the cached width for this block Id, or computes and caches it. Because the cache
        /// is keyed by Id, later pages for the same block reuse the first result whatever lists
        /// they hold.
        /// </summary>
        private int GetFunctionBlockSizeInfo(Guid guid, XGraphics gfx)
        {
            //Calc the Size of FunctionBlock
            int size = -1;
            if (!SafetyProjectDocument.PdfImageInfos.DomainClassToFunctionBlockSizeInfo.TryGetValue(guid, out size))
            {
                // Each list contributes its widest name at Arial 8 plus 15 points of padding, or 0
                // when empty. For example, a widest input of 40, a widest output of 55 and no
                // parameters give 55 + 70 + 0 = 125.
                XFont font = new XFont("Arial", 8, XFontStyle.Regular);
                int maxLenI = 0;
                foreach (var item in mInps)
                {
                    XSize xsize = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, item.Item1.Name);
                    // Convert.ToInt32 rounds the measured width to the nearest whole point, with
                    // halves going to the even number.
                    maxLenI = Convert.ToInt32(Math.Max(maxLenI, xsize.Width));
                }
                if(maxLenI > 0)
                {
                    maxLenI += 15;
                }
                int maxLenO = 0;
                foreach (var item in mOutps)
                {
                    XSize xsize = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, item.Item1.Name);
                    maxLenO = Convert.ToInt32(Math.Max(maxLenO, xsize.Width));
                }
                if (maxLenO > 0)
                {
                    maxLenO += 15;
                }
                int maxLenP = 0;
                foreach (var param in mParamps)
                {
                    XSize xsize = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, param.Item1);
                    maxLenP = Convert.ToInt32(Math.Max(maxLenP, xsize.Width));
                }
                if (maxLenP > 0)
                {
                    maxLenP += 15;
                }
                int sum = maxLenI + maxLenO + maxLenP;
                // The total is capped at 200, the same width DrawFunctionBlock uses for a block
                // with no ports.
                size = sum > 200 ? 200 : sum;

                // Add runs only after TryGetValue missed, so the key is new at this point.
                SafetyProjectDocument.PdfImageInfos.DomainClassToFunctionBlockSizeInfo.Add(guid, size);
            }
            return size;
        }

        /// <summary>
        /// Draws the block as a rectangle centred on x = 297, with input stubs on the left, output
        /// stubs on the right, and parameter names with their timings in rows below the ports; it
        /// then sets LineCount from the block height. Only the index ranges MinI..MaxI, MinO..MaxO
        /// and MinP..MaxP are drawn, each upper bound exclusive.
        /// </summary>
        private void DrawFunctionBlock()
        {
            // Uses integer halving: a width of 125 gives 297 - 62 = 235.
            int xLeftPos = 297 - FunctionBlockSize / 2;
            int yUpPos = 120;
            int FBSize = FunctionBlockSize;
            int RECTSize = 20;
            // Port stubs start one 20-point band below the top edge, at y = 140, and step down 15
            // points per port.
            int FBUppos = yUpPos + RECTSize;
            int ySize = 15;
            int PDFPORT_HU = 20;
            XStringFormat format = new XStringFormat();
            XFont font = new XFont("Arial", 8, XFontStyle.Regular);
            // A block with no ports is drawn 200 wide and three port rows high, with a centred
            // notice; FunctionBlockSize stays 200 on this object afterwards.
            if (FunctionBlockSize == 0)
            {
                PortNum = 3;
                FunctionBlockSize = 200;
                xLeftPos = 297 - FunctionBlockSize / 2;
                FBSize = FunctionBlockSize;
                double x1_text = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, Resources.GetString("PDF_UserFb_NoExternalPort")).Width;
                double fxpos = (double)xLeftPos + (double)(FunctionBlockSize / 2) - x1_text / 2;
                Gfx.DrawString(Resources.GetString("PDF_UserFb_NoExternalPort"), font, XBrushes.Black, new XPoint(fxpos, (double)(FBUppos + ySize)), format);
            }
            int portsNum = PortNum;
            // The height is two 20-point bands plus 15 per port row, so PortNum 3 gives 40 + 45 =
            // 85.
            int FBHeight = RECTSize * 2 + ySize * portsNum;
            int portsUpPos = yUpPos - 4;
            // Port labels start at y = 132 + 15 per row, eight points above the matching stub line
            // at 140 + 15 per row.
            int paramaterDownPos = portsUpPos + RECTSize - 4;
            // Default label width in points. Once any name is wider, it becomes FunctionBlockSize
            // / 2 - 5 and stays widened for the later inputs and for all outputs.
            int texty = 45;
            DrawRectangle(xLeftPos, yUpPos, FBSize, FBHeight);
            if(MinI >= 0 && MaxI > 0)
            {
                var j = 0;
                for (int i = MinI; i < MaxI; i++)
                {
                    if(SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, mInps[i].Item1.Name).Width > texty)
                    {
                        texty = FunctionBlockSize / 2 - 5;
                    }
                    // Only the first piece of a split name is shown, with "..." appended when the
                    // name needed more than one piece.
                    IList<string> strs = SafetyProjectDocument.PdfStringInfos.SplitByLength(font, Gfx, mInps[i].Item1.Name, texty);
                    // Input stubs are 20-point lines ending at the left edge of the block; j
                    // counts the drawn rows from 0, independent of MinI.
                    Gfx.DrawLine(XPens.Black, xLeftPos - PDFPORT_HU, FBUppos + j * ySize, xLeftPos, FBUppos + j * ySize);
                    format.Alignment = XStringAlignment.Near;
                    format.LineAlignment = XLineAlignment.Near;
                    string inputTextline = strs[0];
                    if(strs.Count > 1)
                    {
                        inputTextline += "...";
                    }
                    Gfx.DrawString(inputTextline, font, XBrushes.Black,
                        new XRect(xLeftPos + 2, paramaterDownPos + j * ySize, texty, ySize), format);
                    j++;
                }
            }
            if (MinO >= 0 && MaxO > 0)
            {
                int k = 0;
                for (int i = MinO; i < MaxO; i++)
                {
                    if (SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, mOutps[i].Item1.Name).Width > texty)
                    {
                        texty = FunctionBlockSize / 2 - 5;
                    }
                    IList<string> strs = SafetyProjectDocument.PdfStringInfos.SplitByLength(font, Gfx, mOutps[i].Item1.Name, texty);
                    // Outputs mirror the inputs: stubs leave the right edge, and labels are
                    // right-aligned in a box ending 2 points inside the block.
                    Gfx.DrawLine(XPens.Black, xLeftPos + FBSize + PDFPORT_HU, FBUppos + k * ySize, xLeftPos + FBSize, FBUppos + k * ySize);
                    format.Alignment = XStringAlignment.Far;
                    format.LineAlignment = XLineAlignment.Near;
                    string outputTextLine = strs[0];
                    if(strs.Count > 1)
                    {
                        outputTextLine += "...";
                    }
                    Gfx.DrawString(outputTextLine, font, XBrushes.Black,
                        new XRect(xLeftPos + FBSize - texty - 2, paramaterDownPos + k * ySize, texty, ySize), format);
                    k++;
                }
            }
            if (MinP >= 0 && MaxP > 0)
            {
                // Parameters start one row below the longer of the input and output ranges. For
                // example, 2 inputs and 3 outputs give k = 4, so the first name is drawn at y =
                // 116 + 60 = 176 and its timing at 191.
                int k = Math.Max(MaxI - MinI, MaxO - MinO) + 1;
                for (int i = MinP; i < MaxP; i++)
                {
                    var param = mParamps[i].Item2;
                    format.Alignment = XStringAlignment.Center;
                    format.LineAlignment = XLineAlignment.Center;
                    string paraName = mParamps[i].Item1;
                    double textWidth = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, paraName).Width;
                    double xRectPos = xLeftPos + FBSize / 2 - textWidth / 2;
                    // A name wider than the whole block is cut to its first piece plus "..." and
                    // drawn across the full block width, starting from the block's left edge.
                    if (textWidth > FunctionBlockSize)
                    {
                        var strs = SafetyProjectDocument.PdfStringInfos.SplitVariableByLength(font, Gfx, paraName, FunctionBlockSize);
                        paraName = strs.Count > 0 ? $"{strs[0]}..." : paraName;
                        xRectPos = xLeftPos;
                        textWidth = FunctionBlockSize;
                    }
                    Gfx.DrawString(paraName, font, XBrushes.Black,
                        new XRect(xRectPos, portsUpPos + k * ySize, textWidth, ySize),
                        format);
                    // Each parameter takes two rows: its name, then its Timing value beneath it.
                    k++;
                    Gfx.DrawString(param.Timing, font, XBrushes.Black,
                        new XRect(xRectPos, portsUpPos + k * ySize, textWidth, ySize),
                        format);
                    k++;
                }
            }
            // Integer division turns the block height into 20-point rows, so 85 / 20 gives 4.
            LineCount = FBHeight / 20;
        }

        private void DrawHeaderDescription()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Center;
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            // The bar spans x 41 to 563.5, the full table width, at y = 50 + 20*LineCount;
            // LineCount 3 puts it at 110.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 41, 50 + 20 * LineCount, 522.5, 27);
            Gfx.DrawString(Resources.GetString("PDF_Description"), font, XBrushes.Black,
                new XRect(41, 50 + 20 * LineCount, 522.5, 27), format);
        }

        private void DrawTableDescription()
        {
            // IsDraw tells Draw to add a page after this call.
            _table.IsDraw = true;
            // Builds one row with a single full-width cell that holds the notes and carries no
            // LinkObject.
            PdfLinkBaseInfo linkO = new PdfLinkBaseInfo();
            linkO.Item = new PdfLinkBase()
            {
                LinkObjectText = mSafetyUfb.Notes
            };
            linkO.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { linkO.Item }));
            // y = 77 equals 50 + 27, the bottom edge of a header at row 0, and the width matches
            // the header bar.
            linkO.ColumnRects = new List<XRect> {
                new XRect(41, 77, 522.5, 20)
            };
            _table.SplitString(linkO);
            _table.DrawTable();
            _table.TableNum = Convert.ToInt32(UserDefinitionTable.InPort);
        }

        /// <summary>
        /// Draws three grey header cells: name from 41 to 231, type from 231 to 326 and comment
        /// from 326 to 563.5. The row cells in the table methods use the same x positions and
        /// widths, so the columns line up.
        /// </summary>
        private void DrawHeaderInPort()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Center;
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 41, 50 + 20 * LineCount,
                190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 231, 50 + 20 * LineCount,
                95, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 326, 50 + 20 * LineCount,
                237.5, 27);
            Gfx.DrawString(Resources.GetString("PDF_InPort") + " " + Resources.GetString("PDF_Name"), font, XBrushes.Black,
                new XRect(41, 50 + 20 * LineCount, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Type"), font, XBrushes.Black,
                new XRect(231, 50 + 20 * LineCount, 95, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Comment"), font, XBrushes.Black,
                new XRect(326, 50 + 20 * LineCount, 237.5, 27), format);
        }

        /// <summary>
        /// Builds one three-cell row per input port, then hands each row to _table in list order,
        /// calling SplitString and then DrawTable.
        /// </summary>
        private void DrawTableInPort()
        {
            _table.IsDraw = true;
            List<PdfLinkBaseInfo> infos = new List<PdfLinkBaseInfo>();
            foreach (var item in mInps)
            {
                // Only the name cell carries a LinkObject, which is the port's FbBase.
                var link1 = new PdfLinkBase()
                {
                    LinkObject = item.Item2.FbBase,
                    LinkObjectText = item.Item1.Name,
                };
                // The type column shows the TwinSAFEFBPortDataType member name for PortDataType; a
                // value with no defined member prints as its number.
                var type = (TwinSAFEFBPortDataType)item.Item2.PortDataType;
                var link2 = new PdfLinkBase()
                {
                    LinkObjectText = type.ToString(),
                };
                var link3 = new PdfLinkBase()
                {
                    LinkObjectText = item.Item1.Comment,
                };
                var link = new PdfLinkBaseInfo();
                link.Item = link1;
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link1 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link2 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link3 }));
                infos.Add(link);
            }
            foreach (var info in infos)
            {
                // Each row gets its own rect list in the header's column layout, with y = 77 as
                // for the description cell.
                info.ColumnRects = new List<XRect> {
                    new XRect(41, 77, 190, 20),
                    new XRect(231, 77, 95, 20),
                    new XRect(326, 77, 237.5, 20)
                };
                _table.SplitString(info);
                _table.DrawTable();
            }
            _table.TableNum = Convert.ToInt32(UserDefinitionTable.OutPort);
        }

        /// <summary>
        /// Uses the same layout as the input header; only the first column title differs.
        /// </summary>
        private void DrawHeaderOutPort()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Center;
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 41, 50 + 20 * LineCount,
                190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 231, 50 + 20 * LineCount,
                95, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 326, 50 + 20 * LineCount,
                237.5, 27);
            Gfx.DrawString(Resources.GetString("PDF_OutPort") + " " + Resources.GetString("PDF_Name"), font, XBrushes.Black,
                new XRect(41, 50 + 20 * LineCount, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Type"), font, XBrushes.Black,
                new XRect(231, 50 + 20 * LineCount, 95, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Comment"), font, XBrushes.Black,
                new XRect(326, 50 + 20 * LineCount, 237.5, 27), format);
        }

        /// <summary>
        /// Mirrors DrawTableInPort for output ports, and moves the stage to ParameterPort at the
        /// end.
        /// </summary>
        private void DrawTableOutPort()
        {
            _table.IsDraw = true;
            List<PdfLinkBaseInfo> infos = new List<PdfLinkBaseInfo>();
            foreach (var item in mOutps)
            {
                var link1 = new PdfLinkBase()
                {
                    LinkObject = item.Item2.FbBase,
                    LinkObjectText = item.Item1.Name,
                };
                var type = (TwinSAFEFBPortDataType)item.Item2.PortDataType;
                var link2 = new PdfLinkBase()
                {
                    LinkObjectText = type.ToString(),
                };
                var link3 = new PdfLinkBase()
                {
                    LinkObjectText = item.Item1.Comment,
                };
                var link = new PdfLinkBaseInfo();
                link.Item = link1;
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link1 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link2 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link3 }));
                infos.Add(link);
            }
            foreach (var info in infos)
            {
                info.ColumnRects = new List<XRect> {
                    new XRect(41, 77, 190, 20),
                    new XRect(231, 77, 95, 20),
                    new XRect(326, 77, 237.5, 20)
                };
                _table.SplitString(info);
                _table.DrawTable();
            }
            _table.TableNum = Convert.ToInt32(UserDefinitionTable.ParameterPort);
        }

        /// <summary>
        /// The middle column is titled as a default value and is filled from each port's Timing.
        /// </summary>
        private void DrawHeaderParameterPort()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Center;
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 41, 50 + 20 * LineCount,
                190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 231, 50 + 20 * LineCount,
                95, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 326, 50 + 20 * LineCount,
                237.5, 27);
            Gfx.DrawString(Resources.GetString("PDF_ParameterPort") + " " + Resources.GetString("PDF_Name"), font, XBrushes.Black,
                new XRect(41, 50 + 20 * LineCount, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_DefaultValue"), font, XBrushes.Black,
                new XRect(231, 50 + 20 * LineCount, 95, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Comment"), font, XBrushes.Black,
                new XRect(326, 50 + 20 * LineCount, 237.5, 27), format);
        }

        /// <summary>
        /// Rows hold the parameter name linked to its FbBase, its Timing and its Notes. As the last
        /// stage, this method does not move TableNum.
        /// </summary>
        private void DrawTableParameterPort()
        {
            _table.IsDraw = true;
            List<PdfLinkBaseInfo> infos = new List<PdfLinkBaseInfo>();
            foreach (var item in mParamps)
            {
                var link1 = new PdfLinkBase()
                {
                    LinkObject = item.Item2.FbBase,
                    LinkObjectText = item.Item1,
                };
                var link2 = new PdfLinkBase()
                {
                    LinkObjectText = item.Item2.Timing,
                };
                var link3 = new PdfLinkBase()
                {
                    LinkObjectText = item.Item2.Notes,
                };
                var link = new PdfLinkBaseInfo();
                link.Item = link1;
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link1 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link2 }));
                link.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { link3 }));
                infos.Add(link);
            }
            foreach (var info in infos)
            {
                info.ColumnRects = new List<XRect> {
                    new XRect(41, 77, 190, 20),
                    new XRect(231, 77, 95, 20),
                    new XRect(326, 77, 237.5, 20)
                };
                _table.SplitString(info);
                _table.DrawTable();
            }
        }
    }
}
