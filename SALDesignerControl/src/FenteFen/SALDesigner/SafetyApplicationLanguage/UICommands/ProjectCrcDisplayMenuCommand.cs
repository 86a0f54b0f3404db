/*
 * Keeps a toolbar button's caption, tooltip and icon in step with the project CRCs of the selected
 * safety project, and recalculates those CRCs when the command is invoked. The button is found in
 * the package's command bar by its exact caption, through the DTE's IVsProfferCommands service. It
 * is cached in mSafetyCrcToolbarButton and looked up again whenever the cache is empty. Each
 * QueryText and QueryStatus call rebuilds the caption from the active target system config,
 * choosing a formatter by target system type. It also sets an Ok or a False state image depending
 * on whether the CRCs agree. Invoke computes the offline and online CRCs and then refreshes the
 * button.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.CommandBars;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using Microsoft.VisualStudio.OLE.Interop;
using TCatSysManagerLib;
using StdPicture = stdole.StdPicture;
using System.Drawing;
using TcDependingSafetyProject = Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TcDependingTargetSystemHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectCrcDisplayMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Cached toolbar control. It is null until a command bar lookup succeeds; both the
        /// constructor and UpdateButton attempt that lookup.
        /// </summary>
        private CommandBarButton mSafetyCrcToolbarButton;

        public ProjectCrcDisplayMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.ProjectCrcDisplayCmdId)
        {
            CommandBarControl commandBarControl;
            if (GetCrcCommandBarControl(out commandBarControl))
            {
                mSafetyCrcToolbarButton = commandBarControl as CommandBarButton;
            }
        }

        protected override void QueryText()
        {
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            UpdateButton(selected);
        }

        /// <summary>
        /// The command stays visible but disabled when no project is selected. The button is
        /// refreshed on every status query, so its caption follows selection changes and CRC
        /// updates.
        /// </summary>
        protected override void QueryStatus()
        {
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);

            this.Visible = true;

            this.Enabled = selected != null;

            UpdateButton(selected);
        }

        protected override void Invoke(EventArgs e)
        {
            IVsUIShell uiShell;

            uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (uiShell != null)
            {
                uiShell.SetWaitCursor();
            }

            // Locate selected node - must be a SafetyProjectNode
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            if (selected == null)
            {
                MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }

            // Calculate and update the project CRCs
            UpdateProjectCrcs(selected);
        }

        /// <summary>
        /// Returns true only when settings were found and the cached button was fully updated. Any
        /// exception while setting caption, tooltip, style or picture is swallowed and gives false.
        /// The command Text is set in every case, and is an empty string when there is no selection
        /// or no settings.
        /// </summary>
        protected bool UpdateButton(TcDependingSafetyProject.SafetyProjectNode selected)
        {
            bool isSuccessful = false;
            string buttonText = string.Empty;

            if (selected != null)
            {
                string tooltipText = string.Empty;
                bool areCrcsOk = false;
                if (GetButtonSettings(selected, out buttonText, out tooltipText, out areCrcsOk))
                {
                    // The lookup is retried here in case it failed in the constructor, so the
                    // button gets bound once the command bar can be found.
                    if (mSafetyCrcToolbarButton == null)
                    {
                        CommandBarControl commandBarControl = null;
                        if (GetCrcCommandBarControl(out commandBarControl))
                        {
                            mSafetyCrcToolbarButton = commandBarControl as CommandBarButton;
                        }
                    }

                    if (mSafetyCrcToolbarButton != null)
                    {
                        try
                        {
                            mSafetyCrcToolbarButton.Caption = buttonText;
                            mSafetyCrcToolbarButton.TooltipText = tooltipText;
                            mSafetyCrcToolbarButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
                            Image image = null;
                            if (areCrcsOk == true)
                            {
                                image = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.ProjectCrcState_Ok;
                            }
                            else
                            {
                                image = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.ProjectCrcState_False;
                            }
                            // AxHost's protected converter turns the managed Image into the OLE
                            // picture that CommandBarButton.Picture takes.
                            mSafetyCrcToolbarButton.Picture = (StdPicture) AxHostConverter.ImageToPictureDisp(image);
                            isSuccessful = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            Text = buttonText;

            return isSuccessful;
        }

        /// <summary>
        /// Returns true with the control only when the DTE, the proffer-commands service, the
        /// command bar and a control with the exact caption are all found. Any exception yields
        /// false with a null control.
        /// </summary>
        protected bool GetCrcCommandBarControl(out CommandBarControl crcCommandBarControl)
        {
            crcCommandBarControl = null;
            try
            {
                DTE dte = (DTE)GetService(typeof(DTE));
                if (dte == null)
                {
                    return false;
                }

                Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)dte;

                // The same interface GUID serves as both the service ID and the interface ID for
                // QueryService.
                Guid serviceGuid = typeof(EnvDTE.IVsProfferCommands).GUID;
                Guid interfaceGuid = typeof(EnvDTE.IVsProfferCommands).GUID;
                IntPtr obj;
                serviceProvider.QueryService(ref serviceGuid, ref interfaceGuid, out obj);
                EnvDTE.IVsProfferCommands profferCommands = (EnvDTE.IVsProfferCommands)Marshal.GetObjectForIUnknown(obj);
                // The runtime callable wrapper keeps its own reference, so the raw pointer from
                // QueryService is released right away to balance the reference count.
                Marshal.Release(obj);

                //Locate the command bar where we placed our control...
                Guid commandSetId = Constants.CommandSetId;

                CommandBar commandBar = profferCommands.FindCommandBar(IntPtr.Zero, ref commandSetId, 327680u) as CommandBar;

                if (commandBar == null)
                {
                    return false;
                }

                if (commandBar.Controls.Count > 0)
                {
                    // The control is looked up by caption, so the key must match the control's
                    // caption exactly, leading and trailing spaces included. An empty bar leaves
                    // the control null and makes the method return false.
                    crcCommandBarControl = commandBar.Controls["  Safety Project CRCs Display  "];
                }

                return (crcCommandBarControl != null);
            }
            catch (Exception)
            {
                crcCommandBarControl = null;
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the active config's target system type. A null project, handler or active
        /// config, an unknown type, or an exception all give empty strings, areCrcsOk false and a
        /// false result.
        /// </summary>
        protected bool GetButtonSettings(TcDependingSafetyProject.SafetyProjectNode selected, out string buttonText, out string tooltipText, out bool areCrcsOk)
        {
            bool isSuccessful = false;
            buttonText = tooltipText = string.Empty;
            areCrcsOk = false;
            if ((selected != null) && (selected.TargetSystemHandler != null) && (selected.TargetSystemHandler.ActiveTargetSystemConfig != null))
            {
                TcDependingTargetSystemHandling.TargetSystemConfig targetSystemConfig = selected.TargetSystemHandler.ActiveTargetSystemConfig;

                try
                {
                    switch (targetSystemConfig.TargetSystemType)
                    {
                        case TcDependingTargetSystemHandling.TargetSystemTypeEnum.HSafetyPLC:
                            isSuccessful = GetButtonSettings((TcDependingTargetSystemHandling.TargetSystemConfigHSafetyPLC)targetSystemConfig, out buttonText, out tooltipText, out areCrcsOk);
                            break;
                        case TcDependingTargetSystemHandling.TargetSystemTypeEnum.TSafetyPLC:
                            isSuccessful = GetButtonSettings((TcDependingTargetSystemHandling.TargetSystemConfigTSafetyPLC)targetSystemConfig, out buttonText, out tooltipText, out areCrcsOk);
                            break;
                        default:
                            isSuccessful = false;
                            break;
                    }
                }
                catch (Exception)
                {
                    buttonText =
                    tooltipText = string.Empty;
                    areCrcsOk = false;
                    isSuccessful = false;
                }
            }
            return isSuccessful;
        }

        /// <summary>
        /// The caption is the config's ProjectCRCs text after a fixed prefix. areCrcsOk needs the
        /// online, project and offline CRCs to be equal and the online value not to be -40000. For
        /// example, 5, 5, 5 gives true, 5, 5, 6 gives false, and -40000 in all three gives false.
        /// </summary>
        protected bool GetButtonSettings(TcDependingTargetSystemHandling.TargetSystemConfigHSafetyPLC targetSystemConfig, out string buttonText, out string tooltipText, out bool areCrcsOk)
        {
            bool isSuccessful = false;
            buttonText = tooltipText = string.Empty;
            areCrcsOk = false;
            try
            {
                buttonText = "CRCs:  " + targetSystemConfig.ProjectCRCs;
                tooltipText = targetSystemConfig.ProjectCRCsTooltip;
                areCrcsOk = (targetSystemConfig.OnlineProjectCRC == targetSystemConfig.ProjectCrc) &&
                            (targetSystemConfig.OnlineProjectCRC == targetSystemConfig.OfflineProjectCRC) &&
                            (!(targetSystemConfig.OnlineProjectCRC == -40000));
                isSuccessful = true;
            }
            catch (Exception)
            {
                buttonText =
                tooltipText = string.Empty;
                areCrcsOk = false;
                isSuccessful = false;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Formats the online and offline CRCs as eight upper-case hex digits, showing -40000 as
        /// dashes. A negative CRC is cast to uint first, so -1 prints as 0xFFFFFFFF. With online
        /// 0x1A2B3C4D and offline -40000, the caption is "CRCs:  0x1A2B3C4D | 0x--------" and
        /// areCrcsOk is false.
        /// </summary>
        protected bool GetButtonSettings(TcDependingTargetSystemHandling.TargetSystemConfigTSafetyPLC targetSystemConfig, out string buttonText, out string tooltipText, out bool areCrcsOk)
        {
            bool isSuccessful = false;
            buttonText = tooltipText = string.Empty;
            areCrcsOk = false;
            try
            {
                // A null config is treated as if both CRCs were -40000.
                int onlineCrc = (targetSystemConfig != null ? targetSystemConfig.OnlineProjectCRC : -40000);
                int offlineCrc = (targetSystemConfig != null ? targetSystemConfig.OfflineProjectCRC : -40000);

                if (onlineCrc == -40000)
                {
                    buttonText = "CRCs:  0x-------- | ";
                }
                else
                {
                    buttonText = "CRCs:  0x" + ((uint)onlineCrc).ToString("X8") + " | ";
                }
                if (offlineCrc == -40000)
                {
                    buttonText += "0x--------";
                }
                else
                {
                    buttonText += "0x" + ((uint)offlineCrc).ToString("X8");
                }

                tooltipText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Tooltip_ProjectCrcDisplay_TSafetyPLC;
                // Two equal -40000 values do not count as matching, so a pair of absent CRCs gets
                // the False image.
                areCrcsOk = (onlineCrc == offlineCrc) && (!(onlineCrc == -40000));
                isSuccessful = true;
            }
            catch (Exception)
            {
                buttonText =
                tooltipText = string.Empty;
                areCrcsOk = false;
                isSuccessful = false;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Expects the node to have a non-null target system handler with a non-null active config.
        /// The offline CRC is calculated before the online one is updated. The button refresh comes
        /// last, so it reads both new values.
        /// </summary>
        internal void UpdateProjectCrcs(TcDependingSafetyProject.SafetyProjectNode safetyProjectNode)
        {
            safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.CalculateOfflineProjectCrc();
            safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.UpdateOnlineProjectCRC();
            UpdateButton(safetyProjectNode);
        }

        /// <summary>
        /// Subclasses AxHost only to reach its protected static picture converters; the private
        /// constructor prevents instances from being created.
        /// </summary>
        private class AxHostConverter : System.Windows.Forms.AxHost
        {
            private AxHostConverter() : base(string.Empty)
            {
            }

            public static stdole.IPictureDisp ImageToPictureDisp(System.Drawing.Image image)
            {
                return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            }

            public static System.Drawing.Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
            {
                return GetPictureFromIPicture(pictureDisp);
            }
        }
    }
}
