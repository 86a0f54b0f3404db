namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// The 'FB_Decouple' domain class.
	/// </summary>
	[DomainObjectId("0a98a0ac-54a9-4be2-b5ca-b1196978c252")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("ClassDesignRules", "CR0060:Reference Equals(object) or operator == overloads should not be overridden by a concrete class.", Justification="Generated code.")]
	[global::System.CLSCompliant(true)]
	public abstract partial class FBDecoupleBase : FunctionBlock
	{
		#region Constructor, domain class Id

		/// <summary>
		/// Domain Class Id for FBDecouple.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x0a98a0ac, 0x54a9, 0x4be2, 0xb5, 0xca, 0xb1, 0x19, 0x69, 0x78, 0xc2, 0x52);

		/// <summary>
		/// Creates an instance of the FBDecouple domain class in the Partition.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the elemen is created.</param>
		protected FBDecoupleBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		#region DomainProperty Id accessors

		/// <summary>
		/// Domain Property Id accessor for NumberOfInputs.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x7fae59c6, 0x0315, 0x41c5, 0x96, 0x21, 0x79, 0x80, 0x8f, 0xb6, 0x23, 0x7c);
		#endregion
		#region Property handling: NumberOfInputs

		/// <summary>
		/// The 'NumberOfInputs' domain property value handler for the FBDecouple domain class.
		/// </summary>
		internal sealed partial class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBDecoupleBase, short>
		{
			#region Constructor

			/// <summary>
			/// Private; Instance is the only handler.
			/// </summary>
			private NumberOfInputsPropertyHandler()
			{
			}

			#endregion

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Must match the DomainObjectId Guid on NumberOfInputs.
					return FBDecoupleBase.NumberOfInputsDomainPropertyId;
				}
			}

			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new NumberOfInputsPropertyHandler();

			/// <summary>
			/// Gets the value of the 'NumberOfInputs' domain property.
			/// </summary>
			/// <param name="element">An instance of FBDecouple.</param>
			/// <returns>The value of the property.</returns>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification="Generated code.")]
			public sealed override global::System.Int16 GetValue(FBDecoupleBase element)
			{
				// Null is rejected before the field is read.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the stored count, which starts at 1 for decouple blocks.
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the 'NumberOfInputs' domain property.
			/// </summary>
			/// <param name="element">An instance of FBDecouple.</param>
			/// <param name="newValue">The new value of the property.</param>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification="Generated code.")]
			public sealed override void SetValue(FBDecoupleBase element, global::System.Int16 newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				// Skips events when the count is unchanged.
				if (newValue != oldValue)
				{
					// The write sits between the changing and changed events; it needs a store
					// transaction. No range is checked, so zero or negative counts are stored as
					// given.
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
		#region Storage, and handling of multiplicities

		/// <summary>
		/// Backing store for the NumberOfInputs domain property.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification="Generated code.")]
		private short numberOfInputsPropertyStorage = (short)1;
		
		/// <summary>
		/// Gets or sets the value of the 'NumberOfInputs' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecouple/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute((short)1)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("7fae59c6-0315-41c5-9621-79808fb6237c")]
		public short NumberOfInputs
		{
			// ReadOnly and Browsable(false) only affect the property grid; code can still change
			// the count through the setter.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Goes through the handler so the change is recorded by the store.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#endregion

	}
}
