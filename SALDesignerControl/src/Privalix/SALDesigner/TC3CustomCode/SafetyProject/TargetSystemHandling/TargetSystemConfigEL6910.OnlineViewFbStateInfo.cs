/*
 * Turns a function-block type code and a state code from an EL6910 online view into display text.
 * The one override casts both integers to the FbType and FbState enums and picks a per-type
 * switch. That switch lists only the states the block type is mapped for. Each listed state
 * returns either one of the common Get...String helpers (run, stop, safe, error, reset, start,
 * delay-out, exceeded) or a resource string specific to that type. Every other pair, including
 * unknown type codes, falls back to the undefined-state text. Nothing is stored between calls, so
 * calls can come in any order.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using EnvDTE80;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {

        protected partial class OnlineViewEL6910 : OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Each result comes from two lookups: the outer switch selects a type, then an inner
            /// switch expression maps the state. For example, fbType cast to FbType.Mon with state
            /// cast to FbState.Delayin returns Resources.FunctionBlockState_9_Mon. The same state
            /// value on an Estop returns the undefined string, because the Estop arm does not list
            /// Delayin. The method never throws for unlisted values; they end in a discard arm or
            /// the default case.
            /// </summary>
            public override string GetFunctionBlockStateInfo(int fbType, int state)
            {
                // Casting an int to an enum in C# does not check range, so a number with no named
                // FbType member still gets through here and later reaches the default case.
                FbType functionBlockType = (FbType)fbType;
                // As with the type, an unnamed state number survives the cast and is caught by the
                // discard arm of whichever inner switch runs.
                FbState functionBlockState = (FbState)state;

                switch (functionBlockType)
                {
                    // Estop maps the seven common states from Run through Delayout, all through
                    // the shared helpers. It has no type-specific text and no Delayin.
                    case FbType.Estop: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Mon matches Estop and adds Delayin with Mon-specific text. Any state added
                    // here must also be added to Estop if both should show it.
                    case FbType.Mon: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Mon,
                        _ => GetFbStateUndefinedString()
                    };
                    // And and Or share one arm, so any change to it affects both types. Only Run,
                    // Stop and Safe are mapped; Error or Reset on these blocks shows the undefined
                    // text.
                    case FbType.And:
                    case FbType.Or: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Xor and Decoupler share the narrowest set, Run and Stop. A Safe state
                    // reported by either block shows the undefined text.
                    case FbType.Xor:
                    case FbType.Decoupler: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Mode maps the six common states from Run through Start but not Delayout.
                    case FbType.Mode: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Twohand reuses the Button1, Button2 and Release state values with its own
                    // resource texts. It has no Start or delay states.
                    case FbType.Twohand: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Button1 => Resources.FunctionBlockState_11_Twohand,
                        FbState.Button2 => Resources.FunctionBlockState_12_Twohand,
                        FbState.Release => Resources.FunctionBlockState_13_Twohand,
                        _ => GetFbStateUndefinedString()
                    };
                    // Edm is mapped for neither Run nor Safe. Besides Stop, Error and Reset it
                    // shows only its own MonOff and MonOn texts.
                    case FbType.Edm: return functionBlockState switch
                    {
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.MonOff => Resources.FunctionBlockState_14_Edm,
                        FbState.MonOn => Resources.FunctionBlockState_15_Edm,
                        _ => GetFbStateUndefinedString()
                    };
                    // Muting has one of the largest mappings. Delayin through MonOn use
                    // Muting-suffixed resources. Muting8 and Muting9 use FunctionBlockState_16 and
                    // _17 without a type suffix, while LoadSensing and CamMonitor map the same two
                    // states to their own resources.
                    case FbType.Muting: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Muting,
                        FbState.Muting2 => Resources.FunctionBlockState_10_Muting,
                        FbState.Button1 => Resources.FunctionBlockState_11_Muting,
                        FbState.Button2 => Resources.FunctionBlockState_12_Muting,
                        FbState.Release => Resources.FunctionBlockState_13_Muting,
                        FbState.MonOff => Resources.FunctionBlockState_14_Muting,
                        FbState.MonOn => Resources.FunctionBlockState_15_Muting,
                        FbState.Muting8 => Resources.FunctionBlockState_16,
                        FbState.Muting9 => Resources.FunctionBlockState_17,
                        _ => GetFbStateUndefinedString()
                    };
                    // Rs and Sr have identical state sets in separate arms. They need separate
                    // arms because each maps Delayin to its own resource text.
                    case FbType.Rs: return functionBlockState switch
                    {
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Rs,
                        _ => GetFbStateUndefinedString()
                    };
                    // Sr mirrors Rs: Stop and Safe come from the common helpers, and Delayin uses
                    // the Sr-specific resource.
                    case FbType.Sr: return functionBlockState switch
                    {
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Sr,
                        _ => GetFbStateUndefinedString()
                    };
                    // Tof maps Delayout through the common helper and has no Delayin. Ton is the
                    // reverse, with Delayin mapped to a Ton resource and no Delayout.
                    case FbType.Tof: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Ton has no Error or Reset mapping, so those states show the undefined text
                    // for this block.
                    case FbType.Ton: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Ton,
                        _ => GetFbStateUndefinedString()
                    };
                    // ConnectionShutdown and Limit share one arm with the five basic states Run,
                    // Stop, Safe, Error and Reset. Editing it changes both.
                    case FbType.ConnectionShutdown:
                    case FbType.Limit: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // The seven numeric and measuring types share one arm that leaves out Safe. A
                    // Safe state from, for example, an Add block shows the undefined text.
                    case FbType.Add:
                    case FbType.Sub:
                    case FbType.Mul:
                    case FbType.Div:
                    case FbType.Counter:
                    case FbType.Scaling:
                    case FbType.Speed: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Compare has the five basic states plus Delayout from the common helper.
                    case FbType.Compare: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // LoadSensing maps only Run, Stop and Safe among the common states, plus
                    // Muting8 and Muting9 with LoadSensing-specific resources.
                    case FbType.LoadSensing: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Muting8 => Resources.FunctionBlockState_16_LoadSensing,
                        FbState.Muting9 => Resources.FunctionBlockState_17_LoadSensing,
                        _ => GetFbStateUndefinedString()
                    };
                    // CamMonitor has the longest mapping. It has six common states, and MonOn,
                    // Muting8/9 and every Move... state go to CamMonitor resources. The numeric
                    // part of each resource name differs from the others and is not computed, so
                    // each new state needs its own explicit arm.
                    case FbType.CamMonitor: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        FbState.MonOn => Resources.FunctionBlockState_15_CamMonitor,
                        FbState.Muting8 => Resources.FunctionBlockState_16_CamMonitor,
                        FbState.Muting9 => Resources.FunctionBlockState_17_CamMonitor,
                        FbState.MoveDown => Resources.FunctionBlockState_18_CamMonitor,
                        FbState.MoveUp => Resources.FunctionBlockState_19_CamMonitor,
                        FbState.MoveTDC => Resources.FunctionBlockState_20_CamMonitor,
                        FbState.MoveDownClockwise => Resources.FunctionBlockState_32_CamMonitor,
                        FbState.MoveUpClockwise => Resources.FunctionBlockState_33_CamMonitor,
                        FbState.MoveUpTDC1 => Resources.FunctionBlockState_34_CamMonitor,
                        FbState.MoveStopTDC1 => Resources.FunctionBlockState_35_CamMonitor,
                        FbState.MoveStartTDC1 => Resources.FunctionBlockState_36_CamMonitor,
                        FbState.MoveDownContraClockwise => Resources.FunctionBlockState_37_CamMonitor,
                        FbState.MoveUpContraClockwise => Resources.FunctionBlockState_38_CamMonitor,
                        FbState.MoveUpTDC2 => Resources.FunctionBlockState_39_CamMonitor,
                        FbState.MoveStopTDC2 => Resources.FunctionBlockState_40_CamMonitor,
                        FbState.MoveStartTDC2 => Resources.FunctionBlockState_41_CamMonitor,
                        _ => GetFbStateUndefinedString()
                    };
                    // ViolationCounter maps Start but neither Error nor Reset.
                    case FbType.ViolationCounter: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Start => GetFbStateStartString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Sli is the only type that maps Exceeded, which comes from its common helper.
                    case FbType.Sli: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Exceeded => GetFbStateExceededString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Envelope combines the common Delayout helper with an Envelope-specific
                    // Delayin text.
                    case FbType.Envelope: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Delayout => GetFbStateDelayoutString(),
                        FbState.Delayin => Resources.FunctionBlockState_9_Envelope,
                        _ => GetFbStateUndefinedString()
                    };
                    // Slp maps the same six common states as Mode and no type-specific texts.
                    case FbType.Slp: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        _ => GetFbStateUndefinedString()
                    };
                    // Sbt gives the Muting8, MoveDown and MoveTDC values SBT meanings: the
                    // monitoring-error, testing and test-ok texts. A MoveDown state therefore
                    // shows the SBT testing text here, not CamMonitor's movement text. TestFailed
                    // is mapped only for this type.
                    case FbType.Sbt: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Muting8 => Resources.FunctionBlockState_MonError_SBT,
                        FbState.MoveDown => Resources.FunctionBlockState_Testing_SBT,
                        FbState.MoveTDC => Resources.FunctionBlockState_TestOk_SBT,
                        FbState.TestFailed => Resources.FunctionBlockState_TestFailed_SBT,
                        _ => GetFbStateUndefinedString()
                    };
                    // AdvPosMon maps Muting8 to its wait-for-restart resource; Muting9 and the
                    // movement states are not mapped.
                    case FbType.AdvPosMon: return functionBlockState switch
                    {
                        FbState.Run => GetFbStateRunString(),
                        FbState.Stop => GetFbStateStoptring(),
                        FbState.Safe => GetFbStateSafeString(),
                        FbState.Error => GetFbStateErrorString(),
                        FbState.Reset => GetFbStateResetString(),
                        FbState.Start => GetFbStateStartString(),
                        FbState.Muting8 => Resources.FunctionBlockState_WaitForRestart_FBAdvPosMon,
                        _ => GetFbStateUndefinedString()
                    };
                    // Any type without its own case, including codes outside FbType, returns the
                    // same undefined text as an unmapped state. A caller cannot tell from the
                    // string which of the two lookups failed.
                    default: return GetFbStateUndefinedString();
                }
            }
        }
    }
}
