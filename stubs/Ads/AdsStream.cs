// Stand-in for the ADS client library's AdsStream: a memory stream of fixed length that requests
// read into and write from.
using System.IO;

namespace TwinCAT.Ads
{
    public class AdsStream : MemoryStream
    {
        public AdsStream() : base()
        {
        }

        /// <summary>A stream of length zero-filled bytes.</summary>
        public AdsStream(int length) : base(new byte[length], 0, length, true, true)
        {
        }

        public AdsStream(byte[] buffer) : base(buffer, 0, buffer.Length, true, true)
        {
        }
    }
}
