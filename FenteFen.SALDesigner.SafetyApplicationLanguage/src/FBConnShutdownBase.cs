/*
 * Abstract domain class for a function block kind, derived from FunctionBlock and registered with
 * the modeling store through its Guids and DomainObjectId attributes. It keeps one stored short,
 * NumberOfInputs, in a private field. Reads come straight from that field, and writes pass through
 * a single shared value handler that does nothing on an unchanged value and otherwise raises
 * changing and changed callbacks around the store. OutValue is calculated on every read: its
 * getter asks a calculated handler, which calls GetOutValueValue, and that method reports the
 * output of the port at ObjectIndex 1 or false when that port is absent. Subclasses create
 * instances through the protected constructor.
 */
#pragma warning disable 1591
#pragma warning disable 168
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	// Domain class FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown.
	[Microsoft.VisualStudio.Modeling.DomainObjectId("545f1940-5e75-42c5-8f8e-a98880d8f7c2")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class FBConnShutdownBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region FBConnShutdownBase Domain Properties
		#region Id

		/// <summary>
		/// Domain class Id.
		/// </summary>
		public new static readonly System.Guid DomainClassId = new System.Guid(0x545f1940, 0x5e75, 0x42c5, 0x8f, 0x8e, 0xa9, 0x88, 0x80, 0xd8, 0xf7, 0xc2);
		#endregion
		#region NumberOfInputs

		/// <summary>
		/// DomainProperty NumberOfInputs.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/NumberOfInputs.Description
		/// </summary>
		public static readonly System.Guid NumberOfInputsDomainPropertyId = new System.Guid(0x8b045121, 0xe9fd, 0x4124, 0x97, 0x73, 0x5, 0xbf, 0x68, 0xb9, 0xb2, 0x6b);

		/// <summary>
		/// DefaultValue(2) must match the field initializer: tools use the attribute to judge
		/// whether the value differs from its default, and the initializer sets the actual starting
		/// value. Browsable(false) and ReadOnly(true) keep the property out of property grids and
		/// do not block the public setter.
		/// </summary>
		[System.ComponentModel.DefaultValue(2)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8b045121-e9fd-4124-9773-05bf68b9b26b")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns the backing field without calling the handler.
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes are routed through the handler so that the equality check and the change
				// callbacks always run; a direct field assignment would bypass them.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Holds NumberOfInputs, starting at 2 for each new instance. No validation happens here,
		/// so any short, zero or negative included, is kept as given.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;

		/// <summary>
		/// Sealed, with a private constructor, so the static Instance field is the only handler
		/// object, shared by every FBConnShutdownBase element.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBConnShutdownBase, short>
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
					// Points this handler at the id declared above; the Guid matches the
					// property's DomainObjectId attribute string.
					return FBConnShutdownBase.NumberOfInputsDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBConnShutdownBase for which to get the 
			/// value.</param>
			/// <returns>Value of NumberOfInputs.</returns>
			public sealed override short GetValue(FBConnShutdownBase element)
			{
				// A null element throws ArgumentNullException before the field read is reached.
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBConnShutdownBase for which to set the 
			/// value.</param>
			/// <param name="newValue">new value of NumberOfInputs.</param>
			public sealed override void SetValue(FBConnShutdownBase element, short newValue)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Reads the previous value through GetValue, so the null check runs again before
				// the comparison.
				short oldValue = GetValue(element);
				// When the new value equals the stored one, nothing happens and no callback fires.
				// Going from 2 to 4 fires ValueChanging, stores 4, and then fires ValueChanged.
				if (newValue != oldValue)
				{
					// Call the key callback HandledChanging.
					ValueChanging(element, oldValue, newValue);
					// The store sits between the callbacks, so ValueChanging observes oldValue
					// still in the field and ValueChanged observes newValue already in it.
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
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/OutValue.Description
		/// </summary>
		public static readonly System.Guid OutValueDomainPropertyId = new System.Guid(0xb95081bb, 0x8e12, 0x4101, 0x82, 0x99, 0x5c, 0xe1, 0xd6, 0xbc, 0xf5, 0x2f);

		/// <summary>
		/// Read-only and hidden in property grids, and it has no setter in code either; it reflects
		/// the output port it reads.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b95081bb-8e12-4101-8299-5ce1d6bcf52f")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// There is no cache, so every read runs the port lookup again.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// A calculated handler that keeps no storage of its own; reads are forwarded to
		/// GetOutValueValue.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBConnShutdownBase, bool>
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
					return FBConnShutdownBase.OutValueDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the calculated property.
			/// </summary>
			/// <param name="element">Instance of FBConnShutdownBase for which to get the 
			/// value.</param>
			/// <returns>Value of OutValue.</returns>
			public sealed override bool GetValue(FBConnShutdownBase element)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Any change to the port lookup in GetOutValueValue directly changes the OutValue
				// property.
				return element.GetOutValueValue();
			}

			/// <summary>
			/// The one instance of the OutValue property handler.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion

		#region FBConnShutdownBase Getters and Setters
        /// <summary>
        /// Picks the first output port with ObjectIndex 1 and returns its OutValue; when several
        /// ports carry index 1, the earliest in collection order is used. For example, ports at
        /// index 0 (true) and index 1 (false) give false.
        /// </summary>
        public bool GetOutValueValue()
        {
            var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
            // With no port at index 1, including an empty OutPorts collection, the result is false
            // rather than an exception.
            if (outPort == null) return false;

            return outPort.OutValue;
        }
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Constructor for FBConnShutdownBase
		/// </summary>
		protected FBConnShutdownBase(Partition partition, params PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
#pragma warning restore 168
#pragma warning restore 1591
