using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// Event data for a change of the project's multi setting. OldValue is the instance before
    /// the change (null when added), NewValue the one after it (null when removed).
    /// </summary>
    public class MultiSettingHandlerChangedEventArgs : EventArgs
    {
        public MultiSettingHandlerChangedType ChangedType { get; private set; }
        public MultiSetting OldValue { get; private set; }
        public MultiSetting NewValue { get; private set; }

        public MultiSettingHandlerChangedEventArgs(MultiSettingHandlerChangedType changedType, MultiSetting oldValue, MultiSetting newValue)
        {
            ChangedType = changedType;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
