/*
 * Plain IDataBackup holder that only stores the AMS address and data bytes; both stay unset until
 * assigned.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    using global::TwinCAT.Ads;

    internal class ProjectBackup : IDataBackup
    {
        public AmsAddress AmsAddress { get; set; }

        public byte[] Data { get; set; }

        public ProjectBackup()
        {
        }
    }
}
