/*
 * Turns the raw function block type and state codes reported by an EL6910 target into a brush for
 * the online view, and turns a masked diagnosis integer into a localized text. The colour method
 * first picks the type, then decides which states of that type count as Ok. In every branch
 * Undefined gives Invalid, Error gives Error and any state not listed gives Info. Unknown types
 * give Invalid. The diagnosis method picks a per-type table of bit value to resource string and
 * looks up the exact mask. Estop and Mon extend the inherited tables with higher bits, while
 * Twohand and Muting replace them outright.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Security.Cryptography;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class OnlineViewEL6910 : OnlineViewHSafetyPLC
        {

            /// <summary>
            /// Both arguments arrive as plain ints. Casting an int to an enum in C# never throws,
            /// so a code with no named FbType member still reaches the outer default and is shown
            /// as Invalid.
            /// </summary>
            public override SafeConnectionOnlineViewToolWindow.ColorBrushs GetFunctionBlockStateColor(int fbType, int state)
            {
                // The cast does not validate the value. The switch below is the only place where
                // unknown values are filtered out.
                FbType fb = (FbType)fbType;
                FbState fbState = (FbState)state;
                switch (fb)
                {
                    case FbType.Estop:
                    case FbType.Mon:
                    case FbType.And:
                    case FbType.Or:
                    case FbType.Decoupler:
                    case FbType.Mode:
                    case FbType.Twohand:
                    case FbType.Tof:
                    case FbType.Ton:
                    case FbType.ConnectionShutdown:
                    case FbType.Xor:
                    case FbType.Compare:
                    case FbType.Add:
                    case FbType.Sub:
                    case FbType.Mul:
                    case FbType.Div:
                    case FbType.Counter:
                    case FbType.Limit:
                    case FbType.Scaling:
                    case FbType.Speed:
                    case FbType.ViolationCounter:
                    case FbType.Sli:
                    case FbType.Slp:
                    case FbType.AdvPosMon:
                        // Plain blocks treat only Run as healthy. For example, a Ton block
                        // reporting Delayin is not listed here and falls to the default, so it
                        // shows Info rather than Ok.
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Muting counts its whole sequence of intermediate states as Ok, not just Run.
                    // Only Error and states outside this list leave the green colour.
                    case FbType.Muting:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Delayin:
                            case FbState.Muting2:
                            case FbState.Button1:
                            case FbState.Button2:
                            case FbState.Release:
                            case FbState.MonOff:
                            case FbState.MonOn:
                            case FbState.Muting8:
                            case FbState.Muting9:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Rs and Sr share one mapping, in which Run and Delayin are both shown as Ok.
                    case FbType.Rs:
                    case FbType.Sr:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Delayin:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Edm accepts both delay states. A block waiting in Delayout is therefore
                    // still Ok, unlike a plain block, where it would show Info.
                    case FbType.Edm:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Delayout:
                            case FbState.Delayin:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // LoadSensing adds Muting9 to the Ok set. The same enum value can be coloured
                    // differently for another type, so each FbState is read in the context of its
                    // block type.
                    case FbType.LoadSensing:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Muting9:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // CamMonitor keeps every listed movement state, clockwise and
                    // counter-clockwise, in the Ok colour. Any movement state added to FbState
                    // must be listed here, or it falls through to Info.
                    case FbType.CamMonitor:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Muting8:
                            case FbState.Muting9:
                            case FbState.MoveDown:
                            case FbState.MoveUp:
                            case FbState.MoveTDC:
                            case FbState.MoveDownClockwise:
                            case FbState.MoveUpClockwise:
                            case FbState.MoveUpTDC1:
                            case FbState.MoveStopTDC1:
                            case FbState.MoveStartTDC1:
                            case FbState.MoveDownContraClockwise:
                            case FbState.MoveUpContraClockwise:
                            case FbState.MoveUpTDC2:
                            case FbState.MoveStopTDC2:
                            case FbState.MoveStartTDC2:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Envelope uses the same Run and Delayin rule as Rs and Sr, but it is kept as
                    // a separate branch.
                    case FbType.Envelope:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run:
                            case FbState.Delayin:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Sbt is the only type where states other than Error map to Error. Muting8 and
                    // TestFailed both give the Error brush, whereas CamMonitor shows Muting8 as
                    // Ok.
                    case FbType.Sbt:
                        switch (fbState)
                        {
                            case FbState.Undefined: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                            case FbState.Run: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case FbState.Error:
                            case FbState.Muting8:
                            case FbState.TestFailed: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                            default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        }
                    // Types not named above, including casts from out-of-range ints, are shown as
                    // Invalid, the same as an Undefined state.
                    default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                }
            }

            /// <summary>
            /// The mask is compared for exact equality with the table keys. It must therefore equal
            /// one entry's key. With the tables defined here, whose keys are single bits, a
            /// combined value such as 0x41 matches none and yields the fallback text.
            /// </summary>
            public override string GetFunctionBlockDiagInfo(int fbType, int diagIntMasked)
            {
                FbType fb = (FbType)fbType;
                // A default KeyValuePair has Key 0 and a null Value. FirstOrDefault returns
                // exactly this when nothing matches, so a null Value at the end means "not found".
                KeyValuePair<int, string> res = new KeyValuePair<int, string>();
                switch (fb)
                {
                    case FbType.Mode:
                        // Each branch rebuilds its table by calling the getter, then scans the
                        // pairs linearly. Keys in a dictionary are unique, so the first match is
                        // the only match.
                        res = GetSupportedFbOpModeDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Estop:
                        res = GetSupportedFbEstopDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Mon:
                        res = GetSupportedFbMonDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Twohand:
                        res = GetSupportedFbTwohandDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Muting:
                        res = GetSupportedFbMutingDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Edm:
                        res = GetSupportedFbEdmDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.ConnectionShutdown:
                        res = GetSupportedFbConnectionShutdownDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Add:
                        res = GetSupportedFbAddDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Sub:
                        res = GetSupportedFbSubDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Mul:
                        res = GetSupportedFbMulDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Div:
                        res = GetSupportedFbDivDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Counter:
                        res = GetSupportedFbCounterDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Scaling:
                        res = GetSupportedFbScaleDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Compare:
                        res = GetSupportedFbCompareDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.CamMonitor:
                        // CamMonitor ignores the mask completely and always returns this fixed
                        // pointer to the target's diagnosis tab.
                        return "For detail information examine diagnosis tab on target system in System Manager IO configuration";
                    case FbType.Limit:
                        res = GetSupportedFbLimitDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Sli:
                        res = GetSupportedFbSliDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Envelope:
                        res = GetSupportedFbEnvelopeDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Speed:
                        res = GetSupportedFbSpeedDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.Slp:
                        res = GetSupportedFbSlpDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    case FbType.AdvPosMon:
                        res = GetSupportedFbAdvPosMonDiagInfo().FirstOrDefault(p => p.Key == diagIntMasked);
                        break;
                    // Types without a table reach this branch: And, Or, Xor, Ton, Tof, Decoupler,
                    // Rs, Sr, LoadSensing, Sbt and ViolationCounter. They report no detail, even
                    // though several of them have Error colours above.
                    default:
                        return "No Diagnosis info";
                }
                // An entry whose resource string is null would also end up here as the fallback
                // text, so it cannot be told apart from a missing key.
                return res.Value != null ? res.Value : "No Diagnosis info";
            }

            /// <summary>
            /// Extends the inherited Estop table with bits 6 to 11. For example, 1024 is 1 shifted
            /// left by 10 and maps to the _10_ resource.
            /// </summary>
            protected override Dictionary<int, string> GetSupportedFbEstopDiagInfo()
            {
                // The base table is fetched first, and the new bits are added on top of it.
                Dictionary<int, string> results = base.GetSupportedFbEstopDiagInfo();
                // Dictionary.Add throws ArgumentException on a duplicate key. The inherited table
                // must therefore contain none of the keys 64 to 2048, or every Estop lookup would
                // fail with an exception instead of text.
                results.Add(64, Resources.FunctionBlockBitDiagnosis_6_EStop);
                results.Add(128, Resources.FunctionBlockBitDiagnosis_7_EStop);
                results.Add(256, Resources.FunctionBlockBitDiagnosis_8_EStop);
                results.Add(512, Resources.FunctionBlockBitDiagnosis_9_EStop);
                results.Add(1024, Resources.FunctionBlockBitDiagnosis_10_EStop);
                results.Add(2048, Resources.FunctionBlockBitDiagnosis_11_EStop);
                return results;
            }

            /// <summary>
            /// Mon gets bits 6 to 10 on top of the inherited entries. Unlike Estop it stops before
            /// 2048, so a Mon mask of 2048 yields "No Diagnosis info".
            /// </summary>
            protected override Dictionary<int, string> GetSupportedFbMonDiagInfo()
            {
                Dictionary<int, string> results = base.GetSupportedFbMonDiagInfo();
                // The same duplicate-key rule applies here: the inherited Mon table must not
                // already hold 64 to 1024.
                results.Add(64, Resources.FunctionBlockBitDiagnosis_6_Mon);
                results.Add(128, Resources.FunctionBlockBitDiagnosis_7_Mon);
                results.Add(256, Resources.FunctionBlockBitDiagnosis_8_Mon);
                results.Add(512, Resources.FunctionBlockBitDiagnosis_9_Mon);
                results.Add(1024, Resources.FunctionBlockBitDiagnosis_10_Mon);
                return results;
            }

            /// <summary>
            /// Twohand does not call the base method, so any inherited Twohand entries are dropped.
            /// Only bits 0, 1 and 6 are known here, and masks 0x4 to 0x20 give the fallback text.
            /// </summary>
            protected override Dictionary<int, string> GetSupportedFbTwohandDiagInfo()
            {
                Dictionary<int, string> results = new Dictionary<int, string>()
                {
                    { 0x1, Resources.FunctionBlockBitDiagnosis_0_Twohand },
                    { 0x2, Resources.FunctionBlockBitDiagnosis_1_Twohand },
                    { 0x40, Resources.FunctionBlockBitDiagnosis_6_Twohand },
                };
                // A new dictionary is returned on every call, so callers can modify it without
                // affecting later lookups.
                return results;
            }

            /// <summary>
            /// Muting also replaces the inherited table instead of extending it. It covers bits 0
            /// to 2 and 4 to 10.
            /// </summary>
            protected override Dictionary<int, string> GetSupportedFbMutingDiagInfo()
            {
                // Bit 3 (0x8) has no entry. A Muting mask of exactly 8 therefore returns "No
                // Diagnosis info", even though its neighbours 0x4 and 0x10 have texts.
                Dictionary<int, string> results = new Dictionary<int, string>()
                {
                    { 0x1, Resources.FunctionBlockBitDiagnosis_0_Muting },
                    { 0x2, Resources.FunctionBlockBitDiagnosis_1_Muting },
                    { 0x4, Resources.FunctionBlockBitDiagnosis_2_Muting },
                    { 0x10, Resources.FunctionBlockBitDiagnosis_4_Muting },
                    { 0x20, Resources.FunctionBlockBitDiagnosis_5_Muting },
                    { 0x40, Resources.FunctionBlockBitDiagnosis_6_Muting },
                    { 0x80, Resources.FunctionBlockBitDiagnosis_7_Muting },
                    { 0x100, Resources.FunctionBlockBitDiagnosis_8_Muting },
                    { 0x200, Resources.FunctionBlockBitDiagnosis_9_Muting },
                    { 0x400, Resources.FunctionBlockBitDiagnosis_10_Muting },
                };
                // Like the Twohand table, this one is freshly allocated per call, so each
                // GetFunctionBlockDiagInfo call builds it again before searching.
                return results;
            }
        }
    }
}
