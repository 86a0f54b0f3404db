using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Row of the page that stores the project CRC on the backup/restore slaves: the slave's alias
    /// device and the result of the last store (null while none was tried).
    /// </summary>
    internal class PublishBackupRestoreSlaveCrcItemViewModel : INotifyPropertyChanged
    {
        private bool? mPublishSuccess;

        public PublishBackupRestoreSlaveCrcItemViewModel(CustomFsoeAliasDeviceAutoLinkingInfo info)
        {
            LocalCustomFsoeAliasDeviceAutoLinkingInfo = info;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CustomFsoeAliasDeviceAutoLinkingInfo LocalCustomFsoeAliasDeviceAutoLinkingInfo { get; private set; }

        /// <summary>
        /// A row can be stored only where it names an alias device.
        /// </summary>
        public bool IsEnabled
        {
            get { return LocalCustomFsoeAliasDeviceAutoLinkingInfo != null && LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice != null; }
        }

        public bool? PublishSuccess
        {
            get { return mPublishSuccess; }
            set
            {
                if (mPublishSuccess != value)
                {
                    mPublishSuccess = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("PublishSuccess"));
                    }
                }
            }
        }
    }
}
