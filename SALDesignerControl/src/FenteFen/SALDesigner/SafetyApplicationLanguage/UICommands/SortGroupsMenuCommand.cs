/*
 * Menu commands for choosing how the groups of a safety project are sorted. A parent entry that
 * only has a caption carries three choices, each bound to one group sort mode. Their shared base
 * shows them whenever a safety project is selected. It enables them only for a SafetyDsl language
 * on an HSafetyPLC target and stores the chosen mode on the project node.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class SortGroupsMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public SortGroupsMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortGroupsCmdId)
        {

        }

        #region QueryStatus
        /// <summary>
        /// Sets only the caption, and only while the entry is already visible.
        /// </summary>
        protected override void QueryStatus()
        {
            if (Visible)
            {
                Text = Resources.Command_Text_SortGroups;
            }
        }
        #endregion

        #region Invoke
        protected override void Invoke(EventArgs e)
        {
        }
        #endregion
    }

    internal class SortGroupsOrderIdAscendingCommand : SortGroupsCommand
    {
        public SortGroupsOrderIdAscendingCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortGroupsOrderIdAscendingCmdId, GroupSortMode.IdAscending)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_SortGroups_GroupOrderId;
        }
    }

    internal class SortGroupsAlphabeticalAscendingCommand : SortGroupsCommand
    {
        public SortGroupsAlphabeticalAscendingCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortGroupsAlphabeticalAscendingCmdId, GroupSortMode.AlphabeticalAscending)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_AlphabeticalOrder_Ascending;
        }
    }

    internal class SortGroupsAlphabeticalDescendingCommand : SortGroupsCommand
    {
        public SortGroupsAlphabeticalDescendingCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortGroupsAlphabeticalDescendingCmdId, GroupSortMode.AlphabeticalDescending)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_AlphabeticalOrder_Descending;
        }
    }

    /// <summary>
    /// Base for the group sort choices; the derived command's constructor sets the mode once.
    /// </summary>
    internal class SortGroupsCommand : TcSelectionDependingOleMenuCommand
    {
        protected GroupSortMode GroupSortMode { get; private set; }

        protected SortGroupsCommand(SafetyApplicationLanguagePackage package, System.ComponentModel.Design.CommandID id, GroupSortMode groupSortMode) : base(package, id)
        {
            GroupSortMode = groupSortMode;
        }

        #region QueryStatus
        protected override void QueryStatus()
        {
            // Visibility depends only on a safety project being selected; enabling is decided
            // separately below.
            if (GetSelectedSafetyProject(true) is SafetyProjectNode safetyProject)
            {
                Visible = true;
                Supported = true;

                // Each link of the chain is null-checked before use. A project with no language
                // handler, no stored target configuration or another target type leaves the
                // choices visible but greyed out.
                Enabled = safetyProject.ApplicationLanguageHandler != null && 
                          safetyProject.ApplicationLanguageHandler.ApplicationLanguage != null
                          && safetyProject.ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl
                          && safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null
                          && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType ==
                          TargetSystemTypeEnum.HSafetyPLC;

                // A disabled choice is never shown as checked, even when its mode equals the
                // project's mode.
                Checked = Enabled && GroupSortMode == safetyProject.GroupSortMode;
            }
            else
            {
                Visible = false;
                Enabled = false;
                Supported = false;
            }
        }
        #endregion

        #region Invoke

        protected override void Invoke(EventArgs e)
        {
            // Choosing the current mode changes nothing. Otherwise the project's mode is replaced
            // and the check mark is read back from the project.
            if (GetSelectedSafetyProject(true) is SafetyProjectNode safetyProject && GroupSortMode != safetyProject.GroupSortMode)
            {
                safetyProject.GroupSortMode = GroupSortMode;

                Checked = GroupSortMode == safetyProject.GroupSortMode;
            }
        }
        #endregion
    }
}
