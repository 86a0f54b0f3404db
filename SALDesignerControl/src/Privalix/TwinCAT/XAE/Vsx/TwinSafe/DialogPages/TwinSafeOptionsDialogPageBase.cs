/*
 * Abstract base for the TwinSAFE option pages. It adds only shared category and group constants to
 * the Visual Studio DialogPage and changes none of its behaviour.
 */
using System;

using Microsoft.VisualStudio.Shell;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    public abstract class TwinSafeOptionsDialogPageBase : DialogPage
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_CategoryName = "TwinCAT\\TwinSAFE Environment";
        public const short ProvideOptionPage_CategoryResourceID = 0;

        public const string ProvideProfile_CategoryName = "TwinSAFE Environment";
        public const short ProvideProfile_CategoryResourceID = 0;
        /// <summary>
        /// The doubled backslash is a C# escape, so the stored name holds one backslash between its
        /// two levels.
        /// </summary>
        public const string ProvideProfile_GroupName = "TwinCAT\\TwinSAFE Environment";
        public const short ProvideProfile_GroupResourceID = 0;
        public const string ProvideProfile_ResourcePackageGuid = "9d1c2038-1880-43d6-b49f-db604855f2a9";
        // ReSharper restore InconsistentNaming
       
        
        protected TwinSafeOptionsDialogPageBase()
        {
        }
    }
}
