/*
 * Holds the settings of a cam monitor function block as properties of an element in a Visual
 * Studio modeling store: five unsigned numeric parameters, an integer operation mode, and two
 * yes/no mode flags. The two flags are computed from the mode rather than stored. Every property
 * setter goes through a singleton DomainPropertyValueHandler, which compares the old and new
 * values and brackets the field write with ValueChanging and ValueChanged so the store hears of
 * the change. ExcentricMode and PendulumMode read and write OperationMode through the Get/Set
 * helper methods, where 0 means excentric and 1 means pendulum. When OperationMode changes, its
 * handler announces both flags in turn.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Represents the DomainClass named FBCamMonitor.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d16d28ab-403f-4bcb-aa26-abccef7f38b5")]
	public abstract class FBCamMonitorBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// The parameter port ids the print layout moves ports by. The ids are in no file, so the
		/// values stand apart from the port numbers the block's ports hold and move no port.
		/// </summary>
		public static class enumFBCamMonitor
		{
			/// <summary>
			/// Only one member is declared, so any code that switches over this enum sees a single
			/// named id.
			/// </summary>
			public enum FSV_PortID
			{
				/// <summary>
				/// The explicit value is what any numeric use of this id sees. Renaming the member
				/// keeps 1000, but changing the number changes the id for every user of the name.
				/// </summary>
				FSV_P_ControlSpeed = 1000,
			}
		}

		#region Constructor, domain class Id

		/// <summary>
		/// FBCamMonitor domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xd16d28abU, 0x403f, 0x4bcb, 0xaa, 0x26, 0xab, 0xcc, 0xef, 0x7f, 0x38, 0xb5);
		/// <summary>
		/// Initializes a new instance of <see cref="FBCamMonitor"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FBCamMonitorBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion // Constructor, domain class Id

		#region Custom storage of the operation mode flags

		/// <summary>
		/// Switches the operation mode to or away from the excentric mode.
		/// </summary>
		public void SetExcentricModeValue(bool newValue)
		{
			// The old flag is computed from OperationMode, not kept in a field. Calling this
			// method directly skips the ExcentricMode handler's own events, although the
			// OperationMode write below still announces the flag.
			bool oldValue = this.GetExcentricModeValue();
			// There are two guards. A flag that already matches writes nothing. During undo, redo
			// or rollback the store restores OperationMode itself, so the write is skipped and the
			// flag follows the restored mode.
			if (newValue != oldValue && !this.Store.InUndoRedoOrRollback)
			{
				// Turning excentric on selects mode 0, and turning it off selects mode 1, so
				// clearing one flag sets the other. Example: OperationMode 0 with
				// SetExcentricModeValue(false) writes 1, and GetPendulumModeValue then returns
				// true.
				this.OperationMode = newValue ? 0 : 1;
			}
		}

		/// <summary>
		/// Gets whether the excentric mode is selected.
		/// </summary>
		public bool GetExcentricModeValue()
		{
			// This is true only for mode 0. A mode outside 0 and 1, such as 3, makes both this
			// flag and the pendulum flag false.
			return this.OperationMode == 0;
		}

		/// <summary>
		/// Switches the operation mode to or away from the pendulum mode.
		/// </summary>
		public void SetPendulumModeValue(bool newValue)
		{
			// The old flag is derived from OperationMode in the same way as the excentric flag, so
			// both setters always compare against the mode's current value.
			bool oldValue = this.GetPendulumModeValue();
			// The guards match the excentric setter: there is no write when the flag already
			// matches, and none while the store is undoing, redoing or rolling back.
			if (newValue != oldValue && !this.Store.InUndoRedoOrRollback)
			{
				// Example: with OperationMode 7 the pendulum flag reads false, so setting it false
				// again writes nothing. Setting it true writes 1, and the excentric flag then
				// reads false.
				this.OperationMode = newValue ? 1 : 0;
			}
		}

		/// <summary>
		/// Gets whether the pendulum mode is selected.
		/// </summary>
		public bool GetPendulumModeValue()
		{
			// This is true only for mode 1, the value SetPendulumModeValue(true) writes.
			return this.OperationMode == 1;
		}

		#endregion // Custom storage of the operation mode flags

		#region Property StopDetectionTime

		/// <summary>
		/// Gets or sets or StopDetectionTime property value.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/StopDetectionTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/StopDetectionTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/StopDetectionTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(10)]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("54c2f55c-fa57-4003-b583-242cac75b835")]
		public ushort StopDetectionTime
		{
			// DebuggerStepThrough makes a debugger step over this accessor instead of into it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A read returns the field directly. No handler call and no store event is
				// involved.
				return this.stopDetectionTimePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the singleton handler so the change reaches the store's
				// notifications instead of landing silently in the field.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.StopDetectionTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// The field starts at 10, the same number the DefaultValue attribute on the property
		/// declares. Keep the two in step when changing either.
		/// </summary>
		private ushort stopDetectionTimePropertyStorage = 10;

		/// <summary>
		/// FBCamMonitor.StopDetectionTime domain property Id.
		/// </summary>
		public static readonly global::System.Guid StopDetectionTimeDomainPropertyId = new global::System.Guid(0x54c2f55cU, 0xfa57, 0x4003, 0xb5, 0x83, 0x24, 0x2c, 0xac, 0x75, 0xb8, 0x35);

		/// <summary>
		/// FBCamMonitor.StopDetectionTime domain property value handler.
		/// </summary>
		internal sealed class StopDetectionTimePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, ushort>
		{
			/// <summary>
			/// The constructor is private, so Instance below is the only handler object and every
			/// StopDetectionTime write shares it.
			/// </summary>
			private StopDetectionTimePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This id ties the handler to its property, letting the store match this
					// handler's events to StopDetectionTime.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.StopDetectionTimeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override ushort GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element)
			{
				// Casting to object makes this a plain reference test that no == overload on the
				// element type can change.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// This returns the raw field, so the old value compared in SetValue is exactly
				// what is stored.
				return element.stopDetectionTimePropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, ushort newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The old value is read through GetValue, which repeats the null guard but keeps a
				// single read path.
				ushort oldValue = this.GetValue(element);
				// Assigning the value already held is a no-op: there is no field write, and
				// neither ValueChanging nor ValueChanged fires.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is touched, so anything it notifies
					// still sees the old value on the element.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written between the two notifications. Moving the write outside
					// that pair would change what listeners observe.
					element.stopDetectionTimePropertyStorage = newValue;
					// ValueChanged passes both values after the write; for example, a change from
					// 10 to 25 reports 10 and 25.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.StopDetectionTimePropertyHandler Instance = new FBCamMonitorBase.StopDetectionTimePropertyHandler();
		}
		#endregion // StopDetectionTime property

		#region Property AllowedPositionJitter

		/// <summary>
		/// Gets or sets or AllowedPositionJitter property value.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/AllowedPositionJitter.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/AllowedPositionJitter.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/AllowedPositionJitter.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("7dff5f52-ea71-4be6-b890-6c398b486eaf")]
		public ushort AllowedPositionJitter
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reading this property raises no event, just as for the other stored parameters.
				return this.allowedPositionJitterPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// A value above 65535 cannot reach this setter without an explicit cast. In an
				// unchecked context, (ushort)70000 wraps to 4464 before the handler sees it.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.AllowedPositionJitterPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// With no initializer, a new block starts at 0. The two detection times start at 10
		/// instead, and this property has no DefaultValue attribute.
		/// </summary>
		private ushort allowedPositionJitterPropertyStorage;

		/// <summary>
		/// FBCamMonitor.AllowedPositionJitter domain property Id.
		/// </summary>
		public static readonly global::System.Guid AllowedPositionJitterDomainPropertyId = new global::System.Guid(0x7dff5f52U, 0xea71, 0x4be6, 0xb8, 0x90, 0x6c, 0x39, 0x8b, 0x48, 0x6e, 0xaf);

		/// <summary>
		/// FBCamMonitor.AllowedPositionJitter domain property value handler.
		/// </summary>
		internal sealed class AllowedPositionJitterPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, ushort>
		{
			/// <summary>
			/// The constructor is private, so Instance is the only AllowedPositionJitter handler.
			/// </summary>
			private AllowedPositionJitterPropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This returns the AllowedPositionJitter id, which is distinct from every
					// other property id in the class.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.AllowedPositionJitterDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override ushort GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element)
			{
				// A null element fails here with ArgumentNullException before any field access.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				return element.allowedPositionJitterPropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, ushort newValue)
			{
				// The write path applies the same null guard as the read path.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				ushort oldValue = this.GetValue(element);
				// Writing the current value, for example 0 over 0, changes nothing and raises no
				// events.
				if (newValue != oldValue)
				{
					// The change is announced before the field is written, mirroring the other
					// stored properties.
					this.ValueChanging(element, oldValue, newValue);
					// This is the only place outside the element's own initializer where this
					// field is assigned.
					element.allowedPositionJitterPropertyStorage = newValue;
					// ValueChanged runs after the write, with the old and new jitter values.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.AllowedPositionJitterPropertyHandler Instance = new FBCamMonitorBase.AllowedPositionJitterPropertyHandler();
		}
		#endregion // AllowedPositionJitter property

		#region Property OperationMode

		/// <summary>
		/// Gets or sets or OperationMode property value.
		/// </summary>
		[global::System.ComponentModel.TypeConverterAttribute(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorModeToStringTypeConverter))]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/OperationMode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/OperationMode.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/OperationMode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("939d83dc-b884-4468-a0c3-da143ad85a81")]
		public int OperationMode
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A read returns the stored integer. The two mode flags are computed from this
				// number.
				return this.operationModePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Any int is accepted, not just 0 and 1. A value like 2 leaves both mode flags
				// false.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.OperationModePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// The field defaults to 0, so a new block reads as excentric mode: ExcentricMode is true
		/// and PendulumMode is false.
		/// </summary>
		private int operationModePropertyStorage;

		/// <summary>
		/// FBCamMonitor.OperationMode domain property Id.
		/// </summary>
		public static readonly global::System.Guid OperationModeDomainPropertyId = new global::System.Guid(0x939d83dcU, 0xb884, 0x4468, 0xa0, 0xc3, 0xda, 0x14, 0x3a, 0xd8, 0x5a, 0x81);

		/// <summary>
		/// FBCamMonitor.OperationMode domain property value handler.
		/// </summary>
		internal sealed class OperationModePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, int>
		{
			/// <summary>
			/// Value change rule.
			/// </summary>
			protected override void OnValueChanged(FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, global::System.Int32 oldValue, global::System.Int32 newValue)
			{
				// The base behaviour runs first, before the derived flags are announced.
				base.OnValueChanged(element, oldValue, newValue);
				// The flags are announced only when the mode number really differs.
				if (oldValue != newValue)
				{
					// ExcentricMode has no field of its own, so a change to it is visible to
					// listeners only through this notification on its domain property, made each
					// time the mode changes.
					element.Store.DomainDataDirectory.FindDomainProperty(FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.ExcentricModeDomainPropertyId).NotifyValueChange(element);
					// PendulumMode is announced on every mode change, even one such as 5 to 6 that
					// leaves both flags false.
					element.Store.DomainDataDirectory.FindDomainProperty(FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PendulumModeDomainPropertyId).NotifyValueChange(element);
				}
			}
			/// <summary>
			/// The constructor is private, so OperationMode changes all pass through Instance and
			/// reach OnValueChanged above.
			/// </summary>
			private OperationModePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This id is the one the store uses to route OperationMode changes to this
					// handler.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.OperationModeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override int GetValue(FBCamMonitorBase element)
			{
				// The same null guard protects calls made from the flag setters by way of the
				// OperationMode property.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// This returns the stored integer, which is the value both GetExcentricModeValue
				// and GetPendulumModeValue test.
				return element.operationModePropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(FBCamMonitorBase element, int newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// Reading the old mode lets an unchanged write stop here without events.
				int oldValue = this.GetValue(element);
				// Example: writing 0 while already 0 does nothing, so no flag notification
				// follows.
				if (newValue != oldValue)
				{
					// ValueChanging is raised with the old and new mode numbers before the write.
					this.ValueChanging(element, oldValue, newValue);
					// After this write, GetExcentricModeValue and GetPendulumModeValue already
					// return flags for the new mode.
					element.operationModePropertyStorage = newValue;
					// ValueChanged leads to OnValueChanged above, which is where the two flag
					// notifications come from.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.OperationModePropertyHandler Instance = new FBCamMonitorBase.OperationModePropertyHandler();
		}
		#endregion // OperationMode property

		#region Property ExcentricMode
		
		/// <summary>
		/// Gets or sets or ExcentricMode property value.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/ExcentricMode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/ExcentricMode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("fe1c1754-283e-4ae8-81d6-744016fe75ce")]
		public bool ExcentricMode
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Unlike the stored properties, the getter also goes through the handler, because
				// the value is computed each time from OperationMode.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.ExcentricModePropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter reaches SetExcentricModeValue through the handler, which brackets the
				// mode change with this flag's own events.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.ExcentricModePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// FBCamMonitor.ExcentricMode domain property Id.
		/// </summary>
		public static readonly global::System.Guid ExcentricModeDomainPropertyId = new global::System.Guid(0xfe1c1754U, 0x283e, 0x4ae8, 0x81, 0xd6, 0x74, 0x40, 0x16, 0xfe, 0x75, 0xce);
		/// <summary>
		/// FBCamMonitor.ExcentricMode domain property value handler.
		/// </summary>
		internal sealed class ExcentricModePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, bool>
		{
			/// <summary>
			/// The constructor is private, so Instance is the only ExcentricMode handler.
			/// </summary>
			private ExcentricModePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This id is the one OperationMode's OnValueChanged looks up to announce this
					// flag.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.ExcentricModeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override bool GetValue(FBCamMonitorBase element)
			{
				// A null element fails here before the mode is read.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The flag is computed from the element's current OperationMode on every call;
				// nothing is cached.
				return element.GetExcentricModeValue();
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(FBCamMonitorBase element, bool newValue)
			{
				// The null guard comes before any read of the mode.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// This is the old flag as derived from the current mode.
				var oldValue = GetValue(element);
				// A flag that already matches leaves the mode untouched and raises no events.
				if (newValue != oldValue)
				{
					// ValueChanging announces the requested flag before the mode is written.
					this.ValueChanging(element, oldValue, newValue);
					// This writes OperationMode, whose handler raises its own events and announces
					// both flags, all nested inside this call.
					element.SetExcentricModeValue(newValue);
					// The value reported is read back instead of taken from newValue. During undo,
					// redo or rollback the helper skips the write, so the old and reported values
					// can then be equal.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.ExcentricModePropertyHandler Instance = new FBCamMonitorBase.ExcentricModePropertyHandler();
		}
		#endregion // ExcentricMode property

		#region Property PendulumMode
		
		/// <summary>
		/// Gets or sets or PendulumMode property value.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/PendulumMode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/PendulumMode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0dfb2cbc-b818-4723-8521-094e0711c6cd")]
		public bool PendulumMode
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The pendulum flag is computed from OperationMode on every read, like the
				// excentric flag.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PendulumModePropertyHandler.Instance.GetValue(this);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting this flag changes OperationMode, so ExcentricMode changes with it
				// whenever the mode moves between 0 and 1.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PendulumModePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// FBCamMonitor.PendulumMode domain property Id.
		/// </summary>
		public static readonly global::System.Guid PendulumModeDomainPropertyId = new global::System.Guid(0x0dfb2cbcU, 0xb818, 0x4723, 0x85, 0x21, 0x09, 0x4e, 0x07, 0x11, 0xc6, 0xcd);
		/// <summary>
		/// FBCamMonitor.PendulumMode domain property value handler.
		/// </summary>
		internal sealed class PendulumModePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, bool>
		{
			/// <summary>
			/// The constructor is private, so Instance is the only PendulumMode handler.
			/// </summary>
			private PendulumModePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This is the second id looked up by OperationMode's OnValueChanged.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PendulumModeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override bool GetValue(FBCamMonitorBase element)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The result is true only while OperationMode is 1.
				return element.GetPendulumModeValue();
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(FBCamMonitorBase element, bool newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The old flag is taken from the current mode before anything is written.
				var oldValue = GetValue(element);
				// Example: with mode 1, setting true stops here with no events.
				if (newValue != oldValue)
				{
					// The requested flag is announced first, as in the excentric handler.
					this.ValueChanging(element, oldValue, newValue);
					// The write goes to OperationMode, mapping true to 1 and false to 0.
					element.SetPendulumModeValue(newValue);
					// The flag is read back after the helper runs, so a skipped write during undo,
					// redo or rollback reports the unchanged flag.
					this.ValueChanged(element, oldValue, this.GetValue(element));
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.PendulumModePropertyHandler Instance = new FBCamMonitorBase.PendulumModePropertyHandler();
		}
		#endregion // PendulumMode property

		#region Property PressStartDelayTime
		
		/// <summary>
		/// Gets or sets or PressStartDelayTime property value.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/PressStartDelayTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/PressStartDelayTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/PressStartDelayTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("5b1cb6bc-b6da-47dd-a803-96e5067c277c")]
		public ushort PressStartDelayTime
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A read returns the field with no event.
				return this.pressStartDelayTimePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The write is routed through the handler so listeners hear of the change.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PressStartDelayTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// With no initializer and no DefaultValue attribute, a new block starts with 0 here.
		/// </summary>
		private ushort pressStartDelayTimePropertyStorage;
		
		/// <summary>
		/// FBCamMonitor.PressStartDelayTime domain property Id.
		/// </summary>
		public static readonly global::System.Guid PressStartDelayTimeDomainPropertyId = new global::System.Guid(0x5b1cb6bcU, 0xb6da, 0x47dd, 0xa8, 0x03, 0x96, 0xe5, 0x06, 0x7c, 0x27, 0x7c);
		/// <summary>
		/// FBCamMonitor.PressStartDelayTime domain property value handler.
		/// </summary>
		internal sealed class PressStartDelayTimePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, ushort>
		{
			/// <summary>
			/// The constructor is private, so Instance is the only PressStartDelayTime handler.
			/// </summary>
			private PressStartDelayTimePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This returns the PressStartDelayTime id for the store's bookkeeping.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.PressStartDelayTimeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override ushort GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element)
			{
				// A null element throws before the field is read.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				return element.pressStartDelayTimePropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, ushort newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The old value is fetched so an unchanged write can end without events.
				ushort oldValue = this.GetValue(element);
				// Equal values skip both the write and the notifications.
				if (newValue != oldValue)
				{
					// ValueChanging is raised before the field is updated.
					this.ValueChanging(element, oldValue, newValue);
					// The new delay is stored between the two notifications.
					element.pressStartDelayTimePropertyStorage = newValue;
					// ValueChanged is raised with the previous and new delay.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.PressStartDelayTimePropertyHandler Instance = new FBCamMonitorBase.PressStartDelayTimePropertyHandler();
		}
		#endregion // PressStartDelayTime property

		#region Property MoveDetectionTime

		/// <summary>
		/// Gets or sets or MoveDetectionTime property value.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MoveDetectionTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MoveDetectionTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MoveDetectionTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(10)]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("3e4d79ed-9b89-443c-98b1-b2d0151cbd9a")]
		public ushort MoveDetectionTime
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A read returns the field and raises nothing.
				return this.moveDetectionTimePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The write goes through the singleton handler, like every other property of the
				// class.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.MoveDetectionTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// The field starts at 10, matching the property's DefaultValue attribute, just as
		/// StopDetectionTime does.
		/// </summary>
		private ushort moveDetectionTimePropertyStorage = 10;

		/// <summary>
		/// FBCamMonitor.MoveDetectionTime domain property Id.
		/// </summary>
		public static readonly global::System.Guid MoveDetectionTimeDomainPropertyId = new global::System.Guid(0x3e4d79edU, 0x9b89, 0x443c, 0x98, 0xb1, 0xb2, 0xd0, 0x15, 0x1c, 0xbd, 0x9a);

		/// <summary>
		/// FBCamMonitor.MoveDetectionTime domain property value handler.
		/// </summary>
		internal sealed class MoveDetectionTimePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, ushort>
		{
			/// <summary>
			/// The constructor is private, so all MoveDetectionTime writes share Instance.
			/// </summary>
			private MoveDetectionTimePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This returns the MoveDetectionTime id, so the store can tell this handler's
					// events apart from StopDetectionTime's.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.MoveDetectionTimeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override ushort GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element)
			{
				// A null element is rejected before the field is accessed.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				return element.moveDetectionTimePropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, ushort newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The old value is read first; for a new block it is 10.
				ushort oldValue = this.GetValue(element);
				// Example: setting 10 on a new block changes nothing, while setting 20 runs the
				// three steps below.
				if (newValue != oldValue)
				{
					// ValueChanging is raised while the old value is still in place.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written between the notifications.
					element.moveDetectionTimePropertyStorage = newValue;
					// ValueChanged is raised after the write, for example with 10 and 20.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.MoveDetectionTimePropertyHandler Instance = new FBCamMonitorBase.MoveDetectionTimePropertyHandler();
		}
		#endregion // MoveDetectionTime property

		#region Property MinPositionChange
		/// <summary>
		/// Gets or sets or MinPositionChange property value.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MinPositionChange.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MinPositionChange.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitor/MinPositionChange.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("ed623053-87df-4c3d-aeb4-b9c1dee4ed18")]
		public uint MinPositionChange
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A read returns the uint field with no event.
				return this.minPositionChangePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This is the only property here typed uint, so it accepts values up to
				// 4294967295, while the ushort ones stop at 65535.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.MinPositionChangePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// The field starts at 0 and has no DefaultValue attribute.
		/// </summary>
		private uint minPositionChangePropertyStorage;
		
		/// <summary>
		/// FBCamMonitor.MinPositionChange domain property Id.
		/// </summary>
		public static readonly global::System.Guid MinPositionChangeDomainPropertyId = new global::System.Guid(0xed623053U, 0x87df, 0x4c3d, 0xae, 0xb4, 0xb9, 0xc1, 0xde, 0xe4, 0xed, 0x18);
		
		/// <summary>
		/// FBCamMonitor.MinPositionChange domain property value handler.
		/// </summary>
		internal sealed class MinPositionChangePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBCamMonitorBase, uint>
		{
			/// <summary>
			/// The constructor is private, so Instance is the only MinPositionChange handler.
			/// </summary>
			private MinPositionChangePropertyHandler()
			{
			}
			/// <summary>
			/// Gets domain property Id this value handler is associated with.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This returns the MinPositionChange id used by the store to route this
					// property's events.
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.MinPositionChangeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value associated with the specified element.
			/// </summary>
			public sealed override uint GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element)
			{
				// A null element throws ArgumentNullException here.
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				return element.minPositionChangePropertyStorage;
			}
			/// <summary>
			/// Sets new value on the specified element.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase element, uint newValue)
			{
				if ((object)element == null)
					throw new global::System.ArgumentNullException("element");
				// The old uint value is read for the comparison below.
				uint oldValue = this.GetValue(element);
				// An unchanged value skips the write and both notifications.
				if (newValue != oldValue)
				{
					// The old and new values are announced before the write.
					this.ValueChanging(element, oldValue, newValue);
					// The new minimum is stored between the notifications.
					element.minPositionChangePropertyStorage = newValue;
					// ValueChanged is raised after the field holds the new value.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Singleton value handler instance.
			/// </summary>
			public static readonly FBCamMonitorBase.MinPositionChangePropertyHandler Instance = new FBCamMonitorBase.MinPositionChangePropertyHandler();
		}
		#endregion // MinPositionChange property
	}
}
