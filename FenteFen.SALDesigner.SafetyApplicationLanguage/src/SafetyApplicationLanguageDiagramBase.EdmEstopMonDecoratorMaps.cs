/*
 * Binds the text labels and status icons of three kinds of function-block shape to domain
 * properties, so each shape's display follows the model. Each nested map has an
 * OnDecoratorsInitialized handler that takes the shape as sender. The handler first runs the
 * shared FunctionBlockShapeDecoratorMap handler, then looks up decorators by name and attaches
 * either a value binding (label text) or a visibility binding (icon shown or hidden). The
 * online-status icon reads IsInOnlineDataView, which belongs to the enclosing SafetyApplication
 * and not to the block. For that icon, each map also supplies a pair of navigator methods that
 * walk from block to Network to SafetyApplication and back. All three maps follow this pattern,
 * and each reads OutValue from its own block type to drive the Out_0/Out_1 icons.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;
using DslModeling = global::Microsoft.VisualStudio.Modeling;
using DslDiagrams = global::Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationLanguageDiagram

	/// <summary>
	/// DomainObjectId: 263a9427-8cfd-47b4-9946-3df8738baec1
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region FBEdmDecoratorMap

		/// <summary>
		/// Decorator bindings for shapes that display FBEdm blocks. The handler casts its sender to
		/// ShapeElement, so any other sender makes the cast throw InvalidCastException; the two
		/// navigator methods serve only the OnlineStatus binding set up in that handler.
		/// </summary>
		internal static class FBEdmShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Applies the bindings shared by all function-block shapes first, then adds the
				// bindings specific to this block type on top of them.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement ownerShape = (ShapeElement)sender;
				// Bind IsInError decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInError = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
			// FilteringValues holds the string forms of property values for which the decorator is
			// shown, so "True" shows the error icon only while isInError is true and hides it
			// otherwise.
			associatedPropertyInfoIsInError.FilteringValues.Add("True");
			// FindDecorator searches the shape's decorator list by name, so this string must match
			// the decorator name declared on the shape; AssociateVisibilityWith registers the rule
			// with the shape's Store so later property changes update the icon.
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInError").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInError);
			// Bind IsInRun decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInRun = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
			associatedPropertyInfoIsInRun.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInRun").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInRun);
			// Bind IsInSafe decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInSafe = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
			associatedPropertyInfoIsInSafe.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInSafe").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInSafe);
			// Bind IsInStart decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInStart = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
			associatedPropertyInfoIsInStart.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInStart").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInStart);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			// AssociateValueWith makes the decorator's text show the current value of
			// DisplayOrderOfExecution, with no filtering values involved.
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoState = 
				     new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
			// The state label text follows the block's state property.
			ShapeElement.FindDecorator(ownerShape.Decorators, "state").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoState);
			// Bind OnlineStatus decorator
			AssociatedPropertyInfo associatedPropertyInfoOnlineStatus = 
				     new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
			// IsInOnlineDataView is defined on SafetyApplicationBase, so the binding cannot read
			// it from the block itself; this navigator tells it how to get from a block shape to
			// the application that holds the value.
			associatedPropertyInfoOnlineStatus.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
			// The reverse navigator runs when IsInOnlineDataView changes on an application, and
			// returns the presentation elements whose OnlineStatus visibility must be
			// re-evaluated.
			associatedPropertyInfoOnlineStatus.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
			// "False" means the OnlineStatus icon is visible only while the owning application is
			// not in online data view; switching the application into that view hides it on every
			// block shape reached by the reverse navigator.
			associatedPropertyInfoOnlineStatus.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "OnlineStatus").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOnlineStatus);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_0 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_0);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoInstanceName = 
				     new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "InstanceName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoInstanceName);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoFunctionName = 
				     new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
			// FunctionName is read through FunctionBlock, while the other labels here use
			// properties from FunctionBlockBase.
			ShapeElement.FindDecorator(ownerShape.Decorators, "FunctionName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoFunctionName);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_1 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_1);
			// Bind Out_0 decorator
			AssociatedPropertyInfo associatedPropertyInfoOutValue = 
				     new AssociatedPropertyInfo(FBEdmBase.OutValueDomainPropertyId);
			// Out_0 is filtered on "False" and Out_1 on "True" for the same OutValue property, so
			// exactly one of the pair is visible: OutValue true shows Out_1 and hides Out_0, and
			// false does the reverse.
			associatedPropertyInfoOutValue.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_0").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOutValue);
			// Bind Out_1 decorator
			AssociatedPropertyInfo associatedPropertyInfo = 
				     new AssociatedPropertyInfo(FBEdmBase.OutValueDomainPropertyId);
			associatedPropertyInfo.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_1").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfo);
			}
			
			/// <summary>
			/// Maps a block shape to the element that owns IsInOnlineDataView by following the
			/// block's Network and then that network's SafetyApplication. It returns null when the
			/// shape's model element is not a FunctionBlockBase, when the block has no network, or
			/// when the network has no application.
			/// </summary>
			public static DslModeling::ModelElement OnlineStatusVisibilityPresentationToDomain(DslDiagrams::PresentationElement presentation)
			{
				var fb = presentation.ModelElement as FunctionBlockBase;

				if (fb != null)
				{
					Network network = fb.Network;
					// A block not yet placed in a network has no application to read from, so the
					// binding gets null.
					if (network == null) return null;
					SafetyApplication safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Given an element whose IsInOnlineDataView changed, returns the presentations to
			/// refresh. For a live SafetyApplication, these are the shapes of every block in every
			/// one of its networks. For a deleted application, it returns every diagram in the
			/// store. For any other element, it returns null.
			/// </summary>
			public static System.Collections.Generic.ICollection<DslDiagrams::PresentationElement> OnlineStatusVisibilityDomainToPresentation(DslModeling::ModelElement modelElement)
			{
				SafetyApplication safetyApplication = modelElement as SafetyApplication;

				if (safetyApplication != null)
				{
					// The deleted branch does not walk the application's Networks. Instead, it
					// returns whole diagrams so that the refresh covers all shapes they contain.
					if (safetyApplication.IsDeleted)
					{
						// Passing true to FindElements includes elements of types derived from
						// SafetyApplicationLanguageDiagram, not only exact instances.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> all = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						SafetyApplicationLanguageDiagram[] toReturn = new SafetyApplicationLanguageDiagram[all.Count];
						// The array copy is returned as ICollection<PresentationElement> through
						// array covariance, since each diagram is a presentation element.
						all.CopyTo(toReturn, 0);
						return toReturn;
					}

					DslModeling::LinkedElementCollection<Network> networks = safetyApplication.Networks;

					System.Collections.Generic.List<FunctionBlockBase> fbList =
						new System.Collections.Generic.List<FunctionBlockBase>();

					// Flattens the blocks of all networks into one list. An application with no
					// networks leaves the list empty, and the method then returns an empty
					// collection.
					foreach (Network network in networks)
					{
						fbList.AddRange(network.FunctionBlockBases);
					}


					System.Collections.Generic.List<DslDiagrams::PresentationElement> fbPresentations =
						new System.Collections.Generic.List<DslDiagrams::PresentationElement>();

					// Each block can be drawn by several presentations, or by none. For example,
					// two networks holding three blocks and one block, each drawn once, give four
					// entries.
					foreach (DslModeling::ModelElement fb in fbList)
					{
						fbPresentations.AddRange(DslDiagrams::PresentationViewsSubject.GetPresentation(fb));
					}

					// The same block shape can appear only once per block here, because each block
					// is visited once; duplicates would need a block listed in two networks.
					return fbPresentations;
				}

				return null;
			}
			
			
			
		}
		#endregion

		#region FBEstopDecoratorMap

		/// <summary>
		/// Decorator bindings for shapes that display FBEstop blocks, built the same way as the
		/// FBEdm map. After the shared handler runs, FunctionName is bound first, and the
		/// Out_0/Out_1 icons follow FBEstopBase.OutValue.
		/// </summary>
		internal static class FBEstopShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared function-block handler runs before any of the bindings specific to
				// this block type are attached.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement ownerShape = (ShapeElement)sender;
				// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoFunctionName = 
				     new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "FunctionName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoFunctionName);
			// Bind IsInError decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInError = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
			// The four status icons (error, run, safe, start) are each shown only while their
			// boolean property has the string form "True".
			associatedPropertyInfoIsInError.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInError").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInError);
			// Bind IsInRun decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInRun = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
			associatedPropertyInfoIsInRun.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInRun").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInRun);
			// Bind IsInSafe decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInSafe = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
			associatedPropertyInfoIsInSafe.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInSafe").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInSafe);
			// Bind IsInStart decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInStart = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
			associatedPropertyInfoIsInStart.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInStart").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInStart);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoState = 
				     new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "state").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoState);
			// Bind OnlineStatus decorator
			AssociatedPropertyInfo associatedPropertyInfoOnlineStatus = 
				     new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
			// OnlineStatus again reads IsInOnlineDataView from the enclosing SafetyApplication.
			// These navigators are this class's own copies, so a change to one map's navigation
			// does not reach the other maps.
			associatedPropertyInfoOnlineStatus.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
			associatedPropertyInfoOnlineStatus.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
			// With "False", the icon shows only while the application is outside online data view.
			associatedPropertyInfoOnlineStatus.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "OnlineStatus").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOnlineStatus);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_0 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_0);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoFunctionName_0 = 
				     new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "FunctionName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoFunctionName_0);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoInstanceName = 
				     new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "InstanceName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoInstanceName);
			// Bind Out_0 decorator
			AssociatedPropertyInfo associatedPropertyInfoOutValue = 
				     new AssociatedPropertyInfo(FBEstopBase.OutValueDomainPropertyId);
			// Complementary filters on FBEstopBase.OutValue: a false value shows Out_0, a true
			// value shows Out_1, and the two are never shown together.
			associatedPropertyInfoOutValue.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_0").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOutValue);
			// Bind Out_1 decorator
			AssociatedPropertyInfo associatedPropertyInfo = 
				     new AssociatedPropertyInfo(FBEstopBase.OutValueDomainPropertyId);
			associatedPropertyInfo.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_1").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfo);
			}
			
			/// <summary>
			/// Returns the SafetyApplication for an FBEstop shape by walking block to Network to
			/// application. Any missing link along that path yields null, and so does a model
			/// element that is not a FunctionBlockBase.
			/// </summary>
			public static DslModeling::ModelElement OnlineStatusVisibilityPresentationToDomain(DslDiagrams::PresentationElement presentation)
			{
				var fb = presentation.ModelElement as FunctionBlockBase;

				if (fb != null)
				{
					Network network = fb.Network;
					// A block outside any network cannot reach an application, so null is
					// returned.
					if (network == null) return null;
					SafetyApplication safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Reverse lookup for the OnlineStatus binding. A live application yields the
			/// presentations of all blocks in all its networks, a deleted one yields every diagram
			/// in the store, and any other element yields null.
			/// </summary>
			public static System.Collections.Generic.ICollection<DslDiagrams::PresentationElement> OnlineStatusVisibilityDomainToPresentation(DslModeling::ModelElement modelElement)
			{
				SafetyApplication safetyApplication = modelElement as SafetyApplication;

				if (safetyApplication != null)
				{
					// A deleted application is answered with all diagrams, so the refresh is not
					// limited to the shapes of blocks it once contained.
					if (safetyApplication.IsDeleted)
					{
						// FindElements with true also returns instances of types derived from the
						// diagram class.
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> all = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						SafetyApplicationLanguageDiagram[] toReturn = new SafetyApplicationLanguageDiagram[all.Count];
						all.CopyTo(toReturn, 0);
						return toReturn;
					}

					DslModeling::LinkedElementCollection<Network> networks = safetyApplication.Networks;

					System.Collections.Generic.List<FunctionBlockBase> fbList =
						new System.Collections.Generic.List<FunctionBlockBase>();

					foreach (Network network in networks)
					{
						fbList.AddRange(network.FunctionBlockBases);
					}


					System.Collections.Generic.List<DslDiagrams::PresentationElement> fbPresentations =
						new System.Collections.Generic.List<DslDiagrams::PresentationElement>();

					// Collects every presentation of every gathered block; a block drawn on no
					// diagram adds nothing.
					foreach (DslModeling::ModelElement fb in fbList)
					{
						fbPresentations.AddRange(DslDiagrams::PresentationViewsSubject.GetPresentation(fb));
					}

					// The list is empty when the application has no networks, or when none of its
					// blocks is drawn.
					return fbPresentations;
				}

				return null;
			}
			
			
			
		}
		#endregion

		#region FBMonDecoratorMap

		/// <summary>
		/// Decorator bindings for shapes that display FBMon blocks, using the same pattern as the
		/// other two maps. The Out_0/Out_1 icons here follow FBMonBase.OutValue, and OnlineStatus
		/// again depends on the owning SafetyApplication.
		/// </summary>
		internal static class FBMonShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared function-block bindings are attached first; the FBMon-specific ones
				// below are added after them on the same shape.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement ownerShape = (ShapeElement)sender;
				// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoFunctionName = 
				     new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "FunctionName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoFunctionName);
			// Bind IsInError decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInError = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
			// "True" is the string form of the boolean, so the error icon is shown exactly while
			// isInError is true.
			associatedPropertyInfoIsInError.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInError").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInError);
			// Bind IsInRun decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInRun = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
			associatedPropertyInfoIsInRun.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInRun").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInRun);
			// Bind IsInSafe decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInSafe = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
			associatedPropertyInfoIsInSafe.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInSafe").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInSafe);
			// Bind IsInStart decorator
			AssociatedPropertyInfo associatedPropertyInfoIsInStart = 
				     new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
			associatedPropertyInfoIsInStart.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "IsInStart").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoIsInStart);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoState = 
				     new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "state").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoState);
			// Bind OnlineStatus decorator
			AssociatedPropertyInfo associatedPropertyInfoOnlineStatus = 
				     new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
			// The navigators point to this class's own methods, which reach IsInOnlineDataView on
			// the application that owns the block's network.
			associatedPropertyInfoOnlineStatus.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
			associatedPropertyInfoOnlineStatus.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
			// The OnlineStatus icon is visible only while IsInOnlineDataView is false on the
			// owning application.
			associatedPropertyInfoOnlineStatus.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "OnlineStatus").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOnlineStatus);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_0 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_0);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoFunctionName_0 = 
				     new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "FunctionName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoFunctionName_0);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoInstanceName = 
				     new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "InstanceName").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoInstanceName);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_1 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_1);
			// Bind Out_0 decorator
			AssociatedPropertyInfo associatedPropertyInfoOutValue = 
				     new AssociatedPropertyInfo(FBMonBase.OutValueDomainPropertyId);
			// Out_0 and Out_1 use opposite filter values on FBMonBase.OutValue, so the shape
			// always shows exactly one of them.
			associatedPropertyInfoOutValue.FilteringValues.Add("False");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_0").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfoOutValue);
			// Bind Out_1 decorator
			AssociatedPropertyInfo associatedPropertyInfo = 
				     new AssociatedPropertyInfo(FBMonBase.OutValueDomainPropertyId);
			associatedPropertyInfo.FilteringValues.Add("True");
			ShapeElement.FindDecorator(ownerShape.Decorators, "Out_1").AssociateVisibilityWith(
				 ownerShape.Store,associatedPropertyInfo);
			// Bind associated domain class property to shape display
			AssociatedPropertyInfo associatedPropertyInfoOrderOfExecution_2 = 
				     new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
			ShapeElement.FindDecorator(ownerShape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(
				 ownerShape.Store,associatedPropertyInfoOrderOfExecution_2);
			}
			
			/// <summary>
			/// Finds the application whose IsInOnlineDataView drives this shape's OnlineStatus
			/// icon. The result is null for a non-FunctionBlockBase element, for a block with no
			/// network, or for a network with no application.
			/// </summary>
			public static DslModeling::ModelElement OnlineStatusVisibilityPresentationToDomain(DslDiagrams::PresentationElement presentation)
			{
				var fb = presentation.ModelElement as FunctionBlockBase;

				if (fb != null)
				{
					Network network = fb.Network;
					// Without a network, there is no path to an application, and the binding
					// receives null.
					if (network == null) return null;
					SafetyApplication safetyApp = network.SafetyApplication;
					if (safetyApp == null) return null;
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Given a changed element, lists the presentations to refresh: block shapes across all
			/// networks of a live application, every diagram in the store for a deleted one, and
			/// null for any non-SafetyApplication element.
			/// </summary>
			public static System.Collections.Generic.ICollection<DslDiagrams::PresentationElement> OnlineStatusVisibilityDomainToPresentation(DslModeling::ModelElement modelElement)
			{
				SafetyApplication safetyApplication = modelElement as SafetyApplication;

				if (safetyApplication != null)
				{
					// For a deleted application, whole diagrams are returned in place of the
					// shapes of individual blocks.
					if (safetyApplication.IsDeleted)
					{
						System.Collections.ObjectModel.ReadOnlyCollection<SafetyApplicationLanguageDiagram> all = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						SafetyApplicationLanguageDiagram[] toReturn = new SafetyApplicationLanguageDiagram[all.Count];
						all.CopyTo(toReturn, 0);
						return toReturn;
					}

					DslModeling::LinkedElementCollection<Network> networks = safetyApplication.Networks;

					System.Collections.Generic.List<FunctionBlockBase> fbList =
						new System.Collections.Generic.List<FunctionBlockBase>();

					// Gathers blocks network by network, so a block reached through two networks
					// would be listed twice.
					foreach (Network network in networks)
					{
						fbList.AddRange(network.FunctionBlockBases);
					}


					System.Collections.Generic.List<DslDiagrams::PresentationElement> fbPresentations =
						new System.Collections.Generic.List<DslDiagrams::PresentationElement>();

					foreach (DslModeling::ModelElement fb in fbList)
					{
						fbPresentations.AddRange(DslDiagrams::PresentationViewsSubject.GetPresentation(fb));
					}

					// An application with no networks, or with no drawn blocks, yields an empty
					// list rather than null.
					return fbPresentations;
				}

				// Any element that is not a SafetyApplication yields null.
				return null;
			}
			
			
			
		}
		#endregion
	}
	#endregion
}
