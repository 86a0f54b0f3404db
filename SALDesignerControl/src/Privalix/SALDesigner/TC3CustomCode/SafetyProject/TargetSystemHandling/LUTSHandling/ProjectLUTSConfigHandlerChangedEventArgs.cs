/*
 * Wraps a change to a ProjectLUTSConfig as event data. Each of the three constructors accepts only
 * certain change kinds and throws ArgumentException for any other. Added and Removed fill one
 * config slot, Renamed fills the new value plus both names, and Changed or Reloaded fill both
 * config slots. Properties have private setters, so handlers cannot alter an instance. Fields a
 * change kind does not use stay null, so handlers should read only those that match ChangedType.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
    /// <summary>
    /// Provides data for the ProjectLUTSConfigHandler changed-events.
    /// </summary>
    public class ProjectLUTSConfigHandlerChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        public ProjectLUTSConfigHandlerChangedType ChangedType { get; private set; }

        /// <summary>
        /// Gets the previous ProjectLUTSConfig.
        /// </summary>
        public ProjectLUTSConfig OldValue { get; private set; }

        /// <summary>
        /// Gets the current ProjectLUTSConfig.
        /// </summary>
        public ProjectLUTSConfig NewValue { get; private set; }

        /// <summary>
        /// Gets the old name of the ProjectLUTSConfig
        /// </summary>
        public string OldName { get; private set; }

        /// <summary>
        /// Gets the new name of the ProjectLUTSConfig
        /// </summary>
        public string NewName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectLUTSConfigHandlerChangedEventArgs"/> class.
        /// </summary>
        public ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType changedType, ProjectLUTSConfig value)
        {
            // Only Added and Removed pass this check. Any other kind, including Renamed, Changed
            // or Reloaded, throws before any property is set.
            if ((changedType != ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigAdded) &&
                (changedType != ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigRemoved))
            {
                throw new ArgumentException(string.Format(
                    "Constructor can only be called with changeType='{0}' or changedType='{1}'.",
                    ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigAdded,
                    ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigRemoved));
            }

            ChangedType = changedType;
            OldValue = null;
            NewValue = null;
            NewName = null;
            OldName = null;

            // The single value goes into the slot that matches the direction of the change. For
            // Added, NewValue holds it and OldValue stays null. For Removed, OldValue holds it and
            // NewValue stays null.
            if (changedType == ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigAdded)
            {
                NewValue = value;
            } else if (changedType == ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigRemoved)
            {
                OldValue = value;
            }
        }

        public ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType changedType, ProjectLUTSConfig value, string oldName, string newName)
        {
            // Every kind except Renamed is rejected, so a rename event can only be built through
            // this overload.
            if (changedType != ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigRenamed)
            {
                throw new ArgumentException(string.Format(
                    "Constructor can only be called with changeType='{0}'.",
                    ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigRenamed));
            }

            ChangedType = changedType;
            OldValue = null;
            // A rename keeps the config itself in NewValue and records the change only through
            // OldName and NewName, leaving OldValue null. Neither name is checked for null or
            // equality here.
            NewValue = value;
            OldName = oldName;
            NewName = newName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectLUTSConfigHandlerChangedEventArgs"/> class.
        /// </summary>
        public ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType changedType, ProjectLUTSConfig oldValue, ProjectLUTSConfig newValue)
        {
            // Changed and Reloaded both carry a before and an after config. Neither value is
            // checked, so either may be null.
            if ((changedType != ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigChanged) &&
                (changedType != ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigReloaded))
            {
                throw new ArgumentException(string.Format(
                    "Constructor can only be called with changeType='{0}' or changeType='{1}'.",
                    ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigChanged,
                    ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigReloaded));
            }

            ChangedType = changedType;
            OldValue = oldValue;
            NewValue = newValue;
            OldName = null;
            NewName = null;
        }
    }

}
