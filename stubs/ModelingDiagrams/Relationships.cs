// Stand-in for the DSL Tools modeling framework (not served by any registry): the relationships
// that tie presentation to model (subject), shapes to their parent shapes, and links to their ends.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A model element (subject) and the presentation elements that show it.</summary>
	[DomainRelationship(IsEmbedding = false)]
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("1b8ca66b-8141-49a9-a73d-4092eb6793fa")]
	public sealed class PresentationViewsSubject : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("1b8ca66b-8141-49a9-a73d-4092eb6793fa");
		public static readonly Guid SubjectDomainRoleId = new Guid("a5a322be-1772-42bf-a8a7-78e8d4ba9a3d");
		public static readonly Guid PresentationDomainRoleId = new Guid("60cf0c90-4bcf-494f-a389-93abea9d7514");

		public PresentationViewsSubject(ModelElement subject, PresentationElement presentation)
			: this(presentation.Partition, new[] { new RoleAssignment(SubjectDomainRoleId, subject), new RoleAssignment(PresentationDomainRoleId, presentation) }, null)
		{
		}

		public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", PropagatesDelete = false, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("a5a322be-1772-42bf-a8a7-78e8d4ba9a3d")]
		public ModelElement Subject
		{
			get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, SubjectDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("60cf0c90-4bcf-494f-a389-93abea9d7514")]
		public PresentationElement Presentation
		{
			get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, PresentationDomainRoleId, value); }
		}

		public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
		{
			return ModelElement.GetRoleCollection<LinkedElementCollection<PresentationElement>, PresentationElement>(element, SubjectDomainRoleId);
		}

		public static ModelElement GetSubject(PresentationElement element)
		{
			return DomainRoleInfo.GetLinkedElement(element, PresentationDomainRoleId);
		}

		public static void SetSubject(PresentationElement element, ModelElement subject)
		{
			DomainRoleInfo.SetLinkedElement(element, PresentationDomainRoleId, subject);
		}

		public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
		{
			return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
		}

		public static PresentationViewsSubject GetLinkToSubject(PresentationElement presentation)
		{
			IList<PresentationViewsSubject> links = DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(presentation, PresentationDomainRoleId);
			return links.Count == 0 ? null : links[0];
		}
	}

	/// <summary>A shape and the shapes nested inside it (embedding: the children go with the parent).</summary>
	[DomainRelationship(IsEmbedding = true)]
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("21b784ad-197d-43e1-9dd5-fe69140d11fd")]
	public sealed class ParentShapeContainsNestedChildShapes : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("21b784ad-197d-43e1-9dd5-fe69140d11fd");
		public static readonly Guid ParentShapeDomainRoleId = new Guid("10bfd442-683d-48c4-8e09-12f7d42aa066");
		public static readonly Guid NestedChildShapesDomainRoleId = new Guid("06b3000b-dc82-4f49-aba2-3c49588b08c1");

		public ParentShapeContainsNestedChildShapes(ShapeElement parentShape, ShapeElement nestedChildShape)
			: this(parentShape.Partition, new[] { new RoleAssignment(ParentShapeDomainRoleId, parentShape), new RoleAssignment(NestedChildShapesDomainRoleId, nestedChildShape) }, null)
		{
		}

		public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", PropagatesDelete = false, PropagatesCopy = PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("10bfd442-683d-48c4-8e09-12f7d42aa066")]
		public ShapeElement ParentShape
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, ParentShapeDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("06b3000b-dc82-4f49-aba2-3c49588b08c1")]
		public ShapeElement NestedChildShapes
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, NestedChildShapesDomainRoleId, value); }
		}
	}

	/// <summary>A shape and the shapes placed relative to it outside the nesting (ports on a block).</summary>
	[DomainRelationship(IsEmbedding = true)]
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("6ceea61d-8c85-402f-b651-b18c23ff537f")]
	public sealed class ParentShapeHasRelativeChildShapes : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("6ceea61d-8c85-402f-b651-b18c23ff537f");
		public static readonly Guid ParentShapeDomainRoleId = new Guid("2dc1f579-e21b-4e5b-9a6b-de76c4b024ab");
		public static readonly Guid RelativeChildShapesDomainRoleId = new Guid("d2c46c0f-5f4b-4125-a2fe-322d47cc4935");

		public ParentShapeHasRelativeChildShapes(ShapeElement parentShape, ShapeElement relativeChildShape)
			: this(parentShape.Partition, new[] { new RoleAssignment(ParentShapeDomainRoleId, parentShape), new RoleAssignment(RelativeChildShapesDomainRoleId, relativeChildShape) }, null)
		{
		}

		public ParentShapeHasRelativeChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "RelativeChildShapes", PropagatesDelete = false, PropagatesCopy = PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("2dc1f579-e21b-4e5b-9a6b-de76c4b024ab")]
		public ShapeElement ParentShape
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, ParentShapeDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("d2c46c0f-5f4b-4125-a2fe-322d47cc4935")]
		public ShapeElement RelativeChildShapes
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, RelativeChildShapesDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, RelativeChildShapesDomainRoleId, value); }
		}
	}

	/// <summary>A link shape and the node shape at its source end (the link goes when the node goes).</summary>
	[DomainRelationship(IsEmbedding = false)]
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("025dfd6a-d9ed-4c3f-9b24-8935c12ee80b")]
	public sealed class LinkConnectsFromNode : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("025dfd6a-d9ed-4c3f-9b24-8935c12ee80b");
		public static readonly Guid NodeDomainRoleId = new Guid("319daae7-bc80-4812-8bef-1bab20c7b53a");
		public static readonly Guid LinkDomainRoleId = new Guid("57c862c0-2623-42ff-99b5-34a07a3bbe8a");

		public LinkConnectsFromNode(NodeShape node, LinkShape link)
			: this(link.Partition, new[] { new RoleAssignment(NodeDomainRoleId, node), new RoleAssignment(LinkDomainRoleId, link) }, null)
		{
		}

		public LinkConnectsFromNode(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "FromRoleLinkShapes", PropagatesDelete = false, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("319daae7-bc80-4812-8bef-1bab20c7b53a")]
		public NodeShape Node
		{
			get { return (NodeShape)DomainRoleInfo.GetRolePlayer(this, NodeDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, NodeDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "FromShape", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("57c862c0-2623-42ff-99b5-34a07a3bbe8a")]
		public LinkShape Link
		{
			get { return (LinkShape)DomainRoleInfo.GetRolePlayer(this, LinkDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, LinkDomainRoleId, value); }
		}
	}

	/// <summary>A link shape and the node shape at its target end (the link goes when the node goes).</summary>
	[DomainRelationship(IsEmbedding = false)]
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("e3808f80-f8c6-4289-ad90-e209a489c7f5")]
	public sealed class LinkConnectsToNode : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("e3808f80-f8c6-4289-ad90-e209a489c7f5");
		public static readonly Guid NodeDomainRoleId = new Guid("61d05772-7f9f-4a45-8cdf-7b55026ed21d");
		public static readonly Guid LinkDomainRoleId = new Guid("975689bd-baa4-4da7-a040-e3cacd68ef11");

		public LinkConnectsToNode(NodeShape node, LinkShape link)
			: this(link.Partition, new[] { new RoleAssignment(NodeDomainRoleId, node), new RoleAssignment(LinkDomainRoleId, link) }, null)
		{
		}

		public LinkConnectsToNode(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "ToRoleLinkShapes", PropagatesDelete = false, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("61d05772-7f9f-4a45-8cdf-7b55026ed21d")]
		public NodeShape Node
		{
			get { return (NodeShape)DomainRoleInfo.GetRolePlayer(this, NodeDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, NodeDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "ToShape", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("975689bd-baa4-4da7-a040-e3cacd68ef11")]
		public LinkShape Link
		{
			get { return (LinkShape)DomainRoleInfo.GetRolePlayer(this, LinkDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, LinkDomainRoleId, value); }
		}
	}
}
