/*
 * The diagram base class wires each shape kind's decorator setup to a matching decorator map and
 * keeps a remembered toolbox item so a create or connect tool can stay active. When a toolbox item
 * is selected, OnToolboxItemSelected stores the item and its Id. When the selection changes,
 * OnToolboxSelectionChanged clears them and turns off sticky mode on the view's current create or
 * connect action. SelectedToolboxItemSupportsFilterString asks the view first and then falls back
 * to the stored item's filters. The two sticky fields are the state these methods share, so the
 * order of selection and change calls decides whether the fallback can match.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Collections.Generic;
	
	#region SafetyApplicationLanguageDiagram
	
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Shape reconfiguring
		/// <summary>
		/// Runs when the diagram builds its shape fields. The base class fills the list before any
		/// decorator subscriptions are added.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Call base method first.
			base.InitializeShapeFields(shapeFields);
			
			// The events are reached through type names, so they are static. Each handler added
			// here serves every shape of that kind, not one instance. Every later call to this
			// method adds the handlers again.
			InPortShapeBase.DecoratorsInitialized += InPortShapeDecoratorMap.OnDecoratorsInitialized;
			OutPortShapeBase.DecoratorsInitialized += OutPortShapeDecoratorMap.OnDecoratorsInitialized;
			CommentBoxShapeBase.DecoratorsInitialized += CommentBoxShapeDecoratorMap.OnDecoratorsInitialized;
			ParamPortShapeBase.DecoratorsInitialized += ParamPortShapeDecoratorMap.OnDecoratorsInitialized;
			NetworkSwimLaneBase.DecoratorsInitialized += NetworkSwimLaneDecoratorMap.OnDecoratorsInitialized;
			FBAndShapeBase.DecoratorsInitialized += FBAndShapeDecoratorMap.OnDecoratorsInitialized;
			FBConnShutdownShapeBase.DecoratorsInitialized += FBConnShutdownShapeDecoratorMap.OnDecoratorsInitialized;
			FBDecoupleShapeBase.DecoratorsInitialized += FBDecoupleShapeDecoratorMap.OnDecoratorsInitialized;
			FBEdmShapeBase.DecoratorsInitialized += FBEdmShapeDecoratorMap.OnDecoratorsInitialized;
			FBEstopShapeBase.DecoratorsInitialized += FBEstopShapeDecoratorMap.OnDecoratorsInitialized;
			FBMonShapeBase.DecoratorsInitialized += FBMonShapeDecoratorMap.OnDecoratorsInitialized;
			FBMutingShapeBase.DecoratorsInitialized += FBMutingShapeDecoratorMap.OnDecoratorsInitialized;
			FBOpmodeShapeBase.DecoratorsInitialized += FBOpmodeShapeDecoratorMap.OnDecoratorsInitialized;
			FBOrShapeBase.DecoratorsInitialized += FBOrShapeDecoratorMap.OnDecoratorsInitialized;
			FBRsShapeBase.DecoratorsInitialized += FBRsShapeDecoratorMap.OnDecoratorsInitialized;
			FBSrShapeBase.DecoratorsInitialized += FBSrShapeDecoratorMap.OnDecoratorsInitialized;
			FBTofShapeBase.DecoratorsInitialized += FBTofShapeDecoratorMap.OnDecoratorsInitialized;
			FBTonShapeBase.DecoratorsInitialized += FBTonShapeDecoratorMap.OnDecoratorsInitialized;
			FBTwohandShapeBase.DecoratorsInitialized += FBTwohandShapeDecoratorMap.OnDecoratorsInitialized;
			AnalogFunctionBlockShapeBase.DecoratorsInitialized += AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized;
			FBAddShapeBase.DecoratorsInitialized += FBAddShapeDecoratorMap.OnDecoratorsInitialized;
			FBCompareShapeBase.DecoratorsInitialized += FBCompareShapeDecoratorMap.OnDecoratorsInitialized;
			FBCounterShapeBase.DecoratorsInitialized += FBCounterShapeDecoratorMap.OnDecoratorsInitialized;
			FBDivShapeBase.DecoratorsInitialized += FBDivShapeDecoratorMap.OnDecoratorsInitialized;
			FBLimitShapeBase.DecoratorsInitialized += FBLimitShapeDecoratorMap.OnDecoratorsInitialized;
			FBMulShapeBase.DecoratorsInitialized += FBMulShapeDecoratorMap.OnDecoratorsInitialized;
			FBScalingShapeBase.DecoratorsInitialized += FBScalingShapeDecoratorMap.OnDecoratorsInitialized;
			FBSubShapeBase.DecoratorsInitialized += FBSubShapeDecoratorMap.OnDecoratorsInitialized;
			FBSpeedShapeBase.DecoratorsInitialized += FBSpeedShapeDecoratorMap.OnDecoratorsInitialized;
			FBCamMonitorShapeBase.DecoratorsInitialized += FBCamMonitorShapeDecoratorMap.OnDecoratorsInitialized;
			FBLoadSensingShapeBase.DecoratorsInitialized += FBLoadSensingShapeDecoratorMap.OnDecoratorsInitialized;
			FBViolationCNTShapeBase.DecoratorsInitialized += FBViolationCNTShapeDecoratorMap.OnDecoratorsInitialized;
			FBSLIShapeBase.DecoratorsInitialized += FBSLIShapeDecoratorMap.OnDecoratorsInitialized;
			FBEnvelopeShapeBase.DecoratorsInitialized += FBEnvelopeShapeDecoratorMap.OnDecoratorsInitialized;
			FBSLI2ShapeBase.DecoratorsInitialized += FBSLI2ShapeDecoratorMap.OnDecoratorsInitialized;
			FBSLPShapeBase.DecoratorsInitialized += FBSLPShapeDecoratorMap.OnDecoratorsInitialized;
			FBSBTShapeBase.DecoratorsInitialized += FBSBTShapeDecoratorMap.OnDecoratorsInitialized;
			FBXorShapeBase.DecoratorsInitialized += FBXorShapeDecoratorMap.OnDecoratorsInitialized;
			FBTon2ShapeBase.DecoratorsInitialized += FBTon2ShapeDecoratorMap.OnDecoratorsInitialized;
			FBAdvPosMonShapeBase.DecoratorsInitialized += FBAdvPosMonShapeDecoratorMap.OnDecoratorsInitialized;
			UserFunctionBlockShapeBase.DecoratorsInitialized += UserFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized;

		}
		#endregion
		
		#region Toolbox support
		/// <summary>
		/// Called when the selection of the toolbox changes.
		/// </summary>
		public override void OnToolboxSelectionChanged(ModelingToolboxItem toolboxItem)
		{
			// The base handling runs before the sticky state is reset, so base logic still sees
			// the old state.
			base.OnToolboxSelectionChanged(toolboxItem);

			// If we were in sticky mode, exit sticky mode
			this.stickyToolboxItemId = null;
			this.stickyToolboxItem = null;
			// With no active view there is no mouse action to update, so only the two fields are
			// cleared.
			if (null != this.ActiveDiagramView)
			{
				// The as-cast yields null when the current mouse action is not a create action.
				// Only then is a connect action tried, so at most one action has sticky mode
				// turned off.
				CreateAction activeCreateAction = this.ActiveDiagramView.ActiveMouseAction as CreateAction;
				if (null != activeCreateAction)
				{
					activeCreateAction.StickyMode = false;
				}
				else
				{
					ConnectAction activeConnectAction = this.ActiveDiagramView.ActiveMouseAction as ConnectAction;
					if (null != activeConnectAction)
					{
						activeConnectAction.StickyMode = false;
					}
				}
			}
		}

		/// <summary>
		/// Called when a toolbox item is selected.
		/// </summary>
		public override bool OnToolboxItemSelected(ModelingToolboxItem toolboxItem)
		{
			// Both the Id and the item are stored. The filter check later requires them to still
			// agree before it uses the item.
			this.stickyToolboxItemId = toolboxItem.Id;
			this.stickyToolboxItem = toolboxItem;
			// Returns true for every item; no item is rejected here.
			return true;
		}

		/// <summary>
		/// The toolbox item remembered for sticky mode.
		/// </summary>
		private ModelingToolboxItem stickyToolboxItem;
		
		/// <summary>
		/// Determines if the current tool in the toolbox supports the given filter string.
		/// </summary>
		/// <param name="activeView">The active diagram view.</param>
		/// <param name="filter">The filter string to check if the current toolbox item/tool supports.</param>
		/// <returns>True if the item/tool supports the filter string.</returns>
		protected virtual bool SelectedToolboxItemSupportsFilterString(DiagramView activeView, string filter)
		{
			// try the item selected by the user.
			if (activeView.SelectedToolboxItemSupportsFilterString(filter))
			{
				// The view's own selection takes priority. The remembered item is consulted only
				// when the view reports no match.
				return true;
			}

			// try the sticky item.
			if (this.stickyToolboxItemId != null && this.stickyToolboxItem != null && this.stickyToolboxItem.Id == this.stickyToolboxItemId)
			{
				// This loop runs only when both sticky fields are set and the item's Id still
				// equals the stored Id. Clearing either field in OnToolboxSelectionChanged
				// disables the fallback.
				foreach (object item in this.stickyToolboxItem.Filter)
				{
					// Filter entries that are not ToolboxItemFilterAttribute instances are
					// skipped. The string comparison is exact and case-sensitive, so a filter
					// "Shape" does not match an attribute string "shape".
					global::System.ComponentModel.ToolboxItemFilterAttribute attribute = item as global::System.ComponentModel.ToolboxItemFilterAttribute;
					if (attribute != null && attribute.FilterString == filter)
					{
						return true;
					}
				}
			}

			// Reached when neither the view nor the remembered item matches, including after the
			// sticky state has been cleared.
			return false;
		}
		#endregion
    }
    #endregion
}
