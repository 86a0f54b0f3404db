/*
 * Disables the page's panel while the target system's online view is active and re-enables it when
 * the view ends. It subscribes to the handler's state event when the page is activated and
 * unsubscribes when it is deactivated.
 */
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    [ComVisible(true)]
    public abstract class OnlineViewDeactivatingPropertyGridPropertyPageBase : PropertyGridPropertyPageBase
    {
        protected override void OnActivated()
        {
            base.OnActivated();

            if (SafetyProjectNode != null && SafetyProjectNode.TargetSystemHandler != null)
            {
                SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
                // Sets the starting state when the page is activated, because online view may
                // already be on before any change event fires.
                mPanel.Enabled = !SafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated;
            }
        }

        protected override void OnDeactivated()
        {
            if (SafetyProjectNode != null && SafetyProjectNode.TargetSystemHandler != null)
            {
                SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
            }

            base.OnDeactivated();
        }

        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // NewValue true means online view is now active, so the panel is disabled.
            mPanel.Enabled = !e.NewValue;
        }
    }
}
