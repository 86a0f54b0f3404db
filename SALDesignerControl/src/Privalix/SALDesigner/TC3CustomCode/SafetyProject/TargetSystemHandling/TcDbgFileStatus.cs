using System;
using System.Linq;
using TwinCAT.Ads;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Class created from SYSTEMSERVICE_SRO_FGETSTATUS holding file information of TcDbg.dbg file residing on the target plc system
    /// </summary>
    public class TcDbgFileStatus
    {
        /// <summary>
        /// Files size of TcDbg.dbg in bytes
        /// </summary>
        public readonly UInt64 FileSize;
        /// <summary>
        /// Was the TcDbg.dbg file created on the target community device
        /// </summary>
        public readonly DateTime CreateTime;
        /// <summary>
        /// Was the TcDbg.dbg file modified on the target community device
        /// </summary>
        public readonly DateTime ModifiedTime;
        /// <summary>
        /// Was the TcDbg.dbg file the read on the target community device
        /// </summary>
        public readonly DateTime ReadTime;
        /// <summary>
        /// TcDbg.dbg Fileattributes 
        /// </summary>
        public readonly FileAttributes FileAttributes;

        public TcDbgFileStatus(SYSTEMSERVICE_SRO_FGETSTATUS sro)
        {
            FileSize = sro.ulFileSize;
            // The ADS times are Windows FILETIME values, that is 100-nanosecond ticks since 1601
            // UTC. They are converted to local time.
            CreateTime = DateTime.FromFileTime((long)sro.ulCreateTime);
            ModifiedTime = DateTime.FromFileTime((long)sro.ulModifiedTime);
            ReadTime = DateTime.FromFileTime((long)sro.ulReadTime);
            // The raw attribute word is cast bit for bit to FileAttributes.
            FileAttributes = (System.IO.FileAttributes)sro.dwAttribute;
        }
    }
}
