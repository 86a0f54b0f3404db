namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using System;
	using System.Collections.Generic;

	
	/// <summary>
	/// DomainRelationship SafetyApplicationHasTwinSAFEGroupAliasPort.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("d636de19-7b7a-487e-8629-64b6d222bcd6")]
	[DomainRelationship(IsEmbedding=true)]
	[global::System.CLSCompliant(true)]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	public class SafetyApplicationHasTwinSAFEGroupAliasPort : ElementLink
	{
		#region Constructor, domain relationship and role properties
		/// <summary>
		/// Identity of this relationship in the domain model. The store and serialized models match
		/// the link type by this value, so changing it orphans links that already exist. It must
		/// stay equal to the DomainObjectId attribute on the class.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xd636de19U, 0x7b7a, 0x487e, 0x86, 0x29, 0x64, 0xb6, 0xd2, 0x22, 0xbc, 0xd6);
		/// <summary>
		/// Initializes a new instance of SafetyApplicationHasTwinSAFEGroupAliasPort.
		/// </summary>
		/// <param name="source">Role player for DomainRole 'SafetyApplication'.</param>
		/// <param name="target">Role player for DomainRole 'TwinSAFEGroupAliasPort'.</param>
		public SafetyApplicationHasTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort target) : 
				base((source != null ? source.Partition : null), new RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId, source), new RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, target))
		{
		}
		/// <summary>
		/// Initializes a new instance of SafetyApplicationHasTwinSAFEGroupAliasPort.
		/// </summary>
		/// <param name="store">Store where the instance is to be created.</param>
		/// <param name="roleAssignments">List of relationshipd role assignments for the new link.</param>
		public SafetyApplicationHasTwinSAFEGroupAliasPort(Store store, params RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId) : null), roleAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of SafetyApplicationHasTwinSAFEGroupAliasPort.
		/// </summary>
		/// <param name="store">Store where the instance is to be created.</param>
		/// <param name="roleAssignments">List of domain role instances to be played in the newly-created relationship.</param>
		/// <param name="propertyAssignments">List of domain property id-value pairs to set once the instance is created.</param>
		public SafetyApplicationHasTwinSAFEGroupAliasPort(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of SafetyApplicationHasTwinSAFEGroupAliasPort.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="roleAssignments">List of relationshipd role assignments for the new link.</param>
		public SafetyApplicationHasTwinSAFEGroupAliasPort(Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of SafetyApplicationHasTwinSAFEGroupAliasPort.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="roleAssignments">List of domain role instances to be played in the newly-created relationship.</param>
		/// <param name="propertyAssignments">List of domain property id-value pairs to set once the instance is created.</param>
		public SafetyApplicationHasTwinSAFEGroupAliasPort(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Identity of the source role, the embedding parent. It must equal the DomainObjectId on
		/// the SafetyApplication property. Every navigation helper here passes this id or the
		/// target id to pick which end of the link to start from.
		/// </summary>
		public static readonly global::System.Guid SafetyApplicationDomainRoleId = new global::System.Guid(0xa16e6a5aU, 0xcd26, 0x48ab, 0x9e, 0x25, 0xb8, 0x7b, 0x11, 0xf5, 0x00, 0x36);
		/// <summary>
		/// DomainRole SafetyApplication.
		/// </summary>
		/// <domain_role_id>A16E6A5A-CD26-48AB-9E25-B87B11F50036</domain_role_id>
		/// <remarks>Type: SafetyApplication, Public.</remarks>
		/// <notes>Embedding relationship</notes>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/SafetyApplication.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/SafetyApplication.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, PropertyName="TwinSAFEGroupAliasPorts", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/SafetyApplication.PropertyDisplayName", Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("a16e6a5a-cd26-48ab-9e25-b87b11f50036")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
			    // The cast assumes the store only ever places a SafetyApplication in this role.
			    // The role attribute declares that type, so a null role player comes back as null
			    // instead of failing the cast.
			    return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)(DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
			    // Re-pointing the source moves this port under a different parent. Because the
			    // relationship embeds, the port's owner changes along with it.
			    DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets the embedding SafetyApplication in SafetyApplicationHasTwinSAFEGroupAliasPort relationship. This is a convenience method only. Calling this method is equivalent to calling <see cref="DomainRoleInfo.GetLinkedElement(ModelElement,Guid)">GetLinkedElement</see> with <see cref="SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId"/> as the <see cref="Guid"/> parameter.
		/// </summary>
		/// <param name="element">Link's source role player.</param>
		/// <returns>Related SafetyApplication instance, null if not set.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication GetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort element)
		{
			// Navigation starts from the port and uses the target role id, so the element returned
			// is the port's parent. The "as" cast yields null when the port has no parent.
			return DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
		}
	
		/// <summary>
		/// Sets the embedding SafetyApplication in SafetyApplicationHasTwinSAFEGroupAliasPort relationship. This is a convenience method only. Calling this method is equivalent to calling <see cref="DomainRoleInfo.SetLinkedElement">SetLinkedElement</see> with <see cref="SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId"/> as the <see cref="Guid"/> parameter.
		/// </summary>
		/// <param name="element">Link's target role player.</param>
		/// <param name="newSafetyApplication">New linked SafetyApplication instance.</param>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication newSafetyApplication)
		{
			// The id passed is the target role because the port is the element being re-linked.
			// With a target multiplicity of One, the port keeps at most one parent after this
			// call.
			DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, newSafetyApplication);
		}
		/// <summary>
		/// Identity of the target role, the embedded port. It must equal the DomainObjectId on the
		/// TwinSAFEGroupAliasPort property. Deleting the parent propagates to the ports through
		/// this role, and copying the parent copies the link and the port with it.
		/// </summary>
		public static readonly global::System.Guid TwinSAFEGroupAliasPortDomainRoleId = new global::System.Guid(0xeebad1c3U, 0x7ef0, 0x4eee, 0xa0, 0x0b, 0x85, 0xec, 0xbb, 0x8f, 0xd4, 0xa7);
		/// <summary>
		/// DomainRole TwinSAFEGroupAliasPort.
		/// </summary>
		/// <domain_role_id>EEBAD1C3-7EF0-4EEE-A00B-85ECBB8FD4A7</domain_role_id>
		/// <remarks>Type: TwinSAFEGroupAliasPort, Public.</remarks>
		/// <notes>Embedding relationship</notes>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, PropertyName="SafetyApplication", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.PropertyDisplayName", Multiplicity=Multiplicity.One)]
		[DomainObjectId("eebad1c3-7ef0-4eee-a00b-85ecbb8fd4a7")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort TwinSAFEGroupAliasPort
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
			    // Uses the same cast pattern as the source getter. The declared role type
			    // guarantees the cast, and an unset player gives null.
			    return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort)(DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
			    // The link keeps its identity while only its target changes, so the old port is no
			    // longer embedded by this link.
			    DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, value);
			}
		}
	
		/// <summary>
		/// Gets the related linked elements targeting the isolated SafetyApplication instance in the SafetyApplicationHasTwinSAFEGroupAliasPort relationship. This is a convenience method only. Calling <see cref="GetTwinSAFEGroupAliasPorts(SafetyApplication)" /> is equivalent to calling <see cref="ModelElement.GetRoleCollection{LinkedElementCollection&lt;TElementType&gt;,TElementType}(Guid)" />.
		/// </summary>
		/// <param name="element">DomainRole player in SafetyApplication role.</param>
		/// <returns>Read-only list of linked TwinSAFEGroupAliasPort links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort> GetTwinSAFEGroupAliasPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element)
		{
			// The collection returned is live and tracks the links currently in the store.
			// Navigation starts from the parent in the source role, so an application with no
			// ports yields an empty collection, never null.
			return ModelElement.GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId);
		}
	
		/// <summary>
		/// Gets all links to TwinSAFEGroupAliasPorts instances targeting the isolated element in the SafetyApplicationHasTwinSAFEGroupAliasPort relationship.
		/// </summary>
		/// <param name="safetyApplicationInstance">Instance of SafetyApplication to navigate in the SafetyApplication role.</param>
		/// <returns>Read-only list of TwinSAFEGroupAliasPorts instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort> GetLinksToTwinSAFEGroupAliasPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplicationInstance)
		{
			// Returns the link objects rather than the ports, so callers can reach per-link data.
			// The list is empty when the application owns no ports.
			return DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort>(safetyApplicationInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId);
		}
	
		/// <summary>
		/// Gets the related link to SafetyApplication instance isolated from the TwinSAFEGroupAliasPorts element. If there's no linked SafetyApplication instance, returns <see langword="null"/>.
		/// </summary>
		/// <param name="twinSAFEGroupAliasPortInstance">Instance of TwinSAFEGroupAliasPorts to navigate in the TwinSAFEGroupAliasPort role.</param>
		/// <returns>SafetyApplicationHasTwinSAFEGroupAliasPort::SafetyApplication instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort GetLinkToSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort twinSAFEGroupAliasPortInstance)
		{
			// The target role has a multiplicity of One, so at most one embedding link is expected
			// here.
			IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort> links = DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort>(twinSAFEGroupAliasPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId);
			// An empty list means the port is detached from any application. In that case the
			// method returns null instead of throwing on the index.
			return (links.Count == 0 ? null : links[0]);
		}
		#endregion
		#region Relationship navigation and type resolution
	
		/// <summary>
		/// Gets all links of type <see cref="SafetyApplicationHasTwinSAFEGroupAliasPort"/> between a <see cref="SafetyApplication"/> instance and a <see cref="TwinSAFEGroupAliasPort"/> instance in the specified direction.
		/// </summary>
		/// <param name="source">SafetyApplication instance to navigate in the source role.</param>
		/// <param name="target">TwinSAFEGroupAliasPort instance to navigate in the target role.</param>
		/// <returns>ReadOnlyCollection of <see cref="SafetyApplicationHasTwinSAFEGroupAliasPort"/> instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort target)
		{
			List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort> filteredLinks = new List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort>();
			// Only the source's outgoing links are scanned, so the cost grows with the number of
			// ports the application owns.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId))
			{
				// Calling Equals on target means a null target throws on the first link. Listing
				// the target as the receiver also keeps a null role player on a link from being
				// dereferenced.
				if ((target.Equals(link.TwinSAFEGroupAliasPort)))
				{
					filteredLinks.Add(link);
				}
			}
			// More than one match is possible because nothing here prevents duplicate links
			// between the same pair. The result is empty, not null, when none match.
			return filteredLinks.AsReadOnly();
		}
	
		/// <summary>
		/// Gets the link of type <see cref="SafetyApplicationHasTwinSAFEGroupAliasPort"/> between a <see cref="SafetyApplication"/> instance and a <see cref="TwinSAFEGroupAliasPort"/> instance in the specified direction.
		/// </summary>
		/// <param name="source">SafetyApplication instance to navigate in the source role.</param>
		/// <param name="target">TwinSAFEGroupAliasPort instance to navigate in the target role.</param>
		/// <returns><see cref="SafetyApplicationHasTwinSAFEGroupAliasPort"/> link. Null if no links between given instances exist.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort target)
		{
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId))
			{
				// Returns the first match in store order. Any later duplicates are ignored.
				if ((target.Equals(link.TwinSAFEGroupAliasPort)))
				{
					return link;
				}
			}
			// Reached when the source has no links or none of them point at target.
			return null;
		}
		#endregion
	}
}
