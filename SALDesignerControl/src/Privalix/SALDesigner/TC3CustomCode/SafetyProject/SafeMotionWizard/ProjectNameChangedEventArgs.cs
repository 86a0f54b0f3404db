/*
 * Carries the old and new project name of one rename to ProjectNameChanged handlers, which compare
 * both against other projects; both values are fixed when constructed.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class ProjectNameChangedEventArgs : EventArgs
    {
        #region Public Properties

        public string OldName { get; private set; }
        public string NewName { get; private set; }

        #endregion Public Properties


        #region Constructors

        public ProjectNameChangedEventArgs(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        #endregion Constructors
    }
}
