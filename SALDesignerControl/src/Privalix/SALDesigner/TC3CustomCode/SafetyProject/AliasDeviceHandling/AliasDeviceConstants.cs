using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>Constants of the alias devices shared by the target systems' process image layouts.</summary>
    public static class AliasDeviceConstants
    {
        /// <summary>
        /// Data types whose bit-only process image data is padded to whole bytes (an area of its own
        /// after the word-aligned messages). No data type of the project is known to need it.
        /// </summary>
        public static readonly List<AliasDeviceDataType> BITONLY_POINTER_DATA_TYPES_REQUIRING_PADDING = new List<AliasDeviceDataType>();
    }
}
