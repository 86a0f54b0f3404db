/*
 * Defines the embedding link in a Visual Studio Modeling store that ties a Network (source role)
 * to a FunctionBlockBase (target role). The constructors each work out a partition, either from
 * the source element, from the store's default partition for this class Id, or as given, and pass
 * the role assignments to ElementLink. The two role properties read and write their players
 * through DomainRoleInfo, keyed by the role Id fields. The static methods query the store for
 * existing links from either side. The role attributes declare that a Network may hold any number
 * of blocks and a block belongs to at most one Network, that copying a Network copies its links
 * and blocks, and that delete propagates to the block.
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
	/// Embedding relationship: a Network holds its function blocks (base of NetworkHasFunctionBlocks and NetworkHasUserFunctionBlocks).
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("1a863765-344c-4c5a-917f-9cc9eee7005d")]
	public partial class NetworkHasFunctionBlockBases : ElementLink
	{
		#region Constructors, domain class Id
		
		/// <summary>
		/// Domain class Id of NetworkHasFunctionBlockBases.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x1a863765, 0x344c, 0x4c5a, 0x91, 0x7f, 0x9c, 0xc9, 0xee, 0xe7, 0x00, 0x5d);
		
		/// <summary>
		/// Creates a link between <paramref name="source"/> and <paramref name="target"/> in the partition of the source.
		/// </summary>
		public NetworkHasFunctionBlockBases(Network source, FunctionBlockBase target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(NetworkHasFunctionBlockBases.NetworkDomainRoleId, source), new RoleAssignment(NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// The partition comes from the store's default partition for DomainClassId; a null store
		/// passes a null partition on to ElementLink rather than failing here. The roles come only
		/// from the caller's assignments, so they must name NetworkDomainRoleId and
		/// FunctionBlockBaseDomainRoleId.
		/// </summary>
		public NetworkHasFunctionBlockBases(Store store, params RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Same partition choice as the store overload above, but it also passes initial property
		/// values through to ElementLink.
		/// </summary>
		public NetworkHasFunctionBlockBases(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// The caller picks the partition directly, for example to keep the link beside elements
		/// that live outside the default partition.
		/// </summary>
		public NetworkHasFunctionBlockBases(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Partition, roles and property values all go straight to ElementLink unchanged.
		/// </summary>
		public NetworkHasFunctionBlockBases(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Role Network
		/// <summary>
		/// DomainRole Id of the Network role.
		/// </summary>
		public static readonly global::System.Guid NetworkDomainRoleId = new global::System.Guid(0x4e324431, 0x5726, 0x4948, 0xbf, 0xbf, 0x62, 0xe7, 0xa3, 0x39, 0xe6, 0xd5);
		
		/// <summary>
		/// The Network playing the source role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/Network.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/Network.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "FunctionBlockBases", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/Network.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("4e324431-5726-4948-bfbf-62e7a339e6d5")]
		public virtual Network Network
		{
			// Looks up the element in the source role by NetworkDomainRoleId and casts it to
			// Network.
			[DebuggerStepThrough]
			get { return (Network)DomainRoleInfo.GetRolePlayer(this, NetworkDomainRoleId); }
			// Reassigning moves this link, and so the embedded block, under another Network; like
			// other store changes it needs an open store transaction.
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, NetworkDomainRoleId, value); }
		}
		#endregion
		
		#region Role FunctionBlockBase
		/// <summary>
		/// DomainRole Id of the FunctionBlockBase role.
		/// </summary>
		public static readonly global::System.Guid FunctionBlockBaseDomainRoleId = new global::System.Guid(0xc4cef1a3, 0xb94e, 0x4c1f, 0xbf, 0x10, 0x38, 0x57, 0x69, 0xfa, 0xb0, 0x8e);
		
		/// <summary>
		/// The FunctionBlockBase playing the target role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Network", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlockBases/FunctionBlockBase.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, PropagatesDelete = true, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("c4cef1a3-b94e-4c1f-bf10-385769fab08e")]
		public virtual FunctionBlockBase FunctionBlockBase
		{
			// Reads the element in the target role by FunctionBlockBaseDomainRoleId and casts it
			// to FunctionBlockBase.
			[DebuggerStepThrough]
			get { return (FunctionBlockBase)DomainRoleInfo.GetRolePlayer(this, FunctionBlockBaseDomainRoleId); }
			// Swapping the target makes another block the embedded child of the same Network; the
			// ZeroOne multiplicity on this role means that block should not already sit in a
			// different Network.
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, FunctionBlockBaseDomainRoleId, value); }
		}
		#endregion
		
		#region Link access
		/// <summary>
		/// The links from <paramref name="source"/> to all its FunctionBlockBase elements.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<NetworkHasFunctionBlockBases> GetLinksToFunctionBlockBases(Network source)
		{
			// Asks the store for every link in which source plays the Network role; a Network with
			// no blocks gives an empty collection.
			return DomainRoleInfo.GetElementLinks<NetworkHasFunctionBlockBases>(source, NetworkDomainRoleId);
		}
		
		/// <summary>
		/// The links from <paramref name="target"/> to its Network elements.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<NetworkHasFunctionBlockBases> GetLinksToNetwork(FunctionBlockBase target)
		{
			// Queries from the block's side; with the ZeroOne multiplicity on this role, this
			// normally yields zero or one link.
			return DomainRoleInfo.GetElementLinks<NetworkHasFunctionBlockBases>(target, FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// The links between <paramref name="source"/> and <paramref name="target"/>.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<NetworkHasFunctionBlockBases> GetLinks(Network source, FunctionBlockBase target)
		{
			// A new list is built for each call, so the result is a snapshot that later store
			// changes do not alter.
			List<NetworkHasFunctionBlockBases> linksFound = new List<NetworkHasFunctionBlockBases>();
			// Only the source's own links are walked and then filtered, so the cost grows with the
			// number of blocks in that Network.
			foreach (NetworkHasFunctionBlockBases link in DomainRoleInfo.GetElementLinks<NetworkHasFunctionBlockBases>(source, NetworkDomainRoleId))
			{
				// Matching uses the target's Equals against each link's current FunctionBlockBase;
				// a source that holds three blocks with one of them equal to target yields one
				// link.
				if (target.Equals(link.FunctionBlockBase))
				{
					linksFound.Add(link);
				}
			}
			// Wrapped read-only; the result is empty when source holds no link to target.
			return linksFound.AsReadOnly();
		}
		#endregion
	}
}
