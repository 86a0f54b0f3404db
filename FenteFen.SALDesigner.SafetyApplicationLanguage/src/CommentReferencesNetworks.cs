/*
 * Defines the element link of the modeling store that ties a Comment, in the source role, to a
 * Network, in the target role. Each constructor builds the link in a partition: taken from the
 * source Comment, from the store's default partition for this class, or given directly. The
 * Comment and Network properties read and set their role players through DomainRoleInfo by role
 * Id, and the static methods look links up from either end. The relationship attribute disallows
 * duplicates, and both roles allow zero or many links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Reference relationship: a Comment refers to the Networks it describes.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainRelationship(AllowsDuplicates = false)]
	[DomainObjectId("719edb3c-1b4d-4d99-b623-bf325fb90fe1")]
	public partial class CommentReferencesNetworks : ElementLink
	{
		#region Constructors, domain class Id
		
		/// <summary>
		/// Domain class Id of CommentReferencesNetworks.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x719edb3c, 0x1b4d, 0x4d99, 0xb6, 0x23, 0xbf, 0x32, 0x5f, 0xb9, 0x0f, 0xe1);
		
		/// <summary>
		/// Creates a link between <paramref name="source"/> and <paramref name="target"/> in the partition of the source.
		/// </summary>
		public CommentReferencesNetworks(Comment source, Network target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(CommentReferencesNetworks.CommentDomainRoleId, source), new RoleAssignment(CommentReferencesNetworks.NetworkDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// The partition is the store's default partition for DomainClassId; a null store passes a
		/// null partition to the base constructor. Without property assignments, the link's
		/// properties keep their defaults.
		/// </summary>
		public CommentReferencesNetworks(Store store, params RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Same partition choice as above, but the given property assignments are applied when the
		/// link is created.
		/// </summary>
		public CommentReferencesNetworks(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// The caller chooses the partition; role assignments must name CommentDomainRoleId and
		/// NetworkDomainRoleId for the role properties below to find their players.
		/// </summary>
		public CommentReferencesNetworks(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Takes a partition and both role and property assignments; the property assignments are
		/// the params list here.
		/// </summary>
		public CommentReferencesNetworks(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Role Comment
		/// <summary>
		/// DomainRole Id of the Comment role.
		/// </summary>
		public static readonly global::System.Guid CommentDomainRoleId = new global::System.Guid(0x490d1347, 0x3add, 0x492d, 0xa8, 0xf4, 0xf7, 0x36, 0x23, 0xae, 0x6e, 0x04);
		
		/// <summary>
		/// The Comment playing the source role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Comment.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Comment.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "Networks", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Comment.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("490d1347-3add-492d-a8f4-f73623ae6e04")]
		public virtual Comment Comment
		{
			// Looks up the player of the Comment role by CommentDomainRoleId and casts it to
			// Comment.
			[DebuggerStepThrough]
			get { return (Comment)DomainRoleInfo.GetRolePlayer(this, CommentDomainRoleId); }
			// Setting a value makes the new Comment the player of the source role of this same
			// link.
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, CommentDomainRoleId, value); }
		}
		#endregion
		
		#region Role Network
		/// <summary>
		/// DomainRole Id of the Network role.
		/// </summary>
		public static readonly global::System.Guid NetworkDomainRoleId = new global::System.Guid(0xb8369073, 0xffd3, 0x4d1e, 0x8a, 0x6f, 0x64, 0x19, 0x78, 0x84, 0xba, 0xb9);
		
		/// <summary>
		/// The Network playing the target role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Network.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Network.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Comments", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks/Network.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("b8369073-ffd3-4d1e-8a6f-64197884bab9")]
		public virtual Network Network
		{
			// Looks up the player of the Network role by NetworkDomainRoleId and casts it to
			// Network.
			[DebuggerStepThrough]
			get { return (Network)DomainRoleInfo.GetRolePlayer(this, NetworkDomainRoleId); }
			// Setting a value makes the new Network the player of the target role of this same
			// link.
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, NetworkDomainRoleId, value); }
		}
		#endregion
		
		#region Link access
		/// <summary>
		/// The links from <paramref name="source"/> to all its Network elements.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesNetworks> GetLinksToNetworks(Comment source)
		{
			// Returns every link in which source plays the Comment role, which gives all Networks
			// this Comment refers to.
			return DomainRoleInfo.GetElementLinks<CommentReferencesNetworks>(source, CommentDomainRoleId);
		}
		
		/// <summary>
		/// The links from <paramref name="target"/> to its Comment elements.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesNetworks> GetLinksToComments(Network target)
		{
			// Queries from the other end: every link in which target plays the Network role, which
			// gives all Comments on this Network.
			return DomainRoleInfo.GetElementLinks<CommentReferencesNetworks>(target, NetworkDomainRoleId);
		}
		
		/// <summary>
		/// The links between <paramref name="source"/> and <paramref name="target"/>.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesNetworks> GetLinks(Comment source, Network target)
		{
			// Collects the matches for one Comment and Network pair; with duplicates disallowed on
			// the relationship, expect zero or one link.
			List<CommentReferencesNetworks> linksFound = new List<CommentReferencesNetworks>();
			// Walks only the links of source, so the cost grows with the number of Networks that
			// Comment references.
			foreach (CommentReferencesNetworks link in DomainRoleInfo.GetElementLinks<CommentReferencesNetworks>(source, CommentDomainRoleId))
			{
				// Equals is called on target, so target must not be null; each link's Network is
				// compared with it.
				if (target.Equals(link.Network))
				{
					// A matching link is kept, and the loop goes on to check the remaining links
					// of source.
					linksFound.Add(link);
				}
			}
			// Wraps the list read-only; the collection is empty when source has no link to target.
			return linksFound.AsReadOnly();
		}
		#endregion
	}
}
