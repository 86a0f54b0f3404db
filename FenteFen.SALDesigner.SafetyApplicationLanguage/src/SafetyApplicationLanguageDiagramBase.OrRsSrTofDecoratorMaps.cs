/*
 * Binds the text and visibility of decorators on function block shapes to domain properties, and
 * supplies the navigators that let one decorator follow a property held on the safety application
 * instead of on the block. Each OnDecoratorsInitialized handler first runs the shared function
 * block handler. It then binds the error, run, safe and start flags, the state text, the names,
 * the execution order and a pair of output indicators. The OnlineStatus binding uses two
 * navigators. Presentation to domain walks shape, block, network, application. Domain to
 * presentation walks back from an application to the shapes of every block in its networks, or to
 * every diagram once the application is deleted.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region FBOrShapeDecoratorMap
		internal static partial class FBOrShapeDecoratorMap
		{
			#region OnlineStatusVisibility

			/// <summary>
			/// Domain to Presentation navigator for Online Status Visibility.
			/// </summary>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// Stays null for any element that is not a SafetyApplication, so only application
				// changes lead to shapes being returned; an array is built only on the deleted
				// branch.
				SafetyApplicationLanguageDiagram[] associatedPresentation = null;
				// The as cast gives null for other element types instead of throwing, which sends
				// them straight to the final return.
				SafetyApplication domainProperty = modelElement as SafetyApplication;
				if (domainProperty != null)
				{
					// For a deleted application the network walk is skipped and every diagram in
					// the store is returned instead, a wider set than the block shapes reached on
					// the other branch.
					if (domainProperty.IsDeleted)
					{
						// Passing true makes FindElements include elements of types derived from
						// SafetyApplicationLanguageDiagram.
						global::System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> domainElements = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The read-only collection is copied into an array sized to its count so
						// it can be returned as a collection of presentation elements; with no
						// diagrams the array is empty, not null.
						associatedPresentation = new SafetyApplicationLanguageDiagram[domainElements.Count];
						domainElements.CopyTo(associatedPresentation, 0);
					}
					else
					{
						// Gathers the blocks of every network in order: networks holding 3 and 2
						// blocks give a list of 5 blocks.
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> linkCollectionDomainProperty = domainProperty.Networks;
						List<FunctionBlockBase> associatedFC = new List<FunctionBlockBase>();
						foreach(Network linkedItem in linkCollectionDomainProperty)
						{
							associatedFC.AddRange(linkedItem.FunctionBlockBases);
						}
						List<PresentationElement> associatedPresentationList = new List<PresentationElement>();
						// Each block adds all of its presentation elements; a block not drawn on
						// any diagram adds nothing, and one drawn twice adds two shapes.
						foreach(ModelElement each in associatedFC)
						{
							associatedPresentationList.AddRange(PresentationViewsSubject.GetPresentation(each));
						}
						// These are the shapes whose OnlineStatus decorator reads
						// IsInOnlineDataView from this application.
						return associatedPresentationList;
					}
				}
				// Null for a non-application, or the array of all diagrams for a deleted one.
				return associatedPresentation;
			}
			#endregion // OnlineStatusVisibility
		}
		#endregion // FBOrShapeDecoratorMap

		#region FBRsShapeDecoratorMap
		/// <summary>
		/// Holds the decorator bindings for FBRs shapes and the two navigators its OnlineStatus
		/// binding points to.
		/// </summary>
		internal static class FBRsShapeDecoratorMap
		{
			/// <summary>
			/// Initialization of decorator maps.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				// Call the inherited shape handler to get the extensions from shapes
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The sender is cast directly, so the handler only works when raised by a
				// ShapeElement; any other sender throws InvalidCastException.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				// A new AssociatedPropertyInfo is created for each binding, so filtering values
				// added for one decorator never carry into the next.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				// IsInError
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				// With the filter text True, the IsInError decorator is shown only while isInError
				// has that value and hidden otherwise.
				propertyInfo.FilteringValues.Add("True");
				// Decorators are found by their name string, so each name here has to match a
				// decorator on the shape; renaming one in the shape definition needs the string
				// changed too.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInRun
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				// The run, safe and start flags follow the same pattern, each visible only while
				// its own flag is True; several can show at once because each reads a separate
				// property.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInSafe
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInStart
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, propertyInfo);
				// State
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				
				// Bound by value, not visibility, so no filter is set and the decorator shows the
				// state property as text; the decorator name here is the lower case state.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, propertyInfo);
				// OnlineStatus
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId)
				{
					// This binding reads IsInOnlineDataView from the SafetyApplication, not from
					// the shape's own block. The two navigators give the way from a shape to that
					// application, and the way from an application back to the shapes that depend
					// on it.
					PresentationDomainNavigator = OnlineStatusVisibilityPresentationToDomain,
					DomainPresentationNavigator = OnlineStatusVisibilityDomainToPresentation,
				};
				// Filter False: the OnlineStatus decorator shows while the application is not in
				// the online data view and hides once it is.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// Function name, instance name and display order of execution are shown as
				// decorator text taken directly from the block's properties.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// Associates the same decorator names with the same properties again; each call
				// looks the decorator up afresh by name.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// Out_0
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBRsBase.OutValueDomainPropertyId);
				// Out_0 and Out_1 read the same OutValue property with opposite filters. For a
				// value of False only Out_0 shows, and for True only Out_1 shows, so the output
				// appears as one of two indicators.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, propertyInfo);
				// Out_1
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBRsBase.OutValueDomainPropertyId);
				// Counterpart of Out_0, visible only while OutValue is True.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, propertyInfo);
			}
			#region OnlineStatusVisibility
			/// <summary>
			/// Presentation to Domain navigator for Online Status Visibility.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// Maps a shape to the element that owns IsInOnlineDataView by walking from the
				// shape's FunctionBlockBase to its Network and then to that network's
				// SafetyApplication.
				FunctionBlockBase fb = presentation.ModelElement as FunctionBlockBase;
				if (fb != null)
				{
					var network = fb.Network;
					// A block outside any network, or a network without an application, yields
					// null, so that shape has no application to read the online flag from.
					if (network == null) return null;
					var safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				// Shapes whose model element is not a FunctionBlockBase also give null.
				return null;
			}
			/// <summary>
			/// Domain to Presentation navigator for Online Status Visibility.
			/// </summary>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// Inverse of the navigator above: from an application to the shapes of all blocks
				// in all its networks. It stays null for elements that are not applications.
				SafetyApplicationLanguageDiagram[] associatedPresentation = null;
				SafetyApplication domainProperty = modelElement as SafetyApplication;
				if (domainProperty != null)
				{
					// A deleted application is not walked; every diagram in the store is returned
					// instead.
					if (domainProperty.IsDeleted)
					{
						// True includes diagrams of derived types; the copy below turns the
						// read-only collection into an array of the same length.
						global::System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> domainElements = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						associatedPresentation = new SafetyApplicationLanguageDiagram[domainElements.Count];
						domainElements.CopyTo(associatedPresentation, 0);
					}
					else
					{
						// Blocks are collected network by network, so two networks with 4 and 1
						// blocks give 5 entries.
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> linkCollectionDomainProperty = domainProperty.Networks;
						List<FunctionBlockBase> associatedFC = new List<FunctionBlockBase>();
						foreach(Network linkedItem in linkCollectionDomainProperty)
						{
							associatedFC.AddRange(linkedItem.FunctionBlockBases);
						}
						List<PresentationElement> associatedPresentationList = new List<PresentationElement>();
						// Every presentation element of each block is added; undrawn blocks add
						// nothing.
						foreach(ModelElement each in associatedFC)
						{
							associatedPresentationList.AddRange(PresentationViewsSubject.GetPresentation(each));
						}
						// The shapes whose OnlineStatus decorator depends on this application's
						// online flag.
						return associatedPresentationList;
					}
				}
				// Null for non-applications, or all diagrams when the application is deleted.
				return associatedPresentation;
			}
			#endregion // OnlineStatusVisibility
		}
		#endregion // FBRsShapeDecoratorMap

		#region FBSrShapeDecoratorMap
		/// <summary>
		/// Same bindings as the FBRs map, except that the output pair reads the OutValue property
		/// of FBSrBase.
		/// </summary>
		internal static class FBSrShapeDecoratorMap
		{
			/// <summary>
			/// Initialization of decorator maps.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				// Call the inherited shape handler to get the extensions from shapes
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// Needs a ShapeElement sender; any other type throws on this cast.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				// Reassigned to a fresh object for every binding, so filters never accumulate.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				// IsInError
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				// Visible only while isInError is True; the run, safe and start flags below use
				// the same rule on their own properties.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInRun
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInSafe
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInStart
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, propertyInfo);
				// State
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				
				// Value binding with no filter: the state decorator shows the property's current
				// value as text.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, propertyInfo);
				// OnlineStatus
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId)
				{
					// The online flag lives on the SafetyApplication, so these navigators lead
					// from a shape to its application and back from the application to the
					// affected shapes.
					PresentationDomainNavigator = OnlineStatusVisibilityPresentationToDomain,
					DomainPresentationNavigator = OnlineStatusVisibilityDomainToPresentation,
				};
				// Shown while the application is outside the online data view, hidden while inside
				// it.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// Name and order decorators mirror the block's properties as text; the later
				// repeats bind the same names to the same properties again.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// Out_0
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBSrBase.OutValueDomainPropertyId);
				// With opposite filters on one OutValue, False shows only Out_0 and True shows
				// only Out_1.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, propertyInfo);
				// Out_1
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBSrBase.OutValueDomainPropertyId);
				// Out_1 is the True half of the pair.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, propertyInfo);
			}
			#region OnlineStatusVisibility
			/// <summary>
			/// Presentation to Domain navigator for Online Status Visibility.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// Follows block, network and application in turn; any missing step returns null.
				FunctionBlockBase fb = presentation.ModelElement as FunctionBlockBase;
				if (fb != null)
				{
					var network = fb.Network;
					// Blocks not yet in a network have no application to read from.
					if (network == null) return null;
					var safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				// Non-block elements have no route to an application.
				return null;
			}
			/// <summary>
			/// Domain to Presentation navigator for Online Status Visibility.
			/// </summary>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// Null result unless the element is an application, or the application is deleted.
				SafetyApplicationLanguageDiagram[] associatedPresentation = null;
				SafetyApplication domainProperty = modelElement as SafetyApplication;
				if (domainProperty != null)
				{
					// For a deleted application the links are not followed; all diagrams are
					// returned.
					if (domainProperty.IsDeleted)
					{
						// Includes derived diagram types; copying to an array of equal length lets
						// it be returned as a collection.
						global::System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> domainElements = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						associatedPresentation = new SafetyApplicationLanguageDiagram[domainElements.Count];
						domainElements.CopyTo(associatedPresentation, 0);
					}
					else
					{
						// Concatenates the blocks of all networks in order.
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> linkCollectionDomainProperty = domainProperty.Networks;
						List<FunctionBlockBase> associatedFC = new List<FunctionBlockBase>();
						foreach(Network linkedItem in linkCollectionDomainProperty)
						{
							associatedFC.AddRange(linkedItem.FunctionBlockBases);
						}
						List<PresentationElement> associatedPresentationList = new List<PresentationElement>();
						// Each block contributes all of its shapes, possibly none.
						foreach(ModelElement each in associatedFC)
						{
							associatedPresentationList.AddRange(PresentationViewsSubject.GetPresentation(each));
						}
						// The shapes whose OnlineStatus visibility depends on this application.
						return associatedPresentationList;
					}
				}
				// Reached only for non-applications or deleted applications.
				return associatedPresentation;
			}
			#endregion // OnlineStatusVisibility
		}
		#endregion // FBSrShapeDecoratorMap

		#region FBTofShapeDecoratorMap
		internal static partial class FBTofShapeDecoratorMap
		{
			/// <summary>
			/// Initialization of decorator maps.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				// Call the inherited shape handler to get the extensions from shapes
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The cast requires the sender to be a ShapeElement.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				// A new AssociatedPropertyInfo per binding keeps each decorator's filters
				// separate.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				// IsInError
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				// Each of the four status flags shows its decorator only while its value is True.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInRun
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInSafe
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, propertyInfo);
				// IsInStart
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, propertyInfo);
				// State
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				
				// Plain value binding: the state text follows the property, with no filter.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, propertyInfo);
				// OnlineStatus
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId)
				{
					// Uses the same shape to block to network to application route as the other
					// maps.
					PresentationDomainNavigator = OnlineStatusVisibilityPresentationToDomain,
					DomainPresentationNavigator = OnlineStatusVisibilityDomainToPresentation,
				};
				// Visible only while the application's IsInOnlineDataView is False.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// Names and execution order are shown as decorator text; the repeated pairs rebind
				// the same decorators.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// FunctionName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, propertyInfo);
				// InstanceName
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, propertyInfo);
				// OrderOfExecutionNumber
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, propertyInfo);
				// Out_0
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBTofBase.OutValueDomainPropertyId);
				// The output pair reads FBTofBase's OutValue: False shows Out_0, True shows Out_1.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, propertyInfo);
				// Out_1
				propertyInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(FBTofBase.OutValueDomainPropertyId);
				// The True half of the output pair.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, propertyInfo);
			}
			#region OnlineStatusVisibility
			/// <summary>
			/// Presentation to Domain navigator for Online Status Visibility.
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// Resolves a shape to the SafetyApplication owning its block's network, for
				// reading the online flag.
				FunctionBlockBase fb = presentation.ModelElement as FunctionBlockBase;
				if (fb != null)
				{
					var network = fb.Network;
					// No network, or no application on the network, means no source element for
					// this shape.
					if (network == null) return null;
					var safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				// Shapes for elements other than FunctionBlockBase return null as well.
				return null;
			}
			#endregion // OnlineStatusVisibility
		}
		#endregion // FBTofShapeDecoratorMap
	}
}
