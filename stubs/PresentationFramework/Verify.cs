// Stand-in members of WPF's PresentationFramework that the process image update calls on its way
// (the restore-links dialog's result, read only after the dialog was shown): nothing is shown, so
// a window's dialog result is what was set.
namespace System.Windows
{
    public partial class Window
    {
        public bool? DialogResult { get; set; }
    }
}
