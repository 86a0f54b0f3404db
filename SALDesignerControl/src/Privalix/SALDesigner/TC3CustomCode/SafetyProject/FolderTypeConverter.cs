/*
 * Maps a FolderType to the TwinCAT system manager tree item type for that folder, returning
 * TREEITEMTYPE_UNKNOWN where no specific type applies.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    internal static class FolderTypeConverter
    {
        internal static TCatSysManagerLib.TREEITEMTYPES ToTreeItemType(FolderType folderType)
        {
            switch (folderType)
            {
                // Plain folders have no dedicated tree item type.
                case FolderType.Normal:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;
                case FolderType.TwinSafeGroup:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_GROUP;
                case FolderType.FSOEDevices:
                // The device folder and its subfolders share the alias device tree item type.
                case FolderType.FSOEDevicesSubFolder:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_ALIASDEV;
                case FolderType.GeneratedCode:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_GENERATEDCODE;
                case FolderType.Header:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_H_FILE;
                case FolderType.Source:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_C_FILE;
                // User FB folders fall back to unknown, the same as plain folders.
                case FolderType.UserFBs:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;
                // Any FolderType value not listed, including values outside the enum, also yields
                // unknown rather than throwing.
                default:
                    return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;
            }
        }
    }
}
