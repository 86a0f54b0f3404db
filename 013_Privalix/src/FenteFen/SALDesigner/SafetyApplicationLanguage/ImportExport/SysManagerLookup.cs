namespace TCatSysManagerLib
{
    /// <summary>
    /// LookupTreeItem throws for a path with no item; this form answers false instead, for the
    /// converters and process images that probe paths which may not exist.
    /// </summary>
    public static class SysManagerLookup
    {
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
