// Stand-in for the text image provider flags of the VS shell interop that a project's
// IVsProjectTextImageProvider receives (the open mode and the close disposition). The served interop
// package holds other names for them (VSPTIP_ReadOnly/ReadWrite, VSPTIP_Close/ToOpen/Modified), so the
// names the safety project reads are declared here, numbered by this stand-in; nothing but the host
// passes them, and the host stand-in passes none.
namespace Microsoft.VisualStudio.Project
{
    public enum __VSPTIP_MODE : uint
    {
        VSPTIP_DDT = 1,
        VSPTIP_SAVEACOPY = 2,
    }

    public enum __VSPTIP_CLOSE : uint
    {
        VSPTIP_NONE = 0,
        VSPTIP_DISCARDTEXTIMAGE = 1,
        VSPTIP_SAVETEXTIMAGE = 2,
        VSPTIP_DESTROY = 3,
    }
}
