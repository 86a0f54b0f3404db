/*
 * Binds the named decorators of three function-block shapes (muting, opmode and OR) to domain
 * properties of the model, so the diagram redraws text and icons whenever those properties change.
 * Each OnDecoratorsInitialized handler first runs the shared function-block handler. It then looks
 * up decorators by name on the sender shape and binds each one in one of two ways: to a property's
 * value, so text shows it, or to its visibility, so the decorator shows only when the value
 * matches a filter. Most bindings read the shape's own element. The OnlineStatus decorator instead
 * reads IsInOnlineDataView from the SafetyApplication that owns the block's network, reached
 * through a pair of navigator callbacks. One callback walks from block to network to application,
 * and the other walks back from an application to the shapes of every block in its networks, so
 * one property change refreshes all of them.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DiagramBase for diagram
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region ShapeMap declarations
		/// <summary>
		/// Decorator mapping class for shape FBMutingShape
		/// </summary>
		internal static partial class FBMutingShapeDecoratorMap
		{
			/// <summary>
			/// Decorator initialization event handler.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
                // Let base perform its decorator initialization before anything else; our own actions may override some things initialized there.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The sender is the shape whose decorators were just created; the cast throws if
				// the handler is ever attached to something that is not a ShapeElement, so it must
				// only be registered for shapes of this kind.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;

				// Each binding builds an AssociatedPropertyInfo naming the watched domain
				// property, optionally adds filter values, and hands it to the decorator found by
				// name; every chained call assumes the lookup finds a decorator with exactly that
				// name.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInError = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				// With one filter value the decorator is visible only while the property's value
				// equals it: a block whose error flag is true shows IsInError, and one whose flag
				// is false hides it.
				isInError.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(
					shape.Store, isInError);
				// The run, safe and start indicators follow the same pattern as the error
				// indicator, each shown only while its own flag is true, so several can be visible
				// at once if several flags are set.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInRun = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				isInRun.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(
					shape.Store, isInRun);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInSafe = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				isInSafe.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(
					shape.Store, isInSafe);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInStart = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				isInStart.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(
					shape.Store, isInStart);
				// A value association makes the text decorator display the property's current
				// value rather than toggling visibility, so OrderOfExecutionNumber shows the
				// block's display order and updates when it changes.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution);
				// The state text decorator mirrors the block's state property in the same way.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo state = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(
					shape.Store, state);
				// Unlike the other bindings, this property belongs to the SafetyApplication and
				// not to the shape's own element, so the two navigators below tell the framework
				// where to read it and which shapes to refresh when it changes.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInOnlineDataView = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				// Maps this shape to the SafetyApplication that owns its block's network; the
				// visibility filter is evaluated against that element's IsInOnlineDataView.
				isInOnlineDataView.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(
					OnlineStatusVisibilityPresentationToDomain);
				// Maps a changed SafetyApplication back to the shapes to redraw, so toggling the
				// online view on the application updates every block shape beneath it at once.
				isInOnlineDataView.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(
					OnlineStatusVisibilityDomainToPresentation);
				// The filter is inverted here: OnlineStatus is shown while the application is not
				// in the online data view, and hidden once IsInOnlineDataView becomes true.
				isInOnlineDataView.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(
					shape.Store, isInOnlineDataView);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution1);
				// FunctionName is read through FunctionBlock's property id, so the element behind
				// this shape must carry that property for the text to resolve.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution2);
				// Out_0 and Out_1 are a pair bound to the same OutValue property with opposite
				// filters, so for a true or false value exactly one of them is visible: false
				// shows Out_0, true shows Out_1.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo outValue = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.OutValueDomainPropertyId);
				outValue.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(
					shape.Store, outValue);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo outValue1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.OutValueDomainPropertyId);
				outValue1.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(
					shape.Store, outValue1);
				// The activate and deactivate decorators split on SequentialInputs the same way:
				// true shows activate, false shows deactivate.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo sequentialInputs = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.SequentialInputsDomainPropertyId);
				sequentialInputs.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "activate").AssociateVisibilityWith(
					shape.Store, sequentialInputs);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo sequentialInputs1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.SequentialInputsDomainPropertyId);
				sequentialInputs1.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "deactivate").AssociateVisibilityWith(
					shape.Store, sequentialInputs1);
				// BackwardsAct appears while BackwardsMode is true and BackwardsDeact while it is
				// false, giving the shape one visible indicator per state.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo backwardsMode = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.BackwardsModeDomainPropertyId);
				backwardsMode.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "BackwardsAct").AssociateVisibilityWith(
					shape.Store, backwardsMode);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo backwardsMode1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.BackwardsModeDomainPropertyId);
				backwardsMode1.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "BackwardsDeact").AssociateVisibilityWith(
					shape.Store, backwardsMode1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName1);
				// The OSSD-check pair follows the same split: OSSDCheckOptionalAct shows for true
				// and OSSDCheckOptionalDeact for false.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo oSSDCheckOptional = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.OSSDCheckOptionalDomainPropertyId);
				oSSDCheckOptional.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OSSDCheckOptionalAct").AssociateVisibilityWith(
					shape.Store, oSSDCheckOptional);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo oSSDCheckOptional1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.OSSDCheckOptionalDomainPropertyId);
				oSSDCheckOptional1.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OSSDCheckOptionalDeact").AssociateVisibilityWith(
					shape.Store, oSSDCheckOptional1);
			}
			/// <summary>
			/// Resolves the element whose IsInOnlineDataView drives the OnlineStatus decorator by
			/// following block, then network, then the network's SafetyApplication. It returns null
			/// at the first missing link, or when the shape does not represent a FunctionBlockBase
			/// at all.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// The pattern test both checks the element's type and binds it, so shapes for
				// other element kinds fall through to the final null.
				if (presentation.ModelElement is FunctionBlockBase functionBlock)
				{
					var network = functionBlock.Network;
					// A block not yet placed in a network has no application to read from, so no
					// element is returned.
					if (network == null)
						return null;

					var safetyApplication = network.SafetyApplication;
					// The network may exist without an owning application; that case also yields
					// null instead of failing on the next step.
					if (safetyApplication == null)
						return null;

					return safetyApplication;
				}

				return null;
			}
			/// <summary>
			/// Inverse of the navigator above. Given a changed SafetyApplication, it returns every
			/// presentation element showing one of its blocks, so the framework re-evaluates
			/// OnlineStatus visibility on each. For any other element type it returns null.
			/// </summary>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				if (modelElement is SafetyApplication safetyApplication)
				{
					// A deleted application can no longer be walked down to its blocks in the
					// usual way, so the refresh falls back to every diagram of this language in
					// the store instead of per-block shapes.
					if (safetyApplication.IsDeleted)
					{
						// Passing true includes elements of types derived from
						// SafetyApplicationLanguageDiagram in the search.
						var diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// Copying into a typed array lets array covariance convert the result to
						// ICollection<PresentationElement>, which the read-only collection from
						// FindElements could not satisfy directly because that interface is
						// invariant.
						var diagramsArray = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(diagramsArray, 0);
						return diagramsArray;
					}

					// First flattens the blocks of all networks into one list; an application with
					// no networks, or networks with no blocks, ends with an empty list and so an
					// empty result.
					var networks = safetyApplication.Networks;
					var functionBlocks = new global::System.Collections.Generic.List<FunctionBlockBase>();
					foreach (var network in networks)
						functionBlocks.AddRange(network.FunctionBlockBases);

					var presentationElements = new global::System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
					// A block can be shown by several shapes, for example on more than one
					// diagram, so all of its presentations are added, not just the first. Shapes
					// of every block kind are included, not only muting shapes.
					foreach (var functionBlock in functionBlocks)
						presentationElements.AddRange(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(functionBlock));

					return presentationElements;
				}

                // Non-application elements produce null, so nothing is refreshed for them.
                return null;
			}
		}
		/// <summary>
		/// Decorator mapping class for shape FBOpmodeShape
		/// </summary>
		internal static partial class FBOpmodeShapeDecoratorMap
		{
			/// <summary>
			/// Decorator initialization event handler.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
                // Let base perform its decorator initialization before anything else; our own actions may override some things initialized there.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// Same setup as the muting handler: the shared function-block bindings run first,
				// then this shape's own decorators are bound by name on the cast sender.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;

				// The four status indicators use true-only filters, so each one appears only while
				// its flag on the block is set.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInError = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				isInError.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(
					shape.Store, isInError);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInRun = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				isInRun.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(
					shape.Store, isInRun);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInSafe = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				isInSafe.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(
					shape.Store, isInSafe);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInStart = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				isInStart.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(
					shape.Store, isInStart);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo state = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(
					shape.Store, state);
				// OnlineStatus again reads IsInOnlineDataView from the owning application through
				// this class's own navigator pair, and is hidden while that view is on.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInOnlineDataView = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				isInOnlineDataView.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(
					OnlineStatusVisibilityPresentationToDomain);
				isInOnlineDataView.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(
					OnlineStatusVisibilityDomainToPresentation);
				isInOnlineDataView.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(
					shape.Store, isInOnlineDataView);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution1);
				// Unlike the muting shape, the opmode shape binds only names, order and status,
				// with no output or mode indicator pairs.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution2);
			}
			/// <summary>
			/// Walks from the shape's block to its network and that network's SafetyApplication,
			/// returning null if the shape is not for a FunctionBlockBase or if any link in the
			/// chain is absent.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				if (presentation.ModelElement is FunctionBlockBase functionBlock)
				{
					var network = functionBlock.Network;
					if (network == null)
						return null;

					var safetyApplication = network.SafetyApplication;
					if (safetyApplication == null)
						return null;

					return safetyApplication;
				}

				return null;
			}
			/// <summary>
			/// Walks a changed SafetyApplication back to all shapes of all blocks in its networks;
			/// a deleted application yields every diagram of this language instead, and other
			/// element types yield null.
			/// </summary>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				if (modelElement is SafetyApplication safetyApplication)
				{
					if (safetyApplication.IsDeleted)
					{
						// As in the muting map, the array copy is what lets the diagram list be
						// returned as an ICollection of presentation elements.
						var diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						var diagramsArray = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(diagramsArray, 0);
						return diagramsArray;
					}

					var networks = safetyApplication.Networks;
					var functionBlocks = new global::System.Collections.Generic.List<FunctionBlockBase>();
					// Blocks from every network are gathered before any shapes are looked up, so
					// the result lists shapes network by network in the application's network
					// order.
					foreach (var network in networks)
						functionBlocks.AddRange(network.FunctionBlockBases);

					var presentationElements = new global::System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
					foreach (var functionBlock in functionBlocks)
						presentationElements.AddRange(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(functionBlock));

					return presentationElements;
				}

                return null;
			}
		}
		/// <summary>
		/// Decorator mapping class for shape FBOrShape
		/// </summary>
		internal static partial class FBOrShapeDecoratorMap
		{
			/// <summary>
			/// Decorator initialization event handler.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
                // Let base perform its decorator initialization before anything else; our own actions may override some things initialized there.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The OR shape starts from the same shared function-block bindings, then adds its
				// own status, name, order and output decorators looked up on the sender shape.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;

				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInError = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				isInError.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(
					shape.Store, isInError);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInRun = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				isInRun.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(
					shape.Store, isInRun);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInSafe = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				isInSafe.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(
					shape.Store, isInSafe);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInStart = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				isInStart.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(
					shape.Store, isInStart);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo state = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(
					shape.Store, state);
				// The online-status binding reads IsInOnlineDataView from the owning
				// SafetyApplication through the navigators named here, and the filter on "False"
				// hides the decorator while the online data view is active.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo isInOnlineDataView = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				isInOnlineDataView.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(
					OnlineStatusVisibilityPresentationToDomain);
				isInOnlineDataView.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(
					OnlineStatusVisibilityDomainToPresentation);
				isInOnlineDataView.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(
					shape.Store, isInOnlineDataView);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution2);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo displayOrderOfExecution3 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
					shape.Store, displayOrderOfExecution3);
				// As with the muting shape, Out_0 and Out_1 split on the OR block's OutValue:
				// false shows Out_0 and true shows Out_1, so for a boolean value one output marker
				// is visible at a time.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo outValue = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrBase.OutValueDomainPropertyId);
				outValue.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(
					shape.Store, outValue);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo outValue1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrBase.OutValueDomainPropertyId);
				outValue1.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(
					shape.Store, outValue1);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo instanceName2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(
					shape.Store, instanceName2);
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo functionName2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(
					shape.Store, functionName2);
			}
			/// <summary>
			/// Resolves the OR shape's block to its network's SafetyApplication for the
			/// online-status filter, returning null when the element is not a FunctionBlockBase,
			/// has no network, or its network has no application.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				if (presentation.ModelElement is FunctionBlockBase functionBlock)
				{
					// Each step is checked before the next dereference, so a partly built model
					// never throws here and simply supplies no application.
					var network = functionBlock.Network;
					if (network == null)
						return null;

					var safetyApplication = network.SafetyApplication;
					if (safetyApplication == null)
						return null;

					return safetyApplication;
				}

				return null;
			}
		}
		#endregion
	}
}
