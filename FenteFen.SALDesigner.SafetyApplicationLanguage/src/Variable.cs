/*
 * Represents one variable of a SafetyApplication in the modeling store, together with the two
 * VariableUsages collections it links to. SourceUsages holds the entries that assign the variable,
 * such as OutPorts and output group ports, and TargetUsages holds the entries that read it, such
 * as InPorts and input group ports. Specifier-based overloads find the collection through
 * UsageTargetSpecifierHelper, while port-based overloads choose it by port direction and use the
 * collections directly, so a variable should come from Create, which attaches both collections in
 * the same transaction. Name, Comment and IsLocal live in private fields that the property setters
 * change only through nested handler singletons, so the store raises change events. OnlineValue
 * and DataType have no storage and are recomputed from the usages on every read. Validation
 * methods check naming, usage counts, data-type agreement and the execution order between the
 * source block and the target blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	// Domain Model Elements
	[System.CLSCompliant(true)]
	[DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[DomainObjectId("3dfffa09-de8d-4e5e-8997-e69dbddc1d7a")]
	[ValidationState(ValidationState.Enabled)]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public class Variable : ModelElement, IVariable
	{
		#region Constructors
		/// <summary>
		/// Resolves the store's default partition for DomainClassId and hands it to the partition
		/// constructor; a null store passes a null partition on.
		/// </summary>
		public Variable(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
		{
		}

		/// <summary>
		/// The base constructor applies the property assignments, which is how Create sets Name
		/// when the element is built.
		/// </summary>
		public Variable(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain identifiers
		/// <summary>
		/// Each identifier matches the DomainObjectId attribute string on the class or on the
		/// property it names, so any change must be made in both places.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x3dfffa09, 0xde8d, 0x4e5e, 0x89, 0x97, 0xe6, 0x9d, 0xbd, 0xdc, 0x1d, 0x7a);
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0x97df99ac, 0xdff6, 0x445d, 0x8c, 0x15, 0xcf, 0x62, 0x1e, 0x05, 0x14, 0xc4);
		public static readonly global::System.Guid OnlineValueDomainPropertyId = new global::System.Guid(0xcc8d6f8f, 0x155e, 0x42cf, 0xab, 0xa6, 0xdb, 0x16, 0x84, 0x0b, 0xdd, 0xa5);
		public static readonly global::System.Guid DataTypeDomainPropertyId = new global::System.Guid(0x1fa5fb13, 0xf5f5, 0x4105, 0x92, 0x4c, 0xc5, 0x0d, 0x42, 0xae, 0xef, 0x48);
		public static readonly global::System.Guid CommentDomainPropertyId = new global::System.Guid(0x772783bf, 0x9cec, 0x4fc1, 0xb4, 0x50, 0xf9, 0x7f, 0xb6, 0x94, 0x7c, 0x15);
		public static readonly global::System.Guid IsLocalDomainPropertyId = new global::System.Guid(0x3e2191a4, 0xe191, 0x4335, 0x9e, 0xdf, 0xb7, 0x27, 0x22, 0x36, 0xd0, 0x97);
		#endregion
		#region Domain property storage
		/// <summary>
		/// These backing fields are read by the getters and the handlers and written only by the
		/// handlers' SetValue; a new element starts with empty strings and false.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		private string commentPropertyStorage = string.Empty;
		private bool isLocalPropertyStorage;
		#endregion
		#region Domain properties
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/Name.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/Name.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[ElementName]
		[DomainObjectId("97df99ac-dff6-445d-8c15-cf621e0514c4")]
		public string Name
		{
			[DebuggerStepThrough]
			get { return namePropertyStorage; }
			// The setter goes through the handler instead of the field so ValueChanging and
			// ValueChanged fire; assigning the current value raises neither event.
			[DebuggerStepThrough]
			set { NamePropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// A calculated, read-only property with no backing field; every get runs
		/// GetOnlineValueValue again, so its value follows the current usages.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/OnlineValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/OnlineValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("cc8d6f8f-155e-42cf-aba6-db16840bdda5")]
		public OnlineValue OnlineValue
		{
			[DebuggerStepThrough]
			get { return OnlineValuePropertyHandler.Instance.GetValue(this); }
		}

		/// <summary>
		/// Calculated on each read from the linked usages by GetDataTypeValue and exposed as the
		/// int value of a TwinSAFEFBPortDataType, which is NONE when the types are missing or
		/// disagree.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/DataType.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/DataType.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("1fa5fb13-f5f5-4105-924c-c50d42aeef48")]
		public int DataType
		{
			[DebuggerStepThrough]
			get { return DataTypePropertyHandler.Instance.GetValue(this); }
		}

		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/Comment.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/Comment.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("772783bf-9cec-4fc1-b450-f97fb6947c15")]
		public string Comment
		{
			[DebuggerStepThrough]
			get { return commentPropertyStorage; }
			// Same pattern as Name: the handler compares the old and new values and only writes
			// and raises events when they differ.
			[DebuggerStepThrough]
			set { CommentPropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// When true, ValidateVariableUsages for a non-SAL application requires both a source and a
		/// target usage; Scope does not read this flag.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/IsLocal.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.Variable/IsLocal.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("3e2191a4-e191-4335-9edf-b7272236d097")]
		public bool IsLocal
		{
			[DebuggerStepThrough]
			get { return isLocalPropertyStorage; }
			[DebuggerStepThrough]
			set { IsLocalPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion
		#region Relationship properties
		/// <summary>
		/// Follows the SafetyApplicationHasVariables link from the Variable role; get yields null
		/// when there is no link or the linked element is not a SafetyApplication, and set replaces
		/// the link.
		/// </summary>
		public virtual SafetyApplication SafetyApplication
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, SafetyApplicationHasVariables.VariableDomainRoleId) as SafetyApplication;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, SafetyApplicationHasVariables.VariableDomainRoleId, value);
			}
		}

		/// <summary>
		/// All VariableUsages linked through VariableHasUsages, which is a different relationship
		/// from SourceUsages and TargetUsages; GetDataTypeValue draws on this collection.
		/// </summary>
		public virtual ReadOnlyLinkedElementCollection<VariableUsages> Usages
		{
			[DebuggerStepThrough]
			get
			{
				return GetRoleCollection<ReadOnlyLinkedElementCollection<VariableUsages>, VariableUsages>(VariableHasUsages.VariableDomainRoleId);
			}
		}

		/// <summary>
		/// The single VariableUsages linked through VariableHasSourceUsages; Create sets a fresh
		/// empty collection here, and the port-based add and remove calls rely on it being present.
		/// </summary>
		public virtual VariableUsages SourceUsages
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, VariableHasSourceUsages.VariableDomainRoleId) as VariableUsages;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, VariableHasSourceUsages.VariableDomainRoleId, value);
			}
		}

		/// <summary>
		/// The single VariableUsages linked through VariableHasTargetUsages; Create sets it
		/// together with SourceUsages, and InPorts and input group ports are added here.
		/// </summary>
		public virtual VariableUsages TargetUsages
		{
			[DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, VariableHasTargetUsages.VariableDomainRoleId) as VariableUsages;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, VariableHasTargetUsages.VariableDomainRoleId, value);
			}
		}
		#endregion
		#region Properties
		#region IsInUse
		/// <summary> 
		/// Implements <see cref="IVariable.IsInUse"/>.
		/// </summary>
		public bool IsInUse
		{
			// True when either linked collection exists and has at least one entry, e.g. zero
			// sources and two targets gives true; missing collections count as empty, not as an
			// error.
			get
			{
				// return whether the variable is assigned (to FbPorts or custom FB) or used as input to an operator or fb port
				bool targetsUsed =
					((TargetUsages != null) && (TargetUsages.Usages != null) && (TargetUsages.Usages.Count > 0));
				bool sourcesUsed =
					((SourceUsages != null) && (SourceUsages.Usages != null) && (SourceUsages.Usages.Count > 0));
				return (targetsUsed || sourcesUsed);
			}
		}
		#endregion
		#region IVariable Members
		/// <summary>
		/// Implements <see cref="IVariable.Scope"/>.
		/// </summary>
		public VariableScope Scope
		{
			// Reports Local for every instance, whatever the value of IsLocal.
			get { return VariableScope.Local; }
		}
		#endregion
		#region IVariable Members
		/// <summary>
		/// These explicit interface members return the same typed objects as the public properties,
		/// only seen through the interface types.
		/// </summary>
		IEnumerable<IVariableUsages> IVariable.Usages
		{
			get
			{
				return this.Usages;
			}
		}

		IVariableUsages IVariable.SourceUsages
		{
			get
			{
				return this.SourceUsages;
			}
		}

		IVariableUsages IVariable.TargetUsages
		{
			get
			{
				return this.TargetUsages;
			}
		}

		Guid IVariable.Id
		{
			get
			{
				// Interface consumers get the store identity of the element from ModelElement.Id.
				return base.Id;
			}
		}
		#endregion
		#region IVariable Members
		/// <summary>
		/// Implements <see cref="IVariable.VariableContainer"/>.
		/// </summary>
		public IVariableContainer VariableContainer
		{
			// The owning SafetyApplication serves as the container, so an unlinked variable
			// reports null.
			get { return this.SafetyApplication; }
		}
		#endregion
		#endregion
		#region IVariable Members

		///Implements <see cref="IVariable.AddUsage(IFbPortSpecifier)"/>.
		public bool AddUsage(IFbPortSpecifier fbPortSpecifier)
		{
			// GetTargetedUsages chooses SourceUsages or TargetUsages for the specifier; a null
			// specifier or an unresolved collection gives false without touching any collection,
			// otherwise the collection's own AddUsage result is returned.
			var targetedUsages = GetTargetedUsages(fbPortSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.AddUsage(fbPortSpecifier);
		}

		///Implements <see cref="IVariable.AddUsage(IGroupPortSpecifier)"/>.
		public bool AddUsage(IGroupPortSpecifier groupPortSpecifier)
		{
			var targetedUsages = GetTargetedUsages(groupPortSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.AddUsage(groupPortSpecifier);
		}

		///Implements <see cref="IVariable.AddUsage(IAliasDeviceIoSpecifier)"/>.
		public bool AddUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
		{
			var targetedUsages = GetTargetedUsages(aliasDeviceIoSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.AddUsage(aliasDeviceIoSpecifier);
		}

		///Implements <see cref="IVariable.RemoveUsage(IFbPortSpecifier)"/>.
		public bool RemoveUsage(IFbPortSpecifier fbPortSpecifier)
		{
			// The removal overloads take the same path as the add overloads: resolve the
			// collection from the specifier, return false if none is found, and otherwise defer to
			// the collection.
			var targetedUsages = GetTargetedUsages(fbPortSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.RemoveUsage(fbPortSpecifier);
		}

		///Implements <see cref="IVariable.RemoveUsage(IGroupPortSpecifier)"/>.
		public bool RemoveUsage(IGroupPortSpecifier groupPortSpecifier)
		{
			var targetedUsages = GetTargetedUsages(groupPortSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.RemoveUsage(groupPortSpecifier);
		}

		///Implements <see cref="IVariable.RemoveUsage(IAliasDeviceIoSpecifier)"/>.
		public bool RemoveUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
		{
			var targetedUsages = GetTargetedUsages(aliasDeviceIoSpecifier);
			if (targetedUsages == null)
				return false;
			return targetedUsages.RemoveUsage(aliasDeviceIoSpecifier);
		}

		///Implements <see cref="IVariable.RemoveUsage(IVariableUsage)"/>.
		public bool RemoveUsage(IVariableUsage variableUsage)
		{
			// Both collections are checked on their own, and the usage is removed from each that
			// contains it. RemoveUsage is called before the OR, so a removal from TargetUsages
			// still runs after SourceUsages already returned true. Example: a usage held only in
			// TargetUsages skips the source branch and yields whatever the target removal returns.
			var hasBeenRemoved = false;
			if (SourceUsages != null && SourceUsages.Usages != null && SourceUsages.Usages.Contains(variableUsage))
			{
				hasBeenRemoved = SourceUsages.RemoveUsage(variableUsage) || hasBeenRemoved;
			}

			if (TargetUsages != null && TargetUsages.Usages != null && TargetUsages.Usages.Contains(variableUsage))
			{
				hasBeenRemoved = TargetUsages.RemoveUsage(variableUsage) || hasBeenRemoved;
			}
			return hasBeenRemoved;
		}

		/// <summary>
		/// A null specifier returns null without calling the helper; the as cast also turns any
		/// IVariableUsages that is not a VariableUsages into null, which the callers report as
		/// false.
		/// </summary>
		VariableUsages GetTargetedUsages(IUsageTargetSpecifier usageTargetSpecifier)
		{
			IVariableUsages variableUsages = null;
			if (usageTargetSpecifier != null)
				variableUsages = UsageTargetSpecifierHelper.GetTargetedUsages(this, usageTargetSpecifier);
			return variableUsages as VariableUsages;
		}

		/// <summary>
		/// Dispatches on the runtime port type: InPort goes to TargetUsages and OutPort to
		/// SourceUsages; a null port fails both is tests and so reaches the ArgumentException, as
		/// does any other FunctionBlockPort subclass.
		/// </summary>
		public bool AddUsage(FunctionBlockPort port)
		{
			if (port is InPort)
				return AddUsage(port as InPort);
			if (port is OutPort)
				return AddUsage(port as OutPort);
			throw new ArgumentException(ErrorLists.Variable_AddRemoveUsage);
		}

		public bool AddUsage(InPort port)
		{
			// Uses TargetUsages without a null test, so it expects a variable built by Create.
			return TargetUsages.AddUsage(port);
		}

		public bool AddUsage(OutPort port)
		{
			return SourceUsages.AddUsage(port);
		}

		public void RemoveUsage(InPort port)
		{
			RemoveUsage(port, TargetUsages);
		}

		public void RemoveUsage(OutPort port)
		{
			RemoveUsage(port, SourceUsages);
		}

		/// <summary>
		/// Mirrors AddUsage(FunctionBlockPort); a null port throws ArgumentException here, while
		/// the protected overload below returns silently on null.
		/// </summary>
		public void RemoveUsage(FunctionBlockPort port)
		{
			if (port is InPort)
			{
				RemoveUsage((InPort)port);
				return;
			}
			if (port is OutPort)
			{
				RemoveUsage((OutPort)port);
				return;
			}
			throw new ArgumentException(ErrorLists.Variable_AddRemoveUsage);
		}

		/// <summary>
		/// Deletes every FbPortUsage in the given collection that points at the port. The
		/// collection must be this variable's SourceUsages or TargetUsages, compared by reference,
		/// and the call throws InvalidOperationException while the store is in undo, redo, rollback
		/// or a serialization transaction, because it opens its own transaction and deletes
		/// elements.
		/// </summary>
		protected void RemoveUsage(FunctionBlockPort port, VariableUsages usages)
		{
			if (port == null)
				return;

			if (!(usages == SourceUsages || usages == TargetUsages))
			{
				throw new ArgumentException("usages");
			}

			if (Store.InUndoRedoOrRollback ||
				Store.InSerializationTransaction)
			{
				throw new InvalidOperationException(ErrorLists.Variable_RemoveUsageInTransactionNotAllowed);
			}
			// Matches are gathered first and deleted afterwards, so the Usages collection is not
			// modified while the foreach enumerates it.
			var fbPortUsages = new List<FbPortUsage>();
			foreach (var usage in usages.Usages)
			{
				var fbPortUsage = usage as FbPortUsage;
				if ((fbPortUsage != null) && (fbPortUsage.FunctionBlockPort == port))
				{
					fbPortUsages.Add(fbPortUsage);
				}
			}
			// When nothing matches, no transaction is opened and the model stays unchanged.
			if (fbPortUsages.Count > 0)
			{
				using (var transaction = Store.TransactionManager.BeginTransaction(string.Format("Adapting variable {0}", Name)))
				{
					// regular clean up of model elements, complicated because of possibile recursive constraint on inout ports
					foreach (var fbPortUsage in fbPortUsages)
					{
						// Each usage is removed from the collection and then deleted, all inside
						// one transaction that is committed once; if an exception escapes before
						// Commit, disposing the transaction rolls back every step.
						usages.Usages.Remove(fbPortUsage);
						fbPortUsage.Delete();
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Input group port types go to TargetUsages and output types to SourceUsages, the same
		/// split as InPort and OutPort; a type that is neither returns false and changes nothing.
		/// </summary>
		public bool AddUsage(TwinSAFEGroupAliasPortType groupPortType)
		{
			if (groupPortType.IsInput())
			{
				return TargetUsages.AddUsage(groupPortType);
			}
			if (groupPortType.IsOutput())
			{
				return SourceUsages.AddUsage(groupPortType);
			}
			return false;
		}

		/// <summary>
		/// Rejects a null port before reading its Type, then defers to the overload that takes a
		/// port type.
		/// </summary>
		public bool AddUsage(TwinSAFEGroupAliasPort groupPort)
		{
			if (groupPort == null)
				throw new ArgumentNullException("groupPort");
			return AddUsage(groupPort.Type);
		}

		/// <summary>
		/// Uses the same direction rule as AddUsage, so a type that was added to one collection is
		/// removed from that same collection.
		/// </summary>
		public bool RemoveUsage(TwinSAFEGroupAliasPortType groupPortType)
		{
			if (groupPortType.IsInput())
			{
				return TargetUsages.RemoveUsage(groupPortType);
			}
			if (groupPortType.IsOutput())
			{
				return SourceUsages.RemoveUsage(groupPortType);
			}
			return false;
		}

		public bool RemoveUsage(TwinSAFEGroupAliasPort groupPort)
		{
			if (groupPort == null)
				throw new ArgumentNullException("groupPort");
			return RemoveUsage(groupPort.Type);
		}
		#endregion
		#region Factory/Helper methods

		/// <summary>
		/// Returns the variable with the specified name from the safety application. If such variable is not found, null is returned.
		/// </summary>
		/// <param name="name">The variable name to search</param>
		/// <param name="safetyApplication">The safety application containing the variables</param>
		/// <returns>The variable with the specified name or null if such variable is not found</returns>
		public static Variable Get(String name, SafetyApplication safetyApplication)
		{
			// A linear search in the order of Variables that uses string equality, so the match is
			// case-sensitive; with duplicate names the first one wins, and a null name matches a
			// variable whose Name is null.
			return safetyApplication.Variables.FirstOrDefault<Variable>(delegate(Variable v) { return v.Name == name; });
		}

		/// <summary>
		/// Returns the variable with the specified name from the safety application. If such variable is not found, it will be created automatically.
		/// </summary>
		/// <param name="name">The variable name to search or create</param>
		/// <param name="safetyApplication">The safety application containing the variable</param>
		/// <returns>The variable with the specified name. It will be the new created variable if no existing variable is found.</returns>
		public static Variable GetOrCreate(String name, SafetyApplication safetyApplication)
		{
			// Creates a variable only when the lookup fails; because Create adds the new variable
			// to Variables, a later Get with the same name finds it instead of making another.
			var variable = Get(name, safetyApplication);
			if (variable == null)
			{
				variable = Create(name, safetyApplication);
			}
			return variable;
		}

		/// <summary>
		/// Creates a variable with the specified name 
		/// </summary>
		internal static Variable Create(String name, SafetyApplication safetyApplication)
		{
			// Builds the variable with its Name, attaches new empty Source and Target collections
			// in the same partition, and adds it to Variables, all in one committed transaction.
			// It does not check for an existing name, so GetOrCreate is the path that avoids
			// duplicates.
			Variable variable = null;
			using (var transaction = safetyApplication.Store.TransactionManager.BeginTransaction(string.Format("Create variable {0}", name)))
			{
				variable = new Variable(safetyApplication.Partition, new PropertyAssignment(Variable.NameDomainPropertyId, name));
				variable.SourceUsages = new VariableUsages(safetyApplication.Partition);
				variable.TargetUsages = new VariableUsages(safetyApplication.Partition);
				safetyApplication.Variables.Add(variable);
				transaction.Commit();
			}
			return variable;
		}

		/// <summary>
		/// Returns display name with the variable name
		/// </summary>
		public string GetDisplayName()
		{
			// Turns a null Name into an empty string so validation messages never format a null.
			return (Name ?? string.Empty);
		}
		#endregion
		#region Online support
		public virtual OnlineValue GetOnlineValueValue()
		{
			// Returns null when there is no store, during deserialization, or when the element is
			// deleted or being deleted. A SafetyApplication that is missing, or for which
			// IsFileExtensionSalCallback is true, takes the else branch, which reads only a single
			// source.
			if (Store != null &&
				!Store.InSerializationTransaction &&
				!IsDeleted &&
				!IsDeleting)
			{
				var safetyApplication = this.SafetyApplication;
				if (safetyApplication != null && !safetyApplication.IsFileExtensionSalCallback())
				{
					// Non-SAL rule: exactly one source gives that source's value; otherwise any
					// target gives the first target's value. Example: two sources and three
					// targets yields the first target here, but null in the other branch. When the
					// count is one, the target branch is never tried.
					if (SourceUsages != null && SourceUsages.Usages != null && SourceUsages.Usages.Count == 1)
					{
						// try to read online value from source
						var sourceUsage = SourceUsages.Usages.FirstOrDefault();
						if (sourceUsage != null)
						{
							return sourceUsage.OnlineValue;
						}
					}
					else if (TargetUsages != null && TargetUsages.Usages != null && TargetUsages.Usages.Count > 0)
					{
						// try to read online value from first targeting usage (if all targeting usages are the same this is the value for sure)
						var targetUsage = TargetUsages.Usages.FirstOrDefault();
						if (targetUsage != null)
						{
							return targetUsage.OnlineValue;
						}
					}
				}
				else // is sal file
				{
					// Here only a single source can supply a value; targets are never consulted,
					// so a variable with zero or several sources reports null.
					if (SourceUsages != null && SourceUsages.Usages != null && SourceUsages.Usages.Count == 1)
					{
						// try to read online value from source
						var sourceUsage = SourceUsages.Usages.FirstOrDefault();
						if (sourceUsage != null)
						{
							return sourceUsage.OnlineValue;
						}
					}
				}
			}
			return null;
		}
		#endregion
		#region Data Type Support
		/// <summary>
		/// Collects the data type of every usage in every collection linked through Usages and
		/// returns it only when all of them agree. Example: {A, A} gives A, {A, B} gives NONE, and
		/// no usages at all also gives NONE, cast to int.
		/// </summary>
		public virtual int GetDataTypeValue()
		{
			// try to infer data type from usages
			var dataType = TwinSAFEFBPortDataType.NONE;
			var inferredDataTypes = new List<TwinSAFEFBPortDataType>();
			// collect data types from usages
			if (Usages != null)
			{
				foreach (var variableUsages in Usages)
				{
					if (variableUsages.Usages != null)
					{
						foreach (var variableUsage in variableUsages.Usages)
						{
							inferredDataTypes.Add((TwinSAFEFBPortDataType)variableUsage.DataType);
						}
					}
				}
			}
			if (inferredDataTypes.Count > 0)
			{
				// remember first port data type
				var candidate = inferredDataTypes.First();
				// are all port data types the same?
				if (inferredDataTypes.All(t => { return t == candidate; }))
				{
					// voilà!
					dataType = candidate;
				}
			}
			return (int)dataType;
		}
		#endregion

		#region Validation
		/// <summary>
		/// Logs an error under the code CCompliantAssignedVariable when Name fails
		/// StringValidation.IsCCompliant; it runs on open, save, menu and custom validation, and
		/// the message uses the display name.
		/// </summary>
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "CCompliantAssignedVariable")]
		private void ValidateVariableCCompliant(ValidationContext context)
		{
			if (StringValidation.IsCCompliant(this.Name) == false)
			{
				var variableName = GetDisplayName();
				var message =
					String.Format(ErrorLists.Variable_ValidateVariableCCompliant,
					              variableName);
				context.LogError(message,
				                 "CCompliantAssignedVariable", 
				                 this, this.SafetyApplication);
			}
		}

		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "VariablesUsageCounts")]
		private void ValidateVariableUsages(ValidationContext context)
		{
			// Checks depend on the application type. For a linked non-SAL application the checks
			// are: an error when both collections are empty, a data-type mismatch among several
			// targets, and a local variable lacking either side. For a SAL file or a missing
			// application, a missing source and a missing target are each logged separately. The
			// check for more than one source applies to both kinds.
			var variableName = GetDisplayName();
			// safety logic?
			var safetyApplication = this.SafetyApplication;
			if (safetyApplication != null && !safetyApplication.IsFileExtensionSalCallback())
			{
				// error if neither source nor target is assigned
				if ((SourceUsages == null) || (SourceUsages.Usages == null) || (SourceUsages.Usages.Count == 0))
				{
					if ((TargetUsages == null) || (TargetUsages.Usages == null) || (TargetUsages.Usages.Count == 0))
					{
						context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsages, variableName), "VariablesUsageCounts",
							this, this.SafetyApplication);
					}
				}

				// error if multiple targetUsages are not equal in data type
				if ((TargetUsages != null) && (TargetUsages.Usages.Count > 1))
				{
					var dataTypesOfUsages = new List<int>();
					foreach (FbPortUsage usage in TargetUsages.Usages)
					{
						dataTypesOfUsages.Add(usage.FunctionBlockPort.PortDataType);
					}
					if (dataTypesOfUsages.Distinct().Count() > 1)
					{
						context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsagesCanBeUsedWithTheSameDataType, variableName), 
							"VariablesUsageCounts",
							this, this.SafetyApplication);
					}
				}

				// error if local variable is not assigned
				if (IsLocal)
				{
					if ((SourceUsages == null) || (SourceUsages.Usages == null) || (SourceUsages.Usages.Count == 0) ||
						(TargetUsages == null) || (TargetUsages.Usages == null) || (TargetUsages.Usages.Count == 0))
					{
						context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsagesLocalVariableShouldBeAssigned, variableName),
							"VariablesUsageCounts",
							this, this.SafetyApplication);
					}
				}
			}
			else // is sal file
			{
				// error if neither source nor target is assigned
				if ((SourceUsages == null) || (SourceUsages.Usages == null) || (SourceUsages.Usages.Count == 0))
				{
					// Lists the elements attached to the error: the variable, its application and,
					// when it exists, the empty source collection.
					var notifiedItems = new List<ModelElement>();
					notifiedItems.Add(this);
					notifiedItems.Add(this.SafetyApplication);
					if (SourceUsages != null)
					{
						notifiedItems.Add(SourceUsages);
					}

					context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsagesVariableNeverAssigned, variableName), "VariablesUsageCounts",
						notifiedItems.ToArray());
				}

				// error if target is not assigned
				if ((TargetUsages == null) || (TargetUsages.Usages == null) || (TargetUsages.Usages.Count == 0))
				{
					// Same as the source case, but the empty target collection is attached
					// instead.
					var notifiedItems = new List<ModelElement>();
					notifiedItems.Add(this);
					notifiedItems.Add(this.SafetyApplication);
					if (TargetUsages != null)
					{
						notifiedItems.Add(TargetUsages);
					}

					context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsages, variableName), "VariablesUsageCounts",
						notifiedItems.ToArray());
				}
			}

			// error if source has multiple usages
			if ((SourceUsages != null) && (SourceUsages.Usages != null) && (SourceUsages.Usages.Count > 1))
			{
				context.LogError(string.Format(ErrorLists.Variable_ValidateVariableUsagesVariableIsAssignedFromDifferentSources, variableName), "VariablesUsageCounts",
					this, SourceUsages, this.SafetyApplication);
			}
		}

		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Custom)]
		[ValidationMethod(CustomCategory = "VariablesUsageCounts")]
		private void ValidateOrderOfExecutionOrder(ValidationContext context)
		{
			// Silently skips the check unless there is at least one target, exactly one source,
			// and that source is an FbPortUsage whose port belongs to a FunctionBlock; only then
			// can an execution order be compared.
			var variableName = GetDisplayName();

			// check targets exist
			if ((TargetUsages == null) || (TargetUsages.Usages == null) || (TargetUsages.Usages.Count == 0))
				return;
			// check input value has exactly one source
			if ((SourceUsages == null) || (SourceUsages.Usages == null) || (SourceUsages.Usages.Count != 1))
				return;
			// check there is one fb port source
			var usage = SourceUsages.Usages.FirstOrDefault() as FbPortUsage;
			if (usage == null)
				return;
			// get source port
			var sourceFbPort = usage.FunctionBlockPort;
			if (sourceFbPort == null)
				return;
			// get source fb
			var sourceFb = sourceFbPort.FbBase as FunctionBlock;
			if (sourceFb == null)
				return;
			// get execution order of out port
			long orderOfExecutionOfSourcePort = sourceFb.OrderOfExecution;

			// Only targets that are FbPortUsages on a FunctionBlock are compared; operators and
			// other block kinds are passed over.
			var targetFbUsages = TargetUsages.Usages.OfType<FbPortUsage>();
			
			foreach (var targetFbUsage in targetFbUsages)
			{
				// check that target port is still there (might also be an operator!)
				var targetFbPort = targetFbUsage.FunctionBlockPort;
				if (targetFbPort == null)
					continue;
				// get target fb
				var targetFb = targetFbPort.FbBase as FunctionBlock;
				if (targetFb == null)
					continue;
				// get execution order of in port
				long orderOfExecutionOfTargetPort = targetFb.OrderOfExecution;

				// check whether order of execution is ok (i.e. out port's fb is executed before in port's fb)
				if (orderOfExecutionOfSourcePort >= orderOfExecutionOfTargetPort)
				{
					var portFormat = ErrorLists.Variable_ValidateOrderOfExecutionOrderPortStrFormat;
					var sourceString = string.Format(portFormat, sourceFbPort.PortName, sourceFb.InstanceName);
					var targetString = string.Format(portFormat, targetFbPort.PortName, targetFb.InstanceName);

					// there is an order of execution problem, put out a warning
					context.LogWarning(string.Format(ErrorLists.Variable_ValidateOrderOfExecutionOrderUseValueLastUpdateCycle, variableName, targetString, sourceString), "VariablesUsageCounts",
											this, TargetUsages, SourceUsages, targetFbUsage, targetFbPort, usage, sourceFbPort);
				}
			}
		}

		/// <summary>
		/// Validates the value of the multiplicity of the source usages
		/// </summary>
		/// <param name="context">Validation context</param>
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
		private void ValidateVariableMultiplicity(ValidationContext context)
		{
			// Logs a DSL0001 error for each missing collection, so a variable lacking both gets
			// two errors; it runs on open, save and menu validation but not custom, and formats
			// with Name directly.
			if (this.SourceUsages == null)
			{
				context.LogViolation(
					ViolationType.Error,
					string.Format(System.Globalization.CultureInfo.CurrentCulture, SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Variable", this.Name, "SourceUsages"),
					"DSL0001",
					this);
			}
			if (this.TargetUsages == null)
			{
				context.LogViolation(
					ViolationType.Error,
					string.Format(System.Globalization.CultureInfo.CurrentCulture, SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Variable", this.Name, "TargetUsages"),
					"DSL0001",
					this);
			}
		}
		#endregion

		#region Property value handlers
		/// <summary>
		/// Each handler is a singleton with a private constructor, reached through Instance and
		/// bound to one property by DomainPropertyId. SetValue rejects a null element, does nothing
		/// when the value is unchanged, and otherwise calls ValueChanging, writes the field and
		/// then calls ValueChanged, in that order.
		/// </summary>
		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<Variable, string>
		{
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			private NamePropertyHandler()
			{
			}

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return NameDomainPropertyId; }
			}

			protected override void OnValueChanging(Variable element, string oldValue, string newValue)
			{
				base.OnValueChanging(element, oldValue, newValue);
			}

			public sealed override string GetValue(Variable element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.namePropertyStorage;
			}

			public sealed override void SetValue(Variable element, string newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				var oldValue = GetValue(element);
				// Strings are compared by value, so assigning an equal string raises no change
				// events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// Calculated handlers have no SetValue; GetValue calls the element's compute method, so
		/// each read reflects the current usages and nothing is cached.
		/// </summary>
		internal sealed class OnlineValuePropertyHandler : CalculatedPropertyValueHandler<Variable, OnlineValue>
		{
			public static readonly OnlineValuePropertyHandler Instance = new OnlineValuePropertyHandler();

			private OnlineValuePropertyHandler()
			{
			}

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OnlineValueDomainPropertyId; }
			}

			public sealed override OnlineValue GetValue(Variable element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.GetOnlineValueValue();
			}
		}

		/// <summary>
		/// Serves DataType by calling GetDataTypeValue on every read, with no stored value.
		/// </summary>
		internal sealed class DataTypePropertyHandler : CalculatedPropertyValueHandler<Variable, int>
		{
			public static readonly DataTypePropertyHandler Instance = new DataTypePropertyHandler();

			private DataTypePropertyHandler()
			{
			}

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return DataTypeDomainPropertyId; }
			}

			public sealed override int GetValue(Variable element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.GetDataTypeValue();
			}
		}

		/// <summary>
		/// Same flow as NamePropertyHandler, but for commentPropertyStorage.
		/// </summary>
		internal sealed class CommentPropertyHandler : DomainPropertyValueHandler<Variable, string>
		{
			public static readonly CommentPropertyHandler Instance = new CommentPropertyHandler();

			private CommentPropertyHandler()
			{
			}

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return CommentDomainPropertyId; }
			}

			public sealed override string GetValue(Variable element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.commentPropertyStorage;
			}

			public sealed override void SetValue(Variable element, string newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				var oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.commentPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// Same flow for the bool flag; because unchanged values are skipped, setting IsLocal to
		/// its current value raises no events.
		/// </summary>
		internal sealed class IsLocalPropertyHandler : DomainPropertyValueHandler<Variable, bool>
		{
			public static readonly IsLocalPropertyHandler Instance = new IsLocalPropertyHandler();

			private IsLocalPropertyHandler()
			{
			}

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return IsLocalDomainPropertyId; }
			}

			public sealed override bool GetValue(Variable element)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				return element.isLocalPropertyStorage;
			}

			public sealed override void SetValue(Variable element, bool newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");
				var oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.isLocalPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
