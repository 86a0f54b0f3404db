using System;
using System.IO;
using TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Class for read access to TwinSAFE PLCs file-system via the ADS system service
    /// </summary>
    internal class TwinSAFEPlcFileAccess
    {
        /// <summary>
        /// ADS index group for closing a file
        /// </summary>
        private const uint SYSTEMSRV_FCLOSE = 121;

        /// <summary>
        /// ADS index group for reading a file
        /// </summary>
        private const uint SYSTEMSRV_FREAD = 122;

        /// <summary>
        /// Reference to the TcAdsClient used for the system service
        /// </summary>
        TcAdsClient m_tcAdsClientSystemService;

        /// <summary>
        /// Constructor of the Class.
        /// </summary>
        /// <param name="tcAdsClientSystemService"></param>
        public TwinSAFEPlcFileAccess(TcAdsClient tcAdsClientSystemService)
        {
            m_tcAdsClientSystemService = tcAdsClientSystemService;
        }

        /// <summary>
        /// Reading the contents of a file that overs a device handle previously opened by SYSTEMSRV_FOPEN
        /// </summary>
        /// <param name="hFile">Handle to the file that is to be read</param>
        /// <param name="cbSize">Number of bytes that are to be read</param>
        /// <param name="dataStream">Stream with the file content</param>
        public void FileRead(UInt32 hFile, UInt32 cbSize, out MemoryStream dataStream)
        {
            // The buffer is sized to cbSize, and ReadWrite reads into it. For example, cbSize 512
            // asks for at most 512 bytes. Casting to int overflows for sizes above int.MaxValue.
            dataStream = new AdsStream((int)cbSize);

            // The file handle is passed as the ADS index offset under the FREAD index group.
            m_tcAdsClientSystemService.ReadWrite(SYSTEMSRV_FREAD
                        , hFile
                        , (AdsStream)dataStream, null);
        }

        /// <summary>
        /// Closing a file that was previously opened with SYSTEMSRV_FOPEN
        /// </summary>
        /// <param name="hFile">File handle that is to be closed</param>
        public void FileClose(UInt32 hFile)
        {
            // Nothing is written or read. The handle in the index offset alone identifies the file
            // to close.
            m_tcAdsClientSystemService.ReadWrite(SYSTEMSRV_FCLOSE
                        , hFile
                        , null, null);
        }
    }
}
