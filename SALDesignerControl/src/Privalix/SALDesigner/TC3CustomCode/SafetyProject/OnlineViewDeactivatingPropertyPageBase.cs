using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Defines a property pages which will be deactivated in online view.
    /// </summary>
    /// <seealso cref="Privalix.SALDesigner.TC3CustomCode.SafetyProject.PropertyPageBase" />
    [ComVisible(true)]
    public abstract class OnlineViewDeactivatingPropertyPageBase : PropertyPageBase
    {
        /// <summary>
        /// Called when [activated].
        /// </summary>
        protected override void OnActivated()
        {
            // The base activates first so that SafetyProjectNode and Control are available before
            // the check below.
            base.OnActivated();

            if (SafetyProjectNode != null && SafetyProjectNode.TargetSystemHandler != null)
            {
                SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
                // The initial enabled state is read here because a change in online view state is
                // only reported by event after subscribing.
                Control.Enabled = !SafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated;
            }
        }

        /// <summary>
        /// Called when [deactivated].
        /// </summary>
        protected override void OnDeactivated()
        {
            if (SafetyProjectNode != null && SafetyProjectNode.TargetSystemHandler != null)
            {
                SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// Handles the OnlineViewStateChanged event of the TargetSystemHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="OnlineViewStateChangedEventArgs" /> instance containing the event data.</param>
        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // The whole control is disabled while the online view is active, so no setting can be
            // edited then.
            Control.Enabled = !e.NewValue;
        }
    }
}
