namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	
	/// <summary>
	/// DomainClass FBEstop.
	/// </summary>
	[DomainObjectId("7ac3c748-b061-461f-85bb-e4d38bd67ca3")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	public abstract partial class FBEstopBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FBEstop domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x7ac3c748, 0xb061, 0x461f, 0x85, 0xbb, 0xe4, 0xd3, 0x8b, 0xd6, 0x7c, 0xa3);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBEstopBase"/>.
		/// </summary>
		protected FBEstopBase(Partition partition, params PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region OutValue calculation
		
		/// <summary>
		/// Calculates the OutValue domain property from the output port with index 1.
		/// </summary>
		/// <returns>Output value of that port, or false when there is none.</returns>
		public bool GetOutValueValue()
		{
			// The port is picked by ObjectIndex, not by position in OutPorts, so reordering the
			// collection does not change which port feeds OutValue. If several ports carry index
			// 1, FirstOrDefault takes the first one met in collection order.
			OutPort outPort = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			// A block with no port at index 1 reports false, so a block still missing its output
			// reads as not active rather than throwing.
			if (outPort == null)
			{
				return false;
			}
			return outPort.OutValue;
		}
		#endregion
		#region NumberOfInputs domain property code
		
		/// <summary>
		/// NumberOfInputs domain property Id.
		/// </summary>
		public static readonly Guid NumberOfInputsDomainPropertyId = new Guid(0xa5e6cca9, 0x73e9, 0x48a4, 0xa4, 0x87, 0x15, 0xd, 0x43, 0x10, 0x3d, 0xe2);
		
		/// <summary>
		/// The attribute default and the field initializer below both say 2; change them together,
		/// or a property reset and a fresh block will disagree.
		/// </summary>
		[DefaultValue((short)2)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("a5e6cca9-73e9-48a4-a487-150d43103de2")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler so the store sees ValueChanging and ValueChanged;
				// assigning the field directly would skip those notifications.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts at 2 to match DefaultValue above. The type is short, so any value from -32768 to
		/// 32767 is accepted here; no range is checked.
		/// </summary>
		private short numberOfInputsPropertyStorage = ((short)2);
		internal sealed partial class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBEstopBase, short>
		{
			/// <summary>
			/// NumberOfInputs domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBEstopBase.NumberOfInputsDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of NumberOfInputs domain property.
			/// </summary>
			/// <param name="element">FBEstop instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override short GetValue(FBEstopBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}
			/// <summary>
			/// Sets a new value for NumberOfInputs domain property.
			/// </summary>
			/// <param name="element">FBEstop instance where property value is set.</param>
			/// <param name="newValue">New property value.</param>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override void SetValue(FBEstopBase element, short newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Old value is read through GetValue so the same null check and storage path apply
				// to reads and writes.
				short oldValue = this.GetValue(element);
				// Equal values return early, so setting the current value raises no events.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is written and ValueChanged after, so
					// each handler sees the old value still in place or the new value already
					// stored.
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#region NumberOfInputsPropertyHandler singleton
			
			private NumberOfInputsPropertyHandler()
			{
			}
			
			/// <summary>
			/// NumberOfInputsPropertyHandler singleton.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
			public static readonly NumberOfInputsPropertyHandler Instance = new NumberOfInputsPropertyHandler();
			#endregion
		}
		#endregion
		#region SafeInputsAfterDiscError domain property code
		
		/// <summary>
		/// SafeInputsAfterDiscError domain property Id.
		/// </summary>
		public static readonly Guid SafeInputsAfterDiscErrorDomainPropertyId = new Guid(0xc52fc1bc, 0x712f, 0x47e4, 0xaa, 0xfa, 0x86, 0x66, 0x81, 0x8e, 0x4f, 0x83);
		
		/// <summary>
		/// No DefaultValue attribute is given, so the default is the bool default, false.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/SafeInputsAfterDiscError.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/SafeInputsAfterDiscError.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/SafeInputsAfterDiscError.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c52fc1bc-712f-47e4-aafa-8666818e4f83")]
		public bool SafeInputsAfterDiscError
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.safeInputsAfterDiscErrorPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routed through the handler for the same change notifications as NumberOfInputs.
				SafeInputsAfterDiscErrorPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private bool safeInputsAfterDiscErrorPropertyStorage;
		internal sealed partial class SafeInputsAfterDiscErrorPropertyHandler : DomainPropertyValueHandler<FBEstopBase, bool>
		{
			/// <summary>
			/// SafeInputsAfterDiscError domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBEstopBase.SafeInputsAfterDiscErrorDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of SafeInputsAfterDiscError domain property.
			/// </summary>
			/// <param name="element">FBEstop instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override bool GetValue(FBEstopBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.safeInputsAfterDiscErrorPropertyStorage;
			}
			/// <summary>
			/// Sets a new value for SafeInputsAfterDiscError domain property.
			/// </summary>
			/// <param name="element">FBEstop instance where property value is set.</param>
			/// <param name="newValue">New property value.</param>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override void SetValue(FBEstopBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				// Only a real flip from false to true or back raises change events.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.safeInputsAfterDiscErrorPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#region SafeInputsAfterDiscErrorPropertyHandler singleton
			
			private SafeInputsAfterDiscErrorPropertyHandler()
			{
			}
			
			/// <summary>
			/// SafeInputsAfterDiscErrorPropertyHandler singleton.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
			public static readonly SafeInputsAfterDiscErrorPropertyHandler Instance = new SafeInputsAfterDiscErrorPropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue domain property code
		
		/// <summary>
		/// OutValue domain property Id.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x1fb3ebd5, 0xea08, 0x467a, 0x92, 0x45, 0x7c, 0xcd, 0xd3, 0xc7, 0x88, 0x2a);
		
		/// <summary>
		/// Calculated kind: nothing is stored; each read calls GetOutValueValue, so the value
		/// follows the port at index 1 at the moment of the read.
		/// </summary>
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("1fb3ebd5-ea08-467a-9245-7ccdd3c7882a")]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// No setter exists; the value can change only through the output port.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		internal sealed partial class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBEstopBase, bool>
		{
			/// <summary>
			/// OutValue domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBEstopBase.OutValueDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of OutValue domain property.
			/// </summary>
			/// <param name="element">FBEstop instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override bool GetValue(FBEstopBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Delegates to the element so the lookup rule stays in one method,
				// GetOutValueValue.
				return element.GetOutValueValue();
			}
			#region OutValuePropertyHandler singleton
			
			private OutValuePropertyHandler()
			{
			}
			
			/// <summary>
			/// OutValuePropertyHandler singleton.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
			#endregion
		}
		#endregion
	}
}
