#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	
	/// <summary>
	/// VariableUsages is a DomainClass.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("d859b29e-6176-4d5c-b96d-292de197443d")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[System.CLSCompliant(true)]
	public class VariableUsages : ModelElement, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages
	{
		#region Constructors, domain class Id
	
		/// <summary>
		/// VariableUsages domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xd859b29e, 0x6176, 0x4d5c, 0xb9, 0x6d, 0x29, 0x2d, 0xe1, 0x97, 0x44, 0x3d);
	
		/// <summary>
		/// A null store passes a null partition on to the base constructor.
		/// </summary>
		public VariableUsages(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}
	
		public VariableUsages(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	
		#region Role accessors
	
		/// <summary>
		/// Gets the Variable owning these usages.
		/// </summary>
		public virtual Variable Variable
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when no owning variable is linked.
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages.VariableUsagesDomainRoleId) as Variable;
			}
		}
	
		/// <summary>
		/// Gets or sets TargetVariable.
		/// </summary>
		public virtual Variable TargetVariable
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages.VariableUsagesDomainRoleId) as Variable;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages.VariableUsagesDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets or sets SourceVariable.
		/// </summary>
		public virtual Variable SourceVariable
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.VariableUsagesDomainRoleId) as Variable;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.VariableUsagesDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets a list of Usages.
		/// </summary>
		public virtual LinkedElementCollection<VariableUsage> Usages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return GetRoleCollection<LinkedElementCollection<VariableUsage>, VariableUsage>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.VariableUsagesDomainRoleId);
			}
		}
	
		#endregion
	
		#region Handwritten code
		
		#region IVariableUsages Property
		/// <summary>
		/// Returns true if IVariable has an usage, means if this variable is assigned with a value
		/// </summary>
		public bool IsAssignment
		{
			// An assignment means the variable is written here, which holds only while a
			// TargetVariable is linked. This gates output ports.
			get { return TargetVariable != null; }
		}

		/// <summary>
		/// Returns true if IVariable is used as an input port
		/// </summary>
		public bool IsUsage
		{
			// A usage means the variable is read here, which holds only while a SourceVariable is
			// linked. This gates input ports.
			get { return SourceVariable != null; }
		}
		#endregion
		#region IVariableUsages Methods
		/// <summary>
		/// Returns the variable owning the usages instance
		/// </summary>
		Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages.Variable
		{
			get { return Variable; }
		}

		/// <summary>
		/// Returns the target variable
		/// </summary>
		Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages.TargetVariable
		{
			get { return TargetVariable; }
		}

		/// <summary>
		/// Returns the source variable
		/// </summary>
		Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages.SourceVariable
		{
			get { return SourceVariable; }
		}

		/// <summary>
		/// Returns all variable usages hold by this instance
		/// </summary>
		System.Collections.Generic.IEnumerable<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage> Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages.Usages
		{
			get { return Usages; }
		}

	  /// <summary>
	  /// Adds a usage of this instance via a given IFbPortSpecifier
	  /// </summary>
	  /// <param name="fbPortSpecifier">The port specifier</param>
	  /// <returns>true, if usage could be added, false otherwise</returns>
	  public bool AddUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier fbPortSpecifier)
	  {
		FunctionBlockPort port = fbPortSpecifier as FunctionBlockPort;
		// A specifier that is not itself a model port is resolved by its id in this store. If the
		// id finds no FunctionBlockPort, the result is false.
		if( port == null )
		{
		  port = this.Store.ElementDirectory.FindElement( fbPortSpecifier.FbPortId ) as FunctionBlockPort;
		}
		return port != null ? this.AddUsage( port ) : false;
	  }

	  /// <summary>
	  /// Adds a usage of this instance via a given IGroupPortSpecifier
	  /// </summary>
	  /// <param name="groupPortSpecifier">The port specifier</param>
	  /// <returns>true, if usage could be added, false otherwise</returns>
	  public bool AddUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IGroupPortSpecifier groupPortSpecifier)
	  {
		TwinSAFEGroupAliasPort groupPort = groupPortSpecifier as TwinSAFEGroupAliasPort;
		// A specifier that is not itself an alias port is resolved by its id in this store. If
		// nothing is found, the result is false.
		if( groupPort == null )
		{
		  groupPort = this.Store.ElementDirectory.FindElement( groupPortSpecifier.GroupPortId ) as TwinSAFEGroupAliasPort;
		}
		// Only the port's type is passed on. The usage is then attached to the application's alias
		// port of that type, which may be a different instance from the one found here.
		return groupPort != null ? this.AddUsage( groupPort.Type ) : false;
	  }

		/// <summary>
		/// Adds a usage of this instance via a given already existing IAliasDeviceIoSpecifier
		/// </summary>
		/// <param name="aliasDeviceIoSpecifier">An alias device IO specifier denoting a device IO at specific location with specific purpose.</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
		{
			// Specifier-based adds never allow duplicates. A null specifier returns false.
			return aliasDeviceIoSpecifier != null && this.AddUsage(aliasDeviceIoSpecifier.SdsId, aliasDeviceIoSpecifier.ChannelId, aliasDeviceIoSpecifier.FunctionId, false);
		}
	  /// <summary>
	  /// Removes the given function block port usage
	  /// </summary>
	  /// <param name="fbPortSpecifier">The port specifier</param>
	  /// <returns>true, if the port usage could be removed, false otherwise</returns>
	  public bool RemoveUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortSpecifier fbPortSpecifier)
	  {
		FunctionBlockPort port = fbPortSpecifier as FunctionBlockPort;
		if( port == null )
		{
		  port = this.Store.ElementDirectory.FindElement( fbPortSpecifier.FbPortId ) as FunctionBlockPort;
		}
		return port != null ? this.RemoveUsage( port ) : false;
	  }

	  /// <summary>
	  /// Removes the given group port usage
	  /// </summary>
	  /// <param name="groupPortSpecifier">The port specifier</param>
	  /// <returns>true, if the port usage could be removed, false otherwise</returns>
	  public bool RemoveUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IGroupPortSpecifier groupPortSpecifier)
	  {
		TwinSAFEGroupAliasPort groupPort = groupPortSpecifier as TwinSAFEGroupAliasPort;
		if( groupPort == null )
		{
		  groupPort = this.Store.ElementDirectory.FindElement( groupPortSpecifier.GroupPortId ) as TwinSAFEGroupAliasPort;
		}
		// Removal is by port type, so usages of every alias port instance with this type are
		// removed.
		return groupPort != null ? this.RemoveUsage( groupPort.Type ) : false;
	  }

	  /// <summary>
	  /// Removes the given device IO specified IDs specifying usage
	  /// </summary>
	  /// <param name="aliasDeviceIoSpecifier">Specifier identifying an usage by device IO usage with given IDs</param>
	  /// <returns>true, if the device IO usage could be removed, false otherwise</returns>
	  public bool RemoveUsage( Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier aliasDeviceIoSpecifier )
	  {
		// A null specifier returns false. The ids follow the wildcard matching of RemoveUsage(int,
		// int, int).
		return aliasDeviceIoSpecifier != null && this.RemoveUsage( aliasDeviceIoSpecifier.SdsId, aliasDeviceIoSpecifier.ChannelId, aliasDeviceIoSpecifier.FunctionId );
	  }

	  /// <summary>
	  /// Removes the given usage
	  /// </summary>
	  /// <param name="variableUsage">The variable usage</param>
	  /// <returns>true, if usage could be removed, false otherwise</returns>
	  public bool RemoveUsage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage variableUsage)
	  {
	    VariableUsage privateUsage = variableUsage as VariableUsage;
	    if (null == privateUsage)
	    {
		return false;
	    }
	    if (null == this.Usages)
	    {
		return false;
	    }
	    // Only usages held by this instance can be removed. A usage belonging to another variable
	    // returns false.
	    if (!this.Usages.Contains(privateUsage))
	    {
		return false;
	    }
	    // Unlike the add paths, this returns false rather than throwing while the store is in
	    // undo, redo, rollback or a serialization transaction.
	    if (this.Store.InUndoRedoOrRollback || this.Store.InSerializationTransaction)
	    {
		return false;
	    }
	    using (Transaction t = this.Store.TransactionManager.BeginTransaction(String.Format("Adapting variable {0}", this.Variable.Name)))
	    {
		privateUsage.Delete();
		t.Commit();
	    }
	    return true;
	  }
		#endregion

		#region Virtuals
		/// <summary>
		/// Adds a usage of this instance via a given function block port
		/// </summary>
		/// <param name="port">An actual function block instance port</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage( FunctionBlockPort port )
		{
			// A port that is neither an InPort nor an OutPort, including null, cannot be linked
			// and yields false.
			if (port is InPort)
			{
			  return this.AddUsage( port as InPort );
			}
			if (port is OutPort)
					{
			  return this.AddUsage( port as OutPort );
					}
					return false;
		}

		/// <summary>
		/// Adds a usage of this instance via a given function block input port
		/// </summary>
		/// <param name="port">An actual function block instance's input port</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage( InPort port )
		{
			// An input port reads the variable, so it is accepted only when SourceVariable is set.
			return this.IsUsage && this.AddUsageInternal( port );
		}

		/// <summary>
		/// Adds a usage of this instance via a given function block output port
		/// </summary>
		/// <param name="port">An actual function block instance's output port</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage( OutPort port )
		{
			// An output port writes the variable, so it is accepted only when TargetVariable is
			// set.
			return this.IsAssignment && this.AddUsageInternal( port );
		}

		/// <summary>
		/// Implementation of usage adding
		/// </summary>
		/// <param name="port">An actual function block port</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		protected bool AddUsageInternal( FunctionBlockPort port )
		{
			if ( port == null )
			{
			  return false;
			}
			if (this.Store.InUndoRedoOrRollback || this.Store.InSerializationTransaction)
			{
			  throw new InvalidOperationException( Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.VariableUsages_AddUsageInternalInTransactionNotAllowed );
			}
			// Adding is idempotent. If the port is already linked, the method returns true without
			// creating a second FbPortUsage or opening a transaction.
			foreach (VariableUsage usage in this.Usages)
			{
			  FbPortUsage portUsage = usage as FbPortUsage;
			  if (portUsage != null && portUsage.FunctionBlockPort == port)
					{
			    return true;
					}
				}
			// When the variable has no name, the undo description is just "Adapting variable",
			// with no trailing name.
			string descr = "Adapting variable";
			if (this.Variable.Name != null) descr += " " + this.Variable.Name;
			using (Transaction t = this.Store.TransactionManager.BeginTransaction(descr))
			{
			  // The new usage is created and linked inside the transaction, so a single undo
			  // removes both the element and the link.
			  FbPortUsage fbPortUsage = new FbPortUsage(this.Store);
			  fbPortUsage.FunctionBlockPort = port;

			  this.Usages.Add(fbPortUsage);
			  t.Commit();
			}
			return true;
		}

		/// <summary>
		/// Adds a usage of this instance via a given group port
		/// </summary>
		/// <param name="groupPortType">The type of the group port</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage(TwinSAFEGroupAliasPortType groupPortType)
		{
		  // An output group port needs an assigned variable (TargetVariable set). An input group
		  // port needs a read variable (SourceVariable set). Any other combination is rejected
		  // before the store state is checked.
		  if ( !(this.IsAssignment && groupPortType.IsOutput() || this.IsUsage && groupPortType.IsInput()) )
		  {
		    return false;
		  }
		  // Adding from inside undo, redo, rollback or serialization throws. The removal paths
		  // that check this state return false instead.
		  if (this.Store.InUndoRedoOrRollback || this.Store.InSerializationTransaction)
		  {
		    throw new InvalidOperationException( Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.VariableUsages_AddUsageInTransactionNotAllowed );
		  }
		  // Group port usages are matched by port type, not by port instance. At most one usage
		  // per type is kept here.
		  foreach (VariableUsage usage in this.Usages)
		  {
		    GroupPortUsage portUsage = usage as GroupPortUsage;
		    if (portUsage != null && portUsage.TwinSAFEGroupAliasPort.Type == groupPortType)
		    {
		      return true;
		    }
		  }
		  string descr = "Adapting variable";
		  if (this.Variable.Name != null) descr += " " + this.Variable.Name;
		  using (Transaction t = this.Store.TransactionManager.BeginTransaction(descr))
		  {
		    // The alias port of this type is shared through the safety application. An existing
		    // one is reused, and one is created only if none exists yet. Its name is the type's
		    // string form. The port and the usage are created in the same transaction, so undo
		    // removes both.
		    TwinSAFEGroupAliasPort aliasPort = this.Variable.SafetyApplication.TwinSAFEGroupAliasPorts.FirstOrDefault(g => g.Type == groupPortType);
		    if ( aliasPort == null )
		    {
		      aliasPort = new TwinSAFEGroupAliasPort(this.Partition,
		        new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, groupPortType),
		        new PropertyAssignment(NamedElement.NameDomainPropertyId, String.Format("{0}", groupPortType)));
		      this.Variable.SafetyApplication.TwinSAFEGroupAliasPorts.Add(aliasPort);
		    }
		    GroupPortUsage groupPortUsage = new GroupPortUsage(this.Partition);
		    groupPortUsage.TwinSAFEGroupAliasPort = aliasPort; 
		    this.Usages.Add(groupPortUsage);

		    t.Commit();
					}
			return true;
				}

		/// <summary>
		/// Adds a usage of this instance via the given device IO IDs
		/// </summary>
		/// <param name="sdsId">SDS ID.</param>
		/// <param name="channelId">channel ID.</param>
		/// <param name="functionId">function ID.</param>
		/// <param name="allowDoubles">true, if an already existing matching usage does not prevent adding</param>
		/// <returns>true, if usage could be added, false otherwise</returns>
		public bool AddUsage(int sdsId, int channelId, int functionId, bool allowDoubles = false)
		{
			// The duplicate check treats a stored FunctionId of 0 as matching any function on the
			// same SDS and channel. For example, an existing usage (sdsId 3, channelId 1,
			// FunctionId 0) blocks adding (3, 1, 7), and so does one stored as (3, 1, 7). With
			// allowDoubles true the check is skipped and a second identical usage can be added.
			if (allowDoubles || (!this.Usages.Where(u => u is AliasDeviceIoUsage).Cast<AliasDeviceIoUsage>().Any(u => u.sdsId == sdsId && u.channelId == channelId && (u.FunctionId == 0 || u.FunctionId == functionId))))
			{
				using (Transaction t = this.Store.TransactionManager.BeginTransaction(String.Format("Adapting variable {0}", this.Variable.Name)))
				{
					// The ids are set through property assignments at creation, so the element
					// never exists in the store without them.
					AliasDeviceIoUsage fbPortUsage = new AliasDeviceIoUsage(this.Partition,
					  new PropertyAssignment(AliasDeviceIoUsage.sdsIdDomainPropertyId, sdsId),
					  new PropertyAssignment(AliasDeviceIoUsage.channelIdDomainPropertyId, channelId),
					  new PropertyAssignment(AliasDeviceIoUsage.FunctionIdDomainPropertyId, functionId));

					this.Usages.Add(fbPortUsage);
					t.Commit();
				}
				return true;
			}
			return false;
		}

	  /// <summary>
	  /// Removes the given DeviceIO port usage
	  /// </summary>
	  /// <param name="aliasDeviceIoUsage">An actual DeviceIO port usage instance</param>
	  /// <returns>true, if the port usage could be removed, false otherwise</returns>
		public bool RemoveUsage( AliasDeviceIoUsage aliasDeviceIoUsage )
		{
			// Only usages held by this instance are deleted. A null argument or a foreign usage
			// returns false without opening a transaction.
			if ( aliasDeviceIoUsage == null || !this.Usages.Contains( aliasDeviceIoUsage ) )
			{
				return false;
			}
			using( Transaction t = this.Store.TransactionManager.BeginTransaction( String.Format( "Adapting variable {0}", this.Variable.Name ) ) )
			{
				aliasDeviceIoUsage.Delete();
				t.Commit();
			}
			return true;
		}
	  /// <summary>
	  /// Removes the given group port usage
	  /// </summary>
	  /// <param name="groupPortType">The type of the group port</param>
	  /// <returns>true, if the port usage could be removed, false otherwise</returns>
		public bool RemoveUsage( TwinSAFEGroupAliasPortType groupPortType )
		{
		  // Copied with ToList so that deleting the usages does not change the collection being
		  // enumerated. Every group port usage of this type is removed, in one transaction.
		  List<GroupPortUsage> usages = this.Usages.OfType<GroupPortUsage>().Where( g => g.TwinSAFEGroupAliasPort.Type == groupPortType ).ToList();
		  if ( usages.Count > 0 )
	    {
		    using( Transaction t = this.Store.TransactionManager.BeginTransaction( String.Format( "Adapting variable {0}", this.Variable.Name ) ) )
		    {
		      foreach( GroupPortUsage u in usages )
		      {
		        u.Delete();
		      }
		      t.Commit();
		    }
	    }
	    // Returns true only when at least one usage was deleted. When nothing matches, no
	    // transaction is opened.
	    return usages.Count > 0;
		}

		/// <summary>
		/// Removes the given port usage
		/// </summary>
		/// <param name="sdsId">SDS ID.</param>
		/// <param name="channelId">channel ID.</param>
		/// <param name="functionId">function ID.</param>
		/// <returns>True, if PortUsage could be removed, false otherwise</returns>
		public bool RemoveUsage(int sdsId, int channelId, int functionId)
		{
			// This uses the same matching as the add check: a stored FunctionId of 0 matches any
			// functionId argument. Every match is removed, not just the first. The list is copied
			// first because deleting elements changes Usages while it is being enumerated.
			var fbPortusages = this.Usages.Where(u => u is AliasDeviceIoUsage).Cast<AliasDeviceIoUsage>().Where(u => u.sdsId == sdsId && u.channelId == channelId && (u.FunctionId == 0 || u.FunctionId == functionId)).ToList();
			if (fbPortusages.Count > 0)
			{
				using (Transaction t = this.Store.TransactionManager.BeginTransaction(String.Format("Adapting variable {0}", this.Variable.Name)))
				{
					foreach (var i in fbPortusages)
					{
						i.Delete();
					}

					t.Commit();
				}
			}
			return fbPortusages.Count > 0;
		}

		/// <summary>
		/// Removes the given function block port usage
		/// </summary>
		/// <param name="port">An actual function block instance port</param>
		/// <returns>true, if usage could be removed, false otherwise</returns>
		public bool RemoveUsage( FunctionBlockPort port )
		{
			// A port that is neither an InPort nor an OutPort, including null, yields false.
			if (port is InPort)
			{
			  return this.RemoveUsage(port as InPort);
			}
			if (port is OutPort)
					{
			  return this.RemoveUsage(port as OutPort);
					}
					return false;
		}

		/// <summary>
		/// Removes the given function block input port usage
		/// </summary>
		/// <param name="port">An actual function block instance port</param>
		/// <returns>true, if usage could be removed, false otherwise</returns>
		public bool RemoveUsage( InPort port )
		{
			// Mirrors AddUsage(InPort): input port usages are removed only when SourceVariable is
			// set. Otherwise the result is false.
			return this.IsUsage && this.RemoveUsageInternal( port );
		}

		/// <summary>
		/// Removes the given function block output port usage
		/// </summary>
		/// <param name="port">An actual function block instance port</param>
		/// <returns>true, if usage could be removed, false otherwise</returns>
		public bool RemoveUsage( OutPort port )
		{
			// Mirrors AddUsage(OutPort): output port usages are removed only when TargetVariable
			// is set. Otherwise the result is false.
			return this.IsAssignment && this.RemoveUsageInternal( port );
		}

		/// <summary>
		/// Implementation for removing a port usage
		/// </summary>
		/// <param name="port">An actual function block port</param>
		/// <returns>true, if the port usage could be removed, false otherwise</returns>
		protected bool RemoveUsageInternal( FunctionBlockPort port )
		{
			if ( port == null )
			{
			  return false;
			}
			// Removing from inside undo, redo, rollback or serialization throws, like
			// AddUsageInternal.
			if (this.Store.InUndoRedoOrRollback || this.Store.InSerializationTransaction)
			{
			  throw new InvalidOperationException( Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.VariableUsages_RemoveUsageInternalInTransactionNotAllowed );
			}
			FbPortUsage usageToRemove = null;
			foreach (VariableUsage usage in this.Usages)
			{
			  FbPortUsage portUsage = usage as FbPortUsage;
			  if (portUsage != null && portUsage.FunctionBlockPort == port)
					{
			    usageToRemove = portUsage;
			    break;
					}
				}
			// A port that is not linked counts as success: the method returns true without opening
			// a transaction. Callers therefore cannot tell "removed" from "was never there".
			if ( usageToRemove == null )
			{
			  return true;
			}
			string descr = "Adapting variable";
			if (this.Variable.Name != null) descr += " " + this.Variable.Name;
			using (Transaction t = this.Store.TransactionManager.BeginTransaction(descr))
			{
			  usageToRemove.Delete();
			  t.Commit();
			}
			return true;
			}
			#endregion
		#endregion
	}
}
#pragma warning restore 1591
