using System;
using System.Collections.Generic;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the dialog that saves user function blocks of the project as a library: the
    /// blocks to choose from and the library's description. The library file goes to FilePath.
    /// </summary>
    internal class SaveUserFbsAsLibViewModel
    {
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        public List<UserFbItem> UserFbs { get; private set; }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Company { get; set; }
        public string Author { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Debug { get; set; }
        public string TargetSystem { get; set; }
        public string TargetSystemFirmwareVersion { get; set; }
        public string FilePath { get; set; }

        /// <summary>
        /// The library is named after the project and described for the project's target system; it
        /// is saved next to the project file.
        /// </summary>
        public SaveUserFbsAsLibViewModel(SafetyProjectNode spn, List<UserFbItem> userFbs)
        {
            SafetyProjectNode = spn;
            UserFbs = userFbs;
            Id = Guid.NewGuid();
            Name = Path.GetFileNameWithoutExtension(spn.Url);
            Version = "1.0.0";
            Company = string.Empty;
            Author = Environment.UserName;
            Category = string.Empty;
            Description = string.Empty;
            if (spn.TargetSystemHandler != null && spn.TargetSystemHandler.StoredTargetSystemConfig != null)
            {
                TargetSystem = spn.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemSubType;
                TargetSystemFirmwareVersion = spn.TargetSystemHandler.StoredTargetSystemConfig.SoftwareVersion;
            }
            FilePath = Path.Combine(Path.GetDirectoryName(spn.Url), Name + UserFbLibraryHandler.USERFBLIBRARY_FILE_EXTENSION);
        }
    }
}
