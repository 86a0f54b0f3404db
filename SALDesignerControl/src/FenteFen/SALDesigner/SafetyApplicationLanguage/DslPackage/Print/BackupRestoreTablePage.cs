namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using System.Collections.Generic;
    using System.Linq;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    /// <summary>
    /// Information page for backup restore routines.
    /// Includes two tables.
    /// Second table build upon Resources.
    /// </summary>
    public class BackupRestoreTablePage : PdfPageBase
    {
        private List<SafetyAliasDevice> mSafetyAliasDevices;
        private bool mIsFirstPage;

        /// <summary>
        /// Creates a new instance of a BackupRestoreTablePage class.
        /// </summary>
        /// <param name="safetyProjectDocument">PDF Document of the Safety Project.</param>
        /// <param name="safetyAliasDevices">List of Safety Alias Devices of current Safety Group.</param>
        /// <param name="tableNum">Counts the amount of tables. So far tableNum 0 is an indicator for first table, which must be build not based on resources.</param>
        public static BackupRestoreTablePage FactoryMethod(SafetyProjectDocument safetyProjectDocument, List<SafetyAliasDevice> safetyAliasDevices, int tableNum)
        {
            // Only table number 0 gets the opening text from DrawHeader; every later table page
            // repeats the frame and column header but not that text.
            if (tableNum == 0)
            {
                return new BackupRestoreTablePage(safetyProjectDocument, safetyAliasDevices, true);
            }
            else
            {
                return new BackupRestoreTablePage(safetyProjectDocument, safetyAliasDevices);
            }
        }

        /// <summary>
        /// Creates a new instance of a BackupRestoreTablePage class.
        /// Used for backup restore routines neither FSozEconnected nor "Backup-Restore-Routine via I/O" is active, therefore the first table is generated.
        /// </summary>
        /// <param name="safetyProjectDocument">PDF Document of the Safety Project.</param>
        /// <param name="safetyAliasDevices">List of Safety Alias Devices of current Safety Group.</param>
        /// <param name="isFirstPage">If true creates the first Page of this kind.</param>
        public BackupRestoreTablePage(SafetyProjectDocument safetyProjectDocument, List<SafetyAliasDevice> safetyAliasDevices, bool isFirstPage) : base(safetyProjectDocument)
        {
            // The list is kept by reference and walked in DrawTable, so it must not be null once
            // Draw is called; an empty list draws no rows but still adds a page.
            this.mSafetyAliasDevices = safetyAliasDevices;
            this.mIsFirstPage = isFirstPage;
            // PageInfo is set before DrawFrame, so the frame can show this title.
            PageInfo = Resources.GetString("PDF_BackupRestore_Title");
            DrawFrame();
            DrawHeader();
            // The header is drawn in the constructor rather than in Draw, so it sits on the page
            // before any table row is added.
            DrawHeaderSubType();
        }

        /// <summary>
        /// Creates a new instance of a BackupRestoreTablePage class.
        /// Backup restore routine via FSozEconnected and is carried out via FSoE Connection.
        /// </summary>
        /// <param name="safetyProjectDocument">PDF Document of the Safety Project.</param>
        /// <param name="safetyAliasDevices">List of Safety Alias Devices of current Safety Group.</param>
        public BackupRestoreTablePage(SafetyProjectDocument safetyProjectDocument, List<SafetyAliasDevice> safetyAliasDevices) : base(safetyProjectDocument)
        {
            this.mSafetyAliasDevices = safetyAliasDevices;
            // This overload never draws the opening text, so it always passes false for the first
            // page flag.
            this.mIsFirstPage = false;
            PageInfo = Resources.GetString("PDF_BackupRestore_Title");
            DrawFrame();
            DrawHeaderSubType();
        }

        /// <summary>
        /// Draws Tables on document
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Opening text
        /// depends on resources and depends on backup restore routine status
        /// </summary>
        private void DrawHeader()
        {
            var tf = new XStringFormat();
            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Near;

            XFont font = new XFont("Arial", 12, XFontStyle.Regular);

            int lineHeight = 100;
            string text = string.Empty;

            // Each device flag counts once, so one object with both flags set adds 2 to the total.
            // For example, 3 objects storing the CRC in the slave and 2 reading it from the master
            // give 5.
            int countFSoEConnectedSafetyDevices = this.SafetyProjectDocument.TscEdit.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave) +
                                                  this.SafetyProjectDocument.TscEdit.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.ReadProjectCrcFromMaster);

            // The sentence is joined from resource strings around two numbers. It reads as
            // "<RestoreIf> Needed <from> count <CorrectCRC>", so changing the word order means
            // changing the resource texts.
            text = Resources.GetString("PDF_BackupRestore_RestoreIf") + " " + this.SafetyProjectDocument.TscEdit.Needed.ToString() + " " + Resources.GetString("PDF_From_Small") + " " + countFSoEConnectedSafetyDevices.ToString() + " " + Resources.GetString("PDF_BackupRestore_FsoEConnectionCorrectCRC");

            // The text is anchored at x 55 in a 100 wide box with Near alignment, so longer text
            // runs past the box to the right instead of wrapping.
            Gfx.DrawString(text, font, XBrushes.Black, new XRect(55, lineHeight, 100, 12), tf);
        }

        /// <summary>
        /// Draws the table header depending on the target system sub type.
        /// </summary>
        private void DrawHeaderSubType()
        {
            string subType = this.SafetyProjectDocument.TscEdit.TargetSystemSubType;
            // EL6900 and EL6930 get a two-column layout; every other sub type, including null,
            // gets the five-column layout. The same test is repeated in DrawTable and must stay in
            // step with it.
            if (subType == "EL6900" || subType == "EL6930")
            {
                DrawHeaderSubTypeEL6900();
            }
            else
            {
                DrawHeaderDefaultSubType();
            }
        }

        /// <summary>
        /// Header for EL6900 Backup Restore Routines.
        /// </summary>
        private void DrawHeaderSubTypeEL6900()
        {
            var tf = new XStringFormat();
            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Near;

            XFont font = new XFont("Arial", 12, XFontStyle.Regular);

            // Center replaces the Near alignment set just above, so all header cells are centred.
            tf.Alignment = XStringAlignment.Center;

            // The two cells cover x 45 to 805 (665 + 95 wide, 29 high). The row rectangles in
            // DrawTable must use the same x positions and widths.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 665, 29);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 710, 135, 95, 29);

            Gfx.DrawString(Resources.GetString("PDF_AliasDevice"), font, XBrushes.Black, new XRect(45, 137, 665, 20), tf);

            font = new XFont("Arial", 8, XFontStyle.Regular);

            // The 190 wide box is centred at 757.5, the middle of the 95 wide column starting at
            // 710, so the label can spill past both column edges.
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_StoreProject"), font, XBrushes.Black, new XRect(662.5, 133, 190, 20), tf);
            // The second label line sits 12 below the first, inside the 29 high header cell.
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_CRCinSlave"), font, XBrushes.Black, new XRect(662.5, 145, 190, 20), tf);
        }

        /// <summary>
        /// Header for Backup Restore Routines of all other sub types.
        /// </summary>
        private void DrawHeaderDefaultSubType()
        {
            var tf = new XStringFormat();
            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Near;

            XFont font = new XFont("Arial", 12, XFontStyle.Regular);

            tf.Alignment = XStringAlignment.Center;

            // The five cells span x 45 to 805: one 380 wide column followed by four 95 wide
            // columns. DrawTable repeats these boundaries for the rows.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 380, 29);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 425, 135, 95, 29);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 95, 29);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 615, 135, 95, 29);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 710, 135, 95, 29);

            Gfx.DrawString(Resources.GetString("PDF_AliasDevice"), font, XBrushes.Black, new XRect(45, 137, 380, 20), tf);

            font = new XFont("Arial", 8, XFontStyle.Regular);

            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_StoreProject"), font, XBrushes.Black, new XRect(425, 133, 95, 20), tf);
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_CRCinSlave"), font, XBrushes.Black, new XRect(425, 145, 95, 20), tf);

            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_StoreSlave"), font, XBrushes.Black, new XRect(520, 133, 95, 20), tf);
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_ProjectCRCinMaster"), font, XBrushes.Black, new XRect(520, 145, 95, 20), tf);

            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_StoreMaster"), font, XBrushes.Black, new XRect(615, 133, 95, 20), tf);
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_ProjectCRCinSlave"), font, XBrushes.Black, new XRect(615, 145, 95, 20), tf);

            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_ReadProject"), font, XBrushes.Black, new XRect(710, 133, 95, 20), tf);
            Gfx.DrawString(Resources.GetString("PDF_BackupRestore_CRCfromMaster"), font, XBrushes.Black, new XRect(710, 145, 95, 20), tf);
        }

        /// <summary>
        /// Builds first table. Depends on the Backup Restore Settings in the Safety Alias Devices.
        /// </summary>
        private void DrawTable()
        {
            // IsDraw is set before the loop and checked afterwards; if the table clears it while
            // drawing, no closing AddPage happens here.
            _table.IsDraw = true;

            foreach (var aliasDevice in this.mSafetyAliasDevices)
            {
                // Only backup/restore objects whose SdsId matches a device in this group are
                // printed. Several objects with the same SdsId each get their own row.
                foreach (SafetyAliasDeviceBackupRestoreObject obj in this.SafetyProjectDocument.TscEdit.SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.SdsId == aliasDevice.SdsId))
                {
                    // The lookup result is checked for null, and objects without link info are
                    // skipped without drawing a row.
                    PdfLinkBaseInfo pdfLinkBaseInfo = this.SafetyProjectDocument.PdfLinkBaseInfoList[obj];
                    if (pdfLinkBaseInfo != null)
                    {
                        // The column list is rebuilt for every object, so rectangles from an
                        // earlier page or layout are not reused.
                        pdfLinkBaseInfo.ColumnRects = new List<XRect>();
                        string subType = this.SafetyProjectDocument.TscEdit.TargetSystemSubType;
                        if (subType == "EL6900" || subType == "EL6930")
                        {
                            // Rows start at y 164, directly under the header at 135 + 29, and use
                            // the same columns as the header.
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(45, 164, 665, 20));
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(710, 164, 95, 20));
                        }
                        else
                        {
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(45, 164, 380, 20));
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(425, 164, 95, 20));
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(520, 164, 95, 20));
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(615, 164, 95, 20));
                            pdfLinkBaseInfo.ColumnRects.Add(new XRect(710, 164, 95, 20));
                        }

                        _table.SplitString(pdfLinkBaseInfo);
                        _table.DrawTable();
                    }
                }
            }

            if (_table.IsDraw)
            {
                // TableNum is reset to 0 before the closing page is added.
                _table.TableNum = 0;
                _table.AddPage();
            }
        }
    }
}
