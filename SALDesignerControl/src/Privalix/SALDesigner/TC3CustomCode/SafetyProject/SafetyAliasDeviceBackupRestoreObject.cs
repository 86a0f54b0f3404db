/*
 * The constructor writes the SdsId, the name and the four Store/Read flags straight into their
 * fields, so building the object raises no PropertyChanged. The four Can flags and the connection
 * type keep their defaults (false and the enum's zero value) until they are set through their
 * properties. Every property setter except SdsId's goes through Set, which stores the value and
 * notifies only when it differs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The backup/restore selection of one safety alias device of an HSafetyPLC target: which
    /// project CRCs are stored in or read from the device (the Store/Read flags, saved in
    /// TargetSystemConfig.xml), and which of them the device supports (the Can flags, shown by the
    /// backup/restore property page). Changes are announced to the page's binding list.
    /// </summary>
    public class SafetyAliasDeviceBackupRestoreObject : INotifyPropertyChanged
    {
        private string mName;
        private bool mStoreProjectCrcInSlave;
        private bool mStoreSlaveProjectCrcInMaster;
        private bool mStoreMasterProjectCrcInSlave;
        private bool mReadProjectCrcFromMaster;
        private bool mCanStoreProjectCrcInSlave;
        private bool mCanStoreSlaveProjectCrcInMaster;
        private bool mCanStoreMasterProjectCrcInSlave;
        private bool mCanReadProjectCrcFromMaster;
        private ConnectionTypeAndModeEnum mConnectionTypeAndModeEnum;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No change events are raised here, since the fields are written directly.
        /// </summary>
        public SafetyAliasDeviceBackupRestoreObject(int sdsId, string name, bool storeProjectCrcInSlave, bool storeSlaveProjectCrcInMaster, bool storeMasterProjectCrcInSlave, bool readProjectCrcFromMaster)
        {
            SdsId = sdsId;
            mName = name;
            mStoreProjectCrcInSlave = storeProjectCrcInSlave;
            mStoreSlaveProjectCrcInMaster = storeSlaveProjectCrcInMaster;
            mStoreMasterProjectCrcInSlave = storeMasterProjectCrcInSlave;
            mReadProjectCrcFromMaster = readProjectCrcFromMaster;
        }

        /// <summary>
        /// Fixed after construction, as its setter is private, and it never raises a change.
        /// </summary>
        public int SdsId { get; private set; }

        public string Name
        {
            get { return mName; }
            set { Set(ref mName, value); }
        }

        public bool StoreProjectCrcInSlave
        {
            get { return mStoreProjectCrcInSlave; }
            set { Set(ref mStoreProjectCrcInSlave, value); }
        }

        public bool StoreSlaveProjectCrcInMaster
        {
            get { return mStoreSlaveProjectCrcInMaster; }
            set { Set(ref mStoreSlaveProjectCrcInMaster, value); }
        }

        public bool StoreMasterProjectCrcInSlave
        {
            get { return mStoreMasterProjectCrcInSlave; }
            set { Set(ref mStoreMasterProjectCrcInSlave, value); }
        }

        public bool ReadProjectCrcFromMaster
        {
            get { return mReadProjectCrcFromMaster; }
            set { Set(ref mReadProjectCrcFromMaster, value); }
        }

        public bool CanStoreProjectCrcInSlave
        {
            get { return mCanStoreProjectCrcInSlave; }
            set { Set(ref mCanStoreProjectCrcInSlave, value); }
        }

        public bool CanStoreSlaveProjectCrcInMaster
        {
            get { return mCanStoreSlaveProjectCrcInMaster; }
            set { Set(ref mCanStoreSlaveProjectCrcInMaster, value); }
        }

        public bool CanStoreMasterProjectCrcInSlave
        {
            get { return mCanStoreMasterProjectCrcInSlave; }
            set { Set(ref mCanStoreMasterProjectCrcInSlave, value); }
        }

        public bool CanReadProjectCrcFromMaster
        {
            get { return mCanReadProjectCrcFromMaster; }
            set { Set(ref mCanReadProjectCrcFromMaster, value); }
        }

        /// <summary>
        /// Holds the enum's zero value until it is set.
        /// </summary>
        public ConnectionTypeAndModeEnum ConnectionTypeAndModeEnum
        {
            get { return mConnectionTypeAndModeEnum; }
            set { Set(ref mConnectionTypeAndModeEnum, value); }
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so the
        /// StoreProjectCrcInSlave setter raises "StoreProjectCrcInSlave". The static Equals
        /// compares the values, so setting a flag that is already true raises nothing, and two
        /// equal strings or two nulls count as equal.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                // With no subscribers, the value is still stored and no event is raised.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
