namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Windows;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// DomainClass FBSpeed
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("fb422e3f-d423-4b16-88bb-be0ec941ca31")]
	public abstract class FBSpeedBase : AnalogFunctionBlock
	{
		#region Constructor, domain-specific
		
		/// <summary>
		/// The Constructor.
		/// </summary>
		/// <param name="partition">Partition where the new instance goes. New instance will be added to the partition's elements.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once construction is complete.</param>
		protected FBSpeedBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Domain Class Id
		/// <summary>
		/// DomainClass FBSpeed, Id: fb422e3f-d423-4b16-88bb-be0ec941ca31
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0xfb422e3f, 0xd423, 0x4b16, 0x88, 0xbb, 0xbe, 0x0e, 0xc9, 0x41, 0xca, 0x31);
		#endregion

		#region PropertyHandlers

		#region OutValue Property Handler

		/// <summary>
		/// DomainProperty OutValue, Id: 6ad8869a-30f9-4ac9-be44-947b09420af4.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.DesignRules", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "Generated code.")]
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x6ad8869a, 0x30f9, 0x4ac9, 0xbe, 0x44, 0x94, 0x7b, 0x09, 0x42, 0x0a, 0xf4);

		/// <summary>
		/// Gets the value of the calculated OutValue property: the value of the output port with index 1.
		/// </summary>
		/// <returns>The output value, or false if there is no such port.</returns>
		public bool GetOutValueValue()
		{
			// Only the port whose ObjectIndex is 1 counts; other ports are ignored. If several
			// share that index, the first one in OutPorts order wins.
			OutPort port = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			// With no port at index 1, for example before ports exist, the result is false rather
			// than an error, so callers cannot tell a missing port from an inactive one.
			if (port == null)
				return false;
			return port.OutValue;
		}

		/// <summary>
		/// Accessor for the OutValue property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed/OutValue.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed/OutValue.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("6ad8869a-30f9-4ac9-be44-947b09420af4")]
		public System.Boolean OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// This property is calculated and has no storage or setter. Every read recomputes
				// it from the ports through GetOutValueValue.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// Value handler for the FBSpeed.OutValue domain property.
		/// </summary>
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBSpeedBase, System.Boolean>
		{
			/// <summary>
			/// PropertyHandler singleton.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
			/// <summary>
			/// The constructor is private so Instance stays the only handler for this property.
			/// </summary>
			private OutValuePropertyHandler()
			{
			}
			
			/// <summary>
			/// It's a good practice to cache property identifier, so that the DomainModel doesn't have to do a qUery to find proper info.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OutValueDomainPropertyId; }
			}
			
			public sealed override System.Boolean GetValue(FBSpeedBase element)
			{
				// A null element throws here instead of failing later inside the element call.
				if (element == null)
					throw new ArgumentNullException("element");
				// The handler only forwards to the element, so the rule for the value lives in
				// GetOutValueValue.
				return element.GetOutValueValue();
			}
		}
		#endregion

		#region Overflow Property Handler

		/// <summary>
		/// DomainProperty Overflow, Id: 28251106-ea83-429d-9976-0b9eb717e69e.
		/// </summary>
		public static readonly Guid OverflowDomainPropertyId = new Guid(0x28251106, 0xea83, 0x429d, 0x99, 0x76, 0x0b, 0x9e, 0xb7, 0x17, 0xe6, 0x9e);
		
		/// <summary>
		/// Storage for Overflow
		/// </summary>
		private bool overflowPropertyStorage = true;

		/// <summary>
		/// Accessor for the Overflow property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed/Overflow.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed/Overflow.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSpeed/Overflow.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(true)]
		[DomainObjectId("28251106-ea83-429d-9976-0b9eb717e69e")]
		public System.Boolean Overflow
		{
			[DebuggerStepThrough]
			get
			{
				return overflowPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// The setter goes through the handler rather than writing the field directly, so
				// every assignment passes through the change notifications. The getter reads the
				// field without them.
				OverflowPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the FBSpeed.Overflow domain property.
		/// </summary>
		internal sealed class OverflowPropertyHandler : DomainPropertyValueHandler<FBSpeedBase, System.Boolean>
		{
			/// <summary>
			/// PropertyHandler singleton.
			/// </summary>
			public static readonly OverflowPropertyHandler Instance = new OverflowPropertyHandler();
			/// <summary>
			/// The constructor is private so Instance stays the only handler for this property.
			/// </summary>
			private OverflowPropertyHandler()
			{
			}
			
			/// <summary>
			/// It's a good practice to cache property identifier, so that the DomainModel doesn't have to do a qUery to find proper info.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OverflowDomainPropertyId; }
			}
			
			public sealed override System.Boolean GetValue(FBSpeedBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.overflowPropertyStorage;
			}
			
			public sealed override void SetValue(FBSpeedBase element, System.Boolean newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				// The current value is read through GetValue, so this comparison uses the same
				// source the getter reads.
				System.Boolean oldValue = GetValue(element);
				// Assigning the value it already holds does nothing. No change events fire and
				// nothing is recorded, so setting true on a new element, where storage is already
				// true, leaves no trace.
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					// Raise ValueChanging before the field is written and ValueChanged after it,
					// so the store sees the old value first and then the new one, and the change
					// can be recorded and undone. Writing the field outside this pair would skip
					// the record.
					element.overflowPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#endregion
	}

}
