/*
 * Picks the diagram's active mouse action from the toolbox item selected when the pointer enters a
 * view. Each supported item is recognised by its filter string, and its create or connect action
 * is built on first use, cached in a field and subscribed to OnToolboxActionDeactivated once.
 * Sticky mode survives only while the selected item's Id still equals stickyToolboxItemId; any
 * other selection clears that id. The changingMouseAction flag is raised around the swap, so
 * deactivations caused by switching actions do not count as using the toolbox item. Any other
 * deactivation reaches OnMouseActionDeactivated, which reports SelectedToolboxItemUsed to the
 * view's toolbox service.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationLanguageDiagram
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
    {
		#region Handlers
		/// <summary>
		/// Updates the active mouse action based on the selected toolbox item.
		/// </summary>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
            // A null argument is rejected before anything else, because its DiagramClientView is
            // needed later to read and set the active mouse action.
            if (pointArgs == null)
            {
                throw new ArgumentNullException("pointArgs");
            }
		    // With no active view there is no toolbox to query, so the method returns without
		    // touching the sticky id or the current mouse action.
		    DiagramView diagramView = this.ActiveDiagramView;
		    if (diagramView != null)
			{
				// Sticky mode is worked out anew on every entry and then copied onto whichever
				// cached action is chosen below.
				bool isStickyMode = false;
				// The as cast yields null when nothing is selected or the selection is not a
				// ModelingToolboxItem, and a null item always takes the non-sticky branch.
				ModelingToolboxItem selectedToolboxItem = diagramView.Toolbox.GetSelectedToolboxItem() as ModelingToolboxItem;
				// Sticky mode is kept only while the user stays on the same item. If
				// stickyToolboxItemId holds item A's id and A is still selected, the new action is
				// sticky; if B is selected instead, the id is cleared, so returning to A later is
				// no longer sticky.
				if (selectedToolboxItem != null && selectedToolboxItem.Id == this.stickyToolboxItemId)
				{
					isStickyMode = true;
				}
				else
				{
					isStickyMode = false;
					// Clearing the stored id here means stickiness can only come back if
					// stickyToolboxItemId is set again.
					this.stickyToolboxItemId = null;
				}
				
				// Stays null unless one of the filter strings below matches, and a null result
				// removes any toolbox action from the client view.
				MouseAction newMouseAction = null;
				// The branches are tried in order and the first filter string the selected item
				// supports wins, so an item that supported two of these strings would always get
				// the earlier one. Each string is an element name followed by ".1.5".
				if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeAdvPosMon.1.5"))
				{
					// The action is created only once and kept in its field, so later entries with
					// the same item reuse it. Subscribing only at creation attaches exactly one
					// deactivation handler per cached action.
					if (this.safeAdvPosMonCreateAction == null)
					{
						this.safeAdvPosMonCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeAdvPosMonCreateAction(this);
						this.safeAdvPosMonCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					// StickyMode is set on every entry, not just at creation, because a cached
					// action may still carry the value from an earlier selection.
					this.safeAdvPosMonCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeAdvPosMonCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeAnd.1.5"))
				{
					if (this.safeAndCreateAction == null)
					{
						this.safeAndCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeAndCreateAction(this);
						this.safeAndCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeAndCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeAndCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeConnShutdown.1.5"))
				{
					if (this.safeConnShutdownCreateAction == null)
					{
						this.safeConnShutdownCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeConnShutdownCreateAction(this);
						this.safeConnShutdownCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeConnShutdownCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeConnShutdownCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeDecouple.1.5"))
				{
					if (this.safeDecoupleCreateAction == null)
					{
						this.safeDecoupleCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeDecoupleCreateAction(this);
						this.safeDecoupleCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeDecoupleCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeDecoupleCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeEdm.1.5"))
				{
					if (this.safeEdmCreateAction == null)
					{
						this.safeEdmCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeEdmCreateAction(this);
						this.safeEdmCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeEdmCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeEdmCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeEstop.1.5"))
				{
					if (this.safeEstopCreateAction == null)
					{
						this.safeEstopCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeEstopCreateAction(this);
						this.safeEstopCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeEstopCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeEstopCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeMon.1.5"))
				{
					if (this.safeMonCreateAction == null)
					{
						this.safeMonCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeMonCreateAction(this);
						this.safeMonCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeMonCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeMonCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeMuting.1.5"))
				{
					if (this.safeMutingCreateAction == null)
					{
						this.safeMutingCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeMutingCreateAction(this);
						this.safeMutingCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeMutingCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeMutingCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeOpmode.1.5"))
				{
					if (this.safeOpmodeCreateAction == null)
					{
						this.safeOpmodeCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeOpmodeCreateAction(this);
						this.safeOpmodeCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeOpmodeCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeOpmodeCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeOr.1.5"))
				{
					if (this.safeOrCreateAction == null)
					{
						this.safeOrCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeOrCreateAction(this);
						this.safeOrCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeOrCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeOrCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeRs.1.5"))
				{
					if (this.safeRsCreateAction == null)
					{
						this.safeRsCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeRsCreateAction(this);
						this.safeRsCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeRsCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeRsCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSr.1.5"))
				{
					if (this.safeSrCreateAction == null)
					{
						this.safeSrCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSrCreateAction(this);
						this.safeSrCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSrCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSrCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeTof.1.5"))
				{
					if (this.safeTofCreateAction == null)
					{
						this.safeTofCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeTofCreateAction(this);
						this.safeTofCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeTofCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeTofCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeTon.1.5"))
				{
					if (this.safeTonCreateAction == null)
					{
						this.safeTonCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeTonCreateAction(this);
						this.safeTonCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeTonCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeTonCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeTon2.1.5"))
				{
					if (this.safeTon2CreateAction == null)
					{
						this.safeTon2CreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeTon2CreateAction(this);
						this.safeTon2CreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeTon2CreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeTon2CreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeTwohand.1.5"))
				{
					if (this.safeTwohandCreateAction == null)
					{
						this.safeTwohandCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeTwohandCreateAction(this);
						this.safeTwohandCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeTwohandCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeTwohandCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeXor.1.5"))
				{
					if (this.safeXorCreateAction == null)
					{
						this.safeXorCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeXorCreateAction(this);
						this.safeXorCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeXorCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeXorCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "Comment.1.5"))
				{
					if (this.commentCreateAction == null)
					{
						this.commentCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentCreateAction(this);
						this.commentCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.commentCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.commentCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "Network.1.5"))
				{
					if (this.networkCreateAction == null)
					{
						this.networkCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkCreateAction(this);
						this.networkCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.networkCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.networkCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeAdd.1.5"))
				{
					if (this.safeAddCreateAction == null)
					{
						this.safeAddCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeAddCreateAction(this);
						this.safeAddCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeAddCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeAddCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeCamMonitor.1.5"))
				{
					if (this.safeCamMonitorCreateAction == null)
					{
						this.safeCamMonitorCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeCamMonitorCreateAction(this);
						this.safeCamMonitorCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeCamMonitorCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeCamMonitorCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeCompare.1.5"))
				{
					if (this.safeCompareCreateAction == null)
					{
						this.safeCompareCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeCompareCreateAction(this);
						this.safeCompareCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeCompareCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeCompareCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeCounter.1.5"))
				{
					if (this.safeCounterCreateAction == null)
					{
						this.safeCounterCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeCounterCreateAction(this);
						this.safeCounterCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeCounterCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeCounterCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeDiv.1.5"))
				{
					if (this.safeDivCreateAction == null)
					{
						this.safeDivCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeDivCreateAction(this);
						this.safeDivCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeDivCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeDivCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeEnvelope.1.5"))
				{
					if (this.safeEnvelopeCreateAction == null)
					{
						this.safeEnvelopeCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeEnvelopeCreateAction(this);
						this.safeEnvelopeCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeEnvelopeCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeEnvelopeCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeLimit.1.5"))
				{
					if (this.safeLimitCreateAction == null)
					{
						this.safeLimitCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeLimitCreateAction(this);
						this.safeLimitCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeLimitCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeLimitCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeLoadSensing.1.5"))
				{
					if (this.safeLoadSensingCreateAction == null)
					{
						this.safeLoadSensingCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeLoadSensingCreateAction(this);
						this.safeLoadSensingCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeLoadSensingCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeLoadSensingCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeMul.1.5"))
				{
					if (this.safeMulCreateAction == null)
					{
						this.safeMulCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeMulCreateAction(this);
						this.safeMulCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeMulCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeMulCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSBT.1.5"))
				{
					if (this.safeSBTCreateAction == null)
					{
						this.safeSBTCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSBTCreateAction(this);
						this.safeSBTCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSBTCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSBTCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeScaling.1.5"))
				{
					if (this.safeScalingCreateAction == null)
					{
						this.safeScalingCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeScalingCreateAction(this);
						this.safeScalingCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeScalingCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeScalingCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSLI.1.5"))
				{
					if (this.safeSLICreateAction == null)
					{
						this.safeSLICreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLICreateAction(this);
						this.safeSLICreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSLICreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSLICreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSLI2.1.5"))
				{
					if (this.safeSLI2CreateAction == null)
					{
						this.safeSLI2CreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLI2CreateAction(this);
						this.safeSLI2CreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSLI2CreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSLI2CreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSLP.1.5"))
				{
					if (this.safeSLPCreateAction == null)
					{
						this.safeSLPCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSLPCreateAction(this);
						this.safeSLPCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSLPCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSLPCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSpeed.1.5"))
				{
					if (this.safeSpeedCreateAction == null)
					{
						this.safeSpeedCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSpeedCreateAction(this);
						this.safeSpeedCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSpeedCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSpeedCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeSub.1.5"))
				{
					if (this.safeSubCreateAction == null)
					{
						this.safeSubCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeSubCreateAction(this);
						this.safeSubCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeSubCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeSubCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "safeViolationCNT.1.5"))
				{
					if (this.safeViolationCNTCreateAction == null)
					{
						this.safeViolationCNTCreateAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.safeViolationCNTCreateAction(this);
						this.safeViolationCNTCreateAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.safeViolationCNTCreateAction.StickyMode = isStickyMode;
					newMouseAction = this.safeViolationCNTCreateAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "CommentConnector.1.5"))
				{
					if (this.commentConnectorConnectAction == null)
					{
						this.commentConnectorConnectAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentConnectorConnectAction(this);
						this.commentConnectorConnectAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.commentConnectorConnectAction.StickyMode = isStickyMode;
					newMouseAction = this.commentConnectorConnectAction;
				}
				else if (this.SelectedToolboxItemSupportsFilterString(diagramView, "WiredLink.1.5"))
				{
					if (this.wiredLinkConnectAction == null)
					{
						this.wiredLinkConnectAction = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnectAction(this);
						this.wiredLinkConnectAction.MouseActionDeactivated += this.OnToolboxActionDeactivated;
					}
					this.wiredLinkConnectAction.StickyMode = isStickyMode;
					newMouseAction = this.wiredLinkConnectAction;
				}
				else
				{
					// Any item that matches none of the filter strings, including a null
					// selection, leaves no toolbox action active.
					newMouseAction = null;
				}
				
				// The reference comparison skips the assignment when the chosen action is already
				// active. Entering the view repeatedly with the same item therefore leaves the
				// running action alone.
				if (pointArgs.DiagramClientView.ActiveMouseAction != newMouseAction)
				{
					try
					{
						// The flag is set before the assignment, so any deactivation raised while
						// the active action is being replaced is seen by OnMouseActionDeactivated
						// as part of the swap, not as the item having been used.
						this.changingMouseAction = true;
						// A null newMouseAction clears the client view's active action.
						pointArgs.DiagramClientView.ActiveMouseAction = newMouseAction;
					}
					finally
					{
						// Resetting in finally keeps the flag from staying true if the setter
						// throws. A stuck flag would stop every later deactivation from reporting
						// SelectedToolboxItemUsed.
						this.changingMouseAction = false;
					}
				}
			}
		}
		/// <summary>
		/// Adapts the MouseActionDeactivated event signature to the parameterless virtual method,
		/// so subclasses can override that method without handling the event arguments.
		/// </summary>
		private void OnToolboxActionDeactivated(object sender, DiagramEventArgs e)
		{
		    this.OnMouseActionDeactivated();
		}
		/// <summary>
		/// Called when the active mouse action has changed.
		/// </summary>
		protected virtual void OnMouseActionDeactivated()
		{
		    // The toolbox is taken from the active view, so nothing is reported when the diagram
		    // has no active view at that moment.
		    DiagramView diagramView = this.ActiveDiagramView;
		    if (diagramView != null)
			{
				global::System.Drawing.Design.IToolboxService toolbox = diagramView.Toolbox;
				// The item is reported as used only for deactivations that happen outside
				// OnViewMouseEnter's swap, where changingMouseAction is false.
				if (toolbox != null && !this.changingMouseAction)
				{
					// The toolbox service is told that the selected item has been used.
					toolbox.SelectedToolboxItemUsed();
				}
			}
		}
		#endregion
    }
	#endregion
}
