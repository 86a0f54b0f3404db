// Stand-in members of WPF's PresentationFramework that the download and deletion wizards' page
// actions call (the EL6910's publish path): nothing is shown, so closing a window has nothing to do.
namespace System.Windows
{
    public partial class Window
    {
        public void Close() { }
    }
}
