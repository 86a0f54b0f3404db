/*
 * A group's view of one IO, with the same shape as an alias device IO but with name, channel, bit
 * size and data type settable. BitOffsData has only a getter, so SetNewData is the one member here
 * that takes a new bit offset. It sets name, offset, size and data type together.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public interface IGroupIO
    {
        string Name { get; set; }
        Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceChannel Channel { get; set; }
        Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection Direction { get; }
        Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType SafetyType { get; }
        int BitSize { get; set; }
        bool IsSigned { get; }
        bool IsFloating { get; }
        string DataType { get; set; }
        int FunctionId { get; }
        int BitOffsMessage { get; }
        int BitOffsData { get; }

        void SetNewData(string name, int bitOffset, int bitSize, string dataType);
    }
}
