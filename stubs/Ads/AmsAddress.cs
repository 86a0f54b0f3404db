// Stand-in for the ADS client library's AmsAddress: an AmsNetId plus an ADS port.
namespace TwinCAT.Ads
{
    public class AmsAddress
    {
        public AmsAddress(AmsNetId netId, int port)
        {
            NetId = netId;
            Port = port;
        }

        public AmsAddress(string netId, int port) : this(new AmsNetId(netId), port)
        {
        }

        public AmsAddress(AmsAddress address) : this(new AmsNetId(address.NetId), address.Port)
        {
        }

        public AmsNetId NetId { get; set; }
        public int Port { get; set; }

        public override string ToString()
        {
            return NetId + ":" + Port;
        }

        public override bool Equals(object obj)
        {
            AmsAddress other = obj as AmsAddress;
            return other != null && Port == other.Port && Equals(NetId, other.NetId);
        }

        public override int GetHashCode()
        {
            return (NetId == null ? 0 : NetId.GetHashCode()) ^ Port;
        }
    }
}
