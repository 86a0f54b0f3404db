// Stand-in members of WPF's PresentationCore that the firmware update wizard's view models call
// under Mono: the command manager, asked to re-query the commands' states when a page's validity
// changes. Nothing is drawn: the subscribers (the views' commands) are told at once.
namespace System.Windows.Input
{
    public sealed partial class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, EventArgs.Empty);
        }
    }
}
