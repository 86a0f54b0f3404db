// Stand-in for the DSL Tools modeling framework (not served by any registry): link shapes, their
// ends and their route (edge points, a domain property so rules, undo and serialization see it).
using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace Microsoft.VisualStudio.Modeling.Diagrams.GraphObject
{
	public enum VGRoutingStyle
	{
		VGRouteNone = 0,
		VGRouteStraight = 1,
		VGRouteRectilinear = 2,
		VGRouteOrgChartNS = 3,
		VGRouteTreeNS = 4,
		VGRouteNetwork = 5,
	}
}

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("310e667d-1c4d-4d5c-bf44-3aff9460ec81")]
	public abstract class LinkShape : ShapeElement
	{
		/// <summary>The arrow heads and their sizes at the two ends, and whether the link is drawn as a curve.</summary>
		public LinkDecorator DecoratorFrom { get; set; }
		public LinkDecorator DecoratorTo { get; set; }
		public SizeD DecoratorFromSize { get; set; }
		public SizeD DecoratorToSize { get; set; }
		public bool DecoratorsCurved { get; set; }

		protected void SetDecorators(LinkDecorator decoratorFrom, SizeD fromSize, LinkDecorator decoratorTo, SizeD toSize, bool curved)
		{
			this.DecoratorFrom = decoratorFrom;
			this.DecoratorFromSize = fromSize;
			this.DecoratorTo = decoratorTo;
			this.DecoratorToSize = toSize;
			this.DecoratorsCurved = curved;
		}

		public static new readonly Guid DomainClassId = new Guid("310e667d-1c4d-4d5c-bf44-3aff9460ec81");
		public static readonly Guid EdgePointsDomainPropertyId = new Guid("fcdccbae-662c-4196-ba0e-9b08748c0376");
		public static readonly Guid ManuallyRoutedDomainPropertyId = new Guid("b674bb07-2e0d-44d6-a647-d8129c4c6fe4");

		private EdgePointCollection edgePointsPropertyStorage = new EdgePointCollection();
		private bool manuallyRoutedPropertyStorage;

		protected LinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The route, from the source end to the target end, in diagram coordinates.</summary>
		[DomainObjectId("fcdccbae-662c-4196-ba0e-9b08748c0376")]
		public EdgePointCollection EdgePoints
		{
			get { return this.edgePointsPropertyStorage; }
			set { EdgePointsPropertyHandler.Instance.SetValue(this, value ?? new EdgePointCollection()); }
		}

		[DomainObjectId("b674bb07-2e0d-44d6-a647-d8129c4c6fe4")]
		public bool ManuallyRouted
		{
			get { return this.manuallyRoutedPropertyStorage; }
			set { ManuallyRoutedPropertyHandler.Instance.SetValue(this, value); }
		}

		public NodeShape FromShape
		{
			get { return DomainRoleInfo.GetLinkedElement(this, LinkConnectsFromNode.LinkDomainRoleId) as NodeShape; }
			set { DomainRoleInfo.SetLinkedElement(this, LinkConnectsFromNode.LinkDomainRoleId, value); }
		}

		public NodeShape ToShape
		{
			get { return DomainRoleInfo.GetLinkedElement(this, LinkConnectsToNode.LinkDomainRoleId) as NodeShape; }
			set { DomainRoleInfo.SetLinkedElement(this, LinkConnectsToNode.LinkDomainRoleId, value); }
		}

		public PointD FromEndPoint
		{
			get { return this.EdgePoints.Count > 0 ? this.EdgePoints[0].Point : PointD.Empty; }
		}

		public PointD ToEndPoint
		{
			get { return this.EdgePoints.Count > 0 ? this.EdgePoints[this.EdgePoints.Count - 1].Point : PointD.Empty; }
		}

		protected virtual VGRoutingStyle DefaultRoutingStyle
		{
			get { return VGRoutingStyle.VGRouteStraight; }
		}

		/// <summary>The box around the route.</summary>
		public override RectangleD AbsoluteBounds
		{
			get
			{
				if (this.EdgePoints.Count == 0)
				{
					return RectangleD.Empty;
				}
				double left = this.EdgePoints.Min(p => p.Point.X);
				double top = this.EdgePoints.Min(p => p.Point.Y);
				double right = this.EdgePoints.Max(p => p.Point.X);
				double bottom = this.EdgePoints.Max(p => p.Point.Y);
				return RectangleD.FromLTRB(left, top, right, bottom);
			}
			set
			{
				RectangleD old = this.AbsoluteBounds;
				this.OffsetRoute(value.X - old.X, value.Y - old.Y);
			}
		}

		/// <summary>Stores a route as it is (read from a file or kept from an earlier layout).</summary>
		public void SetEdgePointsValue(EdgePointCollection edgePoints)
		{
			this.EdgePoints = new EdgePointCollection(edgePoints);
		}

		internal void OffsetRoute(double dx, double dy)
		{
			if (dx == 0 && dy == 0)
			{
				return;
			}
			EdgePointCollection moved = new EdgePointCollection();
			foreach (EdgePoint point in this.EdgePoints)
			{
				moved.Add(new EdgePoint(point.Point.X + dx, point.Point.Y + dy, point.Flag));
			}
			this.EdgePoints = moved;
		}

		/// <summary>Routes the link from its source shape to its target shape: a straight line between
		/// the points where the line joining their centers leaves each shape, or, in the rectilinear
		/// style, horizontal and vertical runs meeting halfway between the two ends.</summary>
		public void RecalculateRoute()
		{
			NodeShape from = this.FromShape;
			NodeShape to = this.ToShape;
			if (from == null || to == null)
			{
				return;
			}
			RectangleD fromBounds = from.AbsoluteBounds;
			RectangleD toBounds = to.AbsoluteBounds;
			PointD start = from.GetConnectionPoint(this, toBounds.Center) ?? ClipToBounds(fromBounds, toBounds.Center);
			PointD end = to.GetConnectionPoint(this, fromBounds.Center) ?? ClipToBounds(toBounds, fromBounds.Center);
			EdgePointCollection route = new EdgePointCollection();
			route.Add(new EdgePoint(start));
			if (this.DefaultRoutingStyle == VGRoutingStyle.VGRouteRectilinear && start.X != end.X && start.Y != end.Y)
			{
				double middle = (start.X + end.X) / 2;
				route.Add(new EdgePoint(middle, start.Y));
				route.Add(new EdgePoint(middle, end.Y));
			}
			route.Add(new EdgePoint(end));
			this.EdgePoints = route;
		}

		/// <summary>The point where the line from the center of <paramref name="bounds"/> towards <paramref name="toward"/> crosses its border.</summary>
		private static PointD ClipToBounds(RectangleD bounds, PointD toward)
		{
			PointD center = bounds.Center;
			double dx = toward.X - center.X;
			double dy = toward.Y - center.Y;
			if ((dx == 0 && dy == 0) || bounds.Width <= 0 || bounds.Height <= 0)
			{
				return center;
			}
			double scaleX = dx != 0 ? (bounds.Width / 2) / Math.Abs(dx) : double.MaxValue;
			double scaleY = dy != 0 ? (bounds.Height / 2) / Math.Abs(dy) : double.MaxValue;
			double scale = Math.Min(1, Math.Min(scaleX, scaleY));
			return new PointD(center.X + dx * scale, center.Y + dy * scale);
		}

		internal sealed class EdgePointsPropertyHandler : DomainPropertyValueHandler<LinkShape, EdgePointCollection>
		{
			public static readonly EdgePointsPropertyHandler Instance = new EdgePointsPropertyHandler();

			private EdgePointsPropertyHandler()
			{
			}

			public override Guid DomainPropertyId
			{
				get { return EdgePointsDomainPropertyId; }
			}

			public override EdgePointCollection GetValue(LinkShape element)
			{
				return element.edgePointsPropertyStorage;
			}

			public override void SetValue(LinkShape element, EdgePointCollection newValue)
			{
				EdgePointCollection oldValue = element.edgePointsPropertyStorage;
				if (!ReferenceEquals(newValue, oldValue))
				{
					this.ValueChanging(element, oldValue, newValue);
					element.edgePointsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		internal sealed class ManuallyRoutedPropertyHandler : DomainPropertyValueHandler<LinkShape, bool>
		{
			public static readonly ManuallyRoutedPropertyHandler Instance = new ManuallyRoutedPropertyHandler();

			private ManuallyRoutedPropertyHandler()
			{
			}

			public override Guid DomainPropertyId
			{
				get { return ManuallyRoutedDomainPropertyId; }
			}

			public override bool GetValue(LinkShape element)
			{
				return element.manuallyRoutedPropertyStorage;
			}

			public override void SetValue(LinkShape element, bool newValue)
			{
				bool oldValue = element.manuallyRoutedPropertyStorage;
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.manuallyRoutedPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}

	/// <summary>A link shape with one source and one target node.</summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("c0fb5c5b-5e8e-4560-b9a0-a905d825cc6e")]
	public abstract class BinaryLinkShape : LinkShape
	{
		public static new readonly Guid DomainClassId = new Guid("c0fb5c5b-5e8e-4560-b9a0-a905d825cc6e");

		protected BinaryLinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>Joins the link to its two end shapes and routes it between them.</summary>
		public void Connect(NodeShape fromShape, NodeShape toShape)
		{
			if (this.FromShape != fromShape)
			{
				this.FromShape = fromShape;
			}
			if (this.ToShape != toShape)
			{
				this.ToShape = toShape;
			}
			if (!this.ManuallyRouted || this.EdgePoints.Count == 0)
			{
				this.RecalculateRoute();
			}
		}
	}

	/// <summary>An arrow head at an end of a link.</summary>
	public class LinkDecorator
	{
		private readonly string name;
		protected LinkDecorator(string name) { this.name = name; }
		public override string ToString() { return this.name; }

		public static readonly LinkDecorator DecoratorEmptyArrow = new LinkDecorator("EmptyArrow");
		public static readonly LinkDecorator DecoratorFilledArrow = new LinkDecorator("FilledArrow");
	}
}
