/*
 * Abstract domain class for a function block kind on top of FunctionBlock, registered with the
 * modeling store through its Guids and DomainObjectId attributes. NumberOfInputs is a stored short
 * in a private field: reads return that field, and writes go through a singleton value handler
 * that skips unchanged values and otherwise surrounds the write with changing and changed
 * callbacks. OutValue is calculated and never stored. Its getter calls a calculated handler, which
 * calls GetOutValueValue, and that method returns the output of the port at ObjectIndex 0, or
 * false if that port is missing. Only subclasses can build instances, through the protected
 * constructor.
 */
#pragma warning disable 1591
#pragma warning disable 168
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	// Domain class FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm.
	[Microsoft.VisualStudio.Modeling.DomainObjectId("dc7dbd18-82d3-496b-a63d-927487e0f8b9")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class FBEdmBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region FBEdmBase Domain Properties
		#region Id

		/// <summary>
		/// Domain class Id.
		/// </summary>
		public new static readonly System.Guid DomainClassId = new System.Guid(0xdc7dbd18, 0x82d3, 0x496b, 0xa6, 0x3d, 0x92, 0x74, 0x87, 0xe0, 0xf8, 0xb9);
		#endregion
		#region NumberOfInputs

		/// <summary>
		/// DomainProperty NumberOfInputs.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/NumberOfInputs.Description
		/// </summary>
		public static readonly System.Guid NumberOfInputsDomainPropertyId = new System.Guid(0xe5807a72, 0x3a1f, 0x4d35, 0xba, 0x8, 0xdd, 0xe5, 0x22, 0x19, 0x8f, 0xed);

		/// <summary>
		/// Keep DefaultValue(2) and the field initializer below equal: the attribute is what tools
		/// compare against as the default, and the initializer is the real starting value.
		/// Browsable(false) and ReadOnly(true) keep the property out of property grids, but code
		/// can still set it through the public setter.
		/// </summary>
		[System.ComponentModel.DefaultValue(2)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e5807a72-3a1f-4d35-ba08-dde522198fed")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads bypass the handler and return the field as stored.
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Every write goes through the handler, which compares values and raises the
				// change callbacks; writing the field directly would skip them.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Storage for NumberOfInputs, starting at 2 on each new instance. Nothing here checks the
		/// range, so zero or negative shorts are kept as given.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;

		/// <summary>
		/// Its private constructor means the static Instance field is the only handler object,
		/// shared by all FBEdmBase elements.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<FBEdmBase, short>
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
					// Returns the property id declared above, the same Guid as in the property's
					// DomainObjectId attribute.
					return FBEdmBase.NumberOfInputsDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBEdmBase for which to get the 
			/// value.</param>
			/// <returns>Value of NumberOfInputs.</returns>
			public sealed override short GetValue(FBEdmBase element)
			{
				// A null element throws ArgumentNullException instead of failing on the field
				// read.
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the property.
			/// </summary>
			/// <param name="element">Instance of FBEdmBase for which to set the 
			/// value.</param>
			/// <param name="newValue">new value of NumberOfInputs.</param>
			public sealed override void SetValue(FBEdmBase element, short newValue)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Fetches the current value through GetValue, which repeats the null check.
				short oldValue = GetValue(element);
				// An unchanged value returns with no callbacks. A change from 2 to 5 calls
				// ValueChanging, writes 5, and then calls ValueChanged.
				if (newValue != oldValue)
				{
					// Call the key callback HandledChanging.
					ValueChanging(element, oldValue, newValue);
					// Writing between the callbacks means ValueChanging sees oldValue still stored
					// and ValueChanged sees newValue in place.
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
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/OutValue.Description
		/// </summary>
		public static readonly System.Guid OutValueDomainPropertyId = new System.Guid(0x8cac316a, 0x375e, 0x44b7, 0x88, 0x4b, 0x1f, 0x27, 0xa3, 0xba, 0xee, 0x36);

		/// <summary>
		/// A calculated property with no setter and hidden from property grids; its value tracks
		/// the output port it reads.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8cac316a-375e-44b7-884b-1f27a3baee36")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each read recomputes the value through the handler, with nothing cached.
				return OutValuePropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Keeps no storage and only forwards reads to GetOutValueValue.
		/// </summary>
		internal sealed class OutValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<FBEdmBase, bool>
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
					return FBEdmBase.OutValueDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the calculated property.
			/// </summary>
			/// <param name="element">Instance of FBEdmBase for which to get the 
			/// value.</param>
			/// <returns>Value of OutValue.</returns>
			public sealed override bool GetValue(FBEdmBase element)
			{
				if (ReferenceEquals(element, null))
				{
					throw new System.ArgumentNullException("element");
				}
				// Any change to the port lookup in GetOutValueValue changes what the OutValue
				// property reports.
				return element.GetOutValueValue();
			}

			/// <summary>
			/// The one instance of the OutValue property handler.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion

		#region FBEdmBase Getters and Setters
        /// <summary>
        /// Returns the OutValue of the first output port whose ObjectIndex is 0; if several ports
        /// have index 0, the first in collection order decides. For example, ports at index 0
        /// (true) and index 1 (false) give true.
        /// </summary>
        public bool GetOutValueValue()
        {
            var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 0);
            // An empty OutPorts collection, or one with no port at index 0, gives false rather
            // than an exception.
            if (outPort == null) return false;

            return outPort.OutValue;
        }
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Constructor for FBEdmBase
		/// </summary>
		protected FBEdmBase(Partition partition, params PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
#pragma warning restore 168
#pragma warning restore 1591
