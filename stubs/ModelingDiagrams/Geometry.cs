// Stand-in for the DSL Tools modeling framework (not served by any registry): the diagram
// geometry in world units (double precision points, sizes, rectangles and link edge points).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A point in world units.</summary>
	[Serializable]
	public struct PointD
	{
		public static readonly PointD Empty = new PointD();

		public PointD(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public bool IsEmpty { get { return this.X == 0 && this.Y == 0; } }

		public void Offset(double dx, double dy)
		{
			this.X += dx;
			this.Y += dy;
		}

		public static System.Drawing.PointF ToPointF(PointD point) { return new System.Drawing.PointF((float)point.X, (float)point.Y); }

		public static bool operator ==(PointD a, PointD b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(PointD a, PointD b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is PointD && (PointD)obj == this; }
		public override int GetHashCode() { return this.X.GetHashCode() ^ (this.Y.GetHashCode() << 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", this.X, this.Y);
		}
	}

	/// <summary>A size in world units.</summary>
	[Serializable]
	public struct SizeD
	{
		public static readonly SizeD Empty = new SizeD();

		public SizeD(double width, double height)
		{
			this.Width = width;
			this.Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
		public bool IsEmpty { get { return this.Width == 0 && this.Height == 0; } }

		public static bool operator ==(SizeD a, SizeD b) { return a.Width == b.Width && a.Height == b.Height; }
		public static bool operator !=(SizeD a, SizeD b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is SizeD && (SizeD)obj == this; }
		public override int GetHashCode() { return this.Width.GetHashCode() ^ (this.Height.GetHashCode() << 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", this.Width, this.Height);
		}
	}

	/// <summary>A rectangle in world units (location and size).</summary>
	[Serializable]
	public struct RectangleD
	{
		public static readonly RectangleD Empty = new RectangleD();

		public RectangleD(double x, double y, double width, double height)
		{
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		public RectangleD(PointD location, SizeD size) : this(location.X, location.Y, size.Width, size.Height)
		{
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }

		public double Left { get { return this.X; } }
		public double Top { get { return this.Y; } }
		public double Right { get { return this.X + this.Width; } }
		public double Bottom { get { return this.Y + this.Height; } }
		public bool IsEmpty { get { return this.Width <= 0 || this.Height <= 0; } }

		public PointD Location
		{
			get { return new PointD(this.X, this.Y); }
			set { this.X = value.X; this.Y = value.Y; }
		}

		public SizeD Size
		{
			get { return new SizeD(this.Width, this.Height); }
			set { this.Width = value.Width; this.Height = value.Height; }
		}

		public PointD Center { get { return new PointD(this.X + this.Width / 2, this.Y + this.Height / 2); } }

		public static implicit operator RectangleD(System.Drawing.RectangleF rect)
		{
			return new RectangleD(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public System.Drawing.RectangleF ToRectangleF()
		{
			return new System.Drawing.RectangleF((float)this.X, (float)this.Y, (float)this.Width, (float)this.Height);
		}

		public static RectangleD FromLTRB(double left, double top, double right, double bottom)
		{
			return new RectangleD(left, top, right - left, bottom - top);
		}

		public bool Contains(PointD point)
		{
			return point.X >= this.X && point.X <= this.Right && point.Y >= this.Y && point.Y <= this.Bottom;
		}

		public bool Contains(RectangleD rect)
		{
			return rect.X >= this.X && rect.Right <= this.Right && rect.Y >= this.Y && rect.Bottom <= this.Bottom;
		}

		public bool IntersectsWith(RectangleD rect)
		{
			return rect.X < this.Right && this.X < rect.Right && rect.Y < this.Bottom && this.Y < rect.Bottom;
		}

		public void Intersect(RectangleD rect)
		{
			RectangleD result = RectangleD.Intersect(this, rect);
			this = result;
		}

		public static RectangleD Intersect(RectangleD a, RectangleD b)
		{
			double left = Math.Max(a.X, b.X);
			double top = Math.Max(a.Y, b.Y);
			double right = Math.Min(a.Right, b.Right);
			double bottom = Math.Min(a.Bottom, b.Bottom);
			if (right < left || bottom < top)
			{
				return RectangleD.Empty;
			}
			return FromLTRB(left, top, right, bottom);
		}

		public static RectangleD Union(RectangleD a, RectangleD b)
		{
			return FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
		}

		public void Offset(double dx, double dy)
		{
			this.X += dx;
			this.Y += dy;
		}

		public void Offset(PointD delta)
		{
			this.Offset(delta.X, delta.Y);
		}

		public void Inflate(double dx, double dy)
		{
			this.X -= dx;
			this.Y -= dy;
			this.Width += 2 * dx;
			this.Height += 2 * dy;
		}

		public void Inflate(SizeD size)
		{
			this.Inflate(size.Width, size.Height);
		}

		public static bool operator ==(RectangleD a, RectangleD b)
		{
			return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
		}

		public static bool operator !=(RectangleD a, RectangleD b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is RectangleD && (RectangleD)obj == this; }
		public override int GetHashCode() { return this.Location.GetHashCode() ^ (this.Size.GetHashCode() << 2); }

		/// <summary>The text form written to diagram files: "x, y, width, height".</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:R}, {1:R}, {2:R}, {3:R}", this.X, this.Y, this.Width, this.Height);
		}

		/// <summary>Reads the "x, y, width, height" form written by <see cref="ToString"/>.</summary>
		public static RectangleD Parse(string text)
		{
			string[] parts = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 4)
			{
				throw new FormatException(text);
			}
			double[] values = new double[4];
			for (int i = 0; i < 4; i++)
			{
				values[i] = double.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return new RectangleD(values[0], values[1], values[2], values[3]);
		}
	}

	/// <summary>The kind of a link's edge point.</summary>
	public enum VGPointType
	{
		Normal = 0,
		JumpStart = 1,
		JumpEnd = 2,
	}

	/// <summary>One corner of a link's route.</summary>
	[Serializable]
	public class EdgePoint
	{
		public EdgePoint()
		{
		}

		public EdgePoint(PointD point) : this(point, VGPointType.Normal)
		{
		}

		public EdgePoint(double x, double y) : this(new PointD(x, y), VGPointType.Normal)
		{
		}

		public EdgePoint(PointD point, VGPointType flag)
		{
			this.Point = point;
			this.Flag = flag;
		}

		public EdgePoint(double x, double y, VGPointType flag) : this(new PointD(x, y), flag)
		{
		}

		public PointD Point { get; set; }
		public VGPointType Flag { get; set; }
		public double X { get { return this.Point.X; } }
		public double Y { get { return this.Point.Y; } }

		public override bool Equals(object obj)
		{
			EdgePoint other = obj as EdgePoint;
			return other != null && other.Point == this.Point && other.Flag == this.Flag;
		}

		public override int GetHashCode() { return this.Point.GetHashCode(); }
	}

	/// <summary>The route of a link: its edge points in order, from the source end to the target end.</summary>
	[Serializable]
	public class EdgePointCollection : List<EdgePoint>
	{
		public EdgePointCollection()
		{
		}

		public EdgePointCollection(IEnumerable<EdgePoint> points) : base(points)
		{
		}

		public void Add(PointD point)
		{
			this.Add(new EdgePoint(point));
		}

		/// <summary>The text form written to diagram files: "(x : y[ : flag]); ...".</summary>
		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (EdgePoint point in this)
			{
				parts.Add(point.Flag == VGPointType.Normal
					? string.Format(CultureInfo.InvariantCulture, "({0} : {1})", point.Point.X, point.Point.Y)
					: string.Format(CultureInfo.InvariantCulture, "({0} : {1} : {2})", point.Point.X, point.Point.Y, point.Flag));
			}
			return string.Join("; ", parts);
		}

		/// <summary>Reads the form written by <see cref="ToString"/>.</summary>
		public static EdgePointCollection Parse(string text)
		{
			EdgePointCollection result = new EdgePointCollection();
			foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] values = part.Trim().Trim('(', ')').Split(':');
				if (values.Length < 2)
				{
					throw new FormatException(text);
				}
				PointD point = new PointD(
					double.Parse(values[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
					double.Parse(values[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
				VGPointType flag = values.Length > 2 ? (VGPointType)Enum.Parse(typeof(VGPointType), values[2].Trim()) : VGPointType.Normal;
				result.Add(new EdgePoint(point, flag));
			}
			return result;
		}
	}

	/// <summary>A point of a shape where links end.</summary>
	public sealed class ConnectionPoint
	{
		public ConnectionPoint(PointD center) { this.Center = center; }
		public PointD Center { get; private set; }
	}

	/// <summary>A change of a property a shape shows: its name, old and new value.</summary>
	public class PropertyChangedEventArgs : System.EventArgs
	{
		public PropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
		{
			this.PropertyName = propertyName;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
		public string PropertyName { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}
}
