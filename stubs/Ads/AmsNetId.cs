// Stand-in for the ADS client library's AmsNetId: the six-byte address of an ADS router
// ("a.b.c.d.e.f").
using System;
using System.Globalization;
using System.Linq;

namespace TwinCAT.Ads
{
    public class AmsNetId
    {
        private readonly byte[] mBytes;

        public static readonly AmsNetId Empty = new AmsNetId(new byte[6]);
        public static readonly AmsNetId Local = new AmsNetId(new byte[] { 127, 0, 0, 1, 1, 1 });

        public AmsNetId(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (bytes.Length != 6)
            {
                throw new ArgumentException("An AmsNetId has six bytes.", "bytes");
            }
            mBytes = (byte[])bytes.Clone();
        }

        public AmsNetId(AmsNetId netId) : this(netId.mBytes)
        {
        }

        public AmsNetId(string netId) : this(ParseBytes(netId))
        {
        }

        public byte[] ToBytes()
        {
            return (byte[])mBytes.Clone();
        }

        public bool IsEmpty
        {
            get { return mBytes.All(b => b == 0); }
        }

        public static AmsNetId Parse(string netId)
        {
            return new AmsNetId(netId);
        }

        public static bool TryParse(string netId, out AmsNetId result)
        {
            byte[] bytes;
            result = TryParseBytes(netId, out bytes) ? new AmsNetId(bytes) : null;
            return result != null;
        }

        private static byte[] ParseBytes(string netId)
        {
            byte[] bytes;
            if (!TryParseBytes(netId, out bytes))
            {
                throw new FormatException(string.Format("'{0}' is not an AmsNetId.", netId));
            }
            return bytes;
        }

        private static bool TryParseBytes(string netId, out byte[] bytes)
        {
            bytes = null;
            string[] parts = (netId ?? string.Empty).Trim().Split('.');
            if (parts.Length != 6)
            {
                return false;
            }
            byte[] parsed = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                if (!byte.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out parsed[i]))
                {
                    return false;
                }
            }
            bytes = parsed;
            return true;
        }

        public override string ToString()
        {
            return string.Join(".", mBytes.Select(b => b.ToString(CultureInfo.InvariantCulture)));
        }

        public override bool Equals(object obj)
        {
            AmsNetId other = obj as AmsNetId;
            return other != null && mBytes.SequenceEqual(other.mBytes);
        }

        public override int GetHashCode()
        {
            return BitConverter.ToInt32(mBytes, 0) ^ (mBytes[4] << 8 | mBytes[5]);
        }

        public static bool operator ==(AmsNetId a, AmsNetId b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(AmsNetId a, AmsNetId b)
        {
            return !(a == b);
        }
    }
}
