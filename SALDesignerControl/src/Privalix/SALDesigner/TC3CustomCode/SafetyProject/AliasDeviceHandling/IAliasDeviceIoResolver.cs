/*
 * Finds an alias device IO from its direction, sdsId, data bit offset and function id, and turns
 * IOs and raw online byte values into text.
 */
using System;
using System.Collections.Generic;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public interface IAliasDeviceIoResolver
    {
        IAliasDeviceIO Resolve(IoDirection direction, Int32 sdsId, int bitOffsData, int functionId);

        string ToString(IAliasDeviceIO io);
        string ToString(IAliasDeviceIO io, string format);
        string ConvertOnlineValueToString(IAliasDeviceIO io, IEnumerable<byte> value);
    }
}
