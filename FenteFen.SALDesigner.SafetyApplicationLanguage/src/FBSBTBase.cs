/*
 * Defines an abstract domain class for a function block on top of AnalogFunctionBlock, with four
 * stored numeric settings and two read-only boolean outputs. Each stored setting keeps its value
 * in a private field. Its getter reads that field directly, while its setter hands the value to a
 * singleton handler, which compares it with the old value and, only on a real change, raises
 * ValueChanging, writes the field and raises ValueChanged. The two outputs have no storage: each
 * read goes through a calculated-property handler to a method that looks up an out port by
 * ObjectIndex and returns that port's OutValue.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// ClassDesignerPart 'FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT'
	/// Element type: DomainClass
	/// </summary>
	
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("5b3c03d9-fad5-4d51-94af-c37ef98e024c")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public 
		
		abstract 
	class FBSBTBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// The parameter port ids the print layout moves ports by. The ids are in no file, so the
		/// values stand apart from the port numbers the block's ports hold and move no port.
		/// </summary>
		public static class enumFBSBT
		{
			/// <summary>
			/// Only one named id is defined, so casting any other int to this enum gives an unnamed
			/// value.
			/// </summary>
			public enum FSV_PortID
			{
				/// <summary>
				/// The explicit value keeps the id at 1000 even if members are added before it,
				/// where an implicit first member would be 0.
				/// </summary>
				FSV_P_speedRelationMode = 1000,
			}
		}

		#region Constructor, domain class Id

		/// <summary>
		/// FBSBT domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x5b3c03d9, 0xfad5, 0x4d51, 0x94, 0xaf, 0xc3, 0x7e, 0xf9, 0x8e, 0x02, 0x4c);

		/// <summary>
		/// FBSBTBase Constructor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:LiteralsShouldBeLocalized", MessageId = "member.Name", Justification = "The name is used as a qualifier and is not intended to be displayed.")]
		protected FBSBTBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		#region BrakeTestInterval domain property code

		/// <summary>
		/// BrakeTestInterval domain property id.
		/// </summary>
		public static readonly global::System.Guid BrakeTestIntervalDomainPropertyId = new global::System.Guid(0x35ac62c5, 0x721b, 0x48de, 0xbf, 0x86, 0xaa, 0x46, 0x0c, 0x66, 0x5c, 0xfc);

		/// <summary>
		/// The initial value must stay equal to the DefaultValue attribute on BrakeTestInterval,
		/// because property-grid tooling compares the current value against that attribute to
		/// decide whether the value counts as changed from its default.
		/// </summary>
		private uint brakeTestIntervalPropertyStorage = 28800;

		/// <summary>
		/// Gets or sets the value of domain property 'BrakeTestInterval'.
		/// Property controlling the interval in which the Brake is tested.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/BrakeTestInterval.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/BrakeTestInterval.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/BrakeTestInterval.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(28800L)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("35ac62c5-721b-48de-bf86-aa460c665cfc")]
		public uint BrakeTestInterval
		{
			// DebuggerStepThrough makes the debugger step over this accessor instead of into it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field directly rather than through
				// BrakeTestIntervalPropertyHandler.GetValue, so there is no null check here and no
				// notification.
				return this.brakeTestIntervalPropertyStorage;
			}
			// The setter carries the same attribute, so stepping into an assignment lands in the
			// handler's SetValue.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routing the write through the handler makes it raise ValueChanging and
				// ValueChanged; assigning brakeTestIntervalPropertyStorage directly would change
				// the value with neither notification.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.BrakeTestIntervalPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region MaxPositionDeviation domain property code

		/// <summary>
		/// MaxPositionDeviation domain property id.
		/// </summary>
		public static readonly global::System.Guid MaxPositionDeviationDomainPropertyId = new global::System.Guid(0x2ba65cb5, 0x79ff, 0x4c92, 0xb2, 0x38, 0x64, 0xa1, 0x23, 0xb4, 0xbc, 0x62);

		/// <summary>
		/// Starts at 0. Unlike the other three stored settings, MaxPositionDeviation has no
		/// DefaultValue attribute, so tooling has no declared default to compare it against.
		/// </summary>
		private uint maxPositionDeviationPropertyStorage = 0;

		/// <summary>
		/// Gets or sets the value of domain property 'MaxPositionDeviation'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxPositionDeviation.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxPositionDeviation.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxPositionDeviation.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]

		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("2ba65cb5-79ff-4c92-b238-64a123b4bc62")]
		public uint MaxPositionDeviation
		{
			// Same step-through behaviour as the other accessors in this class.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Direct field read; like all the stored getters here, it bypasses the handler.
				return this.maxPositionDeviationPropertyStorage;
			}
			// Step-through setter whose work happens in
			// MaxPositionDeviationPropertyHandler.SetValue.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Passes the new uint to the handler, which skips the notifications when the value
				// is unchanged.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxPositionDeviationPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region MinDuration domain property code

		/// <summary>
		/// MinDuration domain property id.
		/// </summary>
		public static readonly global::System.Guid MinDurationDomainPropertyId = new global::System.Guid(0x304df634, 0x9c61, 0x4a57, 0xbf, 0x6d, 0xbc, 0x0b, 0xac, 0xf7, 0xa7, 0xce);

		/// <summary>
		/// As a ushort, MinDuration can hold 0 to 65535; the initial 10 matches its DefaultValue
		/// attribute and should be changed together with it.
		/// </summary>
		private ushort minDurationPropertyStorage = 10;

		/// <summary>
		/// Gets or sets the value of domain property 'MinDuration'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MinDuration.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MinDuration.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MinDuration.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(10)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("304df634-9c61-4a57-bf6d-bc0bacf7a7ce")]
		public ushort MinDuration
		{
			// Step-through getter, as for the other stored settings.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns the stored ushort as is; no range is enforced anywhere in this class.
				return this.minDurationPropertyStorage;
			}
			// Step-through setter; the change logic lives in MinDurationPropertyHandler.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Sets MinDuration on its own, so nothing here compares it against MaxDuration.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MinDurationPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region MaxDuration domain property code

		/// <summary>
		/// MaxDuration domain property id.
		/// </summary>
		public static readonly global::System.Guid MaxDurationDomainPropertyId = new global::System.Guid(0x0cd22c2d, 0x95f2, 0x4ffd, 0xbc, 0x16, 0x7e, 0xd0, 0x5f, 0xc0, 0xde, 0xc6);

		/// <summary>
		/// The initial 200 matches the DefaultValue attribute. No check in this class keeps
		/// MinDuration at or below MaxDuration, because each setter accepts any ushort.
		/// </summary>
		private ushort maxDurationPropertyStorage = 200;

		/// <summary>
		/// Gets or sets the value of domain property 'MaxDuration'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxDuration.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxDuration.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/MaxDuration.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(200)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("0cd22c2d-95f2-4ffd-bc16-7ed05fc0dec6")]
		public ushort MaxDuration
		{
			// Step-through getter for the stored MaxDuration.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Plain field read with no notification.
				return this.maxDurationPropertyStorage;
			}
			// Step-through setter; MaxDurationPropertyHandler does the compare-and-notify work.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// A write of the current value, for example 200 on a new element, raises no
				// notifications, because the handler returns early.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxDurationPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region OutValue_01 domain property code

		/// <summary>
		/// OutValue_01 domain property id.
		/// </summary>
		public static readonly global::System.Guid OutValue_01DomainPropertyId = new global::System.Guid(0x74d54c6d, 0x3cfe, 0x46da, 0xad, 0x4f, 0xed, 0x2c, 0x6a, 0xae, 0x63, 0x57);

		/// <summary>
		/// Gets the value of domain property 'OutValue_01'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/OutValue_01.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/OutValue_01.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]

		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("74d54c6d-3cfe-46da-ad4f-ed2c6aae6357")]
		public bool OutValue_01
		{
			// OutValue_01 has a getter only and is marked ReadOnly, Browsable(false) and
			// Calculated, so it is derived on each read, never assigned, and hidden from the
			// property grid.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each read goes to OutValue_01PropertyHandler, which calls GetOutValue_01Value,
				// so the result follows the port's current OutValue and is never cached.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.OutValue_01PropertyHandler.Instance.GetValue(this);
			}
		}

		#endregion
		#region OutValue_23 domain property code

		/// <summary>
		/// OutValue_23 domain property id.
		/// </summary>
		public static readonly global::System.Guid OutValue_23DomainPropertyId = new global::System.Guid(0x7d49bc54, 0x1ea7, 0x4407, 0xa2, 0x0c, 0x20, 0x54, 0xe2, 0xfa, 0x07, 0x7a);

		/// <summary>
		/// Gets the value of domain property 'OutValue_23'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/OutValue_23.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBT/OutValue_23.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]

		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("7d49bc54-1ea7-4407-a20c-2054e2fa077a")]
		public bool OutValue_23
		{
			// Step-through getter for the second calculated output.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Same path as OutValue_01, ending in GetOutValue_23Value.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.OutValue_23PropertyHandler.Instance.GetValue(this);
			}
		}

		#endregion

		/// <summary>
		/// Gets the 'OutPort[ObjectIndex = 2]' out value.
		/// </summary>
		public bool GetOutValue_01Value()
		{
			// Extension code
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort o = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 2);
			// FirstOrDefault yields null when no out port has ObjectIndex 2, and the short-circuit
			// && then returns false without touching OutValue. A missing port therefore reads as
			// false, the same as a port whose OutValue is false. If several ports share index 2,
			// the first one in OutPorts order decides the result.
			return o != null && o.OutValue;
	
		}

		/// <summary>
		/// Gets the 'OutPort[ObjectIndex = 16]' out value.
		/// </summary>
		public bool GetOutValue_23Value()
		{
			// Extension code
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort o = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 16);
			// Same lookup as GetOutValue_01Value but for ObjectIndex 16; with no such port the
			// result is false.
			return o != null && o.OutValue;
	
		}

		#region Specialized property handlers.

		/// <summary>
		/// Handler for domain property 'BrakeTestInterval'.
		/// </summary>
		internal sealed class BrakeTestIntervalPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase, uint>
		{
			#region BrakeTestIntervalPropertyHandler
			
			/// <summary>
			/// The private constructor leaves Instance as the only object of this handler, so every
			/// BrakeTestInterval read and write through a handler uses it.
			/// </summary>
			private BrakeTestIntervalPropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly FBSBTBase.BrakeTestIntervalPropertyHandler Instance = new FBSBTBase.BrakeTestIntervalPropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for property 'BrakeTestInterval'.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Returns the same Guid given in the DomainObjectId attribute on
				// BrakeTestInterval, which links this handler to that property; both must change
				// together.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.BrakeTestIntervalDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property storage for domain property 'BrakeTestInterval'.
			/// </summary>
			public sealed override uint GetValue(FBSBTBase element)
			{
				// A null element fails at once instead of causing a NullReferenceException on the
				// field access.
				if(element == null)
				{
					// The parameter name passed to the exception matches the method's parameter.
					throw new global::System.ArgumentNullException("element");
				}
				else
				{
					// The nested handler can read the enclosing class's private field, and this is
					// the field the property getter also returns.
					return element.brakeTestIntervalPropertyStorage;
				}
			}

			/// <summary>
			/// Sets the value of the property storage for domain property 'BrakeTestInterval'.
			/// </summary>
			public sealed override void SetValue(FBSBTBase element, uint newValue)
			{
				// SetValue repeats the null check because it is public and can be called without
				// going through the property setter.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Reading through GetValue gives the old value that both notifications receive.
				uint oldValue = GetValue(element);
				// Equal values skip both notifications and the write; for example, setting 28800
				// on a new element changes nothing.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the write, so anything it triggers still sees the
					// old value in the field.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.BrakeTestIntervalPropertyHandler.Instance.ValueChanging(element, oldValue, newValue);
					// The only place the field is written after construction.
					element.brakeTestIntervalPropertyStorage = newValue;
					// ValueChanged runs after the write with both old and new values, so listeners
					// can read the new value from the element.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.BrakeTestIntervalPropertyHandler.Instance.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		/// <summary>
		/// Handler for domain property 'MaxPositionDeviation'.
		/// </summary>
		internal sealed class MaxPositionDeviationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase, uint>
		{
			#region MaxPositionDeviationPropertyHandler
			/// <summary>
			/// Private constructor; only Instance exists.
			/// </summary>
			private MaxPositionDeviationPropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly FBSBTBase.MaxPositionDeviationPropertyHandler Instance = new FBSBTBase.MaxPositionDeviationPropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for property 'MaxPositionDeviation'.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Must match the MaxPositionDeviation DomainObjectId attribute, and it does.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxPositionDeviationDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property storage for domain property 'MaxPositionDeviation'.
			/// </summary>
			public sealed override uint GetValue(FBSBTBase element)
			{
				// Null guard shared by the getter path and by SetValue, which calls GetValue.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				else
				{
					// Returns the private uint field directly.
					return element.maxPositionDeviationPropertyStorage;
				}
			}

			/// <summary>
			/// Sets the value of the property storage for domain property 'MaxPositionDeviation'.
			/// </summary>
			public sealed override void SetValue(FBSBTBase element, uint newValue)
			{
				// Null check before GetValue, so a null element gives the same exception either
				// way.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Captures the value before the change for the notifications.
				uint oldValue = GetValue(element);
				// An unchanged value raises nothing.
				if (newValue != oldValue)
				{
					// Raised while the old value is still stored.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxPositionDeviationPropertyHandler.Instance.ValueChanging(element, oldValue, newValue);
					// Writes the new uint into the private storage.
					element.maxPositionDeviationPropertyStorage = newValue;
					// Raised once the field holds the new value.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxPositionDeviationPropertyHandler.Instance.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		/// <summary>
		/// Handler for domain property 'MinDuration'.
		/// </summary>
		internal sealed class MinDurationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase, ushort>
		{
			#region MinDurationPropertyHandler
			
			/// <summary>
			/// Single instance only, reached through Instance.
			/// </summary>
			private MinDurationPropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly FBSBTBase.MinDurationPropertyHandler Instance = new FBSBTBase.MinDurationPropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for property 'MinDuration'.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Links this handler to MinDuration by the same Guid as its DomainObjectId
				// attribute.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MinDurationDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property storage for domain property 'MinDuration'.
			/// </summary>
			public sealed override ushort GetValue(FBSBTBase element)
			{
				// Rejects a null element before reading.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				else
				{
					// Returns the ushort field unchanged.
					return element.minDurationPropertyStorage;
				}
			}

			/// <summary>
			/// Sets the value of the property storage for domain property 'MinDuration'.
			/// </summary>
			public sealed override void SetValue(FBSBTBase element, ushort newValue)
			{
				// Same null guard as the other setters.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Old value taken before any write.
				ushort oldValue = GetValue(element);
				// Skips the notifications and the write when nothing changes.
				if (newValue != oldValue)
				{
					// Notification before the write.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MinDurationPropertyHandler.Instance.ValueChanging(element, oldValue, newValue);
					// Stores the new ushort without range checks.
					element.minDurationPropertyStorage = newValue;
					// Notification after the write, carrying old and new values.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MinDurationPropertyHandler.Instance.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		/// <summary>
		/// Handler for domain property 'MaxDuration'.
		/// </summary>
		internal sealed class MaxDurationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase, ushort>
		{
			#region MaxDurationPropertyHandler
			
			/// <summary>
			/// Private constructor; the class exposes only Instance.
			/// </summary>
			private MaxDurationPropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly FBSBTBase.MaxDurationPropertyHandler Instance = new FBSBTBase.MaxDurationPropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for property 'MaxDuration'.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Guid shared with the MaxDuration DomainObjectId attribute.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxDurationDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property storage for domain property 'MaxDuration'.
			/// </summary>
			public sealed override ushort GetValue(FBSBTBase element)
			{
				// Null element is rejected.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				else
				{
					// Direct read of maxDurationPropertyStorage.
					return element.maxDurationPropertyStorage;
				}
			}

			/// <summary>
			/// Sets the value of the property storage for domain property 'MaxDuration'.
			/// </summary>
			public sealed override void SetValue(FBSBTBase element, ushort newValue)
			{
				// Null guard before reading the old value.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Old value for comparison and notifications.
				ushort oldValue = GetValue(element);
				// Identical values do nothing.
				if (newValue != oldValue)
				{
					// Raised before the field changes.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxDurationPropertyHandler.Instance.ValueChanging(element, oldValue, newValue);
					// Only write to the field after construction.
					element.maxDurationPropertyStorage = newValue;
					// Raised after the field changes.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.MaxDurationPropertyHandler.Instance.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		/// <summary>
		/// CalculatedPropertyHandler 'OutValue_01'.
		/// </summary>
		internal sealed class OutValue_01PropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBSBTBase, bool>
		{
			#region OutValue_01PropertyHandler
			/// <summary>
			/// One shared instance serves every OutValue_01 read.
			/// </summary>
			private OutValue_01PropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for the calculated property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Ties this calculated handler to OutValue_01 through the same Guid as its
				// DomainObjectId attribute.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.OutValue_01DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the calculated property.
			/// </summary>
			public sealed override bool GetValue(FBSBTBase element)
			{
				// A calculated handler has only GetValue; with no SetValue, the output cannot be
				// written through it.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Delegates to the element's method, so the port lookup runs again on every read.
				return element.GetOutValue_01Value();
			}
			#endregion
		}
		/// <summary>
		/// CalculatedPropertyHandler 'OutValue_23'.
		/// </summary>
		internal sealed class OutValue_23PropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBSBTBase, bool>
		{
			#region OutValue_23PropertyHandler
			/// <summary>
			/// Single instance, used by the OutValue_23 getter.
			/// </summary>
			private OutValue_23PropertyHandler()
			{
			}

			#endregion

			#region Singleton pattern for property handler type

			/// <summary>
			/// Singleton instance access for property handler type.
			/// </summary>
			public static readonly OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();
			#endregion
			#region PropertyHandler methods

			/// <summary>
			/// DomainPropertyId for the calculated property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				// Same Guid as the OutValue_23 DomainObjectId attribute.
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTBase.OutValue_23DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the calculated property.
			/// </summary>
			public sealed override bool GetValue(FBSBTBase element)
			{
				// Null element is rejected before the lookup.
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the current OutValue of the port at ObjectIndex 16, or false when there
				// is no such port.
				return element.GetOutValue_23Value();
			}
			#endregion
		}
		#endregion
	}
}
