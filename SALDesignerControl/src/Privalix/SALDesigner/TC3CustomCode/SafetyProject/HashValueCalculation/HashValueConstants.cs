/*
 * Caption and group names for hash value lists: Hardware and Software captions, and groups for
 * common data, groups, alias devices and FBs.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public static class HashValueConstants
    {
        public const string CaptionHW = "Hardware";
        public const string CaptionSW = "Software";
        public const string GroupCommon = "Common";
        public const string GroupGroups = "Groups";
        public const string GroupAliasDevices = "AliasDevices";
        public const string GroupFbs = "FBs";
    }
}
