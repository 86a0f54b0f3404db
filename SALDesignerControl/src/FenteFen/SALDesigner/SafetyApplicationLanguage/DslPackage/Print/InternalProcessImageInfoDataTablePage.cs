/*
 * Builds PDF pages that list an alias device's internal IOs whose SafetyType has a SafetyAny bit
 * set, first the inputs and then the outputs, each with name, type, size and position columns.
 * FactoryMethod picks a constructor from the table number. Each constructor stores the device and
 * view model, sets the page texts from the device's group node, and draws the frame and the
 * matching header at once. Draw dispatches on the inherited _table's TableNum, where 0 draws input
 * rows and 1 draws output rows, then copies the table's LineCount to the page. Finishing the
 * inputs sets TableNum to 1 and goes straight on to the outputs, and finishing the outputs sets it
 * back to 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Microsoft.VisualStudio.Project;
using PdfSharp.Drawing;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// This class represent a InternalProcessImageInfoDataTable Page
    /// </summary>
    public class InternalProcessImageInfoDataTablePage: PdfPageBase
    {
        /// <summary>
        /// Backingfield of AliasDevice
        /// </summary>
        private SafetyAliasDevice mAliasDevice;

        /// <summary>
        /// Backingfield of LcalSafeProcessImage
        /// </summary>
        private LocalSafeProcessImageTabViewModel mLocalSafeProcessImage;

        /// <summary>
        /// Backingfield of IsInput
        /// </summary>
        private bool mIsInput;

        /// <summary>
        /// Factory-Method. CTOR decides which InternalProcessImageInfoDataTablePage to create.
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="aliasDevice"></param>
        /// <param name="localSafeProcessImage"></param>
        /// <param name="tableNum"></param>
        /// <returns></returns>
        public static InternalProcessImageInfoDataTablePage FactoryMethod(SafetyProjectDocument safetyProjectDocument, SafetyAliasDevice aliasDevice, LocalSafeProcessImageTabViewModel localSafeProcessImage, int tableNum)
        {
            // A table number of 0 gives the input page; every other value, such as 1 or -1, gives
            // the output page.
            if (tableNum == 0)
            {
                // The four-argument constructor is called here with isInput set to true.
                return new InternalProcessImageInfoDataTablePage
                    (
                    safetyProjectDocument,
                    aliasDevice,
                    localSafeProcessImage,
                    true
                    );
            }
            else
            {
                return new InternalProcessImageInfoDataTablePage
                    (
                    safetyProjectDocument,
                    aliasDevice,
                    localSafeProcessImage
                    );
            }
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="aliasDevice"></param>
        /// <param name="localSafeProcessImage"></param>
        /// <param name="isInput"></param>
        public InternalProcessImageInfoDataTablePage(SafetyProjectDocument safetyProjectDocument, SafetyAliasDevice aliasDevice, LocalSafeProcessImageTabViewModel localSafeProcessImage, bool isInput)
            : base(safetyProjectDocument)
        {
            // Whatever value isInput holds, this constructor draws the input header; the output
            // header is drawn only by the three-argument constructor.
            mAliasDevice = aliasDevice;

            mLocalSafeProcessImage = localSafeProcessImage;

            mIsInput = isInput;

            PageInfo = Resources.GetString("PDF_InternalProcessImageInfoDataTable");

            // The object location is the group label followed by the caption of the device's group
            // node, which must be a HierarchyNode for this cast to succeed.
            ObjectLocation = Resources.GetString("PDF_TwinSAFEGroup") + " " + ((HierarchyNode)mAliasDevice.GroupNode).Caption;

            // Frame and header are drawn during construction, so they are on the page before Draw
            // adds the rows.
            DrawFrame();

            DrawHeaderInput();
        }


        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="aliasDevice"></param>
        /// <param name="localSafeProcessImage"></param>
        public InternalProcessImageInfoDataTablePage(SafetyProjectDocument safetyProjectDocument, SafetyAliasDevice aliasDevice, LocalSafeProcessImageTabViewModel localSafeProcessImage)
            : base(safetyProjectDocument)
        {
            mAliasDevice = aliasDevice;

            mLocalSafeProcessImage = localSafeProcessImage;

            // This constructor sets mIsInput to false and draws the output header.
            mIsInput = false;

            PageInfo = Resources.GetString("PDF_InternalProcessImageInfoDataTable");

            ObjectLocation = Resources.GetString("PDF_TwinSAFEGroup") + " " + ((HierarchyNode)mAliasDevice.GroupNode).Caption;

            DrawFrame();

            DrawHeaderOutput();
        }

        
        /// <summary>
        /// Draw Method which you have to override with Graphic-Commands for every Page-Class
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Draws the header of the input table
        /// </summary>
        private void DrawHeaderInput()
        {
            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };

            XFont boldFont = new XFont("Arial", 12, XFontStyle.Bold);

            // The section title sits at x 25, y 110, above the column header; this title is the
            // only text that differs from DrawHeaderOutput.
            Gfx.DrawString(Resources.GetString("PDF_Inputs"), boldFont,
                XBrushes.Black,
                new XRect(25, 110, 95, 27),
                format);

            // Four gray cells at y 135 with height 27 span x 45 to 805: name from 45 to 520 (width
            // 475), then type, size and position, each 95 wide, starting at x 520, 615 and 710.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 475, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 95, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 615, 135, 95, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 710, 135, 95, 27);

            Gfx.DrawString(Resources.GetString("PDF_Name"), boldFont,
                XBrushes.Black,
                new XRect(45, 135, 475, 27),
                format);

            Gfx.DrawString(Resources.GetString("PDF_Type"), boldFont,
                XBrushes.Black,
                new XRect(520, 135, 95, 27),
                format);

            Gfx.DrawString(Resources.GetString("PDF_Size"), boldFont,
                XBrushes.Black,
                new XRect(615, 135, 95, 27),
                format);

            Gfx.DrawString(Resources.GetString("PDF_Position"), boldFont,
                XBrushes.Black,
                new XRect(710, 135, 95, 27),
                format);
        }

        /// <summary>
        /// Draws the header of the output table
        /// </summary>
        private void DrawHeaderOutput()
        {
            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };

            XFont boldFont = new XFont("Arial", 12, XFontStyle.Bold);

            Gfx.DrawString(Resources.GetString("PDF_Outputs"), boldFont, 
                XBrushes.Black, 
                new XRect(25, 110, 95, 27), 
                format);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 475, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 95, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 615, 135, 95, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 710, 135, 95, 27);

            Gfx.DrawString(Resources.GetString("PDF_Name"), boldFont, 
                XBrushes.Black, 
                new XRect(45, 135, 475, 27), 
                format);

            Gfx.DrawString(Resources.GetString("PDF_Type"), boldFont, 
                XBrushes.Black, 
                new XRect(520, 135, 95, 27), 
                format);

            Gfx.DrawString(Resources.GetString("PDF_Size"), boldFont,
                XBrushes.Black,
                new XRect(615, 135, 95, 27),
                format);

            Gfx.DrawString(Resources.GetString("PDF_Position"), boldFont,
                XBrushes.Black,
                new XRect(710, 135, 95, 27),
                format);
        }

        /// <summary>
        /// Draws the input or output table, depending on the current table number
        /// </summary>
        private void DrawTable()
        {
            // The switch reads TableNum from the inherited _table, not this page's mIsInput; any
            // value other than 0 or 1 draws nothing.
            switch (_table.TableNum)
            {
                case 0:
                    DrawTableInput();
                    break;
                case 1:
                    DrawTableOutput();
                    break;
            }

            // The page's LineCount is copied from the table after whichever part ran.
            LineCount = _table.LineCount;
        }

        /// <summary>
        /// Draws the input table
        /// </summary>
        private void DrawTableInput()
        {
            // IsDraw is set before the rows and checked afterwards to decide whether to switch to
            // the output table.
            _table.IsDraw = true;
            
            // An input is listed only if its SafetyType has at least one SafetyAny bit, and inputs
            // are sorted by ascending BitOffsMessage, so offsets 16, 0 and 8 print as 0, 8, 16;
            // ToList fixes the selection before the loop starts.
            foreach (IAliasDeviceIO io in mAliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.In && (io.SafetyType & IoSafetyType.SafetyAny) != 0).OrderBy(io => io.BitOffsMessage).ToList())
            {
                // One IO can map to several rows, and each of them is drawn in turn; an IO without
                // a list is skipped.
                List<PdfLinkBaseInfo> pdfLinkBaseInfoList = SafetyProjectDocument.PdfLinkBaseInfoList[io];

                if (pdfLinkBaseInfoList != null)
                {
                    foreach (PdfLinkBaseInfo pdfLinkBaseInfo in pdfLinkBaseInfoList)
                    {
                        // Each stored row receives rectangles that match the header cells, at y
                        // 162 with height 20.
                        pdfLinkBaseInfo.ColumnRects = new List<XRect>(){
                            new XRect(45,162,475,20),
                            new XRect(520,162,95,20),
                            new XRect(615,162,95,20),
                            new XRect(710,162,95,20)                            
                        };

                        _table.SplitString(pdfLinkBaseInfo);

                        _table.DrawTable();
                    }
                }
            }

            if (_table.IsDraw)
            {
                // Setting TableNum to 1 before AddPage makes the next dispatch through DrawTable
                // draw the output table.
                _table.TableNum = 1;
                _table.AddPage();
            }

            // DrawTable is re-entered here, so the switch runs again on the current TableNum; when
            // the input rows finished with IsDraw still set, that value is 1 and the output table
            // is drawn at once, after which the outer DrawTable copies LineCount again.
            DrawTable();
        }

        /// <summary>
        /// Draws the output table
        /// </summary>
        private void DrawTableOutput()
        {
            // The steps are the same as for the inputs, but they use IoDirection.Out and do not
            // re-enter DrawTable at the end.
            _table.IsDraw = true;

            foreach (IAliasDeviceIO io in mAliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.Out && (io.SafetyType & IoSafetyType.SafetyAny) != 0).OrderBy(io => io.BitOffsMessage).ToList())
            {
                List<PdfLinkBaseInfo> pdfLinkBaseInfoList = SafetyProjectDocument.PdfLinkBaseInfoList[io];

                if (pdfLinkBaseInfoList != null)
                {
                    foreach (PdfLinkBaseInfo pdfLinkBaseInfo in pdfLinkBaseInfoList)
                    {
                        pdfLinkBaseInfo.ColumnRects = new List<XRect>(){
                            new XRect(45,162,475,20),
                            new XRect(520,162,95,20),
                            new XRect(615,162,95,20),
                            new XRect(710,162,95,20)                            
                        };

                        _table.SplitString(pdfLinkBaseInfo);

                        _table.DrawTable();
                    }
                }
            }

            if (_table.IsDraw)
            {
                // Resetting TableNum to 0 makes the next DrawTable call start with the input table
                // again.
                _table.TableNum = 0;
                _table.AddPage();
            }
        }
    }
}
