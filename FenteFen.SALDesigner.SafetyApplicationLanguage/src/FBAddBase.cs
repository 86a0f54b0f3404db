/*
 * Defines the abstract base of the FBAdd function block as a domain class of the Visual Studio
 * modeling framework, derived from AnalogFunctionBlock, with one read-only calculated property,
 * OutValue. Reading OutValue goes through a single shared handler, the same path the modeling
 * store uses for this property, and that handler asks the element itself for the value. The value
 * is never stored in this class: each read looks up the output port whose ObjectIndex is 1 and
 * returns that port's OutValue, or false when there is no such port.
 */
using System;
using System.Linq;
using System.ComponentModel;             //Needed for Browsable and ReadOnly attribute
using System.ComponentModel.Design;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Modeling;   //Needed for property attributes like DomainProperty
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region ADD

	/// <summary>
	/// Abstract, so elements are created through a derived class. The attributes register the class
	/// with the domain model under its id and tie its display name and description to the model's
	/// resource file.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f2abbbf4-58ac-4340-870c-cc820468c273")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public abstract class FBAddBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBAdd domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xf2abbbf4, 0x58ac, 0x4340, 0x87, 0x0c, 0xcc, 0x82, 0x04, 0x68, 0xc2, 0x73);

		/// <summary>
		/// FBAdd domain class constructor.
		/// </summary>
		protected FBAddBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Property OutValue

		/// <summary>
		/// Domain Property id for 'OutValue'.
		/// Gets/sets the value of the OutValue property on a FBAdd instance.
		/// 
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0x7bd82d58, 0xb7cf, 0x4270, 0x90, 0x16, 0x8c, 0x54, 0x6e, 0x4c, 0xa0, 0xd3);

		/// <summary>
		/// Gets/sets the value of the OutValue property on a FBAdd instance.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("7bd82d58-b7cf-4270-9016-8c546e4ca0d3")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdd/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::System.ComponentModel.Browsable(false)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The getter delegates to the handler instead of computing the value here, so
				// reads through the property and reads by the store follow one path.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Handler for a Calculated property: it implements only GetValue and no SetValue. This
		/// matches the property being marked ReadOnly and having no set accessor.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase, bool>
		{
			private OutValuePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase.OutValueDomainPropertyId;
				}
			}

			/// <summary>
			/// The single shared instance; the private constructor keeps other code from creating
			/// more.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase.OutValuePropertyHandler();

			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddBase element)
			{
				// A null element is rejected with ArgumentNullException before any port lookup is
				// tried.
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
		}
		
		public bool GetOutValueValue()
		{
			// Takes the first output port with ObjectIndex 1. If several ports share that index,
			// only the first in OutPorts order counts.
			OutPort aOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			// With no matching port, for example on a block that has no output ports yet, the
			// property reads as false instead of throwing.
			if(aOutPort == null)
			{
				return false;
			}
			return aOutPort.OutValue;
		}

		#endregion
	}
	#endregion
}
