// Stand-in for the DSL Tools modeling framework (not served by any registry): node shapes with
// stored absolute bounds (a domain property, so rules, undo and serialization see it) and the
// node kinds built on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("361822b3-6bca-469e-8e7d-fc61955847fd")]
	public abstract class NodeShape : ShapeElement
	{
		public static new readonly Guid DomainClassId = new Guid("361822b3-6bca-469e-8e7d-fc61955847fd");
		public static readonly Guid AbsoluteBoundsDomainPropertyId = new Guid("de181fd3-14dd-4b27-bbed-988dfdb40408");
		public static readonly Guid IsExpandedDomainPropertyId = new Guid("0e7a957e-ced9-4b3c-aa36-8e9766b49b30");

		private RectangleD absoluteBoundsPropertyStorage;
		private bool isExpandedPropertyStorage = true;

		protected NodeShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		[DomainObjectId("de181fd3-14dd-4b27-bbed-988dfdb40408")]
		public override RectangleD AbsoluteBounds
		{
			get { return this.absoluteBoundsPropertyStorage; }
			set
			{
				RectangleD old = this.absoluteBoundsPropertyStorage;
				if (old == value)
				{
					return;
				}
				AbsoluteBoundsPropertyHandler.Instance.SetValue(this, value);
				this.MoveChildren(value.X - old.X, value.Y - old.Y);
				this.RerouteLinks();
			}
		}

		[DomainObjectId("0e7a957e-ced9-4b3c-aa36-8e9766b49b30")]
		public bool IsExpanded
		{
			get { return this.isExpandedPropertyStorage; }
			set { IsExpandedPropertyHandler.Instance.SetValue(this, value); }
		}

		public virtual bool CanExpandAndCollapse
		{
			get { return false; }
		}

		/// <summary>The link shapes whose source end is this node.</summary>
		public LinkedElementCollection<LinkShape> FromRoleLinkShapes
		{
			get { return ModelElement.GetRoleCollection<LinkedElementCollection<LinkShape>, LinkShape>(this, LinkConnectsFromNode.NodeDomainRoleId); }
		}

		/// <summary>The link shapes whose target end is this node.</summary>
		public LinkedElementCollection<LinkShape> ToRoleLinkShapes
		{
			get { return ModelElement.GetRoleCollection<LinkedElementCollection<LinkShape>, LinkShape>(this, LinkConnectsToNode.NodeDomainRoleId); }
		}

		/// <summary>Recomputes the route of the links ending at this node (and not routed by hand).</summary>
		private void RerouteLinks()
		{
			foreach (LinkShape link in this.FromRoleLinkShapes.Concat(this.ToRoleLinkShapes).ToList())
			{
				if (!link.ManuallyRouted)
				{
					link.RecalculateRoute();
				}
			}
		}

		/// <summary>
		/// Tells a shape its bounds changed when the transaction that moved it commits, so shapes
		/// moved one after another (a layout) see their siblings in their new places.
		/// </summary>
		[RuleOn(typeof(NodeShape), FireTime = TimeToFire.LocalCommit)]
		internal sealed class AbsoluteBoundsChangedRule : ChangeRule
		{
			public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
			{
				if (e.DomainProperty.Id == AbsoluteBoundsDomainPropertyId)
				{
					((NodeShape)e.ModelElement).OnAbsoluteBoundsChanged(new AbsoluteBoundsChangedEventArgs((NodeShape)e.ModelElement, (RectangleD)e.OldValue, (RectangleD)e.NewValue));
				}
			}
		}

		internal sealed class AbsoluteBoundsPropertyHandler : DomainPropertyValueHandler<NodeShape, RectangleD>
		{
			public static readonly AbsoluteBoundsPropertyHandler Instance = new AbsoluteBoundsPropertyHandler();

			private AbsoluteBoundsPropertyHandler()
			{
			}

			public override Guid DomainPropertyId
			{
				get { return AbsoluteBoundsDomainPropertyId; }
			}

			public override RectangleD GetValue(NodeShape element)
			{
				return element.absoluteBoundsPropertyStorage;
			}

			public override void SetValue(NodeShape element, RectangleD newValue)
			{
				RectangleD oldValue = element.absoluteBoundsPropertyStorage;
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.absoluteBoundsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		internal sealed class IsExpandedPropertyHandler : DomainPropertyValueHandler<NodeShape, bool>
		{
			public static readonly IsExpandedPropertyHandler Instance = new IsExpandedPropertyHandler();

			private IsExpandedPropertyHandler()
			{
			}

			public override Guid DomainPropertyId
			{
				get { return IsExpandedDomainPropertyId; }
			}

			public override bool GetValue(NodeShape element)
			{
				return element.isExpandedPropertyStorage;
			}

			public override void SetValue(NodeShape element, bool newValue)
			{
				bool oldValue = element.isExpandedPropertyStorage;
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.isExpandedPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}

	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("ee4ecfc9-5cd8-4158-a847-46b72591b168")]
	public abstract class ImageShape : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("ee4ecfc9-5cd8-4158-a847-46b72591b168");

		protected ImageShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("2c258e4d-cbee-42cb-9839-0f5faea1c7b1")]
	public abstract class GeometryShape : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("2c258e4d-cbee-42cb-9839-0f5faea1c7b1");

		protected GeometryShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	/// <summary>A part of a compartment shape; connections made on it go to the shape holding it.</summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("54b792e6-1cca-4c58-b4bd-debfcce3f824")]
	public abstract class Compartment : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("54b792e6-1cca-4c58-b4bd-debfcce3f824");

		protected Compartment(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	public enum SwimlaneAlignment
	{
		Horizontal = 0,
		Vertical = 1,
	}

	/// <summary>A lane of the diagram; the shapes of the lane's elements nest in it.</summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("82918219-41a7-4401-a124-c94d59583392")]
	public abstract class SwimlaneShape : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("82918219-41a7-4401-a124-c94d59583392");

		protected SwimlaneShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public virtual SwimlaneAlignment Alignment
		{
			get { return SwimlaneAlignment.Horizontal; }
		}

		public virtual bool ForwardDragDropToParent
		{
			get { return false; }
		}

		public override bool ShouldAutoPlaceChildShapes
		{
			get { return false; }
		}
	}

	/// <summary>A shape placed on the edge of its parent (a relative child).</summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("d63bcf1a-80b5-460d-b340-d7ca91eee457")]
	public abstract class Port : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("d63bcf1a-80b5-460d-b340-d7ca91eee457");

		protected Port(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	/// <summary>The shape hosting a decorator drawn outside its owner.</summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("dbf4e1ff-8756-40e0-b8ce-12c960154e1e")]
	public class DecoratorHostShape : NodeShape
	{
		public static new readonly Guid DomainClassId = new Guid("dbf4e1ff-8756-40e0-b8ce-12c960154e1e");

		public DecoratorHostShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The decorator this shape hosts.</summary>
		public Decorator Decorator { get; set; }
	}
}
