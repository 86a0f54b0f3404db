namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    ///   Possible types of a change to a file.
    /// </summary>
    public enum UsedUserFbLibraryChangedType
    {

        /// <summary>New UserFB library added.</summary>
        UserFbLibAdded,

        /// <summary>UserFB library content initialised.</summary>
        UserFbLibInitAdded,

        /// <summary>UserFB library name has changed.</summary>
        UserFbLibRenamed,

        /// <summary>UserFB library file deleted.</summary>
        UserFbLibRemoved
    }
}
