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
	#region FBOr
	/// <summary>
	/// The FBOr type.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	// This attribute assigns a unique ID to this Type. This value must never be changed.
	[DomainObjectId("7d01fd97-9e31-480d-b2d8-dcc7916f962a")]
	public abstract class FBOrBase : FunctionBlock
	{
        #region OutValue
        /// <summary>
        /// Gets the value of the output port.
        /// </summary>
        /// <returns></returns>
		public bool GetOutValueValue()
		{
			// The OR output is the port with ObjectIndex 1; the first match in OutPorts order is
			// used if several share it.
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
		/// FBOr domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x7d01fd97, 0x9e31, 0x480d, 0xb2, 0xd8, 0xdc, 0xc7, 0x91, 0x6f, 0x96, 0x2a);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBOr"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of property assignments for the new element.</param>
		protected FBOrBase(Partition partition, PropertyAssignment[] propertyAssignments)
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
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr/NumberOfInputs.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr/NumberOfInputs.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr/NumberOfInputs.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(2)]
		[Browsable(false)]
		[ReadOnly(true)]
		// This attribute assigns a unique ID to this Property. This value must never be changed.
		[DomainObjectId("8bf4aec9-1409-4c2a-97e8-aeccba08240a")]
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
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x8bf4aec9, 0x1409, 0x4c2a, 0x97, 0xe8, 0xae, 0xcc, 0xba, 0x08, 0x24, 0x0a);

		/// <summary>
		/// Handler implementation for NumberOfInputs.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBOrBase, short>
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
			public sealed override short GetValue(FBOrBase element)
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
			public sealed override void SetValue(FBOrBase element, short newValue)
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
			public static readonly NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr.NumberOfInputsPropertyHandler();
		}
		#endregion

        #region OutValue

        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr/OutValue.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr/OutValue.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false), ReadOnly(true)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        // This attribute assigns a unique ID to this Property. This value must never be changed.
        [DomainObjectId("479f1016-5805-4634-a94b-02e849ef453d")]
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
        public static readonly global::System.Guid OutValueDomainPropertyId = new Guid(0x479f1016, 0x5805, 0x4634, 0xa9, 0x4b, 0x02, 0xe8, 0x49, 0xef, 0x45, 0x3d);

        /// <summary>
        /// Handler implementation for OutValue.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBOrBase, bool>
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
            public sealed override bool GetValue(FBOrBase element)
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
