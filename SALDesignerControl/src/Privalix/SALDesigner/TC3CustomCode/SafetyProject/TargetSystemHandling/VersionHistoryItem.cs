using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// One entry of the download history a safety logic keeps: when, by whom, which project
    /// version and CRC.
    /// </summary>
    public class VersionHistoryItem
    {
        public string ProjectCRC { get; set; }

        public DateTime DateTime { get; set; }

        public int VersionNumber { get; set; }

        public string UserName { get; set; }
    }
}
