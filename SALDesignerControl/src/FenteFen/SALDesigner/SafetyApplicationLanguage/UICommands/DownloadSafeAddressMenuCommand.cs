/*
 * Adds a menu command that starts a safe address download. QueryStatus always shows it but enables
 * it only while a system manager from GetSystemManagers has a tree item at "TIID" with children.
 * Invoke passes the whole system manager dictionary and the package to DownloadSafeAddress and
 * starts the download with a null argument.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Shell;
using System;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class DownloadSafeAddressMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public DownloadSafeAddressMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.DownloadSafeAddressCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // Starts disabled but visible, so the item is shown greyed out unless the loop below
            // finds a qualifying system manager.
            Enabled = false;
            Visible = true;

            var sysMans = GetSystemManagers();

            foreach (var key in sysMans.Keys)
            {
                ITcSysManager4 sysMan = sysMans[key];
                if (sysMan != null)
                {
                    // The first non-null manager whose lookup returns an item with ChildCount
                    // above zero enables the command and ends the scan; a null item or a childless
                    // item is skipped.
                    var io = sysMan.LookupTreeItem("TIID");
                    if (io != null && io.ChildCount > 0)
                    {
                        Enabled = true;
                        return;
                    }
                }
            }
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.DownloadSafeAddressWizard_DownloadSafeAddress;
        }

        protected override void Invoke(EventArgs e)
        {
            Dictionary<string, ITcSysManager4> sysMans = GetSystemManagers();
            // Invoke repeats its own guard instead of trusting QueryStatus: a null or empty
            // dictionary returns before any downloader is created.
            if(sysMans == null || sysMans.Count == 0)
            {
               return;
            }

            var dsa = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DownloadSafeAddress(sysMans, package);
            dsa.DownloadSafeAddressOnDevice(null);
        }
    }
}
