/*
 * Links the decorators on the user function block shape to domain properties, so that each
 * decorator's text or visibility follows the model element behind the shape.
 * OnDecoratorsInitialized sets up these links when a shape's decorators are created. The
 * OnlineStatus decorator depends on a property of the owning SafetyApplication rather than of the
 * block. Two navigator methods handle this: one walks from a shape to its block, then to the
 * block's Network and that Network's SafetyApplication, and the other walks from a
 * SafetyApplication back to the shapes of every block in its networks.
 * FBAdvPosMonShapeDecoratorMap holds its own domain-to-presentation navigator, built the same way.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationLanguageDiagramBase
	public
		abstract partial class SafetyApplicationLanguageDiagramBase : Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Shape Maps
	
		#region FBAdvPosMonShapeDecoratorMap class
	
		internal static partial class FBAdvPosMonShapeDecoratorMap
		{
			#region DisplayRules mapping
			/// <summary>
			/// Maps mofication of IsInOnlineDataView property of the SafetyApplication element to the value of the OnlineStatus decorator
			/// </summary>
			public static System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// The as-cast gives null for any element that is not a SafetyApplication, and that
				// case falls through to the final return null.
				SafetyApplication se = modelElement as SafetyApplication;
				if (se != null)
				{
					// A deleted application is not walked through its networks; instead every
					// diagram in the store is returned as the set of presentation elements to
					// refresh, with the true argument also matching subclasses of the diagram
					// type.
					if (se.IsDeleted)
					{
						System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram>(true);
						// Copying into a diagram array lets the result be returned as
						// ICollection<PresentationElement> through array covariance, because a
						// diagram is itself a presentation element.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[] result = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(result, 0);
						return result;
					}
					else
					{
						// Gathers every function block from every network of the application; an
						// application with no networks produces an empty list and so an empty
						// result.
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> Area = se.Networks;
						System.Collections.Generic.List<FunctionBlockBase> list = new System.Collections.Generic.List<FunctionBlockBase>();
						foreach (Network n in Area)
							list.AddRange(n.FunctionBlockBases);
						
						System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> p = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
						// A block can have several presentation elements, one per view showing it,
						// and all of them are collected so every affected shape is updated; a
						// block that is not drawn adds nothing.
						foreach(var item in list)
							p.AddRange(Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(item));
						
						return p;
					}
				}
				// Null is returned for elements of any other type.
				return null;
			}
			#endregion
		}
		
		#endregion
		#region UserFunctionBlockShapeDecoratorMap class
	
		/// <summary>
		/// Handles decorator initialization for UserFunctionBlockBaseShape and supplies the
		/// navigators used for the OnlineStatus decorator.
		/// </summary>
		internal static class UserFunctionBlockShapeDecoratorMap
		{
			#region InitializeResources methods
			/// <summary>
			/// DecoratorsInitialized event handler.  Associates decorators with properties for shape maps on shape UserFunctionBlockBaseShape
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				// The shared FunctionBlockBase handler runs first, so its associations are in
				// place before this shape adds its own.
				SafetyApplicationLanguageDiagramBase.FunctionBlockBaseShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The sender must be a ShapeElement, otherwise this cast throws; FindDecorator
				// below also expects every named decorator to exist on the shape.
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement = (Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;

				// Each of these four indicator decorators is shown only while its boolean
				// property's value matches the filtering value "True"; for example, IsInError set
				// to true shows the IsInError decorator, and false hides it.
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInError").AssociateVisibilityWith(shapeElement.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInRun").AssociateVisibilityWith(shapeElement.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInSafe").AssociateVisibilityWith(shapeElement.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "IsInStart").AssociateVisibilityWith(shapeElement.Store, propertyInfo);
				// No filtering value is added because this is a value association: the decorator
				// displays the state property's value instead of being shown or hidden.
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "state").AssociateValueWith(shapeElement.Store, propertyInfo);
				// IsInOnlineDataView belongs to the SafetyApplication, not to the block under the
				// shape. The presentation-to-domain navigator finds the element to read the
				// property from, and the domain-to-presentation navigator finds which shapes to
				// update when the property changes.
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				propertyInfo.PresentationDomainNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				propertyInfo.DomainPresentationNavigator = new Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				// With the filter "False", OnlineStatus is visible only while the application is
				// not in the online data view; switching the property to true hides it on the
				// shapes of all the application's blocks.
				propertyInfo.FilteringValues.Add("False");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "OnlineStatus")
					.AssociateVisibilityWith(
					shapeElement.Store,
					propertyInfo);
				// UserFunctionName is declared on UserFunctionBlockBase rather than
				// FunctionBlockBase, so this association relies on the shape presenting a user
				// function block.
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.UserFunctionNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "FunctionName").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "UserOrderOfExecutionNumber").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "InstanceName").AssociateValueWith(shapeElement.Store, propertyInfo);
				// The library icon is shown only for blocks whose IsFromLibrary value is true.
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.IsFromLibraryDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shapeElement.Decorators, "LibraryIcon").AssociateVisibilityWith(shapeElement.Store, propertyInfo);
			}			
			#endregion
			#region DisplayRules mapping
			/// <summary>
			/// Maps mofication of IsInOnlineDataView property of the SafetyApplication element to the value of the OnlineStatus decorator
			/// </summary>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				// Null is returned when the shape's element is not a FunctionBlockBase, when the
				// block has no Network, or when the Network has no SafetyApplication; in each case
				// there is no application to read IsInOnlineDataView from.
				FunctionBlockBase x = presentation.ModelElement as FunctionBlockBase;
				
				if(x != null){
					Network n = x.Network;
					if(n == null)
						return null;
					
					SafetyApplication se = n.SafetyApplication;
					if(se == null)
						return null;
					return se;
				}
				return null;
			}
			/// <summary>
			/// Maps mofication of IsInOnlineDataView property of the SafetyApplication element to the value of the OnlineStatus decorator
			/// </summary>
			public static System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				// Works the same way as
				// FBAdvPosMonShapeDecoratorMap.OnlineStatusVisibilityDomainToPresentation: it
				// returns all diagrams for a deleted application, the shapes of every block in its
				// networks otherwise, and null for any element that is not a SafetyApplication.
				SafetyApplication se = modelElement as SafetyApplication;
				if (se != null)
				{
					if (se.IsDeleted)
					{
						System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram>(true);
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[] result = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(result, 0);
						return result;
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> Area = se.Networks;
						System.Collections.Generic.List<FunctionBlockBase> list = new System.Collections.Generic.List<FunctionBlockBase>();
						foreach (Network n in Area)
							list.AddRange(n.FunctionBlockBases);
						
						System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> p = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
						foreach(var item in list)
							p.AddRange(Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(item));
						
						return p;
					}
				}
				return null;
			}
			#endregion
		}
		
		#endregion
		#endregion
	}
	#endregion // SafetyApplicationLanguageDiagramBase
}
