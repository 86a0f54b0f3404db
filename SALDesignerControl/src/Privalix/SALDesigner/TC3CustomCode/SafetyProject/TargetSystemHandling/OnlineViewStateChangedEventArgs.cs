/*
 * Carries the old and new on/off value of an online view when that state changes.
 */
using System;

using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class OnlineViewStateChangedEventArgs : System.EventArgs
    {
        public bool OldValue { get; private set; }
        public bool NewValue { get; private set; }
        public OnlineViewStateChangedEventArgs(bool oldValue, bool newValue) : base()
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
