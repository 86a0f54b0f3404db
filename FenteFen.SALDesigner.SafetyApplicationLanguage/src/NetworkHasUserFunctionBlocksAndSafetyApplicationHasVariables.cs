namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	
	/// <summary>
	/// NetworkHasUserFunctionBlocks domain relationship.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("c33b8b89-e0ed-4bd2-b380-b2cf9c57645b")]
	[DomainRelationship(IsEmbedding=true)]
	[global::System.CLSCompliant(true)]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	public class NetworkHasUserFunctionBlocks : NetworkHasFunctionBlockBases
	{
		/// <summary>
		/// NetworkHasUserFunctionBlocks domain relationship constructor.
		/// </summary>
		/// <param name="source">Source Network role player.</param>
		/// <param name="target">Target UserFunctionBlock role player.</param>
		public NetworkHasUserFunctionBlocks(Network source, UserFunctionBlock target) : 
				base(source != null ? source.Partition : null, new RoleAssignment[]{new RoleAssignment(NetworkDomainRoleId, source), new RoleAssignment(UserFunctionBlockDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// NetworkHasUserFunctionBlocks domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public NetworkHasUserFunctionBlocks(Store store, params RoleAssignment[] roleAssignments) : 
				base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// NetworkHasUserFunctionBlocks domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public NetworkHasUserFunctionBlocks(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// NetworkHasUserFunctionBlocks domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public NetworkHasUserFunctionBlocks(Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// NetworkHasUserFunctionBlocks domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		public NetworkHasUserFunctionBlocks(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		#region Domain Roles
		
		/// <summary>
		/// DomainRole Network, which is implemented by Network.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/Network.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/Network.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="UserFunctionBlocks", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/Network.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("169c529d-b47f-4e9e-bcff-ce951a2d0bc1")]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network Network
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The role player is typed by the base relationship, so the override casts it to
				// Network; the Network role is the embedding parent.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network)(DomainRoleInfo.GetRolePlayer(this, NetworkDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Setting the source role moves this link, and the block it embeds, to another
				// network.
				DomainRoleInfo.SetRolePlayer(this, NetworkDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the <see cref="Network"/> for this instance.
		/// </summary>
		/// <param name="element">The target of this role in the link.</param>
		/// <returns>Link linked to the <see cref="Network"/> or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network GetNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element)
		{
			// Multiplicity One on the target role means at most one network embeds a block; "as"
			// yields null when the block is not yet embedded.
			return DomainRoleInfo.GetLinkedElement(element, UserFunctionBlockDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
		}
		
		/// <summary>
		/// Sets the <see cref="Network"/> for this instance.
		/// </summary>
		/// <param name="element">The target of this role in the link.</param>
		/// <param name="newNetwork">New <see cref="Network"/> to set.</param>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network newNetwork)
		{
			// Replaces the block's single parent link; passing null for newNetwork leaves the
			// block with no parent.
			DomainRoleInfo.SetLinkedElement(element, UserFunctionBlockDomainRoleId, newNetwork);
		}
		/// <summary>
		/// DomainRole UserFunctionBlock, which is implemented by UserFunctionBlock.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/UserFunctionBlock.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/UserFunctionBlock.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="Network", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks/UserFunctionBlock.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One)]
		[DomainObjectId("614b21ac-21ab-4dd4-abe8-9c5df3cf4c05")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Because the target role has PropagatesDelete, deleting this link deletes the
				// block, and deleting the network deletes the blocks it embeds.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)(DomainRoleInfo.GetRolePlayer(this, UserFunctionBlockDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Reassigning the target swaps which block the network embeds; the old block is
				// not deleted by this call.
				DomainRoleInfo.SetRolePlayer(this, UserFunctionBlockDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the collection of <see cref="UserFunctionBlock"/> for this instance.
		/// </summary>
		/// <param name="element">Element to extract the property from.</param>
		/// <returns>Link collection of <see cref="UserFunctionBlock"/>.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock> GetUserFunctionBlocks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network element)
		{
			// The returned collection is live; adding or removing items there creates or deletes
			// links and must run inside a store transaction.
			return ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock>(element, NetworkDomainRoleId);
		}
		#endregion
		#region FunctionBlockBase domain role
		
		/// <summary>
		/// DomainRole FunctionBlockBase, which is implemented by UserFunctionBlock.
		/// </summary>
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The FunctionBlockBase role on the base relationship is carried by the
				// UserFunctionBlock role here, so reading it through the base type returns the
				// same player as UserFunctionBlock.
				return this.UserFunctionBlock;
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The cast throws InvalidCastException when value is a FunctionBlockBase of
				// another kind, so this link only ever holds a UserFunctionBlock; null passes the
				// cast.
				this.UserFunctionBlock = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)value;
			}
		}
		#endregion
		
		/// <summary>
		/// Gets a read only collection of <see cref="NetworkHasUserFunctionBlocks"/> links for which the specified <see cref="Network"/> instance is the source.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks> GetLinksToUserFunctionBlocks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network networkInstance)
		{
			// The source role is ZeroMany, so an empty collection means the network holds no user
			// function blocks.
			return DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks>(networkInstance, NetworkDomainRoleId);
		}
		
		/// <summary>
		/// Gets NetworkHasUserFunctionBlocks link for which the specified <see cref="UserFunctionBlock"/> instance is the target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks GetLinkToNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock userFunctionBlockInstance)
		{
			// The block side has multiplicity One, so at most one link is expected here.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks> links = DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks>(userFunctionBlockInstance, UserFunctionBlockDomainRoleId);
			// Returns null rather than throwing when the block has no parent, for example during
			// creation or deletion.
			return links.Count == 0 ? null : links[0];
		}
		
		/// <summary>
		/// Gets all <see cref="NetworkHasUserFunctionBlocks"/> links between a specific Network instance and a specific UserFunctionBlock instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock target)
		{
			System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks> returnCollection = new System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks>();
			// Only the source's links are scanned, so the cost grows with the number of blocks in
			// the network.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks>(source, NetworkDomainRoleId))
			{
				// A null target throws NullReferenceException here whenever the network has at
				// least one link.
				if ((target.Equals(link.UserFunctionBlock)))
				{
					returnCollection.Add(link);
				}
			}
			// An empty read-only list, never null, when no link matches.
			return returnCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets a <see cref="NetworkHasUserFunctionBlocks"/> link between a specific Network instance and a specific UserFunctionBlock instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock target)
		{
			// Same linear scan as GetLinks, but it stops at the first match.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks>(source, NetworkDomainRoleId))
			{
				if ((target.Equals(link.UserFunctionBlock)))
				{
					return link;
				}
			}
			// Null means the two elements are not linked by this relationship.
			return null;
		}
		
		/// <summary>
		/// This id must equal the DomainObjectId on the class; the Store constructors pick the
		/// default partition by this value, so changing one without the other breaks creation and
		/// loading of saved models.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("c33b8b89-e0ed-4bd2-b380-b2cf9c57645b");
		/// <summary>
		/// Same value as the DomainObjectId on the Network role, written in the Guid(int, short,
		/// short, bytes...) form; the fields must match byte for byte or role lookups find no
		/// links.
		/// </summary>
		public static readonly System.Guid NetworkDomainRoleId = new System.Guid(0x169c529d, 0xb47f, 0x4e9e, 0xbc, 0xff, 0xce, 0x95, 0x1a, 0x2d, 0x0b, 0xc1);
		/// <summary>
		/// Same value as the DomainObjectId on the UserFunctionBlock role; every static lookup on
		/// the target side keys on this id.
		/// </summary>
		public static readonly System.Guid UserFunctionBlockDomainRoleId = new System.Guid(0x614b21ac, 0x21ab, 0x4dd4, 0xab, 0xe8, 0x9c, 0x5d, 0xf3, 0xcf, 0x4c, 0x05);
	}
	
	/// <summary>
	/// SafetyApplicationHasVariables domain relationship.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("47002486-2db9-41fd-adcf-72d5a8547b4d")]
	[DomainRelationship(IsEmbedding=true)]
	[global::System.CLSCompliant(true)]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	public class SafetyApplicationHasVariables : ElementLink
	{
		/// <summary>
		/// SafetyApplicationHasVariables domain relationship constructor.
		/// </summary>
		/// <param name="source">Source SafetyApplication role player.</param>
		/// <param name="target">Target Variable role player.</param>
		public SafetyApplicationHasVariables(SafetyApplication source, Variable target) : 
				base(source != null ? source.Partition : null, new RoleAssignment[]{new RoleAssignment(SafetyApplicationDomainRoleId, source), new RoleAssignment(VariableDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// SafetyApplicationHasVariables domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public SafetyApplicationHasVariables(Store store, params RoleAssignment[] roleAssignments) : 
				base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// SafetyApplicationHasVariables domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public SafetyApplicationHasVariables(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// SafetyApplicationHasVariables domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		public SafetyApplicationHasVariables(Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// SafetyApplicationHasVariables domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial assignments for the newly created instance.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		public SafetyApplicationHasVariables(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		#region Domain Roles
		
		/// <summary>
		/// DomainRole SafetyApplication, which is implemented by SafetyApplication.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/SafetyApplication.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/SafetyApplication.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="Variables", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/SafetyApplication.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("ca4f8716-7d81-425d-85c3-3753a54fe830")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Source role of an embedding; the SafetyApplication owns its variables in the
				// model tree and in serialization.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)(DomainRoleInfo.GetRolePlayer(this, SafetyApplicationDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Moving the source re-parents the variable into another safety application.
				DomainRoleInfo.SetRolePlayer(this, SafetyApplicationDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the <see cref="SafetyApplication"/> for this instance.
		/// </summary>
		/// <param name="element">The target of this role in the link.</param>
		/// <returns>Link linked to the <see cref="SafetyApplication"/> or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication GetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element)
		{
			// At most one owner per variable because the target multiplicity is One; null when the
			// variable is unparented.
			return DomainRoleInfo.GetLinkedElement(element, VariableDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
		}
		
		/// <summary>
		/// Sets the <see cref="SafetyApplication"/> for this instance.
		/// </summary>
		/// <param name="element">The target of this role in the link.</param>
		/// <param name="newSafetyApplication">New <see cref="SafetyApplication"/> to set.</param>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication newSafetyApplication)
		{
			// Replaces the variable's owner link; null removes the variable from its application.
			DomainRoleInfo.SetLinkedElement(element, VariableDomainRoleId, newSafetyApplication);
		}
		/// <summary>
		/// DomainRole Variable, which is implemented by Variable.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/Variable.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/Variable.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="SafetyApplication", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables/Variable.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One)]
		[DomainObjectId("27a56d86-cd88-4e39-8ceb-c8616810cad2")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable Variable
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// PropagatesDelete on this role deletes the variable along with the link, so
				// removing a variable from an application removes it from the model.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable)(DomainRoleInfo.GetRolePlayer(this, VariableDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Changing the target does not delete the previously embedded variable.
				DomainRoleInfo.SetRolePlayer(this, VariableDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the collection of <see cref="Variable"/> for this instance.
		/// </summary>
		/// <param name="element">Element to extract the property from.</param>
		/// <returns>Link collection of <see cref="Variable"/>.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable> GetVariables(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element)
		{
			// Live collection; changes made through it alter the model and need an open
			// transaction.
			return ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable>(element, SafetyApplicationDomainRoleId);
		}
		#endregion
		
		/// <summary>
		/// Gets a read only collection of <see cref="SafetyApplicationHasVariables"/> links for which the specified <see cref="SafetyApplication"/> instance is the source.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables> GetLinksToVariables(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplicationInstance)
		{
			// Empty, not null, when the application holds no variables.
			return DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables>(safetyApplicationInstance, SafetyApplicationDomainRoleId);
		}
		
		/// <summary>
		/// Gets SafetyApplicationHasVariables link for which the specified <see cref="Variable"/> instance is the target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables GetLinkToSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variableInstance)
		{
			// Target multiplicity One, so the list holds zero or one link.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables> links = DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables>(variableInstance, VariableDomainRoleId);
			// Null signals an unowned variable, not an error.
			return links.Count == 0 ? null : links[0];
		}
		
		/// <summary>
		/// Gets all <see cref="SafetyApplicationHasVariables"/> links between a specific SafetyApplication instance and a specific Variable instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable target)
		{
			System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables> returnCollection = new System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables>();
			// Scans every variable link of the source; cost is linear in the number of variables.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables>(source, SafetyApplicationDomainRoleId))
			{
				// A null target throws NullReferenceException here once the source has any link.
				if ((target.Equals(link.Variable)))
				{
					returnCollection.Add(link);
				}
			}
			// Never null; an empty list when no link matches.
			return returnCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets a <see cref="SafetyApplicationHasVariables"/> link between a specific SafetyApplication instance and a specific Variable instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable target)
		{
			// Returns the first matching link only.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables>(source, SafetyApplicationDomainRoleId))
			{
				if ((target.Equals(link.Variable)))
				{
					return link;
				}
			}
			// Null when no link joins this pair.
			return null;
		}
		
		/// <summary>
		/// Must equal the DomainObjectId on the class; the Store constructors resolve the default
		/// partition through it.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("47002486-2db9-41fd-adcf-72d5a8547b4d");
		/// <summary>
		/// Field-form copy of the SafetyApplication role's DomainObjectId; a mismatch makes
		/// source-side lookups return empty results.
		/// </summary>
		public static readonly System.Guid SafetyApplicationDomainRoleId = new System.Guid(0xca4f8716, 0x7d81, 0x425d, 0x85, 0xc3, 0x37, 0x53, 0xa5, 0x4f, 0xe8, 0x30);
		/// <summary>
		/// Field-form copy of the Variable role's DomainObjectId; GetSafetyApplication and
		/// GetLinkToSafetyApplication depend on it.
		/// </summary>
		public static readonly System.Guid VariableDomainRoleId = new System.Guid(0x27a56d86, 0xcd88, 0x4e39, 0x8c, 0xeb, 0xc8, 0x61, 0x68, 0x10, 0xca, 0xd2);
	}
}
