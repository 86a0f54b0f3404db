using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Selection state of a shape in a view.
    /// </summary>
    internal static class ShapeSelection
    {
        /// <summary>
        /// Whether the shape is among the items selected in <paramref name="view"/>.
        /// </summary>
        public static bool Selected(this ShapeElement shape, DiagramClientView view)
        {
            return view != null && view.Selection != null && view.Selection.Any(item => item.Shape == shape);
        }
    }
}
