using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Brushes of the colour coded mapping table for group port usages, as FbPortUsageColorBrushes
    /// holds them for function block ports: a linked group port and a broken one.
    /// </summary>
    public static class GroupPortUsageColorBrushes
    {
        public static readonly Color GroupPortBackgroundColor = Color.FromArgb(255, 204, 255, 204);
        public static Brush GroupPortBrush = new SolidColorBrush(GroupPortBackgroundColor);
        public static Brush BrokenBrush = BrokenBrushesHelper.CreateBrokenBrush(GroupPortBackgroundColor);
    }
}
