/*
 * Defines the relationship in the Visual Studio modeling store that links an FbPortUsage, in the
 * source role, to the FunctionBlockPort it refers to, in the target role. Each instance is an
 * ElementLink. Its two ends are read and written through DomainRoleInfo using the role ids
 * declared at the top, so every accessor depends on those ids matching the DomainObjectId on the
 * matching role property. Static helpers work from either end: from a usage to its single port or
 * link, and from a port to all the usages or links that point at it. Two read-only properties give
 * the referenced port as an input or output port.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// DomainRelationship FbPortUsageReferencesFunctionBlockPort.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	
	[global::System.CLSCompliant(true)]
	
	[DomainRelationship]
	[DomainObjectId("63314fcc-a357-413e-9d44-014c7cb6807b")]
	public class FbPortUsageReferencesFunctionBlockPort : ElementLink
	{
		#region Constructor, domain properties and relationships

		#region Static domain property and relationship Ids

		/// <summary>
		/// DomainClass id for FbPortUsageReferencesFunctionBlockPort.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new System.Guid(0x63314fcc, 0xa357, 0x413e, 0x9d, 0x44, 0x01, 0x4c, 0x7c, 0xb6, 0x80, 0x7b);
		/// <summary>
		/// Domain Role Id for FbPortUsageReferencesFunctionBlockPort.FbPortUsage
		/// </summary>
		public static readonly global::System.Guid FbPortUsageDomainRoleId = new System.Guid(0x7a3f650f, 0xbbc3, 0x424e, 0xab, 0x84, 0xad, 0x2a, 0xab, 0x20, 0xde, 0x84);
		/// <summary>
		/// Domain Role Id for FbPortUsageReferencesFunctionBlockPort.FunctionBlockPort
		/// </summary>
		public static readonly global::System.Guid FunctionBlockPortDomainRoleId = new System.Guid(0x2bd4b4d4, 0x1317, 0x48f9, 0xa9, 0xf6, 0x8f, 0xed, 0x1c, 0xd0, 0x05, 0xb4);
		#endregion

		#region Constructors
		/// <summary>
		/// FbPortUsageReferencesFunctionBlockPort relationship constructor.
		/// </summary>
		/// <param name="source">First role player for this relationship.</param>
		/// <param name="target">Second role player for this relationship.</param>
		public FbPortUsageReferencesFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
			: base((source != null ? source.Partition : null), new RoleAssignment[] { new RoleAssignment(FbPortUsageDomainRoleId, source), new RoleAssignment(FunctionBlockPortDomainRoleId, target) }, null)
		{
		}
		/// <summary>
		/// FbPortUsageReferencesFunctionBlockPort relationship constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FbPortUsageReferencesFunctionBlockPort(global::Microsoft.VisualStudio.Modeling.Store store, params RoleAssignment[] roleAssignments)
			: this((store != null ? store.DefaultPartitionForClass(FbPortUsageReferencesFunctionBlockPort.DomainClassId) : null), roleAssignments, null)
		{
		}
		/// <summary>
		/// FbPortUsageReferencesFunctionBlockPort relationship constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FbPortUsageReferencesFunctionBlockPort(global::Microsoft.VisualStudio.Modeling.Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(FbPortUsageReferencesFunctionBlockPort.DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// FbPortUsageReferencesFunctionBlockPort relationship constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FbPortUsageReferencesFunctionBlockPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}
		/// <summary>
		/// FbPortUsageReferencesFunctionBlockPort relationship constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FbPortUsageReferencesFunctionBlockPort(global::Microsoft.VisualStudio.Modeling.Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Role get/set
		/// <summary>
		/// Gets the linked element fulfilling the FbPortUsage role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FbPortUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FbPortUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="FunctionBlockPort", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FbPortUsage.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One)]
		[DomainObjectId("7a3f650f-bbc3-424e-ab84-ad2aab20de84")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage FbPortUsage
		{
			// This is the source role. Multiplicity One means each usage links to exactly one port
			// through this relationship, and PropertyName makes that port reachable on FbPortUsage
			// as a property named FunctionBlockPort. PropagatesDelete is set only on this role,
			// and copying an element does not carry the link along.
			[DebuggerStepThrough]
			get
			{
				// Reads this link's own source player with a direct cast. GetFunctionBlockPort
				// below instead starts from a usage and crosses to the far end.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage)DomainRoleInfo.GetRolePlayer(this, FbPortUsageDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Changes which usage sits at this end of the same link object. The port's
				// GetFbPortUsages then reports the new usage in place of the old one.
				DomainRoleInfo.SetRolePlayer(this, FbPortUsageDomainRoleId, value);
			}
		}	
		/// <summary>
		/// Gets the FbPortUsages linked to the given FunctionBlockPort.
		/// </summary>
		[DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage> GetFbPortUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
		{
			// Gathers the usages at the far end of every link of this type in which element plays
			// the target role. An empty collection means nothing references the port.
			return ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage>(element, FunctionBlockPortDomainRoleId);
		}
		/// <summary>
		/// Gets the linked element fulfilling the FunctionBlockPort role.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="FbPortUsages", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort/FunctionBlockPort.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("2bd4b4d4-1317-48f9-a9f6-8fed1cd005b4")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			// This is the target role. ZeroMany lets a port be referenced by any number of usages,
			// or by none. It has no PropagatesDelete, unlike the source role.
			[DebuggerStepThrough]
			get
			{
				// Reads this link's target player with a direct cast, in the same way as the
				// FbPortUsage getter.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)DomainRoleInfo.GetRolePlayer(this, FunctionBlockPortDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Re-points this link at another port while keeping the link object and its source
				// usage.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockPortDomainRoleId, value);
			}
		}	
		/// <summary>
		/// Returns the linked element fulfilling the FunctionBlockPort role.
		/// </summary>
		[DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort GetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage element)
		{
			// Crosses from the usage over its link to the port. The source multiplicity is One, so
			// there is at most one port. The as-cast yields null when no link exists.
			return DomainRoleInfo.GetLinkedElement(element, FbPortUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
		}
		/// <summary>
		/// Sets the linked element fulfilling the FunctionBlockPort role.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort newFunctionBlockPort)
		{
			// Sets the port at the other end of the usage's link to newFunctionBlockPort. The One
			// multiplicity on the source role is what lets this method work with a single linked
			// element.
			DomainRoleInfo.SetLinkedElement(element, FbPortUsageDomainRoleId, newFunctionBlockPort);
		}
		/// <summary>
		/// Returns a relationship instance linking this instance to the linked element fulfilling role FunctionBlockPort. Returns null if no relationship is found.
		/// </summary>
		[DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort GetLinkToFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage fbPortUsageInstance)
		{
			// Collects the link objects themselves, not the ports, in which this usage plays the
			// source role.
			IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort> linkInstances = DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort>(fbPortUsageInstance, FbPortUsageDomainRoleId);
			// Only the first link is returned. A null or empty list, as for a usage that is not
			// connected yet, gives null.
			return ((linkInstances != null) && (linkInstances.Count > 0)) ? linkInstances[0] : null;
		}
		/// <summary>
		/// Returns relationship instances linking this instance associated with role FunctionBlockPort.
		/// </summary>
		[DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort> GetLinksToFbPortUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort functionBlockPortInstance)
		{
			// Follows the same path as GetFbPortUsages but returns the link objects, so callers
			// can inspect or delete the relationships directly. The result is empty when the port
			// is unreferenced.
			return DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort>(functionBlockPortInstance, FunctionBlockPortDomainRoleId);
		}
		/// <summary>
		/// Returns relationship instances linking this instance associated with role FunctionBlockPort.
		/// </summary>
		[DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
		{
			// The list starts empty, so a source with no matching link gives an empty read-only
			// collection rather than null.
			List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort> returnInstances = new List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort>();
			// Scans only the links in which source plays the source role. target must be non-null,
			// because Equals is called on it.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort>(source, FbPortUsageDomainRoleId))
			{
				// Matching uses target's Equals. A link whose port is unset therefore never
				// matches.
				if (target.Equals(link.FunctionBlockPort)) 
				{
					// Every matching link is kept. If the same pair is linked twice, both links
					// are returned.
					returnInstances.Add(link);
				}
			}
			// AsReadOnly wraps the list, so callers cannot add entries to the result or remove
			// them.
			return returnInstances.AsReadOnly();
		}
		/// <summary>
		/// Returns relationship instance linking this instance associated with role FunctionBlockPort. Returns null if no relationship is found.
		/// </summary>
		[DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsage source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
		{
			// Runs the same scan as GetLinks but stops at the first link whose port equals target,
			// so at most one link is returned.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort link in DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortUsageReferencesFunctionBlockPort>(source, FbPortUsageDomainRoleId))
			{
				if (target.Equals(link.FunctionBlockPort)) 
				{
					return link;
				}
			}
			// Reached when none of source's links points at target, including when source has no
			// links at all.
			return null ;
		}
		#endregion
		#endregion
		#region Port kind accessors
		/// <summary>
		/// Gets the referenced port as an input port, or null if it is not one.
		/// </summary>
		public global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort InPort
		{
			// Gives a typed view of the same target role player.
			get
			{
				// The as-cast yields null when the port is an OutPort or any other kind, or when
				// the role is unset. Callers must check for null.
				return this.FunctionBlockPort as global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort;
			}
		}
		/// <summary>
		/// Gets the referenced port as an output port, or null if it is not one.
		/// </summary>
		public global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort OutPort
		{
			get
			{
				// The mirror of InPort: null unless the referenced port is an OutPort.
				return this.FunctionBlockPort as global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort;
			}
		}
		#endregion
	}
}
