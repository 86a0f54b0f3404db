namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    using System;

    /// <summary>
    /// Defines the event arguments for the <see cref="UserFbLibraryReferenceManager.UsedUserFbLibraryChangedEvent"/>.
    /// </summary>
    public class UsedUserFbLibraryChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the type of the change that happened in a TwinSAFE user fb library reference.
        /// </summary>
        public UsedUserFbLibraryChangedType ChangedType { get; private set; }

        /// <summary>
        /// Gets the changed file path.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Gets the <see cref="SafetyReferenceNode"/> which URL changes.
        /// </summary>
        public SafetyReferenceNode ReferenceNode { get; private set; }

        /// <summary>
        /// Gets the old user fb library name.
        /// </summary>
        public string OldName { get; private set; }

        /// <summary>
        /// Gets the new user fb library name.
        /// </summary>
        public string NewName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsedUserFbLibraryChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changedType">The type of the change that happened in a user fb library reference.</param>
        /// <param name="srn">The <see cref="SafetyReferenceNode"/> instance which URL changes.</param>
        public UsedUserFbLibraryChangedEventArgs(UsedUserFbLibraryChangedType changedType, SafetyReferenceNode srn)
        {
            // This overload leaves OldName and NewName null. Handlers must check them for null
            // before use when the event was not raised for a rename.
            ChangedType = changedType;
            ReferenceNode = srn;
            // FilePath is copied from srn.Url once, at construction, so it stays the value from
            // that moment even if the node's Url changes later. srn must not be null, since
            // reading Url from it would throw.
            FilePath = srn.Url;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsedUserFbLibraryChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changedType">The type of the change that happened in a user fb library reference.</param>
        /// <param name="filePath">The changed file path.</param>
        /// <param name="oldName">The old shortname of the user fb library reference.</param>
        /// <param name="newName">The new shortname of the user fb library reference.</param>
        public UsedUserFbLibraryChangedEventArgs(UsedUserFbLibraryChangedType changedType, string filePath, string oldName, string newName)
        {
            // This overload leaves ReferenceNode null, so handlers can only rely on FilePath to
            // find the affected library.
            ChangedType = changedType;
            FilePath = filePath;
            OldName = oldName;
            NewName = newName;
        }
    }
}
