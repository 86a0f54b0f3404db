/*
 * Two static lookups work as a chain: FromExtension turns a file extension into a SafetyFileType,
 * and ToTreeItemType turns that SafetyFileType into a TREEITEMTYPES value. None has no case of its
 * own in ToTreeItemType.
 */
using System;

using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Class for converting <see cref="SafetyFileType"/> 
    /// types to other representations.
    /// </summary>
    internal static class SafteyFileTypeConverter
    {
        /// <summary>
        /// Converts <c>SafetyFileType</c> enum to a safety specific <c>TREEITEMTYPES</c> enum.
        /// </summary>
        /// <param name="type">The safety file type to convert.</param>
        /// <exception cref="NotImplementedException">Thrown if there is type not yet converted.</exception>
        internal static TREEITEMTYPES ToTreeItemType(SafetyFileType type)
        {
            // Several file types share one tree item type, so a tree item type cannot be mapped
            // back to a single file type.
            switch (type)
            {
                case SafetyFileType.DeviceStructure:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SDS_FILE;

                case SafetyFileType.ApplicationLanguage:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SAL_FILE;

                case SafetyFileType.CSource:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_C_FILE;

                case SafetyFileType.CHeader:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_H_FILE;

                // TargetSystemConfig, GroupConfig, ProjectLUTSConfig and ProjectDTSConfig all
                // return TREEITEMTYPE_SAF_SYSTEMCONFIG.
                case SafetyFileType.TargetSystemConfig:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SYSTEMCONFIG;

                case SafetyFileType.GroupConfig:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SYSTEMCONFIG;

                case SafetyFileType.ProjectLUTSConfig:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SYSTEMCONFIG;

                case SafetyFileType.ProjectDTSConfig:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SYSTEMCONFIG;

                // ModuleDB, VsProject, DgmlGraph, GlobalVariableList, MultiSetting and
                // HashValueCalculator are known file types but get TREEITEMTYPE_UNKNOWN rather
                // than a safety-specific tree item type.
                case SafetyFileType.ModuleDB:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                case SafetyFileType.VsProject:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                // A user function block shares the SAL tree item type with ApplicationLanguage
                // files.
                case SafetyFileType.UserFB:
                    return TREEITEMTYPES.TREEITEMTYPE_SAF_SAL_FILE;

                case SafetyFileType.DgmlGraph:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                case SafetyFileType.GlobalVariableList:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                case SafetyFileType.MultiSetting:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                case SafetyFileType.HashValueCalculator:
                    return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

                // Any value without a case of its own lands here and throws, so the caller gets an
                // exception rather than a fallback type.
                default:
                    throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Converts a file extension to a safety specific <c>SafetyFileType</c> enum.
        /// </summary>
        /// <param name="ext">File extension.</param>
        /// <returns>The SAFETY file type or <c>SafetyFileType.None</c>.</returns>
        internal static SafetyFileType FromExtension(string ext)
        {
            // The extension must include the leading dot and is matched case-insensitively through
            // ToLower. For example, ".SAL" becomes ".sal" and gives ApplicationLanguage, while
            // "sal" without the dot gives None. A null argument throws on the ToLower call.
            switch (ext.ToLower())
            {
                case ".sds":
                    return SafetyFileType.DeviceStructure;

                case ".sal":
                    return SafetyFileType.ApplicationLanguage;

                case ".h":
                    return SafetyFileType.CHeader;

                // Only ".cpp" counts as C source; for example, ".c" falls through to None.
                case ".cpp":
                    return SafetyFileType.CSource;

                // Every ".xml" file is classed as a target system configuration, whatever its
                // content.
                case ".xml":
                    return SafetyFileType.TargetSystemConfig;

                case ".grp":
                    return SafetyFileType.GroupConfig;

                case ".pluts":
                    return SafetyFileType.ProjectLUTSConfig;

                case ".pdts":
                    return SafetyFileType.ProjectDTSConfig;

                case ".saxml":
                    return SafetyFileType.ModuleDB;

                case ".vcxproj":
                    return SafetyFileType.VsProject;

                case ".ufb":
                    return SafetyFileType.UserFB;

                case ".dgml":
                    return SafetyFileType.DgmlGraph;

                case ".sgvl":
                    return SafetyFileType.GlobalVariableList;

                case ".sms":
                    return SafetyFileType.MultiSetting;

                case ".shv":
                    return SafetyFileType.HashValueCalculator;

                // Unrecognised extensions give None instead of throwing.
                default:
                    return SafetyFileType.None;
            }
        }
    }
}
