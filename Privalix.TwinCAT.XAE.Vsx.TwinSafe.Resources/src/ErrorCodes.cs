/*
 * Defines named unsigned 32-bit error codes; the one shown has its high bit set.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources
{
    public enum ErrorCodes : uint
    {
        GroupModelElementIdsNotUnique = 0x80000001,
    }
}
