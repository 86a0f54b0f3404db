/*
 * Names used for a project's version history: a ProjectVersionHistories container of
 * ProjectVersionHistory entries, each with date, version, editor and description.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public static class ProjectVersionHistoryConstants
    {
        public const String ProjectVersionHistories = "ProjectVersionHistories";
        public const String ProjectVersionHistory   = "ProjectVersionHistory";
        public const String HistoryDate             = "HistoryDate";
        /// <summary>
        /// The member is lower case but its value is "Version".
        /// </summary>
        public const String version                 = "Version";
        public const String HistoryEditor           = "HistoryEditor";
        public const String Description             = "Description";
    }
}
