// Stand-in for the DSL Tools modeling framework (not served by any registry): the domain model of
// the design surface (shapes, links, diagrams and their relationships), registered like a generated one.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>
	/// Registers the diagram layer's domain model in a store under a fixed id and declares it
	/// dependent on the core model. It lists the shape, link and relationship classes, one custom
	/// bounds rule, five domain properties with their handlers, and both roles of each
	/// relationship. A copy closure request gets the copy filter, every other closure type gets the
	/// delete filter, and the root elements are ignored.
	/// </summary>
	[DependsOnDomainModel(typeof(CoreDomainModel))]
	[DomainObjectId("b6cb63ae-03a8-45bf-86a4-219d9e7f84dd")]
	public sealed class CoreDesignSurfaceDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("b6cb63ae-03a8-45bf-86a4-219d9e7f84dd");

		public CoreDesignSurfaceDomainModel(Store store) : base(store, DomainModelId)
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[]
			{
				typeof(PresentationElement),
				typeof(ShapeElement),
				typeof(NodeShape),
				typeof(ImageShape),
				typeof(GeometryShape),
				typeof(Compartment),
				typeof(SwimlaneShape),
				typeof(Port),
				typeof(DecoratorHostShape),
				typeof(Diagram),
				typeof(LinkShape),
				typeof(BinaryLinkShape),
				typeof(PresentationViewsSubject),
				typeof(ParentShapeContainsNestedChildShapes),
				typeof(ParentShapeHasRelativeChildShapes),
				typeof(LinkConnectsFromNode),
				typeof(LinkConnectsToNode),
			};
		}

		protected override Type[] GetCustomDomainModelTypes()
		{
			return new Type[] { typeof(NodeShape.AbsoluteBoundsChangedRule) };
		}

		protected override DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			return new DomainMemberInfo[]
			{
				new DomainMemberInfo(typeof(NodeShape), "AbsoluteBounds", NodeShape.AbsoluteBoundsDomainPropertyId, typeof(NodeShape.AbsoluteBoundsPropertyHandler)),
				new DomainMemberInfo(typeof(NodeShape), "IsExpanded", NodeShape.IsExpandedDomainPropertyId, typeof(NodeShape.IsExpandedPropertyHandler)),
				new DomainMemberInfo(typeof(LinkShape), "EdgePoints", LinkShape.EdgePointsDomainPropertyId, typeof(LinkShape.EdgePointsPropertyHandler)),
				new DomainMemberInfo(typeof(LinkShape), "ManuallyRouted", LinkShape.ManuallyRoutedDomainPropertyId, typeof(LinkShape.ManuallyRoutedPropertyHandler)),
				new DomainMemberInfo(typeof(Diagram), "Name", Diagram.NameDomainPropertyId, typeof(Diagram.NamePropertyHandler)),
			};
		}

		protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			return new DomainRolePlayerInfo[]
			{
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "ParentShape", ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "NestedChildShapes", ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeHasRelativeChildShapes), "ParentShape", ParentShapeHasRelativeChildShapes.ParentShapeDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeHasRelativeChildShapes), "RelativeChildShapes", ParentShapeHasRelativeChildShapes.RelativeChildShapesDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsFromNode), "Node", LinkConnectsFromNode.NodeDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsFromNode), "Link", LinkConnectsFromNode.LinkDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsToNode), "Node", LinkConnectsToNode.NodeDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsToNode), "Link", LinkConnectsToNode.LinkDomainRoleId),
			};
		}

		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			return type == ClosureType.CopyClosure ? (IElementVisitorFilter)new CoreDesignSurfaceCopyClosure() : new CoreDesignSurfaceDeleteClosure();
		}
	}
}
