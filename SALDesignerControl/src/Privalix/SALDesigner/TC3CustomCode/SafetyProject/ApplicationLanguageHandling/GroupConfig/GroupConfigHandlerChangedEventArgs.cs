/*
 * Describes one change to a set of group configs: what kind of change it was, the configs involved
 * and, for renames, the old and new names. Each of the three constructors accepts only certain
 * change kinds and throws ArgumentException for any other kind. Each accepted kind fills a fixed
 * set of properties and leaves the rest null. The properties have private setters and are only
 * assigned in the constructors.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig
{
    public class GroupConfigHandlerChangedEventArgs : EventArgs
    {
        public GroupConfigHandlerChangedType ChangedType { get; private set; }
        public GroupConfig OldValue { get; private set; }
        public GroupConfig NewValue { get; private set; }

        public string OldName { get; private set; }
        public string NewName { get; private set; }

        /// <summary>
        /// An added config is stored in NewValue and a removed one in OldValue, so a handler reads
        /// the side that matches ChangedType; the other three properties stay null.
        /// </summary>
        public GroupConfigHandlerChangedEventArgs(
            GroupConfigHandlerChangedType changedType,
            GroupConfig value)
        {
            switch (changedType)
            {
                case GroupConfigHandlerChangedType.GroupConfigAdded:
                case GroupConfigHandlerChangedType.GroupConfigRemoved:
                    ChangedType = changedType;
                    OldValue = null;
                    NewValue = null;
                    NewName = null;
                    OldName = null;
                    // Only Added or Removed reach this point, so when this test fails the else
                    // branch always matches.
                    if (changedType == GroupConfigHandlerChangedType.GroupConfigAdded)
                    {
                        NewValue = value;
                    }
                    else if (changedType == GroupConfigHandlerChangedType.GroupConfigRemoved)
                    {
                        OldValue = value;
                    }
                    break;

                // Any other kind, such as Renamed, Changed or Reloaded, must use one of the other
                // overloads.
                default:
                    throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}' or changedType='{1}'.", GroupConfigHandlerChangedType.GroupConfigAdded, GroupConfigHandlerChangedType.GroupConfigRemoved));
            }
        }

        /// <summary>
        /// For a rename, the config goes in NewValue and OldValue stays null. Both names are stored
        /// as given, with no check for null or for being equal.
        /// </summary>
        public GroupConfigHandlerChangedEventArgs(
            GroupConfigHandlerChangedType changedType,
            GroupConfig value,
            String oldName,
            String newName)
        {
            if (changedType != GroupConfigHandlerChangedType.GroupConfigRenamed)
            {
                throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}'.", GroupConfigHandlerChangedType.GroupConfigRenamed));
            }
            ChangedType = changedType;
            OldValue = null;
            NewValue = value;
            OldName = oldName;
            NewName = newName;
        }

        /// <summary>
        /// Changed and Reloaded carry both the old and the new config exactly as passed, null
        /// included, and leave both names null.
        /// </summary>
        public GroupConfigHandlerChangedEventArgs(
            GroupConfigHandlerChangedType changedType, 
            GroupConfig oldValue,
            GroupConfig newValue)
        {
            switch (changedType)
            {
                case GroupConfigHandlerChangedType.GroupConfigChanged:
                case GroupConfigHandlerChangedType.GroupConfigReloaded:
                    {
                        ChangedType = changedType;
                        OldValue = oldValue;
                        NewValue = newValue;
                        OldName = null;
                        NewName = null;
                    }
                    break;

                default:
                    throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}' or changeType='{1}'.", GroupConfigHandlerChangedType.GroupConfigChanged, GroupConfigHandlerChangedType.GroupConfigReloaded));

            }
        }
    }
}
