/*
 * Default sort weights for project tree nodes. Three of them derive from FolderNode: FolderNode −
 * 100 = 400 for GroupFoldersPrecedingFolderNode, UserFbContainerNode and GvlsContainerNode.
 * DTsConfigNode and LUTsConfigNode share the value 4, so these weights alone do not set an order
 * between them.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public static class DefaultSortOrderNode
    {
        public const int HierarchyNode = 1000;
        public const int FolderNode = 500;
        const int GroupFoldersPrecedingFolderNode = FolderNode - 100;
        public const int NestedProjectNode = 200;
        public const int ReferenceContainerNode = 300;
        public const int MultiSettingNode = 1;
        public const int TargetSystemConfigNode = 2;
        public const int GroupConfigNode = 3;
        public const int DTsConfigNode = 4;
        public const int LUTsConfigNode = 4;
        public const int UserFbContainerNode = FolderNode - 100;
        public const int GvlsContainerNode = FolderNode - 100;
    }
}
