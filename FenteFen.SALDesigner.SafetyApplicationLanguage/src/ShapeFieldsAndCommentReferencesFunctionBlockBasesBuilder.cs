/*
 * Supplies custom diagram fields for function block ports and images, plus the rules for linking
 * comments to function blocks. OnlineValueTextfield swaps a port's text for its live value and
 * picks background and text brushes from the port's connection state and value. ReadOnlyTextField
 * copies a prototype field but blocks in-place editing. UnscaledImageField works out its own
 * DPI-corrected rectangle and uses it for both painting and hit testing.
 * CommentReferencesFunctionBlockBasesBuilder checks a Comment and a FunctionBlockBase given in
 * either order, then creates the link between them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using FenteFen.SALDesigner;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	internal class OnlineValueTextfield : TextField
	{

		/// <summary>
		/// Shared by every instance. The green brush marks analog or highlighted values, and the
		/// black brush marks the rest.
		/// </summary>
		public static SolidBrush BackgroundBrush = new SolidBrush(Color.WhiteSmoke);
		public static SolidBrush FalseForegroundBrush = new SolidBrush(Color.Black);
		public static SolidBrush TrueForegroundBrush = new SolidBrush(Color.FromArgb(0, 204, 0));

		/// <summary>
		/// Static, so every OnlineValueTextfield shares one helper. It is created lazily on first
		/// access through ZOrderHelper.
		/// </summary>
		private static DecoratorHostShapeZOrderHelper mZOrderHelper;

		private DecoratorHostShapeZOrderHelper ZOrderHelper
		{
			get
			{
				if (mZOrderHelper == null)
				{
					mZOrderHelper = new DecoratorHostShapeZOrderHelper(new Guid[] { FunctionBlockPort.OnlineValueDomainPropertyId,
					FunctionBlockPort.OnlineValueDomainPropertyId });
				}
				return mZOrderHelper;
			}
		}

		/// <summary>
		/// Copies the prototype's accessibility, autosize, focus, text, font and brush defaults.
		/// The minimum width is fixed at 6.3 characters instead of being copied, so there is room
		/// for the value text.
		/// </summary>
		public OnlineValueTextfield(TextField prototype)
			 : base(prototype.Name)
		{
			this.DefaultAccessibleState = prototype.DefaultAccessibleState;
			this.DefaultAutoSize = prototype.DefaultAutoSize;
			this.DefaultFocusable = prototype.DefaultFocusable;
			this.DefaultText = prototype.DefaultText;
			this.DefaultFontId = prototype.DefaultFontId;
			this.DefaultTextBrushId = prototype.DefaultTextBrushId;
			this.AnchoringBehavior.MinimumHeightInLines = prototype.AnchoringBehavior.MinimumHeightInLines;
			this.AnchoringBehavior.MinimumWidthInCharacters = 6.3;
		}

		/// <summary>
		/// The operator that defines the text currently being displayed.
		/// </summary>
		/// <param name="shape">The shape with this shape field.</param>
		/// <returns>The text that will be drawn in this field.</returns>
		public override string GetDisplayText(ShapeElement shape)
		{
			// The base text is the fallback, returned unchanged unless the parent shape's element
			// is a connected In or Out port on an online block with a value.
			string text = base.GetDisplayText(shape);
			// The field's own shape is a child, so the port is read from the model element behind
			// its parent shape.
			FunctionBlockPort port = ((PresentationElement)shape.ParentShape).ModelElement as FunctionBlockPort;

			if (port != null)
			{
				if (port is InPort || port is OutPort)
				{
					OnlineValue onlineValue = port.OnlineValue;

					// All four conditions must hold before the live value replaces the base text.
					if (null != onlineValue && port.FbBase != null && port.FbBase.IsOnline && port.IsConnected)
					{
						// Use the formatting provided by the domain convertor, which is configured
						// by the OnlineValue attribute within the domain model
						text = onlineValue.ToString(OnlineValueDesiredTextFormat.Text);
						// Lifts the shape above wired links so the filled value box is drawn on
						// top of connector lines.
						ZOrderHelper.ShiftAboveWiredLinks(shape);
						// FillBackground is state on this field instance, so each call overwrites
						// the setting left by the previous call.
						this.FillBackground = true;
					}
					else
					{
						this.FillBackground = false;
					}
				}
			}
			return text;
		}

		public override Brush GetBackgroundBrush(DiagramClientView view, ShapeElement parentShape, ref Color oldColor)
		{
			// By default the brush reproduces the incoming color, which leaves the background as
			// it was.
			SolidBrush b = new SolidBrush(oldColor);
			FunctionBlockPort port = ((PresentationElement)parentShape.ParentShape).ModelElement as FunctionBlockPort;
			InPort inport = port as InPort;
			OutPort outport = port as OutPort;

			if (inport != null || outport != null)
			{
				// Unlike GetDisplayText, this checks only the connection and not online state.
				// Writing oldColor back through the ref parameter lets the caller see the
				// WhiteSmoke color actually chosen.
				if (port.IsConnected)
				{
					b = BackgroundBrush;
					oldColor = b.Color;
				}
			}
			return b;
		}

		public override Brush GetTextBrush(DiagramClientView view, ShapeElement shape)
		{
			// Starts from the style set's brush for this field, which is kept for anything other
			// than a connected In or Out port with a value.
			Brush br = shape.StyleSet.GetBrush(this.GetTextBrushId(view, shape));
			FunctionBlockPort port = ((PresentationElement)shape.ParentShape).ModelElement as FunctionBlockPort;

			if (port != null)
			{
				if (port is InPort || port is OutPort)
				{
					OnlineValue onlineValue = port.OnlineValue;

					if (null != onlineValue && port.IsConnected)
					{
						// Analog port types always get the green brush. Other types are green only
						// when the value asks to be highlighted, and black otherwise.
						if (port.PortDataType.IsAnalogValue() || onlineValue.HasToBeHighlighted)
						{
							br = TrueForegroundBrush;
						}
						else
						{
							br = FalseForegroundBrush;
						}
					}
				}
			}
			return br;
		}
	}

	internal class ReadOnlyTextField : TextField
	{
		public ReadOnlyTextField(TextField prototype)
		: base(prototype.Name)
		{
			this.DefaultAccessibleState = prototype.DefaultAccessibleState;
			this.DefaultAutoSize = prototype.DefaultAutoSize;
			this.DefaultFocusable = prototype.DefaultFocusable;
			this.DefaultText = prototype.DefaultText;
			this.DefaultFontId = prototype.DefaultFontId;
			this.DefaultTextBrushId = prototype.DefaultTextBrushId;
			this.AnchoringBehavior.MinimumHeightInLines = prototype.AnchoringBehavior.MinimumHeightInLines;
			this.AnchoringBehavior.MinimumWidthInCharacters = prototype.AnchoringBehavior.MinimumWidthInCharacters;
		}

        /// <summary>
        /// Defines whether or not the text can be edited by the user clicking on it.
        /// This triggers a dynamic edit with a text box.
        /// </summary>
        /// <param name="parentShape">The shape that contains this shape field.</param>
        /// <param name="view">The view with focus, used to evaluate whether or not the field displays editable text.</param>
        /// <returns>True to allow editing, false to disallow.</returns>
        public override bool CanEditValue(ShapeElement parentShape, DiagramClientView view)
        {
			// Returns false for every shape and view, so clicking the field never opens an edit
			// box.
			return false;
        }
	}

	public class UnscaledImageField : ImageField
	{
		/// <summary>
		/// Zero means the screen DPI has not been measured yet.
		/// </summary>
		private static float mDpiX;
		private static float mDpiY;

		/// <summary>
		/// Reference DPI; at this value the base class drawing is used unchanged.
		/// </summary>
		internal static float DefaultDpi
		{
			get { return 96F; }
		}

		internal static float DpiX
		{
			get
			{
				// Measured once through a Graphics for the desktop (a zero window handle), then
				// cached in the static for the rest of the process.
				if (mDpiX == 0.0f)
				{
					using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					{
						mDpiX = g.DpiX;
					}
				}

				return mDpiX;
			}
		}

		internal static float DpiY
		{
			get
			{
				if (mDpiY == 0.0f)
				{
					using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					{
						mDpiY = g.DpiY;
					}
				}

				return mDpiY;
			}
		}

		public UnscaledImageField(string fieldName, Image image)
		: base(fieldName, image)
		{ }

		public UnscaledImageField(string fieldName)
		: base(fieldName)
		{ }

		public override SizeD GetMinimumSize(ShapeElement parentShape)
		{
			SizeD sizeF = base.GetMinimumSize(parentShape);

			// Unscale the size.
			if(parentShape is DecoratorHostShape)
			if (DpiX != DefaultDpi || DpiY != DefaultDpi)
			{
				// Reached only for DecoratorHostShape parents when either DPI differs from 96. For
				// example, a width of 0.2 at 144 DPI becomes 0.2 * 144 / 96 = 0.3.
				return new SizeD((sizeF.Width * DpiX) / DefaultDpi, (sizeF.Height * DpiY) / DefaultDpi);
			}

			return sizeF;
		}

		public override void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape)
		{
			// Drawing with no offset at default DPI gets around the
			// double-scaling issue with images on shapes and decorators
			if (DpiX == DefaultDpi && DpiY == DefaultDpi)
			{
				// At 96 DPI the base class paints normally.
				base.DoPaint(e, parentShape);
				return;
			}

			if (!GetVisible(parentShape))
			{
				return;
			}

			Image image = this.GetDisplayImage(parentShape);
			// Painting and hit testing share this rectangle, so clicks land where the image is
			// drawn.
			RectangleF drawingRectangle = GetUnscaledRectangle(image, parentShape);

			if (!drawingRectangle.IsEmpty)
			{
				e.Graphics.DrawImage(image, drawingRectangle);
			}
		}

		private RectangleF GetUnscaledRectangle(Image displayImage, ShapeElement parentShape)
		{
			if (displayImage != null)
			{
				SizeF imageSize = ImageHelper.GetImageSize(displayImage);
				// An image is scaled by DPI/96 only when its resolution matches the screen DPI,
				// and is otherwise kept at its own size. A 16-pixel-high image at 144 DPI on a 144
				// DPI screen becomes 24.
				imageSize.Height = displayImage.VerticalResolution == DpiY ? imageSize.Height * DpiY / DefaultDpi : imageSize.Height;
				imageSize.Width = displayImage.HorizontalResolution == DpiX ? imageSize.Width * DpiX / DefaultDpi : imageSize.Width;
				// The decorator is looked up by this field's name. For a DecoratorHostShape it is
				// replaced by the host's own decorator.
				Decorator decorator = null;

				if (parentShape.Decorators != null)
				{
					decorator = parentShape.FindDecorator(Name);
				}

				if (parentShape is DecoratorHostShape)
				{
					decorator = ((DecoratorHostShape)parentShape).Decorator;
				}

				// We can't just use GetBounds or DisplayRectangle because these don't take DPI into account.
				RectangleD shapeBounds = GetBounds(parentShape);
				double top = shapeBounds.Top, left = shapeBounds.Left;
				// The field bounds get the same conditional DPI scaling as the image, so the image
				// and its area stay in proportion.
				double height = displayImage.VerticalResolution == DpiY ? shapeBounds.Height * DpiY / DefaultDpi : shapeBounds.Height;
				double width = displayImage.HorizontalResolution == DpiX ? shapeBounds.Width * DpiX / DefaultDpi : shapeBounds.Width;


				if (!this.AnchoringBehavior.HasTopAnchor && !this.AnchoringBehavior.HasBottomAnchor
				&& !(parentShape is DecoratorHostShape))
				{
					// Without a vertical anchor the area is centred, shifted by the decorator
					// offset. With box height 1, offset 0 and height 0.2, top = 1 * 0.5 - 0.1 =
					// 0.4.
					top = parentShape.BoundingBox.Height * (0.5 + decorator.Offset.Y) - (height / 2);
				}

				if (AnchoringBehavior.HasRightAnchor && !(parentShape is DecoratorHostShape))
				{
					// A right anchor keeps a margin of 0.06 from the right edge, adjusted by the
					// decorator's X offset.
					left = parentShape.BoundingBox.Width - 0.06 + decorator.Offset.X - width;
				}

				if (!this.AnchoringBehavior.HasRightAnchor && !this.AnchoringBehavior.HasLeftAnchor && !(parentShape is DecoratorHostShape))
				{
					// Without a horizontal anchor the area is centred in the same way as the
					// vertical case.
					left = parentShape.BoundingBox.Width * (0.5 + decorator.Offset.X) - (width / 2);
				}

				if (AnchoringBehavior.HasBottomAnchor && !this.AnchoringBehavior.HasTopAnchor && !(parentShape is DecoratorHostShape))
				{
					top = parentShape.BoundingBox.Height - 0.06 + decorator.Offset.Y - height;
				}

				if (parentShape is DecoratorHostShape)
				{
					// A DecoratorHostShape parent ignores anchors and always centres the area in
					// its bounding box.
					top = (parentShape.BoundingBox.Height - height) / 2;
					left = (parentShape.BoundingBox.Width - width) / 2;
				}
				
				// Centres the image inside the computed area. For example, an area width of 0.3
				// with an image width of 0.2 puts the image 0.05 in from the area's left edge.
				return new RectangleF(new PointF((float)(left + (width - imageSize.Width) / 2), (float)(top + (height - imageSize.Height) / 2)), imageSize);
			}
			return RectangleF.Empty;
		}

		public override void DoHitTest(PointD point, ShapeElement parentShape, DiagramHitTestInfo diagramHitTestInfo)
		{
			// Drawing with no offset at default DPI gets around the
			// double-scaling issue with images on shapes and decorators
			if (DpiX == DefaultDpi && DpiY == DefaultDpi)
			{
				// At 96 DPI the base hit test matches the base painting.
				base.DoHitTest(point, parentShape, diagramHitTestInfo);
				return;
			}

			Image image = this.GetDisplayImage(parentShape);

			RectangleD drawingRectangle = GetUnscaledRectangle(image, parentShape);
			if (!drawingRectangle.IsEmpty && drawingRectangle.Contains(point))
			{
				// A hit records this field on the parent shape as the item that was clicked.
				diagramHitTestInfo.HitDiagramItem = new DiagramItem(parentShape, this);
			}
		}
	}

	public static class CommentReferencesFunctionBlockBasesBuilder
	{
		/// <summary>
		/// Either end type counts as a valid source, so a user can start a link from the comment or
		/// from the block.
		/// </summary>
		public static bool CanAcceptSource(ModelElement candidate)
		{
			if (candidate == null)
			{
				return false;
			}
			if (candidate is Comment)
			{
				return true;
			}
			if (candidate is FunctionBlockBase)
			{
				return true;
			}
			return false;

		}

		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
			// A null source with a non-null target throws, while two nulls simply return false.
			if (candidateSource == null)
			{
				if (candidateTarget != null)
				{
					throw new ArgumentNullException("candidateSource");
				}
				return false;
			}
			bool result = CanAcceptSource(candidateSource);
			// With no target yet, the answer depends only on whether the source is acceptable.
			if (!result || candidateTarget == null)
			{
				return result;
			}
			if (result)
			{
				Comment sourceComment = null;
				FunctionBlockBase targetFunctionBlockBase = null;
				CheckCombinationsAndGetSourceAndTarget(candidateSource, candidateTarget, out sourceComment, out targetFunctionBlockBase);
				// Rejects any pair that is not one Comment and one FunctionBlockBase. It also
				// rejects a pair already linked, so the same comment and block never get a second
				// link.
				if ((targetFunctionBlockBase == null) || (sourceComment == null) || (CommentReferencesFunctionBlockBases.GetLinks(sourceComment, targetFunctionBlockBase).Count > 0))
				{
					result = false;
				}
			}
			return result;
		}

		public static ElementLink Connect(ModelElement source, ModelElement target)
		{
			ElementLink link;
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			// Repeats the full check, including the duplicate test, before anything is created.
			if (CanAcceptSourceAndTarget(source, target))
			{
				Comment sourceComment = null;
				FunctionBlockBase targetFunctionBlockBase = null;
				CheckCombinationsAndGetSourceAndTarget(source, target, out sourceComment, out targetFunctionBlockBase);
				if ((sourceComment != null) && (targetFunctionBlockBase != null))
				{
					link = new CommentReferencesFunctionBlockBases(sourceComment, targetFunctionBlockBase);
					// A unique name is set only when the link's domain class has a name property.
					if (DomainClassInfo.HasNameProperty(link))
					{
						DomainClassInfo.SetUniqueName(link);
					}
					return link;
				}
			}
			// Any rejected pair ends here, for example two comments or a pair that is already
			// linked.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Normalises the order so the Comment always fills sourceComment and the block always
		/// fills targetFunctionBlockBase. If the pair does not match, both out values stay null and
		/// the method returns false.
		/// </summary>
		private static bool CheckCombinationsAndGetSourceAndTarget(ModelElement candidate1, ModelElement candidate2, out Comment sourceComment, out FunctionBlockBase targetFunctionBlockBase)
		{
			sourceComment = null;
			targetFunctionBlockBase = null;
			if (candidate2 != null || candidate1 != null)
			{
				if (candidate1 is Comment)
				{
					if (candidate2 is FunctionBlockBase)
					{
						sourceComment = (Comment)candidate1;
						targetFunctionBlockBase = (FunctionBlockBase)candidate2;
						return true;
					}
				}
				else if (candidate1 is FunctionBlockBase && candidate2 is Comment)
				{
					sourceComment = (Comment)candidate2;
					targetFunctionBlockBase = (FunctionBlockBase)candidate1;
					return true;
				}
			}

			return false;
		}
	}
}
