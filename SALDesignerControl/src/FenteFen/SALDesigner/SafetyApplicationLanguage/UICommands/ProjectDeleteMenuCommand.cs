/*
 * A menu command that runs a project delete for the selected safety project or through the system
 * managers. It is always visible. It becomes enabled when a safety project is selected or when any
 * system manager has a "TIID" tree item with children. On invoke, nothing happens if there are no
 * system managers. If the selected project's stored config is a TSafetyPLC config, that config
 * performs the delete itself. Otherwise an IndependentDelete, built from the system managers, the
 * package and the selection, does the work.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Collections.Generic;
using TCatSysManagerLib;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TcDependingSafetyProject = Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectDeleteMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public ProjectDeleteMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.DeleteProjectCmdId)
        {
        }

        protected override void QueryStatus()
        {
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            Enabled = false;
            Visible = true;

            // Spec: Is always visible. State is dependent on whether there is something present.
            if (selected != null)
            {
                Enabled = true;
            }

            // This loop can enable the command even with no safety project selected, since a
            // single system manager with children under this tree item is enough.
            Dictionary<string, ITcSysManager4> systemManagers = GetSystemManagers();

            foreach (string executingSystemManagerName in systemManagers.Keys)
            {
                ITcSysManager4 executingSystemManager = systemManagers[executingSystemManagerName];

                if (executingSystemManager != null)
                {
                    // unfortunately there does not seem to be a corresponding constant or method in TCatSysManagerLib
                    ITcSmTreeItem allDeviceDescriptions = executingSystemManager.LookupTreeItem("TIID");

                    if (allDeviceDescriptions != null && allDeviceDescriptions.ChildCount > 0)
                    {
                        Enabled = true;
                    }
                }
            }
        }

        protected override void QueryText()
        {
            Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_DeleteProject;
        }

        protected override void Invoke(EventArgs e)
        {
            // Locate the executing System Manager
            Dictionary<string, ITcSysManager4> systemManagers = GetSystemManagers();
            if (systemManagers.Count == 0)
            {
                return;
            }

            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            // Uses the stored config rather than the active one. A null selection or null handler
            // leaves the config null, which leads to the independent delete.
            TargetSystemConfig targetSystemConfig = selected?.TargetSystemHandler?.StoredTargetSystemConfig;
            if (targetSystemConfig != null && targetSystemConfig is TargetSystemConfigTSafetyPLC)
            {
                targetSystemConfig.DeleteProject();
                return;
            }

            // selected may be null here, and IndependentDelete receives it as it is.
            IndependentDelete independentDelete = new IndependentDelete(systemManagers, package, selected);
            independentDelete.DeleteIndependentProject();
        }
    }
}
