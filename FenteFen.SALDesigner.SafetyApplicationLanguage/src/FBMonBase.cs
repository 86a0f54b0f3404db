namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	
	/// <summary>
	/// DomainClass FBMon.
	/// </summary>
	[DomainObjectId("05c96aa3-8adc-42dd-b279-1bb0c71b0f43")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	public abstract partial class FBMonBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FBMon domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x05c96aa3, 0x8adc, 0x42dd, 0xb2, 0x79, 0x1b, 0xb0, 0xc7, 0x1b, 0x0f, 0x43);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBMonBase"/>.
		/// </summary>
		protected FBMonBase(Partition partition, params PropertyAssignment[] propertyAssignments) : 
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
			// Chooses the output port whose ObjectIndex is 1, whatever its place in OutPorts. If
			// two ports share index 1, the one met first in collection order wins.
			OutPort outPort = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			if (outPort == null)
			{
				// Without a port at index 1 the monitoring block reads as false instead of
				// failing.
				return false;
			}
			return outPort.OutValue;
		}
		#endregion
		#region NumberOfInputs domain property code
		
		/// <summary>
		/// NumberOfInputs domain property Id.
		/// </summary>
		public static readonly Guid NumberOfInputsDomainPropertyId = new Guid(0x1feaf8f8, 0xb066, 0x49ea, 0x83, 0xf7, 0x7c, 0xbd, 0xa9, 0x7a, 0x42, 0x5c);
		
		/// <summary>
		/// DefaultValue and the field initializer both give 2; keep them equal so a property reset
		/// matches a new block.
		/// </summary>
		[DefaultValue((short)2)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("1feaf8f8-b066-49ea-83f7-7cbda97a425c")]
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
				// The handler wraps the write in ValueChanging and ValueChanged; writing the field
				// directly would bypass both.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Same start value as the attribute above. As a short it holds -32768 to 32767, and
		/// nothing here limits it further.
		/// </summary>
		private short numberOfInputsPropertyStorage = ((short)2);
		internal sealed partial class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBMonBase, short>
		{
			/// <summary>
			/// NumberOfInputs domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBMonBase.NumberOfInputsDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of NumberOfInputs domain property.
			/// </summary>
			/// <param name="element">FBMon instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override short GetValue(FBMonBase element)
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
			/// <param name="element">FBMon instance where property value is set.</param>
			/// <param name="newValue">New property value.</param>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override void SetValue(FBMonBase element, short newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				// A write of the current value is ignored and fires no events.
				if (newValue != oldValue)
				{
					// The change event comes before the store and the changed event after, so
					// listeners see the old value, then the new one.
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
		public static readonly Guid SafeInputsAfterDiscErrorDomainPropertyId = new Guid(0x6c69742a, 0x92ce, 0x4288, 0x9f, 0x03, 0x82, 0x66, 0x96, 0x13, 0x3e, 0xf1);
		
		/// <summary>
		/// Without a DefaultValue attribute this starts false, the bool default.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/SafeInputsAfterDiscError.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/SafeInputsAfterDiscError.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/SafeInputsAfterDiscError.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("6c69742a-92ce-4288-9f03-826696133ef1")]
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
				SafeInputsAfterDiscErrorPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private bool safeInputsAfterDiscErrorPropertyStorage;
		internal sealed partial class SafeInputsAfterDiscErrorPropertyHandler : DomainPropertyValueHandler<FBMonBase, bool>
		{
			/// <summary>
			/// SafeInputsAfterDiscError domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBMonBase.SafeInputsAfterDiscErrorDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of SafeInputsAfterDiscError domain property.
			/// </summary>
			/// <param name="element">FBMon instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override bool GetValue(FBMonBase element)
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
			/// <param name="element">FBMon instance where property value is set.</param>
			/// <param name="newValue">New property value.</param>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override void SetValue(FBMonBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				// Events fire only when the stored flag really changes.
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
		#region ManualFunctionTest domain property code
		
		/// <summary>
		/// ManualFunctionTest domain property Id.
		/// </summary>
		public static readonly Guid ManualFunctionTestDomainPropertyId = new Guid(0xfe72a0e6, 0x2ce9, 0x4116, 0xa5, 0x96, 0x77, 0xea, 0xdf, 0x2f, 0x96, 0xe6);
		
		/// <summary>
		/// Starts false like the other flag; only FBMon has this property, FBEstop does not.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/ManualFunctionTest.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/ManualFunctionTest.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/ManualFunctionTest.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("fe72a0e6-2ce9-4116-a596-77eadf2f96e6")]
		public bool ManualFunctionTest
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.manualFunctionTestPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Goes through the handler so setting the flag raises the store's change events.
				ManualFunctionTestPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private bool manualFunctionTestPropertyStorage;
		internal sealed partial class ManualFunctionTestPropertyHandler : DomainPropertyValueHandler<FBMonBase, bool>
		{
			/// <summary>
			/// ManualFunctionTest domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBMonBase.ManualFunctionTestDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of ManualFunctionTest domain property.
			/// </summary>
			/// <param name="element">FBMon instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override bool GetValue(FBMonBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.manualFunctionTestPropertyStorage;
			}
			/// <summary>
			/// Sets a new value for ManualFunctionTest domain property.
			/// </summary>
			/// <param name="element">FBMon instance where property value is set.</param>
			/// <param name="newValue">New property value.</param>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override void SetValue(FBMonBase element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				// Setting the flag to its current value does nothing and raises no events.
				if (newValue != oldValue)
				{
					// Same order as the other setters: changing before the write, changed after.
					this.ValueChanging(element, oldValue, newValue);
					element.manualFunctionTestPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#region ManualFunctionTestPropertyHandler singleton
			
			private ManualFunctionTestPropertyHandler()
			{
			}
			
			/// <summary>
			/// ManualFunctionTestPropertyHandler singleton.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
			public static readonly ManualFunctionTestPropertyHandler Instance = new ManualFunctionTestPropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue domain property code
		
		/// <summary>
		/// OutValue domain property Id.
		/// </summary>
		public static readonly Guid OutValueDomainPropertyId = new Guid(0x5a40bb82, 0x07e8, 0x4516, 0xbc, 0xb5, 0x3a, 0xc9, 0x76, 0x51, 0xe2, 0xd1);
		
		/// <summary>
		/// Calculated and read-only: recomputed from the port at index 1 on every read, never
		/// persisted.
		/// </summary>
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("5a40bb82-07e8-4516-bcb5-3ac97651e2d1")]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		internal sealed partial class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBMonBase, bool>
		{
			/// <summary>
			/// OutValue domain property Id.
			/// </summary>
			public override Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBMonBase.OutValueDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets value of OutValue domain property.
			/// </summary>
			/// <param name="element">FBMon instance whose property value is returned.</param>
			/// <returns>Property value.</returns>
			/// <exception cref="ArgumentNullException">When <paramref name="element"/> is null.</exception>
			public override bool GetValue(FBMonBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The rule for picking the port lives in GetOutValueValue; this handler only adds
				// the null check.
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
