namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Represents the link between a FunctionBlockPort and all references to it
	/// </summary>
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("d90db083-11e3-4d48-ab61-6a356c4f0a41")]
	[DomainRelationship(IsEmbedding=true)]
	public class GlobalReferenceLink : ElementLink
	{
		#region Typed port accessors

		/// <summary>
		/// Gets the <see cref="FunctionBlockPort"/> of this link as an <see cref="InPort"/>, or null.
		/// </summary>
		public InPort InPort
		{
			// Only an InPort yields a value here. For any other kind of FunctionBlockPort this
			// returns null rather than throwing, so callers must check for null.
			get { return this.FunctionBlockPort as InPort; }
		}

		/// <summary>
		/// Gets the <see cref="FunctionBlockPort"/> of this link as an <see cref="OutPort"/>, or null.
		/// </summary>
		public OutPort OutPort
		{
			// This mirrors InPort. At most one of the two typed accessors is non-null for a given
			// link, and both are null when the port is neither an InPort nor an OutPort.
			get { return this.FunctionBlockPort as OutPort; }
		}
		#endregion

		#region Constructor, domain relationship, domain role ids
		
		/// <summary>
		/// GlobalReferenceLink domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xd90db083, 0x11e3, 0x4d48, 0xab, 0x61, 0x6a, 0x35, 0x6c, 0x4f, 0x0a, 0x41);

		/// <summary>
		/// FunctionBlockPort domain role id.
		/// </summary>
		public static readonly Guid FunctionBlockPortDomainRoleId = new Guid(0xe01429c6, 0xeb05, 0x4c80, 0x88, 0x2d, 0xc5, 0xbb, 0x7e, 0x20, 0x9a, 0xf8);

		/// <summary>
		/// FunctionBlockPortReference domain role id.
		/// </summary>
		public static readonly Guid FunctionBlockPortReferenceDomainRoleId = new Guid(0x4a952462, 0xbf57, 0x489e, 0xb9, 0x0e, 0x65, 0x77, 0x89, 0x5c, 0x66, 0x10);

		/// <summary>
		/// Initializes a new instance of <see cref="GlobalReferenceLink"/>.
		/// </summary>
		/// <param name="source">Source element for the <see cref="GlobalReferenceLink"/></param>
		/// <param name="target">Target element for the <see cref="GlobalReferenceLink"/></param>
		public GlobalReferenceLink(FunctionBlockPort source, FunctionBlockPortReference target)
            : base(source == null ? null : source.Partition, new RoleAssignment[] {
                new RoleAssignment(FunctionBlockPortDomainRoleId, source),
                new RoleAssignment(FunctionBlockPortReferenceDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref='GlobalReferenceLink'/> without attaching to a Partition.
		/// </summary>
        /// <param name="store">The context Store.</param>
		/// <param name="roleAssignments">List of domain roles to play, along with the linked element that will play each.</param>
        public GlobalReferenceLink(Store store, params RoleAssignment[] roleAssignments)
			: base(store == null ? null : store.DefaultPartitionForClass(DomainClassId), roleAssignments, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref='GlobalReferenceLink'/> without attaching to a Partition.
		/// </summary>
        /// <param name="store">The context Store.</param>
		/// <param name="roleAssignments">List of domain roles to play, along with the linked element that will play each.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
        public GlobalReferenceLink(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) 
			: base(store == null ? null : store.DefaultPartitionForClass(DomainClassId), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref='GlobalReferenceLink'/>.
		/// </summary>
		/// <param name="partition">Partition where the model element will be created.</param>
		/// <param name="roleAssignments">List of domain roles to play, along with the linked element that will play each.</param>
		public GlobalReferenceLink(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref='GlobalReferenceLink'/>.
		/// </summary>
		/// <param name="partition">Partition where the model element will be created.</param>
		/// <param name="roleAssignments">List of domain roles to play, along with the linked element that will play each.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
        public GlobalReferenceLink(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) 
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Domain role properties

		/// <summary>
		/// Domain role property for the <see cref="FunctionBlockPort"/> domain role
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPort.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPort.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="FunctionBlockPortReferences", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPort.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=Multiplicity.ZeroMany)]
		[DomainObjectId("e01429c6-eb05-4c80-882d-c5bb7e209af8")]
		public virtual FunctionBlockPort FunctionBlockPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast is direct, so a role player of another type would throw an
				// InvalidCastException. The domain role declares FunctionBlockPort, so the store
				// only holds that type here.
				return (FunctionBlockPort)DomainRoleInfo.GetRolePlayer(this, GlobalReferenceLink.FunctionBlockPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting the role player re-targets this existing link to another port instead of
				// creating a new link. It must run inside a store transaction, like any model
				// change.
				DomainRoleInfo.SetRolePlayer(this, GlobalReferenceLink.FunctionBlockPortDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the <see cref="FunctionBlockPort"/> that the given <see cref="FunctionBlockPortReference"/> is linked to.
		/// </summary>
		/// <param name="element"><see cref="FunctionBlockPortReference"/> instance to get the <see cref="FunctionBlockPort"/> for</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static FunctionBlockPort GetFunctionBlockPort(FunctionBlockPortReference element)
		{
			// The target role has multiplicity One, so at most one port is linked. If the
			// reference is not linked at all, this returns null.
			return DomainRoleInfo.GetLinkedElement(element, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId) as FunctionBlockPort;
		}
		
		/// <summary>
		/// Sets the given <see cref="FunctionBlockPort"/> instance as the link collection for the <see cref="FunctionBlockPort"/> FunctionBlockPortReferenceDomainRole.
		/// </summary>
		/// <param name="element"><see cref="FunctionBlockPortReference"/> instance to be added to the link collection</param>
		/// <param name="newFunctionBlockPort"><see cref="FunctionBlockPort"/> instance to be added</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetFunctionBlockPort(FunctionBlockPortReference element, FunctionBlockPort newFunctionBlockPort)
		{
			// Because the reference side allows only one port, this replaces any existing link
			// from the reference. It does not add a second link.
			DomainRoleInfo.SetLinkedElement(element, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId, newFunctionBlockPort);
		}

		/// <summary>
		/// Domain role property for the <see cref="FunctionBlockPortReference"/> domain role
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPortReference.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPortReference.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="FunctionBlockPort", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink/FunctionBlockPortReference.PropertyDisplayName", PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Multiplicity.One, PropagatesDelete=true)]
		[DomainObjectId("4a952462-bf57-489e-b90e-6577895c6610")]
		public virtual FunctionBlockPortReference FunctionBlockPortReference
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// On the target side, deleting the link also deletes this reference
				// (PropagatesDelete). The reference cannot exist without its port.
				return (FunctionBlockPortReference)DomainRoleInfo.GetRolePlayer(this, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moving a reference to another port goes through this setter. Copying the port
				// copies its references too, but copying a reference never copies its port.
				DomainRoleInfo.SetRolePlayer(this, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the links for <see cref="FunctionBlockPortReference"/> links for the <see cref="FunctionBlockPort"/> FunctionBlockPortReferenceDomainRole.
		/// </summary>
		/// <param name="element"><see cref="FunctionBlockPort"/> instance to get <see cref="FunctionBlockPortReference"/> instances for</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static LinkedElementCollection<FunctionBlockPortReference> GetFunctionBlockPortReferences(FunctionBlockPort element)
		{
			// The collection is live. Adding to it or removing from it creates or deletes
			// GlobalReferenceLink instances in the store, so it needs an open transaction.
			return GetRoleCollection<LinkedElementCollection<FunctionBlockPortReference>, FunctionBlockPortReference>(element, GlobalReferenceLink.FunctionBlockPortDomainRoleId);
		}
		
		/// <summary>
		/// Get all <see cref="GlobalReferenceLink"/> links that link to the given <see cref="FunctionBlockPort"/> domain model instance using the <see cref="FunctionBlockPort"/> role.
		/// </summary>
		/// <param name="functionBlockPortInstance">The related <see cref="FunctionBlockPort"/></param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<GlobalReferenceLink> GetLinksToFunctionBlockPortReferences(FunctionBlockPort functionBlockPortInstance)
		{
			// This is a read-only snapshot of the links taken at call time. It returns an empty
			// collection, not null, when the port has no references.
			return DomainRoleInfo.GetElementLinks<GlobalReferenceLink>(functionBlockPortInstance, GlobalReferenceLink.FunctionBlockPortDomainRoleId);
		}
		
		/// <summary>
		/// Get the single <see cref="GlobalReferenceLink"/> link that links the given <see cref="FunctionBlockPortReference"/> domain model instance to its <see cref="FunctionBlockPort"/>.
		/// </summary>
		/// <param name="functionBlockPortReferenceInstance">The related <see cref="FunctionBlockPortReference"/></param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static GlobalReferenceLink GetLinkToFunctionBlockPort(FunctionBlockPortReference functionBlockPortReferenceInstance)
		{
			// With multiplicity One on the reference role, the list holds zero or one entries. Any
			// entry after the first is ignored.
			IList<GlobalReferenceLink> links = DomainRoleInfo.GetElementLinks<GlobalReferenceLink>(functionBlockPortReferenceInstance, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId);
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}

        #endregion
		
		#region Static methods
		/// <summary>
		/// Get all <see cref="GlobalReferenceLink"/> links between a specific <see cref="FunctionBlockPort"/> domain model element and a specific <see cref="FunctionBlockPortReference"/> domain model element.
		/// </summary>
		/// <param name="source">The <see cref="FunctionBlockPort"/> instance playing the role associated with the navigation property on <see cref="FunctionBlockPort"/>.</param>
		/// <param name="target">The <see cref="FunctionBlockPortReference"/> instance playing the role associated with the navigation property on <see cref="FunctionBlockPortReference"/>.</param>
		/// <returns>A collection of links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<GlobalReferenceLink> GetLinks(FunctionBlockPort source, FunctionBlockPortReference target)
		{
			List<GlobalReferenceLink> linkList = new List<GlobalReferenceLink>();
			foreach (GlobalReferenceLink link in DomainRoleInfo.GetElementLinks<GlobalReferenceLink>(source, GlobalReferenceLink.FunctionBlockPortDomainRoleId))
			{
				// The comparison is called on target, so a null target throws a
				// NullReferenceException. Links whose reference is missing are simply skipped.
				if (target.Equals(link.FunctionBlockPortReference))
				{
					linkList.Add(link);
				}
			}
			// The list can hold more than one entry, because the relationship does not forbid
			// duplicate links between the same pair.
			return linkList.AsReadOnly();
		}
		
		/// <summary>
		/// Get a particular <see cref="GlobalReferenceLink"/> for the given role assignments.
		/// </summary>
		/// <param name="source">The <see cref="FunctionBlockPort"/> instance playing the role associated with the navigation property on <see cref="FunctionBlockPort"/>.</param>
		/// <param name="target">The <see cref="FunctionBlockPortReference"/> instance playing the role associated with the navigation property on <see cref="FunctionBlockPortReference"/>.</param>
		/// <returns>A <see cref="GlobalReferenceLink"/> or null if link could not be found.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static GlobalReferenceLink GetLink(FunctionBlockPort source, FunctionBlockPortReference target)
		{
			foreach (GlobalReferenceLink link in DomainRoleInfo.GetElementLinks<GlobalReferenceLink>(source, GlobalReferenceLink.FunctionBlockPortDomainRoleId))
			{
				// This returns the first match in store order. If duplicates exist, the rest are
				// not reported; use GetLinks to see them all.
				if (target.Equals(link.FunctionBlockPortReference))
				{
					return link;
				}
			}
			return null;
		}
		#endregion
	}
}
