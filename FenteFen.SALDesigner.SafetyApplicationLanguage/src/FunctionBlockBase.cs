/*
 * Adds behaviour to the function block that the domain part relies on: the execution-order range,
 * the calculated online and display values, typed views of the block, and a save/open check of the
 * instance name.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;

	#region Domain-specific Element Base Class
	/// <summary>
	/// An element of a model.
	/// </summary>
	public abstract partial class FunctionBlockBase : NamedElement
	{
		#region Order of Execution properties
		/// <summary>
		///	ReadOnly value representing the OrderOfExecution range from OrderOfExecution to OrderOfExecution + OrderOfExecutionSize - 1
		/// </summary>
		public Tuple<Int64, Int64> OrderOfExecutionRange
		{
			// With OrderOfExecution 5 and size 3 this gives (5,7); with size 0 it gives (5,5);
			// with an order of 0 or less, or a negative size, it gives (1,1).
			get
			{
				if (this.OrderOfExecution > 0 && this.OrderOfExecutionSize >= 0)
				{
					if (this.OrderOfExecutionSize == 0)
						return new  Tuple<Int64, Int64>(this.OrderOfExecution, this.OrderOfExecution);
					else
						return new Tuple<Int64, Int64>(this.OrderOfExecution, this.OrderOfExecution + this.OrderOfExecutionSize - 1);
				}
				else
					return new Tuple<Int64, Int64>(1, 1);
			}
		}
		#endregion


		/// <summary>
		/// Walks Network, then SafetyApplication; a missing link at either step counts as offline.
		/// </summary>
		public bool GetIsOnlineValue()
		{
			if (Network == null)
				return false;
			SafetyApplication safetyApplication = Network.SafetyApplication;
			if (safetyApplication == null)
				return false;
			return safetyApplication.IsInOnlineDataView;
		}

		public virtual string GetDisplayOrderOfExecutionValue()
		{
			if (this.OrderOfExecution > 0)
				return this.OrderOfExecution.ToString();
			else
				return "1";
		}

		public virtual void GetTableValue(FBLoadSensing fb)
		{
			// The base block has no table to read; blocks that have one override this method.
			if (fb == null)
				return;
		}

		/// <summary>
		/// Returns this block typed as UserFunctionBlock, or null when it is another kind.
		/// </summary>
		public UserFunctionBlock UserFunctionBlock
		{
			get
			{
				if (this is UserFunctionBlock) 
					return (UserFunctionBlock)this;
				else
					return null;
			}
		}


		public FunctionBlock FunctionBlock
		{
			get
			{
				if (this is FunctionBlock)
					return (FunctionBlock)this;
				else 
					return null;
			}
		}


		#region InstanceName Validation
		[ValidationMethod(ValidationCategories.Save
			| ValidationCategories.Menu
			| ValidationCategories.Open
			| ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "CCompliantFunctionBlockInstanceName")]
		private void ValidateInstanceNameCCompliant(ValidationContext context)
		{
			// Runs on save, open, menu validation and the custom category. A name that fails
			// IsCCompliant logs an error naming it.
			if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.IsCCompliant(InstanceName))
			{
				string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.FunctionBlockBase_ValidateInstanceNameCCompliant, InstanceName);
				context.LogError(message, "CCompliantFunctionBlockInstanceName", this);
			}
		}
		#endregion	
	}
	#endregion
}
