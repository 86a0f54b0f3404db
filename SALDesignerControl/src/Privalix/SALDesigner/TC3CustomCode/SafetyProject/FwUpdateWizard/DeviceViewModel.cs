using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// One updatable device on the device selection page: what the page shows of it (project,
    /// name, firmware versions, serial number, EtherCAT address) and whether it is chosen.
    /// </summary>
    internal class DeviceViewModel : INotifyPropertyChanged
    {
        public DeviceViewModel(DeviceModel device)
        {
            Device = device;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceModel Device { get; private set; }

        /// <summary>
        /// The system manager project the device belongs to; the page groups by it.
        /// </summary>
        public string SystemManagerProject
        {
            get { return Device.SystemManagerProject; }
        }

        public string Name
        {
            get { return (Device.TcTreeItemXml != null && Device.TcTreeItemXml.TcTreeItem != null) ? Device.TcTreeItemXml.TcTreeItem.Name : null; }
        }

        public string FromFwVersion
        {
            get { return (Device.FwUpdater != null) ? Device.FwUpdater.FromFwVersion : null; }
        }

        public string ToFwVersion
        {
            get { return (Device.FwUpdater != null) ? Device.FwUpdater.ToFwVersion : null; }
        }

        public uint SerialNumber
        {
            get { return Device.SerialNumber; }
        }

        public ushort? EtherCATAddress
        {
            get { return (Device.FwUpdater != null) ? Device.FwUpdater.PhysAddr : (ushort?)null; }
        }

        public bool IsSelected
        {
            get { return Device.IsSelected; }
            set
            {
                if (value != Device.IsSelected)
                {
                    Device.IsSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }
}
