/*
 * Binds the decorators of function block shapes to model properties, so the shapes show their
 * status flags, state, names, execution order and output as the model changes. Each
 * OnDecoratorsInitialized handler first runs the shared FunctionBlockShapeDecoratorMap setup. It
 * then finds decorators by name on the sender shape and attaches value bindings (text follows a
 * property) or visibility bindings (shown only for listed values). The OnlineStatus decorator
 * reads IsInOnlineDataView, which belongs to the owning SafetyApplication rather than to the
 * block. For that decorator, navigator methods walk up from a shape to its application and down
 * from a changed application to the shapes to refresh. The analog map binds only the status, state
 * and online-status decorators, while the FB_TON and two-hand maps also bind names, order and
 * output.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.CompilerServices;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region Diagram class
	public abstract partial class SafetyApplicationLanguageDiagramBase : Diagram
	{
		#region Shape decorator maps

		/// <summary>
		/// Holds the shape decorators for FB_TOF shapes.
		/// </summary>
		internal static partial class FBTofShapeDecoratorMap
		{
			/// <summary>
			/// Converts the current domain state to the view state.
			/// </summary>
			/// <param name="modelElement">The model element.</param>
			/// <returns>Presentation Element Collection.</returns>
			[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>", Justification = "Generated code.")]
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// The framework passes in the element whose watched property changed. Only a
				// SafetyApplication is handled; for any other element, or null, the cast fails and
				// the method returns null.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;

				if (safetyApplication != null)
				{
					// IsOnline has changed. Update all function block shapes.
					if (safetyApplication.IsDeleted)
					{
						// For a deleted application, Networks is not walked. Every
						// SafetyApplicationLanguageDiagram in the store is returned instead, and
						// the true argument makes FindElements match subclasses as well, so whole
						// diagrams stand in for the individual shapes.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The read-only collection is copied into an array sized to match. The
						// array serves as an ICollection of PresentationElement because an array
						// of the diagram type converts to an array of its PresentationElement
						// base. With two diagrams the result has two entries; with none it is
						// empty, not null.
						SafetyApplicationLanguageDiagram[] storedDiagrams = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(storedDiagrams, 0);
						return storedDiagrams;
					}
					else
					{
						// Otherwise the shapes are found in two passes. The first pass collects
						// every block of every network the application owns, of any block type,
						// not only FB_TOF blocks.
						LinkedElementCollection<Network> networks = safetyApplication.Networks;
						List<FunctionBlockBase> allFBs = new List<FunctionBlockBase>();

						foreach(Network network in networks)
                        {
							// A network with no blocks adds nothing, so the list can end up empty.
							allFBs.AddRange(network.FunctionBlockBases);
                        }
							

						// The second pass turns blocks into shapes. Example: two networks holding
						// 3 and 2 blocks, each drawn once, give a list of 5 presentation elements.
						List<PresentationElement> presentationElements = new List<PresentationElement>();
						foreach(ModelElement element in allFBs)
                        {
							// GetPresentation returns every presentation element of the block, so
							// a block drawn on more than one diagram contributes one entry per
							// drawing.
							presentationElements.AddRange(PresentationViewsSubject.GetPresentation(element));
						}

						// An application with no networks, or with blocks that have no shapes,
						// yields an empty list rather than null.
						return presentationElements;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Holds the shape decorators for FB_TON shapes.
		/// </summary>
		internal static class FBTonShapeDecoratorMap
		{
			/// <summary>
			/// Initializes the Shape Decorator Map for property binding, text evaluators, etc.
			/// </summary>
			/// <param name="sender">The shape element which owns this decorator.</param>
			/// <param name="e">EventArgs.Empty</param>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared function block bindings run first, and this map's bindings are added
				// after them. The sender is then cast directly, so a sender that is not a
				// ShapeElement throws InvalidCastException.
				SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				// Each status icon is bound to a flag of the block with the filtering value True,
				// so it shows only while that flag is set. For example, IsInError appears when
				// isInError is True and hides when it is False. A fresh AssociatedPropertyInfo is
				// built for every binding because FilteringValues accumulates on an instance, and
				// reusing one would carry earlier filters into the next binding.
				Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				// FindDecorator's result is used without a check, so each named decorator must
				// exist on the shape.
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInError").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInRun").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInSafe").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInStart").AssociateVisibilityWith(shapeElement.Store, info);
				// state is a value binding rather than a visibility one. The decorator's text
				// follows the property, so no filtering value is set.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "state").AssociateValueWith(shapeElement.Store, info);
				// IsInOnlineDataView lives on the SafetyApplication, not on the block under the
				// shape. The two navigators below tell the framework which element to read it from
				// and which shapes to update when it changes. With the filter False, OnlineStatus
				// shows while the application is not in the online data view.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OnlineStatus").AssociateVisibilityWith(shapeElement.Store, info);
				// The name and order decorators display property text directly. FunctionName comes
				// from FunctionBlock, while InstanceName and DisplayOrderOfExecution come from
				// FunctionBlockBase.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				// Out_0 and Out_1 read the same FBTonBase OutValue with opposite filters, so they
				// swap. When OutValue is False, Out_0 shows and Out_1 hides; when it is True, the
				// reverse holds.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "Out_0").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "Out_1").AssociateVisibilityWith(shapeElement.Store, info);
			}

			/// <summary>
			/// Converts the current view state to update the domain.
			/// </summary>
			/// <param name="presentation">The presentation element.</param>
			/// <returns>Model Element.</returns>
			[SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "presentation")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// The walk runs from shape to block to Network to SafetyApplication, locating the
				// element whose IsInOnlineDataView drives OnlineStatus. presentation is
				// dereferenced directly, so it must not be null.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;

				// A shape whose model element is not a function block has no application to read,
				// so the method returns null.
				if (functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					// A block with no Network ends the walk with null.
					if(null == network)
                    {
						return null;
                    }

					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication Safetyapplication = network.SafetyApplication;

					// A network with no owning application also yields null. Null therefore comes
					// back at whichever of the three links is missing first.
					if (null == Safetyapplication)
                    {
						return null;
					}


					// The application found here is the element whose IsInOnlineDataView value is
					// compared with the False filter for this shape's OnlineStatus decorator.
					return Safetyapplication;
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// Converts the current domain state to the view state.
			/// </summary>
			/// <param name="modelElement">The model element.</param>
			/// <returns>Presentation Element Collection.</returns>
			[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>", Justification = "Generated code.")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// This is the reverse of the method above: it goes from a changed
				// SafetyApplication to the shapes whose OnlineStatus must be re-evaluated. Any
				// element that is not an application gives null.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;

				if (safetyApplication != null)
				{
					// IsOnline has changed. Update all function block shapes.
					if (safetyApplication.IsDeleted)
					{
						// Once the application is deleted, block shapes are not located through
						// Networks. All diagrams in the store, subclasses included, are returned
						// instead.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The copied array is returned as an ICollection of PresentationElement
						// through array covariance. Its length equals the number of diagrams
						// found, which may be zero.
						SafetyApplicationLanguageDiagram[] storedDiagrams = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(storedDiagrams, 0);
						return storedDiagrams;
					}
					else
					{
						// Blocks are gathered from every network regardless of block kind. A
						// change reported through this FB_TON map therefore also returns shapes of
						// other function block types.
						LinkedElementCollection<Network> networks = safetyApplication.Networks;
						List<FunctionBlockBase> allFBs = new List<FunctionBlockBase>();

						foreach (Network network in networks)
						{
							// Each network's blocks are appended in turn. A network without blocks
							// contributes nothing.
							allFBs.AddRange(network.FunctionBlockBases);
						}


						List<PresentationElement> presentationElements = new List<PresentationElement>();
						foreach (ModelElement element in allFBs)
						{
							// Every presentation of each block is added, so a block shown on two
							// diagrams contributes two shapes.
							presentationElements.AddRange(PresentationViewsSubject.GetPresentation(element));
						}

						// When there are no networks or no drawn blocks, the result is an empty
						// list, not null.
						return presentationElements;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Holds the shape decorators for FBHand, which is used for two-hand FB  shapes.
		/// </summary>
		internal static class FBTwohandShapeDecoratorMap
		{
			/// <summary>
			/// Initializes the Shape Decorator Map for property binding, text evaluators, etc.
			/// </summary>
			/// <param name="sender">The shape element which owns this decorator.</param>
			/// <param name="e">EventArgs.Empty</param>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// This follows the same order as the FB_TON map: shared bindings first, then a
				// direct cast that throws for a sender that is not a ShapeElement.
				SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				// The four status icons show only while their flag is True. Each binding gets its
				// own AssociatedPropertyInfo so that its filter list holds just that one value.
				Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInError").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInRun").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInSafe").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInStart").AssociateVisibilityWith(shapeElement.Store, info);
				// The state decorator shows the property's text, so it needs no filter.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "state").AssociateValueWith(shapeElement.Store, info);
				// OnlineStatus shows while the owning application's IsInOnlineDataView is False.
				// The navigators declared in this class resolve the owning application from a
				// shape and the shapes from the application.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OnlineStatus").AssociateVisibilityWith(shapeElement.Store, info);
				// The FunctionName, InstanceName and OrderOfExecutionNumber decorators track their
				// properties as text.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, info);
				// Out_0 and Out_1 read FBTwohandBase's OutValue, not the FB_TON property, and use
				// opposite filters. An OutValue of False shows Out_0, and True shows Out_1.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "Out_0").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "Out_1").AssociateVisibilityWith(shapeElement.Store, info);
			}

			/// <summary>
			/// Converts the current view state to update the domain.
			/// </summary>
			/// <param name="presentation">The presentation element.</param>
			/// <returns>Model Element.</returns>
			[SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "presentation")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// This performs the same upward walk from shape to block, network and application,
				// and presentation must be non-null. A shape on anything other than a function
				// block yields null.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;

				if (functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					// A block outside any network stops the walk with null.
					if (null == network)
					{
						return null;
					}

					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication Safetyapplication = network.SafetyApplication;

					// A network not owned by an application also returns null.
					if (null == Safetyapplication)
					{
						return null;
					}


					// The application returned here is the element whose IsInOnlineDataView
					// decides this shape's OnlineStatus visibility.
					return Safetyapplication;
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// Converts the current domain state to the view state.
			/// </summary>
			/// <param name="modelElement">The model element.</param>
			/// <returns>Presentation Element Collection.</returns>
			[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>", Justification = "Generated code.")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// This goes from a changed application down to the shapes to refresh. For any
				// other element, null is returned.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;

				if (safetyApplication != null)
				{
					// IsOnline has changed. Update all function block shapes.
					if (safetyApplication.IsDeleted)
					{
						// When the application is deleted, all SafetyApplicationLanguageDiagram
						// instances in the store, including subclasses, are returned instead of
						// block shapes.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The array has exactly as many entries as diagrams found and converts to
						// an ICollection of PresentationElement through array covariance.
						SafetyApplicationLanguageDiagram[] storedDiagrams = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(storedDiagrams, 0);
						return storedDiagrams;
					}
					else
					{
						// Blocks of every kind are collected from all networks of the application,
						// not just two-hand blocks.
						LinkedElementCollection<Network> networks = safetyApplication.Networks;
						List<FunctionBlockBase> allFBs = new List<FunctionBlockBase>();

						foreach (Network network in networks)
						{
							allFBs.AddRange(network.FunctionBlockBases);
						}


						List<PresentationElement> presentationElements = new List<PresentationElement>();
						foreach (ModelElement element in allFBs)
						{
							// Each block adds all of its presentation elements, one per drawing of
							// it.
							presentationElements.AddRange(PresentationViewsSubject.GetPresentation(element));
						}

						// The result may be empty but is not null on this path.
						return presentationElements;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Holds the shape decorators for analog function block shapes.
		/// </summary>
		internal static class AnalogFunctionBlockShapeDecoratorMap
		{
			/// <summary>
			/// Initializes the Shape Decorator Map for property binding, text evaluators, etc.
			/// </summary>
			/// <param name="sender">The shape element which owns this decorator.</param>
			/// <param name="e">EventArgs.Empty</param>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared function block setup runs first. The sender is then cast to
				// ShapeElement and throws if it is anything else.
				SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				// As in the other maps, each status icon shows only while its flag is True, and
				// each binding uses its own AssociatedPropertyInfo so filters do not mix.
				Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInError").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInRun").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInSafe").AssociateVisibilityWith(shapeElement.Store, info);
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInStart").AssociateVisibilityWith(shapeElement.Store, info);
				// This map binds state as text, and beyond that only the OnlineStatus visibility;
				// it binds no name, order or output decorators of its own.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "state").AssociateValueWith(shapeElement.Store, info);
				// IsInOnlineDataView belongs to the owning SafetyApplication, so this class's
				// navigators are attached. The filter False shows OnlineStatus while the
				// application is not in the online data view.
				info = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OnlineStatus").AssociateVisibilityWith(shapeElement.Store, info);
			}

			/// <summary>
			/// Converts the current view state to update the domain.
			/// </summary>
			/// <param name="presentation">The presentation element.</param>
			/// <returns>Model Element.</returns>
			[SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "presentation")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// The walk goes from shape to block, then Network, then SafetyApplication, and
				// presentation must not be null. Anything other than a function block under the
				// shape ends the walk with null.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;

				if (functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					// A block without a network returns null.
					if (null == network)
					{
						return null;
					}

					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication Safetyapplication = network.SafetyApplication;

					// A network without an owning application also returns null.
					if (null == Safetyapplication)
					{
						return null;
					}


					// The application reached here is the element whose IsInOnlineDataView is
					// checked against the False filter.
					return Safetyapplication;
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// Converts the current domain state to the view state.
			/// </summary>
			/// <param name="modelElement">The model element.</param>
			/// <returns>Presentation Element Collection.</returns>
			[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>", Justification = "Generated code.")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Automatically calls at runtime")]
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// This maps a changed SafetyApplication to the shapes to refresh. For any other
				// element, null is returned.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;

				if (safetyApplication != null)
				{
					// IsOnline has changed. Update all function block shapes.
					if (safetyApplication.IsDeleted)
					{
						// For a deleted application, every diagram in the store, subclasses
						// included, is returned in place of block shapes.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The diagrams are copied into an array of matching size, which is
						// returned as an ICollection of PresentationElement through array
						// covariance.
						SafetyApplicationLanguageDiagram[] storedDiagrams = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(storedDiagrams, 0);
						return storedDiagrams;
					}
					else
					{
						// Otherwise blocks of every kind from every network of the application are
						// collected, so analog and other block shapes are all included.
						LinkedElementCollection<Network> networks = safetyApplication.Networks;
						List<FunctionBlockBase> allFBs = new List<FunctionBlockBase>();

						foreach (Network network in networks)
						{
							allFBs.AddRange(network.FunctionBlockBases);
						}


						List<PresentationElement> presentationElements = new List<PresentationElement>();
						foreach (ModelElement element in allFBs)
						{
							// All presentation elements of each block are added. Example: one
							// block drawn on two diagrams adds two entries.
							presentationElements.AddRange(PresentationViewsSubject.GetPresentation(element));
						}

						// The returned list is empty, not null, when the application has no
						// networks or no drawn blocks.
						return presentationElements;
					}
				}
				else
				{
					return null;
				}
			}
		}
		#endregion
	}
	#endregion
}
