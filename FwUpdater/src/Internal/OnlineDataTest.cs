/*
 * Groups an object index, subindex, length and data bytes. All four properties are private and the
 * constructor leaves them at their defaults.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    using Vsx;

    internal class OnlineDataTest
    {
        private uint Index { get; set; }
        private uint SubIndex { get; set; }
        private uint Length { get; set; }
        private byte[] Data { get; set; }

        public OnlineDataTest()
        {
        }
    }
}
