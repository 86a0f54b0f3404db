/*
 * Menu commands for sorting the alias devices inside a device folder of the safety project tree. A
 * parent entry that only has a caption sits above three choice commands, each fixing one sort mode
 * and caption. Their shared base shows them only for a device folder, checks the one matching the
 * folder's current mode, and writes its own mode to the folder when invoked.
 */
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class SortAliasDevicesMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public SortAliasDevicesMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortAliasDevicesCmdId)
        {

        }

        #region QueryStatus
        /// <summary>
        /// Only the caption is set, and only while the entry is already visible; this method does
        /// not change visibility.
        /// </summary>
        protected override void QueryStatus()
        {
            if (Visible)
            {
                Text = Resources.Command_Text_SortAliasDevices;
            }
        }

        #endregion

        #region Invoke

        protected override void Invoke(EventArgs e)
        {
        }
        #endregion
    }

    internal class SortAliasDevicesAlphabeticalAscendingCommand : SortAliasDevicesCommand
    {
        public SortAliasDevicesAlphabeticalAscendingCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortAliasDevicesAlphabeticalAscendingCmdId, AliasDeviceSortMode.AlphabeticalAscending)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_AlphabeticalOrder_Ascending;
        }
    }

    internal class SortAliasDevicesAlphabeticalDescendingCommand : SortAliasDevicesCommand
    {
        public SortAliasDevicesAlphabeticalDescendingCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortAliasDevicesAlphabeticalDescendingCmdId, AliasDeviceSortMode.AlphabeticalDescending)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_AlphabeticalOrder_Descending;
        }
    }

    internal class SortAliasDevicesProcessImagePositionCommand : SortAliasDevicesCommand
    {
        public SortAliasDevicesProcessImagePositionCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.SortAliasDevicesProcessImagePositionCmdId, AliasDeviceSortMode.ProcessImagePosition)
        {

        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_SortAliasDevices_AccordingProcessImagePosition;
        }
    }

    /// <summary>
    /// Shared logic for the sort choices. Each derived command passes its own command ID and sort
    /// mode, and the mode stays fixed for the command's lifetime.
    /// </summary>
    internal class SortAliasDevicesCommand : TcSelectionDependingOleMenuCommand
    {
        protected AliasDeviceSortMode AliasDeviceSortMode { get; private set; }

        protected SortAliasDevicesCommand(SafetyApplicationLanguagePackage package, System.ComponentModel.Design.CommandID id, AliasDeviceSortMode aliasDeviceSortMode) : base(package, id)
        {
            AliasDeviceSortMode = aliasDeviceSortMode;
        }

        #region QueryStatus
        protected override void QueryStatus()
        {
            if (GetSelection() is SafetyFolderNode safetyFolderNode && safetyFolderNode.Type == FolderType.FSOEDevices)
            {
                Visible = true;
                Enabled = true;
                Supported = true;

                // The check mark follows the mode stored on the folder, so the choice matching the
                // current mode is shown as checked.
                Checked = AliasDeviceSortMode == safetyFolderNode.AliasDeviceSortMode;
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
            // Choosing the mode that is already active does nothing; otherwise the folder's mode
            // is replaced.
            if (GetSelection() is SafetyFolderNode safetyFolderNode && AliasDeviceSortMode != safetyFolderNode.AliasDeviceSortMode)
            {
                safetyFolderNode.AliasDeviceSortMode = AliasDeviceSortMode;

                // Checked is read back from the folder after the assignment, so it shows the mode
                // the folder actually holds.
                Checked = AliasDeviceSortMode == safetyFolderNode.AliasDeviceSortMode;
            }
        }
        #endregion
    }
}
