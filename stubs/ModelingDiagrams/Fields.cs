// Stand-in for the DSL Tools modeling framework (not served by any registry): shape fields (text,
// image, button), their anchoring, their association with domain properties (value shown,
// visibility filter), and the decorators placing them on a shape. Painting does nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A domain property a field shows or is filtered by, with the values that make the field visible.</summary>
	public class AssociatedPropertyInfo
	{
		public AssociatedPropertyInfo(Guid propertyId)
		{
			this.PropertyId = propertyId;
			this.FilteringValues = new List<string>();
		}

		public Guid PropertyId { get; private set; }
		public IList<string> FilteringValues { get; private set; }

		/// <summary>Goes from the shape to the element holding the property; the shape's subject when null.</summary>
		public PresentationDomainNavigator PresentationDomainNavigator { get; set; }

		/// <summary>Goes from a changed element back to the shapes showing it; the element's presentations when null.</summary>
		public DomainPresentationNavigator DomainPresentationNavigator { get; set; }

		internal ModelElement GetElement(ShapeElement shape)
		{
			if (shape == null)
			{
				return null;
			}
			return this.PresentationDomainNavigator != null ? this.PresentationDomainNavigator(shape) : shape.ModelElement;
		}

		internal object GetValue(ShapeElement shape)
		{
			ModelElement element = this.GetElement(shape);
			if (element == null || element.Store == null)
			{
				return null;
			}
			DomainPropertyInfo property = element.Store.DomainDataDirectory.FindDomainProperty(this.PropertyId);
			return property == null ? null : property.GetValue(element);
		}
	}

	public delegate ModelElement PresentationDomainNavigator(ShapeElement shape);

	public delegate ICollection<PresentationElement> DomainPresentationNavigator(ModelElement element);

	/// <summary>How a field is held to the edges of its shape or of other fields.</summary>
	public class AnchoringBehavior
	{
		public enum Edge
		{
			Left = 0,
			Top = 1,
			Right = 2,
			Bottom = 3,
		}

		private readonly Dictionary<Edge, KeyValuePair<object, double>> anchors = new Dictionary<Edge, KeyValuePair<object, double>>();

		public double MinimumHeightInLines { get; set; }
		public double MinimumWidthInCharacters { get; set; }
		public bool HasLeftAnchor { get { return this.anchors.ContainsKey(Edge.Left); } }
		public bool HasTopAnchor { get { return this.anchors.ContainsKey(Edge.Top); } }
		public bool HasRightAnchor { get { return this.anchors.ContainsKey(Edge.Right); } }
		public bool HasBottomAnchor { get { return this.anchors.ContainsKey(Edge.Bottom); } }

		public void Clear() { this.anchors.Clear(); }
		public void SetLeftAnchor(Edge edge, double offset) { this.anchors[Edge.Left] = new KeyValuePair<object, double>(edge, offset); }
		public void SetTopAnchor(Edge edge, double offset) { this.anchors[Edge.Top] = new KeyValuePair<object, double>(edge, offset); }
		public void SetRightAnchor(Edge edge, double offset) { this.anchors[Edge.Right] = new KeyValuePair<object, double>(edge, offset); }
		public void SetBottomAnchor(Edge edge, double offset) { this.anchors[Edge.Bottom] = new KeyValuePair<object, double>(edge, offset); }
		public void SetLeftAnchor(ShapeField field, Edge edge, double offset) { this.anchors[Edge.Left] = new KeyValuePair<object, double>(field, offset); }
		public void SetTopAnchor(ShapeField field, Edge edge, double offset) { this.anchors[Edge.Top] = new KeyValuePair<object, double>(field, offset); }
		public void SetRightAnchor(ShapeField field, Edge edge, double offset) { this.anchors[Edge.Right] = new KeyValuePair<object, double>(field, offset); }
		public void SetBottomAnchor(ShapeField field, Edge edge, double offset) { this.anchors[Edge.Bottom] = new KeyValuePair<object, double>(field, offset); }

		internal double Offset(Edge edge)
		{
			KeyValuePair<object, double> anchor;
			return this.anchors.TryGetValue(edge, out anchor) ? anchor.Value : 0;
		}
	}

	/// <summary>A part of a shape's drawing (text or image), placed by a decorator.</summary>
	public abstract class ShapeField
	{
		/// <summary>The field of the given name in the list; null where there is none.</summary>
		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string shapeFieldName)
		{
			return shapeFields == null ? null : shapeFields.FirstOrDefault(f => f != null && f.Name == shapeFieldName);
		}

		protected ShapeField(string fieldName)
		{
			this.Name = fieldName;
			this.AnchoringBehavior = new AnchoringBehavior();
			this.DefaultVisibility = true;
		}

		public string Name { get; private set; }
		public AnchoringBehavior AnchoringBehavior { get; private set; }
		public bool DefaultVisibility { get; set; }
		public bool DefaultFocusable { get; set; }
		public bool DefaultSelectable { get; set; }
		public AccessibleStates DefaultAccessibleState { get; set; }
		public virtual bool DefaultAutoSize { get; set; }

		/// <summary>The decorator that places this field on its shape.</summary>
		internal Decorator Decorator { get; set; }

		public AssociatedPropertyInfo AssociatedValueProperty { get; private set; }
		public AssociatedPropertyInfo AssociatedVisibilityProperty { get; private set; }

		/// <summary>The domain property whose value the field shows on the shape's element; null where none is associated.</summary>
		public DomainPropertyInfo GetValueDomainPropertyInfo(ShapeElement parentShape)
		{
			if (this.AssociatedValueProperty == null || parentShape == null || parentShape.Store == null) return null;
			return parentShape.Store.DomainDataDirectory.FindDomainProperty(this.AssociatedValueProperty.PropertyId);
		}

		/// <summary>Starts editing the field's value in the view: no in-place editor here.</summary>
		public virtual void EditValue(ShapeElement parentShape, DiagramClientView view) { }

		/// <summary>Whether the shape is the focused item of the view's selection.</summary>
		protected bool HasFocusedAppearance(ShapeElement parentShape, DiagramClientView view)
		{
			return view != null && view.Selection != null && view.Selection.FocusedItem != null && view.Selection.FocusedItem.Shape == parentShape;
		}

		public void AssociateValueWith(Store store, Guid propertyId)
		{
			this.AssociateValueWith(store, new AssociatedPropertyInfo(propertyId));
		}

		public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo)
		{
			this.AssociatedValueProperty = propertyInfo;
		}

		public void AssociateVisibilityWith(Store store, Guid propertyId)
		{
			this.AssociateVisibilityWith(store, new AssociatedPropertyInfo(propertyId));
		}

		public void AssociateVisibilityWith(Store store, AssociatedPropertyInfo propertyInfo)
		{
			this.AssociatedVisibilityProperty = propertyInfo;
		}

		/// <summary>The value of the associated property on the shape's element (null when none is associated).</summary>
		public virtual object GetValue(ShapeElement parentShape)
		{
			return this.AssociatedValueProperty == null ? null : this.AssociatedValueProperty.GetValue(parentShape);
		}

		public virtual void SetValue(ShapeElement parentShape, object value)
		{
			if (this.AssociatedValueProperty == null)
			{
				return;
			}
			ModelElement element = this.AssociatedValueProperty.GetElement(parentShape);
			DomainPropertyInfo property = element == null ? null : element.Store.DomainDataDirectory.FindDomainProperty(this.AssociatedValueProperty.PropertyId);
			if (property != null)
			{
				property.SetValue(element, value);
			}
		}

		/// <summary>Shown when the associated visibility property's value is one of its filtering values (or when none is associated).</summary>
		public virtual bool GetVisible(ShapeElement parentShape)
		{
			AssociatedPropertyInfo info = this.AssociatedVisibilityProperty;
			if (info == null)
			{
				return this.DefaultVisibility;
			}
			object value = info.GetValue(parentShape);
			if (info.FilteringValues.Count == 0)
			{
				return value is bool ? (bool)value : value != null;
			}
			return value != null && info.FilteringValues.Contains(value.ToString());
		}

		public virtual bool GetFocusable(ShapeElement parentShape) { return this.DefaultFocusable; }
		public virtual bool GetSelectable(ShapeElement parentShape) { return this.DefaultSelectable; }
		public virtual bool Focused(ShapeElement parentShape, DiagramClientView view) { return false; }
		public virtual bool CanEditValue(ShapeElement parentShape, DiagramClientView view) { return false; }

		/// <summary>The field's box relative to its shape: its minimum size, put where its decorator places it.</summary>
		public virtual RectangleD GetBounds(ShapeElement parentShape)
		{
			SizeD size = this.GetMinimumSize(parentShape);
			ShapeDecorator decorator = this.Decorator as ShapeDecorator;
			if (decorator == null)
			{
				return new RectangleD(PointD.Empty, size);
			}
			PointD location = decorator.Place(parentShape.BoundingBox.Size, size);
			return new RectangleD(location, size);
		}

		public virtual SizeD GetMinimumSize(ShapeElement parentShape)
		{
			return SizeD.Empty;
		}

		public virtual void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape) { }
		public virtual void DoHitTest(PointD point, ShapeElement parentShape, DiagramHitTestInfo diagramHitTestInfo)
		{
			RectangleD bounds = this.GetBounds(parentShape);
			bounds.Offset(parentShape.AbsoluteBounds.Location);
			if (bounds.Contains(point))
			{
				diagramHitTestInfo.HitDiagramItem = new DiagramItem(parentShape, this);
			}
		}

		public virtual void OnClick(DiagramPointEventArgs e) { }
		public virtual void OnDoubleClick(DiagramPointEventArgs e) { }
		public virtual void OnKeyDown(DiagramKeyEventArgs e) { }
		public virtual void OnMouseDown(DiagramMouseEventArgs e) { }
	}

	/// <summary>A field showing text: the associated property's value, else its default text.</summary>
	public class TextField : ShapeField
	{
		/// <summary>Whether Escape commits the in-place edit instead of cancelling it.</summary>
		public bool DefaultCommitOnEscape { get; set; }

		public TextField(string fieldName) : base(fieldName)
		{
			this.DefaultText = string.Empty;
			this.DefaultFontId = DiagramFonts.ShapeText;
			this.DefaultTextBrushId = DiagramBrushes.ShapeText;
			this.DefaultSelectedTextBrushId = DiagramBrushes.ShapeText;
		}

		public string DefaultText { get; set; }
		public StyleSetResourceId DefaultFontId { get; set; }
		public StyleSetResourceId DefaultTextBrushId { get; set; }
		public StyleSetResourceId DefaultSelectedTextBrushId { get; set; }
		public bool DefaultMultipleLine { get; set; }
		public bool FillBackground { get; set; }

		public virtual string GetDisplayText(ShapeElement parentShape)
		{
			object value = this.GetValue(parentShape);
			return value != null ? value.ToString() : this.DefaultText;
		}

		public virtual Font GetFont(ShapeElement parentShape)
		{
			return parentShape.StyleSet.GetFont(this.DefaultFontId);
		}

		public virtual StringFormat GetStringFormat(ShapeElement parentShape)
		{
			return new StringFormat(StringFormatFlags.NoClip);
		}

		public virtual StyleSetResourceId GetTextBrushId(DiagramClientView view, ShapeElement parentShape)
		{
			return this.DefaultTextBrushId;
		}

		public virtual Brush GetTextBrush(DiagramClientView view, ShapeElement parentShape)
		{
			return parentShape.StyleSet.GetBrush(this.GetTextBrushId(view, parentShape));
		}

		public virtual Brush GetBackgroundBrush(DiagramClientView view, ShapeElement parentShape, ref Color oldColor)
		{
			return new SolidBrush(oldColor);
		}

		public virtual bool GetAutoSize(ShapeElement parentShape)
		{
			return this.DefaultAutoSize;
		}

		/// <summary>The editor box of the field, relative to its shape.</summary>
		public virtual RectangleD GetInPlaceEditorBounds(ShapeElement parentShape)
		{
			return this.GetBounds(parentShape);
		}

		/// <summary>The in-place editor open on the field (none: nothing is edited in place here).</summary>
		public Control GetActiveInPlaceEditor(ShapeElement parentShape, DiagramClientView view)
		{
			return InPlaceTextEditor.Instance.EditorControl;
		}

		public virtual SizeD GetMinimumInPlaceEditorSize(ShapeElement parentShape)
		{
			return this.GetMinimumSize(parentShape);
		}

		public virtual SizeD GetMaximumInPlaceEditorSize(ShapeElement parentShape)
		{
			return new SizeD(double.MaxValue, double.MaxValue);
		}

		/// <summary>The size of the minimum lines and characters given by the anchoring, in the field's font.</summary>
		public override SizeD GetMinimumSize(ShapeElement parentShape)
		{
			FontSettings font = parentShape.StyleSet.GetFontSettings(this.DefaultFontId);
			double lineHeight = font.Size * 1.2;
			double charWidth = font.Size * 0.6;
			return new SizeD(this.AnchoringBehavior.MinimumWidthInCharacters * charWidth, this.AnchoringBehavior.MinimumHeightInLines * lineHeight);
		}

		public override bool CanEditValue(ShapeElement parentShape, DiagramClientView view)
		{
			return this.DefaultFocusable && parentShape.GetFieldRepresentedProperty(this) != null;
		}

		protected virtual void OnBeginEdit(DiagramItemEventArgs e) { }
		protected virtual void OnEndEdit(DiagramItemEventArgs e) { }
	}

	/// <summary>A field showing an image.</summary>
	public class ImageField : ShapeField
	{
		public ImageField(string fieldName) : base(fieldName)
		{
		}

		public ImageField(string fieldName, Image defaultImage) : base(fieldName)
		{
			this.DefaultImage = defaultImage;
		}

		public Image DefaultImage { get; set; }

		public virtual Image GetDisplayImage(ShapeElement parentShape)
		{
			return this.DefaultImage;
		}

		public override SizeD GetMinimumSize(ShapeElement parentShape)
		{
			Image image = this.GetDisplayImage(parentShape);
			if (image == null)
			{
				return SizeD.Empty;
			}
			SizeF size = ImageHelper.GetImageSize(image);
			return new SizeD(size.Width, size.Height);
		}
	}

	/// <summary>A small button field (expand/collapse chevron).</summary>
	public class ChevronButtonField : ShapeField
	{
		public ChevronButtonField(string fieldName) : base(fieldName)
		{
		}

		protected virtual Image GetButtonImage(ShapeElement parentShape)
		{
			return null;
		}
	}

	/// <summary>Loads shape images from resource objects and measures them in world units (inches).</summary>
	public static class ImageHelper
	{
		public static Image GetImage(object resource)
		{
			Image image = resource as Image;
			if (image != null)
			{
				return image;
			}
			Icon icon = resource as Icon;
			return icon != null ? icon.ToBitmap() : null;
		}

		public static SizeF GetImageSize(Image image)
		{
			if (image == null)
			{
				return SizeF.Empty;
			}
			float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
			float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
			return new SizeF(image.Width / dpiX, image.Height / dpiY);
		}
	}

	public enum ShapeDecoratorPosition
	{
		Center,
		InnerTopLeft,
		InnerTopCenter,
		InnerTopRight,
		InnerMiddleLeft,
		InnerMiddleRight,
		InnerBottomLeft,
		InnerBottomCenter,
		InnerBottomRight,
		InsideTopLeft,
		OuterTopLeft,
		OuterTopCenter,
		OuterTopRight,
		OuterMiddleLeft,
		OuterMiddleRight,
		OuterBottomLeft,
		OuterBottomCenter,
		OuterBottomRight,
		NorthWest,
		NorthEast,
		SouthWest,
		SouthEast,
		BottomCenter,
	}

	/// <summary>Places a field on a shape.</summary>
	public abstract class Decorator
	{
		protected Decorator(ShapeField field, PointD offset)
		{
			this.Field = field;
			this.Offset = offset;
			if (field != null)
			{
				field.Decorator = this;
			}
		}

		public ShapeField Field { get; private set; }
		public PointD Offset { get; set; }
		public string Name { get { return this.Field != null ? this.Field.Name : string.Empty; } }
		public virtual bool RequiresHost { get { return false; } }
		public virtual bool IsVisible { get; set; } = true;

		public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo) { this.Field.AssociateValueWith(store, propertyInfo); }
		public void AssociateValueWith(Store store, Guid propertyId) { this.Field.AssociateValueWith(store, propertyId); }
		public void AssociateVisibilityWith(Store store, AssociatedPropertyInfo propertyInfo) { this.Field.AssociateVisibilityWith(store, propertyInfo); }
		public void AssociateVisibilityWith(Store store, Guid propertyId) { this.Field.AssociateVisibilityWith(store, propertyId); }

		/// <summary>Decorators drawn on their own host shape would make it here; these are drawn on the shape itself.</summary>
		public virtual void ConfigureHostShape(ShapeElement parentShape) { }
		public virtual DecoratorHostShape GetHostShape(ShapeElement parentShape) { return null; }
		public virtual void RepositionHostShape(DecoratorHostShape hostShape) { }
		public virtual void RepositionHostShape(ShapeElement hostShape) { }
		public static void UpdateDecoratorHostShapes(ShapeElement parentShape, IList<Decorator> decorators) { }

		/// <summary>Redraws the shapes of <paramref name="element"/> (of the given class) that carry this decorator.</summary>
		public void UpdateDecoratorHostShapes(ModelElement element, Guid shapeSubjectDomainClassId)
		{
			DomainClassInfo subjectClass = element.Store.DomainDataDirectory.FindDomainClass(shapeSubjectDomainClassId);
			if (subjectClass != null && !element.GetDomainClass().IsDerivedFrom(subjectClass)) return;
			foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(element))
			{
				ShapeElement shape = pe as ShapeElement;
				if (shape != null && shape.Decorators.Any(d => d.Name == this.Name)) shape.Invalidate();
			}
		}
	}

	/// <summary>Places a field at a position of its shape, moved by an offset.</summary>
	public class ShapeDecorator : Decorator
	{
		public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset) : base(field, offset)
		{
			this.Position = position;
		}

		public ShapeDecoratorPosition Position { get; set; }

		/// <summary>The top-left corner of a field of <paramref name="field"/> size on a shape of <paramref name="shape"/> size, moved by the offset.</summary>
		internal PointD Place(SizeD shape, SizeD field)
		{
			double left = 0, center = (shape.Width - field.Width) / 2, right = shape.Width - field.Width;
			double top = 0, middle = (shape.Height - field.Height) / 2, bottom = shape.Height - field.Height;
			double x, y;
			switch (this.Position)
			{
				case ShapeDecoratorPosition.Center: x = center; y = middle; break;
				case ShapeDecoratorPosition.InnerTopCenter: x = center; y = top; break;
				case ShapeDecoratorPosition.InnerTopRight: x = right; y = top; break;
				case ShapeDecoratorPosition.InnerMiddleLeft: x = left; y = middle; break;
				case ShapeDecoratorPosition.InnerMiddleRight: x = right; y = middle; break;
				case ShapeDecoratorPosition.InnerBottomLeft: x = left; y = bottom; break;
				case ShapeDecoratorPosition.InnerBottomCenter: x = center; y = bottom; break;
				case ShapeDecoratorPosition.InnerBottomRight: x = right; y = bottom; break;
				case ShapeDecoratorPosition.OuterTopLeft: x = left; y = -field.Height; break;
				case ShapeDecoratorPosition.OuterTopCenter: x = center; y = -field.Height; break;
				case ShapeDecoratorPosition.OuterTopRight: x = right; y = -field.Height; break;
				case ShapeDecoratorPosition.OuterMiddleLeft: x = -field.Width; y = middle; break;
				case ShapeDecoratorPosition.OuterMiddleRight: x = shape.Width; y = middle; break;
				case ShapeDecoratorPosition.OuterBottomLeft: x = left; y = shape.Height; break;
				case ShapeDecoratorPosition.OuterBottomCenter:
				case ShapeDecoratorPosition.BottomCenter: x = center; y = shape.Height; break;
				case ShapeDecoratorPosition.OuterBottomRight: x = right; y = shape.Height; break;
				case ShapeDecoratorPosition.NorthWest: x = -field.Width; y = -field.Height; break;
				case ShapeDecoratorPosition.NorthEast: x = shape.Width; y = -field.Height; break;
				case ShapeDecoratorPosition.SouthWest: x = -field.Width; y = shape.Height; break;
				case ShapeDecoratorPosition.SouthEast: x = shape.Width; y = shape.Height; break;
				default: x = left; y = top; break;
			}
			return new PointD(x + this.Offset.X, y + this.Offset.Y);
		}
	}

	public enum ConnectorDecoratorPosition { SourceTop, SourceBottom, TargetTop, TargetBottom, CenterTop, CenterBottom }

	/// <summary>Places a field at an end or the middle of a connector.</summary>
	public class ConnectorDecorator : Decorator
	{
		public ConnectorDecorator(ShapeField field, ConnectorDecoratorPosition position, PointD offset) : base(field, offset)
		{
			this.Position = position;
		}

		public ConnectorDecoratorPosition Position { get; set; }
	}

	/// <summary>The designer's one in-place text editor; in use while it holds an editor control
	/// (nothing here opens one by itself).</summary>
	public class InPlaceTextEditor
	{
		private static readonly InPlaceTextEditor instance = new InPlaceTextEditor();

		public static InPlaceTextEditor Instance { get { return instance; } }
		public Control EditorControl { get; set; }
		public bool InUse { get { return this.EditorControl != null; } }
	}
}
