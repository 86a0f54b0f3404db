/*
 * Two abstract base classes for analog function blocks in a Microsoft.VisualStudio.Modeling domain
 * model expose block state as domain properties, each reached through a singleton handler. In
 * FBCompareBase the integer CompareMode is the only stored value, and three boolean views read and
 * write it. A change to CompareMode goes through CompareModePropertyHandler.SetValue, whose
 * OnValueChanged override marks compare input ports 1 to 5 as activated or deactivated and raises
 * change notices for the three boolean views. Both classes also expose read-only calculated
 * outputs that copy OutValue from the out port with a fixed ObjectIndex, falling back to false
 * when no such port exists.
 */
#pragma warning disable 1591

using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBCompareBase domain class
	
	/// <summary>
	/// DomainClass FBCompare.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	// DomainObjectId: 2971e991-622d-41c3-9eef-589917c45bd0
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("2971e991-622d-41c3-9eef-589917c45bd0")]
	public abstract class FBCompareBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		#region GetValue methods for calculated properties

		#region GetOutValueValue
		/// <summary>
		/// Backs the calculated OutValue property, so it is evaluated again on every read and holds
		/// no value of its own. If several out ports share ObjectIndex 1, FirstOrDefault takes the
		/// first one in OutPorts order.
		/// </summary>
		public bool GetOutValueValue()
		{
			var switchedOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			if (switchedOutPort == null)
			{
				// A block with no out port at ObjectIndex 1, for example one whose ports are not
				// created yet, reports false instead of throwing.
				return false;
			}
		
			return switchedOutPort.OutValue;
		}
		#endregion
		
		#region GetCompareMode_1oo2Value
		/// <summary>
		/// True only while CompareMode holds exactly the 1-out-of-2 value; any other mode,
		/// including Off, gives false.
		/// </summary>
		public bool GetCompareMode_1oo2Value()
		{
			return CompareMode == (int)FBCompareMode.FBCompareMode_1OutOf2;
		}
		#endregion
		
		#region SetCompareMode_1oo2Value
		/// <summary>
		/// Setting true switches CompareMode to 1-out-of-2 from whatever it was. Setting false
		/// clears it to Off, but only when 1oo2 is the current mode. For example, with CompareMode
		/// at 2oo3, a call with false finds the current value already false and leaves 2oo3 in
		/// place, so clearing one view never resets another mode.
		/// </summary>
		public void SetCompareMode_1oo2Value(bool newValue)
		{
			var currentCalculatedValue = GetCompareMode_1oo2Value();
			// During undo, redo or rollback the store restores CompareMode itself, so writing it
			// here as well would add a second change on top of the restored value.
			if (newValue != currentCalculatedValue && !Store.InUndoRedoOrRollback)
			{
				// This write goes through the CompareMode setter, so OnValueChanged runs and
				// updates the compare input ports and the sibling boolean views.
				CompareMode = newValue ? (int)FBCompareMode.FBCompareMode_1OutOf2 : (int)FBCompareMode.FBCompareMode_Off;
			}
		}
		#endregion
		#region GetCompareMode_2oo3Value
		/// <summary>
		/// Same pattern as the 1oo2 getter, matched against the 2-out-of-3 mode.
		/// </summary>
		public bool GetCompareMode_2oo3Value()
		{
			return CompareMode == (int)FBCompareMode.FBCompareMode_2OutOf3;
		}
		#endregion
		
		#region SetCompareMode_2oo3Value
		/// <summary>
		/// Same rules as SetCompareMode_1oo2Value: true selects 2oo3, and false resets to Off only
		/// when 2oo3 is the current mode.
		/// </summary>
		public void SetCompareMode_2oo3Value(bool newValue)
		{
			var currentCalculatedValue = GetCompareMode_2oo3Value();
			if (newValue != currentCalculatedValue && !Store.InUndoRedoOrRollback)
			{
				CompareMode = newValue ? (int)FBCompareMode.FBCompareMode_2OutOf3 : (int)FBCompareMode.FBCompareMode_Off;
			}
		}
		#endregion
		#region GetCompareMode_3oo5Value
		/// <summary>
		/// Same pattern as the 1oo2 getter, matched against the 3-out-of-5 mode.
		/// </summary>
		public bool GetCompareMode_3oo5Value()
		{
			return CompareMode == (int)FBCompareMode.FBCompareMode_3OutOf5;
		}
		#endregion
		
		#region SetCompareMode_3oo5Value
		/// <summary>
		/// Same rules as SetCompareMode_1oo2Value: true selects 3oo5, and false resets to Off only
		/// when 3oo5 is the current mode.
		/// </summary>
		public void SetCompareMode_3oo5Value(bool newValue)
		{
			var currentCalculatedValue = GetCompareMode_3oo5Value();
			if (newValue != currentCalculatedValue && !Store.InUndoRedoOrRollback)
			{
				CompareMode = newValue ? (int)FBCompareMode.FBCompareMode_3OutOf5 : (int)FBCompareMode.FBCompareMode_Off;
			}
		}
		#endregion
		#endregion

		#region Constructor, domain relationship Id and domain feature Ids

		/// <summary>
		/// FBCompare domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x2971e991, 0x622d, 0x41c3, 0x9e, 0xef, 0x58, 0x99, 0x17, 0xc4, 0x5b, 0xd0);

		/// <summary>
		/// OutValue domain property Id.
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xb41670d3, 0xbd4, 0x425f, 0x8e, 0x11, 0x4f, 0xa5, 0xf6, 0xb7, 0x9c, 0x7b);

		/// <summary>
		/// CompareMode domain property Id.
		/// </summary>
		public static readonly global::System.Guid CompareModeDomainPropertyId = new global::System.Guid(0xda15b224, 0x111f, 0x492c, 0xb8, 0x5b, 0x9a, 0xbc, 0x62, 0x3c, 0x5d, 0xc4);

		/// <summary>
		/// CompareMode_1oo2 domain property Id.
		/// </summary>
		public static readonly global::System.Guid CompareMode_1oo2DomainPropertyId = new global::System.Guid(0x726795df, 0x95e8, 0x4e4f, 0x88, 0x59, 0x6d, 0xdd, 0xfa, 0x7f, 0x68, 0x4a);

		/// <summary>
		/// CompareMode_2oo3 domain property Id.
		/// </summary>
		public static readonly global::System.Guid CompareMode_2oo3DomainPropertyId = new global::System.Guid(0x4096589e, 0xa269, 0x451b, 0xa3, 0x00, 0xde, 0x06, 0x7b, 0x75, 0x03, 0x30);

		/// <summary>
		/// CompareMode_3oo5 domain property Id.
		/// </summary>
		public static readonly global::System.Guid CompareMode_3oo5DomainPropertyId = new global::System.Guid(0xf5a4d7d5, 0x770, 0x45db, 0x9f, 0x1f, 0x54, 0xcd, 0xca, 0xd, 0xab, 0x86);

		/// <summary>
		/// FBCompareBase domain class constructor.
		/// </summary>
		protected FBCompareBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		
		#region OutValue domain property code

		/// <summary>
		/// OutValue domain property.
		/// Description for .FBCompare.OutValue.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b41670d3-0bd4-425f-8e11-4fa5f6b79c7b")]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated property with no setter; every read is routed to GetOutValueValue
				// through the handler.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		#region OutValuePropertyHandler

		/// <summary>
		/// Provides access to the calculated OutValue domain property of
		/// <see cref="SafetyApplicationLanguage.FBCompare"/> instances.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the OutValuePropertyHandler.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();

			/// <summary>
			/// Get the Id of the OutValue property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return OutValueDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element)
			{
				// The handler is shared by every element, so the element must be passed in and
				// cannot be null.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetOutValueValue();
			}

			/// <summary>
			/// The private constructor makes the static Instance the only handler object.
			/// </summary>
			private OutValuePropertyHandler()
			{
			}
		}
		#endregion
		
		#endregion
		#region CompareMode domain property code

		/// <summary>
		/// CompareMode domain property.
		/// Description for .FBCompare.CompareMode.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.TypeConverter(typeof(FBCompareModeToStringTypeConverter))]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("da15b224-111f-492c-b85b-9abc623c5dc4")]
		public int CompareMode
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the backing field directly; only writes need the handler, because they
				// raise the store's change events.
				return compareModePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routing the write through the handler means a change of value raises
				// ValueChanging and ValueChanged, which lets OnValueChanged react.
				CompareModePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts at 0 and changes only through CompareModePropertyHandler.SetValue; nothing here
		/// limits it to defined FBCompareMode values.
		/// </summary>
		private int compareModePropertyStorage = 0;
		#region CompareModePropertyHandler

		/// <summary>
		/// Provides access to the CompareMode domain property for ,
		/// as well as <see cref="SafetyApplicationLanguage.FBCompare"/> instances.
		/// </summary>
		internal sealed class CompareModePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase, global::System.Int32>
		{

			/// <summary>
			/// Gets the singleton instance of the CompareModePropertyHandler.
			/// </summary>
			public static readonly CompareModePropertyHandler Instance = new CompareModePropertyHandler();

			/// <summary>
			/// Get the Id of the CompareMode property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return CompareModeDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Int32 GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// Reads the field directly, so this getter never causes a change notice.
				return element.compareModePropertyStorage;
			}

			/// <summary>
			/// Sets the value of the property for .
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element, global::System.Int32 newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				global::System.Int32 oldValue = GetValue(element);
				// Writing the same value again is a no-op: no events fire and OnValueChanged does
				// not run, so ports are not rewritten.
				if (newValue != oldValue)
				{
					// The order matters: ValueChanging fires before the field changes and
					// ValueChanged after, and ValueChanged leads to OnValueChanged.
					ValueChanging(element, oldValue, newValue);
					element.compareModePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// This method is invoked after a value change.
			/// Note that when overriding this method you need to call the parent implementation.
			/// </summary>
			protected override void OnValueChanged(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element, global::System.Int32 oldValue, global::System.Int32 newValue)
			{
				// The base call must come first so the framework's own change handling runs before
				// the port updates below.
				base.OnValueChanged(element, oldValue, newValue);
				if (oldValue != newValue)
				{
					// Port activation is recomputed only for ordinary edits; when a model is
					// loaded or a change is undone or rolled back, the port values are left as
					// they are.
					if (!element.Store.InUndoRedoOrRollback && !element.Store.InSerializationTransaction)
					{
						int activeInputCount;
						// Maps the mode to the number of compare inputs in use: Off 0, 1oo2 2,
						// 2oo3 3, 3oo5 5.
						switch ((FBCompareMode)newValue)
						{
							case FBCompareMode.FBCompareMode_Off:
								activeInputCount = 0;
								break;
							case FBCompareMode.FBCompareMode_1OutOf2:
								activeInputCount = 2;
								break;
							case FBCompareMode.FBCompareMode_2OutOf3:
								activeInputCount = 3;
								break;
							case FBCompareMode.FBCompareMode_3OutOf5:
								activeInputCount = 5;
								break;
							default:
								// An integer outside the four handled modes throws here, after the
								// field already holds that value; for an undefined number,
								// ToString yields its digits.
								throw new global::System.NotImplementedException(((FBCompareMode)newValue).ToString());
						}

						// The compare inputs are the ports with VarId 1 to 5
						var compareInPorts = element.InPorts
							.Where(p => 1 <= p.VarId && p.VarId <= 5)
							.OrderBy(p => p.VarId)
							.ToList();
						// Ports are changed only when exactly five ports fall in the VarId 1 to 5
						// range; a missing port or a duplicate VarId gives a different count and
						// leaves every port unchanged.
						const int compareInputCount = 5;
						if (compareInPorts.Count == compareInputCount)
						{
							for (int i = 0; i < compareInputCount; i++)
							{
								// Because the list is sorted by VarId, the lowest VarIds are
								// activated first. For 2oo3, activeInputCount is 3, so VarIds 1 to
								// 3 become "Activated" and 4 and 5 become "Deactivated"; for Off
								// all five are "Deactivated".
								if (i < activeInputCount)
								{
									compareInPorts[i].ChannelInterface = "Activated";
								}
								else
								{
									compareInPorts[i].ChannelInterface = "Deactivated";
								}
							}
						}
					}

					// The three boolean views have no storage of their own, so a CompareMode
					// change would otherwise raise no event for them. These notices run even
					// during undo and load, so anything watching the views stays current.
					element.Store.DomainDataDirectory.FindDomainProperty(CompareMode_1oo2DomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(CompareMode_2oo3DomainPropertyId).NotifyValueChange(element);
					element.Store.DomainDataDirectory.FindDomainProperty(CompareMode_3oo5DomainPropertyId).NotifyValueChange(element);
				}
			}

			private CompareModePropertyHandler()
			{
			}
		}
		#endregion
		
		#endregion
		#region CompareMode_1oo2 domain property code

		/// <summary>
		/// CompareMode_1oo2 domain property.
		/// Description for .FBCompare.CompareMode_1oo2.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_1oo2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_1oo2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("726795df-95e8-4e4f-8859-6dddfa7f684a")]
		public bool CompareMode_1oo2
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads through the handler, which derives the value from CompareMode.
				return CompareMode_1oo2PropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes through the handler so that change events are raised for this boolean
				// view as well as for CompareMode.
				CompareMode_1oo2PropertyHandler.Instance.SetValue(this, value);
			}
		}
		#region CompareMode_1oo2PropertyHandler

		/// <summary>
		/// Provides access to the CompareMode_1oo2 domain property for ,
		/// as well as <see cref="SafetyApplicationLanguage.FBCompare"/> instances.
		/// </summary>
		internal sealed class CompareMode_1oo2PropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the CompareMode_1oo2PropertyHandler.
			/// </summary>
			public static readonly CompareMode_1oo2PropertyHandler Instance = new CompareMode_1oo2PropertyHandler();

			/// <summary>
			/// Get the Id of the CompareMode_1oo2 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return CompareMode_1oo2DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetCompareMode_1oo2Value();
			}


			/// <summary>
			/// Sets the value of the property for .
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element, global::System.Boolean newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// The old value is derived from CompareMode, not stored, so it is read before
				// anything is written.
				global::System.Boolean oldValue = (global::System.Boolean)GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// Storage is custom: the element method turns the boolean into a CompareMode
					// write, which may be skipped during undo, redo or rollback.
					element.SetCompareMode_1oo2Value(newValue);
					// Reads the value again instead of passing newValue, so the event reports the
					// real state when SetCompareMode_1oo2Value made no change.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// The private constructor makes the static Instance the only handler object.
			/// </summary>
			private CompareMode_1oo2PropertyHandler()
			{
			}
		}
		#endregion
		
		#endregion
		#region CompareMode_2oo3 domain property code

		/// <summary>
		/// CompareMode_2oo3 domain property.
		/// Description for .FBCompare.CompareMode_2oo3.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_2oo3.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_2oo3.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("4096589e-a269-451b-a300-de067b750330")]
		public bool CompareMode_2oo3
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Same pattern as CompareMode_1oo2: the value comes from GetCompareMode_2oo3Value.
				return CompareMode_2oo3PropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go to CompareMode through SetCompareMode_2oo3Value.
				CompareMode_2oo3PropertyHandler.Instance.SetValue(this, value);
			}
		}
		#region CompareMode_2oo3PropertyHandler

		/// <summary>
		/// Provides access to the CompareMode_2oo3 domain property for ,
		/// as well as <see cref="SafetyApplicationLanguage.FBCompare"/> instances.
		/// </summary>
		internal sealed class CompareMode_2oo3PropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the CompareMode_2oo3PropertyHandler.
			/// </summary>
			public static readonly CompareMode_2oo3PropertyHandler Instance = new CompareMode_2oo3PropertyHandler();

			/// <summary>
			/// Get the Id of the CompareMode_2oo3 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return CompareMode_2oo3DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetCompareMode_2oo3Value();
			}


			/// <summary>
			/// Sets the value of the property for .
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element, global::System.Boolean newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				global::System.Boolean oldValue = (global::System.Boolean)GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// May leave CompareMode unchanged during undo, redo or rollback, or when
					// clearing a mode that is not 2oo3.
					element.SetCompareMode_2oo3Value(newValue);
					// The value is read again so the reported new value matches what CompareMode
					// actually holds.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			private CompareMode_2oo3PropertyHandler()
			{
			}
		}
		#endregion
		
		#endregion
		#region CompareMode_3oo5 domain property code

		/// <summary>
		/// CompareMode_3oo5 domain property.
		/// Description for .FBCompare.CompareMode_3oo5.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_3oo5.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare/CompareMode_3oo5.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("f5a4d7d5-0770-45db-9f1f-54cdca0dab86")]
		public bool CompareMode_3oo5
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Same pattern as CompareMode_1oo2: the value comes from GetCompareMode_3oo5Value.
				return CompareMode_3oo5PropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go to CompareMode through SetCompareMode_3oo5Value.
				CompareMode_3oo5PropertyHandler.Instance.SetValue(this, value);
			}
		}
		#region CompareMode_3oo5PropertyHandler

		/// <summary>
		/// Provides access to the CompareMode_3oo5 domain property for ,
		/// as well as <see cref="SafetyApplicationLanguage.FBCompare"/> instances.
		/// </summary>
		internal sealed class CompareMode_3oo5PropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the CompareMode_3oo5PropertyHandler.
			/// </summary>
			public static readonly CompareMode_3oo5PropertyHandler Instance = new CompareMode_3oo5PropertyHandler();

			/// <summary>
			/// Get the Id of the CompareMode_3oo5 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return CompareMode_3oo5DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetCompareMode_3oo5Value();
			}


			/// <summary>
			/// Sets the value of the property for .
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareBase element, global::System.Boolean newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				global::System.Boolean oldValue = (global::System.Boolean)GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// May leave CompareMode unchanged during undo, redo or rollback, or when
					// clearing a mode that is not 3oo5.
					element.SetCompareMode_3oo5Value(newValue);
					// The value is read again so the reported new value matches what CompareMode
					// actually holds.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			private CompareMode_3oo5PropertyHandler()
			{
			}
		}
		#endregion
		
		#endregion
	}
	#endregion
}

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBCounterBase domain class
	
	/// <summary>
	/// DomainClass FBCounter.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	// DomainObjectId: 6aa3e2ab-abe1-4181-82c2-bd11af1bc234
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("6aa3e2ab-abe1-4181-82c2-bd11af1bc234")]
	public abstract class FBCounterBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		#region GetValue methods for calculated properties

		#region GetOutValue_01Value
		/// <summary>
		/// Backs OutValue_01 and reads the out port with ObjectIndex 1, as
		/// FBCompareBase.GetOutValueValue does; it gives false when that port is absent.
		/// </summary>
		public bool GetOutValue_01Value()
		{
			var switchedOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			if (switchedOutPort == null)
			{
				return false;
			}
		
			return switchedOutPort.OutValue;
		}
		#endregion
		
		#region GetOutValue_23Value
		/// <summary>
		/// Backs OutValue_23 and reads the out port with ObjectIndex 2; it gives false when that
		/// port is absent.
		/// </summary>
		public bool GetOutValue_23Value()
		{
			var switchedOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 2);
			if (switchedOutPort == null)
			{
				return false;
			}
		
			return switchedOutPort.OutValue;
		}
		#endregion
		
		#region GetOutValue_45Value
		/// <summary>
		/// Backs OutValue_45; unlike the other two outputs, it looks up the out port with
		/// ObjectIndex 16, and gives false when that port is absent.
		/// </summary>
		public bool GetOutValue_45Value()
		{
			var switchedOutPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 16);
			if (switchedOutPort == null)
			{
				return false;
			}
		
			return switchedOutPort.OutValue;
		}
		#endregion
		#endregion

		#region Constructor, domain relationship Id and domain feature Ids

		/// <summary>
		/// FBCounter domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6aa3e2ab, 0xabe1, 0x4181, 0x82, 0xc2, 0xbd, 0x11, 0xaf, 0x1b, 0xc2, 0x34);

		/// <summary>
		/// OutValue_01 domain property Id.
		/// </summary>
		public static readonly global::System.Guid OutValue_01DomainPropertyId = new global::System.Guid(0xebd0f4e6, 0x8707, 0x4cb4, 0xb0, 0xbd, 0xb8, 0xe8, 0x13, 0xf3, 0x95, 0xb5);

		/// <summary>
		/// OutValue_23 domain property Id.
		/// </summary>
		public static readonly global::System.Guid OutValue_23DomainPropertyId = new global::System.Guid(0x3eb257b7, 0x62e7, 0x42d0, 0xa8, 0xcc, 0x0, 0x23, 0x52, 0x42, 0x69, 0x8c);

		/// <summary>
		/// OutValue_45 domain property Id.
		/// </summary>
		public static readonly global::System.Guid OutValue_45DomainPropertyId = new global::System.Guid(0x3c5f6d98, 0xcb87, 0x447a, 0x88, 0xc5, 0xc9, 0xb7, 0xd3, 0xd8, 0x80, 0x56);

		/// <summary>
		/// FBCounterBase domain class constructor.
		/// </summary>
		protected FBCounterBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}

		#endregion

		#region OutValue_01 domain property code

		/// <summary>
		/// OutValue_01 domain property.
		/// Description for .FBCounter.OutValue_01.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_01.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_01.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("ebd0f4e6-8707-4cb4-b0bd-b8e813f395b5")]
		public bool OutValue_01
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated property with no setter; each read calls GetOutValue_01Value again.
				return OutValue_01PropertyHandler.Instance.GetValue(this);
			}
		}
		#region OutValue_01PropertyHandler

		/// <summary>
		/// Provides access to the calculated OutValue_01 domain property of
		/// <see cref="SafetyApplicationLanguage.FBCounter"/> instances.
		/// </summary>
		internal sealed class OutValue_01PropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the OutValue_01PropertyHandler.
			/// </summary>
			public static readonly OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();

			/// <summary>
			/// Get the Id of the OutValue_01 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return OutValue_01DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// The handler is shared by every FBCounterBase, so the element must be passed in
				// and cannot be null.
				return element.GetOutValue_01Value();
			}

			/// <summary>
			/// The private constructor makes the static Instance the only handler object.
			/// </summary>
			private OutValue_01PropertyHandler()
			{
			}
		}
		#endregion

		#endregion
		#region OutValue_23 domain property code

		/// <summary>
		/// OutValue_23 domain property.
		/// Description for .FBCounter.OutValue_23.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_23.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_23.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("3eb257b7-62e7-42d0-a8cc-00235242698c")]
		public bool OutValue_23
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated property with no setter; each read calls GetOutValue_23Value again.
				return OutValue_23PropertyHandler.Instance.GetValue(this);
			}
		}
		#region OutValue_23PropertyHandler

		/// <summary>
		/// Provides access to the calculated OutValue_23 domain property of
		/// <see cref="SafetyApplicationLanguage.FBCounter"/> instances.
		/// </summary>
		internal sealed class OutValue_23PropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the OutValue_23PropertyHandler.
			/// </summary>
			public static readonly OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();

			/// <summary>
			/// Get the Id of the OutValue_23 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return OutValue_23DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// The element must not be null, because the single shared handler serves all
				// counter blocks.
				return element.GetOutValue_23Value();
			}

			private OutValue_23PropertyHandler()
			{
			}
		}
		#endregion

		#endregion
		#region OutValue_45 domain property code

		/// <summary>
		/// OutValue_45 domain property.
		/// Description for .FBCounter.OutValue_45.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_45.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter/OutValue_45.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("3c5f6d98-cb87-447a-88c5-c9b7d3d88056")]
		public bool OutValue_45
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated property with no setter; each read calls GetOutValue_45Value again.
				return OutValue_45PropertyHandler.Instance.GetValue(this);
			}
		}
		#region OutValue_45PropertyHandler

		/// <summary>
		/// Provides access to the calculated OutValue_45 domain property of
		/// <see cref="SafetyApplicationLanguage.FBCounter"/> instances.
		/// </summary>
		internal sealed class OutValue_45PropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase, global::System.Boolean>
		{

			/// <summary>
			/// Gets the singleton instance of the OutValue_45PropertyHandler.
			/// </summary>
			public static readonly OutValue_45PropertyHandler Instance = new OutValue_45PropertyHandler();

			/// <summary>
			/// Get the Id of the OutValue_45 property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return OutValue_45DomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the property for .
			/// </summary>
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// The element must not be null, because the single shared handler serves all
				// counter blocks.
				return element.GetOutValue_45Value();
			}

			/// <summary>
			/// The private constructor makes the static Instance the only handler object.
			/// </summary>
			private OutValue_45PropertyHandler()
			{
			}
		}
		#endregion

		#endregion
	}
	#endregion
}

#pragma warning restore 1591
