/*
 * Defines the abstract base of the FBAdvPosMon function block as a modeling domain class derived
 * from FunctionBlock, with two properties that each go through a single shared handler. OutValue
 * is calculated and read-only: each read takes it from the output port with ObjectIndex 1 and
 * gives false when that port is absent. ChannelFeedback is a ushort kept in a private field, not
 * in the store, and its handler's SetValue raises the store's change notifications around
 * SetChannelFeedbackValue. Besides updating the field, that method writes the value as text,
 * produced by FBChannelFeedbackModeToStringTypeConverter, into the Timing of parameter port 2, so
 * the port follows each change.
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
	#region AdvPosMon

	/// <summary>
	/// Abstract, so elements are created through a derived class. The attributes register it with
	/// the domain model and tie its display name and description to the model's resource file.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("df3a0431-5223-4e19-b11e-596d003907e3")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public abstract class FBAdvPosMonBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBAdvPosMon domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xdf3a0431, 0x5223, 0x4e19, 0xb1, 0x1e, 0x59, 0x6d, 0x00, 0x39, 0x07, 0xe3);

		/// <summary>
		/// FBAdvPosMon domain class constructor.
		/// </summary>
		protected FBAdvPosMonBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Property OutValue

		/// <summary>
		/// Domain Property id for 'OutValue'.
		/// Gets/sets the value of the OutValue property on a FBAdvPosMon instance.
		/// 
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0x8ae9fb0a, 0xa8d6, 0x4064, 0x8b, 0x0c, 0xc4, 0x76, 0xce, 0x22, 0x3c, 0xf3);

		/// <summary>
		/// Gets/sets the value of the OutValue property on a FBAdvPosMon instance.
		/// 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8ae9fb0a-a8d6-4064-8b0c-c476ce223cf3")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::System.ComponentModel.Browsable(false)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Same read path as ChannelFeedback: the getter goes through the handler, which
				// calls back into GetOutValueValue.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Read-only handler for the Calculated OutValue property; it defines GetValue only, so the
		/// store cannot write this property.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase, bool>
		{
			private OutValuePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.OutValueDomainPropertyId;
				}
			}

			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.OutValuePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.OutValuePropertyHandler();

			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
		}
		
		public bool GetOutValueValue()
		{
			OutPort aOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			// The null-conditional and null-coalescing operators together give false when no
			// output port has ObjectIndex 1, and that port's OutValue otherwise. With duplicate
			// indexes, the first port in OutPorts order wins.
			return aOutPort?.OutValue ?? false;
		}

		#endregion
		#region Property ChannelFeedback

		/// <summary>
		/// Domain Property id for ChannelFeedback.
		/// 
		/// </summary>
		public static readonly global::System.Guid ChannelFeedbackDomainPropertyId = new global::System.Guid(0xd995f71e, 0x00e9, 0x4815, 0x96, 0x8f, 0xf4, 0x89, 0xaa, 0xc3, 0x33, 0xb3);

		/// <summary>
		/// Gets/sets the value of the ChannelFeedback property on a FBAdvPosMon instance.
		/// 
		/// </summary>
		[global::System.ComponentModel.TypeConverter(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBChannelFeedbackModeToStringTypeConverter))]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("d995f71e-00e9-4815-968f-f489aac333b3")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon/ChannelFeedback.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon/ChannelFeedback.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon/ChannelFeedback.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public ushort ChannelFeedback
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The read returns the private field through the handler and
				// GetChannelFeedbackValue.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.ChannelFeedbackPropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler rather than straight to SetChannelFeedbackValue,
				// so the store is told about the change both before and after it happens.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.ChannelFeedbackPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for a CustomStorage property: the store holds no value of its own. GetValue and
		/// SetValue therefore reach the element's field through the public Get and Set methods
		/// below.
		/// </summary>
		internal sealed class ChannelFeedbackPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase, ushort>
		{
			private ChannelFeedbackPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.ChannelFeedbackDomainPropertyId;
				}
			}

			/// <summary>
			/// Single shared instance used by both accessors; the private constructor prevents
			/// others.
			/// </summary>
			public static readonly global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.ChannelFeedbackPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase.ChannelFeedbackPropertyHandler();

			public sealed override ushort GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetChannelFeedbackValue();
			}

			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonBase element, ushort newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read through GetValue, so both the comparison and the
				// notifications use the field's current contents.
				ushort oldValue = this.GetValue(element);
				// An equal value returns with no notification and no port update. For example,
				// setting 3 while the field already holds 3 does nothing.
				if ((newValue != oldValue))
				{
					// ValueChanging must come before the write and ValueChanged after it, so store
					// listeners see the old value first and then the new one.
					this.ValueChanging(element, oldValue, newValue);
					element.SetChannelFeedbackValue(newValue);
					// Passes the value read back after the write rather than newValue. Because the
					// field was just assigned, the two are equal here.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}
		}
		
		/// <summary>
		/// Backing field for ChannelFeedback. It starts at 0 unless it is set through the property
		/// or SetChannelFeedbackValue.
		/// </summary>
		private ushort mChannelFeedback;
		
		public ushort GetChannelFeedbackValue()
		{
			return mChannelFeedback;
		}
		
		/// <summary>
		/// Public, so calling it directly changes the field and port 2's Timing without the
		/// handler's ValueChanging and ValueChanged notifications.
		/// </summary>
		public void SetChannelFeedbackValue(ushort newValue)
		{
			// Same early exit as the handler: Timing is rewritten only when the value actually
			// changes, so setting an equal value leaves a stale Timing untouched.
			if (mChannelFeedback != newValue)
			{
				mChannelFeedback = newValue;
				// Only the first parameter port numbered 2 is updated. If the block has no such
				// port, the field still changes and nothing else happens.
				var paramPort = ParameterPorts.FirstOrDefault(i => i.PortNum == 2);
				if (paramPort != null)
				{
					// A new converter is built on every change. Its text form of the number is all
					// that Timing receives.
					var sch = new FBChannelFeedbackModeToStringTypeConverter();
					// For example, changing ChannelFeedback from 0 to 3 stores 3 in the field and
					// sets port 2's Timing to the converter's string for 3.
					paramPort.Timing = sch.ConvertToString(newValue);
				}
			}
		}

		#endregion
	}
	#endregion
}
