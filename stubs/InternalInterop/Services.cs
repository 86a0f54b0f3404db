// Stand-in for Visual Studio's internal interop assembly (Microsoft.Internal.VisualStudio.Interop):
// the service types the VS Shell library's DialogPage asks its service providers for. Visual Studio
// answers them; a host that does not offer them is answered "no service", and the page keeps to its
// settings store.
using System.Runtime.InteropServices;

namespace Microsoft.Internal.VisualStudio.Shell.Interop
{
    /// <summary>The unified settings manager service, asked for when a page is made.</summary>
    [Guid("6B7F4E2A-3C51-4D8E-9A20-5F1B7C3D9E04")]
    public interface SVsUnifiedSettingsManager
    {
    }

    /// <summary>The profile data manager's control of lazily imported settings, asked for before a page loads its settings.</summary>
    public interface IVsProfileLazyImportControl
    {
        void CompletePendingLazyImportsForLoadedPackages();
    }
}
