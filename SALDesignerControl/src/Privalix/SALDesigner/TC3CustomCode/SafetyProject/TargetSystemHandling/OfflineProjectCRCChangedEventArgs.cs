using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Notify the Safety Project Node the Target System off-line config has changed
    /// </summary>
    public class OfflineProjectCRCChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data. The event itself is the whole signal.
        /// </summary>
        public OfflineProjectCRCChangedEventArgs()
        {
            
        }
    }
}
