/*
 * Tests the side-by-side backup round trip. BackupFile backs up a project file and a group file,
 * and the group's copy is checked at its path plus ".old". The test then overwrites both files.
 * RestoreProjectBackup, given only the folder, puts the old contents back and removes both ".old"
 * copies. A uniquely named temporary folder holds everything.
 */
using System;
using System.IO;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Xunit;

namespace Tests.Project013
{
    // The upgrade's safety net: before the renovator rewrites a project file it backs the file
    // up side by side; a failed upgrade restores the backup over the rewritten file and removes it.
    public class RenovatorHelperTests
    {
        /// <summary>
        /// Every call here passes this flag pair, which selects the side-by-side backup the test
        /// checks.
        /// </summary>
        private const __VSPPROJECTUPGRADEVIAFACTORYFLAGS SxS =
            __VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED | __VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_SXSBACKUP;

        [Fact]
        public void SideBySideBackupIsRestoredOverTheUpgradedFileAndRemoved()
        {
            string dir = Path.Combine(Path.GetTempPath(), "renovator-" + Guid.NewGuid().ToString("N"));
            // The group file sits in its own subfolder, so the restore must also reach files below
            // the project folder.
            Directory.CreateDirectory(Path.Combine(dir, "Group1"));
            try
            {
                string project = Path.Combine(dir, "Safety.splcproj");
                string group = Path.Combine(dir, "Group1", "Group1.sal");
                File.WriteAllText(project, "<Project ToolsVersion=\"1.2.0.0\" />");
                File.WriteAllText(group, "old group");

                Assert.True(RenovatorHelper.BackupFile(dir, project, SxS, "1.2.0.0", null));
                Assert.True(RenovatorHelper.BackupFile(dir, group, SxS, "1.2.0.0", null));
                Assert.Equal("old group", File.ReadAllText(group + ".old"));

                // Both files are rewritten, so the restore has new content to undo.
                File.WriteAllText(project, "<Project ToolsVersion=\"1.8.0.0\" />");
                File.WriteAllText(group, "new group");

                // The restore gets no file names and finds both backups from the folder, with the
                // same version string as the backups.
                Assert.True(RenovatorHelper.RestoreProjectBackup(dir, SxS, "1.2.0.0", null));
                Assert.Equal("<Project ToolsVersion=\"1.2.0.0\" />", File.ReadAllText(project));
                Assert.Equal("old group", File.ReadAllText(group));
                Assert.False(File.Exists(project + ".old"));
                Assert.False(File.Exists(group + ".old"));
            }
            finally
            {
                // The recursive delete runs even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
