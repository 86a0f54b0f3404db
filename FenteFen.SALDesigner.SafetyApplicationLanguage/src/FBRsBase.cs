using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBRs
	/// <summary>
	/// The FBRs type.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	// This attribute assigns a unique ID to this Type. This value must never be changed.
	[DomainObjectId("0844632c-5841-4658-bb58-f63b5ad96f24")]
	public abstract class FBRsBase : FunctionBlock
	{
        #region OutValue
        /// <summary>
        /// Gets the value of the output port.
        /// </summary>
        /// <returns></returns>
		public bool GetOutValueValue()
		{
			// The set/reset output is the port with ObjectIndex 1; the first match in OutPorts
			// order is used if several share it.
			OutPort outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
			// A missing output port reads as false instead of throwing, so OutValue stays readable
			// on a block without ports.
			if (outPort == null)
				return false;

			// Read live from the port each time; nothing is cached on the block.
			return outPort.OutValue;
		}
        #endregion

        #region Constructor, domain class Id
		
		/// <summary>
		/// FBRs domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x0844632c, 0x5841, 0x4658, 0xbb, 0x58, 0xf6, 0x3b, 0x5a, 0xd9, 0x6f, 0x24);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBRs"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of property assignments for the new element.</param>
		protected FBRsBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties

		#region NumberOfInputs

		/// <summary>
		/// Starts at 2 to match DefaultValue(2); keep both in step so default detection stays
		/// right.
		/// </summary>
		private short numberOfInputsPropertyStorage = 2;

		/// <summary>
		/// Gets or sets the value of the NumberOfInputs domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs/NumberOfInputs.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs/NumberOfInputs.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs/NumberOfInputs.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(2)]
		[Browsable(false)]
		[ReadOnly(true)]
		// This attribute assigns a unique ID to this Property. This value must never be changed.
		[DomainObjectId("67c701e9-a617-4bf1-aad2-aee1447d3d6f")]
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
				// Routed through the handler so the store records the change and raises its
				// events.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty Id for NumberOfInputs.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x67c701e9, 0xa617, 0x4bf1, 0xaa, 0xd2, 0xae, 0xe1, 0x44, 0x7d, 0x3d, 0x6f);

		/// <summary>
		/// Handler implementation for NumberOfInputs.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBRsBase, short>
		{
			private NumberOfInputsPropertyHandler()
			{
			}
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return NumberOfInputsDomainPropertyId; }
			}

			/// <summary>
			/// GetValue method for NumberOfInputs
			/// </summary>
			public sealed override short GetValue(FBRsBase element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}

				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// SetValue method for NumberOfInputs.
			/// </summary>
			public sealed override void SetValue(FBRsBase element, short newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				
				short oldValue = this.GetValue(element);

				// Assigning the current value raises no events.
				if (newValue != oldValue)
				{
					// ValueChanging before the write and ValueChanged after; reordering breaks
					// listeners that expect old then new.
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Singleton DomainPropertyValueHandler instance for the NumberOfInputs domain property.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs.NumberOfInputsPropertyHandler();
		}
		#endregion

        #region OutValue

        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs/OutValue.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRs/OutValue.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false), ReadOnly(true)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        // This attribute assigns a unique ID to this Property. This value must never be changed.
        [DomainObjectId("8781c99a-9dbe-4085-a344-bf5ceb133cee")]
        public bool OutValue
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Calculated property with no setter; the value comes from the output port through
                // the handler.
                return OutValuePropertyHandler.Instance.GetValue(this);
            }
        }

        /// <summary>
        /// DomainProperty Id for OutValue.
        /// </summary>
        public static readonly global::System.Guid OutValueDomainPropertyId = new Guid(0x8781c99a, 0x9dbe, 0x4085, 0xa3, 0x44, 0xbf, 0x5c, 0xeb, 0x13, 0x3c, 0xee);

        /// <summary>
        /// Handler implementation for OutValue.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBRsBase, bool>
        {
            private OutValuePropertyHandler()
            {
            }
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OutValueDomainPropertyId; }
            }

            /// <summary>
            /// GetValue method for OutValue
            /// </summary>
            public sealed override bool GetValue(FBRsBase element)
            {
                if (element == null)
                {
                    throw new global::System.ArgumentNullException("element");
                }

                // GetOutValueValue already returns bool, and a missing port gives false.
                return (bool)element.GetOutValueValue();
            }

            /// <summary>
            /// Singleton DomainPropertyValueHandler instance for the OutValue domain property.
            /// </summary>
            public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
        }

        #endregion
        #endregion
    }
	#endregion

}
