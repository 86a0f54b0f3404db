/*
 * Options page with a single setting, a flag named for clearing safety error list entries
 * globally. It overrides neither AutomationObject nor Window, so the DialogPage base persists this
 * page's public property itself and shows it in its default property grid.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
     [CLSCompliant(false), ComVisible(true)]
    [Guid("C50B7358-3AEE-4376-8BA9-B7403F37C1BE")]
    public class TwinSafeOptionsGeneral : TwinSafeOptionsDialogPageBase
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_PageName = "General";
        public const short ProvideOptionPage_PageNameResourceID = 115;
        public const bool ProvideOptionPage_SupportsAutomation = true;
        
        public const string ProvideProfile_ObjectName = "General";
        public const short ProvideProfile_ObjectNameResourceID = 115;
        public const bool ProvideProfile_IsToolsOptionPage = true;
        public const short ProvideProfile_DescriptionResourceID = 107;
        // ReSharper restore InconsistentNaming


        private bool mGlobalClearSafetyErrorListEntries;
        

        /// <summary>
        /// These attributes take string keys for the category, display name and description rather
        /// than the text that is shown.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsGeneral_ErrorListSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGeneral_GlobalClear_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGeneral_GlobalClear_Description")]
        public bool GlobalClearSafetyErrorListEntries
        {
            get { return mGlobalClearSafetyErrorListEntries;    }
            set { mGlobalClearSafetyErrorListEntries = value;   }
        }


        /// <summary>
        /// Sets the flag to false explicitly, which matches the C# default for a bool field.
        /// </summary>
        public TwinSafeOptionsGeneral()
        {
            mGlobalClearSafetyErrorListEntries = false;
        }
    }
}
