/*
 * Renders one PDF page for a safety application, either as the diagram image inside the page frame
 * or as a parameter sheet that lists the group settings as label and value rows. The constructor
 * only stores the diagram form, the safety application and the page caption. Nothing is drawn
 * until Draw or DrawParameters is called, and each of them draws the frame first. DrawParameters
 * puts labels at x=55 and values at x=275, and gets the y position from a row counter times 15
 * points. Each value section jumps back to the row saved when its label section began, so every
 * value sits beside its label.
 */
using PdfSharp.Drawing;
using System;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Class representing an page with an safety diagram in PDF export.
    /// </summary>
    public class SafetyApplicationDiagramPage : PdfPageBase
    {
        #region Variables

        /// <summary>
        /// The current <see cref="SafetyApplication"/> instance
        /// </summary>
        private SafetyApplication mSafety;

        /// <summary>
        /// The current <see cref="XForm"/> instance
        /// </summary>
        private XForm mXForm;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyApplicationDiagramPage"/> class.
        /// </summary>
        /// <param name="safetyProjectDocument">The <see cref="SafetyProjectDocument"/> instance.</param>
        /// <param name="safety">The <see cref="SafetyApplication"/> instance.</param>
        /// <param name="pageInfo">The page identifier.</param>
        /// <param name="xForm">The image of the safety applicaton diagram page.</param>
        public SafetyApplicationDiagramPage(SafetyProjectDocument safetyProjectDocument, SafetyApplication safety, string pageInfo, XForm xForm)
            : base(safetyProjectDocument)
        {
            // The form is only kept here; DrawImage places it at a fixed offset when Draw runs.
            mXForm = xForm;
            mSafety = safety;
            
            // The caller supplies the page identifier as it stands, unlike the table pages, which
            // build their caption from resources.
            PageInfo = pageInfo;
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// This is the diagram form of the page; the parameter form is produced by DrawParameters
        /// instead.
        /// </summary>
        public override void Draw()
        {
            // The frame is drawn before the image, so the image is painted over it.
            DrawFrame();
            DrawImage();
        }

        /// <summary>
        /// Draws the safety application parameters.
        /// </summary>
        public void DrawParameters()
        {
            DrawFrame();
            XStringFormat format = new XStringFormat() { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Near };
            // Row 8 puts the first heading at y = 15 * 8 = 120; each later row moves down 15
            // points.
            int valueColumnPos = 275;
            int rowPos = 8;

            #region GroupInfo
            XFont linkFont = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawString(Resources.GetString("PDF_Administration_InfoData"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            // The MapDiag label lands on row 9 (y=135) and MapState on row 10 (y=150); the += 2
            // then skips one blank row to row 12.
            rowPos++;

            linkFont = new XFont("Arial", 10, XFontStyle.Bold);
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapDiag"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapState"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion GroupInfo

            #region SafetyGroupCustomization
            // The customization heading is drawn on row 12 (y=180), so its labels start on row 13.
            linkFont = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_CustomizationSettings"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;

            linkFont = new XFont("Arial", 10, XFontStyle.Bold);
            // Saved so the customization values can later be drawn on exactly the same rows as
            // these labels.
            int groupCustomizationStartValueRow = rowPos;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_PassivationAllowed"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_PermanentDeactivationAllowed"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_TemporaryDeactivationAllowed"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_TimeoutPassivationAllowed"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_CustomizingSettings"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            // After the five labels on rows 13 to 17, the += 2 moves to row 19 for the failsafe
            // heading.
            rowPos += 2;
            #endregion SafetyGroupCustomization

            #region SafetyGroupFailsafe
            linkFont = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_FailsafeSettings"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;

            linkFont = new XFont("Arial", 10, XFontStyle.Bold);
            // Row 20 is saved here; the startup heading then follows on row 22 and its label on
            // row 23.
            int groupFSStartValueRow = rowPos;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_AnalogFBFailSafe"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion SafetyGroupFailsafe

            #region SafetyGroupStartup
            linkFont = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_StartupSettings"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos++;

            linkFont = new XFont("Arial", 10, XFontStyle.Bold);
            // Saved for the same reason as the other start rows, so the startup value lines up
            // with this label.
            int groupStartupStartValueRow = rowPos;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_VerifyAnalogStartup"),
                           linkFont, XBrushes.Black, new XRect(55, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion SafetyGroupStartup

            #region GroupValues
            // Unlike the other sections, this start row is a literal that must match the MapDiag
            // label row (8 + 1); if rows are added above it, this value has to change with them.
            rowPos = 9;
            linkFont = new XFont("Arial", 10, XFontStyle.Regular);
            Gfx.DrawString(mSafety.MapDiag.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(mSafety.MapState.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion GroupValues

            #region GroupCustomizationValues
            linkFont = new XFont("Arial", 10, XFontStyle.Regular);
            rowPos = groupCustomizationStartValueRow;

            // These flags are combined with || in CustomizingSettings, so they are booleans and
            // print as True or False.
            Gfx.DrawString(mSafety.PassificationAllowed.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(mSafety.PermamentDeactivationAllowed.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(mSafety.TemporaryDeactivationAllowed.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos++;
            Gfx.DrawString(mSafety.TimeoutPassificationAllowed.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos++;
            // The cell stays blank whenever CustomizingSettings returns an empty string.
            Gfx.DrawString(CustomizingSettings(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion GroupCustomizationValues

            #region GroupFSValues
            linkFont = new XFont("Arial", 10, XFontStyle.Regular);
            // The failsafe value reuses the saved row 20, next to its single label.
            rowPos = groupFSStartValueRow;

            Gfx.DrawString(mSafety.AnalogFBOutputReplacementValues.ToString(), linkFont,
                   XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion GroupFSValues

            #region GroupStartupValues
            linkFont = new XFont("Arial", 10, XFontStyle.Regular);
            // The startup value reuses the saved row 23.
            rowPos = groupStartupStartValueRow;

            Gfx.DrawString(mSafety.VerifyAnalogFBInputsIfStart.ToString(), linkFont,
                    XBrushes.Black, new XRect(valueColumnPos, 15 * rowPos, 100, 12), format);
            rowPos += 2;
            #endregion GroupStartupValues
        }

        /// <summary>
        /// Draws the safety application diagram image.
        /// </summary>
        private void DrawImage()
        {
            // The form is placed with its top-left corner at (50, 95) and keeps its own size.
            Gfx.DrawImage(mXForm, 50, 95);
        }

        /// <summary>
        /// Returns the customizing settings value of the current safety application.
        /// </summary>
        /// <returns>Customizing settings value.</returns>
        private string CustomizingSettings()
        {
            // Empty by default, so every path that fails a check below returns an empty string.
            string returnValue = String.Empty;

            // The as cast gives null when the edited target system configuration is of any other
            // type, which skips the lookup.
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigEL6910 targetSystemConfig
            = SafetyProjectDocument.TscEdit as Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigEL6910;

            // Without at least one customized group there is nothing to look up.
            if (targetSystemConfig != null
            && targetSystemConfig.CustomizedGroups.Count > 0)
            {
                // Only these three flags lead to a lookup; the timeout passivation flag alone does
                // not.
                if (mSafety.PassificationAllowed
                || mSafety.PermamentDeactivationAllowed
                || mSafety.TemporaryDeactivationAllowed)
                {
                    int mapID;
                    // A group with no entry in CustomizedGroups falls back to map id 0, which is
                    // then looked up like any other id.
                    if (!targetSystemConfig.CustomizedGroups.TryGetValue(mSafety.Id, out mapID))
                        mapID = 0;

                    // The text for the map id is written straight into returnValue through the out
                    // parameter, replacing the empty default.
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.CustomizeGroups.CustomizingState.TryGetValue(mapID, out returnValue);
                }
            }
            return returnValue;
        }

        #endregion Methods
    }
}
