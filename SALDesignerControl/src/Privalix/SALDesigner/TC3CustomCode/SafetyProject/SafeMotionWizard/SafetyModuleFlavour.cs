namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Safety module flavours by the drive's module ident (<see cref="Channel.ProjectGenerationFlavour"/>),
    /// as the safe position switch groups them: the single-turn modules read the position by
    /// meaning flag, the encoders by bit offset. Each flavour has an FSoE 2.2 variant.
    /// </summary>
    internal static class SafetyModuleFlavour
    {
        internal const int TcEntryLightBipolarPlus1_SafeSingleTurn = 1057497;
        internal const int TcEntryLightBipolarPlus1_SafeSingleTurn_SFoEv22 = 1057498;
        internal const int TcEntryFast1_SafeSingleTurn = 1581785;
        internal const int TcEntryFast1_SafeSingleTurn_SFoEv22 = 1581786;
        internal const int TcEntryLightBipolarPlus2_SafeSingleTurn = 6815856;
        internal const int TcEntryLightBipolarPlus2_SafeSingleTurn_SFoEv22 = 6815857;
        internal const int TcEntryLightBipolarPlus3_SafeSingleTurn = 6815858;
        internal const int TcEntryLightBipolarPlus3_SafeSingleTurn_SFoEv22 = 6815859;
        internal const int TcEntryLight_SsiBipolarPlus1_1SafeSingleTurn = 6881392;
        internal const int TcEntryLight_SsiBipolarPlus1_1SafeSingleTurn_SFoEv22 = 6881393;
        internal const int TcEntryLight_SsiBipolarPlus2_1SafeSingleTurn = 6881394;
        internal const int TcEntryLight_SsiBipolarPlus2_1SafeSingleTurn_SFoEv22 = 6881395;
        internal const int TcEntryHighEndPlus1_Verify1h_SafeSingleTurn = 6946928;
        internal const int TcEntryHighEndPlus1_Verify1h_SafeSingleTurn_SFoEv22 = 6946929;
        internal const int PrivalixEncoder = 6750320;
        internal const int PrivalixEncoder_SFoEv22 = 6750321;
    }
}
