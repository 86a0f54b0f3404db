/*
 * Renders one function block's PDF print page: a text column of its general settings, a right-hand
 * column of parameter values and type-specific options, then the block's image. The constructor
 * fixes the page header from the documentation setting for blocks per page, and Draw calls the
 * text drawing before the image drawing. Every text line sits on a 15-point row grid measured
 * upward from y = 520, so rows with a higher counter are printed higher on the page.
 * ParameterSettings keeps two counters: `count` walks down through the parameter ports, and
 * `portCount` climbs for the extra lines stacked above them. The `Gfx` surface and
 * `FunctionBlockBase` are shared with the base page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using Microsoft.VisualStudio.Modeling;
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    /// <summary>
    /// Page for a concrete function block, which adds the block's settings and per-type options to
    /// what the base page provides.
    /// </summary>
    public class FunctionBlockPage : FunctionBlockBasePage
    {
        /// <summary>
        /// The same block as `FunctionBlockBase`, held as `FunctionBlock` so its execution order,
        /// diagnostic and state mapping, function name and per-type properties can be read.
        /// </summary>
        private FunctionBlock mFunctionBlock;

        /// <summary>
        /// `fb` must be a `FunctionBlock`, because the cast below throws `InvalidCastException` for
        /// any other `FunctionBlockBase`.
        /// </summary>
        public FunctionBlockPage(SafetyProjectDocument safetyProjectDocument, FunctionBlockBase fb, PdfSharp.PageOrientation orientation)
            :base(safetyProjectDocument, fb, orientation)
        {
            mFunctionBlock = (FunctionBlock)fb;

            // When the blocks-per-page lookup gives 1, the instance name goes into the page info.
            // For larger values, DrawText prints the name inside the page body instead.
            if (PdfPrintHelper.FbPerPageSelectIndex[SafetyProjectDocument.DocumentationSetting.FbPerPage] == 1)
            {
                PageInfo = fb.InstanceName;
            }
            else
            {
                // Any lookup value other than 1 leaves the page info empty, so the instance name
                // is not repeated in the header.
                PageInfo = string.Empty;
            }
            
        }

        /// <summary>
        /// The order matters only for painting: text is drawn first and the image is painted over
        /// it wherever the two overlap.
        /// </summary>
        public override void Draw()
        {
            DrawText();

            DrawImage();
        }
                
        /// <summary>
        /// Draws the left column and then hands over to ParameterSettings for the right column.
        /// </summary>
        private void DrawText()
        {
            XStringFormat xStringFormat = new XStringFormat
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Near
            };
            // The 12 pt font is used only for the instance name. The general settings below switch
            // to 10 pt.
            XFont xFont = new XFont("Arial", 12, XFontStyle.Regular);

            // Instance name
            if (PdfPrintHelper.FbPerPageSelectIndex[SafetyProjectDocument.DocumentationSetting.FbPerPage] > 1)
            {
                // Placed at (55, 60) near the top of the page, so that several blocks sharing one
                // page can be told apart.
                Gfx.DrawString(FunctionBlockBase.InstanceName, xFont, XBrushes.Black, new XRect(55, 60, 200, 32), xStringFormat);
            }

            // With more than 20 in-ports these four lines are left out here. DrawMapStateDiag
            // draws them in the right column instead, after the parameters.
            if (FunctionBlockBase.InPorts.Count <= 20)
            {
                // Here `portCount` is only a row index for the left column. Rows 0 to 3 give y =
                // 520, 505, 490 and 475, so execution order is the bottom line and the type line
                // is the top one.
                int portCount = 0;
                xFont = new XFont("Arial", 10, XFontStyle.Regular);
                Gfx.DrawString(Resources.GetString("PDF_OrderOfExecution") + " " + mFunctionBlock.OrderOfExecution, xFont, XBrushes.Black, new XRect(55, 520 - 15 * portCount, 200, 32), xStringFormat);
                portCount++;
                Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapDiag") + " " + mFunctionBlock.MapDiag, xFont, XBrushes.Black, new XRect(55, 520 - 15 * portCount, 200, 32), xStringFormat);
                portCount++;
                Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapState") + " " + mFunctionBlock.MapState, xFont, XBrushes.Black, new XRect(55, 520 - 15 * portCount, 200, 32), xStringFormat);
                portCount++;
                Gfx.DrawString(Resources.GetString("PDF_Type_Colon") + " " + mFunctionBlock.FunctionName, xFont, XBrushes.Black, new XRect(55, 520 - 15 * portCount, 200, 32), xStringFormat);
            }
            
            // ParameterSettings runs whatever the in-port count, so parameters always appear in
            // the right column.
            ParameterSettings();
        }

        /// <summary>
        /// Column headers for the load sensing table, in the order Index, X, Y1, Y2, WY1, WY2.
        /// DrawFBLoadSensingTable indexes this list by column number 0 to 5, so the order must
        /// match the `i == 0 … 250` value branches there.
        /// </summary>
        public static readonly List<string> FBLoadSensingTableParameter = new List<string>
        { Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Index, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_X, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Y1, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Y2, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_WY1, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_WY2};

        /// <summary>
        /// Draw text for parameters
        /// </summary>
        private void ParameterSettings()
        {
            // The domain class id of the model element decides which type-specific block below
            // runs.
            Guid classId = FunctionBlockBase.GetDomainClass().Id;
            XStringFormat xStringFormat = new XStringFormat
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Near
            };
            XFont xFont = new XFont("Arial", 10, XFontStyle.Regular);

            // Only ports with a non-empty name count. This total is the row of the topmost
            // parameter line and also the base for the extra lines stacked above it.
            var portCount = (from x in FunctionBlockBase.ParameterPorts where string.IsNullOrEmpty(x.PortName) == false select x).Count<ParameterPort>();
            int count = portCount;
            // `count` starts at the total and is decremented after each printed port, so the first
            // named port lands highest. For example, with three named ports the rows are 3, 2 and
            // 1, giving y = 475, 490 and 505.
            foreach (ParameterPort param in (from x in FunctionBlockBase.ParameterPorts where string.IsNullOrEmpty(x.PortName) == false select x))
            {
                // The scaling factor port is not printed here. Its row is still used up, and the
                // FBScaling branch below writes the multiplier/divisor pair on the top row,
                // `portCount`.
                if (param.PortName == Resources.GetString("PDF_FBScaling_ScalingFactor"))
                {
                    count--;
                }
                else
                {
                    // For this block type, only ports numbered 14, 16 and 18 are printed, each
                    // paired with the next port number. Other ports draw nothing and do not use up
                    // a row.
                    if (classId == FBSLPBase.DomainClassId)
                    {
                        if (param.PortNum == 14 || param.PortNum == 16 || param.PortNum == 18)
                        {
                            // Looks up the partner port by number (`PortNum + 1`). Its Timing
                            // value is printed on the same line after the first port's value.
                            ParameterPort nextParam = FunctionBlockBase.ParameterPorts.FirstOrDefault(x => x.PortNum == (param.PortNum + 1));
                            string printString = string.Format("{0}: {1} {2}", param.PortName, param.Timing, nextParam.Timing);
                            Gfx.DrawString(printString, xFont, XBrushes.Black, new XRect(580, 520 - 15 * count, 200, 32), xStringFormat);
                            count--;
                        }
                    }
                    else
                    {
                        // This is the default format for all other block types: one "Name: Timing"
                        // line per named port.
                        Gfx.DrawString(param.PortName + ": " + param.Timing, xFont, XBrushes.Black, new XRect(580, 520 - 15 * count, 200, 32), xStringFormat);
                        count--;
                    }
                }
            }

            // The block types listed here have no extra options, so the branch is empty and only
            // the parameter ports from above are shown for them.
            if (classId == FBAndBase.DomainClassId || classId == FBConnShutdownBase.DomainClassId || classId == FBDecoupleBase.DomainClassId ||
                classId == FBEdmBase.DomainClassId || classId == FBOpmodeBase.DomainClassId || classId == FBOrBase.DomainClassId ||
                classId == FBRsBase.DomainClassId || classId == FBSrBase.DomainClassId || classId == FBTofBase.DomainClassId ||
                classId == FBTonBase.DomainClassId || classId == FBTwohandBase.DomainClassId || classId == FBXorBase.DomainClassId ||
                classId == FBSubBase.DomainClassId || classId == FBMulBase.DomainClassId || classId == FBLimitBase.DomainClassId ||
                classId == FBCounterBase.DomainClassId || classId == FBAddBase.DomainClassId || classId == FBViolationCNTBase.DomainClassId ||
                classId == FBSLIBase.DomainClassId || classId == FBEnvelopeBase.DomainClassId)
            {
            }
            else
            {
                // Each branch below first increments `portCount` and then draws. Its lines
                // therefore stack upward from the row just above the topmost parameter.
                if (classId == FBEstopBase.DomainClassId)
                {
                    FBEstop fb = mFunctionBlock as FBEstop;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_SafeInputAfterDiscError") + " " + fb.SafeInputsAfterDiscError, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBMonBase.DomainClassId)
                {
                    FBMon fb = mFunctionBlock as FBMon;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_SafeInputAfterDiscError") + " " + fb.SafeInputsAfterDiscError, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBMon_ManualFunctionTest") + " " + fb.ManualFunctionTest, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBMutingBase.DomainClassId)
                {
                    FBMuting fb = mFunctionBlock as FBMuting;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBMuting_SequentialInputs") + " " + fb.SequentialInputs, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBMuting_OSSDCheckOptional") + " " + fb.OSSDCheckOptional, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBMuting_BeckwardMode") + " " + fb.BackwardsMode, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBTon2Base.DomainClassId)
                {
                    FBTon2 fb = mFunctionBlock as FBTon2;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBTon2_StartsWithRemainingTime") + " " + fb.StartsWithRemainingTime, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBScalingBase.DomainClassId)
                {
                    // ScalingFactor - read only on PrintView
                    FBScaling fb = mFunctionBlock as FBScaling;
                    // Both ports are matched on `Name`, not `PortName`, against resource strings.
                    // If either one is not found, the ratio line is skipped.
                    ParameterPort portScalingFactorMultiplier = ((FunctionBlock)fb).ParameterPorts.Find(x => x.Name == Resources.GetString("PDF_FBScaling_ScalingFactorMultiplier"));
                    ParameterPort portScalingFactorDivisor = ((FunctionBlock)fb).ParameterPorts.Find(x => x.Name == Resources.GetString("PDF_FBScaling_ScalingFactorDivisor"));

                    if (portScalingFactorMultiplier != null && portScalingFactorDivisor != null)
                    {
                        // The line is labelled with the divisor port's display name and shows the
                        // value as "multiplier/divisor". `portCount` is not incremented first, so
                        // it goes on the top parameter row.
                        Gfx.DrawString(portScalingFactorDivisor.PortName + ": " + portScalingFactorMultiplier.Timing + "/" + portScalingFactorDivisor.Timing, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    }

                    portCount++;
                    string enumValue = string.Empty;
                    // The first flag that is set among Ceil, Floor and Round picks the mode. If
                    // none is set, the label is printed with an empty value. The type converter
                    // provides the enum's display text.
                    if (fb.DivisionRounding_Ceil)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Ceil);
                    }
                    else if (fb.DivisionRounding_Floor)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Floor);
                    }
                    else if (fb.DivisionRounding_Round)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Round);
                    }
                    Gfx.DrawString(Resources.GetString("PDF_DivisionRounding") + " " + enumValue, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBScaling_MultiplicationFirst") + " " + fb.MultiplicationFirst, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBDivBase.DomainClassId)
                {
                    FBDiv fb = mFunctionBlock as FBDiv;
                    portCount++;
                    string enumValue = string.Empty;
                    if (fb.DivisionRounding_Ceil)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Ceil);
                    }
                    else if (fb.DivisionRounding_Floor)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Floor);
                    }
                    else if (fb.DivisionRounding_Round)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBRoundingMode)).ConvertToString(FBRoundingMode.FBRoundingMode_Round);
                    }
                    Gfx.DrawString(Resources.GetString("PDF_DivisionRounding") + " " + enumValue, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBCompareBase.DomainClassId)
                {
                    FBCompare fb = mFunctionBlock as FBCompare;
                    portCount++;
                    string enumValue = string.Empty;
                    if (fb.CompareMode_1oo2)
                        enumValue = TypeDescriptor.GetConverter(typeof(FBCompareMode)).ConvertToString(FBCompareMode.FBCompareMode_1OutOf2);
                    else if (fb.CompareMode_2oo3)
                        enumValue = TypeDescriptor.GetConverter(typeof(FBCompareMode)).ConvertToString(FBCompareMode.FBCompareMode_2OutOf3);
                    else if (fb.CompareMode_3oo5)
                        enumValue = TypeDescriptor.GetConverter(typeof(FBCompareMode)).ConvertToString(FBCompareMode.FBCompareMode_3OutOf5);

                    Gfx.DrawString(Resources.GetString("PDF_FBCompare_CompareMode") + " " + enumValue, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBSpeedBase.DomainClassId)
                {
                    FBSpeed fb = mFunctionBlock as FBSpeed;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBSpeed_OverflowCheckActiveForUnsignedTypes") + " " + fb.Overflow, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBCamMonitorBase.DomainClassId)
                {
                    // DistanceFromCam ports
                    FBCamMonitor fb = mFunctionBlock as FBCamMonitor;
                    // Walks in-ports 12 down to 5, which is eight ports. For each one with no
                    // assigned variable, it prints the value of the parameter port that has the
                    // same name, and only those ports use up a row.
                    for (int i = 12; i > 4; i--)
                    {
                        InPort inPort = ((FunctionBlock)fb).InPorts[i];
                        if (inPort != null)
                        {
                            // When a variable is assigned to the input, the value comes from that
                            // variable at run time, so no fixed parameter value is printed for it.
                            if (string.IsNullOrEmpty(inPort.AssignedVariable))
                            {
                                ParameterPort paramPort = ((FunctionBlock)fb).ParameterPorts.Find(x => x.Name == inPort.PortName);
                                if (paramPort != null)
                                {
                                    portCount++;
                                    Gfx.DrawString(inPort.PortName + ": " + paramPort.Timing, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                                }
                            }
                        }
                    }

                    // Operating Mode - enum
                    string enumValue = string.Empty;
                    // Pendulum is checked before eccentric. If neither flag is set, the operating
                    // mode line shows an empty value.
                    if (fb.PendulumMode)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBCamMonitorMode)).ConvertToString(FBCamMonitorMode.FBOperationMode_Pendulum);
                    }
                    else if (fb.ExcentricMode)
                    {
                        enumValue = TypeDescriptor.GetConverter(typeof(FBCamMonitorMode)).ConvertToString(FBCamMonitorMode.FBOperationMode_Excentric);
                    }
                    // Six fixed lines follow the distance ports, stacked upward in this order from
                    // stop detection time to allowed jitter.
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_StopDetectionTime") + " " + fb.StopDetectionTime, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_PressStartDelayTime") + " " + fb.PressStartDelayTime, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_OperationMode") + " " + enumValue, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_MoveDectectionTime") + " " + fb.MoveDetectionTime, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_MinPositionChange") + " " + fb.MinPositionChange, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBCamMonitor_AllowedPositionJitter") + " " + fb.AllowedPositionJitter, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBLoadSensingBase.DomainClassId)
                {
                    FBLoadSensing fb = mFunctionBlock as FBLoadSensing;
                    portCount++;
                    // Load sensing uses its own layout: x = 501 and a row base of 250 instead of
                    // 520, which puts these two lines above the table that spans y = 260 to 520.
                    int posX = 501;
                    Gfx.DrawString(Resources.GetString("PDF_FBLoadSensing_LoadSensingValueSettings"), xFont, XBrushes.Black, new XRect(posX, 250 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBLoadSensing_OutsideY1Y2") + " " + fb.Outside, xFont, XBrushes.Black, new XRect(posX, 250 - 15 * portCount, 200, 32), xStringFormat);

                    // The shared `xStringFormat` is passed in and its alignment is changed inside
                    // the call. Any text drawn with it afterwards uses the alignment left behind
                    // by the table.
                    DrawFBLoadSensingTable(fb, xFont, xStringFormat);
                }
                else if (classId == FBSLI2Base.DomainClassId)
                {
                    FBSLI2 fb = mFunctionBlock as FBSLI2;
                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBSLI2_ExceededSupport") + " " + fb.ExceededSupport, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(Resources.GetString("PDF_FBSLI2_OverflowAllowed") + " " + fb.OverflowAllowed, xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBSBTBase.DomainClassId)
                {
                    FBSBT fb = mFunctionBlock as FBSBT;

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSBT_MinDuration"), fb.MinDuration), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSBT_MaxPositionDeviation"), fb.MaxPositionDeviation), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSBT_MaxDuration"), fb.MaxDuration), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSBT_BrakeTestInterval"), fb.BrakeTestInterval), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
                else if (classId == FBSLPBase.DomainClassId)
                {
                    FBSLP fb = mFunctionBlock as FBSLP;

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_ScalingUnit"), fb.ScalingUnit), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_ScalingFactorNominator"), fb.ScalingFactorNominator), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_ScalingFactorDenominator"), fb.ScalingFactorDenominator), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_OperationMode"), fb.OperationMode), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_EncoderSubMask"), fb.EncoderSubMask), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);

                    portCount++;
                    Gfx.DrawString(string.Format("{0}: {1}", Resources.GetString("PDF_FBSLP_EncoderMask"), fb.EncoderMask), xFont, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), xStringFormat);
                }
            }

            // With more than 20 in-ports, DrawText skipped the general settings in the left
            // column, so they are drawn in the right column now.
            if (mFunctionBlock.InPorts.Count > 20)
            {
                DrawMapStateDiag(portCount, xFont, xStringFormat);
            }
        }

        /// <summary>
        /// `portCount` is a value copy, so advancing it here does not affect the caller. The last
        /// increment has no effect.
        /// </summary>
        private void DrawMapStateDiag(int portCount, XFont font, XStringFormat format)
        {
            // Adds two rows to leave one blank row above the previous content. For example, with
            // `portCount` = 5, the four lines land on rows 7 to 10, which gives y = 415, 400, 385
            // and 370.
            portCount += 2;
            Gfx.DrawString(Resources.GetString("PDF_OrderOfExecution") + " " + mFunctionBlock.OrderOfExecution, font, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), format);
            portCount++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapDiag") + " " + mFunctionBlock.MapDiag, font, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), format);
            portCount++;
            Gfx.DrawString(Resources.GetString("PDF_GroupParameter_MapState") + " " + mFunctionBlock.MapState, font, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), format);
            portCount++;
            Gfx.DrawString(Resources.GetString("PDF_Type_Colon") + " " + mFunctionBlock.FunctionName, font, XBrushes.Black, new XRect(580, 520 - 15 * portCount, 200, 32), format);
            portCount++;
        }

        /// <summary>
        /// Draws a grid of 6 columns by 26 rows. The first row holds the column headers and the
        /// other rows hold the 25 table entries, each shown as a 1-based index followed by X, Y1,
        /// Y2, WY1 and WY2.
        /// </summary>
        private void DrawFBLoadSensingTable(FBLoadSensing fb, XFont font, XStringFormat format)
        {
            int posX = 501;
            XPen blackPen = new XPen(XColors.Black, 1);
            // The table fills x = 501 to 801 and y = 260 to 520. Its bottom edge lines up with the
            // 520 baseline that the other columns use.
            XRect rec = new XRect(posX, 260, 300, 260); // 260 -> 520 - 260
            XPoint startPoint = new XPoint(posX, 260);

            int j = 0;            
            // The outer loop steps across the columns at offsets 0, 50, …, 250. `j` counts the
            // same columns as 0 to 5 and is used to pick the header. The inner loop runs down the
            // rows.
            for (double i = 0; i < 300; i += 50)
            {
                // The format is centred for the header. The far settings that follow apply to the
                // values, and each column starts over with centred settings.
                format.Alignment = XStringAlignment.Center;
                format.LineAlignment = XLineAlignment.Center;
                font = new XFont("Arial", 10, XFontStyle.Bold);                                
                // The header box is 5 points high at y = 262, so it is centred inside the first
                // 10-point cell row.
                Gfx.DrawString(FBLoadSensingTableParameter[j], font, XBrushes.Black, new XRect(startPoint.X + 50 * j, startPoint.Y + 2, 50, 5), format);               
                format.Alignment = XStringAlignment.Far;
                format.LineAlignment = XLineAlignment.Far;
                font = new XFont("Arial", 10, XFontStyle.Regular);
                int indexRow = 0;
                // The inner loop runs `k` = 0, 10, …, 250, which is 26 cells per column.
                // `indexRow` runs from 0 to 25 at the same pace.
                for (double k = 0; k < 260; k += 10)
                {
                    XPoint p = new XPoint(rec.X + i, rec.Y + k);
                    // `Math.Min` clamps each cell to the table edge. Because 300 and 260 divide
                    // evenly by 50 and 10, every cell here is a full 50 by 10.
                    XSize s = new XSize(Math.Min(50, rec.Width - i), Math.Min(10, rec.Height - k));
                    XRect r = new XRect(p, s);
                    Gfx.DrawRectangle(blackPen, r.X, r.Y, r.Width, r.Height);

                    // print numbers in the rectangles
                    if (indexRow < 25)
                    {
                        string nummerToPrint = string.Empty;
                        // The value is read from the row that matches the cell index, so the table
                        // must have at least 25 rows. A null row leaves its cell empty.
                        LoadSensingTableRow tableRow = fb.LoadSensingTableRows[indexRow];                        
                        if (tableRow != null)
                        {
                            // The column is chosen by exact comparison of `i` with multiples of
                            // 50. These values are exact in a double, since `i` only ever gets 50
                            // added to it.
                            if (i == 0)
                            {
                                // The Index column shows the 1-based position. For example,
                                // `indexRow` 0 prints "1".
                                nummerToPrint = Convert.ToInt16(indexRow+1).ToString();
                            }
                            else if (i == 50)
                            {
                                nummerToPrint = tableRow.X.ToString();
                            }                                                            
                            else if (i == 100)
                            {
                                nummerToPrint = tableRow.Y1.ToString();
                            }
                            else if (i == 150)
                            {
                                nummerToPrint = tableRow.Y2.ToString();
                            }
                            else if (i == 200)
                            {
                                nummerToPrint = tableRow.WY1.ToString();
                            }
                            else if (i == 250)
                            {
                                nummerToPrint = tableRow.WY2.ToString();
                            }
                        
                            format.Alignment = XStringAlignment.Center;                            
                            // The text box starts 16 points below the cell's top (7 + 10 - 1) and
                            // is bottom-aligned. Each value therefore lands one row below its own
                            // rectangle, starting under the header row. That is why only the first
                            // 25 of the 26 cells read data: the 25th entry appears in the last
                            // cell.
                            Gfx.DrawString(nummerToPrint, font, XBrushes.Black, new XRect(p.X, p.Y + 7 + 10 - 1, 50, 5), format);
                        }
                    }
                    // The row index advances for every cell, including the 26th cell, which reads
                    // no data.
                    indexRow++;
                }
                j++;
            }
        }
    }
}
