using System;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    /// <summary>
    /// Options page for the target system settings.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(true)]
    [Guid("3471034D-A7C3-4A51-8492-33FB96E2607D")]
    public class TwinSafeOptionsTargetSystem : TwinSafeOptionsDialogPageBase
    {
        /// <summary>
        /// These constants supply the page name, resource IDs and automation flag that the
        /// package's option-page and profile registration uses; page and profile share resource 116
        /// so both show the same name.
        /// </summary>
        public const string ProvideOptionPage_PageName = "Target System";
        public const short ProvideOptionPage_PageNameResourceID = 116;
        public const bool ProvideOptionPage_SupportsAutomation = true;
        public const string ProvideProfile_ObjectName = "Target System";
        public const short ProvideProfile_ObjectNameResourceID = 116;
        public const bool ProvideProfile_IsToolsOptionPage = true;
        public const short ProvideProfile_DescriptionResourceID = 107;

        private bool mCompleteDownload;

        /// <summary>
        /// Gets or sets a value indicating whether a complete download is performed.
        /// </summary>
        [LocResourceCategory("TwinSafeOptionsTargetSystem_MultiDownload_Category")]
        [LocResourceDisplayName("TwinSafeOptionsTargetSystem_CompleteDownload_DisplayName")]
        [LocResourceDescription("TwinSafeOptionsTargetSystem_CompleteDownload_Description")]
        public bool CompleteDownload
        {
            get
            {
                return mCompleteDownload;
            }

            set
            {
                mCompleteDownload = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TwinSafeOptionsTargetSystem"/> class.
        /// </summary>
        public TwinSafeOptionsTargetSystem()
        {
            // New instances and reset settings start with complete download switched on; a user
            // must opt out.
            mCompleteDownload = true;
        }
    }
}
