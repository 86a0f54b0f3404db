/*
 * Embedded interop copy of the precompiled-header option enum, identified by its scope GUID and
 * full type name.
 */
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    [TypeIdentifier("59A9ABBD-B8EF-4262-9A2A-9D043EE8752C", "Microsoft.VisualStudio.VCProjectEngine.pchOption")]
    public enum pchOption
    {
        pchNone = 0,
        pchCreateUsingSpecific = 1,
        pchUseUsingSpecific = 2
    }
}
