namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// The 'FB_Opmode' domain class.
	/// </summary>
	[DomainObjectId("b80a2b7b-9584-4ca5-80a8-d20e308b9e66")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("ClassDesignRules", "CR0060:Reference Equals(object) or operator == overloads should not be overridden by a concrete class.", Justification="Generated code.")]
	[global::System.CLSCompliant(true)]
	public abstract partial class FBOpmodeBase : FunctionBlock
	{
		#region Constructor, domain class Id

		/// <summary>
		/// Domain Class Id for FBOpmode.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb80a2b7b, 0x9584, 0x4ca5, 0x80, 0xa8, 0xd2, 0x0e, 0x30, 0x8b, 0x9e, 0x66);

		/// <summary>
		/// Creates an instance of the FBOpmode domain class in the Partition.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the elemen is created.</param>
		protected FBOpmodeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		#region DomainProperty Id accessors

		/// <summary>
		/// Domain Property Id accessor for NumberOfInputs.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x3b24a4a3, 0x428f, 0x4bc2, 0x86, 0x42, 0x0a, 0xc6, 0xb1, 0xb7, 0x1e, 0x23);
		#endregion
		#region Property handling: NumberOfInputs

		/// <summary>
		/// The 'NumberOfInputs' domain property value handler for the FBOpmode domain class.
		/// </summary>
		internal sealed partial class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBOpmodeBase, short>
		{
			#region Constructor

			/// <summary>
			/// Private; Instance is the shared handler.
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
					// Must equal the FBOpmode NumberOfInputs DomainObjectId, which is a different
					// Guid from the decouple block's property of the same name.
					return FBOpmodeBase.NumberOfInputsDomainPropertyId;
				}
			}

			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new NumberOfInputsPropertyHandler();

			/// <summary>
			/// Gets the value of the 'NumberOfInputs' domain property.
			/// </summary>
			/// <param name="element">An instance of FBOpmode.</param>
			/// <returns>The value of the property.</returns>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification="Generated code.")]
			public sealed override global::System.Int16 GetValue(FBOpmodeBase element)
			{
				// Null is rejected before the field is read.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the stored count, which starts at 2 for operating-mode blocks, unlike 1
				// for decouple blocks.
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the 'NumberOfInputs' domain property.
			/// </summary>
			/// <param name="element">An instance of FBOpmode.</param>
			/// <param name="newValue">The new value of the property.</param>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification="Generated code.")]
			public sealed override void SetValue(FBOpmodeBase element, global::System.Int16 newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				// An unchanged count raises no events.
				if (newValue != oldValue)
				{
					// The changing event comes before the write and the changed event after it;
					// this needs an open transaction. No bounds are checked here.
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
		private short numberOfInputsPropertyStorage = (short)2;
		
		/// <summary>
		/// Gets or sets the value of the 'NumberOfInputs' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute((short)2)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("3b24a4a3-428f-4bc2-8642-0ac6b1b71e23")]
		public short NumberOfInputs
		{
			// Hidden and read-only in the property grid, but still writable from code.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Routed through the handler so the store tracks the change.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#endregion

	}
}
