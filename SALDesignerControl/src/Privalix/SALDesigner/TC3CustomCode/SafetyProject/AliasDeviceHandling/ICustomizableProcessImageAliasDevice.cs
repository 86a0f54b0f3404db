/*
 * Alias devices whose process image can be customized per direction: allowed message sizes and
 * data types, snapping a proposed data bit offset to the next or previous allowed one, and reading
 * or replacing the data IOs.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    internal interface ICustomizableProcessImageAliasDevice
    {
        /// <summary>
        /// The flag selects whether the sizes are returned in bits or in bytes.
        /// </summary>
        IEnumerable<int> GetPossibleMessageDataSizes(IoDirection direction, bool inBitsInsteadOfBytes);
        IEnumerable<CustomizeProcessImageDataType> GetPossibleDataTypes(IoDirection direction);
        int GetNextPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize);
        int GetPreviousPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize);

        IEnumerable<IAliasDeviceIO> GetDataIOs(IoDirection direction);
        void SetDataIOs(IoDirection direction, int nSafeDataBits, IEnumerable<IAliasDeviceIO> newSafeUserIOs);
    }

}
