/*
 * One process-image signal of an alias device, with its direction, safety type, data type, bit
 * size, sign and floating flags, and function id. Name is settable and can differ from BaseName,
 * as HasUserDefinedName reports. Channel and AliasDevice link the IO to its grouping and owner.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public interface IAliasDeviceIO
    {
        string BaseName { get; }
        string Name { get; set; }
        bool HasUserDefinedName { get; }
        IAliasDeviceChannel Channel { get; set; }
        IoDirection Direction { get; }
        IoSafetyType SafetyType { get; }
        int BitSize { get; }
        bool IsSigned { get; }
        bool IsFloating { get; }
        string DataType { get; }
        int FunctionId { get; }
        /// <summary>
        /// Both offsets are in bits, one into the message and one into the data.
        /// </summary>
        int BitOffsMessage { get; }
        int BitOffsData { get; }
        AliasDevice AliasDevice { get; }
        bool IsSafeTimer { get; }
        bool IsChannelsModuleFault { get; }
        bool IsChannelsErrorAck { get; }
    }
}
