namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe
{
    using TCatSysManagerLib;

    /// <summary>
    /// LookupTreeItem throws for a path with no item; TryLookupTreeItem answers false instead, for
    /// the converters and process images that probe paths which may not exist.
    /// </summary>
    public static class SysManExtensions
    {
        /// <summary>
        /// Item types of the safety tree: a TwinSAFE connection is an alias device item.
        /// </summary>
        public enum TreeItemType
        {
            TwinSAFEConnection = TREEITEMTYPES.TREEITEMTYPE_SAF_ALIASDEV,
            Device = TREEITEMTYPES.TREEITEMTYPE_DEVICE,
        }

        /// <summary>
        /// The item type LookupTreeItemById takes; None looks an item up by its id alone.
        /// </summary>
        public enum TreeItemID
        {
            None = 0,
        }

        /// <summary>
        /// Device sub types the exporter reads the EtherCAT slave data of. No file names the drive
        /// device's value; it stands apart from the sub types the host gives its devices.
        /// </summary>
        public enum TreeItemSubType
        {
            DevicePrivalixEtherCATDrive = 1000,
        }

        public static bool TryLookupTreeItem(this ITcSysManager sysManager, string path, out ITcSmTreeItem treeItem)
        {
            try
            {
                treeItem = sysManager.LookupTreeItem(path);
            }
            catch
            {
                treeItem = null;
            }

            return treeItem != null;
        }
    }
}
