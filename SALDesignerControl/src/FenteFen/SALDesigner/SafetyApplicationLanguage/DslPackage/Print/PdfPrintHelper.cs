using System.Linq;
using Microsoft.VisualStudio.Project;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
	public static class PdfPrintHelper
	{
		/// <summary>
		/// Returns a full pdf path in filePath not yet on disk, adding a counter when needed, e.g.
		/// "Main.pdf" then "Main_(1).pdf", "Main_(2).pdf".
		/// </summary>
		public static string GenerateUniqueName(string filePath, string itemName)
		{
			// Invalid characters are replaced with "_" first, so the existence check and the
			// returned path use the same name.
			if (Utilities.IsFileNameInvalid(itemName))
			{
				itemName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.MakeValidFilePart(itemName, "_", true);
			}
			var file = new System.IO.FileInfo(System.IO.Path.Combine(filePath, itemName + ".pdf"));
			int i = 0;
			while (file.Exists)
			{
				i++;
				file = new System.IO.FileInfo(System.IO.Path.Combine(filePath, itemName + "_(" + i + ").pdf"));
			}
			// The suffix is added only when at least one candidate already existed, so the first
			// free name keeps the bare item name.
			if (i > 0)
			{
				itemName = itemName + "_(" + i + ")";
			}
			return System.IO.Path.Combine(filePath, itemName + ".pdf");
		}

		/// <summary>
		/// Deep-copies the list by calling Clone on each element; a null element throws.
		/// </summary>
		public static System.Collections.Generic.List<T> Clone<T>(this System.Collections.Generic.List<T> listToClone) where T : System.ICloneable
		{
			return listToClone.ConvertAll((item) => (T)item.Clone());
		}

		/// <summary>
		/// Splits into consecutive lists of chunkSize items, the last one possibly shorter, e.g. 5
		/// items by 2 give [2,2,1]; chunkSize 0 throws on division by zero.
		/// </summary>
		public static System.Collections.Generic.List<System.Collections.Generic.List<T>> ChunkBy<T>(this System.Collections.Generic.List<T> source, int chunkSize)
		{
			return source
				.Select((x, i) => new { Index = i, Value = x })
				.GroupBy(x => x.Index / chunkSize)
				.Select(x => x.Select(v => v.Value).ToList())
				.ToList();
		}

		public static System.Collections.Generic.List<int> FbPerPageSelectIndex = new System.Collections.Generic.List<int>() { 1, 2, 4, 6, 8 };

		public static void AddRange<T>(this System.Collections.Generic.ICollection<T> target, System.Collections.Generic.IEnumerable<T> source)
		{
			if (target == null)
			{ throw new System.ArgumentNullException("target"); }

			if (source == null)
			{ throw new System.ArgumentNullException("source"); }

			foreach (var element in source)
			{
				target.Add(element);
			}
		}

		/// <summary>
		/// Adds 0.2 and multiplies by 96, e.g. 1.0 gives 115.2; ConvertToDpi is its exact inverse.
		/// </summary>
		public static double ConvertFromDpi(double size)
		{
			return (size + 0.2) * 96;
		}

		public static double ConvertToDpi(double size)
		{
			return size / 96 - 0.2;
		}

		/// <summary>
		/// ConvertFromDpi result divided by 2.4, e.g. 1.0 gives 115.2 / 2.4 = 48.
		/// </summary>
		public static double ConvertToXRectSize(double size)
		{
			return ConvertFromDpi(size) / 2.4;
		}

		/// <summary>
		/// This function returns an intersection point of two lines. Each line is define by two points. First line is from (x1,y1) to (x2,y2), second from (x3,y3) to (x4,y4).
		/// </summary>
		/// <param name="x1">starting X point of first line.</param>
		/// <param name="y1">starting Y point of first line.</param>
		/// <param name="x2">ending X point of first line.</param>
		/// <param name="y2">ending Y point of first line.</param>
		/// <param name="x3">starting X point of second line.</param>
		/// <param name="y3">starting Y point of second line.</param>
		/// <param name="x4">ending X point of second line.</param>
		/// <param name="y4">ending Y point of second line.</param>
		/// <returns>XPoint. Returns XPoint(-1,-1) if there is no intersection.</returns>
		public static XPoint TwoLineIntersect(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			double x, y, ua, ub;

			// ua and ub are the positions of the crossing along each segment, 0 at the start point
			// and 1 at the end point.
			ua = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / ((y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1));
			ub = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / ((y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1));

			// Only a crossing within both segments counts. Parallel segments give a zero
			// denominator, so ua and ub are infinite or NaN and fail this test.
			if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1)
			{
				x = x1 + ua * (x2 - x1);
				y = y1 + ua * (y2 - y1);
				return new XPoint(x, y);
			}

			// (-1,-1) means no crossing, so callers cannot tell it apart from a real crossing at
			// that point.
			return new XPoint(-1, -1);
		}
	}
}
