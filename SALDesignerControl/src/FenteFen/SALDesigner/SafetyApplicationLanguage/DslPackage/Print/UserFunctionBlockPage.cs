/*
 * Renders a PDF page for one user function block, adding text and links around its diagram. The
 * constructor sets the page title from the instance name only when the fb-per-page setting maps to
 * one block per page, and gives the block's safety application a resolver if it has none. DrawText
 * then writes the order of execution, then either the library version and name or the block type,
 * and then the CRC. It registers a page link on the library name or type whose target is the
 * library object or the block's model.
 */
using System;
using System.Linq;
using System.Text;
using PdfSharp;
using PdfSharp.Drawing;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Pdf view of the User Function Block
    /// </summary>
    public class UserFunctionBlockPage : FunctionBlockBasePage
    {
        #region private fields
        private UserFunctionBlock mUserFunctionBlock;
        #endregion

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="fb"></param>
        /// <param name="orientation"></param>
        public UserFunctionBlockPage(SafetyProjectDocument safetyProjectDocument, FunctionBlockBase fb, PageOrientation orientation)
            : base(safetyProjectDocument, fb, orientation)
        {
            // The cast requires fb to be a UserFunctionBlock; any other FunctionBlockBase throws
            // InvalidCastException here.
            mUserFunctionBlock = (UserFunctionBlock)fb;

            // FbPerPage is mapped through FbPerPageSelectIndex; with a result of 1 the instance
            // name becomes the page title, otherwise the title stays empty and DrawText prints the
            // name on the page when the result exceeds 1.
            if (PdfPrintHelper.FbPerPageSelectIndex[SafetyProjectDocument.DocumentationSetting.FbPerPage] == 1)
            {
                PageInfo = mUserFunctionBlock.InstanceName;
            }
            else
            {
                PageInfo = string.Empty;
            }

            //if local fb, create a new userfunctionblockresolver for the designer file
            if (mUserFunctionBlock.Network.SafetyApplication.UserFunctionBlockResolver == null)
                mUserFunctionBlock.Network.SafetyApplication.UserFunctionBlockResolver = new UserFunctionBlockResolver(SafetyProjectDocument.SafetyProjectNode);
        }
        #endregion

        #region overrides
        /// <summary>
        /// Draw the text and image, called from pdfpagebase
        /// </summary>
        public override void Draw()
        {
            DrawText();
            DrawImage();
        }
        #endregion

        #region private methods
        /// <summary>
        /// draws the given version and name of the library - if not in one
        /// </summary>
        private void DrawText()
        {
            XStringFormat format = new XStringFormat { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Near };
            XFont font = new XFont("Arial", 12, XFontStyle.Regular);
            int inLeftBorder = 55;
            int inUpperBorder = 90;
            int inCounter = 0;

            if (PdfPrintHelper.FbPerPageSelectIndex[SafetyProjectDocument.DocumentationSetting.FbPerPage] > 1)
            {
                // The instance name sits at x 55, y 60, in 12 point.
                Gfx.DrawString(FunctionBlockBase.InstanceName, font, XBrushes.Black, new XRect(55, 60, 200, 32), format);
            }

            inLeftBorder = 55;
            // Text lines stack upward from y 520 at a 15-point pitch: order of execution at 520,
            // then library version or type at 505, and library name at 490.
            inUpperBorder = 520;
            font = new XFont("Arial", 10, XFontStyle.Regular);
            Gfx.DrawString(Resources.GetString("PDF_OrderOfExecution") + " " + mUserFunctionBlock.DisplayOrderOfExecution, font, XBrushes.Black, new XRect(inLeftBorder, inUpperBorder - 15 * inCounter, 100, 12), format);
            inCounter++;

            if (mUserFunctionBlock.IsFromLibrary)
            {
                Gfx.DrawString(Resources.GetString("PDF_UserFbLibraryVersion") + " " + mUserFunctionBlock.LibraryVersion, font, XBrushes.Black, new XRect(inLeftBorder, inUpperBorder - 15 * inCounter, 100, 12), format);
                inCounter++;

                // The label is measured so the value can start right after it, at x 55 plus the
                // label width.
                var LibName = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, Resources.GetString("PDF_UserFbLibraryName") + " ");
                Gfx.DrawString(Resources.GetString("PDF_UserFbLibraryName") + " ", font, XBrushes.Black, new XRect(inLeftBorder, inUpperBorder - 15 * inCounter, LibName.Width, LibName.Height), format);

                var Lib = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, mUserFunctionBlock.LibraryName + " ");
                Gfx.DrawString(mUserFunctionBlock.LibraryName, font, XBrushes.Black, new XRect(inLeftBorder + LibName.Width, inUpperBorder - 15 * inCounter, Lib.Width, Lib.Height), format);

                // The library is matched by Id against the project's used libraries; if none
                // matches, obj is null and the link is still added with no target object.
                UserFbLibrary obj = SafetyProjectDocument.SafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries.FirstOrDefault(x => x.Id == mUserFunctionBlock.LibraryGuid);

                // The link rectangle is 15 high, the line pitch, and as wide as the library name
                // measured with a trailing space.
                PdfLinkBase linkObject = new PdfLinkBase()
                {
                    LinkObject = obj,
                    LinkObjectText = mUserFunctionBlock.LibraryName,
                    RectanglePos = new XRect(inLeftBorder + LibName.Width, inUpperBorder - 15 * inCounter, Lib.Width, 15)
                };

                PdfPageLinks.Add(linkObject);
            }
            else
            {
                var Type = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, Resources.GetString("PDF_Type_Colon") + " ");
                Gfx.DrawString(Resources.GetString("PDF_Type_Colon") + " ", font, XBrushes.Black, new XRect(inLeftBorder, inUpperBorder - 15 * inCounter, Type.Width, Type.Height), format);

                var inType = SafetyProjectDocument.PdfStringInfos.GetTextSize(font, Gfx, mUserFunctionBlock.GetUserFunctionNameValue() + " ");
                Gfx.DrawString(mUserFunctionBlock.GetUserFunctionNameValue(), font, XBrushes.Black, new XRect(inLeftBorder + Type.Width, inUpperBorder - 15 * inCounter, inType.Width, inType.Height), format);

                // For a block outside a library, the link points at the model that UserFbHandler
                // returns for the block's SchematicGuid.
                PdfLinkBase linkObject = new PdfLinkBase()
                {
                    LinkObject = SafetyProjectDocument.SafetyProjectNode.UserFbHandler.GetModel(mUserFunctionBlock.SchematicGuid),
                    LinkObjectText = mUserFunctionBlock.GetUserFunctionNameValue(),
                    RectanglePos = new XRect(inLeftBorder + Type.Width, inUpperBorder - 15 * inCounter, inType.Width, 15)
                };

                PdfPageLinks.Add(linkObject);
            }

            // The CRC is drawn at x 580 on the first line's y of 520, level with the order of
            // execution, in uppercase hex padded to four digits.
            inLeftBorder = 580;
            Gfx.DrawString(Resources.GetString("PDF_UserFbCRC") + " " + String.Format("0x{0:X4}", mUserFunctionBlock.UfbDefCrc), font, XBrushes.Black, new XRect(inLeftBorder, inUpperBorder, 100, 12), format);
        }
        #endregion
    }
}
