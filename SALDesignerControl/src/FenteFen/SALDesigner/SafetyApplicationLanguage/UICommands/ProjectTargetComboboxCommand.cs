/*
 * Drives a toolbar combo box that picks a target device from the multi-setting of the selected
 * safety project. QueryStatus shows it only for an HSafetyPLC stored target whose multi-setting
 * has a project data entry with the config's sub type, and enables it only offline when a
 * SafetyFileNode for the multi-setting file exists in the project folder. Invoke serves two
 * requests: with an OutValue pointer it reports the current choice, and with an input string it
 * applies a new one. Each choice is remembered per project in mSelectedTargetDependentOnPrj and
 * passed on to TargetSystemHandler.ActiveTargetDeviceOnToolbar.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Forms;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectTargetComboboxCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Remembered choice per project node: the int is the key from GetTargetDevices, and the
        /// tuple holds the number used as the toolbar device and the display text. A pair of 0 and
        /// null means no choice has been made yet.
        /// </summary>
        private Dictionary<SafetyProjectNode, KeyValuePair<int, Tuple<uint, string>>> mSelectedTargetDependentOnPrj;

        public ProjectTargetComboboxCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.ProjectTargetCmdId)
        {
            this.mSelectedTargetDependentOnPrj = new Dictionary<SafetyProjectNode, KeyValuePair<int, Tuple<uint, string>>>();
        }

        protected override void QueryStatus()
        {
            // All three flags start false, so every early return below leaves the combo box hidden
            // and unsupported.
            Visible = false;
            Enabled = false;
            Supported = false;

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
                    // visibility
                    var targetSystemConfig = safetyProject.TargetSystemHandler.StoredTargetSystemConfig;

                    MultiSetting multiSetting = safetyProject.MultiSettingHandler.GetMultiSetting(false);
                    if (multiSetting == null) { return; }
                    if (multiSetting.ProjectDataList == null) { return; }
                    if (!multiSetting.ProjectDataList.Any()) { return; }

                    // check the target system if available on the target from list
                    if (!multiSetting.ProjectDataList.Any(i => i.TargetSystem.SubType == targetSystemConfig.TargetSystemSubType))
                    {
                        // Example: if no entry's TargetSystem.SubType equals the stored config's
                        // TargetSystemSubType, the box stays hidden even though a multi-setting
                        // with entries exists.
                        return;
                    }

                    Visible = true;
                    Supported = true;

                    // Past the checks the box is shown and supported, but during online view it
                    // cannot be used.
                    if (isOnline)
                    {
                        Enabled = false;
                    }
                    else
                    {
                        Enabled = false;
                        // The expected path is the project's directory plus a backslash plus
                        // FILE_NAME_EXTENSION; only when FindChild returns a SafetyFileNode for it
                        // is the box enabled.
                        var multiSettingFilename = Path.GetDirectoryName(safetyProject.Url) + "\\" + MultiSetting.FILE_NAME_EXTENSION;
                        if (safetyProject.FindChild(multiSettingFilename) is SafetyFileNode)
                        {
                            Enabled = true;
                        }
                    }
                }
            }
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

            // Only OleMenuCmdEventArgs carry the InValue and OutValue that the combo box exchange
            // uses; any other argument type ends the call.
            OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;
            if (eventArgs == null)
            {
                return;
            }

            // clear the selection
            if (package != null && package.Projects.Count() < this.mSelectedTargetDependentOnPrj.Count)
            {
                // Pruning runs only when the map holds more entries than the package has projects;
                // keys no longer in package.Projects are collected first and removed afterwards,
                // because a dictionary cannot be changed while its keys are enumerated.
                List<SafetyProjectNode> mDelProjects = new List<SafetyProjectNode>();
                foreach (var spn in this.mSelectedTargetDependentOnPrj.Keys)
                {
                    if (!package.Projects.Any(p => p == spn))
                    {
                        mDelProjects.Add(spn);
                    }
                }
                foreach (var pdel in mDelProjects)
                {
                    this.mSelectedTargetDependentOnPrj.Remove(pdel);
                }
            }

            // insert new project?
            if (!this.mSelectedTargetDependentOnPrj.ContainsKey(safetyProject))
            {
                // A project seen for the first time starts with the empty pair (0, null), which
                // the OutValue branch below replaces with the first target.
                this.mSelectedTargetDependentOnPrj.Add(safetyProject, new KeyValuePair<int, Tuple<uint, string>>(0, null));
            }

            // set it as selected
            KeyValuePair<int, Tuple<uint, string>> selectedTarget = this.mSelectedTargetDependentOnPrj[safetyProject];

            // The empty catch swallows any exception from reading the devices or marshaling, so
            // the command then returns silently.
            try
            {
                // A non-zero OutValue is the shell asking for the text to display; otherwise a
                // string InValue carries the entry the user picked.
                IntPtr newValue = eventArgs.OutValue;
                String inStr = (eventArgs.InValue as String);
                if (newValue != IntPtr.Zero)
                {
                    var targets = multiSetting.GetTargetDevices();
                    if (selectedTarget.Value == null)
                    {
                        // take the first valid one
                        if (targets.Any())
                        {
                            // Without a remembered choice the first target is stored for this
                            // project; with no targets nothing is written and the call ends.
                            selectedTarget = targets.FirstOrDefault();
                            this.mSelectedTargetDependentOnPrj[safetyProject] = selectedTarget;
                        }
                        else
                        {
                            // cannot continue
                            return;
                        }
                    }
                    else
                    {
                        // is the selected target valid? else set the first entry as selected
                        if (!targets.Any(v => v.Value.Item2 == selectedTarget.Value.Item2 && v.Key == selectedTarget.Key))
                        {
                            // A remembered choice survives only if a target with both the same key
                            // and the same text still exists; otherwise the first target replaces
                            // it and is applied to the target system handler as well.
                            selectedTarget = targets.FirstOrDefault();
                            this.mSelectedTargetDependentOnPrj[safetyProject] = selectedTarget;

                            IVsUIShell uiShell = null;
                            uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
                            if (uiShell != null)
                            {
                                uiShell.SetWaitCursor();
                            }

                            // The toolbar device is passed as the target key paired with Item1 of
                            // its tuple.
                            safetyProject.TargetSystemHandler.ActiveTargetDeviceOnToolbar = new KeyValuePair<int, uint>(selectedTarget.Key, (uint)selectedTarget.Value.Item1);
                        }
                    }

                    // fill the list with the item list
                    foreach (var target in targets)
                    {
                        // The same key-and-text test finds the selected entry, whose text is
                        // written as a VARIANT into OutValue for the box to display.
                        if (target.Value.Item2 == selectedTarget.Value.Item2 && target.Key == selectedTarget.Key)
                        {
                            Marshal.GetNativeVariantForObject(selectedTarget.Value.Item2, eventArgs.OutValue);
                            break;
                        }
                    }
                }
                else if (inStr != null)
                {
                    // search the key
                    foreach (var target in multiSetting.GetTargetDevices())
                    {
                        // Example: for key 3 the prefix is "(MS_3)", so an input string beginning
                        // with it selects that target; the first matching key wins and the rest
                        // are skipped.
                        var connectedItemOnList = string.Format("(MS_{0})", target.Key);
                        if (inStr.StartsWith(connectedItemOnList))
                        {
                            IVsUIShell uiShell = null;
                            uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
                            if (uiShell != null)
                            {
                                uiShell.SetWaitCursor();
                            }
                            // selected target found
                            selectedTarget = target;
                            safetyProject.TargetSystemHandler.ActiveTargetDeviceOnToolbar = new KeyValuePair<int, uint>(target.Key, (uint)selectedTarget.Value.Item1);
                            this.mSelectedTargetDependentOnPrj[safetyProject] = selectedTarget;
                            break;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
