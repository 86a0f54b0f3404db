namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	
	/// <summary>
	/// DomainRelationship LoadSensingHasTable.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("02eaf5e3-bf2d-4eb6-b0ea-a87cd0a84153")]
	[DomainRelationship(IsEmbedding=true)]
	[global::System.CLSCompliant(true)]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	public class LoadSensingHasTable : ElementLink
	{
		#region Constructor, domain relationship and role properties
		/// <summary>
		/// Identity of this relationship in the domain model. It must equal the DomainObjectId on
		/// the class, because existing models and the store recognise the link type by it.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x02eaf5e3, 0xbf2d, 0x4eb6, 0xb0, 0xea, 0xa8, 0x7c, 0xd0, 0xa8, 0x41, 0x53);
		/// <summary>
		/// Initializes a new instance of LoadSensingHasTable.
		/// </summary>
		/// <param name="source">Role player for DomainRole 'FBLoadSensing'.</param>
		/// <param name="target">Role player for DomainRole 'LoadSensingTableRow'.</param>
		public LoadSensingHasTable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow target) : 
				base((source != null ? source.Partition : null), new RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId, source), new RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, target))
		{
		}
		/// <summary>
		/// Initializes a new instance of LoadSensingHasTable.
		/// </summary>
		/// <param name="store">Store where the instance is to be created.</param>
		/// <param name="roleAssignments">List of relationshipd role assignments for the new link.</param>
		public LoadSensingHasTable(Store store, params RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(LoadSensingHasTable.DomainClassId) : null), roleAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of LoadSensingHasTable.
		/// </summary>
		/// <param name="store">Store where the instance is to be created.</param>
		/// <param name="roleAssignments">List of domain role instances to be played in the newly-created relationship.</param>
		/// <param name="propertyAssignments">List of domain property id-value pairs to set once the instance is created.</param>
		public LoadSensingHasTable(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(LoadSensingHasTable.DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of LoadSensingHasTable.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="roleAssignments">List of relationshipd role assignments for the new link.</param>
		public LoadSensingHasTable(Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of LoadSensingHasTable.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="roleAssignments">List of domain role instances to be played in the newly-created relationship.</param>
		/// <param name="propertyAssignments">List of domain property id-value pairs to set once the instance is created.</param>
		public LoadSensingHasTable(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Identity of the source role, the FBLoadSensing that embeds the rows. It must equal the
		/// property's DomainObjectId. Browsable(false) on the property keeps this role off the
		/// property grid.
		/// </summary>
		public static readonly global::System.Guid FBLoadSensingDomainRoleId = new global::System.Guid(0x04fb2805, 0x4be0, 0x4c78, 0x85, 0x82, 0x90, 0x7c, 0x9b, 0x21, 0xa7, 0xee);
		/// <summary>
		/// DomainRole FBLoadSensing.
		/// </summary>
		/// <domain_role_id>04FB2805-4BE0-4C78-8582-907C9B21A7EE</domain_role_id>
		/// <remarks>Type: FBLoadSensing, Public.</remarks>
		/// <notes>Embedding relationship</notes>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/FBLoadSensing.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/FBLoadSensing.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DomainObjectId("04fb2805-4be0-4c78-8582-907c9b21a7ee")]
		[DomainRole(DomainRoleOrder.Source, PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, PropertyName="LoadSensingTableRows", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/FBLoadSensing.PropertyDisplayName", Multiplicity=Multiplicity.ZeroMany)]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing FBLoadSensing
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
			    // The cast relies on the store only ever putting an FBLoadSensing in this role. An
			    // unset player returns null.
			    return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing)(DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
			    // Changing the source moves the table row under another function block, because
			    // this relationship embeds.
			    DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets the embedding FBLoadSensing in LoadSensingHasTable relationship. This is a convenience method only. Calling this method is equivalent to calling <see cref="DomainRoleInfo.GetLinkedElement(ModelElement,Guid)">GetLinkedElement</see> with <see cref="LoadSensingHasTable.FBLoadSensingDomainRoleId"/> as the <see cref="Guid"/> parameter.
		/// </summary>
		/// <param name="element">Link's source role player.</param>
		/// <returns>Related FBLoadSensing instance, null if not set.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing GetFBLoadSensing(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow element)
		{
			// Navigation starts from the row in the target role, so it lands on the owning block.
			// The "as" cast gives null when the row has no owner.
			return DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing;
		}
	
		/// <summary>
		/// Sets the embedding FBLoadSensing in LoadSensingHasTable relationship. This is a convenience method only. Calling this method is equivalent to calling <see cref="DomainRoleInfo.SetLinkedElement">SetLinkedElement</see> with <see cref="LoadSensingHasTable.LoadSensingTableRowDomainRoleId"/> as the <see cref="Guid"/> parameter.
		/// </summary>
		/// <param name="element">Link's target role player.</param>
		/// <param name="newFBLoadSensing">New linked FBLoadSensing instance.</param>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetFBLoadSensing(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing newFBLoadSensing)
		{
			// The target role id marks the row as the element whose parent is replaced. With a
			// multiplicity of One, the row ends up with at most one owning block.
			DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, newFBLoadSensing);
		}
		/// <summary>
		/// Identity of the target role, the embedded table row. It must equal the property's
		/// DomainObjectId. PropagatesDelete removes the rows along with their block, and a copy of
		/// the block carries its rows with it.
		/// </summary>
		public static readonly global::System.Guid LoadSensingTableRowDomainRoleId = new global::System.Guid(0x85d999cd, 0xc0b1, 0x4987, 0xad, 0x8e, 0x5c, 0x49, 0x08, 0xee, 0x4c, 0xc9);
		/// <summary>
		/// DomainRole LoadSensingTableRow.
		/// </summary>
		/// <domain_role_id>85D999CD-C0B1-4987-AD8E-5C4908EE4CC9</domain_role_id>
		/// <remarks>Type: LoadSensingTableRow, Public.</remarks>
		/// <notes>Embedding relationship</notes>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/LoadSensingTableRow.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/LoadSensingTableRow.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DomainObjectId("85d999cd-c0b1-4987-ad8e-5c4908ee4cc9")]
		[DomainRole(DomainRoleOrder.Target, PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, PropertyName="FBLoadSensing", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable/LoadSensingTableRow.PropertyDisplayName", Multiplicity=Multiplicity.One)]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow LoadSensingTableRow
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
			    // Uses the same cast pattern as the source getter. It returns null when no row is
			    // assigned.
			    return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow)(DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
			    // Retargets this link to a different row. The previous row is no longer embedded
			    // through this link.
			    DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets the related linked elements targeting the isolated FBLoadSensing instance in the LoadSensingHasTable relationship. This is a convenience method only. Calling <see cref="GetLoadSensingTableRows(FBLoadSensing)" /> is equivalent to calling <see cref="ModelElement.GetRoleCollection{LinkedElementCollection&lt;TElementType&gt;,TElementType}(Guid)" />.
		/// </summary>
		/// <param name="element">DomainRole player in FBLoadSensing role.</param>
		/// <returns>Read-only list of linked LoadSensingTableRow links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow> GetLoadSensingTableRows(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing element)
		{
			// The collection is live and starts from the block's source role. A block without rows
			// yields an empty collection. Its order is the order the store keeps the links in.
			return ModelElement.GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId);
		}
	
		/// <summary>
		/// Gets all links to LoadSensingTableRows instances targeting the isolated element in the LoadSensingHasTable relationship.
		/// </summary>
		/// <param name="fBLoadSensingInstance">Instance of FBLoadSensing to navigate in the FBLoadSensing role.</param>
		/// <returns>Read-only list of LoadSensingTableRows instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable> GetLinksToLoadSensingTableRows(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing fBLoadSensingInstance)
		{
			// Yields the links themselves, not the rows. The result is empty when the block has no
			// rows.
			return DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable>(fBLoadSensingInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId);
		}
	
		/// <summary>
		/// Gets the related link to FBLoadSensing instance isolated from the LoadSensingTableRows element. If there's no linked FBLoadSensing instance, returns <see langword="null"/>.
		/// </summary>
		/// <param name="loadSensingTableRowInstance">Instance of LoadSensingTableRows to navigate in the LoadSensingTableRow role.</param>
		/// <returns>LoadSensingHasTable::FBLoadSensing instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable GetLinkToFBLoadSensing(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow loadSensingTableRowInstance)
		{
			// Because the row's multiplicity is One, at most one link is expected from this side.
			IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable> links = DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable>(loadSensingTableRowInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId);
			// A detached row gives null here instead of an index failure.
			return (links.Count == 0 ? null : links[0]);
		}
		#endregion
		#region Relationship navigation and type resolution
	
		/// <summary>
		/// Gets all links of type <see cref="LoadSensingHasTable"/> between a <see cref="FBLoadSensing"/> instance and a <see cref="LoadSensingTableRow"/> instance in the specified direction.
		/// </summary>
		/// <param name="source">FBLoadSensing instance to navigate in the source role.</param>
		/// <param name="target">LoadSensingTableRow instance to navigate in the target role.</param>
		/// <returns>ReadOnlyCollection of <see cref="LoadSensingHasTable"/> instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow target)
		{
			List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable> filteredLinks = new List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable>();
			// Scans every row link of the source, so the work grows with the number of rows in the
			// block.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId))
			{
				// Equals is called on target, so a null target throws on the first link. A link
				// whose row is null simply fails to match.
				if ((target.Equals(link.LoadSensingTableRow)))
				{
					filteredLinks.Add(link);
				}
			}
			// Nothing shown here stops duplicate links, so several can be returned. An empty list
			// means no match.
			return filteredLinks.AsReadOnly();
		}
	
		/// <summary>
		/// Gets the link of type <see cref="LoadSensingHasTable"/> between a <see cref="FBLoadSensing"/> instance and a <see cref="LoadSensingTableRow"/> instance in the specified direction.
		/// </summary>
		/// <param name="source">FBLoadSensing instance to navigate in the source role.</param>
		/// <param name="target">LoadSensingTableRow instance to navigate in the target role.</param>
		/// <returns><see cref="LoadSensingHasTable"/> link. Null if no links between given instances exist.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow target)
		{
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId))
			{
				// Returns the first matching link in store order.
				if ((target.Equals(link.LoadSensingTableRow)))
				{
					return link;
				}
			}
			// Reached when the block has no rows, or none of them are target.
			return null;
		}
		#endregion
	}
}
