#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationHasNetworks domain relationship

	/// <summary>
	/// There are no comments for SafetyApplicationHasNetworks in the schema.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(
	 IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b63d0360-ac0f-4836-86b4-9cdeb9b9bb84")]
	public class SafetyApplicationHasNetworks : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationHasNetworks"/>.
		/// </summary>
		/// <param name="source">Source element</param>
		/// <param name="target">Target element</param>
		public SafetyApplicationHasNetworks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// DomainClass id for this relationship.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb63d0360, 0xac0f, 0x4836, 0x86, 0xb4, 0x9c, 0xde, 0xb9, 0xb9, 0xbb, 0x84);
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationHasNetworks"/>.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is required.</param>
		public SafetyApplicationHasNetworks(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationHasNetworks"/>.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is optional.</param>
		/// <param name="propertyAssignments">Property values for the new relationship. This parameter is optional.</param>
		public SafetyApplicationHasNetworks(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationHasNetworks"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is required.</param>
		public SafetyApplicationHasNetworks(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationHasNetworks"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role players for the new relationship. This parameter is optional.</param>
		/// <param name="propertyAssignments">Property values for the new relationship. This parameter is optional.</param>
		public SafetyApplicationHasNetworks(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#region Role properties

		#region SafetyApplication domain role

		/// <summary>
		/// DomainRole Id.
		/// </summary>
		public static readonly global::System.Guid SafetyApplicationDomainRoleId = new global::System.Guid(0xf52c5b78, 0x7f8b, 0x4008, 0xbb, 0xde, 0xf8, 0x28, 0x68, 0x6f, 0xa7, 0x2d);

		/// <summary>
		/// There are no comments for SafetyApplication. in the schema.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/SafetyApplication.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/SafetyApplication.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(
			global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source,
		 PropertyName = "Networks", 
		 PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/SafetyApplication.PropertyDisplayName", 
		 PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, 
		 Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f52c5b78-7f8b-4008-bbde-f828686fa72d")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads whichever SafetyApplication currently plays the source role of this link.
				// Because the relationship is embedding, that element is the owner of the Network
				// at the other end, and deleting it also removes this link and, through the delete
				// rule on the Network role, the Network itself.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Assigning a different SafetyApplication moves the existing link, and so the
				// Network it embeds, under the new owner without creating a new link. The Network
				// role allows exactly one owner, so this changes the parent rather than adding a
				// second one.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId, value);
			}
		}
		
		
			/// <summary>
			/// Gets the SafetyApplication instance for the specified local element.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication GetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network element)
			{
				// Starts from the Network and follows its single SafetyApplicationHasNetworks link
				// back to the owner. The "as" cast yields null instead of throwing when the
				// Network has no owner yet, for example while it is still being built before it is
				// attached.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
			}
		
			/// <summary>
			/// Sets the SafetyApplication instance for the specified local element.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static void SetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication newSafetyApplication)
			{
				// Replaces the Network's owning link through the Network role. Since the role's
				// multiplicity is One, a Network is never left with two parents: the previous link
				// is swapped for one to newSafetyApplication.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId, newSafetyApplication);
			}
		
		/// <summary>
		/// There are no comments for Network in the schema.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/Network.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/Network.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(
			global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target,
		 PropertyName = "SafetyApplication", 
		 PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks/Network.PropertyDisplayName", 
		 PropagatesDelete = true, 
		 PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, 
		 Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("def420e6-ed46-4174-bb13-3057e8340c19")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network Network
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the embedded child of this link. Deleting the link deletes this Network
				// too, because PropagatesDelete is set on the Network role. Removing a Network
				// from its application therefore cannot leave an orphan behind.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Re-pointing the target role hands this link to another Network. The Network it
				// previously held no longer hangs off this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// RoleId for Network.
		/// </summary>
		public static readonly global::System.Guid NetworkDomainRoleId = new global::System.Guid(0xdef420e6, 0xed46, 0x4174, 0xbb, 0x13, 0x30, 0x57, 0xe8, 0x34, 0x0c, 0x19);
		
			/// <summary>
			/// Gets a collection of Network instances for the specified SafetyApplication instance.
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network> GetNetworks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element)
			{
				// Returns the application's children as a live collection rather than a snapshot.
				// Adding a Network to it creates a SafetyApplicationHasNetworks link, and removing
				// one deletes that link and, by delete propagation, the Network. Such changes have
				// to run inside a store transaction. An application with no networks yields an
				// empty collection, not null.
				return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>(element, SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId);
			}
		
			/// <summary>
			/// Gets a read-only collection of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks"/> links and the corresponding <see cref="Network"/> targets based on the 'SafetyApplicationHasNetworks' relationship, starting from the source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication"/>.
			/// </summary>
			/// <param name="safetyApplicationInstance">Source instance for the relationship.</param>
			/// <returns>A read-only collection of the relationship and Network pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks> GetLinksToNetworks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplicationInstance)
			{
				// Lists the link objects rather than the Networks, for callers that need the
				// relationship itself, for example to delete or inspect a single link. The list is
				// read-only, and an application with no networks gives an empty list.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks>(safetyApplicationInstance, SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId);
			}
			
			/// <summary>
			/// Gets a <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks"/> link and the corresponding <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication"/> source based on the 'SafetyApplicationHasNetworks' relationship, starting from the 'Network'.
			/// </summary>
			/// <param name="networkInstance">Target instance for the relationship.</param>
			/// <returns>A list of the relationship and SafetyApplication pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks GetLinkToSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network networkInstance)
			{
				// Looks up links from the Network side. The One multiplicity on the Network role
				// means this list holds at most one link, so taking the first element below is all
				// there is to take.
				global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks>(networkInstance, SafetyApplicationHasNetworks.NetworkDomainRoleId);
				// Zero links means the Network has no owner yet. That is reported as null rather
				// than as an error.
				if (links.Count == 0)
				{
					return null;
				}
    			// Because a Network can have only one owner, this first element is the only link.
    			return links[0];	
			}
		
			/// <summary>
			/// Gets a read-only collection of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks"/> links and the corresponding <see cref="Network"/> targets for the specified source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication"/> and target <see cref="Network"/> based on the 'SafetyApplicationHasNetworks' relationship.
			/// </summary>
			/// <param name="source">Source instance for the relationship.</param>
			/// <param name="target">Target instance for the relationship.</param>
			/// <returns>A read-only collection of the relationship links between SafetyApplication and Network pairs.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network target)
			{
				// Collects every link between this exact pair. An embedding normally allows one
				// link per child, so the result usually has zero or one entry, but returning a
				// list keeps the signature general.
				System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks> result = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks>();
				// Walks only the source's own links, so the cost grows with the number of Networks
				// the application holds, not with the size of the store.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId))
				{
					// target is dereferenced here, so it must not be null whenever source has at
					// least one Network. Comparison goes through Equals on the model element, so
					// the same Network instance matches.
					if (target.Equals(link.Network))
					{
						result.Add(link);
					}
				}
				// Wrapping the list as read-only stops callers from adding entries that do not
				// correspond to links in the store. With no match the result is empty, not null.
				return result.AsReadOnly();
			}
			/// <summary>
			/// Gets a <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks"/> relationship between the specified source <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication"/> and target <see cref="Network"/> based on the 'SafetyApplicationHasNetworks' relationship.
			/// </summary>
			/// <param name="source">Source instance for the relationship.</param>
			/// <param name="target">Target instance for the relationship.</param>
			/// <returns>The relationship between the specified SafetyApplication and Network instances.</returns>
			[global::System.Diagnostics.DebuggerStepThrough]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network target)
			{
				// Same scan as GetLinks, but it stops at the first match, which is enough because
				// a Network sits under at most one application.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId))
				{
					// target must not be null if source has any links, since Equals is called on
					// it.
					if (target.Equals(link.Network))
					{
						return link;
					}
				}
				// No link between the pair means the Network is owned elsewhere or not at all. The
				// caller gets null.
				return null;
			}
		#endregion
		#endregion
	}

	#endregion // SafetyApplicationHasNetworks domain relationship
}
#pragma warning restore 1591
