/*
 * Event data carrying the new and previous active target system configuration; the constructor
 * sets both, and subclasses may reassign them.
 */
using System;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class ActiveTargetDeviceChangedEventArgs : EventArgs
    {
        public TargetSystemConfig NewValue { get; protected set; }

        public TargetSystemConfig OldValue { get; protected set; }

        public ActiveTargetDeviceChangedEventArgs(TargetSystemConfig newValue, TargetSystemConfig oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }
    }
}
