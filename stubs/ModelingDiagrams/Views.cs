// Stand-in for the DSL Tools modeling framework (not served by any registry): diagram views,
// selection, diagram items, hit tests, event arguments, and the mouse actions (create, connect)
// of the design surface. Views draw nothing and mouse actions take no input here; the
// connection types still answer and create connections when called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A shape, or one field of it, as seen by a view.</summary>
	public class DiagramItem
	{
		public DiagramItem(ShapeElement shape)
		{
			this.Shape = shape;
		}

		public DiagramItem(ShapeElement shape, ShapeField field) : this(shape)
		{
			this.Field = field;
		}

		public ShapeElement Shape { get; private set; }
		public ShapeField Field { get; private set; }
		public Diagram Diagram { get { return this.Shape != null ? this.Shape.Diagram : null; } }

		/// <summary>The item's bounds in diagram coordinates: those of its shape.</summary>
		public RectangleD AbsoluteBoundingBox { get { return this.Shape != null ? this.Shape.AbsoluteBoundingBox : RectangleD.Empty; } }

		/// <summary>The item of the shape's parent; null at the top.</summary>
		public DiagramItem Parent { get { return this.Shape != null && this.Shape.ParentShape != null ? new DiagramItem(this.Shape.ParentShape) : null; } }

		/// <summary>What the item stands for in a selection: its shape (the designer's commands take a shape's subject from it).</summary>
		public IEnumerable<ModelElement> RepresentedElements
		{
			get
			{
				if (this.Shape == null)
				{
					yield break;
				}
				yield return this.Shape;
			}
		}

		public override bool Equals(object obj)
		{
			DiagramItem other = obj as DiagramItem;
			return other != null && other.Shape == this.Shape && other.Field == this.Field;
		}

		public override int GetHashCode() { return this.Shape == null ? 0 : this.Shape.GetHashCode(); }
	}

	public class DiagramItemCollection : List<DiagramItem>
	{
		public DiagramItemCollection()
		{
		}

		public DiagramItemCollection(IEnumerable<DiagramItem> items) : base(items)
		{
		}
	}

	/// <summary>The items selected in a view: the primary one, the focused one and the rest.</summary>
	public class SelectedShapesCollection : IEnumerable<DiagramItem>
	{
		private readonly List<DiagramItem> items = new List<DiagramItem>();

		/// <summary>The first selected item; setting it puts the item first, selecting it if it was not.</summary>
		public DiagramItem PrimaryItem
		{
			get { return this.items.FirstOrDefault(); }
			set
			{
				this.items.RemoveAll(i => i.Shape == value.Shape);
				this.items.Insert(0, value);
			}
		}
		public DiagramItem FocusedItem { get; set; }
		public DiagramItem AnchorItem { get; set; }
		public int Count { get { return this.items.Count; } }

		public ICollection RepresentedElements
		{
			get { return this.items.SelectMany(i => i.RepresentedElements).Distinct().ToList(); }
		}

		public bool Contains(DiagramItem item) { return this.items.Contains(item); }

		public void Set(DiagramItem item)
		{
			this.Set(new[] { item });
		}

		public void Set(IEnumerable<DiagramItem> newItems)
		{
			this.items.Clear();
			this.items.AddRange(newItems);
			this.FocusedItem = this.items.FirstOrDefault();
			this.AnchorItem = this.FocusedItem;
		}

		public void Add(DiagramItem item)
		{
			if (!this.items.Contains(item))
			{
				this.items.Add(item);
			}
		}

		public void Remove(DiagramItem item)
		{
			this.items.Remove(item);
			if (this.FocusedItem == item)
			{
				this.FocusedItem = this.items.FirstOrDefault();
			}
		}

		public void Remove(IEnumerable<DiagramItem> removed)
		{
			foreach (DiagramItem item in removed.ToList())
			{
				this.Remove(item);
			}
		}

		public void Clear() { this.items.Clear(); this.FocusedItem = null; }

		public DiagramItemCollection GetDiagramItemsContainingShape(ShapeElement shape)
		{
			return new DiagramItemCollection(this.items.Where(i => i.Shape == shape));
		}

		/// <summary>The item itself if it can be selected, else the nearest shape above it that can.</summary>
		public static DiagramItem FindFirstSelectableDiagramItem(DiagramItem item)
		{
			if (item == null)
			{
				return null;
			}
			if (item.Field != null && item.Shape != null && item.Field.GetSelectable(item.Shape))
			{
				return item;
			}
			for (ShapeElement shape = item.Shape; shape != null; shape = shape.ParentShape)
			{
				if (shape.CanSelect)
				{
					return item.Field == null && shape == item.Shape ? item : new DiagramItem(shape);
				}
			}
			return null;
		}

		public IEnumerator<DiagramItem> GetEnumerator() { return this.items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}

	/// <summary>The control showing a diagram; it draws nothing here.</summary>
	public class DiagramView : UserControl
	{
		private Diagram diagram;

		public DiagramView()
		{
			this.DiagramClientView = new DiagramClientView(this);
			this.Controls.Add(this.DiagramClientView);
		}

		public DiagramClientView DiagramClientView { get; private set; }
		public SelectedShapesCollection Selection { get { return this.DiagramClientView.Selection; } }
		public MouseAction ActiveMouseAction { get { return this.DiagramClientView.ActiveMouseAction; } set { this.DiagramClientView.ActiveMouseAction = value; } }
		public float ZoomFactor { get { return this.DiagramClientView.ZoomFactor; } set { this.DiagramClientView.ZoomFactor = value; } }

		public Diagram Diagram
		{
			get { return this.diagram; }
			set
			{
				if (this.diagram != null)
				{
					this.diagram.Detach(this);
				}
				this.diagram = value;
				if (value != null)
				{
					value.Attach(this);
				}
			}
		}

		public void ZoomAtViewCenter(float zoomFactor) { this.ZoomFactor = zoomFactor; }
		public void ZoomIn() { this.ZoomFactor *= 1.25f; }
		public void ZoomOut() { this.ZoomFactor /= 1.25f; }

		/// <summary>The toolbox of the shell as seen by this view (none here unless the view is given one).</summary>
		public IToolboxService Toolbox { get; set; }

		/// <summary>Whether the item selected in the toolbox carries the filter string.</summary>
		public bool SelectedToolboxItemSupportsFilterString(string filter)
		{
			ToolboxItem item = this.Toolbox == null ? null : this.Toolbox.GetSelectedToolboxItem();
			return item != null && item.Filter.Cast<ToolboxItemFilterAttribute>().Any(f => f.FilterString == filter);
		}
	}

	/// <summary>The drawing area of a diagram view; it draws nothing here but keeps selection, zoom and scroll state.</summary>
	public class DiagramClientView : Control
	{
		public DiagramClientView(DiagramView view)
		{
			this.DiagramView = view;
			this.Selection = new SelectedShapesCollection();
			this.ZoomFactor = 1f;
		}

		public DiagramView DiagramView { get; private set; }
		public Diagram Diagram { get { return this.DiagramView != null ? this.DiagramView.Diagram : null; } }
		public SelectedShapesCollection Selection { get; private set; }
		public MouseAction ActiveMouseAction { get; set; }
		public float ZoomFactor { get; set; }
		public double HorizontalScrollPosition { get; set; }
		public double VerticalScrollPosition { get; set; }
		public RectangleD ViewBounds { get { return new RectangleD(this.HorizontalScrollPosition, this.VerticalScrollPosition, this.Width / (96.0 * this.ZoomFactor), this.Height / (96.0 * this.ZoomFactor)); } }

		public event EventHandler<DiagramEventArgs> ScrollPositionChanged;

		public void EnsureVisible(IEnumerable<ShapeElement> shapes)
		{
			RectangleD view = this.ViewBounds;
			foreach (ShapeElement shape in shapes)
			{
				RectangleD bounds = shape.AbsoluteBounds;
				if (!view.Contains(bounds))
				{
					this.HorizontalScrollPosition = bounds.X;
					this.VerticalScrollPosition = bounds.Y;
					if (this.ScrollPositionChanged != null)
					{
						this.ScrollPositionChanged(this, new DiagramEventArgs(this));
					}
					return;
				}
			}
		}

		public void EnsureVisible(RectangleD bounds)
		{
			this.HorizontalScrollPosition = bounds.X;
			this.VerticalScrollPosition = bounds.Y;
		}

		/// <summary>World units (inches) to pixels of this view.</summary>
		public Point WorldToDevice(PointD point)
		{
			return new Point((int)Math.Round((point.X - this.HorizontalScrollPosition) * 96.0 * this.ZoomFactor), (int)Math.Round((point.Y - this.VerticalScrollPosition) * 96.0 * this.ZoomFactor));
		}

		public Rectangle WorldToDevice(RectangleD rect)
		{
			Point location = this.WorldToDevice(rect.Location);
			return new Rectangle(location, new Size((int)Math.Round(rect.Width * 96.0 * this.ZoomFactor), (int)Math.Round(rect.Height * 96.0 * this.ZoomFactor)));
		}

		public void ZoomToFit() { this.ZoomFactor = 1f; }
		public void ZoomOut() { this.ZoomFactor /= 1.25f; }

		/// <summary>Zooms and scrolls so that <paramref name="worldRect"/> fills the view.</summary>
		public void ZoomToFit(RectangleD worldRect)
		{
			if (worldRect.Width > 0 && worldRect.Height > 0 && this.Width > 0 && this.Height > 0)
			{
				this.ZoomFactor = (float)Math.Min(this.Width / (worldRect.Width * 96.0), this.Height / (worldRect.Height * 96.0));
			}
			this.HorizontalScrollPosition = worldRect.X;
			this.VerticalScrollPosition = worldRect.Y;
		}

		public RectangleD DeviceToWorld(Rectangle rect)
		{
			return new RectangleD(this.HorizontalScrollPosition + rect.X / (96.0 * this.ZoomFactor), this.VerticalScrollPosition + rect.Y / (96.0 * this.ZoomFactor),
				rect.Width / (96.0 * this.ZoomFactor), rect.Height / (96.0 * this.ZoomFactor));
		}

		public enum EnsureVisiblePreferences { None = 0, SmallChange = 1, ScrollIntoViewCenter = 2 }

		/// <summary>Scrolls so that <paramref name="worldRect"/> lies in the view.</summary>
		public void EnsureVisible(RectangleD worldRect, EnsureVisiblePreferences preferences)
		{
			RectangleD view = this.ViewBounds;
			if (worldRect.X < view.X || worldRect.Right > view.Right) this.HorizontalScrollPosition = worldRect.X;
			if (worldRect.Y < view.Y || worldRect.Bottom > view.Bottom) this.VerticalScrollPosition = worldRect.Y;
		}
	}

	/// <summary>What lies under a point of a view.</summary>
	public class DiagramHitTestInfo
	{
		public DiagramHitTestInfo(DiagramClientView view)
		{
			this.View = view;
		}

		public DiagramClientView View { get; private set; }
		public DiagramItem HitDiagramItem { get; set; }
	}

	public class DiagramEventArgs : EventArgs
	{
		public DiagramEventArgs(DiagramClientView view)
		{
			this.DiagramClientView = view;
		}

		public DiagramClientView DiagramClientView { get; private set; }
		public DiagramClientView View { get { return this.DiagramClientView; } }
		public bool Handled { get; set; }
	}

	public class DiagramItemEventArgs : DiagramEventArgs
	{
		public DiagramItemEventArgs(DiagramClientView view, DiagramItem item) : base(view)
		{
			this.DiagramItem = item;
		}

		public DiagramItem DiagramItem { get; private set; }

		/// <summary>The item the event is aimed at.</summary>
		public DiagramItem TargetItem { get { return this.DiagramItem; } }
	}

	public class DiagramPointEventArgs : DiagramItemEventArgs
	{
		public DiagramPointEventArgs(DiagramClientView view, DiagramItem item, PointD mousePosition) : base(view, item)
		{
			this.MousePosition = mousePosition;
		}

		public PointD MousePosition { get; private set; }
		public DiagramItem HitDiagramItem { get { return this.DiagramItem; } }
	}

	public class DiagramMouseEventArgs : DiagramPointEventArgs
	{
		public DiagramMouseEventArgs(DiagramClientView view, DiagramItem item, PointD mousePosition, MouseButtons button) : base(view, item, mousePosition)
		{
			this.Button = button;
		}

		public MouseButtons Button { get; private set; }
	}

	public class DiagramKeyEventArgs : DiagramItemEventArgs
	{
		public DiagramKeyEventArgs(DiagramClientView view, DiagramItem item, Keys keyData) : base(view, item)
		{
			this.KeyData = keyData;
		}

		public Keys KeyData { get; private set; }
		public Keys KeyCode { get { return this.KeyData & Keys.KeyCode; } }
		public Keys Modifiers { get { return this.KeyData & Keys.Modifiers; } }
	}

	public class DiagramPaintEventArgs : DiagramEventArgs
	{
		public DiagramPaintEventArgs(Graphics graphics, RectangleD clipRectangle, DiagramClientView view) : base(view)
		{
			this.Graphics = graphics;
			this.ClipRectangle = clipRectangle;
		}

		public Graphics Graphics { get; private set; }
		public RectangleD ClipRectangle { get; private set; }
		public bool PaintChildShapes { get; set; }
	}

	public class PaintFeedbackArgs : EventArgs
	{
		public PaintFeedbackArgs(Graphics graphics, DiagramClientView view)
		{
			this.Graphics = graphics;
			this.DiagramClientView = view;
		}

		public Graphics Graphics { get; private set; }
		public DiagramClientView DiagramClientView { get; private set; }
	}

	/// <summary>A mode of the mouse on a diagram (create, connect); it takes no mouse input here.</summary>
	public abstract class MouseAction : IDisposable
	{
		/// <summary>Hands a mouse press to the action.</summary>
		public void MouseDown(DiagramMouseEventArgs e) { this.OnMouseDown(e); }

		protected virtual void OnMouseDown(DiagramMouseEventArgs e) { }

		protected MouseAction(Diagram diagram)
		{
			this.Diagram = diagram;
		}

		public Diagram Diagram { get; private set; }
		public bool IsActive { get; protected set; }

		/// <summary>Whether the action stays active after it has run once.</summary>
		public bool StickyMode { get; set; }

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public event EventHandler<DiagramEventArgs> MouseActionActivated;
		public event EventHandler<DiagramEventArgs> MouseActionDeactivated;

		public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			return currentCursor;
		}

		public void Cancel(DiagramClientView view)
		{
			this.IsActive = false;
			if (this.MouseActionDeactivated != null)
			{
				this.MouseActionDeactivated(this, new DiagramEventArgs(view));
			}
		}

		protected void OnActivated()
		{
			this.IsActive = true;
			if (this.MouseActionActivated != null)
			{
				this.MouseActionActivated(this, new DiagramEventArgs(null));
			}
		}
	}

	/// <summary>Creates the element of a toolbox item where the user clicks.</summary>
	public class CreateAction : MouseAction
	{
		public CreateAction(Diagram diagram) : base(diagram)
		{
		}
	}

	/// <summary>Draws a connection between two shapes through its connection types.</summary>
	public class ConnectAction : MouseAction
	{
		public ConnectAction(Diagram diagram) : this(diagram, false)
		{
		}

		public ConnectAction(Diagram diagram, bool allowCustomConnectionTypes) : base(diagram)
		{
			this.AllowCustomConnectionTypes = allowCustomConnectionTypes;
		}

		public bool AllowCustomConnectionTypes { get; private set; }

		/// <summary>The shape where the connection started (none here: no mouse input is taken).</summary>
		public ShapeElement MouseDownHitShape { get; protected set; }

		protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			return new ConnectionType[0];
		}

		/// <summary>Connects <paramref name="source"/> to <paramref name="target"/> through the first connection type that accepts them.</summary>
		public bool Connect(ShapeElement source, ShapeElement target)
		{
			foreach (ConnectionType type in this.GetConnectionTypes(source, target))
			{
				string warning = string.Empty;
				if (type.IsValidSourceAndTarget(source, target) && type.CanCreateConnection(source, target, ref warning))
				{
					type.CreateConnection(source, target, null);
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>One kind of connection a connect action can make.</summary>
	public abstract class ConnectionType
	{
		protected ConnectionType()
		{
		}

		public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
		{
			return sourceShapeElement != null;
		}

		public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			return sourceShapeElement != null && targetShapeElement != null;
		}

		public virtual void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
		{
		}
	}
}
