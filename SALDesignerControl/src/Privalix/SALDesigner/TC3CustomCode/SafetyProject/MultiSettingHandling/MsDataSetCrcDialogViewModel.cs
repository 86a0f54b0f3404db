using System.Collections.ObjectModel;
using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// One row of the data set CRC dialog: the data set's name and the offline project CRC of its
    /// target system configuration.
    /// </summary>
    public class MsDataSetCrcDialogModelItem
    {
        public MsDataSetCrcDialogModelItem(string name, TargetSystemConfigHSafetyPLC targetSystemConfig)
        {
            Name = name;
            Crc = targetSystemConfig.OfflineProjectCRC;
        }

        public string Name { get; private set; }

        public int Crc { get; private set; }
    }

    /// <summary>
    /// View model of the data set CRC dialog: the rows and whether OK may be pressed.
    /// </summary>
    internal class MsDataSetCrcDialogViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<MsDataSetCrcDialogModelItem> mMsDataSetCrcCollection = new ObservableCollection<MsDataSetCrcDialogModelItem>();
        private bool mEnableOkButton;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<MsDataSetCrcDialogModelItem> MsDataSetCrcCollection
        {
            get { return mMsDataSetCrcCollection; }
            set
            {
                if (value != mMsDataSetCrcCollection)
                {
                    mMsDataSetCrcCollection = value;
                    OnPropertyChanged("MsDataSetCrcCollection");
                }
            }
        }

        public bool EnableOkButton
        {
            get { return mEnableOkButton; }
            set
            {
                if (value != mEnableOkButton)
                {
                    mEnableOkButton = value;
                    OnPropertyChanged("EnableOkButton");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
