namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The control of the backup/restore page: its settings and alias device list in a grid.
    /// </summary>
    public class BackupRestorePropetyPageControl : PropertyPageGridPanel
    {
        public BackupRestorePropetyPageControl(BackupRestorePropertyPage page) : base(page)
        {
        }
    }
}
