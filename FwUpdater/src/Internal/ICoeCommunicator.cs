/*
 * Reads and writes CoE entries by index and subindex over an ADS client, reporting success as a
 * bool.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	using global::TwinCAT.Ads;

	internal interface ICoeCommunicator
	{
		TcAdsClient TcAdsClient { get; }

		bool Read(uint index, uint subIndex, uint length, out byte[] data);
		bool Write(uint index, uint subIndex, byte[] data);
	}
}
