// Stand-in for the ADS client library's exceptions (AdsException, AdsErrorException), thrown by the
// non-Try calls of TcAdsClient when the device answers with an error.
using System;

namespace TwinCAT.Ads
{
    public class AdsException : Exception
    {
        public AdsException()
        {
        }

        public AdsException(string message) : base(message)
        {
        }

        public AdsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class AdsErrorException : AdsException
    {
        public AdsErrorException(string message, AdsErrorCode errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public AdsErrorCode ErrorCode { get; private set; }

        /// <summary>Null for NoError; otherwise an exception whose message names the code.</summary>
        public static AdsErrorException Create(AdsErrorCode errorCode)
        {
            if (errorCode == AdsErrorCode.NoError)
            {
                return null;
            }
            return new AdsErrorException(string.Format("ADS error 0x{0:X} ({1}).", (int)errorCode, errorCode), errorCode);
        }
    }
}
