#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationLanguageDiagramBase
	/// <summary>
	/// A diagram for showing ModelElements of type SafetyApplicationLanguage.
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		/// <summary>
		/// Called when Decorators are initialized on this type.
		/// </summary>
		/// <param name="sender">The object initializing the decorators of this type.</param>
		/// <param name="e">Arguments for the decorator initialization.</param>
		internal static class FBAndShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				
				// FunctionName
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				
				// InstanceName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				
				// IsInError
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, info);
				
				// IsInRun
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, info);
				
				// IsInSafe
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, info);
				
				// IsInStart
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// Out_0
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				
				// Out_1
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
				
				// state
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, info);
				
				// OnlineStatus
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
			}
			
			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="presentation">The PresentationElement from which to determine the domain element(s).</param>
			/// <returns>Collection of domain ModelElements or null.</returns>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
				if(functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					if(network == null)
					{
						return null;
					}
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = network.SafetyApplication;
					if(safetyApp == null)
					{
						return null;
					}
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="modelElement">The ModelElement from which to determine the presentation element(s).</param>
			/// <returns>Collection of presentation elements or null.</returns>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
				if(safetyApp != null)
				{
					System.Collections.Generic.List<FunctionBlockBase> functionBlockBases;
					if (safetyApp.IsDeleted)
					{
						var diagramList = modelElement.Store.ElementDirectory.FindElements<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram>(true);
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[] diagram = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[diagramList.Count];
						diagramList.CopyTo(diagram, 0);
						return diagram;
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> networks;
						networks = safetyApp.Networks;
						functionBlockBases = new System.Collections.Generic.List<FunctionBlockBase>();
						foreach (Network networkEl in networks)
						{
							functionBlockBases.AddRange(networkEl.FunctionBlockBases);
						}
						System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> presentationElements = new System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
						foreach (global::Microsoft.VisualStudio.Modeling.ModelElement modelElement1 in functionBlockBases )
						{
							presentationElements.AddRange(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(modelElement1));
						}
						return presentationElements;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Called when Decorators are initialized on this type.
		/// </summary>
		/// <param name="sender">The object initializing the decorators of this type.</param>
		/// <param name="e">Arguments for the decorator initialization.</param>
		internal static class FunctionBlockBaseShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
			}
		}
		/// <summary>
		/// Called when Decorators are initialized on this type.
		/// </summary>
		/// <param name="sender">The object initializing the decorators of this type.</param>
		/// <param name="e">Arguments for the decorator initialization.</param>
		internal static class FunctionBlockShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				FunctionBlockBaseShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
			}
		}
		/// <summary>
		/// Called when Decorators are initialized on this type.
		/// </summary>
		/// <param name="sender">The object initializing the decorators of this type.</param>
		/// <param name="e">Arguments for the decorator initialization.</param>
		internal static class FBConnShutdownShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				
				// IsInError
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, info);
				
				// IsInRun
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, info);
				
				// IsInSafe
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, info);
				
				// IsInStart
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// state
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, info);
				
				// OnlineStatus
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// FunctionName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				
				// InstanceName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				
				// Out_0
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				
				// Out_1
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
			}
			
			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="presentation">The PresentationElement from which to determine the domain element(s).</param>
			/// <returns>Collection of domain ModelElements or null.</returns>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
				if(functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					if(network == null)
					{
						return null;
					}
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = network.SafetyApplication;
					if(safetyApp == null)
					{
						return null;
					}
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="modelElement">The ModelElement from which to determine the presentation element(s).</param>
			/// <returns>Collection of presentation elements or null.</returns>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
				if(safetyApp != null)
				{
					System.Collections.Generic.List<FunctionBlockBase> functionBlockBases;
					if (safetyApp.IsDeleted)
					{
						var diagramList = modelElement.Store.ElementDirectory.FindElements<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram>(true);
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[] diagram = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[diagramList.Count];
						diagramList.CopyTo(diagram, 0);
						return diagram;
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> networks;
						networks = safetyApp.Networks;
						functionBlockBases = new System.Collections.Generic.List<FunctionBlockBase>();
						foreach (Network networkEl in networks)
						{
							functionBlockBases.AddRange(networkEl.FunctionBlockBases);
						}
						System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> presentationElements = new System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
						foreach (global::Microsoft.VisualStudio.Modeling.ModelElement modelElement1 in functionBlockBases )
						{
							presentationElements.AddRange(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(modelElement1));
						}
						return presentationElements;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Called when Decorators are initialized on this type.
		/// </summary>
		/// <param name="sender">The object initializing the decorators of this type.</param>
		/// <param name="e">Arguments for the decorator initialization.</param>
		internal static class FBDecoupleShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, global::System.EventArgs e)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = ((global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)(sender));
				
				// IsInError
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInErrorDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, info);
				
				// IsInRun
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInRunDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, info);
				
				// IsInSafe
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInSafeDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, info);
				
				// IsInStart
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.isInStartDomainPropertyId);
				info.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// state
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.stateDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, info);
				
				// OnlineStatus
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				info.PresentationDomainNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				info.DomainPresentationNavigator = new global::Microsoft.VisualStudio.Modeling.Diagrams.DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				info.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				
				// FunctionName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				
				// InstanceName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				
				// FunctionName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.FunctionNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				
				// InstanceName
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				
				// OrderOfExecutionNumber
				info = new global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
			}
			
			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="presentation">The PresentationElement from which to determine the domain element(s).</param>
			/// <returns>Collection of domain ModelElements or null.</returns>
			public static global::Microsoft.VisualStudio.Modeling.ModelElement OnlineStatusVisibilityPresentationToDomain(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBase = presentation.ModelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
				if(functionBlockBase != null)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = functionBlockBase.Network;
					if(network == null)
					{
						return null;
					}
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = network.SafetyApplication;
					if(safetyApp == null)
					{
						return null;
					}
					return safetyApp;
				}
				return null;
			}

			/// <summary>
			/// Converter for show online status
			/// </summary>
			/// <param name="modelElement">The ModelElement from which to determine the presentation element(s).</param>
			/// <returns>Collection of presentation elements or null.</returns>
			public static global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> OnlineStatusVisibilityDomainToPresentation(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApp = modelElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
				if(safetyApp != null)
				{
					System.Collections.Generic.List<FunctionBlockBase> functionBlockBases;
					if (safetyApp.IsDeleted)
					{
						var diagramList = modelElement.Store.ElementDirectory.FindElements<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram>(true);
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[] diagram = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram[diagramList.Count];
						diagramList.CopyTo(diagram, 0);
						return diagram;
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<Network> networks;
						networks = safetyApp.Networks;
						functionBlockBases = new System.Collections.Generic.List<FunctionBlockBase>();
						foreach (Network networkEl in networks)
						{
							functionBlockBases.AddRange(networkEl.FunctionBlockBases);
						}
						System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> presentationElements = new System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>();
						foreach (global::Microsoft.VisualStudio.Modeling.ModelElement modelElement1 in functionBlockBases )
						{
							presentationElements.AddRange(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(modelElement1));
						}
						return presentationElements;
					}
				}
				return null;
			}
		}
	}
	#endregion
}

#pragma warning restore 1591
