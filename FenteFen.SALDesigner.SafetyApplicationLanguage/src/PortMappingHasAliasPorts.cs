#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region PortMappingHasAliasPorts domain relationship

	/// <summary>
	/// There are no comments for PortMappingHasAliasPorts in the schema.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(
	 IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0715910f-3e95-406e-8396-7fe504334670")]
	public class PortMappingHasAliasPorts : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PortMappingHasAliasPorts"/>.
		/// </summary>
		/// <param name="source">Source element</param>
		/// <param name="target">Target element</param>
		public PortMappingHasAliasPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// DomainClass id for this relationship.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x0715910f, 0x3e95, 0x406e, 0x83, 0x96, 0x7f, 0xe5, 0x04, 0x33, 0x46, 0x70);
		/// <summary>
		/// Initializes a new instance of <see cref="PortMappingHasAliasPorts"/>.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is required.</param>
		public PortMappingHasAliasPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="PortMappingHasAliasPorts"/>.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is optional.</param>
		/// <param name="propertyAssignments">Property values for the new relationship. This parameter is optional.</param>
		public PortMappingHasAliasPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="PortMappingHasAliasPorts"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is required.</param>
		public PortMappingHasAliasPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="PortMappingHasAliasPorts"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is optional.</param>
		/// <param name="propertyAssignments">Property values for the new relationship. This parameter is optional.</param>
		public PortMappingHasAliasPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#region Role properties

		#region PortMapping domain role

		/// <summary>
		/// DomainRole Id.
		/// </summary>
		public static readonly global::System.Guid PortMappingDomainRoleId = new global::System.Guid(0x7341e038, 0x1b26, 0x4aeb, 0xa2, 0xe8, 0x82, 0x17, 0x50, 0xb6, 0xbc, 0xbf);

		/// <summary>
		/// There are no comments for PortMapping. in the schema.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/PortMapping.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/PortMapping.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(
			global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source,
		 PropertyName = "AliasPorts", 
		 PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/PortMapping.PropertyDisplayName", 
		 PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, 
		 Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("7341e038-1b26-4aeb-a2e8-821750b6bcbf")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping PortMapping
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the PortMapping that owns the AliasPort at the other end of this embedding
				// link. Deleting that PortMapping removes this link, and because PropagatesDelete
				// is set on the AliasPort role, the AliasPort goes with it.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Assigning another PortMapping moves this link, and the AliasPort it embeds,
				// under the new owner. The AliasPort role's ZeroOne multiplicity allows at most
				// one owner, so this is a reparent, not an addition.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId, value);
			}
		}
		
		
			/// <summary>
			/// Gets the PortMapping instance for the specified local element.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping GetPortMapping(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort element)
			{
				// Follows the AliasPort's link back to its owner. The multiplicity here is
				// ZeroOne, so an AliasPort with no PortMapping is a permitted state, and the "as"
				// cast then returns null instead of throwing.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping;
			}
		
			/// <summary>
			/// Sets the PortMapping instance for the specified local element.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static void SetPortMapping(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping newPortMapping)
			{
				// Replaces the AliasPort's owning link through the AliasPort role. With ZeroOne
				// multiplicity, any previous owner is swapped for newPortMapping rather than kept
				// alongside it.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId, newPortMapping);
			}
		
		/// <summary>
		/// There are no comments for AliasPort. in the schema.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/AliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/AliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(
			global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target,
		 PropertyName = "PortMapping", 
		 PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts/AliasPort.PropertyDisplayName", 
		 PropagatesDelete = true, 
		 PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, 
		 Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e76f9518-d7fe-4044-83ae-979bb32c9fce")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort AliasPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the embedded AliasPort. Deleting this link deletes that AliasPort as well,
				// because delete propagates to the target role.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Re-pointing the target role makes this link hold a different AliasPort. The
				// former one is then no longer held by this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// RoleId for AliasPort.
		/// </summary>
		public static readonly global::System.Guid AliasPortDomainRoleId = new global::System.Guid(0xe76f9518, 0xd7fe, 0x4044, 0x83, 0xae, 0x97, 0x9b, 0xb3, 0x2c, 0x9f, 0xce);
		
			/// <summary>
			/// Gets a collection of AliasPort instances for the specified PortMapping instance.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort> GetAliasPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping element)
			{
				// Returns the PortMapping's AliasPorts as a live collection. Adding to it creates
				// embedding links, and removing from it deletes the link and, by propagation, the
				// AliasPort. Edits must run inside a store transaction. A mapping with no alias
				// ports gives an empty collection.
				return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort>(element, PortMappingHasAliasPorts.PortMappingDomainRoleId);
			}
		
			/// <summary>
			/// Gets a read-only collection of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts"/> links and the corresponding <see cref="AliasPort"/> targets based on the 'PortMappingHasAliasPorts' relationship, starting from the source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping"/>.
			/// </summary>
			/// <param name="portMappingInstance">Source instance for the relationship.</param>
			/// <returns>A read-only collection of the relationship and AliasPort pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts> GetLinksToAliasPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping portMappingInstance)
			{
				// Returns the link objects themselves, read-only, for callers that need to act on
				// one relationship instance. A mapping without alias ports gives an empty list.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts>(portMappingInstance, PortMappingHasAliasPorts.PortMappingDomainRoleId);
			}
			
			/// <summary>
			/// Gets a <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts"/> link and the corresponding <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping"/> source based on the 'PortMappingHasAliasPorts' relationship, starting from the 'AliasPort'.
			/// </summary>
			/// <param name="aliasPortInstance">Target instance for the relationship.</param>
			/// <returns>A list of the relationship and PortMapping pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts GetLinkToPortMapping(global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort aliasPortInstance)
			{
				// At most one link can come back here because an AliasPort has at most one owner
				// under ZeroOne multiplicity.
				global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts>(aliasPortInstance, PortMappingHasAliasPorts.AliasPortDomainRoleId);
				// An empty list is an allowed state for an AliasPort, since the owner side is
				// optional. It is reported as null.
				if (links.Count == 0)
				{
					return null;
				}
    			// With ZeroOne multiplicity this first element is the only link.
    			return links[0];	
			}
		
			/// <summary>
			/// Gets a read-only collection of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts"/> links and the corresponding <see cref="AliasPort"/> targets for the specified source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping"/> and target <see cref="AliasPort"/> based on the 'PortMappingHasAliasPorts' relationship.
			/// </summary>
			/// <param name="source">Source instance for the relationship.</param>
			/// <param name="target">Target instance for the relationship.</param>
			/// <returns>A read-only collection of the relationship links between PortMapping and AliasPort pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort target)
			{
				// Gathers all links joining this exact PortMapping and AliasPort. With one owner
				// per AliasPort, the result has zero or one entry in practice, yet the list form
				// keeps the signature general.
				System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts> result = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts>();
				// Only the source's own links are scanned, so the cost follows the number of
				// AliasPorts under this mapping.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId))
				{
					// target is dereferenced, so it must be non-null whenever source has any
					// AliasPorts. Matching uses Equals on the model element, so the same instance
					// matches.
					if (target.Equals(link.AliasPort))
					{
						result.Add(link);
					}
				}
				// The read-only wrapper keeps callers from inserting entries that match no link in
				// the store. With no match the result is empty, not null.
				return result.AsReadOnly();
			}
			/// <summary>
			/// Gets a <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts"/> relationship between the specified source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping"/> and target <see cref="AliasPort"/> based on the 'PortMappingHasAliasPorts' relationship.
			/// </summary>
			/// <param name="source">Source instance for the relationship.</param>
			/// <param name="target">Target instance for the relationship.</param>
			/// <returns>The relationship between the specified PortMapping and AliasPort instances.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort target)
			{
				// Stops at the first link to target, which is sufficient because an AliasPort has
				// at most one owning mapping.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId))
				{
					// Calls Equals on target, so target must not be null if source has any links.
					if (target.Equals(link.AliasPort))
					{
						return link;
					}
				}
				// Returned when the AliasPort is under another mapping or has no owner at all.
				return null;
			}
		#endregion
		#endregion
	}

	#endregion // PortMappingHasAliasPorts domain relationship
}
#pragma warning restore 1591
