/*
 * Implements the Visual Studio file upgrade interface for one safety project file node,
 * dispatching on the node's file type to the matching handler held by the owning project node.
 * UpgradeFile_CheckOnly only asks that handler whether the file is in an older format. UpgradeFile
 * backs up the file and its dependent children unless noBackup is set, checks that each of them
 * can be edited, and then has the handler rewrite the file. C source and header files are never
 * upgraded. Failures are reported to the optional logger and returned as
 * VS_E_PROJECTMIGRATIONFAILED.
 */
using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    class SafetyFileNodeRenovator : IVsFileUpgrade
    {
        /// <summary>
        /// The node being upgraded, fixed at construction and read through Node.
        /// </summary>
        SafetyFileNode mNode;

        public SafetyFileNodeRenovator(SafetyFileNode node)
        {
            mNode = node;
        }

        public SafetyFileNode Node
        {
            get { return mNode; }
        }

        public SafetyProjectNode ProjectNode
        {
            // Cast with as, so this is null when the node's project manager is another project
            // type.
            get { return Node.ProjectMgr as SafetyProjectNode; }
        }

        /// <summary>
        /// Reports through upgradeRequired whether the file needs converting, without touching it,
        /// and returns S_OK in every case. For example, a DeviceStructure node whose project has an
        /// AliasDeviceDirectory answering true yields upgradeRequired 1, while the same node in a
        /// project with no directory yields 0. projectName, fileName, noBackup and logger are not
        /// used here.
        /// </summary>
        public int UpgradeFile_CheckOnly(string projectName, string fileName, int noBackup, IVsUpgradeLogger logger, out int upgradeRequired)
        {
            upgradeRequired = 0;
            switch (Node.Type)
            {
                // Each branch needs its handler to be non-null before asking, and for
                // ApplicationLanguage the inner ApplicationLanguage object as well. A missing
                // handler counts as no upgrade needed.
                case SafetyFileType.ApplicationLanguage:
                    {
                        if (ProjectNode.ApplicationLanguageHandler != null
                            && (ProjectNode.ApplicationLanguageHandler.ApplicationLanguage != null
                                && ProjectNode.ApplicationLanguageHandler.ApplicationLanguage.IsUpgradeableToNewFileFormat(Node)))
                        {
                            upgradeRequired = 1;
                        }
                        break;
                    }
                case SafetyFileType.DeviceStructure:
                    {
                        if (ProjectNode.AliasDeviceDirectory != null
                            && ProjectNode.AliasDeviceDirectory.IsUpgradeableToNewFileFormat(Node))
                        {
                            upgradeRequired = 1;
                        }
                        break;
                    }
                case SafetyFileType.MultiSetting:
                    {
                        if (ProjectNode.MultiSettingHandler != null && ProjectNode.MultiSettingHandler.IsUpgradeableToNewFileFormat(Node))
                        {
                            upgradeRequired = 1;
                        }
                        break;
                    }
                case SafetyFileType.TargetSystemConfig:
                    {
                        if (ProjectNode.TargetSystemHandler != null && ProjectNode.TargetSystemHandler.IsUpgradeableToNewFileFormat(Node))
                        {
                            upgradeRequired = 1;
                        }
                        break;
                    }
                case SafetyFileType.UserFB:
                    {
                        if (ProjectNode.UserFbHandler != null && ProjectNode.UserFbHandler.IsUpgradeableToNewFileFormat(Node))
                        {
                            upgradeRequired = 1;
                        }
                        break;
                    }
                case SafetyFileType.CSource:
                    // no upgrade of c files
                    break;
                case SafetyFileType.CHeader:
                    // no upgrade of c header files
                    break;
                default:
                    break;
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// upgradeRequired is set to 1 unconditionally. The backup runs first when noBackup is 0,
        /// and the conversion is attempted only if the node and all its dependent files are
        /// editable. Returns S_OK, or VS_E_PROJECTMIGRATIONFAILED from either step or from any
        /// exception.
        /// </summary>
        public int UpgradeFile(string projectName, string fileName, int noBackup, IVsUpgradeLogger logger, out int upgradeRequired)
        {
            int result = VSConstants.S_OK;

            using (new MethodTraceSAF("Project: {0}, File: {1}", new object[] { projectName, fileName }))
            {
                // in case we got so far upgrade is required.
                upgradeRequired = 1;
                // The backup comes before the editability check, so a read-only file is still
                // backed up even though its upgrade then fails.
                if (noBackup == 0)
                {
                    // back up the file before upgrading
                    BackupFile(Node, logger);
                }
                try
                {
                    // QEF_ReportOnly only asks whether the file could be edited, without changing
                    // its state, so nothing is checked out or modified by this query.
                    result = CanEditFile(Node, tagVSQueryEditFlags.QEF_ReportOnly | tagVSQueryEditFlags.QEF_DisallowInMemoryEdits, logger);
                    if (result == VSConstants.S_OK)
                    {
                        result = UpgradeAndSave(projectName, noBackup, logger);
                    }
                }
                catch
                {
                    if (logger != null)
                    {
                        logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, projectName, fileName, "Error occured while upgrading file.");
                    }
                    // Any exception from the check or the conversion becomes a logged error and
                    // the migration-failed code instead of propagating to the caller.
                    result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                }
            }

            return result;

        }

        /// <summary>
        /// Backs up the node's file, and recursively each DependentFileNode child, through
        /// RenovatorHelper. It passes the project folder, the upgrade flags and the current upgrade
        /// session, which is null when the project or its renovator is missing. Returns false if
        /// any backup in the tree failed, but still tries every child after a failure.
        /// </summary>
        bool BackupFile(FileNode node, IVsUpgradeLogger logger)
        {
            // get the source path.
            string src = node.GetMkDocument();
            string session = ProjectNode != null && ProjectNode.Renovator != null ? ProjectNode.Renovator.UpgradeSession : null;
            bool bResult = RenovatorHelper.BackupFile(ProjectNode.ProjectFolder, src, ProjectNode.UpgradeFlags, session, logger);

            // Take care of the dependentFileNodes
            for (HierarchyNode childNode = node.FirstChild; childNode != null; childNode = childNode.NextSibling)
            {
                // If the node is a dependentFileNode, we call recursively this method to save the node and its dependents.
                if ((childNode is DependentFileNode) && (!BackupFile(childNode as FileNode, logger)))
                {
                    bResult = false;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns S_OK only when the node and every dependent child under it pass the project's
        /// CanEditFile query. The first failure ends the child loop, because the loop condition
        /// checks the running result. Only the file that itself fails the query is logged as read
        /// only; its parents just pass the failure code up.
        /// </summary>
        private int CanEditFile(FileNode node, tagVSQueryEditFlags qef, IVsUpgradeLogger logger)
        {
            int result = VSConstants.S_OK;
            // get the source path.
            string src = node.GetMkDocument();
            if (ProjectNode.CanEditFile(src, qef, false))
            {

                // Edit dependent files        
                for (HierarchyNode childNode = node.FirstChild; childNode != null && ErrorHandler.Succeeded(result); childNode = childNode.NextSibling)
                {
                    // If the node is a dependentFileNode, we call recursively this method to save the node and its dependents.
                    if (childNode is DependentFileNode)
                    {
                        result = CanEditFile(childNode as FileNode, qef, logger);
                    }
                }
            }
            else
            {
                if (logger != null)
                {
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, ProjectNode.Caption, src, "Project can not be converted because this file is read only!");
                }
                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
            }
            return result;
        }

        /// <summary>
        /// Has the handler for the node's type rewrite the file in the new format. Returns
        /// VS_E_PROJECTMIGRATIONFAILED when the handler reports false or throws.
        /// </summary>
        private int UpgradeAndSave(string projectName, int noBackup, IVsUpgradeLogger logger)
        {
            int result = VSConstants.S_OK;
            // ignore document changes, because the file is loaded into the hierarchy already !!!!
            Node.IgnoreItemFileChanges(true);
            try
            {
                switch (Node.Type)
                {
                    case SafetyFileType.ApplicationLanguage:
                        {
                            // For ApplicationLanguage, DeviceStructure and TargetSystemConfig, a
                            // missing handler counts as a failed upgrade.
                            if (ProjectNode.ApplicationLanguageHandler == null || ProjectNode.ApplicationLanguageHandler.ApplicationLanguage == null || ProjectNode.ApplicationLanguageHandler.ApplicationLanguage.UpgradeAndWriteInNewFileFormat(Node) == false)
                            {
                                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                            }
                            break;
                        }
                    case SafetyFileType.DeviceStructure:
                        {
                            if (ProjectNode.AliasDeviceDirectory == null || ProjectNode.AliasDeviceDirectory.UpgradeAndWriteInNewFileFormat(Node) == false)
                            {
                                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                            }
                            break;
                        }
                    case SafetyFileType.TargetSystemConfig:
                        {
                            if (ProjectNode.TargetSystemHandler == null || ProjectNode.TargetSystemHandler.UpgradeAndWriteInNewFileFormat(Node) == false)
                            {
                                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                            }
                            break;
                        }
                    case SafetyFileType.UserFB:
                        {
                            // For UserFB and MultiSetting, a missing handler leaves result at
                            // S_OK; only a handler that returns false fails the upgrade.
                            if (ProjectNode.UserFbHandler != null && ProjectNode.UserFbHandler.UpgradeAndWriteInNewFileFormat(Node) == false)
                            {
                                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                            }
                            break;
                        }
                    case SafetyFileType.MultiSetting:
                        {
                            if (ProjectNode.MultiSettingHandler != null && ProjectNode.MultiSettingHandler.UpgradeAndWriteInNewFileFormat(Node) == false)
                            {
                                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
                            }
                            break;
                        }
                    case SafetyFileType.CSource:
                        // no upgrade of c files
                        break;
                    case SafetyFileType.CHeader:
                        // no upgrade of c header files
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                if (logger != null)
                {
                    logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, projectName, Node.GetMkDocument(), "Failed to upgrade file!");
                }
                result = VSConstants.VS_E_PROJECTMIGRATIONFAILED;
            }
            finally
            {
                // Runs even after an exception, so file-change tracking for the node is switched
                // back on; otherwise it would stay suppressed after the upgrade.
                Node.IgnoreItemFileChanges(false);
            }

            return result;
        }


    }
}
