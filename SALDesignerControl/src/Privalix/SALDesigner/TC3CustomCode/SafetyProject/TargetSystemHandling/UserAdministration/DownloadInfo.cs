/*
 * Holds one row of download results: the configuration dataset name, a success flag, and the
 * online and calculated CRC values as text.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    public class DownloadInfo
    {
        public string CfgDataName
        {
            get;
            set;
        }

        public bool DownloadResult
        {
            get;
            set;
        }

        public string OnlineCRC
        {
            get;
            set;
        }

         public string CalculatedCRC
        {
            get;
            set;
        }
    }
}
