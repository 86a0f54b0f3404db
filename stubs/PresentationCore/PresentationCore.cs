// Stand-in for WPF's PresentationCore under Mono: the types that the parts' classes hold in fields,
// derive from or implement, so that those classes load. Nothing is drawn; views are not shown.
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public partial class Visual : DependencyObject { }
    public partial class UIElement : Visual
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(UIElement));
    }
    public enum Visibility { Visible, Hidden, Collapsed }
    public partial class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Input
{
    public partial class InputEventArgs : RoutedEventArgs { }
    public partial class KeyboardEventArgs : InputEventArgs { }
    public partial class KeyEventArgs : KeyboardEventArgs { }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public partial class KeyboardFocusChangedEventArgs : KeyboardEventArgs { }
    public delegate void KeyboardFocusChangedEventHandler(object sender, KeyboardFocusChangedEventArgs e);
    public partial class MouseEventArgs : InputEventArgs { }
    public partial class MouseButtonEventArgs : MouseEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public partial class TextCompositionEventArgs : InputEventArgs { }
    public sealed partial class CanExecuteRoutedEventArgs : RoutedEventArgs { }
    public sealed partial class ExecutedRoutedEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Interop
{
    public abstract partial class PresentationSource : DispatcherObject { }
    public partial class HwndSource : PresentationSource { }
}

namespace System.Windows.Media
{
    public abstract partial class ImageSource : Freezable { protected override Freezable CreateInstanceCore() { return null; } }
    public abstract partial class Brush : Freezable { }
    public sealed partial class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        /// <summary>
        /// A plain property in this stub, with no change notification and no refusal, where WPF
        /// backs Color with a dependency property and throws when the brush is frozen.
        /// </summary>
        public Color Color { get; set; }
        protected override Freezable CreateInstanceCore() { return new SolidColorBrush(); }
    }
    public partial struct Color
    {
        /// <summary>
        /// Public fields here, where WPF's Color has properties that keep its scRGB values in step.
        /// </summary>
        public byte A, R, G, B;
        public static Color FromRgb(byte r, byte g, byte b) { return FromArgb(255, r, g, b); }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }
    // The named colours the parts use.
    public static partial class Colors
    {
        public static Color Blue { get { return Color.FromRgb(0x00, 0x00, 0xFF); } }
        public static Color Purple { get { return Color.FromRgb(0x80, 0x00, 0x80); } }
        public static Color SlateGray { get { return Color.FromRgb(0x70, 0x80, 0x90); } }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract partial class BitmapSource : ImageSource { }
}
