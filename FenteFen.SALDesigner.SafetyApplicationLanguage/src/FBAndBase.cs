/*
 * Abstract domain class for one kind of function block, built on FunctionBlock and tied to the
 * modeling store by its Guids and DomainObjectId attributes. NumberOfInputs is a stored short: it
 * is read straight from a private field but written through a singleton value handler that ignores
 * unchanged values and brackets each write with change callbacks. OutValue has no storage. Its
 * getter asks a calculated-value handler, which calls GetOutValueValue to read the output of the
 * port at ObjectIndex 1, or returns false when there is no such port. Instances come only from
 * subclasses, through the protected constructor.
 */
#pragma warning disable 1591
#pragma warning disable 168
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	// Domain class FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.
	[Microsoft.VisualStudio.Modeling.DomainObjectId("89402431-acaa-4e6b-bcac-38b73ef7bf3a")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class FBAndBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region FBAndBase Domain Properties
		#region Id

		/// <summary>
		/// Domain class Id.
		/// </summary>
		public new static readonly System.Guid DomainClassId = new System.Guid(0x89402431, 0xacaa, 0x4e6b, 0xbc, 0xac, 0x38, 0xb7, 0x3e, 0xf7, 0xbf, 0x3a);
		#endregion
		#region NumberOfInputs

		/// <summary>
		/// DomainProperty NumberOfInputs.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/NumberOfInputs.Description
		/// </summary>
		public static readonly System.Guid NumberOfInputsDomainPropertyId = new System.Guid(0x9fde6c86, 0x4a49, 0x4b01, 0x9d, 0x5, 0x4a, 0x8c, 0x42, 0xbe, 0x4d, 0x5c);

		/// <summary>
		/// Keep DefaultValue(2) in step with the field initializer below. The attribute tells
		/// component-model tools which value counts as the default, while the initializer sets the
		/// value a new element starts with. Browsable(false) and ReadOnly(true) hide the property
		/// from property grids, but the public setter still accepts writes from code.
		/// </summary>
		[System.ComponentModel.DefaultValue(2)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9fde6c86-4a49-4b01-9d05-4a8c42be4d5c")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads return the field directly, with no handler call or callback.
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the shared handler so that its equality check and change
				// callbacks run; assigning the field directly would skip both.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Backing field for NumberOfInputs, starting at 2 on every new instance. No range check is
		/// applied anywhere here, so zero or negative values are stored as given.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;

		/// <summary>
		/// The private constructor leaves the static Instance field as the only handler object, and
		/// every FBAndBase element shares it.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBAndBase, short>
		{
			private NumberOfInputsPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the domain property for this handler.
			/// </summary>
			public sealed override System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Links the handler to the property id declared above; the same Guid appears
					// in the property's DomainObjectId attribute.
					return FBAndBase.NumberOfInputsDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBAndBase for which to get the 
			/// value.</param>
			/// <returns>Value of NumberOfInputs.</returns>
			public sealed override short GetValue(FBAndBase element)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBAndBase for which to set the 
			/// value.</param>
			/// <param name="newValue">new value of NumberOfInputs.</param>
			public sealed override void SetValue(FBAndBase element, short newValue)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Takes the old value through GetValue, which repeats the null check and reads the
				// backing field.
				short oldValue = GetValue(element);
				// Equal values skip everything. Setting 2 to 2 raises no callbacks, while setting
				// 2 to 3 runs ValueChanging, then the field write, then ValueChanged.
				if (newValue != oldValue)
				{
					// Call the key callback HandledChanging.
					ValueChanging(element, oldValue, newValue);
					// Because the field is written between the two callbacks, ValueChanging runs
					// while oldValue is still stored and ValueChanged runs after newValue is in
					// place.
					element.numberOfInputsPropertyStorage = newValue;
					// Call the Key callback HandledChanged.
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// The one instance of the NumberOfInputs property handler.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new NumberOfInputsPropertyHandler();
		}
		#endregion
		#region OutValue

		/// <summary>
		/// DomainProperty OutValue.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/OutValue.Description
		/// </summary>
		public static readonly System.Guid OutValueDomainPropertyId = new System.Guid(0xaf1d6ffd, 0xaa31, 0x45a5, 0xb2, 0xbd, 0x42, 0x5d, 0xa3, 0xe5, 0xd9, 0x9d);

		/// <summary>
		/// A calculated property with no setter, so code cannot assign it; its value follows the
		/// output port it is read from.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("af1d6ffd-aa31-45a5-b2bd-425da3e5d99d")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each read recomputes the value through the handler, because nothing is cached.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Holds no storage and defines no setter; it only forwards reads to GetOutValueValue.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBAndBase, bool>
		{
			private OutValuePropertyHandler()
			{
			}

			/// <summary>
			/// Gets the domain property for this handler.
			/// </summary>
			public sealed override System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBAndBase.OutValueDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the calculated property.
			/// </summary>
			/// <param name="element">Instance of FBAndBase for which to get the 
			/// value.</param>
			/// <returns>Value of OutValue.</returns>
			public sealed override bool GetValue(FBAndBase element)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Changing the port lookup in GetOutValueValue changes what OutValue reports.
				return element.GetOutValueValue();
			}

			/// <summary>
			/// The one instance of the OutValue property handler.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion

		#region FBAndBase Getters and Setters
        /// <summary>
        /// Takes the first output port whose ObjectIndex is 1 and returns its OutValue. If several
        /// ports share index 1, the first in collection order wins. For example, ports at index 0
        /// (false) and index 1 (true) give true.
        /// </summary>
        public bool GetOutValueValue()
        {
            var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
            // An empty OutPorts collection, or one with no port at index 1, gives false instead of
            // throwing.
            if (outPort == null) return false;

            return outPort.OutValue;
        }
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Constructor for FBAndBase
		/// </summary>
		protected FBAndBase(Partition partition, params PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
#pragma warning restore 168
#pragma warning restore 1591
