using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBMulBase class

	/// <summary>
	/// The FBMul capable to perform a multiplication with two integer values. 
	/// </summary>
	/// <remarks>
	/// The connected <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"/> differ in their arity:<br />
	/// 1. The <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul"> FBMul</see> will try to multiply the values of all the connected <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"> InPorts</see>, which have an index in the range of 1 to 127.<br />
	/// 2. The <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul"> FBMul </see>  will try to multiply the value of the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"> InPort</see>, which is connceted to the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.SourcePort"> SourcePort</see> with the index 255.<br />
	/// <br />
	/// (a.k.a. multiplier)<br />
	/// Possible value ranges:<br />
	/// WORD: from 0 to 65535<br />
	/// INT: from -32768 to 32767<br />
	/// <br />
	/// Compatible analogue formats: WORD, INT<br />
	/// <br />
	/// Corresponding IEC 61131-3 block: MUL<br />
	/// Corresponding document: Software Safety Integrity Level 3 ::: Input and Logic Devices::: ESTOP ::: Chapter 9.5.2.3 MUL; Version: 1.2.0
	/// </remarks>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("23b9323e-c944-4afe-9126-16a7d229c638")]
	public abstract class FBMulBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// Gets the output value of the out port with index 1.
		/// </summary>
		public bool GetOutValueValue()
		{
			// The multiply block reports the value of its out port with index 1. FirstOrDefault
			// takes the first match, so if two ports share index 1, only the first one in OutPorts
			// counts.
			OutPort outPort = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			if (outPort == null)
			{
				// Returning false without a matching port means OutValue can always be read, even
				// for a block with no outputs.
				return false;
			}
			return outPort.OutValue;
		}
		#region Constructor
		/// <summary>
		/// Initializes a new instance of FBMulBase.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at creation time.</param>
		protected FBMulBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Properties

		#region OutValue domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty OutValue.
		/// </summary>
		/// <value>The value of the OutValue property. This property is read only.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMul/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		[DomainObjectId("5f96d975-36cb-403e-be4c-b40311a57c2d")]
		public bool OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// OutValue is a calculated property with no storage. Every read goes to the
				// primary output port again, so it always reflects the current port state.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBMulBase, bool>
		{
			private OutValuePropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBMulBase.OutValueDomainPropertyId; }
			}
			/// <summary>
			/// The handler is a shared singleton and holds no state per element. The element is
			/// passed in on each call, and a null element throws.
			/// </summary>
			public sealed override bool GetValue(FBMulBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			/// <summary>
			/// One shared instance serves every element, because the handler keeps no state per
			/// element.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion
		#region Public, Static, TypeDescriptor fields
		/// <summary>
		/// Domain Class Id for class FBMul. 
		/// This field is public and constant.
		/// You can use it if you need a strongly typed Id instead of calling FBMul.DomainClassId which is not strongly typed.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly Guid DomainClassId = new Guid(0x23b9323e, 0xc944, 0x4afe, 0x91, 0x26, 0x16, 0xa7, 0xd2, 0x29, 0xc6, 0x38);

		/// <summary>
		/// DomainProperty Id for DomainProperty OutValue. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBMul.OutValueDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x5f96d975, 0x36cb, 0x403e, 0xbe, 0x4c, 0xb4, 0x03, 0x11, 0xa5, 0x7c, 0x2d);
		#endregion
	}
	#endregion
	#region FBScalingBase class

	/// <summary>
	/// The FBScaling capable to perform a multiplication and division with two integer values. 
	/// </summary>
	/// <remarks>
	/// FBScaling calculates the result of a formula with two operations and automatically adapts to the desired output format (<see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort16">OutPort16</see>, <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortDate">OutPortDate</see>, <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortDint">OutPortDint</see>, <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortDword">OutPortDword</see>, <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortInt">OutPortInt</see>, <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortTimeOfDay">OutPortTimeOfDay</see>):<br />
	/// (Value 1 * Value 2) / Value 3<br />
	/// or<br />
	/// (Value 1 / Value 3) * Value 2<br />
	/// <br />
	/// Precise terms of these values depends on the connected <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort">InPorts</see>:<br />
	/// <br />
	/// Value x is the value of the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.SourcePort"> SourcePort</see>, connected to the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"> InPort</see> with  x as index.<br />
	/// 1. <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPortF"> InPortF</see>s input value<br />
	/// 2. <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPortX"> InPortX</see>s input value<br />
	/// 3. <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPortY"> InPortY</see>s input value<br />
	/// <br />
	/// It is possible to control which multiplication and division rounding method should be applied by changing the properties of FBScaling (e.g. DivisionRounding, RoundValue, RoundingMode, etc.).<br />
	/// <br />
	/// Corresponding IEC 61131-3 block: SCALING<br />
	/// Corresponding document: Software Safety Integrity Level 3 ::: Input and Logic Devices::: ESTOP ::: Chapter 9.3.1.4 SCALING; Version: 1.2.0
	/// Corresponding document: Software Safety Integrity Level 3 ::: Input and Logic Devices::: ESTOP ::: Chapter 9.11.1 RoundingModes; Version: 1.2.0
	/// </remarks>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("38b5577d-9539-4dbf-b3d2-4b4ca0719bae")]
	public abstract class FBScalingBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// The parameter port ids the print layout moves ports by. The ids are in no file, so the
		/// values stand apart from the port numbers the block's ports hold and move no port.
		/// </summary>
		public static class enumFBScaling
		{
			public enum FSV_PortID
			{
				FSV_P_sensor = 1000,
				FSV_P_proofTest = 1001,
			}
		}

		/// <summary>
		/// Gets the output value of the out port with index 16.
		/// </summary>
		public bool GetOutValueValue()
		{
			// The scaling block reads its result from the out port with index 16, not index 1 as
			// the multiply and subtract blocks do. The number must match the index of the scaling
			// block's primary output port, or this method will always fall back to false.
			OutPort outPort = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 16);
			if (outPort == null)
			{
				// A block whose primary output port is missing or not yet created reports false
				// instead of throwing. This keeps the calculated OutValue readable while the
				// element is still being built or is only partly connected.
				return false;
			}
			return outPort.OutValue;
		}
		public void SetDivisionRounding_FloorValue(bool newValue)
		{
			bool oldValue = GetDivisionRounding_FloorValue();
			// The store check stops these setters from writing during undo, redo or rollback. In
			// those phases the store restores DivisionRounding itself. A write made here would add
			// a new change in the middle of that replay.
			if (newValue != oldValue && !this.Store.InUndoRedoOrRollback)
			{
				// DivisionRounding works as a three-way choice: 0 = floor, 1 = ceil, 2 = round.
				// Only a request that differs from the current flag reaches this line, and it
				// always selects floor. Setting the flag to false while it is true writes 0 again,
				// so nothing changes. For example, if the value is 0 and false is requested, it
				// stays 0. A choice is cleared only by selecting another one.
				this.DivisionRounding = 0;
			}
		}
		public bool GetDivisionRounding_FloorValue()
		{
			// The boolean views are derived from DivisionRounding, so at most one of floor, ceil
			// and round reads true. A stored value outside 0..2 makes all three read false.
			return this.DivisionRounding == 0;
		}
		public void SetDivisionRounding_CeilValue(bool newValue)
		{
			bool oldValue = GetDivisionRounding_CeilValue();
			// This follows the same rule as the floor setter. A differing request always selects
			// ceil (1). Asking for false while ceil is active leaves DivisionRounding at 1.
			if (newValue != oldValue && !this.Store.InUndoRedoOrRollback)
			{
				this.DivisionRounding = 1;
			}
		}
		public bool GetDivisionRounding_CeilValue()
		{
			return this.DivisionRounding == 1;
		}
		public void SetDivisionRounding_RoundValue(bool newValue)
		{
			bool oldValue = GetDivisionRounding_RoundValue();
			// This follows the same rule as the floor setter. A differing request always selects
			// round (2). Asking for false while round is active leaves DivisionRounding at 2.
			if (newValue != oldValue && !this.Store.InUndoRedoOrRollback)
			{
				this.DivisionRounding = 2;
			}
		}
		public bool GetDivisionRounding_RoundValue()
		{
			return this.DivisionRounding == 2;
		}
		#region Constructor
		/// <summary>
		/// Initializes a new instance of FBScalingBase.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at creation time.</param>
		protected FBScalingBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Properties
		/// <summary>
		/// The field starts at 2, which means round. This must stay equal to DefaultValue(2) on
		/// DivisionRounding. If they differ, a freshly created block would not match what the
		/// property grid shows as the default, and serialization would handle the default value
		/// differently.
		/// </summary>
		private int divisionRoundingPropertyStorage = 2;
		#region OutValue domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty OutValue.
		/// </summary>
		/// <value>The value of the OutValue property. This property is read only.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		[DomainObjectId("7e2f68d9-d4c6-425b-aade-15ceb27ffa6e")]
		public bool OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// This read is calculated and has no storage. It reflects the out port with index
				// 16 at the time of the call.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBScalingBase, bool>
		{
			private OutValuePropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.OutValueDomainPropertyId; }
			}
			/// <summary>
			/// This handler holds no state per element, and null is rejected. The result comes only
			/// from GetOutValueValue.
			/// </summary>
			public sealed override bool GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#region DivisionRounding domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty DivisionRounding.
		/// </summary>
		/// <value>The value of the DivisionRounding property.</value>
		[TypeConverterAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRoundingModeToStringTypeConverter))]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(2)]
		[DomainObjectId("51f4f942-9f54-4d31-94f7-7e5efc93ebe4")]
		public int DivisionRounding
		{
			[DebuggerStepThrough]
			get
			{
				// The getter reads the field directly and skips the handler. Only writes go
				// through the handler, so only writes raise change events and record undo.
				return this.divisionRoundingPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Every write goes through the handler, so that the change events and the notices
				// for the three rounding flags are raised.
				DivisionRoundingPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class DivisionRoundingPropertyHandler : DomainPropertyValueHandler<FBScalingBase, int>
		{
			private DivisionRoundingPropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.DivisionRoundingDomainPropertyId; }
			}
			public sealed override int GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The handler reads the private field itself, so GetValue gives the same result as
				// the property getter.
				return element.divisionRoundingPropertyStorage;
			}
			public sealed override void SetValue(FBScalingBase element, int newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The value is compared first, so writing the same value raises no ValueChanging
				// or ValueChanged events and records no change in the transaction.
				int oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is written and ValueChanged runs after
					// it. The store uses this order to record the old and new values for undo and
					// to notify rules and the diagram. Swapping or skipping either call would
					// break that.
					ValueChanging(element, oldValue, newValue);
					element.divisionRoundingPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// The floor, ceil and round flags have no storage of their own; each one is computed
			/// from DivisionRounding. When DivisionRounding changes, this handler sends a change
			/// notice for each of the three flags. Without it, property views and rules that watch
			/// those flags would keep showing stale values.
			/// </summary>
			protected override void OnValueChanged(FBScalingBase element, int oldValue, int newValue)
			{
				base.OnValueChanged(element, oldValue, newValue);
				// The base handler can be called with equal values, so this check stops three
				// needless notifications in that case.
				if (oldValue != newValue)
				{
					// FindDomainProperty looks up each flag by its Id. All three Ids are declared
					// on this class, so the lookups depend on the domain model registering these
					// properties.
					element.Store.DomainDataDirectory.FindDomainProperty(DivisionRounding_FloorDomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(DivisionRounding_CeilDomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(DivisionRounding_RoundDomainPropertyId).NotifyValueChange(element);
				}
			}
			/// <summary>
			/// This is a single shared instance. OnValueChanged runs for every element that uses
			/// it.
			/// </summary>
			public static readonly DivisionRoundingPropertyHandler Instance = new DivisionRoundingPropertyHandler();
		}
		#endregion
		#region DivisionRounding_Floor domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty DivisionRounding_Floor.
		/// </summary>
		/// <value>The value of the DivisionRounding_Floor property.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Floor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Floor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
		[DomainObjectId("48e12f78-f1bc-4a59-abc7-38598ba65a14")]
		public bool DivisionRounding_Floor
		{
			[DebuggerStepThrough]
			get
			{
				// The flag has custom storage. Its value is always derived from DivisionRounding
				// and is never stored on its own.
				return DivisionRounding_FloorPropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				// Writing the flag can change DivisionRounding. A false request is a no-op, as the
				// setter shows.
				DivisionRounding_FloorPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class DivisionRounding_FloorPropertyHandler : DomainPropertyValueHandler<FBScalingBase, bool>
		{
			private DivisionRounding_FloorPropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.DivisionRounding_FloorDomainPropertyId; }
			}
			public sealed override bool GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// This returns true only when DivisionRounding is 0.
				return element.GetDivisionRounding_FloorValue();
			}
			public sealed override void SetValue(FBScalingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The old value is read through the derived getter, so the comparison is made
				// against DivisionRounding as it stands now, not against a cached flag.
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// Writing the flag goes through DivisionRounding. That raises the
					// DivisionRounding change events and, through its OnValueChanged, notices for
					// all three flags. These all happen inside the ValueChanging/ValueChanged pair
					// for this flag.
					element.SetDivisionRounding_FloorValue(newValue);
					// The new value passed to ValueChanged is read again instead of using
					// newValue. A request for false can leave the flag true, as the setter above
					// shows, so only a fresh read reports what is actually stored.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
			public static readonly DivisionRounding_FloorPropertyHandler Instance = new DivisionRounding_FloorPropertyHandler();
		}
		#endregion
		#region DivisionRounding_Ceil domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty DivisionRounding_Ceil.
		/// </summary>
		/// <value>The value of the DivisionRounding_Ceil property.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Ceil.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Ceil.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
		[DomainObjectId("ec67aeb6-5bf5-42eb-8eff-f5396baac969")]
		public bool DivisionRounding_Ceil
		{
			[DebuggerStepThrough]
			get
			{
				return DivisionRounding_CeilPropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				DivisionRounding_CeilPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class DivisionRounding_CeilPropertyHandler : DomainPropertyValueHandler<FBScalingBase, bool>
		{
			private DivisionRounding_CeilPropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.DivisionRounding_CeilDomainPropertyId; }
			}
			public sealed override bool GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// This returns true only when DivisionRounding is 1.
				return element.GetDivisionRounding_CeilValue();
			}
			public sealed override void SetValue(FBScalingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetDivisionRounding_CeilValue(newValue);
					// The flag is read again after writing, for the same reason as for floor. A
					// request for false can leave ceil selected.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
			public static readonly DivisionRounding_CeilPropertyHandler Instance = new DivisionRounding_CeilPropertyHandler();
		}
		#endregion
		#region DivisionRounding_Round domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty DivisionRounding_Round.
		/// </summary>
		/// <value>The value of the DivisionRounding_Round property.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Round.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/DivisionRounding_Round.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
		[DomainObjectId("0d5cde6f-a623-4708-a309-a388d54eef0f")]
		public bool DivisionRounding_Round
		{
			[DebuggerStepThrough]
			get
			{
				return DivisionRounding_RoundPropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				DivisionRounding_RoundPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class DivisionRounding_RoundPropertyHandler : DomainPropertyValueHandler<FBScalingBase, bool>
		{
			private DivisionRounding_RoundPropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.DivisionRounding_RoundDomainPropertyId; }
			}
			public sealed override bool GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// This returns true only when DivisionRounding is 2.
				return element.GetDivisionRounding_RoundValue();
			}
			public sealed override void SetValue(FBScalingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetDivisionRounding_RoundValue(newValue);
					// The flag is read again after writing, for the same reason as for floor. A
					// request for false can leave round selected.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
			public static readonly DivisionRounding_RoundPropertyHandler Instance = new DivisionRounding_RoundPropertyHandler();
		}
		#endregion
		/// <summary>
		/// The field starts as true, so the multiplication is done before the division: (Value 1 *
		/// Value 2) / Value 3. It must stay equal to DefaultValue(true) on MultiplicationFirst.
		/// With integers the order changes the result. For example, with 7, 3 and 2, multiplying
		/// first gives 21 / 2, which is 10 when floored. Dividing first gives 7 / 2 = 3 when
		/// floored, times 3 = 9.
		/// </summary>
		private bool multiplicationFirstPropertyStorage = true;
		#region MultiplicationFirst domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty MultiplicationFirst.
		/// </summary>
		/// <value>The value of the MultiplicationFirst property.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/MultiplicationFirst.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/MultiplicationFirst.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScaling/MultiplicationFirst.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(true)]
		[DomainObjectId("458b693f-29ee-4a09-b716-db7900cebb57")]
		public bool MultiplicationFirst
		{
			[DebuggerStepThrough]
			get
			{
				// As with DivisionRounding, reads skip the handler and writes go through it.
				return this.multiplicationFirstPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				MultiplicationFirstPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class MultiplicationFirstPropertyHandler : DomainPropertyValueHandler<FBScalingBase, bool>
		{
			private MultiplicationFirstPropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBScalingBase.MultiplicationFirstDomainPropertyId; }
			}
			public sealed override bool GetValue(FBScalingBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// This reads the private field directly, so it matches the property getter.
				return element.multiplicationFirstPropertyStorage;
			}
			public sealed override void SetValue(FBScalingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				// Setting the same value is a no-op that raises no events.
				if (newValue != oldValue)
				{
					// ValueChanging must come before the store write and ValueChanged after it, so
					// that undo and change rules see the correct old and new values.
					ValueChanging(element, oldValue, newValue);
					element.multiplicationFirstPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly MultiplicationFirstPropertyHandler Instance = new MultiplicationFirstPropertyHandler();
		}
		#endregion
		#endregion
		#region Public, Static, TypeDescriptor fields
		/// <summary>
		/// Domain Class Id for class FBScaling. 
		/// This field is public and constant.
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.DomainClassId which is not strongly typed.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly Guid DomainClassId = new Guid(0x38b5577d, 0x9539, 0x4dbf, 0xb3, 0xd2, 0x4b, 0x4c, 0xa0, 0x71, 0x9b, 0xae);

		/// <summary>
		/// DomainProperty Id for DomainProperty OutValue. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.OutValueDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x7e2f68d9, 0xd4c6, 0x425b, 0xaa, 0xde, 0x15, 0xce, 0xb2, 0x7f, 0xfa, 0x6e);

		/// <summary>
		/// DomainProperty Id for DomainProperty DivisionRounding. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.DivisionRoundingDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid DivisionRoundingDomainPropertyId = new Guid(0x51f4f942, 0x9f54, 0x4d31, 0x94, 0xf7, 0x7e, 0x5e, 0xfc, 0x93, 0xeb, 0xe4);

		/// <summary>
		/// DomainProperty Id for DomainProperty DivisionRounding_Floor. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.DivisionRounding_FloorDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid DivisionRounding_FloorDomainPropertyId = new Guid(0x48e12f78, 0xf1bc, 0x4a59, 0xab, 0xc7, 0x38, 0x59, 0x8b, 0xa6, 0x5a, 0x14);

		/// <summary>
		/// DomainProperty Id for DomainProperty DivisionRounding_Ceil. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.DivisionRounding_CeilDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid DivisionRounding_CeilDomainPropertyId = new Guid(0xec67aeb6, 0x5bf5, 0x42eb, 0x8e, 0xff, 0xf5, 0x39, 0x6b, 0xaa, 0xc9, 0x69);

		/// <summary>
		/// DomainProperty Id for DomainProperty DivisionRounding_Round. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.DivisionRounding_RoundDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid DivisionRounding_RoundDomainPropertyId = new Guid(0x0d5cde6f, 0xa623, 0x4708, 0xa3, 0x09, 0xa3, 0x88, 0xd5, 0x4e, 0xef, 0x0f);

		/// <summary>
		/// DomainProperty Id for DomainProperty MultiplicationFirst. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBScaling.MultiplicationFirstDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid MultiplicationFirstDomainPropertyId = new Guid(0x458b693f, 0x29ee, 0x4a09, 0xb7, 0x16, 0xdb, 0x79, 0x00, 0xce, 0xbb, 0x57);
		#endregion
	}
	#endregion
	#region FBSubBase class

	/// <summary>
	/// The FBSub capable to perform a subtraction with two integer values. 
	/// </summary>
	/// <remarks>
	/// The connected <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"/> differ in their arity:<br />
	/// 1. The <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub"> FBSub </see>  will try to subtract the connected  <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"> InPorts</see>, which have an index in the range of 1-127.<br />
	/// 2. The <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub"> FBSub </see>  will try add -1 to the connected  <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"> InPort</see>, connected  with the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.SourcePort"> SourcePort</see> with index 255.<br />
	/// <br />
	/// (a.k.a. subtrahend)<br />
	/// Possible value ranges:<br />
	/// WORD: from 0 to 65535<br />
	/// INT: from -32768 to 32767<br />
	/// <br />
	/// Compatible analogue formats: WORD, INT<br />
	/// <br />
	/// Corresponding IEC 61131-3 block: SUB<br />
	/// Corresponding document: Software Safety Integrity Level 3 ::: Input and Logic Devices::: ESTOP ::: Chapter 9.5.2.4 SUB; Version: 1.2.0
	/// </remarks>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("e7d605df-513e-4ace-8bb4-c1fd56aedab5")]
	public abstract class FBSubBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// Gets the output value of the out port with index 1.
		/// </summary>
		public bool GetOutValueValue()
		{
			// The subtract block also reports its out port with index 1. If several ports have
			// that index, the first one in OutPorts is used.
			OutPort outPort = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			if (outPort == null)
			{
				// A missing output port gives false rather than an exception, the same as in the
				// multiply block.
				return false;
			}
			return outPort.OutValue;
		}
		#region Constructor
		/// <summary>
		/// Initializes a new instance of FBSubBase.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at creation time.</param>
		protected FBSubBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Properties

		#region OutValue domain property code

		/// <summary>
		/// Gets or sets the value of DomainProperty OutValue.
		/// </summary>
		/// <value>The value of the OutValue property. This property is read only.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSub/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		[DomainObjectId("aa8296e3-c2e6-49f3-be9a-248bdecce22b")]
		public bool OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// This is calculated on every read from the out port with index 1 and has no
				// storage of its own.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBSubBase, bool>
		{
			private OutValuePropertyHandler()
			  : base()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FBSubBase.OutValueDomainPropertyId; }
			}
			/// <summary>
			/// The handler is a shared singleton, a null element throws, and the value comes only
			/// from the primary output port.
			/// </summary>
			public sealed override bool GetValue(FBSubBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValueValue();
			}
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion
		#region Public, Static, TypeDescriptor fields
		/// <summary>
		/// Domain Class Id for class FBSub. 
		/// This field is public and constant.
		/// You can use it if you need a strongly typed Id instead of calling FBSub.DomainClassId which is not strongly typed.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly Guid DomainClassId = new Guid(0xe7d605df, 0x513e, 0x4ace, 0x8b, 0xb4, 0xc1, 0xfd, 0x56, 0xae, 0xda, 0xb5);

		/// <summary>
		/// DomainProperty Id for DomainProperty OutValue. This field is public and constant. 
		/// You can use it if you need a strongly typed Id instead of calling FBSub.OutValueDomainPropertyId which is not strongly typed.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0xaa8296e3, 0xc2e6, 0x49f3, 0xbe, 0x9a, 0x24, 0x8b, 0xde, 0xcc, 0xe2, 0x2b);
		#endregion
	}
	#endregion
}
