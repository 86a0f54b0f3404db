/*
 * Queries CoE object dictionary metadata over an ADS client: existing indices, highest subindex,
 * read/write access and bit size. Each call reports success as a bool and returns its answer
 * through an out parameter.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	using System.Collections.Generic;
	using global::TwinCAT.Ads;

	internal interface ICoeSdoInformation
	{
		TcAdsClient TcAdsClient { get; }

		bool GetAvailableIndices(out HashSet<uint> availableIndices);
		bool GetMaxSubIndex(uint index, out uint maxSubIndex);
		bool CanRead(uint index, uint subIndex, out bool canRead);
		bool CanWrite(uint index, uint subIndex, out bool canWrite);
		bool GetBitSize(uint index, uint subIndex, out int bitSize);
	}
}
