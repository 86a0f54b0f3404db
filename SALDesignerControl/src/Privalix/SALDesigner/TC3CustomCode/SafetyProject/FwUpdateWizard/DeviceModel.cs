/*
 * Holds the state for one device in a firmware update run: its project and tree item, its ADS
 * address, the updater and backup services to use, whether it is selected, where logs and history
 * go, and its serial number. There is no behaviour, only get/set properties.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess;
using TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    class DeviceModel
    {
        public string SystemManagerProject { get; set; }
        public TcTreeItemXml TcTreeItemXml { get; set; }
        public AmsAddress AmsAddress { get; set; }
        public IFwUpdater FwUpdater { get; set; }
        public IDataBackup DataBackup { get; set; }
        public bool IsSelected { get; set; }
        public FwUpdateLogger Logger { get; set; }
        public string LogPath { get; set; }
        public string HistoryPath { get; set; }
        public bool IncludeProjectInBackup { get; set; }
        public uint SerialNumber { get; set; }
        /// <summary>
        /// Only code inside this assembly can set this and EtherCATState; everything else can be
        /// set from outside.
        /// </summary>
        public string DataBackupFile { get; internal set; }
        internal TargetModel MultiLoginModel { get; set; }
        public ushort EtherCATState { get; internal set; }
    }
}
