/*
 * Binds the text and indicator decorators of three function-block shapes to domain properties, so
 * the diagram redraws them as the model changes. Each nested map has an OnDecoratorsInitialized
 * handler that receives the shape as sender. It first runs the shared
 * FunctionBlockShapeDecoratorMap setup, then looks decorators up by name and attaches either a
 * value binding, where the shown text follows a property, or a visibility binding, where the
 * decorator shows only for listed values. Output indicators come in pairs that watch one boolean
 * property with opposite filters. The online-status indicator reads a property of the owning
 * SafetyApplication rather than of the block, so navigator methods map a shape to that application
 * and map a changed application back to the shapes that must refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Diagram class for the SafetyApplicationLanguage doman-specific language.
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Element/ShapeDecoratorMaps
		/// <summary>
		/// Decorator setup for FBXor shapes, which carry sixteen output indicators, Out_0 to
		/// Out_15, driven by eight paired properties.
		/// </summary>
		internal static class FBXorShapeDecoratorMap
		{
			/// <summary>
			/// Works only after the shape's decorators exist, since every FindDecorator call below
			/// searches shape.Decorators. The sender is cast to ShapeElement, so a sender of any
			/// other type throws InvalidCastException.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared function-block bindings are applied first, and the block-specific
				// bindings follow for the same shape and store.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// The shape gives both the decorator list to search and the Store that each
				// binding is attached to.
				ShapeElement shape = (ShapeElement)sender;

				// A fresh AssociatedPropertyInfo is created for every binding, so filtering values
				// added for one decorator never carry over to the next.
				AssociatedPropertyInfo associatedPropertyInfo;


				// isInError
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				// With True as the only filtering value, IsInError is drawn only while isInError
				// is True and is hidden otherwise. IsInRun, IsInSafe and IsInStart below follow
				// the same pattern with their own properties.
				associatedPropertyInfo.FilteringValues.Add("True");
				// FindDecorator looks the decorator up by name, so this string has to match a
				// decorator defined for the shape.
				ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInRun
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInSafe
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInStart
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// OrderOfExecutionNumber
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				// A value binding takes no filtering values; the decorator's text simply follows
				// DisplayOrderOfExecution.
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// State
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				// This decorator is looked up as lowercase "state", unlike the capitalised names
				// around it, so the name here and on the shape must stay identical.
				ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// OnlineStatus
				associatedPropertyInfo = new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				// IsInOnlineDataView lives on the SafetyApplication, not on the block, so this
				// navigator tells the binding how to reach that application from the shape's
				// block.
				associatedPropertyInfo.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				// The reverse navigator answers which shapes to re-evaluate when the application's
				// IsInOnlineDataView changes.
				associatedPropertyInfo.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				// Filtering on False shows OnlineStatus only while the application is not in
				// online data view, and hides it once that view is active.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// FunctionName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// FunctionName comes from FunctionBlock, while InstanceName below comes from
				// FunctionBlockBase.
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// InstanceName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// FBXorBase.OutValue_0
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_01DomainPropertyId);
				// Out_0 and Out_1 watch the same OutValue_01 property with opposite filters. False
				// shows Out_0 and True shows Out_1, so for either value exactly one of the pair is
				// drawn.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FunctionName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// InstanceName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// FBXorBase.OutValue_0
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_01DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_1
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_01DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_2
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_23DomainPropertyId);
				// Same pairing for the next property: with OutValue_23 set to True, Out_2 (filter
				// False) is hidden and Out_3 (filter True) is shown.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_2").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_3
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_23DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_3").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_4
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_45DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_4").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_5
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_45DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_5").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_6
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_67DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_6").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_7
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_67DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_7").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_8
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_89DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_8").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_9
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_89DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_9").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_10
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1011DomainPropertyId);
				// The property name joins both indices, so OutValue_1011 drives Out_10 on False
				// and Out_11 on True.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_10").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_11
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1011DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_11").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_12
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1213DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_12").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_13
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1213DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_13").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_14
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1415DomainPropertyId);
				// The last pair: OutValue_1415 False shows Out_14, and True shows Out_15.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_14").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBXorBase.OutValue_15
				associatedPropertyInfo = new AssociatedPropertyInfo(FBXorBase.OutValue_1415DomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_15").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
			}
			#region Navigators
			#region OnlineStatus
			/// <summary>
			/// Finds the SafetyApplication whose IsInOnlineDataView the OnlineStatus decorator
			/// reflects, by walking from the shape's model element to its Network and then to that
			/// network's SafetyApplication.
			/// </summary>
			public static ModelElement OnlineStatusVisibilityPresentationToDomain(PresentationElement presentation)
			{
				// The as-cast yields null for any element that is not a FunctionBlockBase, which
				// falls through to the final return null.
				FunctionBlockBase functionBlock = presentation.ModelElement as FunctionBlockBase;
				if(functionBlock != null)
				{
					// A block that belongs to no network, or a network with no application, ends
					// the walk with null instead of dereferencing a missing link.
					Network network = functionBlock.Network;
					if(network == null)
					{
						return null;
					}
					SafetyApplication safetyApplication = network.SafetyApplication;
					if(safetyApplication == null)
					{
						return null;
					}
					return safetyApplication;
				}
				return null;
			}

			/// <summary>
			/// Inverse of the navigator above: given the application whose property changed,
			/// returns the presentation elements whose OnlineStatus visibility must be
			/// re-evaluated. Any element that is not a SafetyApplication yields null.
			/// </summary>
			public static ICollection<PresentationElement> OnlineStatusVisibilityDomainToPresentation(ModelElement modelElement)
			{
				// if connection to runtime has been lost, the diagram should be recreated
				SafetyApplication safetyApplication = modelElement as SafetyApplication;
				if(safetyApplication != null)
				{
					// For a deleted application, the code does not walk its networks. It returns
					// every SafetyApplicationLanguageDiagram in the store, so whole diagrams are
					// refreshed rather than single shapes.
					if(safetyApplication.IsDeleted)
					{
						// Passing true to FindElements also includes elements of types derived
						// from SafetyApplicationLanguageDiagram.
						ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						// The diagrams are copied into an array because the array converts to
						// ICollection<PresentationElement> through array covariance, which the
						// read-only collection of diagrams does not.
						SafetyApplicationLanguageDiagram[] arr = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(arr, 0);
						return arr;
					}
					// Collects the blocks of every network first and then their shapes. For
					// example, two networks with three blocks each give six blocks, and if each
					// block appears once, the result holds six shapes.
					LinkedElementCollection<Network> networks = safetyApplication.Networks;
					List<FunctionBlockBase> functionBlocks = new List<FunctionBlockBase>();
					foreach(Network network in networks)
					{
						functionBlocks.AddRange(network.FunctionBlockBases);
					}
					List<PresentationElement> ps = new List<PresentationElement>();
					foreach(ModelElement me in functionBlocks)
					{
						// A block shown in several places contributes one presentation element per
						// view, and a block with no shape contributes none.
						ps.AddRange(PresentationViewsSubject.GetPresentation(me));
					}
					// An application with no networks or no blocks yields an empty list rather
					// than null.
					return ps;
				}
				return null;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Decorator setup for FBTon2 shapes, with the same status, name and online indicators as
		/// the FBXor map but a single output property shown through the Out_0 and Out_1 pair.
		/// </summary>
		internal static class FBTon2ShapeDecoratorMap
		{
			/// <summary>
			/// Same contract as the FBXor handler: the sender must be the ShapeElement whose
			/// decorators already exist, and the shared function-block setup runs first.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;

				AssociatedPropertyInfo associatedPropertyInfo;


				// isInError
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				// Each state indicator is shown only while its own flag is True, so several of
				// them can be visible at once if several flags are set.
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInRun
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInSafe
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInStart
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// State
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// OnlineStatus
				associatedPropertyInfo = new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				// This class has its own copies of the online-status navigators, with the same
				// walk from block to network to SafetyApplication as in the FBXor map.
				associatedPropertyInfo.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				associatedPropertyInfo.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// Out
				associatedPropertyInfo = new AssociatedPropertyInfo(FBTon2Base.OutValueDomainPropertyId);
				// OutValue False shows Out_0 and True shows Out_1, so the pair works as one
				// two-state output indicator.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// Out
				associatedPropertyInfo = new AssociatedPropertyInfo(FBTon2Base.OutValueDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// FunctionName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// InstanceName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// OrderOfExecutionNumber
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				// As in the FBXor map, the execution-order decorator shows DisplayOrderOfExecution
				// rather than OrderOfExecution.
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedPropertyInfo);
			}

			#region Navigators
			#region OnlineStatus
			/// <summary>
			/// Same walk as the FBXor version: the block, then its Network, then that network's
			/// SafetyApplication, returning null as soon as a link is missing or the element is not
			/// a FunctionBlockBase.
			/// </summary>
			public static ModelElement OnlineStatusVisibilityPresentationToDomain(PresentationElement presentation)
			{
				FunctionBlockBase functionBlock = presentation.ModelElement as FunctionBlockBase;
				if(functionBlock != null)
				{
					Network network = functionBlock.Network;
					if(network == null)
					{
						return null;
					}
					SafetyApplication safetyApplication = network.SafetyApplication;
					if(safetyApplication == null)
					{
						return null;
					}
					return safetyApplication;
				}
				return null;
			}

			/// <summary>
			/// Same reverse mapping as in the FBXor map: every diagram in the store when the
			/// application is deleted, otherwise the shapes of every block in every network of the
			/// application, and null for other element types.
			/// </summary>
			public static ICollection<PresentationElement> OnlineStatusVisibilityDomainToPresentation(ModelElement modelElement)
			{
				// if connection to runtime has been lost, the diagram should be recreated
				SafetyApplication safetyApplication = modelElement as SafetyApplication;
				if(safetyApplication != null)
				{
					if(safetyApplication.IsDeleted)
					{
						ReadOnlyCollection<SafetyApplicationLanguageDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>(true);
						SafetyApplicationLanguageDiagram[] arr = new SafetyApplicationLanguageDiagram[diagrams.Count];
						diagrams.CopyTo(arr, 0);
						return arr;
					}
					LinkedElementCollection<Network> networks = safetyApplication.Networks;
					List<FunctionBlockBase> functionBlocks = new List<FunctionBlockBase>();
					foreach(Network network in networks)
					{
						// Blocks are gathered across all networks before any shape lookup, so each
						// block's presentations are fetched once.
						functionBlocks.AddRange(network.FunctionBlockBases);
					}
					List<PresentationElement> ps = new List<PresentationElement>();
					foreach(ModelElement me in functionBlocks)
					{
						ps.AddRange(PresentationViewsSubject.GetPresentation(me));
					}
					return ps;
				}
				return null;
			}
			#endregion
			#endregion
		}

		internal static partial class FBAdvPosMonShapeDecoratorMap
		{
			/// <summary>
			/// Binds the status, name, online and output decorators of FBAdvPosMon shapes after the
			/// shared function-block setup has run on the same sender.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared setup receives the original sender and event arguments unchanged.
				FunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;

				AssociatedPropertyInfo associatedPropertyInfo;


				// isInError
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInErrorDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInError").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInRun
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInRunDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInRun").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInSafe
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInSafeDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInSafe").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// isInStart
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.isInStartDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "IsInStart").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// State
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.stateDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "state").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// OnlineStatus
				associatedPropertyInfo = new AssociatedPropertyInfo(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
				// Both navigator directions are set, so the binding can find the application from
				// a shape and the affected shapes from a changed application.
				associatedPropertyInfo.PresentationDomainNavigator = new PresentationDomainNavigator(OnlineStatusVisibilityPresentationToDomain);
				associatedPropertyInfo.DomainPresentationNavigator = new DomainPresentationNavigator(OnlineStatusVisibilityDomainToPresentation);
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "OnlineStatus").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// FunctionName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// InstanceName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// FBAdvPosMonBase.OutValue
				associatedPropertyInfo = new AssociatedPropertyInfo(FBAdvPosMonBase.OutValueDomainPropertyId);
				// OutValue False shows Out_0 and True shows Out_1, giving one visible output
				// indicator for either value.
				associatedPropertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);
            
				// FBAdvPosMonBase.OutValue
				associatedPropertyInfo = new AssociatedPropertyInfo(FBAdvPosMonBase.OutValueDomainPropertyId);
				associatedPropertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedPropertyInfo);

				// OrderOfExecutionNumber
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.OrderOfExecutionDomainPropertyId);
				// This map binds OrderOfExecutionNumber to OrderOfExecution, while the FBXor and
				// FBTon2 maps bind it to DisplayOrderOfExecution.
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// FunctionName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// InstanceName
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedPropertyInfo);

				// OrderOfExecutionNumber
				associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.OrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedPropertyInfo);
			}

			#region Navigators
			#region OnlineStatus
			/// <summary>
			/// Returns the SafetyApplication reached through the block's Network, from which the
			/// OnlineStatus visibility binding reads IsInOnlineDataView. It returns null when the
			/// element is not a FunctionBlockBase or when either link is missing.
			/// </summary>
			public static ModelElement OnlineStatusVisibilityPresentationToDomain(PresentationElement presentation)
			{
				FunctionBlockBase functionBlock = presentation.ModelElement as FunctionBlockBase;
				if(functionBlock != null)
				{
					// A block with no network has no application to read from, so the method stops
					// here with null.
					Network network = functionBlock.Network;
					if(network == null)
					{
						return null;
					}
					// Both null checks return null, so callers get either a real SafetyApplication
					// or null, never a partly resolved element.
					SafetyApplication safetyApplication = network.SafetyApplication;
					if(safetyApplication == null)
					{
						return null;
					}
					return safetyApplication;
				}
				return null;
			}
			#endregion
			#endregion
		}
		#endregion // Element/ShapeDecoratorMaps
	}
}
