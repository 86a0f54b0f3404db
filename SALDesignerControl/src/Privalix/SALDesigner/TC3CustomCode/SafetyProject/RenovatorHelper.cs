/*
 * Makes and restores backups of project files during a project upgrade, as the upgrade flags
 * direct. A file is backed up beside itself with a .old suffix (side-by-side), or into a mirrored
 * tree under a sibling folder named after the project path plus "_old" and an optional version
 * suffix, or both. Restoring picks one scheme, copies the backups back over the project tree
 * recursively and deletes them only after the restore succeeded. Failures are caught per step,
 * logged as warnings when a logger is given, and returned as false.
 */
using System;
using System.IO;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    internal static class RenovatorHelper
    {
        /// <summary>
        /// Returns true without copying when backup is not supported. Otherwise it runs the
        /// side-by-side step and then the copy step, each only if its flag is set, so with both
        /// flags the file is backed up twice. For the copy step, fileName must be a full path that
        /// starts with projectPath.
        /// </summary>
        public static bool BackupFile(string projectPath, string fileName, __VSPPROJECTUPGRADEVIAFACTORYFLAGS upgradeFlags, string version, IVsUpgradeLogger logger)
        {
            if (!upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED))
            {
                return true;
            }

            try
            {
                // Make SxS backup if requested
                if (upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_SXSBACKUP))
                {
                    var destFileName = fileName + GetSxSBackupFileExtension(version);
                    // File.Copy with overwrite cannot replace a read-only file, so the read-only
                    // attribute of an earlier backup is cleared first.
                    if (File.Exists(destFileName))
                        File.SetAttributes(destFileName, FileAttributes.Normal);

                    File.Copy(fileName, destFileName, true);

                    // Force the backup file to be not readonly
                    File.SetAttributes(destFileName, FileAttributes.Normal);
                }

                // Make Copy backup if requested
                if (upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_COPYBACKUP))
                {
                    // Determine copy backup folder path
                    var backupPath = GetCopyBackupPath(projectPath, version);

                    // Get relative path
                    var relativePath = fileName.Remove(0, projectPath.Length).TrimStart(new[] { '\\', Path.DirectorySeparatorChar });

                    // Get the folder of the file
                    backupPath = Path.Combine(backupPath, Path.GetDirectoryName(relativePath));

                    // Ensure that it exists
                    if (!Directory.Exists(backupPath))
                        Directory.CreateDirectory(backupPath);

                    // Example: projectPath C:\P, fileName C:\P\Sub\a.xml and version 2 give
                    // relative path Sub\a.xml, folder C:\P_old_2\Sub and destination
                    // C:\P_old_2\Sub\a.xml.
                    var destFileName = Path.Combine(backupPath, Path.GetFileName(relativePath));
                    if (File.Exists(destFileName))
                        File.SetAttributes(destFileName, FileAttributes.Normal);

                    File.Copy(fileName, destFileName, true);

                    // Force the backup file to be not readonly
                    File.SetAttributes(destFileName, FileAttributes.Normal);
                }

                return true;
            }
            catch
            {
                // Any exception from either step lands here, including a fileName shorter than
                // projectPath making Remove throw; a step that already ran is not undone.
                if (logger != null)
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, Path.GetFileName(projectPath), fileName, "Backup file failed!");
                return false;
            }
        }

        /// <summary>
        /// Only one scheme is restored, and copy backup wins when both flags are set. With backup
        /// supported but neither scheme flag set, the result stays false. The delete's own result
        /// does not change the return value.
        /// </summary>
        public static bool RestoreProjectBackup(string projectPath, __VSPPROJECTUPGRADEVIAFACTORYFLAGS upgradeFlags, string version, IVsUpgradeLogger logger)
        {
            var restored = false;

            if (!upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED))
            {
                restored = true;
            }
            else if (upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_COPYBACKUP))
            {
                restored = RestoreCopyBackup(projectPath, version, logger);
                if (restored)
                    DeleteCopyBackup(projectPath, version, logger);
            }
            else if (upgradeFlags.HasFlag(__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_SXSBACKUP))
            {
                restored = RestoreSxSBackup(projectPath, version, logger);
                if (restored)
                    DeleteSxSBackup(projectPath, version, logger);
            }

            return restored;
        }

        /// <summary>
        /// Example: C:\P with version 2 gives C:\P_old_2. A blank version, or one that
        /// ContainsInvalidFileNameChars flags, gives C:\P_old.
        /// </summary>
        private static string GetCopyBackupPath(string projectPath, string version)
        {
            var newDirectoryName = string.Empty;
            if (!string.IsNullOrWhiteSpace(version) && !Utilities.ContainsInvalidFileNameChars(version))
                newDirectoryName += "_" + version;

            return projectPath + "_old" + newDirectoryName;
        }

        /// <summary>
        /// Returns the fixed suffix ".old" whatever version is passed.
        /// </summary>
        private static string GetSxSBackupFileExtension(string version)
        {
            var extension = ".old";

            return extension;
        }

        /// <summary>
        /// read-only project files are left as they are, because forceOverwrite is false.
        /// </summary>
        private static bool RestoreCopyBackup(string projectPath, string version, IVsUpgradeLogger logger)
        {
            try
            {
                var copyPath = GetCopyBackupPath(projectPath, version);
                var overwrite = true;
                var forceOverwrite = false;
                RestoreCopyBackup(copyPath, projectPath, overwrite, forceOverwrite);

                return true;
            }
            catch
            {
                if (logger != null)
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, Path.GetFileName(projectPath), projectPath, "Restore failed!");
                return false;
            }
        }

        /// <summary>
        /// Handles the files of the current level first, then each subfolder recursively, creating
        /// missing destination folders on the way. useFile true means the destination is read-only
        /// and is kept unless forceOverwrite clears its attribute. Files that exist only in
        /// destFolder stay, and a missing sourceFolder makes GetFiles throw.
        /// </summary>
        private static void RestoreCopyBackup(string sourceFolder, string destFolder, bool overwrite, bool forceOverwrite)
        {
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);

            var files = Directory.GetFiles(sourceFolder);
            foreach (var file in files)
            {
                var name = Path.GetFileName(file);
                var dest = Path.Combine(destFolder, name);

                var useFile = false;
                if (File.Exists(dest))
                {
                    useFile = File.GetAttributes(dest).HasFlag(FileAttributes.ReadOnly);
                    if (useFile && forceOverwrite)
                    {
                        File.SetAttributes(dest, FileAttributes.Normal);
                        useFile = false;
                    }
                }

                if (!useFile)
                {
                    File.Copy(file, dest, overwrite);
                }
            }

            var folders = Directory.GetDirectories(sourceFolder);
            foreach (var folder in folders)
            {
                var name = Path.GetFileName(folder);
                var dest = Path.Combine(destFolder, name);
                RestoreCopyBackup(folder, dest, overwrite, forceOverwrite);
            }
        }

        private static bool DeleteCopyBackup(string projectPath, string version, IVsUpgradeLogger logger)
        {
            try
            {
                var copyPath = GetCopyBackupPath(projectPath, version);
                // Removes the backup folder with everything in it; a failure here is logged but
                // leaves the restored files in place.
                Directory.Delete(copyPath, true);
                return true;
            }
            catch
            {
                if (logger != null)
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, Path.GetFileName(projectPath), projectPath, "Delete backup after restore failed!");
                return false;
            }
        }

        private static bool RestoreSxSBackup(string projectPath, string version, IVsUpgradeLogger logger)
        {
            try
            {
                var overwrite = true;
                var forceOverwrite = false;
                RestoreSxSBackup(projectPath, version, overwrite, forceOverwrite);

                return true;
            }
            catch
            {
                if (logger != null)
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, Path.GetFileName(projectPath), projectPath, "Restore failed!");
                return false;
            }
        }

        /// <summary>
        /// Every file ending in the suffix is copied back over its name without the suffix in the
        /// same folder, so Sub\a.xml.old restores Sub\a.xml. Read-only targets are treated as in
        /// the copy-backup restore.
        /// </summary>
        private static void RestoreSxSBackup(string path, string version, bool overwrite, bool forceOverwrite)
        {
            var extension = GetSxSBackupFileExtension(version);
            var files = Directory.GetFiles(path, "*" + extension);
            foreach (var file in files)
            {
                // With a three-character extension such as .old, the search pattern also matches
                // extensions that merely start with it, like a.older, so the suffix is checked
                // again case-insensitively.
                if (file.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    var backupName = Path.GetFileName(file);
                    // LastIndexOf strips only the final suffix, so a.old.old becomes a.old.
                    var sourceName = backupName.Remove(backupName.LastIndexOf(extension, StringComparison.OrdinalIgnoreCase));
                    var sourceFile = Path.Combine(path, sourceName);

                    var useFile = false;
                    if (File.Exists(sourceFile))
                    {
                        useFile = File.GetAttributes(sourceFile).HasFlag(FileAttributes.ReadOnly);
                        if (useFile && forceOverwrite)
                        {
                            File.SetAttributes(sourceFile, FileAttributes.Normal);
                            useFile = false;
                        }
                    }

                    if (!useFile)
                    {
                        File.Copy(file, sourceFile, overwrite);
                    }
                }
            }

            var subDirs = Directory.GetDirectories(path);
            foreach (var subDir in subDirs)
            {
                RestoreSxSBackup(subDir, version, overwrite, forceOverwrite);
            }
        }

        private static bool DeleteSxSBackup(string projectPath, string version, IVsUpgradeLogger logger)
        {
            try
            {
                var forceErase = true;
                DeleteSxSBackup(projectPath, version, forceErase);
                return true;
            }
            catch
            {
                if (logger != null)
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_WARNING, Path.GetFileName(projectPath), projectPath, "Delete backup after restore failed!");
                return false;
            }
        }

        /// <summary>
        /// Deletes every suffixed file through the whole tree. forceErase clears the read-only
        /// attribute first; without it, read-only backups would be skipped.
        /// </summary>
        private static void DeleteSxSBackup(string path, string version, bool forceErase)
        {
            var extension = GetSxSBackupFileExtension(version);
            var files = Directory.GetFiles(path, "*" + extension);
            foreach (var file in files)
            {
                if (file.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    var useFile = File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly);
                    if (useFile && forceErase)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        useFile = false;
                    }

                    if (!useFile)
                    {
                        File.Delete(file);
                    }
                }
            }

            var subDirs = Directory.GetDirectories(path);
            foreach (var subDir in subDirs)
            {
                DeleteSxSBackup(subDir, version, forceErase);
            }
        }
    }
}
