// Stand-in for the DSL Tools modeling framework (not served by any registry): shapes, their
// nesting, geometry, fields, decorators and styles, and the view fixup that makes shapes for new
// model elements. Painting and mouse handling do nothing here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>What a bounds fixup pass is running for.</summary>
	public enum BoundsFixupState
	{
		Invalid = 0,
		ViewFixup = 1,
		NotInTransaction = 2,
		InTransaction = 3,
	}

	/// <summary>Gives the bounds a shape may take (ports snapping to their block, for example).</summary>
	public abstract class BoundsRules
	{
		/// <summary>Returns the bounds (relative to the parent shape) the shape takes instead of <paramref name="proposedBounds"/>.</summary>
		public abstract RectangleD GetCompliantBounds(ShapeElement shape, RectangleD proposedBounds);
	}

	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("a77ba506-bc91-490c-ad88-ec77d82ac372")]
	public abstract class ShapeElement : PresentationElement
	{
		public static new readonly Guid DomainClassId = new Guid("a77ba506-bc91-490c-ad88-ec77d82ac372");

		private StyleSet styleSet;

		protected ShapeElement(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			this.OnInitialize();
		}

		#region Nesting

		/// <summary>The shape holding this one, as nested or as relative child.</summary>
		/// <summary>The item of the first nested child shape (or, with <paramref name="includeSelf"/>, of this shape where it has none).</summary>
		public DiagramItem FindFirstChild(bool includeSelf)
		{
			ShapeElement child = this.NestedChildShapes.FirstOrDefault();
			return child != null ? new DiagramItem(child) : (includeSelf ? new DiagramItem(this) : null);
		}

		public ShapeElement ParentShape
		{
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId) as ShapeElement
					?? DomainRoleInfo.GetLinkedElement(this, ParentShapeHasRelativeChildShapes.RelativeChildShapesDomainRoleId) as ShapeElement;
			}
			set
			{
				DomainRoleInfo.SetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId, value);
			}
		}

		public LinkedElementCollection<ShapeElement> NestedChildShapes
		{
			get { return ModelElement.GetRoleCollection<LinkedElementCollection<ShapeElement>, ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId); }
		}

		public LinkedElementCollection<ShapeElement> RelativeChildShapes
		{
			get { return ModelElement.GetRoleCollection<LinkedElementCollection<ShapeElement>, ShapeElement>(this, ParentShapeHasRelativeChildShapes.ParentShapeDomainRoleId); }
		}

		/// <summary>The diagram this shape is drawn on (walking up the parents).</summary>
		public virtual Diagram Diagram
		{
			get
			{
				for (ShapeElement shape = this; shape != null; shape = shape.ParentShape)
				{
					Diagram diagram = shape as Diagram;
					if (diagram != null)
					{
						return diagram;
					}
				}
				return null;
			}
		}

		public bool IsNestedChild
		{
			get { return DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId) != null; }
		}

		public bool IsRelativeChild
		{
			get { return DomainRoleInfo.GetLinkedElement(this, ParentShapeHasRelativeChildShapes.RelativeChildShapesDomainRoleId) != null; }
		}

		#endregion

		#region Geometry

		/// <summary>Bounds in diagram coordinates.</summary>
		public virtual RectangleD AbsoluteBounds
		{
			get { return RectangleD.Empty; }
			set { }
		}

		/// <summary>Bounds relative to the parent shape.</summary>
		public virtual RectangleD Bounds
		{
			get
			{
				RectangleD bounds = this.AbsoluteBounds;
				ShapeElement parent = this.ParentShape;
				if (parent != null)
				{
					PointD origin = parent.AbsoluteBounds.Location;
					bounds.Offset(-origin.X, -origin.Y);
				}
				return bounds;
			}
			set
			{
				RectangleD bounds = value;
				ShapeElement parent = this.ParentShape;
				if (parent != null)
				{
					PointD origin = parent.AbsoluteBounds.Location;
					bounds.Offset(origin.X, origin.Y);
				}
				this.AbsoluteBounds = bounds;
			}
		}

		public PointD Location
		{
			get { return this.Bounds.Location; }
			set { this.Bounds = new RectangleD(value, this.Size); }
		}

		public PointD AbsoluteLocation
		{
			get { return this.AbsoluteBounds.Location; }
		}

		public virtual SizeD Size
		{
			get { return this.AbsoluteBounds.Size; }
			set
			{
				RectangleD bounds = this.AbsoluteBounds;
				this.AbsoluteBounds = new RectangleD(bounds.Location, value);
			}
		}

		public virtual SizeD DefaultSize
		{
			get { return new SizeD(1, 1); }
		}

		public virtual SizeD MinimumSize
		{
			get { return SizeD.Empty; }
		}

		public PointD AbsoluteCenter
		{
			get { return this.AbsoluteBounds.Center; }
		}

		/// <summary>The rules that correct the bounds of this shape; null when any bounds are fine.</summary>
		public virtual BoundsRules BoundsRules
		{
			get { return null; }
		}

		/// <summary>Offsets the shapes nested in or relative to this one, so they keep their place when it moves.</summary>
		protected void MoveChildren(double dx, double dy)
		{
			if (dx == 0 && dy == 0)
			{
				return;
			}
			// Link routes are offset first: links not routed by hand are routed again when their ends move below.
			foreach (ShapeElement child in this.NestedChildShapes.Concat(this.RelativeChildShapes).OrderBy(c => c is LinkShape ? 0 : 1).ToList())
			{
				if (child is LinkShape)
				{
					((LinkShape)child).OffsetRoute(dx, dy);
					continue;
				}
				RectangleD bounds = child.AbsoluteBounds;
				bounds.Offset(dx, dy);
				child.AbsoluteBounds = bounds;
			}
		}

		/// <summary>Applies the shape's bounds rules to its current bounds.</summary>
		internal void ApplyBoundsRules()
		{
			BoundsRules rules = this.BoundsRules;
			if (rules != null && this.ParentShape != null)
			{
				RectangleD proposed = this.Bounds;
				RectangleD compliant = rules.GetCompliantBounds(this, proposed);
				if (compliant != proposed)
				{
					this.Bounds = compliant;
				}
			}
		}

		public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
		}

		public virtual void OnAbsoluteBoundsChanged(AbsoluteBoundsChangedEventArgs e)
		{
		}

		public virtual bool ShouldReparentOnMove()
		{
			return false;
		}

		/// <summary>The shape's box in its parent: where it lies among its siblings, and its size.</summary>
		public RectangleD BoundingBox
		{
			get { return this.Bounds; }
		}

		/// <summary>Called when a property shown by one of the shape's fields changed.</summary>
		public virtual void OnAssociatedPropertyChanged(PropertyChangedEventArgs e) { }

		public RectangleD AbsoluteBoundingBox
		{
			get { return this.AbsoluteBounds; }
		}

		#endregion

		#region Connection points

		private List<PointD> connectionPoints;

		/// <summary>Whether links end at the points this shape makes in <see cref="EnsureConnectionPoints"/> rather than on its border.</summary>
		public virtual bool HasConnectionPoints
		{
			get { return false; }
		}

		/// <summary>Makes the points (diagram coordinates) where <paramref name="link"/> may end, through <see cref="CreateConnectionPoint"/>.</summary>
		public virtual void EnsureConnectionPoints(LinkShape link)
		{
		}

		public void CreateConnectionPoint(PointD point)
		{
			this.connectionPoints.Add(point);
		}

		/// <summary>The connection points the shape has made.</summary>
		public IList<ConnectionPoint> ConnectionPoints
		{
			get { return this.connectionPoints.Select(p => new ConnectionPoint(p)).ToList().AsReadOnly(); }
		}

		/// <summary>The bounds a view scrolls to when the shape is to be made visible.</summary>
		public virtual RectangleD AbsoluteBoundingBoxToEnsureVisible
		{
			get { return this.AbsoluteBoundingBox; }
		}

		/// <summary>The connection point of this shape nearest to <paramref name="toward"/>, or null when it has none.</summary>
		internal PointD? GetConnectionPoint(LinkShape link, PointD toward)
		{
			if (!this.HasConnectionPoints)
			{
				return null;
			}
			this.connectionPoints = new List<PointD>();
			this.EnsureConnectionPoints(link);
			List<PointD> points = this.connectionPoints;
			this.connectionPoints = null;
			if (points.Count == 0)
			{
				return null;
			}
			return points.OrderBy(p => (p.X - toward.X) * (p.X - toward.X) + (p.Y - toward.Y) * (p.Y - toward.Y)).First();
		}

		public virtual bool CanMove
		{
			get { return true; }
		}

		#endregion

		#region Fields, decorators and styles

		public virtual IList<ShapeField> ShapeFields
		{
			get { return new List<ShapeField>(); }
		}

		public virtual IList<Decorator> Decorators
		{
			get { return new List<Decorator>(); }
		}

		protected IList<ShapeField> CreateShapeFields()
		{
			List<ShapeField> fields = new List<ShapeField>();
			this.InitializeShapeFields(fields);
			return fields;
		}

		protected IList<Decorator> CreateDecorators()
		{
			List<Decorator> decorators = new List<Decorator>();
			this.InitializeDecorators(this.ShapeFields, decorators);
			foreach (Decorator decorator in decorators)
			{
				if (decorator.Field != null && !this.ShapeFields.Contains(decorator.Field))
				{
					this.ShapeFields.Add(decorator.Field);
				}
			}
			return decorators;
		}

		protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
		}

		protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
		}

		protected virtual StyleSet ClassStyleSet
		{
			get { return null; }
		}

		protected StyleSet CreateClassStyleSet()
		{
			StyleSet classStyleSet = new StyleSet();
			this.InitializeResources(classStyleSet);
			return classStyleSet;
		}

		protected virtual void InitializeResources(StyleSet classStyleSet)
		{
			classStyleSet.AddFont(DiagramFonts.ShapeText, null, new FontSettings());
			classStyleSet.AddPen(DiagramPens.ShapeOutline, null, new PenSettings());
			classStyleSet.AddBrush(DiagramBrushes.ShapeBackground, null, new BrushSettings());
		}

		protected virtual void InitializeInstanceResources()
		{
		}

		/// <summary>This shape's styles: its own overrides over the class style set.</summary>
		public StyleSet StyleSet
		{
			get
			{
				if (this.styleSet == null)
				{
					this.styleSet = new StyleSet(this.ClassStyleSet ?? this.CreateClassStyleSet());
					this.InitializeInstanceResources();
				}
				return this.styleSet;
			}
		}

		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string shapeFieldName)
		{
			return shapeFields == null ? null : shapeFields.FirstOrDefault(f => f.Name == shapeFieldName);
		}

		public ShapeField FindShapeField(string shapeFieldName)
		{
			return FindShapeField(this.ShapeFields, shapeFieldName);
		}

		public static Decorator FindDecorator(IList<Decorator> decorators, string decoratorName)
		{
			return decorators == null ? null : decorators.FirstOrDefault(d => d.Name == decoratorName);
		}

		public Decorator FindDecorator(string decoratorName)
		{
			return FindDecorator(this.Decorators, decoratorName);
		}

		/// <summary>The domain property shown by <paramref name="field"/>, if its value is associated with one.</summary>
		public DomainPropertyInfo GetFieldRepresentedProperty(ShapeField field)
		{
			if (field == null || field.AssociatedValueProperty == null || this.Store == null)
			{
				return null;
			}
			return this.Store.DomainDataDirectory.FindDomainProperty(field.AssociatedValueProperty.PropertyId);
		}

		/// <summary>Runs when the shape is created; generated shapes configure their decorator hosts here.</summary>
		public virtual void OnInitialize()
		{
		}

		protected virtual Image Image
		{
			get { return null; }
		}

		#endregion

		#region Child shapes (view fixup)

		protected virtual bool ShouldAddShapeForElement(ModelElement element)
		{
			return true;
		}

		protected virtual ShapeElement CreateChildShape(ModelElement element)
		{
			Diagram diagram = this.Diagram;
			return diagram != null && diagram != this ? diagram.CallCreateChildShape(element) : null;
		}

		protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			Diagram diagram = this.Diagram;
			if (diagram != null && diagram != this)
			{
				diagram.CallOnChildConfiguring(child, createdDuringViewFixup);
			}
		}

		protected virtual void OnChildConfigured(ShapeElement child, bool childWasPlaced, bool createdDuringViewFixup)
		{
		}

		public virtual bool ShouldAutoPlaceChildShapes
		{
			get { return true; }
		}

		/// <summary>Whether a shape for <paramref name="childShape"/> goes into RelativeChildShapes (ports, link labels) rather than NestedChildShapes.</summary>
		protected virtual bool ShouldBeRelativeChild(ShapeElement childShape)
		{
			return childShape is Port;
		}

		internal ShapeElement CallCreateChildShape(ModelElement element) { return this.CreateChildShape(element); }
		internal void CallOnChildConfiguring(ShapeElement child, bool createdDuringViewFixup) { this.OnChildConfiguring(child, createdDuringViewFixup); }

		/// <summary>Makes, associates, nests and places the shape of <paramref name="childElement"/> under this shape, unless it has one here already.</summary>
		public ShapeElement FixUpChildShapes(ModelElement childElement)
		{
			if (childElement == null || childElement.IsDeleted || !this.ShouldAddShapeForElement(childElement))
			{
				return null;
			}
			foreach (ShapeElement existing in this.NestedChildShapes.Concat(this.RelativeChildShapes))
			{
				if (existing.ModelElement == childElement)
				{
					return existing;
				}
			}
			ShapeElement child = this.CreateChildShape(childElement);
			if (child == null)
			{
				return null;
			}
			child.Associate(childElement);
			if (this.ShouldBeRelativeChild(child))
			{
				this.RelativeChildShapes.Add(child);
			}
			else
			{
				this.NestedChildShapes.Add(child);
			}
			this.OnChildConfiguring(child, true);
			bool placed = false;
			NodeShape node = child as NodeShape;
			if (node != null)
			{
				if (node.AbsoluteBounds.Size.IsEmpty)
				{
					node.Size = node.DefaultSize;
				}
				if ((this.ShouldAutoPlaceChildShapes || node is SwimlaneShape) && !this.ShouldBeRelativeChild(child))
				{
					this.PlaceChild(node);
					placed = true;
				}
				node.ApplyBoundsRules();
			}
			this.OnChildConfigured(child, placed, true);
			child.OnBoundsFixup(BoundsFixupState.ViewFixup, 0, true);
			return child;
		}

		/// <summary>Puts a new nested node below the lowest of its siblings, so it overlaps none; lanes are
		/// stacked edge to edge.</summary>
		private void PlaceChild(NodeShape node)
		{
			bool lane = node is SwimlaneShape;
			double top = 0;
			bool any = false;
			foreach (ShapeElement sibling in this.NestedChildShapes)
			{
				if (sibling != node && sibling is NodeShape && (sibling is SwimlaneShape) == lane)
				{
					top = Math.Max(top, sibling.Bounds.Bottom);
					any = true;
				}
			}
			node.Bounds = new RectangleD(0, any && !lane ? top + 0.25 : top, node.Size.Width, node.Size.Height);
		}

		#endregion

		#region View, painting and mouse (nothing is drawn here)

		public void Invalidate() { }
		public void Invalidate(bool refreshBitmap) { }
		public virtual bool HasBackgroundGradient { get { return false; } }
		public virtual LinearGradientMode BackgroundGradientMode { get { return LinearGradientMode.Horizontal; } }
		public virtual bool HasToolTip { get { return false; } }
		public virtual string GetToolTipText(DiagramItem item) { return string.Empty; }
		public virtual bool ClipWhenDrawingFields { get { return true; } }

		/// <summary>The drawing order among siblings (higher is drawn later).</summary>
		public double ZOrder { get; set; }
		private bool hidden;
		/// <summary>Whether the shape is shown; Hide and Show switch it.</summary>
		public virtual bool IsVisible { get { return !this.hidden; } }
		public void Hide() { this.hidden = true; }
		public void Show() { this.hidden = false; }
		protected virtual int ModifyLuminosity(int currentLuminosity, DiagramClientView view) { return currentLuminosity; }
		public virtual void OnPaintShape(DiagramPaintEventArgs e) { }
		public virtual void OnDoubleClick(DiagramPointEventArgs e) { }
		public virtual void OnClick(DiagramPointEventArgs e) { }
		public virtual void OnKeyDown(DiagramKeyEventArgs e) { }
		public virtual void OnMouseDown(DiagramMouseEventArgs e) { }
		public virtual void OnMouseUp(DiagramMouseEventArgs e) { }
		public virtual void OnMouseEnter(DiagramPointEventArgs e) { }
		public virtual void OnMouseLeave(DiagramPointEventArgs e) { }
		public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }
		public virtual void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo) { }
		public virtual bool CanFocus { get { return true; } }

		/// <summary>Whether this shape is selected in <paramref name="view"/>.</summary>
		public bool Selected(DiagramClientView view)
		{
			return view != null && view.Selection.Any(item => item.Shape == this);
		}
		public virtual bool CanSelect { get { return true; } }
		/// <summary>Whether the shape may stay selected together with shapes inside it (not by default).</summary>
		public virtual bool AllowsChildrenInSelection { get { return false; } }

		#endregion
	}

	public class AbsoluteBoundsChangedEventArgs : EventArgs
	{
		public AbsoluteBoundsChangedEventArgs(ShapeElement shape, RectangleD oldAbsoluteBounds, RectangleD newAbsoluteBounds)
		{
			this.Shape = shape;
			this.OldAbsoluteBounds = oldAbsoluteBounds;
			this.NewAbsoluteBounds = newAbsoluteBounds;
		}

		public ShapeElement Shape { get; private set; }
		public RectangleD OldAbsoluteBounds { get; private set; }
		public RectangleD NewAbsoluteBounds { get; private set; }
	}
}
