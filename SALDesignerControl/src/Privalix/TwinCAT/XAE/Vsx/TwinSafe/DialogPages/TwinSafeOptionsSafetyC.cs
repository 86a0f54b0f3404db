/*
 * Options page with two settings for safety C projects: a toolset version string picked from a
 * fixed list, and a flag for opening a terminal window in debug mode. Both are plain field-backed
 * properties that the DialogPage base persists and shows in its property grid, since this page
 * overrides neither AutomationObject nor Window.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows;

using Microsoft.VisualStudio.Shell.Interop;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    [CLSCompliant(false), ComVisible(true)]
    [Guid("82157775-C4C1-4D48-BF91-C99A20E6BA35")]
    public class TwinSafeOptionsSafetyC : TwinSafeOptionsDialogPageBase
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_PageName = "Safety C";
        public const short ProvideOptionPage_PageNameResourceID = 111;
        public const bool ProvideOptionPage_SupportsAutomation = true;
        
        public const string ProvideProfile_ObjectName = "Safety C";
        public const short ProvideProfile_ObjectNameResourceID = 111;
        public const bool ProvideProfile_IsToolsOptionPage = true;
        public const short ProvideProfile_DescriptionResourceID = 107;
        // ReSharper restore InconsistentNaming


        private string mChosenToolsetVersion;
        private bool mOpenTerminalWindowInDebugMode;


        /// <summary>
        /// ToolsetOptionConverter turns the grid entry into a drop-down that offers only v140. The
        /// setter itself does no check, so code or loaded settings can still store any string,
        /// including null.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsSafetyC_Toolset_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsSafetyC_Toolset_ToolsetBuildingSafetyCProjects_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsSafetyC_Toolset_ToolsetBuildingSafetyCProjects_Description")]
        [TypeConverter(typeof(ToolsetOptionConverter))]
        public string ChosenToolsetVersion
        {
            get { return mChosenToolsetVersion; }
            set { mChosenToolsetVersion = value; }
        }


        [LocResourceCategory(@"TwinSafeOptionsSafetyC_DebugAndTest_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsSafetyC_DebugAndTest_RedirectModuleTestsOutputToTerminal_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsSafetyC_DebugAndTest_ToolsetBuildingSafetyCProjects_Description")]
        public bool OpenTerminalWindowInDebugMode
        {
            get { return mOpenTerminalWindowInDebugMode; }
            set { mOpenTerminalWindowInDebugMode = value; }
        }

        
        public TwinSafeOptionsSafetyC()
        {
            // The default equals the converter's only standard value, so a fresh page shows an
            // entry from the list.
            mChosenToolsetVersion = "v140";
            // The debug terminal window option starts off.
            mOpenTerminalWindowInDebugMode = false;
        }
    }
}
