namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    ///   Possible types of a change to a file.
    /// </summary>
    public enum UserFbChangedType
    {
        /// <summary>New UserFB file added.</summary>
        UserFbAdded,

        /// <summary>UserFB_Init added.</summary>
        UserFbInitAdded,

        /// <summary>UserFB file name has changed.</summary>
        UserFbRenamed,

        /// <summary>UserFB file content changed.</summary>
        UserFbChanged,

        /// <summary>UserFB file deleted.</summary>
        UserFbRemoved
    }
}
