/*
 * Fills the drop-down list of a toolbar combo box with the display texts of the target devices in
 * the selected project's multi-setting. QueryStatus shows the box for every project whose stored
 * target system type is HSafetyPLC, and enables it only offline when the stored config can save a
 * bin file and the multi-setting file node exists in the project folder. Invoke answers only the
 * list request, writing all texts as one array VARIANT into OutValue.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio.Shell;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectTargetListComboboxCommand : TcSelectionDependingOleMenuCommand
    {
        public ProjectTargetListComboboxCommand(SafetyApplicationLanguagePackage package) 
            : base(package, Constants.ProjectTargetListCmdId)
        {
        }

        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);

            if (safetyProject != null && safetyProject.MultiSettingHandler != null)
            {
                var hsafePLCTarget = safetyProject.TargetSystemHandler != null &&
                        safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null &&
                        safetyProject.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC;
                var isOnline = safetyProject.TargetSystemHandler != null &&
                       safetyProject.TargetSystemHandler.IsOnlineViewActivated;

                if (hsafePLCTarget)
                {
                    // For an HSafetyPLC target the box is always shown and supported, even when
                    // disabled; the return below keeps these flags from being reset at the end.
                    Visible = true;
                    Supported = true;

                    // Disabled during online view or when the stored config cannot save a bin
                    // file; otherwise enabled only if FindChild returns a SafetyFileNode for the
                    // multi-setting file.
                    if (isOnline || !safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile)
                    {
                        Enabled = false;
                    }
                    else
                    {
                        Enabled = false;
                        var multiSettingFilename = Path.GetDirectoryName(safetyProject.Url) + "\\" + MultiSetting.FILE_NAME_EXTENSION;
                        if (safetyProject.FindChild(multiSettingFilename) is SafetyFileNode)
                        {
                            Enabled = true;
                        }
                    }
                    return;
                }
            }
            // Reached with no selection, no multi-setting handler, a missing handler or config, or
            // a non-HSafetyPLC target: the box is hidden and unsupported.
            Visible = false;
            Enabled = false;
            Supported = false;
        }

        protected override void Invoke(EventArgs e)
        {
            var safetyProject = GetSelectedSafetyProject(true);
            if (safetyProject == null) { return; }

            var multiSettingHanlder = safetyProject.MultiSettingHandler;
            if (multiSettingHanlder == null) { return; }

            MultiSetting multiSetting = multiSettingHanlder.GetMultiSetting(false);
            if (multiSetting == null) { return; }
            if (multiSetting.ProjectDataList == null) { return; }
            if (!multiSetting.ProjectDataList.Any()) { return; }
            if (e == null) { return; }

            OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;
            if (eventArgs == null)
            {
                return;
            }

            try
            {
                IntPtr newValue = eventArgs.OutValue;

                if (newValue != IntPtr.Zero)
                {
                    // Takes the text part of each value in the order GetTargetDevices returns
                    // them; the keys are not passed, so the list holds texts only.
                    var targets = multiSetting.GetTargetDevices().Values.Select(i => i.Item2).ToArray();
                    // The string array is marshaled into the caller's buffer as a SAFEARRAY
                    // variant; any exception here is swallowed by the empty catch.
                    Marshal.GetNativeVariantForObject(targets, eventArgs.OutValue);
                }
            }
            catch { }
        }
    }
}
