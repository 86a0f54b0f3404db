// Stand-in for WPF's PresentationFramework under Mono: what the editor views of the group
// configuration, data type and lookup table files set up when their editor factory makes them (a
// content control's content, an element's data context, an items control's display member, bindings
// of its properties). Values are kept; bindings are recorded and not evaluated, since nothing is drawn.
using System.Collections.Generic;
using System.Windows.Data;

namespace System.Windows
{
    public partial class FrameworkElement
    {
        private readonly Dictionary<DependencyProperty, BindingBase> bindings = new Dictionary<DependencyProperty, BindingBase>();

        public object DataContext { get; set; }

        /// <summary>The binding set for the property, null where none is.</summary>
        public BindingBase GetBinding(DependencyProperty dp)
        {
            BindingBase binding;
            return bindings.TryGetValue(dp, out binding) ? binding : null;
        }

        public BindingExpressionBase SetBinding(DependencyProperty dp, BindingBase binding)
        {
            bindings[dp] = binding;
            return null;
        }
    }
}

namespace System.Windows.Controls
{
    public partial class ContentControl
    {
        public object Content { get; set; }
    }

    public partial class ItemsControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(Collections.IEnumerable), typeof(ItemsControl));

        public string DisplayMemberPath { get; set; }
    }
}

namespace System.Windows.Data
{
    public abstract partial class BindingBase { }
    public partial class Binding : BindingBase
    {
        public Binding(string path) { Path = new PropertyPath(path); }
        public PropertyPath Path { get; set; }
    }
    public abstract partial class BindingExpressionBase { }
}

namespace System.Windows
{
    public sealed partial class PropertyPath
    {
        public PropertyPath(string path, params object[] pathParameters) { Path = path; }
        public string Path { get; set; }
    }
}
