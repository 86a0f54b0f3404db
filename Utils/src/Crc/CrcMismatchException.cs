using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// Thrown when CRC protected content does not carry a CRC or its CRC does not match the content.
    /// </summary>
    public class CrcMismatchException : Exception
    {
        public CrcMismatchException(string message)
            : base(message)
        {
        }
    }
}
