using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using System.Collections;
using System.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region VariableUsage
	/// <summary>
	/// VSX variable usage
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	#region VariableUsage domain class
	[CLSCompliant(true)]
	[DomainObjectId("b542e7c8-4da6-4806-a02c-e35f5209d91a")]
	public abstract class VariableUsage : global::Microsoft.VisualStudio.Modeling.ModelElement, global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage, global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IUsageTargetSpecifier
	{
		#region VariableUsage domain class helper methods

		#region Constructor, domain properties, and domain relationships

		/// <summary>
		/// VariableUsage domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb542e7c8U, 0x4da6, 0x4806, 0xa0, 0x2c, 0xe3, 0x5f, 0x52, 0x9, 0xd9, 0x1a);

		/// <summary>
		/// VariableUsage domain class constructor.
		/// </summary>
		protected VariableUsage(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#region VariableUsage domain properties
		/// <summary>
		/// VariableUsage.DisplayName domain property Id.
		/// </summary>
		public static readonly global::System.Guid DisplayNameDomainPropertyId = new global::System.Guid(0x36e2e3f0U, 0xc28b, 0x45e4, 0x93, 0xd, 0xcd, 0x79, 0x29, 0xb9, 0x50, 0x96);

		/// <summary>
		/// Gets or sets the value of the DisplayName domain property.
		/// </summary>
		/// <remarks>
		/// Security - no demand needed.
		/// <para/>No code generated for get if get accessor modifiers are specified.
		/// <para/>No code generated for set if set accessor modifiers are specified.
		/// <para/>There is a known restriction with calculated properties that you cannot consistently add a set accessor. You can only add a set accessor if you write your 
		/// own value handler class and all property assignment code using the constructors directly instead of via the Create methods.
		/// <para/>No setter is generated for calculated properties.
		/// </remarks>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/DisplayName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/DisplayName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("36e2e3f0-c28b-45e4-930d-cd7929b95096")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[System.ComponentModel.ReadOnly(true)]
		public string DisplayName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated property with no stored value. It is recomputed from the linked
				// variable on every read.
				return DisplayNamePropertyHandler.Instance.GetValue(this);
			}
		}
		
		
		/// <summary>
		/// This class is used to customize how values are handled for VariableUsage.DisplayName
		/// </summary>		
		internal sealed class DisplayNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<VariableUsage, string>
		{
	
			/// <summary>
			/// Private constructor. Instance created from static Instance field.
			/// </summary>
			private DisplayNamePropertyHandler()
			{}
			
			/// <summary>
			/// Singleton instance of this handler object.
			/// </summary>
			public static readonly DisplayNamePropertyHandler Instance = new DisplayNamePropertyHandler();  
			
			/// <summary>
			/// Gets the property id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			  [System.Diagnostics.DebuggerStepThrough]
			  get { return DisplayNameDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value. See the Domain-Specific Language Definition (DSL) documentation for more information.
			/// </summary>
			public sealed override string GetValue(VariableUsage element)
			{
				// The DSL framework calls this handler for each calculated read. A null element is
				// a caller error.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetDisplayNameValue();
			}
		}

		/// <summary>
		/// VariableUsage.OnlineValue domain property Id.
		/// </summary>
		public static readonly global::System.Guid OnlineValueDomainPropertyId = new global::System.Guid(0x3e6d7a10U, 0x53ef, 0x467c, 0x80, 0xb8, 0x70, 0xbf, 0xe0, 0x6d, 0x7f, 0xca);

		/// <summary>
		/// Gets or sets the value of the OnlineValue domain property.
		/// </summary>
		/// <remarks>
		/// Security - no demand needed.
		/// <para/>No code generated for get if get accessor modifiers are specified.
		/// <para/>No code generated for set if set accessor modifiers are specified.
		/// <para/>There is a known restriction with calculated properties that you cannot consistently add a set accessor. You can only add a set accessor if you write your 
		/// own value handler class and all property assignment code using the constructors directly instead of via the Create methods.
		/// <para/>No setter is generated for calculated properties.
		/// </remarks>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/OnlineValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/OnlineValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("3e6d7a10-53ef-467c-80b8-70bfe06d7fca")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[System.ComponentModel.ReadOnly(true)]
		public OnlineValue OnlineValue
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Recomputed on every read and may be null when no port or value is available.
				return OnlineValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		
		/// <summary>
		/// This class is used to customize how values are handled for VariableUsage.OnlineValue
		/// </summary>		
		internal sealed class OnlineValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<VariableUsage, OnlineValue>
		{
	
			/// <summary>
			/// Private constructor. Instance created from static Instance field.
			/// </summary>
			private OnlineValuePropertyHandler()
			{}
			
			/// <summary>
			/// Singleton instance of this handler object.
			/// </summary>
			public static readonly OnlineValuePropertyHandler Instance = new OnlineValuePropertyHandler();  
			
			/// <summary>
			/// Gets the property id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			  [System.Diagnostics.DebuggerStepThrough]
			  get { return OnlineValueDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value. See the Domain-Specific Language Definition (DSL) documentation for more information.
			/// </summary>
			public sealed override OnlineValue GetValue(VariableUsage element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetOnlineValueValue();
			}
		}

		/// <summary>
		/// VariableUsage.DataType domain property Id.
		/// </summary>
		public static readonly global::System.Guid DataTypeDomainPropertyId = new global::System.Guid(0x39bd6212U, 0xf8fe, 0x4a87, 0x9e, 0x35, 0xef, 0x66, 0x32, 0x92, 0xf, 0xcf);

		/// <summary>
		/// Gets or sets the value of the DataType domain property.
		/// </summary>
		/// <remarks>
		/// Security - no demand needed.
		/// <para/>No code generated for get if get accessor modifiers are specified.
		/// <para/>No code generated for set if set accessor modifiers are specified.
		/// <para/>There is a known restriction with calculated properties that you cannot consistently add a set accessor. You can only add a set accessor if you write your 
		/// own value handler class and all property assignment code using the constructors directly instead of via the Create methods.
		/// <para/>No setter is generated for calculated properties.
		/// </remarks>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/DataType.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage/DataType.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("39bd6212-f8fe-4a87-9e35-ef6632920fcf")]
		[Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[System.ComponentModel.ReadOnly(true)]
		public int DataType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Recomputed on every read from the subclass's GetDataTypeValue.
				return DataTypePropertyHandler.Instance.GetValue(this);
			}
		}
		
		
		/// <summary>
		/// This class is used to customize how values are handled for VariableUsage.DataType
		/// </summary>		
		internal sealed class DataTypePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<VariableUsage, int>
		{
	
			/// <summary>
			/// Private constructor. Instance created from static Instance field.
			/// </summary>
			private DataTypePropertyHandler()
			{}
			
			/// <summary>
			/// Singleton instance of this handler object.
			/// </summary>
			public static readonly DataTypePropertyHandler Instance = new DataTypePropertyHandler();  
			
			/// <summary>
			/// Gets the property id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			  [System.Diagnostics.DebuggerStepThrough]
			  get { return DataTypeDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value. See the Domain-Specific Language Definition (DSL) documentation for more information.
			/// </summary>
			public sealed override int GetValue(VariableUsage element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.GetDataTypeValue();
			}
		}

		#endregion
		
		#region VariableUsage domain roles
		
		/// <summary>
		/// VariableUsage target role accessor. The VariableUsageUsesVariableUsages instance containing this VariableUsage target instance is available through this.
		/// </summary>
		/// <remarks>
		/// You can change the value of this property using this.VariableUsages = value, and you can access the value of this property using value = this.VariableUsages. 
		/// </remarks>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages VariableUsages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null when this usage is not yet contained in a VariableUsages element.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.VariableUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting this property re-parents the usage through the VariableUsagesHasUsages
				// relationship.
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.VariableUsageDomainRoleId, value);
			}
		}
		#endregion	
		#endregion
		
		#region VariableUsage helper methods
		/// <summary>
		/// Get the value of the DisplayName property for this instance (DisplayName domain property).
		/// </summary>
		public virtual global::System.String GetDisplayNameValue()
		{
		  #region DisplayNamePropertyHandler_getter_body
          // An unbound usage, or one whose Variables has no Variable, shows an empty name, never
          // null.
          string returnValue = string.Empty;

          // loads the name from the metamodel element
          if (null != VariableUsages)
          {
            Variable variable = VariableUsages.Variable;
            if (null != variable)
            {
              // The name is read each time it is requested, so renaming the variable is reflected
              // here without any copy to update.
              returnValue = variable.Name;
            }
          }

          return returnValue;
		  #endregion
		}

		/// <summary>
		/// Get the value of the OnlineValue property for this instance (OnlineValue domain property).
		/// </summary>
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.OnlineValue GetOnlineValueValue();
		/// <summary>
		/// Subclasses return the numeric value of a TwinSAFEFBPortDataType member.
		/// </summary>
		public abstract global::System.Int32 GetDataTypeValue();
		#endregion

		#endregion

		
		#region VariableUsage Model Rules

		#region VariableUsage SingleInheritance

        /// <summary>
        /// Returns the variable of the VariableUsages metamodel element
        /// </summary>
        public Variable Variable
        {
          get
          {
            // Null when either the owning Variables or its Variable is missing. Callers must check
            // the result before use.
            if (null != VariableUsages && null != VariableUsages.Variable)
            {
              return VariableUsages.Variable;
            }
            return null;
          }
        }

        /// <summary>
        /// Returns the SafetyApplication from the variable
        /// </summary>
        public SafetyApplication SafetyApplication
        {
          get
          {
            // Null unless the usage is bound to a variable that itself belongs to an application.
            // GetOnlineValueValue depends on this.
            if (null != Variable && null != Variable.SafetyApplication)
            {
              return Variable.SafetyApplication;
            }
            return null;
          }
        }

        /// <summary>
        /// Gets the binding state of the <see cref="VariableUsage"/> instance
        /// </summary>
        public bool IsAssignment
        {
          get
          {
            // False when unowned, so an orphan usage counts as neither an assignment nor a read.
            if ((null != VariableUsages) && VariableUsages.IsAssignment)
            {
              return true;
            }
            return false;
          }
        }
        /// <summary>
        /// Gets the use state of the <see cref="VariableUsage"/> instance
        /// </summary>
        public bool IsUsage
        {
          get
          {
            if ((null != VariableUsages) && VariableUsages.IsUsage)
            {
              return true;
            }
            return false;
          }
        }
        /// <summary>
        /// Does the assignment in the forward direction assign the value to the variables?
        /// </summary>
        public bool TargetAssignsValueToVariable
        {
          get
          {
            // Forward assignment into the variable happens exactly when this usage is an
            // assignment.
            return (IsAssignment);
          }
        }

        #region IVariableUsage Members

        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage.VariableUsages
        {
          get { return VariableUsages; }
        }

        /// <summary>
        /// Returns the elements that have bindings to this variable
        /// </summary>
        /// <returns>IEnumerable of <see cref="VariableUsage"/></returns>
        IEnumerable<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage> Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage.GetCounterParts()
        {
          // The explicit interface member forwards to the public overload, so both return the same
          // sequence.
          return GetCounterParts();
        }


        /// <summary>
        /// Returns the elements that have bindings to this variable
        /// </summary>
        /// <returns>IEnumerable of <see cref="VariableUsage"/></returns>
        public IEnumerable<VariableUsage> GetCounterParts()
        {

          // An unbound usage has no counterparts. The empty array keeps callers free of null
          // checks.
          if (null == this.Variable)
          {
            // no data available
            return new VariableUsage[0];
          }

          // Usage is tested before assignment. If a Variables collection reports both states, only
          // the source usages are returned.
          if (IsUsage)
          {
            // return the assignments
            if ((null == this.Variable.SourceUsages) || (null == this.Variable.SourceUsages.Usages))
            {
              return new VariableUsage[0];
            }
            // Returns the live collection from the model, not a copy.
            return this.Variable.SourceUsages.Usages;
          }

          if (IsAssignment)
          {
            // return the reads
            if ((null == this.Variable.TargetUsages) || (null == this.Variable.TargetUsages.Usages))
            {
              return new VariableUsage[0];
            }
            return this.Variable.TargetUsages.Usages;
          }
          // not defined, no counter parts
          return new VariableUsage[0];
        }
        #endregion

        #endregion
            
        /// <summary>
        /// Returns the usages of the given type that have bindings to this variable
        /// </summary>
        /// <returns>IEnumerable of <typeparamref name="T"/></returns>
        public IEnumerable<T> GetCounterParts<T>() where T : global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage
        {
          // Filters by runtime type. For example, GetCounterParts<IFbPortUsage>() drops the group
          // port usages.
          return GetCounterParts().OfType<T>();
        }

		#region UsingObject

		/// <summary>
		/// Returns the object, that uses <see cref="T:Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage"/>.
		/// </summary>
		public abstract object UsingObject { get; }
		#endregion

		#endregion
	}
	#endregion // VariableUsage domain class
	#endregion // VariableUsage
	#region FbPortUsage
	/// <summary>
	/// VSX usage of function block port
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	#region FbPortUsage domain class
	[CLSCompliant(true)]
	[DomainObjectId("3ee6a810-a269-44fe-b6f2-2d5d893bbd2f")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public class FbPortUsage : VariableUsage, global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortUsage
	{
		#region FbPortUsage domain class helper methods

		#region Constructor, domain properties, and domain relationships

		/// <summary>
		/// FbPortUsage domain class Id.
		/// </summary>
		public static new readonly global::System.Guid DomainClassId = new global::System.Guid(0x3ee6a810U, 0xa269, 0x44fe, 0xb6, 0xf2, 0x2d, 0x5d, 0x89, 0x3b, 0xbd, 0x2f);

		/// <summary>
		/// FbPortUsage domain class constructor.
		/// </summary>
		public FbPortUsage(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// FbPortUsage domain class constructor.
		/// </summary>
		public FbPortUsage(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#region FbPortUsage domain roles
		
		/// <summary>
		/// FbPortUsage target role accessor. The FbPortUsageReferencesFunctionBlockPort instance containing this FbPortUsage target instance is available through this.
		/// </summary>
		/// <remarks>
		/// You can change the value of this property using this.FunctionBlockPort = value, and you can access the value of this property using value = this.FunctionBlockPort. 
		/// </remarks>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null until the FbPortUsageReferencesFunctionBlockPort link exists. Validation
				// reports that case as an error.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId, value);
			}
		}
		#endregion	
		#endregion
		#endregion

		#region FbPortUsage Model Rules

		#region FbPortUsage Constraints

		#region FbPortUsageMultiplicity
		/// <summary>
		/// Validation method for FbPortUsageMultiplicity constraint.
		/// </summary>
		/// <param name="context">Validation context.</param>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open)]
		private void ValidateFbPortUsageMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// The port link is required. A usage without it is logged as error DSL0001 on menu
			// validation, save and open, but the element is kept.
			if (this.FunctionBlockPort == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "FbPortUsage", "", "FunctionBlockPort"), "DSL0001", this);
			}
		}
		#endregion // MinimumMultiplicity constraint for FbPortUsage/FunctionBlockPort
		
		#endregion

		#region FbPortUsage SingleInheritance

		/// <summary>
		/// Gets the <see cref="DataType"/> of the associated variable.
		/// </summary>
		public override global::System.Int32 GetDataTypeValue()
		{
		  // Falls back to Unknown when no port is linked, so DataType never throws for an unbound
		  // element.
		  if (null != FunctionBlockPort)
		  {
			return FunctionBlockPort.PortDataType;
		  }
		  return (int)TwinSAFEFBPortDataType.NONE;
		}

		/// <summary>
		/// Gets the <see cref="OnlineValue"/> of the associated variable.
		/// </summary>
		public override OnlineValue GetOnlineValueValue()
		{
		  // With no port there is no live value, so null is returned.
		  if (null == FunctionBlockPort)
		  {
			return null;
		  }
		  return FunctionBlockPort.OnlineValue;
		}

		/// <summary>
		/// Returns the <see cref="FunctionBlockPort"/>, that uses the <see cref="T:Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage"/>.
		/// </summary>
		public override object UsingObject
		{
		  // May be null when the port link is missing.
		  get { return FunctionBlockPort; }
		}
		
        #region IFbPortUsage Members

        /// <summary>
        /// The <see cref="System.Guid"/> of the function block port, that is used.
        /// </summary>
        public Guid FbPortId
        {
          get
          {
            // Guid.Empty stands for "no port linked". Callers should compare against it, not
            // against null.
            if (null == FunctionBlockPort)
            {
              return Guid.Empty;
            }
            return FunctionBlockPort.Id;
          }
        }

        #endregion
        #endregion

		#endregion
	}
	#endregion // FbPortUsage domain class
	#endregion // FbPortUsage
	#region GroupPortUsage
	/// <summary>
	/// VSX usage of group port
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	#region GroupPortUsage domain class
	[CLSCompliant(true)]
	[DomainObjectId("7bc5b86e-3bff-4f16-8f47-18078077f80b")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public class GroupPortUsage : VariableUsage, global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IGroupPortUsage, IOnlineValueContainer
	{
		#region GroupPortUsage domain class helper methods

		#region Constructor, domain properties, and domain relationships

		/// <summary>
		/// GroupPortUsage domain class Id.
		/// </summary>
		public static new readonly global::System.Guid DomainClassId = new global::System.Guid(0x7bc5b86eU, 0x3bff, 0x4f16, 0x8f, 0x47, 0x18, 0x07, 0x80, 0x77, 0xf8, 0x0b);

		/// <summary>
		/// GroupPortUsage domain class constructor.
		/// </summary>
		public GroupPortUsage(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// GroupPortUsage domain class constructor.
		/// </summary>
		public GroupPortUsage(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#region GroupPortUsage domain roles
		
		/// <summary>
		/// GroupPortUsage target role accessor. The GroupPortUsageReferencesTwinSAFEGroupAliasPort instance containing this GroupPortUsage target instance is available through this.
		/// </summary>
		/// <remarks>
		/// You can change the value of this property using this.TwinSAFEGroupAliasPort = value, and you can access the value of this property using value = this.TwinSAFEGroupAliasPort. 
		/// </remarks>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort TwinSAFEGroupAliasPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null until the GroupPortUsageReferencesTwinSAFEGroupAliasPort link exists.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId, value);
			}
		}
		#endregion	
		#endregion
		#endregion

		#region GroupPortUsage Model Rules

		#region GroupPortUsage Constraints

		#region GroupPortUsageMultiplicity
		/// <summary>
		/// Validation method for GroupPortUsageMultiplicity constraint.
		/// </summary>
		/// <param name="context">Validation context.</param>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open)]
		private void ValidateGroupPortUsageMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// The alias port link is required in the same way. A missing link is logged as DSL0001
			// and the element is kept.
			if (this.TwinSAFEGroupAliasPort == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "GroupPortUsage", "", "TwinSAFEGroupAliasPort"), "DSL0001", this);
			}
		}
		#endregion // MinimumMultiplicity constraint for GroupPortUsage/TwinSAFEGroupAliasPort
		
		#endregion

		#region GroupPortUsage SingleInheritance

		/// <summary>
		/// Gets the <see cref="DataType"/> of the associated variable.
		/// </summary>
		public override global::System.Int32 GetDataTypeValue()
		{
			// A group port is always treated as BOOL, whether or not a port is linked. This
			// differs from FbPortUsage, which reports Unknown when no port is linked.
			return (int)TwinSAFEFBPortDataType.BOOL;
		}

		/// <summary>
		/// Gets the <see cref="OnlineValue"/> of the associated variable.
		/// </summary>
		public override OnlineValue GetOnlineValueValue()
		{
		  OnlineValue returnValue = null;
		  // Every link in the chain can be missing on an unbound or detached element. Any missing
		  // link leaves the result null instead of throwing.
		  if ((null != TwinSAFEGroupAliasPort) &&
			(null != SafetyApplication) )
		  {
              // Returns null, not a zero byte, when the application has no group-port value table.
              // Callers therefore see "no value" rather than a false reading.
              if (null != SafetyApplication.OnlineValueGroupPorts)
		    {
		      TwinSAFEGroupAliasPortType type = TwinSAFEGroupAliasPort.Type;
		      // The table is keyed by the alias port type, not by the port instance. All usages
		      // whose ports share a type therefore show the same state.
		      bool? state = SafetyApplication.OnlineValueGroupPorts[type];
			  // A null state (no reading for this port type) and false both give 0, so the value
			  // is always one byte, 0 or 1. For example, true gives new byte[] { 1 }, and false or
			  // null gives new byte[] { 0 }.
			  byte value = (byte)((state.HasValue && state == true) ? 1 : 0);
              // A new OnlineValue is built on each call, owned by this usage.
              returnValue = new OnlineValue(this, new byte[] { value });
		    }
          }
		  return returnValue;
		}

		/// <summary>
		/// Returns the <see cref="TwinSAFEGroupAliasPort"/>.
		/// </summary>
		public override object UsingObject
		{
		  // May be null when the alias port link is missing.
		  get { return TwinSAFEGroupAliasPort;  }
		}


		/// <summary>
		/// Returns the value of the group port converted to a string
		/// </summary>
		/// <param name="value">the value of the target</param>
		/// <returns>Formated string representing the state of the group port</returns>
		public string ConvertOnlineValueToString(OnlineValue value)
		{
		  // Always formats as BOOL, matching GetDataTypeValue, which reports BOOL for every group
		  // port usage.
		  return TwinSAFEFBPortDataType.BOOL.ProduceString(value.ToArray());
		}

		/// <summary>
		/// Returns the value of the group port converted to a string
		/// </summary>
		/// <param name="value">the value of the target</param>
		/// <param name="desiredFormat">the desired format for the value</param>
		/// <returns>Formated string representing the state of the group port</returns>
		public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
		{
    		string returnValue = string.Empty;
		  
		  // A null value yields an empty string and ProduceString is not called.
		  if  (null != value)
		  {

			// The doubled braces make these text templates, not finished format strings. The {0}
			// in prefix is the slot for the hex digit count, and {{0}} becomes the value slot
			// after one more formatting pass.
			const string prefix = "0x{{0:X{0}}}";
			const string suffix = "{{0}}";
			// The templates are passed as arguments, so their doubled braces are copied unchanged.
			// The default result is "0x{{0:X{0}}} ({{0}})", which shows hex and data type
			// together.
			string format =  String.Format("{0} ({1})", prefix, suffix);
			// Any format not listed keeps the combined hex-and-type default set above.
			switch (desiredFormat)
			{
				case OnlineValueDesiredTextFormat.Hexadecimal :
				  format = prefix;
				  break;
				case OnlineValueDesiredTextFormat.DataType :
				  format = suffix;
				  break;
				// Intentionally empty, because the default format already covers this case.
				case OnlineValueDesiredTextFormat.HexadecimalAndDataType :
				  break;
			}

			returnValue = TwinSAFEFBPortDataType.BOOL.ProduceString(value.ToArray(), format); 
		  }
		  return returnValue;
		}
		
        #region IGroupPortUsage Members

        /// <summary>
        /// The <see cref="System.Guid"/> of the group port, that is used.
        /// </summary>
        public Guid GroupPortId
        {
          get
          {
            // Guid.Empty stands for "no group port linked".
            if (null == TwinSAFEGroupAliasPort)
            {
              return Guid.Empty;
            }
            return TwinSAFEGroupAliasPort.Id;
          }
        }

        #endregion
        #endregion
    
		#endregion
	}
	#endregion // GroupPortUsage domain class
	#endregion // GroupPortUsage
}

#pragma warning restore 1591
