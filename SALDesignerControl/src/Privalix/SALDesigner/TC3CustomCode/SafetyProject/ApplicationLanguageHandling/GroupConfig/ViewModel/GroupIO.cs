/*
 * A plain mutable holder for one group I/O entry: name, data and message bit offsets, size, type,
 * direction, safety type and channel are auto-properties with no validation or change
 * notification. SetNewData overwrites the name, data bit offset, size and type together and leaves
 * the message offset and the other properties untouched.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public class GroupIO : IGroupIO
    {
        #region IGroupIO Members

        public int BitOffsData { get; set; }

        public int BitOffsMessage { get; set; }

        public int BitSize { get; set; }

        public IAliasDeviceChannel Channel { get; set; }

        public string DataType { get; set; }

        public IoDirection Direction { get; set; }

        public int FunctionId { get; set; }

        public bool IsFloating { get; set; }

        public bool IsSigned { get; set; }

        public string Name { get; set; }

        public IoSafetyType SafetyType { get; set; }

        public void SetNewData(string name, int bitOffset, int bitSize, string dataType)
        {
            Name = name;
            BitOffsData = bitOffset;
            BitSize = bitSize;
            DataType = dataType;
        }

        #endregion
    }
}
