/*
 * Renders one PDF page about a single alias device: the constructor sets up the page, its form and
 * its header texts, and Draw then adds a device picture and type line, connection and linking
 * parameters, and a picture of the address switches or dials. All drawing goes through Gfx onto
 * the XForm. The inherited LineCount works as a vertical cursor in rows of 15 points, and each
 * stage reads it and moves it down, so AddImage, DrawText and DrawImage must run in that order.
 * Callers can add more rows through the public AddEntry overloads, using GetMaxTextLength to line
 * up a value column, and those calls should come after Draw because Draw sets the custom-CRC flag
 * that AddEntry reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Project;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Page for one alias device. It keeps the device and a flag that shifts later title rows, and
    /// everything is drawn through the base class's graphics and line cursor.
    /// </summary>
    public class AliasDevicePage : PdfPageBase
    {
        #region Constructor

        /// <summary>
        /// Device shown on this page. It is set once in the constructor and read by every drawing
        /// step.
        /// </summary>
        private AliasDevice mAliasDevice;
        /// <summary>
        /// Becomes true during DrawText when the device is an ESI device in the custom-CRC master
        /// mode. It adds one row for the generator polynomial and makes AddEntry(text, lineCount)
        /// draw one row lower.
        /// </summary>
        private bool mIsCustomCRC;

        /// <summary>
        /// isSafeParameter only decides whether the header PageInfo is set. The object location is
        /// always built from the device's group node.
        /// </summary>
        public AliasDevicePage(SafetyProjectDocument safetyProjectDocument, AliasDevice aliasDevice, bool isSafeParameter)
            : base(safetyProjectDocument)
        {
            Page.Orientation = PageOrientation.Portrait;
            // A form is built here and Gfx draws into it, so every later Draw call writes onto
            // this form and not straight onto the PDF page.
            this.XForm = new XForm(this.SafetyProjectDocument.PdfDocument, (XUnit)PAGE_H, (XUnit)PAGE_W);
            this.Gfx = XGraphics.FromForm(this.XForm);

            mAliasDevice = aliasDevice;
            if (!isSafeParameter)
            {
                // Header text is the device name, with the localized "local" marker in parentheses
                // when the device is linked locally. For a device named Dev1 that is not local,
                // this gives just "Dev1".
                this.PageInfo = mAliasDevice.Name + (mAliasDevice.LinkingMode == LinkingModeEnum.Local ? " (" + Resources.GetString("PDF_Local")+ ")" : string.Empty);
            }
            // The cast to HierarchyNode assumes the group node is a project hierarchy node, and
            // its Caption becomes the group name in the location text.
            this.ObjectLocation = Resources.GetString("PDF_TwinSAFEGroup") + " " + ((HierarchyNode)mAliasDevice.GroupNode).Caption;
            mIsCustomCRC = false;
            // The frame is drawn once here, before any content, so Draw only adds to a page that
            // is already framed.
            this.DrawFrame();
        }

        #endregion

        #region Draw
        /// <summary>
        /// The order is required: AddImage places the picture relative to LineCount before DrawText
        /// advances it, and DrawImage starts at the row where DrawText stopped.
        /// </summary>
        public override void Draw()
        {
            this.AddImage();
            this.DrawText();
            this.DrawImage();
        }
        #endregion

        #region Function

        /// <summary>
        /// Draws two label/value tables for a non-local safety alias device, or only the local
        /// parameter line for a local one. Every other device gets nothing. Labels go at x = 55 and
        /// values at x = 175. Each table first draws its labels downward, then resets to a saved
        /// row and draws the values on the same rows.
        /// </summary>
        private void DrawText()
        {
            if (mAliasDevice is SafetyAliasDevice && mAliasDevice.LinkingMode != LinkingModeEnum.Local)
            {
                XStringFormat format = new XStringFormat();
                format.LineAlignment = XLineAlignment.Center;
                format.Alignment = XStringAlignment.Near;

                XFont xFont = new XFont("Arial", 12, XFontStyle.Bold);
                // Left edge of the value column, 120 points right of the labels at 55.
                int dataStartX = 175;
                // Skips 10 rows of the page before the tables, which leaves room for the type line
                // and picture that AddImage drew earlier.
                LineCount = LineCount + 10;
                int startLineCount = LineCount;
                SafetyAliasDevice safetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                // The type test above already rules out null here, so this check never fails for
                // the branch that reaches it.
                if (safetyAliasDevice != null)
                {
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_Title"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    xFont = new XFont("Arial", 10, XFontStyle.Bold);

                    // Saved first label row of the parameter table, so the values can be drawn
                    // from it again and end up level with their labels.
                    int startLineCountBackup = startLineCount;
                    Gfx.DrawString(Resources.GetString("PDF_Type_Colon"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_ProductRevision"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_AutoIncAddr"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_EtherCATaddr"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_IdentificationValue"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_PreviousPort"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(string.Format("{0}:", Resources.GetString("PDF_EtherCATparameter_PhysicalDevice")), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    // The +2 is thrown away two lines later when the counter is reset to the saved
                    // row.
                    startLineCount = startLineCount + 2;
                    xFont = new XFont("Arial", 10, XFontStyle.Regular);
                    startLineCount = startLineCountBackup;

                    // Parameters are read from an XML document found by the device's object id.
                    // Each value lookup below falls back to an empty string, so a missing entry
                    // leaves its row blank instead of failing.
                    XmlDocument xmlDoc = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetXmlDocumentByObjectIdRefPdfPage((int)safetyAliasDevice.ObjectId, this);
                    string value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetEtherCatParameterValueByName(xmlDoc, "ItemSubTypeName");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetEtherCatParameterValueByName(xmlDoc, "ProductRevision");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetEtherCatParameterValueByName(xmlDoc, "AutoIncAddr");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetEtherCatParameterValueByName(xmlDoc, "PhysAddr");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    // Identification is read as an attribute, not an element value, unlike the
                    // rows around it.
                    value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetEtherCatParameterAttributeByName(xmlDoc, "Identification");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    value = this.SafetyProjectDocument.PdfTCatSysManagerInfos.GetPreviousPortValueByName(xmlDoc, "PreviousPort");
                    Gfx.DrawString(string.IsNullOrEmpty(value) ? string.Empty : value, xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    // Physical device path is empty except for a custom alias device with exactly
                    // one linked counterpart. The multi-line helper advances startLineCount past
                    // however many rows the path takes.
                    value = this.GetCustomFsoEPhysicalDevicePath(safetyAliasDevice);
                    this.DrawMultiLineText(format, xFont, value,
                       new XRect(dataStartX, 15, 350, 12), 1, ref startLineCount, false);
                    // Two blank rows separate the parameter table from the connection table title.
                    startLineCount = startLineCount + 2;
                    xFont = new XFont("Arial", 12, XFontStyle.Bold);
                    Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_Title"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    xFont = new XFont("Arial", 10, XFontStyle.Bold);

                    startLineCountBackup = startLineCount;
                    Gfx.DrawString(Resources.GetString("PDF_Name_Colon"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_ConnNo"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_ConnId"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_FSoEWatchdog"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_Mode"), xFont, XBrushes.Black,
                        new XRect(55, 15 * startLineCount, 100, 12), format);
                    startLineCount++;

                    var esiFsoeSafetyAliasDevice = safetyAliasDevice as EsiFsoeAliasDevice;
                    // A seventh label row for the custom generator polynomial is added only in
                    // this mode, and the flag set here is read again when the values are drawn and
                    // later by AddEntry.
                    if (esiFsoeSafetyAliasDevice != null && esiFsoeSafetyAliasDevice.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master)
                    {
                        Gfx.DrawString(Resources.GetString("PDF_ConnectionParameter_CustomCRC"), xFont, XBrushes.Black,
                            new XRect(55, 15 * startLineCount, 100, 12), format);
                        startLineCount++;
                        mIsCustomCRC = true;
                    }

                    // Sets the cursor to the row after the last label, so blocks that follow start
                    // below the whole table even though the values are drawn afterwards from the
                    // saved row.
                    LineCount = startLineCount;
                    int endLineCount = startLineCount;
                    startLineCount = startLineCountBackup;
                    // The name value is built from the SDS id, for example an SdsId of 4 prints
                    // Message_4.
                    Gfx.DrawString("Message_" + safetyAliasDevice.SdsId.ToString(), xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(safetyAliasDevice.ConnectionNo.ToString(), xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(safetyAliasDevice.ConnectionId.ToString(), xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(safetyAliasDevice.Watchdog.ToString(), xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;
                    Gfx.DrawString(safetyAliasDevice.ConnectionTypeAndMode.ToString(), xFont, XBrushes.Black,
                       new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                    startLineCount++;

                    // Uses esiFsoeSafetyAliasDevice without a null check. This is only reached
                    // when the flag was set in the same call, which needs that cast to have
                    // succeeded.
                    if (mIsCustomCRC)
                    {
                        Gfx.DrawString(esiFsoeSafetyAliasDevice.CustomGeneratorPolynomial.ToString(), xFont, XBrushes.Black,
                            new XRect(dataStartX, 15 * startLineCount, 100, 12), format);
                        startLineCount++;
                    }

                    string connVars = GetConnectionVariable(safetyAliasDevice);
                    xFont = new XFont("Arial", 10, XFontStyle.Bold);

                    // Connection variables start right under the connection table. The label and
                    // the values both start from endLineCount, so they share their first row.
                    int iStart = endLineCount;

                    // The block is only drawn when the editor supports the feature and the
                    // converter gave some text. Otherwise iStart stays at endLineCount.
                    if (this.SafetyProjectDocument.TscEdit.ConnectionErrAckSupported && !string.IsNullOrEmpty(connVars))
                    {
                        this.DrawMultiLineText(format, xFont, Resources.GetString("PDF_ConnectionParameter_ConnectionVariables"), new XRect(dataStartX, 15, 100, 12), 3, ref iStart, false);
                    }

                    xFont = new XFont("Arial", 10, XFontStyle.Regular);

                    // Reset so the values begin on the same row as their label. The row after the
                    // values, left in iStart by the ref argument, becomes the start of the next
                    // block.
                    iStart = endLineCount;
                    if (this.SafetyProjectDocument.TscEdit.ConnectionErrAckSupported && !string.IsNullOrEmpty(connVars))
                    {
                        this.DrawMultiLineText(format, xFont, connVars, new XRect(dataStartX, 15, 100, 12), 3, ref iStart, false);
                    }

                    string dynSafeAddr = GetDynamicPortionSafetyAddress(safetyAliasDevice);
                    xFont = new XFont("Arial", 10, XFontStyle.Bold);

                    // Saved start of the dynamic-address block, used so its value starts on the
                    // same row as its label.
                    int dynSafeAddrLineCount = iStart;
                    if (this.SafetyProjectDocument.TscEdit.IsDynamicPortionSafeAddressSupported && !string.IsNullOrEmpty(dynSafeAddr))
                    {
                        this.DrawMultiLineText(format, xFont, Resources.GetString("PDF_ConnectionParameter_DynamicPortionSafeAddress"), new XRect(dataStartX, 15, 100, 12), 3, ref iStart, false);
                    }

                    xFont = new XFont("Arial", 10, XFontStyle.Regular); iStart = dynSafeAddrLineCount;
                    if (this.SafetyProjectDocument.TscEdit.IsDynamicPortionSafeAddressSupported && !string.IsNullOrEmpty(dynSafeAddr))
                    {
                        this.DrawMultiLineText(format, xFont, dynSafeAddr, new XRect(dataStartX, 15, 100, 12), 3, ref iStart, false);
                    }
                    // The cursor ends after the last block that was drawn, or right under the
                    // connection table when neither optional block appears. DrawImage continues
                    // from here.
                    LineCount = iStart;
                }
            }
            else if (mAliasDevice is SafetyAliasDevice && mAliasDevice.LinkingMode == LinkingModeEnum.Local)
            {
                // Local devices get no tables, only the incremental-download line and its cursor
                // moves.
                DrawLocalAliasDeviceParameter();
            }
        }
        /// <summary>
        /// For a non-local safety alias device, prints the safe address and then, depending on the
        /// device subtype, draws a switch bank or rotary dials that show the address. Subtypes not
        /// listed get only the address line. Everything is placed from LineCount, which this method
        /// moves down for each part it draws.
        /// </summary>
        private void DrawImage()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XFont xFont = new XFont("Arial", 8);
            int startX = 0;
            int rowWidth = 100;
            int margin = 1;

            // The same test as in DrawText, so this section appears only on pages whose tables
            // were drawn.
            if (mAliasDevice is SafetyAliasDevice && mAliasDevice.LinkingMode != LinkingModeEnum.Local)
            {
                SafetyAliasDevice safetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                // Draw safe address.
                Gfx.DrawString(Resources.GetString("PDF_FSoEAddress"), new XFont("Arial", 10, XFontStyle.Bold), XBrushes.Black,
                        new XRect(55, startX + 15 * LineCount, rowWidth, 12), format);
                // The value goes 120 points right of the label (width 100 plus 20 margin), which
                // again puts it at x = 175.
                Gfx.DrawString(safetyAliasDevice.SafeAddress.ToString(), new XFont("Arial", 10), XBrushes.Black,
                    new XRect(55 + rowWidth + (margin * 20), startX + 15 * LineCount, rowWidth, 12), format);
                LineCount++;

                // Draw safety submodule.
                switch (safetyAliasDevice.Type.SubType)
                {
                    // Two rows of eight switches. The first row shows bits 0 to 7 of the safe
                    // address and the second shows bits 8 to 15.
                    case 190:

                        // Draw safe inputs / outputs.
                        xFont = new XFont("Arial", 10, XFontStyle.Bold);
                        Gfx.DrawString(Resources.GetString("PDF_SwitchSetting"), xFont, XBrushes.Black,
                            new XRect(55, startX + 15 * LineCount, rowWidth, 12), format);

                        int colCount = 8;
                        int xPosition = 190;
                        int yPosition = startX + 15 * LineCount;
                        int cellWidth = 7;
                        int cellHeight = 10;
                        // Bar width is eight cells, seven gaps of 2 and one extra 2: 8*7 + 7*2 + 2
                        // = 72 points.
                        int barWidth = colCount * cellWidth + (colCount - 1) * (margin * 2) + (margin * 2);
                        int yPart2Offset = 30;

                        // BitArray numbers bits from the lowest bit of the first byte, and on a
                        // little-endian host that first byte is the low byte. So bits[col] is bit
                        // col of the masked value.
                        BitArray bits = new BitArray(BitConverter.GetBytes(safetyAliasDevice.SafeAddress & 0x000000FF));

                        xFont = new XFont("Arial", 8);

                        // The second pass moves down by yPart2Offset (30 points) and uses the bits
                        // that were reloaded at the end of the first pass.
                        for (int quad = 0; quad < 2; ++quad)
                        {
                            // Draw Back Rectangle
                            Gfx.DrawRectangle(XBrushes.Black, xPosition, yPosition + margin * 10 + yPart2Offset * quad, barWidth, cellHeight * 2);

                            // The on and off captions sit 12 points left of the bar, level with
                            // the upper and lower halves of the cells.
                            Gfx.DrawString(Resources.GetString("PDF_On"), xFont, XBrushes.Black,
                                    new XRect(xPosition - margin * 12, yPosition + margin * 10 + yPart2Offset * quad, cellWidth, cellHeight), XStringFormats.Center);
                            Gfx.DrawString(Resources.GetString("PDF_Off"), xFont, XBrushes.Black,
                                    new XRect(xPosition - margin * 12, yPosition + margin * 22 + yPart2Offset * quad, cellWidth, cellHeight), XStringFormats.Center);

                            for (int col = 0; col < colCount; ++col)
                            {
                                int iConvert = col + 1;
                                // Draw Outer Rectangle
                                Gfx.DrawRectangle(XPens.White, xPosition + margin + col * (cellWidth + margin * 2), yPosition + margin * 11 + yPart2Offset * quad, cellWidth,
                                    cellHeight + margin * 8);

                                // Switch numbers are 1-based and drawn above each cell.
                                Gfx.DrawString(iConvert.ToString(), xFont, XBrushes.Black,
                                            new XRect(xPosition + col * (cellWidth + margin * 2), yPosition + yPart2Offset * quad, cellWidth, cellHeight), XStringFormats.Center);

                                // Draw upper
                                if (bits[col])
                                    Gfx.DrawRectangle(XBrushes.White, xPosition + margin * 3 + col * (cellWidth + margin * 2), yPosition + margin * 13 + yPart2Offset * quad, cellWidth - margin * 4, cellHeight / 2);
                                else // Draw lower
                                    Gfx.DrawRectangle(XBrushes.White, xPosition + margin * 3 + col * (cellWidth + margin * 2), yPosition + margin * 22 + yPart2Offset * quad, cellWidth - margin * 4, cellHeight / 2);
                            }

                            // Loads bits 8 to 15 for the second row. >> binds tighter than &, so
                            // the shift happens before the mask. After the last pass this value is
                            // not used.
                            bits = new BitArray(BitConverter.GetBytes(safetyAliasDevice.SafeAddress >> 8 & 0x000000FF));
                        }
                        // Four rows cover the label and both switch rows.
                        LineCount = LineCount + 4;
                        break;
                    case 19:
                    case 29:
                    case 290:
                    case 2904:
                    case 2911:
                    case 2914:
                    case 2918:
                    case 1904:
                    case 1914:
                    case 1918:
                    case 1957:
                    case 6904:
                    case 65648:
                    case 6684784:
                    case 66326:
                    case 66327:
                    case 131862:
                    case 131863:
                    case 452198400:
                    case 526245: //TwinSAFE PLC
                        {
                            // Draw local outputs.
                            xFont = new XFont("Arial", 10, XFontStyle.Bold);
                            Gfx.DrawString(Resources.GetString("PDF_SwitchSetting"), xFont, XBrushes.Black,
                                new XRect(55, startX + 15 * LineCount, rowWidth, 12), format);

                            // One bar of ten switches that shows the low 10 bits of the safe
                            // address. With the same formula the bar is 10*7 + 9*2 + 2 = 90 points
                            // wide.
                            colCount = 10;
                            xPosition = 190;
                            yPosition = startX + 15 * LineCount;
                            cellWidth = 7;
                            cellHeight = 10;
                            barWidth = colCount * cellWidth + (colCount - 1) * (margin * 2) + (margin * 2);

                            xFont = new XFont("Arial", 8);
                            // Draw Back Rectangle
                            Gfx.DrawRectangle(XBrushes.Black, xPosition, yPosition + margin * 10, barWidth, cellHeight * 2);

                            Gfx.DrawString(Resources.GetString("PDF_On"), xFont, XBrushes.Black,
                                    new XRect(xPosition - margin * 12, yPosition + margin * 10, cellWidth, cellHeight), XStringFormats.Center);
                            Gfx.DrawString(Resources.GetString("PDF_Off"), xFont, XBrushes.Black,
                                    new XRect(xPosition - margin * 12, yPosition + margin * 22, cellWidth, cellHeight), XStringFormats.Center);

                            for (int col = 0; col < colCount; ++col)
                            {
                                int iConvert = col + 1;
                                // Draw Outer Rectangle
                                Gfx.DrawRectangle(XPens.White, xPosition + margin + col * (cellWidth + margin * 2), yPosition + margin * 11, cellWidth,
                                    cellHeight + margin * 8);

                                Gfx.DrawString(iConvert.ToString(), xFont, XBrushes.Black,
                                            new XRect(xPosition + col * (cellWidth + margin * 2), yPosition, cellWidth, cellHeight), XStringFormats.Center);

                                // Masks with 0x3FF so switches 1 to 10 map to bits 0 to 9. For
                                // example, a safe address of 0x205 sets switches 1, 3 and 10 to
                                // the upper (on) position.
                                BitArray switchBits = new BitArray(BitConverter.GetBytes(safetyAliasDevice.SafeAddress & 0x000003ff));
                                // Draw upper
                                if (switchBits[col])
                                    Gfx.DrawRectangle(XBrushes.White, xPosition + margin * 3 + col * (cellWidth + margin * 2), yPosition + margin * 13, cellWidth - margin * 4, cellHeight / 2);
                                else // Draw lower
                                    Gfx.DrawRectangle(XBrushes.White, xPosition + margin * 3 + col * (cellWidth + margin * 2), yPosition + margin * 22, cellWidth - margin * 4, cellHeight / 2);
                            }
                            // Two rows are enough for the label row and the single switch bar.
                            LineCount = LineCount + 2;
                            break;
                        }
                    case 1960:
                    case 65731:
                    // Three hexadecimal rotary dials, showing the safe address from the highest to
                    // the lowest of its three low nibbles.
                    case 524478: //TwinSAFE IO
                    case 526248: //TwinSAFE IO with ESS
                        {
                            // Draw encoder
                            xFont = new XFont("Arial", 10, XFontStyle.Bold);
                            Gfx.DrawString(Resources.GetString("PDF_SwitchSetting"), xFont, XBrushes.Black,
                                new XRect(55, startX + 15 * LineCount, rowWidth, 12), format);
                            // The dials start one row below the label.
                            LineCount++;
                            xFont = new XFont("Arial", 8);

                            XPen blackPen = new XPen(XColors.Black, 1.5);
                            colCount = 3;
                            xPosition = 185;
                            yPosition = startX + 15 * LineCount;
                            cellWidth = 26;
                            cellHeight = cellWidth;
                            int cellOffset = 60;

                            // The dials read bits 8–11, 4–7 and 0–3 from left to right. For
                            // example, a safe address of 0x3A7 gives 3, A and 7.
                            uint[] nibbles = {(safetyAliasDevice.SafeAddress >> 8) & 0x0F,
                                              (safetyAliasDevice.SafeAddress >> 4) &0x0F, safetyAliasDevice.SafeAddress &0x0F};

                            for (int row = 0; row < colCount; ++row)
                            {
                                // Each dial's center is half a cell (13 points) inside its
                                // 26-point circle, and the dials are 60 points apart horizontally.
                                double centerEllipseX = xPosition + cellWidth / 2 + row * cellOffset;
                                double centerEllipseY = yPosition + cellWidth / 2;

                                // Draw Back Ellipse
                                Gfx.DrawEllipse(blackPen, xPosition + row * cellOffset, yPosition,
                                        cellWidth, cellHeight);

                                // Mark bit
                                double coolAnglePart = Math.PI / 6;
                                // Every angle is turned back by π/3, so the first label, at -π/6 -
                                // π/3 = -π/2, sits straight above the center because y grows
                                // downward.
                                double penultimateAngle = 2 * coolAnglePart;
                                double startAngle = -coolAnglePart;
                                double endAngle = 2 * Math.PI;
                                double lowerAngle = Math.PI / 8;
                                int iter = 0;
                                // Each step of π/8 moves one label position around the dial. iter
                                // counts the steps and is also the label printed in hex.
                                for (double alpha = startAngle; alpha < endAngle - coolAnglePart; alpha = alpha + lowerAngle)
                                {
                                    // Integer division gives a label radius of (26 + 15) / 2 = 20
                                    // points around the dial center.
                                    double x = ((cellWidth + margin * 15) / 2) * Math.Cos(alpha - penultimateAngle) + centerEllipseX;
                                    double y = ((cellWidth + margin * 15) / 2) * Math.Sin(alpha - penultimateAngle) + centerEllipseY;

                                    int horSize = 5;
                                    int verSize = horSize;
                                    Gfx.DrawString(string.Format("{0:X}", iter), xFont, XBrushes.Black,
                                        new XRect(x - margin * 2, y - margin * 2, horSize, verSize), XStringFormats.Center);

                                    // Only the label equal to this dial's nibble gets a pointer
                                    // line from the center.
                                    if (iter == (int)nibbles[row])
                                    {
                                        // The pointer ends 5 points inside the label ring (radius
                                        // 15), so it doesn't run over the label text.
                                        x = (((cellWidth + margin * 15) / 2) - margin * 5) * Math.Cos(alpha - penultimateAngle) + centerEllipseX;
                                        y = (((cellWidth + margin * 15) / 2) - margin * 5) * Math.Sin(alpha - penultimateAngle) + centerEllipseY;
                                        Gfx.DrawLine(blackPen, x, y, centerEllipseX, centerEllipseY);
                                    }

                                    ++iter;
                                }
                            }
                            // Along with the row added above, this gives space for the dials,
                            // which are 26 points tall.
                            LineCount = LineCount + 2;
                            break;
                        }
                }
                // One more blank row after the address graphics, for any device that reached this
                // section.
                LineCount++;
            }
        }

        /// <summary>
        /// Draws the device picture and a "type" line for any safety alias device, local or not. It
        /// runs before DrawText, so its positions come from LineCount before the table offset is
        /// added: the picture at row LineCount + 13 and the type line at row LineCount + 7, both 15
        /// points per row.
        /// </summary>
        private void AddImage()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XFont xFont = new XFont("Arial", 12);
            int startX = 350;

            if (mAliasDevice is SafetyAliasDevice)
            {
                SafetyAliasDevice safetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                // Draw devices image.
                PdfImageInfos.PdfImage pdfImage = this.SafetyProjectDocument.PdfImageInfos.GetDeviceImageInfo(safetyAliasDevice,
                    this.SafetyProjectDocument.SafetyProjectNode.AliasDeviceDirectory.AliasDevicePrototypeDirectory);

                // A device with no picture still gets its type line.
                if (pdfImage.DeviceImage != null)
                {
                    // The picture sits at x = 350, right of the text columns, and is scaled from
                    // its pixel size by the image info's zoom factor.
                    Gfx.DrawImage(pdfImage.DeviceImage, startX, ((LineCount + 13) * 15), pdfImage.DeviceImage.PixelWidth * pdfImage.ZoomScale,
                        pdfImage.DeviceImage.PixelHeight * pdfImage.ZoomScale);
                }
                string deviceType = pdfImage.DeviceType;
                // An empty device type gives an empty string. Otherwise it becomes the localized
                // type label plus the type, with the local marker added for local devices.
                deviceType = string.IsNullOrEmpty(deviceType) ? string.Empty : Resources.GetString("PDF_Type_Colon") + " " + deviceType +
                    (mAliasDevice.LinkingMode == LinkingModeEnum.Local ? " (" + Resources.GetString("PDF_Local") + ")" : string.Empty);
                Gfx.DrawString(deviceType, xFont, XBrushes.Black,
                    new XRect(55, 15 * (LineCount + 7), 100, 12), format);
            }
        }

        #region Get FSoE Information...

        /// <summary>
        /// Returns the linked counterpart's path for a custom alias device with a non-empty
        /// connection Guid, and an empty string for any other device or whenever the link can't be
        /// resolved.
        /// </summary>
        private string GetCustomFsoEPhysicalDevicePath(SafetyAliasDevice fsoeDeivce)
        {
            string path = string.Empty;

            var customFsoEDevice = fsoeDeivce as CustomFsoeAliasDevice;
            if (customFsoEDevice != null &&
                Guid.Empty != customFsoEDevice.CustomFsoeConnectionGuid)
            {
                var customFsoeAutoLinkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo();
                customFsoeAutoLinkingInfo.CustomFsoeAliasDevice = customFsoEDevice;
                // The project's multi-setting data, when present, takes priority. Otherwise the
                // editor's id is used, with 1 in place of any id that isn't positive.
                customFsoeAutoLinkingInfo.MultiSettingId = 0;

                if (this.SafetyProjectDocument.MsProjectData != null)
                {
                    customFsoeAutoLinkingInfo.MultiSettingId = this.SafetyProjectDocument.MsProjectData.Item1;
                }
                else
                {
                    customFsoeAutoLinkingInfo.MultiSettingId = (0 < this.SafetyProjectDocument.TscEdit.MultiSettingId) ?
                        this.SafetyProjectDocument.TscEdit.MultiSettingId : 1;
                }
                List<CustomFsoeAliasDeviceAutoLinkingInfo> autoLinkingInfos;
                // The two count tests together allow exactly one counterpart. Zero or several
                // linked counterparts leave the path empty.
                if (customFsoEDevice.AutoLinkingHelper != null &&
                    customFsoEDevice.AutoLinkingHelper.GetLinkedCounterParts(customFsoeAutoLinkingInfo, out autoLinkingInfos) &&
                    autoLinkingInfos != null && 0 < autoLinkingInfos.Count && 1 >= autoLinkingInfos.Count)
                {
                    var customFsoeAutoLinkingInfo2 = autoLinkingInfos.FirstOrDefault();
                    if (customFsoeAutoLinkingInfo2 != null)
                        path = customFsoeAutoLinkingInfo2.GetPath(true) ?? string.Empty;
                }
            }
            return path;
        }

        /// <summary>
        /// Text for the connection variable block. It is empty unless the error acknowledgement is
        /// valid and needs no upgrade, and an empty result keeps DrawText from drawing that block.
        /// </summary>
        private string GetConnectionVariable(SafetyAliasDevice fsoeDeivce)
        {
            if (!fsoeDeivce.ComErrAck.IsUpgradeNeeded && fsoeDeivce.ComErrAck.IsValid)
            {
                SafetyDsl safetyDsl = this.SafetyProjectDocument.SafetyDsl;
                return SafetyAliasDeviceComErrAckToStringConverter.ToString(fsoeDeivce.ComErrAck, fsoeDeivce.AliasDeviceDirectory, safetyDsl);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same rule as GetConnectionVariable, applied to the dynamic portion of the safe address,
        /// and an empty result also hides its block in DrawText.
        /// </summary>
        private string GetDynamicPortionSafetyAddress(SafetyAliasDevice fsoeDeivce)
        {
            if (!fsoeDeivce.DynamicPortionSafetyAddress.IsUpgradeNeeded && fsoeDeivce.DynamicPortionSafetyAddress.IsValid)
            {
                SafetyDsl safetyDsl = this.SafetyProjectDocument.SafetyDsl;
                return SafetyAliasDeviceComErrAckToStringConverter.ToString(fsoeDeivce.DynamicPortionSafetyAddress, fsoeDeivce.AliasDeviceDirectory, safetyDsl);
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Parameter section for a locally linked device. The cursor moves 12 rows, one line is
        /// drawn only when the device's logic supports safe user parameters in FRAM, and then the
        /// cursor moves two more rows whether or not that line was drawn.
        /// </summary>
        private void DrawLocalAliasDeviceParameter()
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XFont xFont = new XFont("Arial", 12, XFontStyle.Bold);

            LineCount = LineCount + 12;
            int startLineCount = LineCount;

            var esiFsoeAliasDevice = mAliasDevice as EsiFsoeAliasDevice;
            if (null != esiFsoeAliasDevice &&
                ((null != esiFsoeAliasDevice.TwinSAFELogic && esiFsoeAliasDevice.TwinSAFELogic.IsSupportedSafeUserParamInFRAM) &&
                esiFsoeAliasDevice.LinkingMode == LinkingModeEnum.Local))
            {
                // Prints the localized label and the flag's bool text, for example "label: True".
                Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_EnableIncrementalDownload"),esiFsoeAliasDevice.IncrementalDownloadEnabled),
                                xFont, XBrushes.Black, new XRect(55, 15 * startLineCount, 100, 12), format);
            }
            LineCount = LineCount + 2;
        }
        #endregion

        #region Function

        /// <summary>
        /// Draws a bold title at x = 55 on the given row. When the page holds the extra custom-CRC
        /// row it is drawn one row lower, so it should be called after Draw has set that flag.
        /// </summary>
        public void AddEntry(string text, int lineCount)
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XFont xFont = new XFont("Arial", 12, XFontStyle.Bold);
            if (mIsCustomCRC)
            {
                lineCount++;
            }
            Gfx.DrawString(text, xFont, XBrushes.Black,
                new XRect(55, 15 * (lineCount), 100, 12), format);
        }

        /// <summary>
        /// Draws one bold label and its regular value on the given row. The value starts at
        /// maxTextLength + 75, so with a longest label width of 80 from GetMaxTextLength the values
        /// line up at x = 155.
        /// </summary>
        public void AddEntry(string paramName, string parameter, int lineCount, double maxTextLength)
        {
            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XFont xFont = new XFont("Arial", 10);
            double dataStartX = maxTextLength + 55 + 20;
            xFont = new XFont("Arial", 10, XFontStyle.Bold);
            Gfx.DrawString(paramName + ":", xFont, XBrushes.Black,
               new XRect(55, 15 * lineCount, 100, 12), format);
            xFont = new XFont("Arial", 10, XFontStyle.Regular);
            Gfx.DrawString(parameter, xFont, XBrushes.Black,
                new XRect(dataStartX, 15 * lineCount, 100, 12), format);
        }
        /// <summary>
        /// Returns the widest measured width of the given names in regular Arial 10. Sizes that
        /// come back as XSize.Empty are skipped, and 0 is returned for an empty list or when every
        /// measurement is empty.
        /// </summary>
        public double GetMaxTextLength(IList<string> paramName, XGraphics gfx)
        {
            List<XSize> sizelist = new List<XSize>();

            XFont xFont = new XFont("Arial", 10);
            foreach (string name in paramName)
            {
                XSize size = SafetyProjectDocument.PdfStringInfos.GetTextSize(xFont, gfx, name);
                if (size != XSize.Empty)
                {
                    sizelist.Add(size);
                }
            }
            if (0 < sizelist.Count)
            {
                return sizelist.Max(x => x.Width);
            }

            return 0;
        }
        #endregion

    }
}
