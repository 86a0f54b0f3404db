// Stand-in for the DSL Tools modeling framework (not served by any registry): style sets holding
// the fonts, pens and brushes of shapes by resource id, with per-shape overrides over the class set.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Names a font, pen or brush inside a style set.</summary>
	public sealed class StyleSetResourceId : IEquatable<StyleSetResourceId>
	{
		public StyleSetResourceId(string prefix, string name)
		{
			this.Prefix = prefix ?? string.Empty;
			this.Name = name ?? string.Empty;
		}

		public string Prefix { get; private set; }
		public string Name { get; private set; }

		public bool Equals(StyleSetResourceId other)
		{
			return other != null && other.Prefix == this.Prefix && other.Name == this.Name;
		}

		public override bool Equals(object obj) { return this.Equals(obj as StyleSetResourceId); }
		public override int GetHashCode() { return (this.Prefix + "/" + this.Name).GetHashCode(); }
		public override string ToString() { return this.Prefix + this.Name; }
	}

	public static class DiagramFonts
	{
		public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeText");
		public static readonly StyleSetResourceId CommentText = new StyleSetResourceId(string.Empty, "CommentText");
		public static readonly StyleSetResourceId ConnectorText = new StyleSetResourceId(string.Empty, "ConnectorText");
	}

	public static class DiagramPens
	{
		public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId(string.Empty, "ShapeOutline");
		public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId(string.Empty, "ConnectionLine");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");
		public static readonly StyleSetResourceId FocusIndicator = new StyleSetResourceId(string.Empty, "FocusIndicator");
		public static readonly StyleSetResourceId FocusIndicatorBackground = new StyleSetResourceId(string.Empty, "FocusIndicatorBackground");
		public static readonly StyleSetResourceId SwimlaneSeparator = new StyleSetResourceId(string.Empty, "SwimlaneSeparator");
	}

	public static class DiagramBrushes
	{
		public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId(string.Empty, "ShapeBackground");
		public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeTextBrush");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");
		public static readonly StyleSetResourceId DiagramBackground = new StyleSetResourceId(string.Empty, "DiagramBackground");
		public static readonly StyleSetResourceId SwimlaneHeaderBackground = new StyleSetResourceId(string.Empty, "SwimlaneHeaderBackground");
	}

	[Flags]
	public enum PenSettingsFlags
	{
		None = 0,
		Color = 1,
		Width = 2,
		DashStyle = 4,
	}

	public class FontSettings
	{
		public FontSettings()
		{
			this.Name = "Tahoma";
			this.Size = 0.1f;
			this.Style = FontStyle.Regular;
		}

		public string Name { get; set; }
		public float Size { get; set; }
		public FontStyle Style { get; set; }

		internal FontSettings Clone() { return (FontSettings)this.MemberwiseClone(); }
	}

	public class PenSettings
	{
		private Color color = Color.Black;
		private float width = 0.01f;
		private DashStyle dashStyle = DashStyle.Solid;

		public PenSettingsFlags Flags { get; internal set; }
		public Color Color { get { return this.color; } set { this.color = value; this.Flags |= PenSettingsFlags.Color; } }
		public float Width { get { return this.width; } set { this.width = value; this.Flags |= PenSettingsFlags.Width; } }
		public DashStyle DashStyle { get { return this.dashStyle; } set { this.dashStyle = value; this.Flags |= PenSettingsFlags.DashStyle; } }

		internal PenSettings Clone() { return (PenSettings)this.MemberwiseClone(); }

		/// <summary>Whether this setting was given here (rather than taken from the style set below).</summary>
		public bool IsOverridden(PenSettingsFlags flag) { return (this.Flags & flag) != 0; }

		internal void Apply(PenSettings overrides)
		{
			if ((overrides.Flags & PenSettingsFlags.Color) != 0) { this.Color = overrides.Color; }
			if ((overrides.Flags & PenSettingsFlags.Width) != 0) { this.Width = overrides.Width; }
			if ((overrides.Flags & PenSettingsFlags.DashStyle) != 0) { this.DashStyle = overrides.DashStyle; }
		}
	}

	public class BrushSettings
	{
		public BrushSettings()
		{
			this.Color = Color.White;
		}

		public Color Color { get; set; }

		internal BrushSettings Clone() { return (BrushSettings)this.MemberwiseClone(); }
	}

	/// <summary>The fonts, pens and brushes of a shape class (the class set) or of one shape (its overrides over the class set).</summary>
	public class StyleSet
	{
		private readonly StyleSet parent;
		private readonly Dictionary<StyleSetResourceId, FontSettings> fonts = new Dictionary<StyleSetResourceId, FontSettings>();
		private readonly Dictionary<StyleSetResourceId, PenSettings> pens = new Dictionary<StyleSetResourceId, PenSettings>();
		private readonly Dictionary<StyleSetResourceId, BrushSettings> brushes = new Dictionary<StyleSetResourceId, BrushSettings>();

		public StyleSet()
		{
		}

		public StyleSet(StyleSet parent)
		{
			this.parent = parent;
		}

		public void AddFont(StyleSetResourceId id, StyleSetResourceId baseId, FontSettings settings)
		{
			FontSettings value = this.FindFont(baseId) ?? new FontSettings();
			value = value.Clone();
			if (settings != null)
			{
				if (settings.Name != null) { value.Name = settings.Name; }
				value.Size = settings.Size;
				value.Style = settings.Style;
			}
			this.fonts[id] = value;
		}

		public void AddFont(StyleSetResourceId id, FontSettings settings)
		{
			this.fonts[id] = settings.Clone();
		}

		public void AddPen(StyleSetResourceId id, StyleSetResourceId baseId, PenSettings settings)
		{
			PenSettings value = (this.FindPen(baseId) ?? new PenSettings()).Clone();
			if (settings != null)
			{
				value.Apply(settings);
			}
			this.pens[id] = value;
		}

		public void AddBrush(StyleSetResourceId id, StyleSetResourceId baseId, BrushSettings settings)
		{
			BrushSettings value = (this.FindBrush(baseId) ?? new BrushSettings()).Clone();
			if (settings != null)
			{
				value.Color = settings.Color;
			}
			this.brushes[id] = value;
		}

		public void OverrideFont(StyleSetResourceId id, FontSettings settings)
		{
			this.AddFont(id, id, settings);
		}

		public void OverridePen(StyleSetResourceId id, PenSettings settings)
		{
			PenSettings value = (this.FindPen(id) ?? new PenSettings()).Clone();
			value.Flags = PenSettingsFlags.None;
			value.Apply(settings);
			this.pens[id] = value;
		}

		public void OverrideBrush(StyleSetResourceId id, BrushSettings settings)
		{
			this.brushes[id] = settings.Clone();
		}

		public PenSettings GetOverriddenPenSettings(StyleSetResourceId id)
		{
			PenSettings value;
			return this.pens.TryGetValue(id, out value) ? value.Clone() : null;
		}

		public FontSettings GetFontSettings(StyleSetResourceId id)
		{
			return (this.FindFont(id) ?? new FontSettings()).Clone();
		}

		public PenSettings GetPenSettings(StyleSetResourceId id)
		{
			return (this.FindPen(id) ?? new PenSettings()).Clone();
		}

		public BrushSettings GetBrushSettings(StyleSetResourceId id)
		{
			return (this.FindBrush(id) ?? new BrushSettings()).Clone();
		}

		public Font GetFont(StyleSetResourceId id)
		{
			FontSettings settings = this.GetFontSettings(id);
			return new Font(settings.Name, settings.Size, settings.Style, GraphicsUnit.World);
		}

		public Pen GetPen(StyleSetResourceId id)
		{
			PenSettings settings = this.GetPenSettings(id);
			return new Pen(settings.Color, settings.Width) { DashStyle = settings.DashStyle };
		}

		public Brush GetBrush(StyleSetResourceId id)
		{
			return new SolidBrush(this.GetBrushSettings(id).Color);
		}

		private FontSettings FindFont(StyleSetResourceId id)
		{
			FontSettings value;
			if (id != null && this.fonts.TryGetValue(id, out value)) { return value; }
			return this.parent != null ? this.parent.FindFont(id) : null;
		}

		private PenSettings FindPen(StyleSetResourceId id)
		{
			PenSettings value;
			if (id != null && this.pens.TryGetValue(id, out value)) { return value; }
			return this.parent != null ? this.parent.FindPen(id) : null;
		}

		private BrushSettings FindBrush(StyleSetResourceId id)
		{
			BrushSettings value;
			if (id != null && this.brushes.TryGetValue(id, out value)) { return value; }
			return this.parent != null ? this.parent.FindBrush(id) : null;
		}
	}
}
