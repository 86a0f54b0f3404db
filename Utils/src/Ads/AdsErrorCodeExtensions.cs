/*
 * Turns an ADS error code into readable text: NoError gives an empty string, and any other code
 * gives the message of the exception AdsErrorException.Create builds for it, or empty if it builds
 * none.
 */
using System;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads
{
    public static class AdsErrorCodeExtensions
    {
        public static string GetErrorCodeText(this AdsErrorCode adsErrorCode)
        {
            string errorCode = String.Empty;

            if (adsErrorCode != AdsErrorCode.NoError)
            {
                AdsErrorException adsException = AdsErrorException.Create(adsErrorCode);
                if (null != adsException)
                {
                    errorCode = adsException.Message;
                }
            }

            return (errorCode);
        }
    }
}
