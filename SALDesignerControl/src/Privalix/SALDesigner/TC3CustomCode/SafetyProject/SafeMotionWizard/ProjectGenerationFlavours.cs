namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Project generation flavours by the drive's module ident (<see cref="Channel.ProjectGenerationFlavour"/>),
    /// as the velocity feedback switch groups them: the terminals and drive types A to C read the
    /// velocity by data-type flag, the D types by bit offset.
    /// </summary>
    internal static class ProjectGenerationFlavours
    {
        internal const int ELxxxxTerminals = 1581785;
        internal const int ELxxxxTerminalsV2 = 1581786;
        internal const int DriveTypeA1 = 6815856;
        internal const int DriveTypeA2 = 6815857;
        internal const int DriveTypeA3 = 6815858;
        internal const int DriveTypeA4 = 6815859;
        internal const int DriveTypeB1 = 6881392;
        internal const int DriveTypeB2 = 6881393;
        internal const int DriveTypeB3 = 6881394;
        internal const int DriveTypeB4 = 6881395;
        internal const int DriveTypeC1 = 6946928;
        internal const int DriveTypeC2 = 6946929;
        internal const int DriveTypeD1 = 6750320;
        internal const int DriveTypeD2 = 6750321;
    }
}
