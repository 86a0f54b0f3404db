/*
 * Visual Studio DialogWindow subclass with no members, used as base for dialogs.
 */
using Microsoft.VisualStudio.PlatformUI;
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs
{
    public class DialogWindowVsAware : DialogWindow
    {

    }
}
