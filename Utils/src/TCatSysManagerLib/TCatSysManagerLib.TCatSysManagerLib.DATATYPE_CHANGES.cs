/*
 * Declares the two data type change kinds, add and delete, for COM interop.
 */
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
    [TypeIdentifier("3C49D6C3-93DC-11D0-B162-00A0248C244B", "TCatSysManagerLib.DATATYPE_CHANGES")]
    public enum DATATYPE_CHANGES
    {
        DTCG_ADD,
        DTCG_DEL
    }
}
