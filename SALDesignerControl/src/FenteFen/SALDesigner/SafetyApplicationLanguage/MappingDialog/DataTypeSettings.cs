/*
 * Each unsigned member adds 256 to its signed counterpart, for example UINT 272 = INT 16 + 256.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    [Flags]
    public enum DataTypeSettings
    {
        UNKNOWN = 255,
        NONE = 0,
        BOOL = 1,
        SINT = 8,
        USINT = 264,
        INT = 16,
        UINT = 272,
        DINT = 32,
        UDINT = 288
    }
}
