/*
 * Carries what changed about a user function block file for event handlers: the change type and
 * file path, plus old and new names when a rename-style change is reported.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    public class UserFbChangedEventArgs : EventArgs
    {
        public UserFbChangedType ChangedType { get; private set; }

        public String FilePath { get; private set; }
        public String OldName { get; private set; }
        public String NewName { get; private set; }

        /// <summary>
        /// Leaves OldName and NewName null, so handlers must not expect names from this overload.
        /// </summary>
        public UserFbChangedEventArgs(UserFbChangedType changedType, String filePath)
        {
            this.ChangedType = changedType;
            this.FilePath = filePath;
        }

        public UserFbChangedEventArgs(UserFbChangedType changedType, String filePath, String oldName, String newName)
        {
            this.ChangedType = changedType;
            this.FilePath = filePath;
            this.OldName = oldName;
            this.NewName = newName;
        }
    }
}
