// Stand-in for WPF's PresentationFramework under Mono: the controls and interfaces that the parts'
// classes hold in fields, derive from or implement, so that those classes load. Nothing is drawn;
// views are not shown.
using System.Globalization;

namespace System.Windows
{
    public partial class FrameworkElement : UIElement { }
    public partial class Window : Controls.ContentControl
    {
        // Nothing is shown: closing has nothing to do, a dialog result is what was set.
        public void Close() { }
        /// <summary>
        /// Only stored: WPF closes the window when a dialog result is set and throws for a window
        /// not shown as a dialog.
        /// </summary>
        public bool? DialogResult { get; set; }
    }
    public partial class Application : Threading.DispatcherObject
    {
        public static Application Current { get; private set; }
        // A view's compiled markup is not read (no renderer): none of its elements is made, so the
        // elements it names stay unset; what the view's constructor makes after it stands.
        public static void LoadComponent(object component, Uri resourceLocator) { }
    }
    public abstract partial class FrameworkTemplate { }
    public partial class DataTemplate : FrameworkTemplate { }
    public partial class Style { }
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed partial class ThemeInfoAttribute : Attribute { public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation) { } }
    public enum ResourceDictionaryLocation { None, SourceAssembly, ExternalAssembly }
    // The system's colours as brushes: the window text colour the system reports.
    public static partial class SystemColors
    {
        /// <summary>
        /// Builds a new brush on each read from System.Drawing's window text colour, where WPF
        /// hands back a cached, frozen brush.
        /// </summary>
        public static Media.SolidColorBrush WindowTextBrush
        {
            get
            {
                System.Drawing.Color c = System.Drawing.SystemColors.WindowText;
                return new Media.SolidColorBrush(Media.Color.FromArgb(c.A, c.R, c.G, c.B));
            }
        }
    }
}

namespace System.Windows.Controls
{
    public partial class Control : FrameworkElement { }
    public partial class ContentControl : Control { }
    public partial class HeaderedContentControl : ContentControl { }
    public partial class UserControl : ContentControl { }
    public partial class Page : FrameworkElement { }
    public partial class Label : ContentControl { }
    public partial class GroupBox : HeaderedContentControl { }
    public partial class TabItem : HeaderedContentControl { }
    public partial class TextBox : Primitives.TextBoxBase { }
    public partial class TextChangedEventArgs : RoutedEventArgs { }
    public partial class ScrollViewer : ContentControl { }
    public partial class Decorator : FrameworkElement { }
    public partial class Border : Decorator { }
    public partial class DataGridRow : Control { }
    public partial class DataGridCell : ContentControl { }
    public sealed partial class PasswordBox : Control { }
    public partial class TextBlock : FrameworkElement { }
    public partial class Image : FrameworkElement { }
    public abstract partial class Panel : FrameworkElement { }
    public partial class StackPanel : Panel { }
    public partial class Grid : Panel { }
    public partial class ItemsControl : Control { }
    public partial class Selector : ItemsControl { }
    public partial class ListBox : Selector { }
    public partial class ListView : ListBox { }
    public partial class ComboBox : Selector { }
    public partial class TabControl : Selector { }
    public partial class DataGrid : Selector { }
    public partial class TreeView : ItemsControl { }
    public partial class ButtonBase : ContentControl { }
    public partial class Button : ButtonBase { }
    public partial class CheckBox : ButtonBase { }
    public partial class GridViewColumn : DependencyObject { }
    public abstract partial class DataGridColumn : DependencyObject { }
    public partial class DataGridTemplateColumn : DataGridColumn { }
    public partial class DataTemplateSelector { }
    public partial class StyleSelector { }
    public abstract partial class ValidationRule { public abstract ValidationResult Validate(object value, CultureInfo cultureInfo); }
    public partial class ValidationResult { public ValidationResult(bool isValid, object errorContent) { IsValid = isValid; ErrorContent = errorContent; } public bool IsValid { get; } public object ErrorContent { get; } }
}

namespace System.Windows.Controls.Primitives
{
    public abstract partial class TextBoxBase : Control { }
}

namespace System.Windows.Shapes
{
    public abstract partial class Shape : FrameworkElement { }
    public sealed partial class Rectangle : Shape { }
}

namespace System.Windows.Data
{
    public interface IValueConverter { object Convert(object value, Type targetType, object parameter, CultureInfo culture); object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture); }
    public interface IMultiValueConverter { object Convert(object[] values, Type targetType, object parameter, CultureInfo culture); object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture); }
}

namespace System.Windows.Data
{
    public partial class CollectionView { }
    public partial class ListCollectionView : CollectionView { }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector { void Connect(int connectionId, object target); }
}

namespace Microsoft.Win32
{
    public abstract partial class CommonDialog { }
    public abstract partial class FileDialog : CommonDialog { }
    public sealed partial class SaveFileDialog : FileDialog { }
}
