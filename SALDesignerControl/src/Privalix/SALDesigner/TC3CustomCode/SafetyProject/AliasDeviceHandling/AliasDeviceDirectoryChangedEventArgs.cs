/*
 * Carries the details of one change to an alias-device directory, with one constructor for each
 * group of change kinds so that each kind fills only the fields that fit it. An add or a removal
 * holds the device in NewValue or OldValue. A rename holds the device plus the old and new names,
 * and a change or reload holds both the old and the new device objects. A connection-number update
 * carries only the kind. Each constructor throws ArgumentException for any kind it does not
 * handle, and the properties have private setters, so an instance keeps the values it was built
 * with.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class AliasDeviceDirectoryChangedEventArgs:EventArgs
    {
        public AliasDeviceDirectoryChangedType ChangedType { get; private set; }
        public AliasDevice OldValue { get; private set; }
        public AliasDevice NewValue { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }

        
        public AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType changedType,AliasDevice value)
        {
            // Both accepted kinds share the null reset. The inner test then puts the single device
            // into NewValue for AliasAdded or into OldValue for AliasRemoved, so a removal, for
            // example, leaves NewValue null and OldValue set.
            switch (changedType)
            {
                case AliasDeviceDirectoryChangedType.AliasAdded:
                case AliasDeviceDirectoryChangedType.AliasRemoved:
                    ChangedType = changedType;
                    OldValue = null;
                    NewValue = null;
                    NewName = null;
                    OldName = null;
                    if (changedType == AliasDeviceDirectoryChangedType.AliasAdded)
                    {
                        NewValue = value;
                    }
                    else if(changedType==AliasDeviceDirectoryChangedType.AliasRemoved)
                    {
                        OldValue = value;
                    }
                    break;
                default:
                     // Any other kind, such as AliasRenamed or AliasChanged, is rejected here, and
                     // the message names the two allowed kinds.
                     throw new ArgumentException(
                         String.Format(
                             "Constructor can only be called with changeType='{0}' or changedType='{1}'.", 
                             AliasDeviceDirectoryChangedType.AliasAdded,
                             AliasDeviceDirectoryChangedType.AliasRemoved));
            }
        }
        
        /// <summary>
        /// Only for AliasRenamed: the device goes into NewValue while OldValue stays null, and the
        /// two names carry the rename. Listeners therefore read the change from OldName and NewName
        /// rather than from two device objects.
        /// </summary>
        public AliasDeviceDirectoryChangedEventArgs(
            AliasDeviceDirectoryChangedType changedType,AliasDevice value,string oldName,string newName)
        {
            if (changedType != AliasDeviceDirectoryChangedType.AliasRenamed)
            {
                throw new ArgumentException(
                    String.Format(
                        "Constructor can only be called with changeType='{0}'.", 
                        AliasDeviceDirectoryChangedType.AliasRenamed));
            }
            ChangedType = changedType;
            OldValue = null;
            NewValue = value;
            OldName = oldName;
            NewName = newName;
        }
        
        /// <summary>
        /// Used for AliasChanged and AliasReloaded, where both the previous and the replacing
        /// device object are known; both names stay null.
        /// </summary>
        public AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType changedType,
            AliasDevice oldValue,AliasDevice newValue)
        {
            switch (changedType)
            {
                case AliasDeviceDirectoryChangedType.AliasChanged:
                case AliasDeviceDirectoryChangedType.AliasReloaded:
                    ChangedType = changedType;
                    OldValue = oldValue;
                    NewValue = newValue;
                    OldName = null;
                    NewName = null;
                    break;
                default:
                    throw new ArgumentException(
                        String.Format(
                            "Constructor can only be called with changeType='{0}' or changeType='{1}'.", 
                            AliasDeviceDirectoryChangedType.AliasChanged, 
                            AliasDeviceDirectoryChangedType.AliasReloaded));
            }
        }

        /// <summary>
        /// The only kind with no payload: every device and name property is null, so a handler must
        /// not read NewValue for AliasConnectionNoUpdated.
        /// </summary>
        public AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType changedType)
        {
            if (changedType != AliasDeviceDirectoryChangedType.AliasConnectionNoUpdated)
            {
                throw new ArgumentException(
                    String.Format(
                        "Constructor can only be called with changeType='{0}'.",
                        AliasDeviceDirectoryChangedType.AliasConnectionNoUpdated));
            }
            ChangedType = changedType;
            OldValue = null;
            NewValue = null;
            OldName = null;
            NewName = null;
        }
    }
}
