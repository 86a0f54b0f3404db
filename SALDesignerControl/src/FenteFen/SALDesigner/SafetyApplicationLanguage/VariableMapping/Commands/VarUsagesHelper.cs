using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
	/// <summary>
	/// Adds and removes variable usages so that the GVL usage list and the ports in the designer
	/// carry matching links.
	/// </summary>
	internal static class VarUsagesHelper
	{
		/// <summary>
		/// Resolves the GlobalVariableFbPortUsage to the respective item in SAL Designer.
		/// </summary>
		private static IFbPortUsageResolver GetFbPortResolver(SafetyProjectNode projectNode)
		{
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			return new FbPortUsageResolver(projectNode);
		}

		/// <summary>
		/// Resolves the GlobalVariableGroupPortUsage to the respective item in SAL Designer.
		/// </summary>
		private static IGroupPortUsageResolver GetGroupPortResolver(SafetyProjectNode projectNode)
		{
			if (projectNode == null)
				throw new System.ArgumentException("projectNode");

			return new GroupPortUsageResolver(projectNode);
		}

		/// <summary>
		/// Resolves the GlobalVariableAliasDeviceIoUsage to the respective item in SAL Designer.
		/// </summary>
		private static IAliasDeviceIoUsageResolver GetAliasDeviceIoResolver(SafetyProjectNode projectNode)
		{
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			return new AliasDeviceIoUsageResolver(projectNode);
		}


		/// <summary>
		/// Adds a variable usage entry for the specified FunctionBlockPort while keeping the
		/// usages of Visual Studio GVL and SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Add(IVariableUsages varUsages, IFbPortSpecifier newFbPortSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (newFbPortSpecifier == null)
				return false;

			bool success = varUsages.AddUsage(newFbPortSpecifier);

			// Only a usage list that is not VariableUsages needs the port in the designer updated
			// here; a VariableUsages list gets its entry from the port itself.
			if (success && !(varUsages is VariableUsages) && projectNode != null) // if in designer, then usage entry is created by the FunctionBlockPort in the designer.
			{
				IFbPortUsageResolver resolver = GetFbPortResolver(projectNode);
				FunctionBlockPort port = resolver.Resolve(newFbPortSpecifier);
				if (port != null)
				{
					// The port must be opened in the designer before its reference list can be
					// changed; if it cannot be opened, the designer side stays unchanged while the
					// usage is still added.
					FunctionBlockPort portInDesigner = resolver.Open(port);

					if (portInDesigner != null)
						portInDesigner.AddGlobalVariableReference(varUsages.Variable.Id, new GlobalVariableReferenceResolver(projectNode));
				}
			}

			return success;
		}
		/// <summary>
		/// Adds a variable usage entry for the specified GroupPort while keeping the
		/// usages of Visual Studio GVL and SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Add(IVariableUsages varUsages, IGroupPortSpecifier newGroupPortSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (newGroupPortSpecifier == null)
				return false;

			bool success = varUsages.AddUsage(newGroupPortSpecifier);

			// The same split applies as for function block ports: designer usage lists need no
			// second update.
			if (success && !(varUsages is VariableUsages) && projectNode != null) // if in designer, then usage entry is created by the GroupPort in the designer.
			{
				IGroupPortUsageResolver resolver = GetGroupPortResolver(projectNode);
				TwinSAFEGroupAliasPort groupPort = resolver.Resolve(newGroupPortSpecifier);
				if (groupPort != null)
				{
					TwinSAFEGroupAliasPort groupPortInDesigner = resolver.Open(groupPort);

					if (groupPortInDesigner != null)
						groupPortInDesigner.AddGlobalVariableReference(varUsages.Variable.Id, new GlobalVariableReferenceResolver(projectNode));
				}
			}

			return success;
		}

		/// <summary>
		/// Adds a variable usage entry for the specified AliasDeviceIO while keeping the
		/// usages of Visual Studio GVL and SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Add(IVariableUsages varUsages, IAliasDeviceIoSpecifier newAliasDeviceIoSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (newAliasDeviceIoSpecifier == null)
				return false;

			// Alias device I/O links are kept only in the usage list, so there is no designer port
			// to update.
			return varUsages.AddUsage(newAliasDeviceIoSpecifier);
		}


		/// <summary>
		/// Removes a variable usage entry while keeping the usages of Visual Studio GVL and
		/// SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Remove(this IVariableUsages varUsages, IVariableUsage oldVariableUsage, SafetyProjectNode projectNode)
		{
			// Sends each usage to the overload for its target kind so that designer ports are also
			// kept in step; any other kind is only removed from the list.
			if (oldVariableUsage is IFbPortSpecifier)
				return Remove(varUsages, (IFbPortSpecifier)oldVariableUsage, projectNode);

			if (oldVariableUsage is IGroupPortSpecifier)
				return Remove(varUsages, (IGroupPortSpecifier)oldVariableUsage, projectNode);

			if (oldVariableUsage is IAliasDeviceIoSpecifier)
				return Remove(varUsages, (IAliasDeviceIoSpecifier)oldVariableUsage, projectNode);

			// Here varUsages is used without a null check, unlike in the typed overloads.
			return varUsages.RemoveUsage(oldVariableUsage);
		}

		/// <summary>
		/// Removes all variable usage entries targeting the specified FB Port for the specified variable.
		/// </summary>
		internal static bool Remove(this IVariable variable, IFbPortSpecifier oldFbPortSpecifier, SafetyProjectNode projectNode)
		{
			if (variable == null)
				return false;

			if (oldFbPortSpecifier == null)
				return false;

			// Limits removal to the usages of this variable that point at the given port.
			return Remove(
				UsageTargetSpecifierHelper.GetTargetedUsages(variable, oldFbPortSpecifier),
				oldFbPortSpecifier,
				projectNode);
		}
		/// <summary>
		/// Removes a variable usage entry while keeping the usages of Visual Studio GVL and
		/// SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Remove(IVariableUsages varUsages, IFbPortSpecifier oldFbPortSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (oldFbPortSpecifier == null)
				return false;

			bool success = varUsages.RemoveUsage(oldFbPortSpecifier);

			// After a successful removal from a non-designer list, the matching reference is also
			// taken off the designer port.
			if (success && !(varUsages is VariableUsages) && projectNode != null) // if in designer, then usage entry is removed by the FunctionBlockPort in the designer.
			{
				IFbPortUsageResolver resolver = GetFbPortResolver(projectNode);
				FunctionBlockPort port = resolver.Resolve(oldFbPortSpecifier);
				if (port != null)
				{
					FunctionBlockPort portInDesigner = resolver.Open(port);

					if (portInDesigner != null)
						portInDesigner.RemoveGlobalVariableReference(varUsages.Variable.Id);
				}
			}

			return success;
		}

		/// <summary>
		/// Removes all variable usage entries targeting the specified Group Port for the specified variable.
		/// </summary>
		internal static bool Remove(this IVariable variable, IGroupPortSpecifier oldGroupPortSpecifier, SafetyProjectNode projectNode)
		{
			if (variable == null)
				return false;

			if (oldGroupPortSpecifier == null)
				return false;

			return Remove(
				UsageTargetSpecifierHelper.GetTargetedUsages(variable, oldGroupPortSpecifier),
				oldGroupPortSpecifier,
				projectNode);
		}
		/// <summary>
		/// Removes a variable usage entry while keeping the usages of Visual Studio GVL and
		/// SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Remove(IVariableUsages varUsages, IGroupPortSpecifier oldGroupPortSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (oldGroupPortSpecifier == null)
				return false;

			bool success = varUsages.RemoveUsage(oldGroupPortSpecifier);

			// Removal mirrors adding: the group port in the designer loses its reference only when
			// the usage list is not VariableUsages.
			if (success && !(varUsages is VariableUsages) && projectNode != null) // if in designer, then usage entry is removed by the GroupPort in the designer.
			{
				IGroupPortUsageResolver resolver = GetGroupPortResolver(projectNode);
				TwinSAFEGroupAliasPort groupPort = resolver.Resolve(oldGroupPortSpecifier);
				if (groupPort != null)
				{
					TwinSAFEGroupAliasPort groupPortInDesigner = resolver.Open(groupPort);

					if (groupPortInDesigner != null)
						groupPortInDesigner.RemoveGlobalVariableReference(varUsages.Variable.Id);
				}
			}

			return success;
		}

		/// <summary>
		/// Removes all variable usage entries targeting the specified AliasDevice I/O for the specified variable.
		/// </summary>
		internal static bool Remove(IVariable variable, IAliasDeviceIoSpecifier oldAliasDeviceIoSpecifier, SafetyProjectNode projectNode)
		{
			if (variable == null)
				return false;

			if (oldAliasDeviceIoSpecifier == null)
				return false;

			return Remove(
				UsageTargetSpecifierHelper.GetTargetedUsages(variable, oldAliasDeviceIoSpecifier),
				oldAliasDeviceIoSpecifier,
				projectNode);
		}
		/// <summary>
		/// Removes a variable usage entry while keeping the usages of Visual Studio GVL and
		/// SAL Desinger in sync after the operation.
		/// </summary>
		internal static bool Remove(IVariableUsages varUsages, IAliasDeviceIoSpecifier oldAliasDeviceIoSpecifier, SafetyProjectNode projectNode)
		{
			if (varUsages == null)
				return false;

			if (oldAliasDeviceIoSpecifier == null)
				return false;

			return varUsages.RemoveUsage(oldAliasDeviceIoSpecifier);
		}


		/// <summary>
		/// Resolves the FbPort to the respective item in the SAL Designer.
		/// </summary>
		internal static FunctionBlockPort Resolve(IFbPortSpecifier fbPortSpecifier, SafetyProjectNode projectNode)
		{
			if (fbPortSpecifier == null)
				throw new System.ArgumentNullException("fbPortSpecifier");
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			IFbPortUsageResolver resolver = GetFbPortResolver(projectNode);

			if (resolver == null)
				return null;

			return resolver.Resolve(fbPortSpecifier);
		}

		/// <summary>
		/// Resolves the GroupPort to the respective item in the SAL Designer.
		/// </summary>
		internal static TwinSAFEGroupAliasPort Resolve(IGroupPortSpecifier groupPortSpecifier, SafetyProjectNode projectNode)
		{
			if (groupPortSpecifier == null)
				throw new System.ArgumentNullException("groupPortSpecifier");
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			IGroupPortUsageResolver resolver = GetGroupPortResolver(projectNode);

			if (resolver == null)
				return null;

			return resolver.Resolve(groupPortSpecifier);
		}

		/// <summary>
		/// Resolves the AliasDeviceIO to the respective item in the SAL Designer.
		/// </summary>
		internal static IAliasDeviceIO Resolve(this IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, SafetyProjectNode projectNode)
		{
			if (aliasDeviceIoSpecifier == null)
				throw new System.ArgumentNullException("aliasDeviceIoSpecifier");
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");
			// An alias device I/O can only be resolved while the project is open and not disposed,
			// and has an alias device directory.
			if (projectNode.AliasDeviceDirectory == null || projectNode.IsDisposed || projectNode.IsClosed)
				throw new System.ArgumentException("'projectNode' is in invalid state to be able to resolve AliasDevice I/O", "projectNode");

			IAliasDeviceIoUsageResolver resolver = GetAliasDeviceIoResolver(projectNode);

			if (resolver == null)
				return null;

			return resolver.Resolve<IAliasDeviceIO>(aliasDeviceIoSpecifier);
		}


		internal static FunctionBlockPort Open(this IFbPortSpecifier fbPortSpecifier, SafetyProjectNode projectNode)
		{
			if (fbPortSpecifier == null)
				throw new System.ArgumentNullException("fbPortSpecifier");
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			IFbPortUsageResolver resolver = GetFbPortResolver(projectNode);

			if (resolver == null)
				return null;

			return resolver.Open(fbPortSpecifier);
		}

		internal static TwinSAFEGroupAliasPort Open(this IGroupPortSpecifier groupPortSpecifier, SafetyProjectNode projectNode)
		{
			if (groupPortSpecifier == null)
				throw new System.ArgumentNullException("groupPortSpecifier");
			if (projectNode == null)
				throw new System.ArgumentNullException("projectNode");

			IGroupPortUsageResolver resolver = GetGroupPortResolver(projectNode);

			if (resolver == null)
				return null;

			return resolver.Open(groupPortSpecifier);
		}


		/// <summary>
		/// Tells whether the port already links back to the specifier. Designer usages are compared
		/// by reference, and GVL usages are matched by variable Id; any other specifier type gives
		/// false. The project node is not used.
		/// </summary>
		internal static bool LinkBackExists(FunctionBlockPort port, IFbPortSpecifier fbPortSpecifier, SafetyProjectNode projectNode)
		{
			bool linkBackExists = false;
			if (fbPortSpecifier is FbPortUsage)
			{
				// Uses reference equality, so the link only counts if this exact usage object is
				// present on the port.
				linkBackExists = port.FbPortUsages.Any(u => u == (FbPortUsage)fbPortSpecifier);
			}
			else if (fbPortSpecifier is GlobalVariableFbPortUsage)
			{
				// This is the GVL side: a reference counts as a link back when its variable Id
				// matches the variable of the usage.
				linkBackExists = port.FbPortGlobalVariableReferences.Any(r => r.VariableId == ((GlobalVariableUsage)(GlobalVariableFbPortUsage)fbPortSpecifier).VariableUsages.Variable.Id);
			}
			return linkBackExists;
		}
		internal static bool LinkBackExists(TwinSAFEGroupAliasPort port, IGroupPortSpecifier groupPortSpecifier, SafetyProjectNode projectNode)
		{
			bool linkBackExists = false;
			if (groupPortSpecifier is GroupPortUsage)
			{
				linkBackExists = port.GroupPortUsages.Any(u => u == (GroupPortUsage)groupPortSpecifier);
			}
			else if (groupPortSpecifier is GlobalVariableGroupPortUsage)
			{
				linkBackExists = port.GroupPortGlobalVariableReferences.Any(r => r.VariableId == ((GlobalVariableUsage)(GlobalVariableGroupPortUsage)groupPortSpecifier).VariableUsages.Variable.Id);
			}
			return linkBackExists;
		}


		/// <summary>
		/// Creates a composite operation context for all steps that should take place in order
		/// to maintain synchronization when removing or adding IO links.
		/// In GVL mode, this handles undo, for SAL Designer mode it's automatic upon commiting the model changes.
		/// </summary>
		internal static System.IDisposable CreateAutoCommitCompositeUndoItem(IVariableUsages varUsages, string transactionName)
		{
			// Designer usages go into a Modeling SDK transaction that is committed on dispose, so
			// all steps form one undo unit.
			if (varUsages is VariableUsages)
				return new AutoCommitTransaction(((VariableUsages)varUsages).Store.TransactionManager.BeginTransaction(transactionName));

			// GVL usages go into a composite undo context when the whole chain up to the undo
			// manager is there.
			if (varUsages is GlobalVariableUsages) // GVL Mode
			{
				GlobalVariableUsages globalVariableUsages = varUsages as GlobalVariableUsages;
				if (globalVariableUsages != null && globalVariableUsages.Variable != null && globalVariableUsages.Variable.GlobalVariableList != null && globalVariableUsages.Variable.GlobalVariableList.UndoManager != null)
					return new GvlUndoContext(globalVariableUsages.Variable.GlobalVariableList.UndoManager.BeginCompositeUndoContext(transactionName));
			}

			// With no usable undo source, the steps still run, but they are not grouped.
			return new DummyUndoItem();
		}
		/// <summary>
		/// Commits the transaction when disposed, so wrapping the work in a using block always
		/// commits it, even after an exception.
		/// </summary>
		private class AutoCommitTransaction : System.IDisposable
		{
			public Transaction Transaction { get; private set; }
			public AutoCommitTransaction(Transaction transaction)
			{
				this.Transaction = transaction;
			}

			bool mIsDisposed;
			protected virtual void Dispose(bool disposing)
			{
				// A repeated Dispose does nothing, which avoids committing twice or touching a
				// cleared transaction.
				if (!mIsDisposed)
				{
					if (disposing)
					{
						this.Transaction.Commit();
						this.Transaction.Dispose();
						this.Transaction = null;
					}
					mIsDisposed = true;
				}
			}
			public void Dispose()
			{
				Dispose(true);
			}
		}

		/// <summary>
		/// Ends the composite GVL undo context on dispose. The wrapped context must not be null.
		/// </summary>
		private class GvlUndoContext : System.IDisposable
		{
			public System.IDisposable UndoContext { get; private set; }
			public GvlUndoContext(System.IDisposable UndoContext)
			{
				this.UndoContext = UndoContext;
			}
			bool mIsDisposed;
			protected virtual void Dispose(bool disposing)
			{
				if (!mIsDisposed)
				{
					if (disposing)
					{
						this.UndoContext.Dispose();
						this.UndoContext = null;
					}
					mIsDisposed = true;
				}
			}
			public void Dispose()
			{
				Dispose(true);
			}
		}

		/// <summary>
		/// Used when no undo grouping is possible, so callers can still always write a using block.
		/// </summary>
		private class DummyUndoItem : System.IDisposable
		{
			public void Dispose()
			{ }
		}
	}
}
