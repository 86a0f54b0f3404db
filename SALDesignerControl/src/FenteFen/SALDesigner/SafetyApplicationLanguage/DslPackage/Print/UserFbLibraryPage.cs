/*
 * Renders a PDF page describing one user function block library as a two-column table of property
 * names and values. The constructor titles the page with the library's name and version and draws
 * the frame and header. Draw then builds fourteen rows in a fixed order, from author through
 * version, each pairing a localized label with the library's value. Every row shares one link item
 * that points at the library object. SetNewLinkBaseInfo packs each label and value into
 * single-entry columns before the rows go through the shared _table helper.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using PdfSharp;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Pdf Page for the user function block library
    /// </summary>
    public class UserFbLibraryPage : PdfPageBase
    {
        #region private fields
        private UserFbLibrary mUserFbLibrary;
        #endregion

        #region properties
        public List<UserFbLibrary> UserFbLibraries;
        #endregion

        #region construction
        public UserFbLibraryPage(SafetyProjectDocument safetyProjectDocument, UserFbLibrary userFbLibrary) : base(safetyProjectDocument)
        {
            mUserFbLibrary = userFbLibrary;
            
            // mUserFbLibrary is read for the title, so a null library fails here; the title reads
            // as label, name and version separated by single spaces.
            PageInfo = Resources.GetString("PDF_UserFbLibrary_Colon") + " " + mUserFbLibrary.Name + " " + mUserFbLibrary.Version;

            // Frame and header are drawn at construction, while the table rows wait until Draw is
            // called.
            DrawFrame();
            DrawHeader();
        }
        #endregion

        #region overrides
        public override void Draw()
        {
            DrawTable();
        }
        #endregion

        #region private methods
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            // The second header cell spans 570, the combined width of the two right-hand columns
            // on the variable table pages, so the right edge stays at x 805.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 570, 27);

            Gfx.DrawString(Resources.GetString("PDF_UserFbLibrary_Properties"), font, XBrushes.Black, new XRect(45, 135, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_UserFbLibrary_Value"), font, XBrushes.Black, new XRect(235, 135, 570, 27), format);
        }

        private void DrawTable()
        {
            _table.IsDraw = true;

            List<PdfLinkBaseInfo> linksBaseInfos = new List<PdfLinkBaseInfo>();

            // This one item, linking to the library and labelled with its name, is reused as the
            // Item of every row rather than recreated per row.
            PdfLinkBase item = new PdfLinkBase
            {
                LinkObject = mUserFbLibrary,
                LinkObjectText = mUserFbLibrary.Name
            };

            // In each row the assignment slot holds the localized property label and the usage
            // slot holds the value, matching the Properties and Value header cells.
            PdfLinkBase assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_Author")
            };

            PdfLinkBase usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Author
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));


            // assignment and usage are rebound to new objects before each row, so rows already
            // added keep their own instances.
            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_Category")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Category
            };

            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_Company")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Company
            };

            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText =  Resources.GetString("PDF_UserFbLibrary_Crc")
            };
            // X4 prints the CRC in uppercase hexadecimal padded to at least four digits, so 255
            // becomes 0x00FF; larger values keep all their digits.
            usage = new PdfLinkBase
            {
                LinkObjectText = string.Format("0x{0:X4}", mUserFbLibrary.Crc)
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_Debug")
            };
            // Debug, Id and InternalVersion are printed through ToString with no extra formatting.
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Debug.ToString()
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_Description")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Description
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_Id")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Id.ToString()
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_InternalVersion")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.InternalVersion.ToString()
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_FilePath")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.FilePath
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_RepositoryLocation")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.RepositoryLocation
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_TargetSystem")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.TargetSystem
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_UserFbLibrary_TargetSystemFirmwareVersion")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.TargetSystemFirmwareVersion
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_Name")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Name
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            assignment = new PdfLinkBase
            {
                LinkObjectText = Resources.GetString("PDF_Version")
            };
            usage = new PdfLinkBase
            {
                LinkObjectText = mUserFbLibrary.Version
            };
            linksBaseInfos.Add(SetNewLinkBaseInfo(item, assignment, usage));

            if (linksBaseInfos != null)
            {
                // Rows are drawn in the order they were added, each with two column rectangles at
                // y 162, 190 and 570 wide, matching the header cells above.
                foreach (var include in linksBaseInfos)
                {
                    include.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20),
                        new XRect(235, 162, 570, 20)};
                    _table.SplitString(include);
                    _table.DrawTable();
                }
                // AddPage is called only if the table still reports IsDraw after the last row.
                if (_table.IsDraw)
                {
                    _table.AddPage();
                }
            }
        }
        /// <summary>
        /// Builds a table row for the library properties page
        /// </summary>
        /// <param name="item">object item the row belongs to</param>
        /// <param name="assignment">text for the property column</param>
        /// <param name="usage">text for the value column</param>        
        /// <returns>the table row with its two columns</returns>
        private PdfLinkBaseInfo SetNewLinkBaseInfo(PdfLinkBase item, PdfLinkBase assignment, PdfLinkBase usage)
        {
            // The row's Item comes from the caller; in DrawTable it is always the library link
            // built at the top.
            PdfLinkBaseInfo linkBaseInfo = new PdfLinkBaseInfo
            {
                Item = item,
            };

            // Each column holds a list, though this page puts exactly one entry in each.
            List<PdfLinkBase> assignments = new List<PdfLinkBase>();
            List<PdfLinkBase> usages = new List<PdfLinkBase>();

            assignments.Add(assignment);
            usages.Add(usage);

            // Columns are appended property first, then value, so their order lines up with the
            // first and second ColumnRects set in DrawTable.
            linkBaseInfo.Columns.Add(new PdfLinkBaseList(assignments));
            linkBaseInfo.Columns.Add(new PdfLinkBaseList(usages));

            return linkBaseInfo;
        }
        #endregion
    }
}
