namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// VariableHasUsages is an embedding relationship.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("c0e44e93-9eb1-46f9-9be5-acaae5790382")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	public abstract partial class VariableHasUsages : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// VariableHasUsages domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc0e44e93, 0x9eb1, 0x46f9, 0x9b, 0xe5, 0xac, 0xaa, 0xe5, 0x79, 0x03, 0x82);
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">DomainModel partition where new instance is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		protected VariableHasUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain Role Ids

		/// <summary>
		/// DomainRole 'Variable' Id.
		/// </summary>
		public static readonly global::System.Guid VariableDomainRoleId = new global::System.Guid(0xe026cb76, 0x3cca, 0x42d8, 0xb1, 0x69, 0x5b, 0x27, 0xbf, 0xc6, 0xd5, 0x6c);
		/// <summary>
		/// DomainRole 'VariableUsages' Id.
		/// </summary>
		public static readonly global::System.Guid VariableUsagesDomainRoleId = new global::System.Guid(0x08b5b975, 0x7b99, 0x40a7, 0x85, 0x9f, 0x97, 0x17, 0x5a, 0x74, 0x2f, 0x6f);

		#endregion
		#region Role properties

		/// <summary>
		/// Gets or sets value of the 'Variable' DomainRole.
		/// This is a link to source side of the relationship.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e026cb76-3cca-42d8-b169-5b27bfc6d56c")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/Variable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/Variable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="Usages", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/Variable.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer)]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable Variable
		{
			// A concrete subtype must override this and map it to its own role id.
			// VariableHasSourceUsages reads and writes through its own VariableDomainRoleId.
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets value of the 'VariableUsages' DomainRole.
		/// This is a link to target side of the relationship.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("08b5b975-7b99-40a7-859f-97175a742f6f")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/VariableUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/VariableUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="Variable", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages/VariableUsages.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy)]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages VariableUsages
		{
			// Overrides must keep the target non-null on a live link, because this role's
			// multiplicity is One. Deleting the link deletes this element, since PropagatesDelete
			// is set.
			get;
			set;
		}
		#endregion
	
		#region Role players

		/// <summary>
		/// Gets the role player in Variable DomainRole.
		/// </summary>
		/// <param name="element">Related Variable instance.</param>
		/// <returns>Variable instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable GetVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element)
		{
			// Looks up through the base role id, so the result is the Variable at the other end of
			// whichever link plays the usages side of this relationship. The `as` cast yields null
			// if there is no link or the linked element is not a Variable.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, VariableUsagesDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
		}
	
		/// <summary>
		/// Sets new Variable instance in Variable DomainRole.
		/// </summary>
		/// <param name="element">Related VariableUsages instance.</param>
		/// <param name="newVariable">New Variable instance.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable newVariable)
		{
			// Replaces the Variable linked to this usages element. The store applies the role
			// multiplicities, so the usages element keeps at most one Variable through this role.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, VariableUsagesDomainRoleId, newVariable);
		}
	
		/// <summary>
		/// Gets a ReadOnlyCollection of VariableUsages instances in the Usages DomainRole.
		/// </summary>
		/// <param name="element">Related Variable instance.</param>
		/// <returns>ReadOnlyCollection of VariableUsages instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages> GetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element)
		{
			// Returns a read-only view of the usages elements linked to the Variable. The view is
			// built from the store each time, so links added later are not reflected in a list
			// copied from it earlier.
			return ((global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages>)(global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages>(element, VariableDomainRoleId)));
		}
		#endregion
		#region GetLinks methods

		/// <summary>
		/// Gets a named collection containing all links of VariableHasUsages type in which variableInstance is playing VariableDomainRoleId role.
		/// </summary>
		/// <param name="variableInstance">Element playing VariableDomainRoleId role in relationships to be retrieved.</param>
		/// <returns>Collection of VariableHasUsages links. Collection is read-only, that is if you try to modify it <see cref="System.InvalidOperationException"/> will be thrown.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages> GetLinksToUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variableInstance)
		{
			// The cast only changes the static type to the read-only collection. Trying to modify
			// the result throws InvalidOperationException, as the doc comment says.
			return ((global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>(variableInstance, VariableDomainRoleId)));
		}
	
		/// <summary>
		/// Gets a VariableHasUsages instance in which variableUsagesInstance is playing VariableUsagesDomainRoleId role.
		/// This method includes promoted relationships.
		/// That is if element has any links to a model which links to variableUsagesInstance, they will be included in results.
		/// </summary>
		/// <param name="variableUsagesInstance">Element playing VariableUsagesDomainRoleId role in relationships to be retrieved.</param>
		/// <returns>VariableHasUsages link or null if no matching link is found.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages GetLinkToVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages variableUsagesInstance)
		{
			// The target role allows exactly one Variable, so at most one link is expected here.
			// If more are present, only the first one is returned.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages> matches = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>(variableUsagesInstance, VariableUsagesDomainRoleId);
			// An empty list means the usages element is not yet linked or is being deleted. In
			// that case null is returned rather than an exception.
			if (matches.Count > 0)
			{
				return matches[0];
			}
			return null;
		}
		#endregion
		#region FindLinks methods

		/// <summary>
		/// Finds VariableHasUsages links between given elements.
		/// This method includes promoted relationships. That is if any given element plays a role in a relationship which is promoted to any super type or subtype of VariableHasUsages, they will be included in results as well.
		/// </summary>
		/// <overloads>
		/// FindLinks has 2 overloads.
		/// 	<para>FindLinks overload which checks for all links of a certain type between given elements.</para>
		/// 	<para>FindLinks overload which checks for exact match, that is link which is in a given partition and has exactly given values in all domain properties and is in all given roles.</para>
		/// </overloads>
		/// <param name="source">Element playing VariableDomainRoleId role.</param>
		/// <param name="target">Element playing VariableUsagesDomainRoleId role.</param>
		/// <returns>ReadOnlyCollection of all VariableHasUsages links if any found, empty ReadOnlyCollection otherwise.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages> list = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>();
			// Walks every link from the source and keeps those whose usages end equals the target.
			// For example, a source with three links, one of which points at the target, gives a
			// one-item list.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>(source, VariableDomainRoleId))
			{
				// target.Equals is called on the argument, so a null target throws
				// NullReferenceException as soon as the source has at least one link. With no
				// links, the result is an empty list instead.
				if (target.Equals(link.VariableUsages))
				{
					list.Add(link);
				}
			}
			// A fresh list is wrapped on each call, so the caller never sees later changes to the
			// store.
			return list.AsReadOnly();
		}
	
		/// <summary>
		/// Finds VariableHasUsages link.
		/// This method includes promoted relationships. That is if any given element plays a role in a relationship which is promoted to any super type or subtype of VariableHasUsages, it will be included in the result as well.
		/// </summary>
		/// <overloads>
		/// FindLinks has 2 overloads.
		/// 	<para>FindLinks overload which checks for all links of a certain type between given elements.</para>
		/// 	<para>FindLinks overload which checks for exact match, that is link which is in a given partition and has exactly given values in all domain properties and is in all given roles.</para>
		/// </overloads>
		/// <param name="source">Element playing VariableDomainRoleId role.</param>
		/// <param name="target">Element playing VariableUsagesDomainRoleId role.</param>
		/// <returns>VariableHasUsages link if found, null otherwise.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			// This is the single-result form of GetLinks. It stops at the first matching link and
			// returns null when none matches.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages>(source, VariableDomainRoleId))
			{
				// A null target throws here, on the first link examined, as it does in GetLinks.
				if (target.Equals(link.VariableUsages))
				{
					return link;
				}
			}
			return null;
		}
		#endregion
	}
	/// <summary>
	/// VariableHasSourceUsages is an embedding relationship.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8d1a7580-d68d-4f95-b07d-cf2fa74e7862")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	public partial class VariableHasSourceUsages : global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasUsages
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// VariableHasSourceUsages domain class Id.
		/// </summary>
		public new static readonly global::System.Guid DomainClassId = new global::System.Guid(0x8d1a7580, 0xd68d, 0x4f95, 0xb0, 0x7d, 0xcf, 0x2f, 0xa7, 0x4e, 0x78, 0x62);
		
		/// <summary>
		/// Creates a link between the given Variable and VariableUsages in the partition of the Variable.
		/// </summary>
		/// <param name="source">Variable to use as the source of the relationship.</param>
		/// <param name="target">VariableUsages to use as the target of the relationship.</param>
		public VariableHasSourceUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[]{new global::Microsoft.VisualStudio.Modeling.RoleAssignment(VariableDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(VariableUsagesDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// Creates a new link in the default partition of the given store.
		/// </summary>
		/// <param name="store">Store where link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public VariableHasSourceUsages(global::Microsoft.VisualStudio.Modeling.Store store,
		    params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Creates a new link in the default partition of the given store.
		/// </summary>
		/// <param name="store">Store where link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of properties assignments to set on the new link.</param>
		public VariableHasSourceUsages(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Creates a new link and relates it to given VariableUsages instances in VariableDomainRoleId and VariableUsagesDomainRoleId roles.
		/// </summary>
		/// <param name="partition">Model partition where link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public VariableHasSourceUsages(global::Microsoft.VisualStudio.Modeling.Partition partition,
		    params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Creates a new link in the given partition.
		/// </summary>
		/// <param name="partition">Model partition where link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of properties assignments to set on the new link.</param>
		public VariableHasSourceUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain Role Ids

		/// <summary>
		/// DomainRole 'Variable' Id.
		/// </summary>
		public static new readonly global::System.Guid VariableDomainRoleId = new global::System.Guid(0x79b79154, 0xb8d2, 0x4b22, 0xba, 0x13, 0xc1, 0xd2, 0x99, 0xd6, 0x55, 0x22);
		/// <summary>
		/// DomainRole 'VariableUsages' Id.
		/// </summary>
		public static new readonly global::System.Guid VariableUsagesDomainRoleId = new global::System.Guid(0xa0bfba3e, 0x4f91, 0x41e8, 0xac, 0xa8, 0x1e, 0xdf, 0xea, 0xec, 0xb0, 0xae);

		#endregion
		#region Role properties

		/// <summary>
		/// Gets or sets value of the 'Variable' DomainRole.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("79b79154-b8d2-4b22-ba13-c1d299d65522")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/Variable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/Variable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="SourceUsages", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/Variable.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer)]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable Variable
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the player through the derived role id, not the base one. The abstract
				// base property therefore resolves to the role declared on this subtype.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, VariableDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting a player moves this link to another Variable inside the current store
				// transaction. This role has multiplicity One, so the new Variable should not
				// already own source usages through this relationship.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, VariableDomainRoleId, value);
			}
		}
		#endregion
	
		#region Role players

		/// <summary>
		/// Gets the role player in Variable DomainRole.
		/// </summary>
		/// <param name="element">Related Variable instance.</param>
		/// <returns>Variable instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable GetTargetVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element)
		{
			// Uses the derived usages role id, so only VariableHasSourceUsages links are followed.
			// The result is null when the usages element has no such link.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, VariableUsagesDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
		}
	
		/// <summary>
		/// Sets new Variable instance in Variable DomainRole.
		/// </summary>
		/// <param name="element">Related VariableUsages instance.</param>
		/// <param name="newVariable">New Variable instance.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetTargetVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable newVariable)
		{
			// SetLinkedElement replaces any existing link of this relationship on the element. It
			// does not add a second one.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, VariableUsagesDomainRoleId, newVariable);
		}
		/// <summary>
		/// Gets or sets value of the 'VariableUsages' DomainRole.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("a0bfba3e-4f91-41e8-aca8-1edfeaecb0ae")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/VariableUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/VariableUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="TargetVariable", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages/VariableUsages.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy)]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages VariableUsages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast expects the role player to be a VariableUsages. The role declaration
				// fixes that type for this role id.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, VariableUsagesDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This end has PropagatesDelete set. Deleting the link or its Variable therefore
				// also deletes the usages element, which is how removing a variable clears its
				// usage records.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, VariableUsagesDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets the role player in VariableUsages DomainRole.
		/// </summary>
		/// <param name="element">Related VariableUsages instance.</param>
		/// <returns>VariableUsages instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages GetSourceUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element)
		{
			// Follows the Variable role of this subtype. The single-valued return matches the One
			// multiplicity declared on that role, and the result is null if no link exists yet.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, VariableDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages;
		}
	
		/// <summary>
		/// Sets new VariableUsages instance in VariableUsages DomainRole.
		/// </summary>
		/// <param name="element">Related Variable instance.</param>
		/// <param name="newVariableUsages">New VariableUsages instance.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetSourceUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages newVariableUsages)
		{
			// Passing a new usages element re-targets the Variable's single link instead of
			// creating another one. Calls to this and its getter should be made inside a store
			// transaction.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, VariableDomainRoleId, newVariableUsages);
		}
		#endregion
		#region GetLinks methods

		/// <summary>
		/// Gets a VariableHasSourceUsages instance in which variableInstance is playing VariableDomainRoleId role.
		/// </summary>
		/// <param name="variableInstance">Element playing VariableDomainRoleId role in relationships to be retrieved.</param>
		/// <returns>VariableHasSourceUsages link or null if no matching link is found.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages GetLinkToSourceUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variableInstance)
		{
			// Only links of this subtype are considered, because the call uses the hiding
			// VariableDomainRoleId declared here. The base-class id would also match other
			// subtypes.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages> matches = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages>(variableInstance, VariableDomainRoleId);
			if (matches.Count > 0)
			{
				// Multiplicity One on the Variable role means at most one link is expected. If
				// several exist, the first one wins.
				return matches[0];
			}
			return null;
		}
	
		/// <summary>
		/// Gets a VariableHasSourceUsages instance in which variableUsagesInstance is playing VariableUsagesDomainRoleId role.
		/// </summary>
		/// <param name="variableUsagesInstance">Element playing VariableUsagesDomainRoleId role in relationships to be retrieved.</param>
		/// <returns>VariableHasSourceUsages link or null if no matching link is found.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages GetLinkToTargetVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages variableUsagesInstance)
		{
			// Same lookup as the previous method, but from the usages side. It returns null when
			// the usages element is unlinked.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages> matches = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages>(variableUsagesInstance, VariableUsagesDomainRoleId);
			if (matches.Count > 0)
			{
				return matches[0];
			}
			return null;
		}
		#endregion
		#region FindLinks methods

		/// <summary>
		/// Finds VariableHasSourceUsages links between given elements.
		/// </summary>
		/// <overloads>
		/// FindLinks has 2 overloads.
		/// 	<para>FindLinks overload which checks for all links of a certain type between given elements.</para>
		/// 	<para>FindLinks overload which checks for exact match, that is link which is in a given partition and has exactly given values in all domain properties and is in all given roles.</para>
		/// </overloads>
		/// <param name="source">Element playing VariableDomainRoleId role.</param>
		/// <param name="target">Element playing VariableUsagesDomainRoleId role.</param>
		/// <returns>ReadOnlyCollection of all VariableHasSourceUsages links if any found, empty ReadOnlyCollection otherwise.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages> list = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages>();
			// The static members declared with `new` here hide the base ones. Calls through
			// VariableHasSourceUsages use the subtype role ids, while calls through
			// VariableHasUsages use the base ids.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages>(source, VariableDomainRoleId))
			{
				// target must not be null whenever the source has a link, because Equals is called
				// on it.
				if (target.Equals(link.VariableUsages))
				{
					list.Add(link);
				}
			}
			// The result is empty, never null, when nothing matches.
			return list.AsReadOnly();
		}
	
		/// <summary>
		/// Finds VariableHasSourceUsages link.
		/// </summary>
		/// <overloads>
		/// FindLinks has 2 overloads.
		/// 	<para>FindLinks overload which checks for all links of a certain type between given elements.</para>
		/// 	<para>FindLinks overload which checks for exact match, that is link which is in a given partition and has exactly given values in all domain properties and is in all given roles.</para>
		/// </overloads>
		/// <param name="source">Element playing VariableDomainRoleId role.</param>
		/// <param name="target">Element playing VariableUsagesDomainRoleId role.</param>
		/// <returns>VariableHasSourceUsages link if found, null otherwise.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			// Returns the first link whose usages end equals the target, or null. With One
			// multiplicity on this role there is at most one candidate anyway.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasSourceUsages>(source, VariableDomainRoleId))
			{
				if (target.Equals(link.VariableUsages))
				{
					return link;
				}
			}
			return null;
		}
		#endregion
	}
}
