/*
 * Lays out and draws a PDF page listing, for each user, which access rights of an EL6910 target
 * system configuration they hold. The constructor stores the restore-right flag, sizes the columns
 * and draws a gray header row. DrawTable then builds one row per user from the rights dictionary,
 * sorting each right into a column by its numeric code, and hands the row to _table to split and
 * draw. The restore-project column appears only when the flag is set, so the column count, the
 * header texts and the row columns must all agree on it.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class UserAdministrationTablePage6910 : UserAdministrationTablePage
    {
        /// <summary>
        /// Decides whether the restore-project column exists. It is set only in the constructor and
        /// read by SetColumnNum, GetHeaderText and DrawTable.
        /// </summary>
        private Boolean mAnyUserHasRestoreProjAccessRight = false;

        /// <summary>
        /// Set to 7, or to 8 when the restore column is shown. It bounds the header and rectangle
        /// loops.
        /// </summary>
        private int mColumnNum;
        private int mColumnWidth;
        /// <summary>
        /// Takes the 760-point remainder left over after integer division of the other columns.
        /// With 7 columns the others are 108 wide and this one is 760 - 6*108 = 112.
        /// </summary>
        private int mFirstColumnWidth;

        /// <summary>
        /// Key is the user name and value holds the names of the rights that user has. Each entry
        /// becomes one table row.
        /// </summary>
        protected Dictionary<String, List<String>> TargetSystemConfigEL6910AccessRights;

        public UserAdministrationTablePage6910(SafetyProjectDocument safetyProjectDocument, Boolean hasTable,
            bool anyUserHasRestoreProjAccessRight,
            Dictionary<String, List<String>> targetSystemConfigEL6910AccessRights) : base(safetyProjectDocument, hasTable)
        {
            // The flag must be stored before SetTableSize and DrawHeader, because both read it
            // through the column count and the header texts.
            mAnyUserHasRestoreProjAccessRight = anyUserHasRestoreProjAccessRight;
            TargetSystemConfigEL6910AccessRights = targetSystemConfigEL6910AccessRights;
            SetTableSize();
            DrawHeader();
        }

        protected override void DrawHeader()
        {
            XStringFormat stringFormat = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };
            XFont font = new XFont("Arial", 8, XFontStyle.Regular);

            List<PdfLinkBase> linkbases = GetHeaderText();
            for (int i = 0; i < mColumnNum; i++)
            {
                // Vertical step between the header text lines in the 54-point band. Two texts give
                // 54/3 = 18, so they are placed at y 143 and 161. Three texts give 13 after
                // integer division.
                var numberOfLines = 54 / (linkbases[i].Texts.Count + 1);
                // linkbases is indexed up to mColumnNum. GetHeaderText returns 7 or 8 entries
                // under the same flag, so the two match.
                if (i == 0)
                {
                    Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, mFirstColumnWidth, 54);
                    Gfx.DrawString(linkbases[i].Texts[0], font, XBrushes.Black, new XRect(45, 125 + numberOfLines, mFirstColumnWidth, 27), stringFormat);
                }
                else
                {
                    // x is the 45-point left margin plus the first column plus (i-1) ordinary
                    // columns. With 7 columns, i=3 gives 45 + 112 + 216 = 373.
                    Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, (45 + mFirstColumnWidth + mColumnWidth * (i - 1)), 135, mColumnWidth, 54);
                    int j = 1;
                    foreach (string linkbase in linkbases[i].Texts)
                    {
                        Gfx.DrawString(linkbase, font, XBrushes.Black,
                          new XRect((45 + mFirstColumnWidth + mColumnWidth * (i - 1)), 125 + numberOfLines * (j), mColumnWidth, 27), stringFormat);
                        j++;
                    }
                }
            }
            // The header band runs from y 135 to 189. DrawTable uses 189 as the top of each row's
            // rectangles.
            EndOfHeaderLine = 135 + 54;
        }

        /// <summary>
        /// Entries are returned in column order. The restore entry goes just before the last,
        /// activate/deactivate entry, and only when the flag is set.
        /// </summary>
        private List<PdfLinkBase> GetHeaderText()
        {
            List<PdfLinkBase> returnValue = new List<PdfLinkBase>();

            PdfLinkBase pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Name") }
            };
            returnValue.Add(pdfLinkBase);

            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_Change"), Resources.GetString("PDF_Administration_Password") }
            };
            returnValue.Add(pdfLinkBase);

            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_DownloadSafe"), Resources.GetString("PDF_Administration_LogicData") }
            };
            returnValue.Add(pdfLinkBase);

            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_Download"), Resources.GetString("PDF_Administration_MappingData") }
            };
            returnValue.Add(pdfLinkBase);

            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_DownloadSafeUser"), Resources.GetString("PDF_Administration_DataReplacement"), Resources.GetString("PDF_Administration_Values") }
            };
            returnValue.Add(pdfLinkBase);

            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_Download"), Resources.GetString("PDF_Administration_InfoData") }
            };
            returnValue.Add(pdfLinkBase);

            if (mAnyUserHasRestoreProjAccessRight)
            {
                pdfLinkBase = new PdfLinkBase
                {
                    Texts = new List<string>() { Resources.GetString("PDF_Administration_DownloadProject"), Resources.GetString("PDF_Administration_DataIn"), Resources.GetString("PDF_Administration_RestoreMode") }
                };
                returnValue.Add(pdfLinkBase);
            }
            pdfLinkBase = new PdfLinkBase
            {
                Texts = new List<string>() { Resources.GetString("PDF_Administration_ActivateDeactivate"), Resources.GetString("PDF_Administration_Groups") }
            };
            returnValue.Add(pdfLinkBase);
            return returnValue;
        }

        /// <summary>
        /// Builds and draws one row per user, then asks _table for a new page if IsDraw is set
        /// afterward.
        /// </summary>
        protected override void DrawTable()
        {
            foreach (KeyValuePair<String, List<String>> kvp in TargetSystemConfigEL6910AccessRights)
            {
                PdfLinkBaseInfo linkbaseInfo = new PdfLinkBaseInfo
                {
                    ColumnRects = new List<XRect>()
                };
                List<PdfLinkBase> userNameColumn = new List<PdfLinkBase>();
                List<PdfLinkBase> changePasswordRight = new List<PdfLinkBase>();
                List<PdfLinkBase> downloadRight = new List<PdfLinkBase>();
                List<PdfLinkBase> downloadAllRight = new List<PdfLinkBase>();
                List<PdfLinkBase> logicDataWriteRight = new List<PdfLinkBase>();
                List<PdfLinkBase> activationRight = new List<PdfLinkBase>();
                List<PdfLinkBase> restoreProjRight = new List<PdfLinkBase>();
                List<PdfLinkBase> activateDeacticateRight = new List<PdfLinkBase>();

                PdfLinkBase adminRight = new PdfLinkBase
                {
                    LinkObject = true,
                    LinkObjectText = kvp.Key,
                    IsComboBox = false
                };
                userNameColumn.Add(adminRight);
                // A direct cast, so it throws InvalidCastException if TscEdit is of another type.
                TargetSystemConfigEL6910 targetSystemConfig = (TargetSystemConfigEL6910)SafetyProjectDocument.TscEdit;
                foreach (KeyValuePair<String, uint> targetSystemConfigEL6910AccessRight in targetSystemConfig.GetAccessRightsAsDictionary)
                {
                    string accessRightName = targetSystemConfigEL6910AccessRight.Key;
                    uint accessRight = targetSystemConfigEL6910AccessRight.Value;
                    PdfLinkBase userRight = new PdfLinkBase
                    {
                        LinkObject = kvp.Value.Exists(x => x == accessRightName),
                        LinkObjectText = kvp.Key,
                        IsComboBox = true
                    };
                    // Access-right codes other than those listed are placed in no column and are
                    // not printed.
                    switch (accessRight)
                    {
                        case 2:
                            changePasswordRight.Add(userRight);
                            break;
                        case 3:
                            downloadRight.Add(userRight);
                            break;
                        case 4:
                            downloadAllRight.Add(userRight);
                            break;
                        case 5:
                            logicDataWriteRight.Add(userRight);
                            break;
                        case 6:
                            activationRight.Add(userRight);
                            break;
                        case 7:
                            restoreProjRight.Add(userRight);
                            break;
                        case 16:
                            activateDeacticateRight.Add(userRight);
                            break;
                    }
                }
                // This order must match the order from GetHeaderText, or cells would appear under
                // the wrong headings.
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(userNameColumn));
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(changePasswordRight));
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(downloadRight));
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(downloadAllRight));
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(logicDataWriteRight));
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(activationRight));
                // restoreProjRight is filled either way, but without the flag it is dropped here.
                // This keeps the row at mColumnNum columns.
                if (mAnyUserHasRestoreProjAccessRight)
                {
                    linkbaseInfo.Columns.Add(new PdfLinkBaseList(restoreProjRight));
                }
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(activateDeacticateRight));

                // The rectangles reuse the header's x geometry, 20 points high at EndOfHeaderLine,
                // one per column added above.
                for (int i = 0; i < mColumnNum; i++)
                {
                    if (i == 0)
                        linkbaseInfo.ColumnRects.Add(new XRect(45, EndOfHeaderLine, mFirstColumnWidth, 20));
                    else
                        linkbaseInfo.ColumnRects.Add(new XRect(45 + mFirstColumnWidth + (mColumnWidth * (i - 1)), EndOfHeaderLine, mColumnWidth, 20));
                }

                _table.SplitString(linkbaseInfo);
                _table.DrawTable();
            }
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }

        private void SetTableSize()
        {
            // Order matters here. The width needs mColumnNum, and the first-column width needs
            // mColumnWidth.
            SetColumnNum();
            SetColumnWidth();
            SetFirstColumnWidth();
        }

        private void SetColumnNum()
        {
            if (!mAnyUserHasRestoreProjAccessRight)
            {
                mColumnNum = 7;
            }
            else
            {
                mColumnNum = 8;
            }
        }

        private void SetFirstColumnWidth()
        {
            // With 8 columns, 760 - 95*7 = 95, so the first column is no wider than the others.
            mFirstColumnWidth = 760 - mColumnWidth * (mColumnNum - 1);
        }

        private void SetColumnWidth()
        {
            // Integer division. Any remainder goes to the first column in SetFirstColumnWidth.
            mColumnWidth = 760 / mColumnNum;
        }
    }
}
