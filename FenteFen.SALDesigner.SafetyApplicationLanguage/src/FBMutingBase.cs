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
	#region FBMuting
	/// <summary>
	/// The FBMuting type.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	// This attribute assigns a unique ID to this Type. This value must never be changed.
	[DomainObjectId("8918d62a-d433-4f04-9884-639839033d35")]
	public abstract class FBMutingBase : FunctionBlock
	{
		/// <summary>
		/// The parameter port ids the print layout moves ports by. The ids are in no file, so the
		/// values stand apart from the port numbers the block's ports hold and move no port.
		/// </summary>
		public static class enumFBMuting
		{
			public enum FSV_PortID
			{
				FSV_P_enlightening_lamp = 1000,
				FSV_P_sensor_faults = 1001,
			}
		}

		#region Constructor, domain class Id
		
		/// <summary>
		/// FBMuting domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x8918d62a, 0xd433, 0x4f04, 0x98, 0x84, 0x63, 0x98, 0x39, 0x03, 0x3d, 0x35);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBMuting"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of property assignments for the new element.</param>
		protected FBMutingBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties

        #region NumberOfInputs

        /// <summary>
        /// Starts at 2 to match the DefaultValue(2) attribute; if one changes without the other,
        /// the property grid and serialization will disagree on what counts as default.
        /// </summary>
        private short numberOfInputsPropertyStorage = 2;

		/// <summary>
		/// Gets or sets the value of the NumberOfInputs domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/NumberOfInputs.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/NumberOfInputs.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/NumberOfInputs.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(2)]
		[Browsable(false)]
		[ReadOnly(true)]
		// This attribute assigns a unique ID to this Property. This value must never be changed.
		[DomainObjectId("d1296759-0f30-45fb-9668-8f824e58a56d")]
		public short NumberOfInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field directly, bypassing the handler, so no store notification
				// happens on read.
				return this.numberOfInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler so the store sees the change as a
				// ValueChanging/ValueChanged pair; assigning the field directly would skip undo
				// and rule processing.
				NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty Id for NumberOfInputs.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0xd1296759, 0x0f30, 0x45fb, 0x96, 0x68, 0x8f, 0x82, 0x4e, 0x58, 0xa5, 0x6d);

        /// <summary>
		/// Handler implementation for NumberOfInputs.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBMutingBase, short>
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
			public sealed override short GetValue(FBMutingBase element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}

				// Returns the raw field; any short is accepted, including zero or negative values,
				// since SetValue does no range check.
				return element.numberOfInputsPropertyStorage;
			}

			/// <summary>
			/// SetValue method for NumberOfInputs.
			/// </summary>
			public sealed override void SetValue(FBMutingBase element, short newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				
				// The old value is taken through GetValue so the comparison uses the same path the
				// store uses.
				short oldValue = this.GetValue(element);

				// Assigning the current value is a no-op: no events fire and nothing is recorded,
				// so repeated sets of 2 cost nothing.
				if (newValue != oldValue)
				{
					// ValueChanging must run before the field is written and ValueChanged after,
					// so listeners see the old value first and the new value last; reordering
					// these breaks that contract.
					this.ValueChanging(element, oldValue, newValue);
					element.numberOfInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Singleton DomainPropertyValueHandler instance for the NumberOfInputs domain property.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.NumberOfInputsPropertyHandler();
		}
        #endregion

        #region SequentialInputs

        /// <summary>
        /// Defaults to false with no DefaultValue attribute, unlike NumberOfInputs.
        /// </summary>
        private bool sequentialInputsPropertyStorage;

		/// <summary>
		/// Gets or sets the value of the SequentialInputs domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/SequentialInputs.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/SequentialInputs.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/SequentialInputs.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		// This attribute assigns a unique ID to this Property. This value must never be changed.
		[DomainObjectId("6be815ae-bbf8-4993-ad81-001c2351b5e2")]
		public bool SequentialInputs
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.sequentialInputsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routed through the handler for the same notification and undo reasons as
				// NumberOfInputs.
				SequentialInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty Id for SequentialInputs.
		/// </summary>
		public static readonly global::System.Guid SequentialInputsDomainPropertyId = new global::System.Guid(0x6be815ae, 0xbbf8, 0x4993, 0xad, 0x81, 0x00, 0x1c, 0x23, 0x51, 0xb5, 0xe2);

        /// <summary>
		/// Handler implementation for SequentialInputs.
		/// </summary>
		internal sealed class SequentialInputsPropertyHandler : DomainPropertyValueHandler<FBMutingBase, bool>
		{
			private SequentialInputsPropertyHandler()
			{
			}
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return SequentialInputsDomainPropertyId; }
			}

			/// <summary>
			/// GetValue method for SequentialInputs
			/// </summary>
			public sealed override bool GetValue(FBMutingBase element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}

				return element.sequentialInputsPropertyStorage;
			}

			/// <summary>
			/// SetValue method for SequentialInputs.
			/// </summary>
			public sealed override void SetValue(FBMutingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				
				bool oldValue = this.GetValue(element);

				// Only a real change from false to true or back raises events.
				if (newValue != oldValue)
				{
					// Changing event, field write, changed event: this order must be kept.
					this.ValueChanging(element, oldValue, newValue);
					element.sequentialInputsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Singleton DomainPropertyValueHandler instance for the SequentialInputs domain property.
			/// </summary>
			public static readonly SequentialInputsPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.SequentialInputsPropertyHandler();
		}
        #endregion

        #region OutValue
        /// <summary>
        /// Gets the value of the muting output port.
        /// </summary>
        /// <returns></returns>
        public bool GetOutValueValue()
        {
            // The muting output is the port with ObjectIndex 2, not 1 as on the OR and set/reset
            // blocks; lower indices are other ports of this block. If several ports share index 2,
            // the first in OutPorts order wins.
            OutPort outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 2);
            // A block whose output port has not been created yet, or was removed, reads as false
            // rather than throwing, so the calculated OutValue property can always be queried.
            if (outPort == null)
                return false;

            // The value is read live from the port on every call and never cached here, so
            // OutValue follows the port without any change notification of its own.
            return outPort.OutValue;
        }

        /// <summary>
        /// Gets the value of the OutValue domain property.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/OutValue.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/OutValue.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Browsable(false), ReadOnly(true)]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        // This attribute assigns a unique ID to this Property. This value must never be changed.
        [DomainObjectId("bc976b8f-17c8-49c7-b76d-8093685e1a09")]
        public bool OutValue
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // OutValue is a calculated domain property with no setter and no backing field;
                // all reads go through the handler so the modeling store and this getter agree.
                return OutValuePropertyHandler.Instance.GetValue(this);
            }
        }

        /// <summary>
        /// DomainProperty Id for OutValue.
        /// </summary>
        public static readonly global::System.Guid OutValueDomainPropertyId = new Guid(0xbc976b8f, 0x17c8, 0x49c7, 0xb7, 0x6d, 0x80, 0x93, 0x68, 0x5e, 0x1a, 0x09);

        /// <summary>
        /// Handler implementation for OutValue.
        /// </summary>
        internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBMutingBase, bool>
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
            public sealed override bool GetValue(FBMutingBase element)
            {
                if (element == null)
                {
                    throw new global::System.ArgumentNullException("element");
                }

                // Delegates to GetOutValueValue, so a missing output port yields false here too.
                return element.GetOutValueValue();
            }

            /// <summary>
            /// Singleton DomainPropertyValueHandler instance for the OutValue domain property.
            /// </summary>
            public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
        }

        #endregion

        #region BackwardsMode

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool backwardsModePropertyStorage;

		/// <summary>
		/// Gets or sets the value of the BackwardsMode domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/BackwardsMode.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/BackwardsMode.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/BackwardsMode.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		// This attribute assigns a unique ID to this Property. This value must never be changed.
		[DomainObjectId("e2fa5bb4-b633-4c4c-a2a0-9a5d6dd0761f")]
		public bool BackwardsMode
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.backwardsModePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				BackwardsModePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty Id for BackwardsMode.
		/// </summary>
		public static readonly global::System.Guid BackwardsModeDomainPropertyId = new global::System.Guid(0xe2fa5bb4, 0xb633, 0x4c4c, 0xa2, 0xa0, 0x9a, 0x5d, 0x6d, 0xd0, 0x76, 0x1f);

        /// <summary>
		/// Handler implementation for BackwardsMode.
		/// </summary>
		internal sealed class BackwardsModePropertyHandler : DomainPropertyValueHandler<FBMutingBase, bool>
		{
			private BackwardsModePropertyHandler()
			{
			}
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return BackwardsModeDomainPropertyId; }
			}

			/// <summary>
			/// GetValue method for BackwardsMode
			/// </summary>
			public sealed override bool GetValue(FBMutingBase element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}

				return element.backwardsModePropertyStorage;
			}

			/// <summary>
			/// SetValue method for BackwardsMode.
			/// </summary>
			public sealed override void SetValue(FBMutingBase element, bool newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				
				bool oldValue = this.GetValue(element);

				// Setting the same value raises no events.
				if (newValue != oldValue)
				{
					// Keep the Changing, write, Changed order so listeners see consistent old and
					// new values.
					this.ValueChanging(element, oldValue, newValue);
					element.backwardsModePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Singleton DomainPropertyValueHandler instance for the BackwardsMode domain property.
			/// </summary>
			public static readonly BackwardsModePropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.BackwardsModePropertyHandler();
		}
        #endregion



        #region OSSDCheckOptional

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool oSSDCheckOptionalPropertyStorage;

        /// <summary>
        /// Gets or sets the value of the OSSDCheckOptional domain property.
        /// </summary>
        [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/OSSDCheckOptional.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/OSSDCheckOptional.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting/OSSDCheckOptional.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        // This attribute assigns a unique ID to this Property. This value must never be changed.
        [DomainObjectId("0834f834-5f38-4664-9d6c-d2a3236ca7fa")]
        public bool OSSDCheckOptional
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.oSSDCheckOptionalPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                OSSDCheckOptionalPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// DomainProperty Id for OSSDCheckOptional.
        /// </summary>
        public static readonly global::System.Guid OSSDCheckOptionalDomainPropertyId = new global::System.Guid(0x0834f834, 0x5f38, 0x4664, 0x9d, 0x6c, 0xd2, 0xa3, 0x23, 0x6c, 0xa7, 0xfa);

        /// <summary>
        /// Handler implementation for OSSDCheckOptional.
        /// </summary>
        internal sealed class OSSDCheckOptionalPropertyHandler : DomainPropertyValueHandler<FBMutingBase, bool>
        {
            private OSSDCheckOptionalPropertyHandler()
            {
            }
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return OSSDCheckOptionalDomainPropertyId; }
            }

            /// <summary>
            /// GetValue method for OSSDCheckOptional
            /// </summary>
            public sealed override bool GetValue(FBMutingBase element)
            {
                if (element == null)
                {
                    throw new global::System.ArgumentNullException("element");
                }

                return element.oSSDCheckOptionalPropertyStorage;
            }

            /// <summary>
            /// SetValue method for OSSDCheckOptional.
            /// </summary>
            public sealed override void SetValue(FBMutingBase element, bool newValue)
            {
                if (element == null)
                {
                    throw new global::System.ArgumentNullException("element");
                }

                bool oldValue = this.GetValue(element);

                // Setting the same value raises no events.
                if (newValue != oldValue)
                {
                    // Keep the Changing, write, Changed order so listeners see consistent old and
                    // new values.
                    this.ValueChanging(element, oldValue, newValue);
                    element.oSSDCheckOptionalPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Singleton DomainPropertyValueHandler instance for the OSSDCheckOptional domain property.
            /// </summary>
            public static readonly OSSDCheckOptionalPropertyHandler Instance = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting.OSSDCheckOptionalPropertyHandler();
        }
        #endregion




        #endregion
    }
    #endregion

}
