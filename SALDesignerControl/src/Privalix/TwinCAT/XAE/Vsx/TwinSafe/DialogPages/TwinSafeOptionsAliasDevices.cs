/*
 * Options page holding a single setting, a flag for filtering all safety projects. It overrides
 * neither AutomationObject nor Window, so the DialogPage base persists this page's public property
 * itself and shows it in the default property grid. The three attributes on the property pass
 * string keys for its category, display name and description rather than literal text.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    [CLSCompliant(false), ComVisible(true)]
    [Guid("55BAC0BB-C8AB-4595-96D2-1F54375A9FDE")]
    public class TwinSafeOptionsAliasDevices : TwinSafeOptionsDialogPageBase
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_PageName = "Alias Devices";
        public const short ProvideOptionPage_PageNameResourceID = 114;
        public const bool ProvideOptionPage_SupportsAutomation = true;
        
        public const string ProvideProfile_ObjectName = "Alias Devices";
        public const short ProvideProfile_ObjectNameResourceID = 114;
        public const bool ProvideProfile_IsToolsOptionPage = true;
        public const short ProvideProfile_DescriptionResourceID = 107;
        // ReSharper restore InconsistentNaming


        private bool mFilterAllSafetyProjects;


        [LocResourceCategory(@"TwinSafeOptionsAliasDevices_ImportAliasDevice_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_Description")]
        public bool FilterAllSafetyProjects
        {
            get { return mFilterAllSafetyProjects;   }
            set { mFilterAllSafetyProjects = value;  }
        }
        

        /// <summary>
        /// Starts with the filter off. A bool field defaults to false in C# anyway, so this line
        /// only makes the default explicit.
        /// </summary>
        public TwinSafeOptionsAliasDevices()
        {
            mFilterAllSafetyProjects = false;
        }
    }
}
