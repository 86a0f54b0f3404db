using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// DEFINITION of brushes used in the colour coded mapping table.
    /// Brushes are defined here so that the corresponding meaning, etc. can be defined together with the example implementation.
    /// Addition of parameters, e.g. comments, can be appended with further brushes.
    /// </summary>
    public static class FbPortUsageColorBrushes
    {
        // Brush name: FbPortBrush
        public static readonly Color FbPortBackgroundColor = Color.FromArgb(255, 204, 204, 255);
        /// <summary>
        /// Legend entry for valid function block ports. The broken brush is derived from the same
        /// background so both read as the same category.
        /// </summary>
        public static readonly Color FbPortForegroundColor = Colors.Black;
        public static Brush FbPortBrush = new SolidColorBrush(FbPortBackgroundColor);
        public static Brush BrokenBrush = BrokenBrushesHelper.CreateBrokenBrush(FbPortBackgroundColor);
        public static string FbPortText = Resources.VariableMappingToolWindow_ColourCodeLegend_FbPortText;
        /// <summary>
        /// Shown beside the broken brush in the colour legend.
        /// </summary>
        public static string BrokenText = "FunctionBlock Port is not valid anymore";
    }
}
