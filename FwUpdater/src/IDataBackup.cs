/*
 * Pairs a raw backup byte array with the AMS address it belongs to.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater
{
	using global::TwinCAT.Ads;

	public interface IDataBackup
	{
		AmsAddress AmsAddress
		{
			get;
			set;
		}

		byte[] Data
		{
			get;
			set;
		}
	}
}
