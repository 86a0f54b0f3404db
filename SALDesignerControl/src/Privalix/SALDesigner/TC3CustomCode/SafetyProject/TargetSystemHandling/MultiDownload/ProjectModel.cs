using System.ComponentModel;
using System.IO;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    /// <summary>
    /// One opened safety project on the multi-download pages: its active target system, the
    /// automation project it is nested in, and the choices and results of the wizard for it.
    /// </summary>
    public class ProjectModel : INotifyPropertyChanged
    {
        private bool mDownload;
        private bool mActivate;
        private bool mIgnoreBackupRestore;
        private bool mCheckSerialNumber;
        private bool mDownloadResultOk;

        public ProjectModel(SafetyProjectNode safetyProjectNode, ITcSysManager5 project)
        {
            SafetyProjectNode = safetyProjectNode;
            Project = project;
            TargetSystemConfig = safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The automation project the safety project is nested in; relative net ids resolve there.
        /// </summary>
        public ITcSysManager5 Project { get; private set; }

        public TargetSystemConfigHSafetyPLC TargetSystemConfig { get; private set; }

        /// <summary>
        /// Only projects on a safety logic with a target can be downloaded.
        /// </summary>
        public bool Valid
        {
            get { return TargetSystemConfig != null; }
        }

        public string ProjectName
        {
            get { return Path.GetFileNameWithoutExtension(SafetyProjectNode.ProjectFile); }
        }

        public string PhysicalDevice
        {
            get { return TargetSystemConfig != null ? TargetSystemConfig.TargetSystemObjectName : string.Empty; }
        }

        public string TargetSystem
        {
            get { return TargetSystemConfig != null ? TargetSystemConfig.TargetSystemSubType : string.Empty; }
        }

        public bool IsEnabledBackupRestoreDependentOnMastersExpander { get; set; }

        public bool IsEnabledBackupRestoreDependentOnSlavesExpander { get; set; }

        public bool Download
        {
            get { return mDownload; }
            set { Set(ref mDownload, value, "Download"); }
        }

        public bool Activate
        {
            get { return mActivate; }
            set { Set(ref mActivate, value, "Activate"); }
        }

        public bool IgnoreBackupRestore
        {
            get { return mIgnoreBackupRestore; }
            set { Set(ref mIgnoreBackupRestore, value, "IgnoreBackupRestore"); }
        }

        public bool CheckSerialNumber
        {
            get { return mCheckSerialNumber; }
            set { Set(ref mCheckSerialNumber, value, "CheckSerialNumber"); }
        }

        public bool DownloadResultOk
        {
            get { return mDownloadResultOk; }
            set { Set(ref mDownloadResultOk, value, "DownloadResultOk"); }
        }

        /// <summary>
        /// Shows the target's values again after its groups were customized.
        /// </summary>
        internal void UpdateCustomizingInfo()
        {
            OnPropertyChanged("PhysicalDevice");
            OnPropertyChanged("TargetSystem");
        }

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
