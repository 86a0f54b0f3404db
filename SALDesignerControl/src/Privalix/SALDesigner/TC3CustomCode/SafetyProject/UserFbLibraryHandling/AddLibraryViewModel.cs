using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the dialog that adds installed libraries to the project as references.
    /// </summary>
    internal class AddLibraryViewModel
    {
        public List<UserFbLibraryItem> InstalledUserFbLibraries { get; private set; }

        public AddLibraryViewModel(List<UserFbLibraryItem> installedUserFbLibraries)
        {
            InstalledUserFbLibraries = installedUserFbLibraries;
        }
    }
}
