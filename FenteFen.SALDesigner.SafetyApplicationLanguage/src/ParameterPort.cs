using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region [DomainClass(Timing, IsIcon, Table, Checkbox, UserFbPortName, UseInUserFb, IsPortNameEmpty) : ParameterPort]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("7b75392a-42a7-437f-ae70-f80db3b60bb9")]
	[global::System.ComponentModel.TypeDescriptionProviderAttribute(typeof(ParameterPortTypeDescriptionProvider))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[ValidationState(ValidationState.Enabled)]
	public partial class ParameterPort : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort
	{
        #region IsReadOnly

        /// <summary>
        /// Plain field, not a domain property: changes are not recorded in the store, are not
        /// undone and are not saved. The property grid reads it to lock the Value field.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
            set
            {
                mIsReadOnly = value;
            }
        }

        private bool mIsReadOnly = false;

        #endregion

        #region mUserFbPortName

        private string mUserFbPortName = string.Empty;

        #endregion

        #region mValue

        private string mValue = string.Empty;

        #endregion

        #region mValueInOnlineView

        private string mValueInOnlineView = null;

        #endregion

        #region IsIcon

        private bool isIconPropertyStorage;

        #endregion

        #region Table

        private bool tablePropertyStorage;

        #endregion

        #region Checkbox

        /// <summary>
        /// Starts at 2 to match the DefaultValue(2) on Checkbox, so a freshly created port equals
        /// the default and it is not written out as a change.
        /// </summary>
        private short checkboxPropertyStorage = 2;

		#endregion

		#region UseInUserFb

		private bool useInUserFbPropertyStorage;

		#endregion

		#region Constructor
		/// <summary>
		/// Resolves the default partition for this class from the store; a null store passes a null
		/// partition on to the partition constructor.
		/// </summary>
		public ParameterPort(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(ParameterPort.DomainClassId) : null), propertyAssignments)
		{
		}
		#endregion

		#region IsPortNameEmpty
        /// <summary>
        /// Backs the calculated IsPortNameEmpty property; null and empty PortName both count as
        /// empty.
        /// </summary>
        public bool GetIsPortNameEmptyValue()
        {
            bool isEmpty = false;

            if (String.IsNullOrEmpty(this.PortName))
            {
                isEmpty = true;
            }

            return isEmpty;
        }

        #endregion

        #region Timing

        /// <summary>
        /// Records a live reading for the online view without touching the configured value. Null
        /// or empty input is ignored and keeps the previous reading. Only text that parses as a
        /// double also updates OnlineValue, as the eight bytes of that double; non-numeric text is
        /// still shown as the reading but leaves OnlineValue unchanged.
        /// </summary>
        public void SetTimingValueInOnlineView(string newValue)
        {
            if (!(string.IsNullOrEmpty(newValue)))
            {
                mValueInOnlineView = newValue;
                double tempTimingValue;
                // Parses with the current culture, unlike the save-time validation which uses the
                // invariant culture; with a comma-decimal culture "1,5" parses here as 1.5 while
                // the validator would reject it.
                if (double.TryParse(newValue, out tempTimingValue))
                {
                    this.OnlineValue = new OnlineValue(this, BitConverter.GetBytes(tempTimingValue));
                }
            }
        }

        /// <summary>
        /// Stores the configured value directly; no parsing or range check is done here, numeric
        /// checking happens only in the save-time validator.
        /// </summary>
        private void SetTimingValue(string newValue)
        {
            {
                mValue = newValue;
            }
        }

        private string GetTimingValue()
        {
            // Returns the live reading only while the application is in the online data view with
            // a resolver present; every other path clears the override so a stale reading cannot
            // survive leaving that view.
            if ((this.SafetyApplication != null) && (this.SafetyApplication.IsInOnlineDataView) && (this.SafetyApplication.UserFunctionBlockResolver != null))
            {
                // During serialization, undo/redo, rollback or saving the stored value is returned
                // instead of the live reading, so files and the undo history only ever receive the
                // configured value and never a reading from the controller.
                if (this.Store.InSerializationTransaction || this.Store.InUndoRedoOrRollback || this.SafetyApplication.IsInSaving)
                {
                    // Clearing here means the live reading must be pushed again through
                    // SetTimingValueInOnlineView after a save or undo before it shows again.
                    mValueInOnlineView = null;
                    return mValue;
                }
                else
                {
                	// An empty or null override falls back to the configured value, so the online
                	// view shows the configured value until a reading has arrived.
                	if (!string.IsNullOrEmpty(mValueInOnlineView))
                	{
                    	return mValueInOnlineView;
                	}
                    return mValue;
                }
            }
            else
            {
                mValueInOnlineView = null;
                return mValue;
            }
        }

        #endregion

        #region UserFbPortName

        /// <summary>
        /// Null or empty input is ignored, so once a name is set it cannot be cleared back to the
        /// fallback through this property.
        /// </summary>
        private void SetUserFbPortNameValue(string newValue)
        {
            if (!(string.IsNullOrEmpty(newValue)))
            {
                mUserFbPortName = newValue;
            }
        }

        /// <summary>
        /// Falls back to the element Name while no explicit name has been stored, so this property
        /// never returns empty unless Name itself is empty.
        /// </summary>
        private string GetUserFbPortNameValue()
        {
            if (string.IsNullOrEmpty(mUserFbPortName))
            {
                return this.Name;
            }
            return mUserFbPortName;
        }
        #endregion
    
		#region Validators
		/// <summary>
		/// Runs on open, save, menu validation and the "StringNotAllowed" custom category, so a
		/// non-numeric value is reported when a file is loaded as well as when it is written.
		/// </summary>
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "StringNotAllowed")]
		private void PreValidateDiscrepancyTime(ValidationContext context)
		{
			double tempResult = 0.0;
			// Ports whose Name contains "Unit" or equals "Feedback" are exempt and may hold any
			// text. For all others Timing must parse as a double with the invariant culture, so
			// "0.5" and "1e3" pass while "1,5" or "abc" are logged as errors.
			if(!this.Name.Contains("Unit") && !(this.Name == "Feedback") && !double.TryParse(Timing, NumberStyles.Float, CultureInfo.InvariantCulture, out tempResult))
			{
				context.LogError("String is not allowed", "StringNotAllowed", this);
			}
		}
		#endregion

		#region Constructor, Domain Properties

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Timing.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Timing.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Timing.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("e6f77a26-c2bd-47e3-8ed1-1cda94ffa007")]
		public string Timing
		{
			[DebuggerStepThrough]
			get
			{
				return ParameterPort.TimingPropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.TimingPropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/IsIcon.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/IsIcon.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("496c7e2d-d9d0-40e1-87fd-808150efb6d5")]
		public bool IsIcon
		{
			[DebuggerStepThrough]
			get
			{
				return isIconPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.IsIconPropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Table.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Table.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("e322e321-1623-4693-baf7-8093230814a5")]
		public bool Table
		{
			[DebuggerStepThrough]
			get
			{
				return tablePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.TablePropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Checkbox.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/Checkbox.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(2)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("91ac4420-facf-4888-a0c3-ce0687d09860")]
		public short Checkbox
		{
			[DebuggerStepThrough]
			get
			{
				return checkboxPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.CheckboxPropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UserFbPortName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UserFbPortName.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UserFbPortName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue("")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("4bfe845b-ed30-4002-92b2-dc15f963011e")]
		public string UserFbPortName
		{
			[DebuggerStepThrough]
			get
			{
				return ParameterPort.UserFbPortNamePropertyHandler.Instance.GetValue(this);
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.UserFbPortNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UseInUserFb.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UseInUserFb.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/UseInUserFb.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("2cb08b34-e09d-4b85-b252-a002c7899b6d")]
		public bool UseInUserFb
		{
			[DebuggerStepThrough]
			get
			{
				return useInUserFbPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				ParameterPort.UseInUserFbPropertyHandler.Instance.SetValue(this, value);
			}
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/IsPortNameEmpty.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort/IsPortNameEmpty.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("903ea58c-466d-4501-b692-8f204024a3c5")]
		public bool IsPortNameEmpty
		{
			[DebuggerStepThrough]
			get
			{
				return ParameterPort.IsPortNameEmptyPropertyHandler.Instance.GetValue(this);
			}
		}
		#endregion

		#region Constructor
        public ParameterPort(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Domain Roles

		#region FunctionBlockBase domain role

		/// <summary>
		/// Gets the FunctionBlockBase for the FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This is the type-safe role accessor and is intended to be called")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			[DebuggerStepThrough]
			get
			{
				// Returns null when the port is not linked through FunctionBlockBaseHasParamPorts.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
			}
		}

		#endregion


		#region FunctionBlock domain role

		/// <summary>
		/// Gets or sets the FunctionBlock for the FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This is the type-safe role accessor and is intended to be called")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock FunctionBlock
		{
			[DebuggerStepThrough]
			get
			{
				// Returns null when the port is not linked through FunctionBlockHasParamPorts; the
				// property grid checks for null before reading its class.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.ParameterPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.ParameterPortDomainRoleId, value);
			}
		}

		#endregion

		#region UserFunctionBlock domain role

		/// <summary>
		/// Gets or sets the UserFunctionBlock for the FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This is the type-safe role accessor and is intended to be called")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
		{
			[DebuggerStepThrough]
			get
			{
				// Returns null when the port is not linked through UserFunctionBlockHasParamPorts.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId, value);
			}
		}

		#endregion

		#endregion
	}
	#endregion

	#region ParameterPortDomainModel

	#region ParameterPort

	public partial class ParameterPort
	{
		#region ParameterPortPropertyHandlers

		/// <summary>
		/// Provides handlers for each property in the FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort domain class.
		/// For more specific property changes, please see the MetaModel reference in the Visualization and Modeling SDK.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is generated code.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is generated code.")]
		internal sealed class TimingPropertyHandler : DomainPropertyValueHandler<ParameterPort, string>
		{
			private TimingPropertyHandler()
			{
			}

			/// <summary>
			/// Single shared instance; the private constructor prevents other instances, and the
			/// Timing property always goes through this one.
			/// </summary>
			public static readonly TimingPropertyHandler Instance = new TimingPropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.TimingDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the Timing property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the Timing property.</returns>
			public sealed override string GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetTimingValue();
			}

			/// <summary>
			/// Handles changes to the value of the Timing.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			public sealed override void SetValue(ParameterPort element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The old value is read through GetTimingValue, so in the online view the
				// comparison is against the live reading and not the stored value; assigning a
				// value equal to the displayed reading raises no change.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.SetTimingValue(newValue);
					// The new value is re-read after storing so listeners see what the getter now
					// returns, which in the online view can still be the live reading rather than
					// newValue.
					this.ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		internal sealed class IsIconPropertyHandler : DomainPropertyValueHandler<ParameterPort, bool>
		{
			private IsIconPropertyHandler()
			{
			}

			public static readonly IsIconPropertyHandler Instance = new IsIconPropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.IsIconDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the IsIcon property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the IsIcon property.</returns>
			public sealed override bool GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.isIconPropertyStorage;
			}

			/// <summary>
			/// Handles changes to the value of the IsIcon.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			public sealed override void SetValue(ParameterPort element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.isIconPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		internal sealed class TablePropertyHandler : DomainPropertyValueHandler<ParameterPort, bool>
		{
			private TablePropertyHandler()
			{
			}

			public static readonly TablePropertyHandler Instance = new TablePropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.TableDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the Table property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the Table property.</returns>
			public sealed override bool GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.tablePropertyStorage;
			}

			/// <summary>
			/// Handles changes to the value of the Table.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			public sealed override void SetValue(ParameterPort element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.tablePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		internal sealed class CheckboxPropertyHandler : DomainPropertyValueHandler<ParameterPort, short>
		{
			private CheckboxPropertyHandler()
			{
			}

			public static readonly CheckboxPropertyHandler Instance = new CheckboxPropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.CheckboxDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the Checkbox property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the Checkbox property.</returns>
			public sealed override short GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.checkboxPropertyStorage;
			}

			/// <summary>
			/// Handles changes to the value of the Checkbox.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			public sealed override void SetValue(ParameterPort element, short newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				short oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.checkboxPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "These fields are owned by the factory containing this type.")]
		internal sealed class UserFbPortNamePropertyHandler : DomainPropertyValueHandler<ParameterPort, string>
		{
			private UserFbPortNamePropertyHandler()
			{
			}

			public static readonly UserFbPortNamePropertyHandler Instance = new UserFbPortNamePropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.UserFbPortNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the UserFbPortName property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the UserFbPortName property.</returns>
			public sealed override string GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetUserFbPortNameValue();
			}

			/// <summary>
			/// Handles changes to the value of the UserFbPortName.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation occurs in the base class CalculatedPropertyValueHandler.")]
			public sealed override void SetValue(ParameterPort element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Because the getter falls back to Name, assigning the current Name when nothing
				// is stored counts as no change and stores nothing.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.SetUserFbPortNameValue(newValue);
					// Re-read after storing because an empty newValue is discarded; listeners then
					// receive the unchanged fallback rather than the empty string.
					this.ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		internal sealed class UseInUserFbPropertyHandler : DomainPropertyValueHandler<ParameterPort, bool>
		{
			private UseInUserFbPropertyHandler()
			{
			}

			public static readonly UseInUserFbPropertyHandler Instance = new UseInUserFbPropertyHandler();
      
      		/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.UseInUserFbDomainPropertyId;
				}
			}

			/// <summary>
			/// Retrieves the current value of the UseInUserFb property.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to retrieve the value from.</param>
			/// <returns>The current value of the UseInUserFb property.</returns>
			public sealed override bool GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.useInUserFbPropertyStorage;
			}

			/// <summary>
			/// Handles changes to the value of the UseInUserFb.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to set the value on.</param>
			/// <param name="newValue">The new value for the property.</param>
			public sealed override void SetValue(ParameterPort element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.useInUserFbPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// Calculates the current value of the IsPortNameEmpty.
		/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
		/// </summary>
		internal sealed class IsPortNameEmptyPropertyHandler : CalculatedPropertyValueHandler<ParameterPort, bool>
		{
			private IsPortNameEmptyPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the global Unique Identifier for the DomainProperty targeted by this handler.
			/// <seealso cref="DslModeling::DomainPropertyId"/>
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ParameterPort.IsPortNameEmptyDomainPropertyId;
				}
			}

			/// <summary>
			/// Calculates the current value of the IsPortNameEmpty.
			/// For more specific value handlers, please see the MetaModel reference in the Visualization and Modeling SDK.
			/// </summary>
			/// <param name="element">The instance of ParameterPort to evaluate the value from.</param>
			/// <returns>The current value of the IsPortNameEmpty property.</returns>
			public sealed override bool GetValue(ParameterPort element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetIsPortNameEmptyValue();
			}

			/// <summary>
			/// Single shared instance used by the IsPortNameEmpty getter; the value is computed on
			/// every read and has no setter.
			/// </summary>
			public static readonly IsPortNameEmptyPropertyHandler Instance = new IsPortNameEmptyPropertyHandler();
		}
		#endregion
    
        #region Domain Model

		#region Domain Property Ids

		/// <summary>
		/// Must equal the DomainObjectId on the class; the domain model resolves ParameterPort by
		/// this Guid.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x7b75392a, 0x42a7, 0x437f, 0xae, 0x70, 0xf8, 0x0d, 0xb3, 0xb6, 0x0b, 0xb9);
		/// <summary>
		/// Must match the DomainObjectId on Timing, which the property grid uses to locate that
		/// property by name.
		/// </summary>
		public static readonly global::System.Guid TimingDomainPropertyId = new global::System.Guid(0xe6f77a26, 0xc2bd, 0x47e3, 0x8e, 0xd1, 0x1c, 0xda, 0x94, 0xff, 0xa0, 0x07);
		public static readonly global::System.Guid IsIconDomainPropertyId = new global::System.Guid(0x496c7e2d, 0xd9d0, 0x40e1, 0x87, 0xfd, 0x80, 0x81, 0x50, 0xef, 0xb6, 0xd5);
		public static readonly global::System.Guid TableDomainPropertyId = new global::System.Guid(0xe322e321, 0x1623, 0x4693, 0xba, 0xf7, 0x80, 0x93, 0x23, 0x08, 0x14, 0xa5);
		public static readonly global::System.Guid CheckboxDomainPropertyId = new global::System.Guid(0x91ac4420, 0xfacf, 0x4888, 0xa0, 0xc3, 0xce, 0x06, 0x87, 0xd0, 0x98, 0x60);
		public static readonly global::System.Guid UserFbPortNameDomainPropertyId = new global::System.Guid(0x4bfe845b, 0xed30, 0x4002, 0x92, 0xb2, 0xdc, 0x15, 0xf9, 0x63, 0x01, 0x1e);
		public static readonly global::System.Guid UseInUserFbDomainPropertyId = new global::System.Guid(0x2cb08b34, 0xe09d, 0x4b85, 0xb2, 0x52, 0xa0, 0x02, 0xc7, 0x89, 0x9b, 0x6d);
		public static readonly global::System.Guid IsPortNameEmptyDomainPropertyId = new global::System.Guid(0x903ea58c, 0x466d, 0x4501, 0xb6, 0x92, 0x8f, 0x20, 0x40, 0x24, 0xa3, 0xc5);

		#endregion

		/// <summary>
		/// Registers the type description provider once per process before any instance is
		/// described, so the property grid uses ParameterPortTypeDescriptor for this class.
		/// </summary>
		static ParameterPort()
		{
			TypeDescriptor.AddProvider(new ParameterPortTypeDescriptionProvider(), typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort));
		}
		#endregion
	}
	#endregion

	#region ParameterPortTypeDescriptor
	public class ParameterPortTypeDescriptor: global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortTypeDescriptor
	{
		public ParameterPortTypeDescriptor(System.ComponentModel.ICustomTypeDescriptor parent, ModelElement selectedElement) : base(parent, selectedElement)
		{
		}

		public ParameterPortTypeDescriptor(System.ComponentModel.ICustomTypeDescriptor parent, Type modelElementType) : base(parent, modelElementType)
		{
		}

		/// <summary>
		/// Replaces the base property list completely with the filtered list built below.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return GetCustomProperties(attributes);
		}

		/// <summary>
		/// Builds the property grid list for a port. AssignedVariable and OnlineValue are always
		/// hidden, Timing is shown under the name "Value", an empty PortName is hidden, and in the
		/// online view or for elements from the user function block library every remaining
		/// property is read-only.
		/// </summary>
		private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes)
		{
			ParameterPort parameterPort = ModelElement as ParameterPort;
			PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
			PropertyDescriptorCollection baseProperties = base.GetProperties(attributes);
			
			foreach (PropertyDescriptor pd in baseProperties)
			{
				// Properties are matched by the names registered in the domain data directory, so
				// renaming a domain property in the model keeps this filter working.
				if (!(pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId).Name) 
					&& !(pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockPort.OnlineValueDomainPropertyId).Name))
				{
				    if (pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(ParameterPort.TimingDomainPropertyId).Name)
					{
						DomainPropertyInfo pi = this.Store.DomainDataDirectory.FindDomainProperty(ParameterPort.TimingDomainPropertyId);
						Attribute[] attrs = GetDomainPropertyAttributes(pi);
						List<Attribute> newAttributes = new List<Attribute>();
						// Only the resource display name is replaced with the fixed label "Value";
						// category, description and other attributes of Timing are kept unchanged.
						foreach (Attribute attr in attrs)
						{
							if (attr is DisplayNameResourceAttribute)
							{
								newAttributes.Add(new DisplayNameAttribute("Value"));
							}
							else
							{
								newAttributes.Add(attr);
							}
						}
						ElementPropertyDescriptor timingProperty = new ElementPropertyDescriptor(parameterPort, pi, newAttributes.ToArray());
						SafetyApplication safetyApplication = parameterPort.SafetyApplication;
						// Value is additionally locked when the port itself is marked IsReadOnly,
						// a condition the other properties do not use.
						if (safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary || parameterPort.IsReadOnly)
						{
							propertyDescriptors.Add(new IsReadOnlyPropertyDescriptor(timingProperty));								
						}
						else
						{
							propertyDescriptors.Add(timingProperty);
						}
					}
					else if (string.IsNullOrEmpty(parameterPort.PortName) && (pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockPort.PortNameDomainPropertyId).Name) )
					{
						continue;
					}
					else
					{
						// For function blocks whose class is exactly FBSLPBase, ports numbered 14
						// to 19 inclusive cannot be exposed to user function blocks, so
						// UseInUserFb and UserFbPortName are dropped from the grid for them;
						// subclasses of FBSLPBase do not match this exact class check.
						if ((parameterPort.PortNum >= 14) && (parameterPort.PortNum <= 19) && (parameterPort.FunctionBlock != null) && (parameterPort.FunctionBlock.GetDomainClass().Id == FBSLPBase.DomainClassId))
						{
							if ((pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(ParameterPort.UseInUserFbDomainPropertyId).Name)
                        	|| (pd.Name == this.Store.DomainDataDirectory.GetDomainProperty(ParameterPort.UserFbPortNameDomainPropertyId).Name))
							{
								continue;
							}
						}
					    SafetyApplication safetyApplication = parameterPort.SafetyApplication;
					    if (safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary)
					    {
					        propertyDescriptors.Add(new IsReadOnlyPropertyDescriptor(pd));
					    }
					    else
					    {
					        propertyDescriptors.Add(pd);
					    }
					}
				}
			}

			return propertyDescriptors;
		}
	}
	#endregion
	#endregion
}
