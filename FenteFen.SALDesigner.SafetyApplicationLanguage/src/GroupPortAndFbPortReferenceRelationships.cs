using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage

{
	/// <summary>
	/// GroupPortUsageReferencesTwinSAFEGroupAliasPort domain relationship.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainRelationship]
	[DomainObjectId("2a6dd0dd-9989-4dfc-90ad-a3e8ea558d18")]
	public class GroupPortUsageReferencesTwinSAFEGroupAliasPort : ElementLink
	{

		/// <summary>
		/// GroupPortUsageReferencesTwinSAFEGroupAliasPort domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x2a6dd0dd, 0x9989, 0x4dfc, 0x90, 0xad, 0xa3, 0xe8, 0xea, 0x55, 0x8d, 0x18);

		/// <summary>
		/// Constructor. Each direction of the relationship is initialized here.
		/// </summary>
		/// <param name="source">GroupPortUsage instance to be used as the source of the GroupPortUsageReferencesTwinSAFEGroupAliasPort relationship</param>
		/// <param name="target">TwinSAFEGroupAliasPort instance to be used as the target of the GroupPortUsageReferencesTwinSAFEGroupAliasPort relationship</param>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort target)
			: base(
				(source != null) ? source.Partition : null,
				new RoleAssignment[] {
				new RoleAssignment(GroupPortUsageDomainRoleId, source),
				new RoleAssignment(TwinSAFEGroupAliasPortDomainRoleId, target) },
				null)
		{
		}
		#region Constructors
		/// <summary>Constructor.
		/// </summary>
		/// <param name="store">Store where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPort(Store store, params RoleAssignment[] roleAssignments)
			: this(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="store">Store where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		/// <param name="propertyAssignments">List of properties of the new link to be initialized.</param>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPort(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="partition">Partition where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPort(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="partition">Partition where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		/// <param name="propertyAssignments">List of properties of the new link to be initialized.</param>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPort(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Accessor properties
		/// <summary>
		/// GroupPortUsageDomainRoleId domain role Id.
		/// </summary>
		public static readonly global::System.Guid GroupPortUsageDomainRoleId = new global::System.Guid(0xfb7c9f70, 0x9c87, 0x4600, 0xa6, 0xba, 0x26, 0x93, 0xe3, 0xab, 0xfc, 0x4c);

		/// <summary>
		/// Gets or sets the GroupPortUsage role player. 
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/GroupPortUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/GroupPortUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="TwinSAFEGroupAliasPort", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/GroupPortUsage.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One)]
		[DomainObjectId("fb7c9f70-9c87-4600-a6ba-2693e3abfc4c")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage GroupPortUsage
		{
			// Casting the role player throws if it is not a GroupPortUsage.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage)DomainRoleInfo.GetRolePlayer(this, GroupPortUsageDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Replacing the source moves this link to another usage. The new usage then has
				// this link toward its single alias port, and the change needs an open
				// transaction.
				DomainRoleInfo.SetRolePlayer(this, GroupPortUsageDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the GroupPortUsage role targets.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage> GetGroupPortUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort element)
		{
			// The collection is live. Adding or removing items creates or deletes links in the
			// store, so changes must run inside a transaction.
			return GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage>(element, TwinSAFEGroupAliasPortDomainRoleId);
		}
		/// <summary>
		/// TwinSAFEGroupAliasPortDomainRoleId domain role Id.
		/// </summary>
		public static readonly global::System.Guid TwinSAFEGroupAliasPortDomainRoleId = new global::System.Guid(0xad309a3b, 0xff90, 0x4983, 0xb5, 0x9b, 0xd3, 0xb6, 0xef, 0xed, 0x31, 0x0b);

		/// <summary>
		/// Gets or sets the TwinSAFEGroupAliasPort role player. 
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="GroupPortUsages", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort/TwinSAFEGroupAliasPort.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("ad309a3b-ff90-4983-b59b-d3b6efed310b")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort TwinSAFEGroupAliasPort
		{
			// Neither role of this relationship propagates copy. Copying a usage never copies its
			// link to the alias port.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort)DomainRoleInfo.GetRolePlayer(this, TwinSAFEGroupAliasPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the target points this usage at a different alias port. The old port
				// loses this usage from its GroupPortUsages.
				DomainRoleInfo.SetRolePlayer(this, TwinSAFEGroupAliasPortDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the TwinSAFEGroupAliasPort role target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort GetTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage element)
		{
			// The source role has multiplicity One, so a GroupPortUsage links to at most one alias
			// port. The "as" cast gives null when no link exists, where the property getters would
			// throw on a wrong type.
			return DomainRoleInfo.GetLinkedElement(element, GroupPortUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
		}

		/// <summary>
		/// Sets the TwinSAFEGroupAliasPort role player.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort newTwinSAFEGroupAliasPort)
		{
			// The source role has multiplicity One, so this replaces any existing link from the
			// usage rather than adding a second one. Like any store change, it must run inside an
			// open transaction.
			DomainRoleInfo.SetLinkedElement(element, GroupPortUsageDomainRoleId,newTwinSAFEGroupAliasPort);
		}
		#endregion
		#region Customize Link creation

		/// <summary>
		///  get link connecting groupPortUsageInstance to a twinSAFEGroupAliasPortInstance. In the case of role that has multiplicity one only one such link 
		///  exists, so the first is returned.
		/// </summary>
		/// <param name="groupPortUsageInstance">Element playing the role groupPortUsage.</param>
		/// <returns>The GroupPortUsageReferencesTwinSAFEGroupAliasPort link, or null if there is none</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static GroupPortUsageReferencesTwinSAFEGroupAliasPort GetLinkToTwinSAFEGroupAliasPort(GroupPortUsage groupPortUsageInstance)
		{
			// Links are read from the GroupPortUsage side. Multiplicity One on that role means the
			// list holds zero or one entry.
			IList<GroupPortUsageReferencesTwinSAFEGroupAliasPort> linksToLinkTwinSAFEGroupAliasPortLinks = 
				DomainRoleInfo.GetElementLinks<GroupPortUsageReferencesTwinSAFEGroupAliasPort>(groupPortUsageInstance, GroupPortUsageDomainRoleId);
			// An unlinked usage gives an empty list, so the method returns null rather than
			// throwing on index 0.
			if (linksToLinkTwinSAFEGroupAliasPortLinks.Count == 0)
			{
				return null;
			}
			else
			{
				// If there is more than one link, only the first is returned and the rest are
				// ignored.
				return linksToLinkTwinSAFEGroupAliasPortLinks[0];
			}
		}

		/// <summary>
		///  get links connecting to  twinSAFEGroupAliasPortInstance. In the case of a role with multiplicity one the collection has one element.
		/// </summary>
		/// <param name="twinSAFEGroupAliasPortInstance">Element playing the role twinSAFEGroupAliasPort.</param>
		/// <returns>ReadOnlyCollection of GroupPortUsageReferencesTwinSAFEGroupAliasPort links</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<GroupPortUsageReferencesTwinSAFEGroupAliasPort> GetLinksToGroupPortUsages(TwinSAFEGroupAliasPort twinSAFEGroupAliasPortInstance)
		{
			// The alias port role has multiplicity ZeroMany, so this can hold any number of links,
			// including none. Every usage that refers to the port shows up here.
			return DomainRoleInfo.GetElementLinks<GroupPortUsageReferencesTwinSAFEGroupAliasPort>(twinSAFEGroupAliasPortInstance, TwinSAFEGroupAliasPortDomainRoleId);
		}
		/// <summary>
		///  Get all links casting source to target 
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<GroupPortUsageReferencesTwinSAFEGroupAliasPort> GetLinks(GroupPortUsage source, TwinSAFEGroupAliasPort target)
		{
			// A fresh list is built, so the returned collection does not follow later link changes
			// in the store.
			var result = new List<GroupPortUsageReferencesTwinSAFEGroupAliasPort>();
			// Only links leaving the given source are searched, so the result is limited to this
			// one usage.
			foreach ( GroupPortUsageReferencesTwinSAFEGroupAliasPort link in DomainRoleInfo.GetElementLinks<GroupPortUsageReferencesTwinSAFEGroupAliasPort>(source, GroupPortUsageDomainRoleId))
			{
				// target must not be null. Equals is called on it for each link, so a null target
				// throws NullReferenceException once the source has any link. With no links, the
				// loop body never runs and nothing throws.
				if (target.Equals(link.TwinSAFEGroupAliasPort))
				{
					result.Add(link);
				}
			}
			// When nothing matches, the result is an empty read-only collection, never null.
			return result.AsReadOnly();
		}
		/// <summary>
		///  Get single link casting source to target as GroupPortUsageReferencesTwinSAFEGroupAliasPort 
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static GroupPortUsageReferencesTwinSAFEGroupAliasPort GetLink(GroupPortUsage source, TwinSAFEGroupAliasPort target)
		{
			// Links are searched in the order the store returns them for the source. The first one
			// that matches wins.
			foreach ( GroupPortUsageReferencesTwinSAFEGroupAliasPort link in DomainRoleInfo.GetElementLinks<GroupPortUsageReferencesTwinSAFEGroupAliasPort>(source, GroupPortUsageDomainRoleId))
			{
				// A null target throws here as soon as the source has a link to compare.
				if (target.Equals(link.TwinSAFEGroupAliasPort))
				{
					return link;
				}
			}
			// null means the source has no link to this target. It also covers a source with no
			// links at all.
			return null;
		}
		#endregion
	}

	/// <summary>
	/// FunctionBlockPortHasFbPortGlobalVariableReferences domain relationship.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("44ba79f6-86c1-42be-b2a8-f9ac7f6cd1af")]
	public class FunctionBlockPortHasFbPortGlobalVariableReferences : ElementLink
	{

		/// <summary>
		/// FunctionBlockPortHasFbPortGlobalVariableReferences domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x44ba79f6, 0x86c1, 0x42be, 0xb2, 0xa8, 0xf9, 0xac, 0x7f, 0x6c, 0xd1, 0xaf);

		/// <summary>
		/// Constructor. Each direction of the relationship is initialized here.
		/// </summary>
		/// <param name="source">FunctionBlockPort instance to be used as the source of the FunctionBlockPortHasFbPortGlobalVariableReferences relationship</param>
		/// <param name="target">FbPortGlobalVariableReference instance to be used as the target of the FunctionBlockPortHasFbPortGlobalVariableReferences relationship</param>
		public FunctionBlockPortHasFbPortGlobalVariableReferences(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference target)
			: base(
				(source != null) ? source.Partition : null,
				new RoleAssignment[] {
				new RoleAssignment(FunctionBlockPortDomainRoleId, source),
				new RoleAssignment(FbPortGlobalVariableReferenceDomainRoleId, target) },
				null)
		{
		}
		#region Constructors
		/// <summary>Constructor.
		/// </summary>
		/// <param name="store">Store where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		public FunctionBlockPortHasFbPortGlobalVariableReferences(Store store, params RoleAssignment[] roleAssignments)
			: this(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="store">Store where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		/// <param name="propertyAssignments">List of properties of the new link to be initialized.</param>
		public FunctionBlockPortHasFbPortGlobalVariableReferences(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="partition">Partition where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		public FunctionBlockPortHasFbPortGlobalVariableReferences(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="partition">Partition where this link will be created.</param>
		/// <param name="roleAssignments">List of elements playing the roles this link will relate.</param>
		/// <param name="propertyAssignments">List of properties of the new link to be initialized.</param>
		public FunctionBlockPortHasFbPortGlobalVariableReferences(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Accessor properties
		/// <summary>
		/// FunctionBlockPortDomainRoleId domain role Id.
		/// </summary>
		public static readonly global::System.Guid FunctionBlockPortDomainRoleId = new global::System.Guid(0x2796fc80, 0xca14, 0x4570, 0xb9, 0x09, 0x0e, 0x6c, 0xd0, 0x9b, 0x19, 0xa9);

		/// <summary>
		/// Gets or sets the FunctionBlockPort role player. 
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="FbPortGlobalVariableReferences", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FunctionBlockPort.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("2796fc80-ca14-4570-b909-0e6cd09b19a9")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			// This relationship embeds the references in the port. Its source role propagates copy
			// to both the link and the reference, so copying a port also copies its references.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)DomainRoleInfo.GetRolePlayer(this, FunctionBlockPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moving a reference to another port needs an open transaction. Each reference has
				// exactly one owning port.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockPortDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the FunctionBlockPort role target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort GetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference element)
		{
			// The reference role has multiplicity One, so a reference belongs to at most one port.
			// The "as" cast gives null for a reference that is not linked.
			return DomainRoleInfo.GetLinkedElement(element, FbPortGlobalVariableReferenceDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
		}

		/// <summary>
		/// Sets the FunctionBlockPort role player.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort newFunctionBlockPort)
		{
			// This replaces the reference's existing owner link rather than adding a second owner.
			DomainRoleInfo.SetLinkedElement(element, FbPortGlobalVariableReferenceDomainRoleId,newFunctionBlockPort);
		}
		/// <summary>
		/// FbPortGlobalVariableReferenceDomainRoleId domain role Id.
		/// </summary>
		public static readonly global::System.Guid FbPortGlobalVariableReferenceDomainRoleId = new global::System.Guid(0x62516321, 0xd5d1, 0x429e, 0x8d, 0x63, 0xe1, 0x62, 0x87, 0x9b, 0xb2, 0xaa);

		/// <summary>
		/// Gets or sets the FbPortGlobalVariableReference role player. 
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FbPortGlobalVariableReference.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FbPortGlobalVariableReference.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="FunctionBlockPort", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences/FbPortGlobalVariableReference.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One)]
		[DomainObjectId("62516321-d5d1-429e-8d63-e162879bb2aa")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference FbPortGlobalVariableReference
		{
			// This role has PropagatesDelete set. When this embedding link is deleted, the
			// reference it holds is deleted with it, so it cannot be left without an owner.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference)DomainRoleInfo.GetRolePlayer(this, FbPortGlobalVariableReferenceDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This role does not propagate copy, so copying from the reference side does not
				// copy its owning port.
				DomainRoleInfo.SetRolePlayer(this, FbPortGlobalVariableReferenceDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the FbPortGlobalVariableReference role targets.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference> GetFbPortGlobalVariableReferences(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
		{
			// The live collection of embedded references. Removing an item deletes the link, and
			// through PropagatesDelete also the reference.
			return GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference>(element, FunctionBlockPortDomainRoleId);
		}
		#endregion
		#region Customize Link creation
		/// <summary>
		///  get links connecting to  functionBlockPortInstance. In the case of a role with multiplicity one the collection has one element.
		/// </summary>
		/// <param name="functionBlockPortInstance">Element playing the role functionBlockPort.</param>
		/// <returns>ReadOnlyCollection of FunctionBlockPortHasFbPortGlobalVariableReferences links</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<FunctionBlockPortHasFbPortGlobalVariableReferences> GetLinksToFbPortGlobalVariableReferences(FunctionBlockPort functionBlockPortInstance)
		{
			// A port may hold any number of references, because its role is ZeroMany. The
			// collection is empty, not null, when there are none.
			return DomainRoleInfo.GetElementLinks<FunctionBlockPortHasFbPortGlobalVariableReferences>(functionBlockPortInstance, FunctionBlockPortDomainRoleId);
		}

		/// <summary>
		///  get link connecting fbPortGlobalVariableReferenceInstance to a functionBlockPortInstance. In the case of role that has multiplicity one only one such link 
		///  exists, so the first is returned.
		/// </summary>
		/// <param name="fbPortGlobalVariableReferenceInstance">Element playing the role fbPortGlobalVariableReference.</param>
		/// <returns>The FunctionBlockPortHasFbPortGlobalVariableReferences link, or null if there is none</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static FunctionBlockPortHasFbPortGlobalVariableReferences GetLinkToFunctionBlockPort(FbPortGlobalVariableReference fbPortGlobalVariableReferenceInstance)
		{
			// Links are read from the reference side. Multiplicity One means at most one owning
			// link is expected.
			IList<FunctionBlockPortHasFbPortGlobalVariableReferences> linksToLinkFbPortGlobalVariableReferenceLinks = 
				DomainRoleInfo.GetElementLinks<FunctionBlockPortHasFbPortGlobalVariableReferences>(fbPortGlobalVariableReferenceInstance, FbPortGlobalVariableReferenceDomainRoleId);
			// A reference with no owning port gives an empty list, so the method returns null
			// instead of indexing into it.
			if (linksToLinkFbPortGlobalVariableReferenceLinks.Count == 0)
			{
				return null;
			}
			else
			{
				// Only the first owner link is returned.
				return linksToLinkFbPortGlobalVariableReferenceLinks[0];
			}
		}
		/// <summary>
		///  Get all links casting source to target 
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<FunctionBlockPortHasFbPortGlobalVariableReferences> GetLinks(FunctionBlockPort source, FbPortGlobalVariableReference target)
		{
			// A new list is filled, so the result is a snapshot that later store changes do not
			// alter.
			var result = new List<FunctionBlockPortHasFbPortGlobalVariableReferences>();
			// Only the embedding links of the given port are searched.
			foreach ( FunctionBlockPortHasFbPortGlobalVariableReferences link in DomainRoleInfo.GetElementLinks<FunctionBlockPortHasFbPortGlobalVariableReferences>(source, FunctionBlockPortDomainRoleId))
			{
				// target must not be null. Once the port has any reference link, a null target
				// throws NullReferenceException here.
				if (target.Equals(link.FbPortGlobalVariableReference))
				{
					result.Add(link);
				}
			}
			// The result is an empty read-only collection, not null, when nothing matches.
			return result.AsReadOnly();
		}
		/// <summary>
		///  Get single link casting source to target as FunctionBlockPortHasFbPortGlobalVariableReferences 
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static FunctionBlockPortHasFbPortGlobalVariableReferences GetLink(FunctionBlockPort source, FbPortGlobalVariableReference target)
		{
			// Because a reference has a single owner, at most one link should match. The first
			// match in store order is returned.
			foreach ( FunctionBlockPortHasFbPortGlobalVariableReferences link in DomainRoleInfo.GetElementLinks<FunctionBlockPortHasFbPortGlobalVariableReferences>(source, FunctionBlockPortDomainRoleId))
			{
				// As in GetLinks, a null target throws once a link is compared.
				if (target.Equals(link.FbPortGlobalVariableReference))
				{
					return link;
				}
			}
			// null means the reference is not embedded in this port.
			return null;
		}
		#endregion
	}
}
