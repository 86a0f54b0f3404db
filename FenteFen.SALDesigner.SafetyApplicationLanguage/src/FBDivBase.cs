using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FB_Division

	#region FBDivBase class

	/// <summary>
	/// Defines abstract base class FBDivBase.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("9eb0cffd-75fe-4d59-84d5-d5abf11314e7")]
	public abstract class FBDivBase : AnalogFunctionBlock
	{
		#region Methods for calculated properties

		/// <summary>
		/// Gets the backing field of the OutValue property of class FB_Division.
		/// </summary>
		public bool GetOutValueValue()
		{
			// Looks for the output port whose ObjectIndex is 1; if several ports carry that index,
			// the first one in OutPorts order wins.
			OutPort port = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);

			// no out port means no value.
			if (port == null)
				return false;
			return port.OutValue;
		}

		/// <summary>
		/// Sets the backing field of the DivisionRounding_Floor property of class FB_Division.
		/// </summary>
		public void SetDivisionRounding_FloorValue(bool newValue)
		{
			// Reads the current Floor flag before writing, so that an unchanged value leaves
			// DivisionRounding untouched.
			var oldValue = GetDivisionRounding_FloorValue();
			// Skips the write during undo, redo or rollback, because the Store restores
			// DivisionRounding itself then; writing it again would record a second change. The
			// write also happens when newValue is false, so clearing Floor while it is set still
			// sets DivisionRounding to 0.
			if (newValue != oldValue && !Store.InUndoRedoOrRollback)
				DivisionRounding = 0;
		}

		/// <summary>
		/// Gets the backing field of the DivisionRounding_Floor property of class FB_Division.
		/// </summary>
		public bool GetDivisionRounding_FloorValue()
		{
			// Floor is true only when DivisionRounding is exactly 0. Any value outside 0 to 2
			// leaves all three flags false.
			return DivisionRounding == 0;
		}

		/// <summary>
		/// Sets the backing field of the DivisionRounding_Ceil property of class FB_Division.
		/// </summary>
		public void SetDivisionRounding_CeilValue(bool newValue)
		{
			// Reads the current Ceil flag so that the write happens only on an actual change.
			var oldValue = GetDivisionRounding_CeilValue();
			// Same guard as for Floor: no write during undo, redo or rollback. Clearing Ceil while
			// it is set writes 1 again, so the net value stays unchanged.
			if (newValue != oldValue && !Store.InUndoRedoOrRollback)
				DivisionRounding = 1;
		}

		/// <summary>
		/// Gets the backing field of the DivisionRounding_Ceil property of class FB_Division.
		/// </summary>
		public bool GetDivisionRounding_CeilValue()
		{
			// Ceil is true only when DivisionRounding equals 1.
			return DivisionRounding == 1;
		}

		/// <summary>
		/// Sets the backing field of the DivisionRounding_Round property of class FB_Division.
		/// </summary>
		public void SetDivisionRounding_RoundValue(bool newValue)
		{
			// Reads the current Round flag so that the write happens only on an actual change.
			var oldValue = GetDivisionRounding_RoundValue();
			// Same guard as for Floor: no write during undo, redo or rollback. Setting Round
			// always stores 2, which matches the field's initial value and the DefaultValue
			// attribute.
			if (newValue != oldValue && !Store.InUndoRedoOrRollback)
				DivisionRounding = 2;
		}

		/// <summary>
		/// Gets the backing field of the DivisionRounding_Round property of class FB_Division.
		/// </summary>
		public bool GetDivisionRounding_RoundValue()
		{
			// Round is true only when DivisionRounding equals 2, which is also the initial value,
			// so a new block starts with Round true and the other two false.
			return DivisionRounding == 2;
		}
		#endregion

		/// <summary>
		/// Rounding
		/// </summary>
		private int divisionRoundingPropertyStorage = 2;

		#region Constructor, domain properties

		/// <summary>
		/// FB_Division domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x9eb0cffd, 0x75fe, 0x4d59, 0x84, 0xd5, 0xd5, 0xab, 0xf1, 0x13, 0x14, 0xe7);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="propertyAssignments">New element property assignments.</param>
		protected FBDivBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: 
			base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// OutValue domain property Id.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x2350ed0a, 0x80ce, 0x402f, 0xbe, 0xc0, 0xec, 0xbf, 0xf6, 0x60, 0x6f, 0x74);

		/// <summary>
		/// Gets the value of the OutValue domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("2350ed0a-80ce-402f-bec0-ecbff6606f74")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated property: the value is read from the out port each time and is never
				// stored on this element.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		#endregion

		#region Basic domain property: DivisionRounding

		/// <summary>
		/// DivisionRounding domain property Id.
		/// </summary>
		public static readonly Guid DivisionRoundingDomainPropertyId = new Guid(0x6fd8c2b7, 0x6542, 0x466d, 0x8a, 0x96, 0x8f, 0x58, 0xaf, 0x2d, 0x36, 0x41);

		/// <summary>
		/// Gets the value of the DivisionRounding domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[TypeConverter(typeof(FBRoundingModeToStringTypeConverter))]
		[global::System.ComponentModel.DefaultValueAttribute(2)]
		[DomainObjectId("6fd8c2b7-6542-466d-8a96-8f58af2d3641")]
		public int DivisionRounding
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The getter reads the field directly, but the setter goes through the handler, so
				// every write triggers change notification and can be undone.
				return this.divisionRoundingPropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Goes through the handler so that the Store records the change and the Floor,
				// Ceil and Round flags are told to refresh.
				DivisionRoundingPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion

		#region Rounding Calculated domain properties

		/// <summary>
		/// DivisionRounding_Floor domain property Id.
		/// </summary>
		public static readonly Guid DivisionRounding_FloorDomainPropertyId = new Guid(0x962f5c33, 0xdbac, 0x4a04, 0x8f, 0x56, 0xe6, 0x56, 0x5e, 0x6b, 0x09, 0xac);

		/// <summary>
		/// Gets the value of the DivisionRounding_Floor domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Floor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Floor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("962f5c33-dbac-4a04-8f56-e6565e6b09ac")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
		public bool DivisionRounding_Floor
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Custom storage: the flag is derived from DivisionRounding by
				// GetDivisionRounding_FloorValue and has no field of its own.
				return DivisionRounding_FloorPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The handler calls SetDivisionRounding_FloorValue, which writes DivisionRounding
				// and in turn notifies all three flags.
				DivisionRounding_FloorPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// DivisionRounding_Ceil domain property Id.
		/// </summary>
		public static readonly Guid DivisionRounding_CeilDomainPropertyId = new Guid(0x66187c67, 0xff29, 0x4539, 0x8b, 0xb8, 0x4d, 0x6b, 0xbb, 0x16, 0xa1, 0x14);

		/// <summary>
		/// Gets the value of the DivisionRounding_Ceil domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Ceil.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Ceil.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("66187c67-ff29-4539-8bb8-4d6bbb16a114")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
		public bool DivisionRounding_Ceil
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Derived from DivisionRounding == 1.
				return DivisionRounding_CeilPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes DivisionRounding through SetDivisionRounding_CeilValue.
				DivisionRounding_CeilPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// DivisionRounding_Round domain property Id.
		/// </summary>
		public static readonly Guid DivisionRounding_RoundDomainPropertyId = new Guid(0x5f4fc445, 0xd4b6, 0x458f, 0xa1, 0xd6, 0x39, 0xe7, 0xf6, 0x44, 0xfb, 0x4a);

		/// <summary>
		/// Gets the value of the DivisionRounding_Round domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Round.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDiv/DivisionRounding_Round.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("5f4fc445-d4b6-458f-a1d6-39e7f644fb4a")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
		public bool DivisionRounding_Round
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Derived from DivisionRounding == 2.
				return DivisionRounding_RoundPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes DivisionRounding through SetDivisionRounding_RoundValue.
				DivisionRounding_RoundPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion

		#region Property storage and handler for the explicitly-implemented domain properties

		#region DivisionRounding

		#region class DivisionRoundingPropertyHandler

		/// <summary>
		/// DivisionRounding domain property code.
		/// </summary>
		internal sealed class DivisionRoundingPropertyHandler : DomainPropertyValueHandler<FBDivBase, int>
		{
			/// <summary>
			/// Called when DivisionRounding value has changed.
			/// </summary>
			protected override void OnValueChanged(FBDivBase element, int oldValue, int newValue)
			{
				// Lets the base class run its change handling first; the extra notifications below
				// follow after it.
				base.OnValueChanged(element, oldValue, newValue);
				// Notifies only on a real change. For example, going from 0 to 2 flips Floor from
				// true to false and Round from false to true.
				if (oldValue != newValue)
				{
					// All three flags are notified because any change to the integer can flip two
					// of them at once, and each flag has no stored value that would raise its own
					// change event.
					element.Store.DomainDataDirectory.FindDomainProperty(FBDivBase.DivisionRounding_FloorDomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(FBDivBase.DivisionRounding_CeilDomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(FBDivBase.DivisionRounding_RoundDomainPropertyId).NotifyValueChange(element);
				}
			}
			private DivisionRoundingPropertyHandler()
			{
			}

			/// <summary>
			/// DivisionRounding domain property value handler instance.
			/// </summary>
			public static readonly DivisionRoundingPropertyHandler Instance = new DivisionRoundingPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return DivisionRoundingDomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a DivisionRounding domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override int GetValue(FBDivBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				// Reads the field directly, so whatever integer was stored is returned, even one
				// outside 0 to 2.
				return element.divisionRoundingPropertyStorage;
			}

			/// <summary>
			/// Sets the value of a DivisionRounding domain property instance.
			/// </summary>
			/// <param name="element">Element to set property value for.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(FBDivBase element, int newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				int oldValue = GetValue(element);
				// Writing the same value again raises neither ValueChanging nor ValueChanged.
				if (newValue != oldValue)
				{
					// ValueChanging must come before the field write and ValueChanged after it, so
					// the Store sees the old and new values in the right order.
					this.ValueChanging(element, oldValue, newValue);
					element.divisionRoundingPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			#endregion
		}

		#endregion

		#endregion

		#endregion

		#region Property storage and handler for custom properties whose value is stored in a different way

		#region OutValue

		#region class OutValuePropertyHandler

		/// <summary>
		/// OutValue domain property code.
		/// </summary>
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBDivBase, bool>
		{
			private OutValuePropertyHandler()
			{
			}

			/// <summary>
			/// OutValue domain property value handler instance.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return OutValueDomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a OutValue domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBDivBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				// The element has no stored value here; this forwards to GetOutValueValue, which
				// returns false when there is no port.
				return element.GetOutValueValue();
			}

			#endregion
		}

		#endregion

		#endregion

		#region Rounding

		#region DivisionRounding_Floor

		#region class DivisionRounding_FloorPropertyHandler

		/// <summary>
		/// DivisionRounding_Floor domain property code.
		/// </summary>
		internal sealed class DivisionRounding_FloorPropertyHandler : DomainPropertyValueHandler<FBDivBase, bool>
		{
			private DivisionRounding_FloorPropertyHandler()
			{
			}

			/// <summary>
			/// DivisionRounding_Floor domain property value handler instance.
			/// </summary>
			public static readonly DivisionRounding_FloorPropertyHandler Instance = new DivisionRounding_FloorPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return DivisionRounding_FloorDomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a DivisionRounding_Floor domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBDivBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				return element.GetDivisionRounding_FloorValue();
			}

			/// <summary>
			/// Sets the value of a DivisionRounding_Floor domain property instance.
			/// </summary>
			/// <param name="element">Element to set property value for.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(FBDivBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Reads the derived value, so when the new value equals the current state the
				// setter does nothing and raises no events.
				bool oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					// Changes DivisionRounding, whose own handler notifies all three flags.
					element.SetDivisionRounding_FloorValue(newValue);
					// Reports the value read back after the write rather than newValue. Clearing a
					// set flag writes the same number again and it stays true, so the reported
					// value may differ from the requested one.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}

			#endregion
		}
		#endregion

		#endregion

		#region DivisionRounding_Ceil

		#region class DivisionRounding_CeilPropertyHandler

		/// <summary>
		/// DivisionRounding_Ceil domain property code.
		/// </summary>
		internal sealed class DivisionRounding_CeilPropertyHandler : DomainPropertyValueHandler<FBDivBase, bool>
		{
			private DivisionRounding_CeilPropertyHandler()
			{
			}

			/// <summary>
			/// DivisionRounding_Ceil domain property value handler instance.
			/// </summary>
			public static readonly DivisionRounding_CeilPropertyHandler Instance = new DivisionRounding_CeilPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return DivisionRounding_CeilDomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a DivisionRounding_Ceil domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBDivBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				return element.GetDivisionRounding_CeilValue();
			}

			/// <summary>
			/// Sets the value of a DivisionRounding_Ceil domain property instance.
			/// </summary>
			/// <param name="element">Element to set property value for.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(FBDivBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Same flow as for Floor: compare first, then raise Changing, write, and raise
				// Changed with the value read back.
				bool oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.SetDivisionRounding_CeilValue(newValue);
					// Reads the flag back, because clearing Ceil leaves it true.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}

			#endregion
		}
		#endregion

		#endregion

		#region DivisionRounding_Round

		#region class DivisionRounding_RoundPropertyHandler

		/// <summary>
		/// DivisionRounding_Round domain property code.
		/// </summary>
		internal sealed class DivisionRounding_RoundPropertyHandler : DomainPropertyValueHandler<FBDivBase, bool>
		{
			private DivisionRounding_RoundPropertyHandler()
			{
			}

			/// <summary>
			/// DivisionRounding_Round domain property value handler instance.
			/// </summary>
			public static readonly DivisionRounding_RoundPropertyHandler Instance = new DivisionRounding_RoundPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return DivisionRounding_RoundDomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a DivisionRounding_Round domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBDivBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				return element.GetDivisionRounding_RoundValue();
			}

			/// <summary>
			/// Sets the value of a DivisionRounding_Round domain property instance.
			/// </summary>
			/// <param name="element">Element to set property value for.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(FBDivBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Same flow as for Floor, using DivisionRounding value 2.
				bool oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.SetDivisionRounding_RoundValue(newValue);
					// Reads the flag back, because clearing Round leaves it true.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}

			#endregion
		}

		#endregion

		#endregion

		#endregion

		#endregion
	}

	#endregion

	#endregion
}
