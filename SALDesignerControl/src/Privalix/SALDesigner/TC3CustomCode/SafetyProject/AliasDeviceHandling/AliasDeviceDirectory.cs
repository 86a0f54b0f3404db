using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Keeps the alias devices (.sds files) of a safety project: each device as saved on disk,
    /// and the copy an open editor works on. Devices are read through the package's prototype of
    /// their type. Adding, saving, reloading, renaming and removing are announced by
    /// AliasDeviceDirectoryChanged. The directory also numbers the safety connections: the safety
    /// alias devices that are not local, in the order of their groups' order ids and then of
    /// their SdsIds, count from 1.
    /// </summary>
    public class AliasDeviceDirectory : IDisposable
    {
        private readonly Dictionary<uint, AliasDevice> mAliasDevicesSaved = new Dictionary<uint, AliasDevice>();
        private readonly Dictionary<uint, AliasDevice> mAliasDevicesEdit = new Dictionary<uint, AliasDevice>();
        private readonly Dictionary<uint, IntPtr> mIconHandles = new Dictionary<uint, IntPtr>();
        private Dictionary<int, int> mConnectionNos;

        public event EventHandler<AliasDeviceDirectoryChangedEventArgs> AliasDeviceDirectoryChanged;

        /// <summary>
        /// Loads every alias device of the project and follows the items the project adds and
        /// renames.
        /// </summary>
        public AliasDeviceDirectory(SafetyProjectNode spn)
        {
            SafetyProjectNode = spn;
            foreach (SafetyFileNode node in SafetyXmlFile.FileNodes(spn, SafetyFileType.DeviceStructure))
            {
                AliasDevice aliasDevice = LoadAliasDevice(node);
                if (aliasDevice != null)
                {
                    mAliasDevicesSaved[node.ID] = aliasDevice;
                }
            }
            spn.ItemAdded += SafetyProjectNode_ItemAdded;
            spn.ItemRenamed += SafetyProjectNode_ItemRenamed;
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        public bool IsDisposed { get; private set; }

        public AliasDevicePrototypeDirectory AliasDevicePrototypeDirectory
        {
            get { return ((SafetyApplicationLanguagePackage)SafetyProjectNode.Package).AliasDevicePrototypeDirectory; }
        }

        /// <summary>
        /// The stored target system configuration of the project; null before it is loaded.
        /// </summary>
        public TargetSystemConfig TargetSystemConfig
        {
            get { return SafetyProjectNode.TargetSystemHandler == null ? null : SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig; }
        }

        public TargetSystemProcessImage TargetSystemProcessImage
        {
            get { return TargetSystemConfig == null ? null : TargetSystemConfig.TargetSystemProcessImage; }
        }

        /// <summary>
        /// The devices as saved on disk.
        /// </summary>
        public List<AliasDevice> AliasDevices
        {
            get { return mAliasDevicesSaved.Values.ToList(); }
        }

        public List<SafetyAliasDevice> SafetyAliasDevices
        {
            get { return mAliasDevicesSaved.Values.OfType<SafetyAliasDevice>().ToList(); }
        }

        public List<StandardAliasDevice> StandardAliasDevices
        {
            get { return mAliasDevicesSaved.Values.OfType<StandardAliasDevice>().ToList(); }
        }

        public List<SafetyAliasDevice> LocalSafetyAliasDevices
        {
            get { return SafetyAliasDevices.Where(device => device.LinkingMode == LinkingModeEnum.Local).ToList(); }
        }

        public List<StandardAliasDevice> LocalStandardAliasDevices
        {
            get { return StandardAliasDevices.Where(device => device.LinkingMode == LinkingModeEnum.Local).ToList(); }
        }

        /// <summary>
        /// The safety devices, each in the copy an editor works on if there is one.
        /// </summary>
        public List<SafetyAliasDevice> GetLatestSafetyAliasDevices()
        {
            return mAliasDevicesSaved.Select(pair => mAliasDevicesEdit.ContainsKey(pair.Key) ? mAliasDevicesEdit[pair.Key] : pair.Value)
                .OfType<SafetyAliasDevice>().ToList();
        }

        /// <summary>
        /// The saved device with the given SdsId; null if none.
        /// </summary>
        public AliasDevice GetAliasDevice(int sdsId)
        {
            return mAliasDevicesSaved.Values.FirstOrDefault(device => device.SdsId == sdsId);
        }

        /// <summary>
        /// The device of the file node with the given id. forEdit gives the copy an editor works
        /// on, made from the saved device on the first request.
        /// </summary>
        public AliasDevice GetAliasDevice(uint itemId, bool forEdit)
        {
            AliasDevice aliasDevice;
            if (!mAliasDevicesSaved.TryGetValue(itemId, out aliasDevice))
            {
                return null;
            }
            if (forEdit)
            {
                AliasDevice edited;
                if (!mAliasDevicesEdit.TryGetValue(itemId, out edited))
                {
                    edited = (AliasDevice)aliasDevice.Clone();
                    mAliasDevicesEdit[itemId] = edited;
                }
                aliasDevice = edited;
            }
            return aliasDevice;
        }

        /// <summary>
        /// As GetAliasDevice(uint, bool), for the device with the given SdsId.
        /// </summary>
        public AliasDevice GetAliasDevice(int sdsId, bool forEdit)
        {
            AliasDevice aliasDevice = GetAliasDevice(sdsId);
            return (aliasDevice == null || aliasDevice.SafetyFileNode == null) ? null : GetAliasDevice(aliasDevice.SafetyFileNode.ID, forEdit);
        }

        /// <summary>
        /// As GetAliasDevice(uint, bool), for the device of the given file node.
        /// </summary>
        public AliasDevice GetAliasDevice(HierarchyNode node, bool forEdit)
        {
            return node == null ? null : GetAliasDevice(node.ID, forEdit);
        }

        /// <summary>
        /// The saved device of the given file node; null if the node is no alias device.
        /// </summary>
        public AliasDevice GetAliasDevice(HierarchyNode node)
        {
            return GetAliasDevice(node, false);
        }

        /// <summary>
        /// The saved device of the file node with the given id; null if none.
        /// </summary>
        public AliasDevice GetAliasDevice(uint itemId)
        {
            return GetAliasDevice(itemId, false);
        }

        public List<AliasDevice> GetAliasDevices(SafetyFolderNode groupNode)
        {
            return mAliasDevicesSaved.Values.Where(device => device.GroupNode == groupNode).ToList();
        }

        public List<SafetyAliasDevice> GetSafetyAliasDevices(SafetyFolderNode groupNode)
        {
            return GetAliasDevices(groupNode).OfType<SafetyAliasDevice>().ToList();
        }

        public List<StandardAliasDevice> GetStandardAliasDevices(SafetyFolderNode groupNode)
        {
            return GetAliasDevices(groupNode).OfType<StandardAliasDevice>().ToList();
        }

        /// <summary>
        /// The document data of the open editor of the device with the given SdsId; null if no
        /// editor has it open.
        /// </summary>
        public AliasDeviceDocData GetDocData(int sdsId)
        {
            AliasDevice aliasDevice = GetAliasDevice(sdsId);
            SafetyFileNode node = aliasDevice == null ? null : aliasDevice.SafetyFileNode;
            IVsRunningDocumentTable rdt = SafetyProjectNode.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            if (node == null || rdt == null)
            {
                return null;
            }
            AliasDeviceDocData docData = null;
            IVsHierarchy hierarchy;
            uint itemId;
            uint docCookie;
            IntPtr docDataExisting = IntPtr.Zero;
            try
            {
                int hr = rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, node.GetMkDocument(), out hierarchy, out itemId, out docDataExisting, out docCookie);
                if (ErrorHandler.Succeeded(hr) && docDataExisting != IntPtr.Zero)
                {
                    docData = Marshal.GetObjectForIUnknown(docDataExisting) as AliasDeviceDocData;
                }
            }
            finally
            {
                if (docDataExisting != IntPtr.Zero)
                {
                    Marshal.Release(docDataExisting);
                }
            }
            return docData;
        }

        /// <summary>
        /// The tree icon of the device, drawn from its icon settings; kept until the device is
        /// reloaded.
        /// </summary>
        public IntPtr GetIconHandle(AliasDevice aliasDevice)
        {
            IntPtr handle;
            if (!mIconHandles.TryGetValue(aliasDevice.ItemId, out handle))
            {
                using (Bitmap icon = AliasDeviceIconGenerator.CreateIcon(aliasDevice.GetIconSettings()))
                {
                    handle = icon.GetHicon();
                }
                mIconHandles[aliasDevice.ItemId] = handle;
            }
            return handle;
        }

        /// <summary>
        /// The connection number of the device; 0 for a local device.
        /// </summary>
        public int GetConnectionNo(SafetyAliasDevice aliasDevice)
        {
            if (mConnectionNos == null)
            {
                mConnectionNos = CalculateConnectionNos();
            }
            int connectionNo;
            return mConnectionNos.TryGetValue(aliasDevice.SdsId, out connectionNo) ? connectionNo : 0;
        }

        /// <summary>
        /// Numbers the connections again (after group order, linking or target changes).
        /// </summary>
        public void RecalcConnectionNos()
        {
            mConnectionNos = CalculateConnectionNos();
            OnAliasDeviceDirectoryChanged(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasConnectionNoUpdated));
        }

        /// <summary>
        /// Sets the safe address of each device (sdsIds and safeAddresses pair by index) and saves
        /// it; false if any device is missing or could not be saved.
        /// </summary>
        public bool SetSafeAddresses(List<int> sdsIds, List<uint> safeAddresses)
        {
            bool success = true;
            for (int i = 0; i < sdsIds.Count; i++)
            {
                AliasDevice saved = GetAliasDevice(sdsIds[i]);
                if (saved == null || saved.SafetyFileNode == null)
                {
                    success = false;
                    continue;
                }
                uint itemId = saved.SafetyFileNode.ID;
                bool wasEditing = mAliasDevicesEdit.ContainsKey(itemId);
                var edited = GetAliasDevice(itemId, true) as SafetyAliasDevice;
                if (edited == null || !CanSave(edited))
                {
                    success = false;
                }
                else
                {
                    edited.SafeAddress = safeAddresses[i];
                    Save(edited);
                }
                if (!wasEditing && edited != null)
                {
                    EndEdit(edited);
                }
            }
            return success;
        }

        /// <summary>
        /// Writes the settings of the safety devices that can do so into their linked tree items
        /// of the host.
        /// </summary>
        public void UpdateITcSmTreeItems(out int nrSuccessfulUpdates, out int nrTotalUpdates)
        {
            nrSuccessfulUpdates = 0;
            nrTotalUpdates = 0;
            foreach (SafetyAliasDevice device in SafetyAliasDevices)
            {
                if (device.CanUpdateITcSmTreeItem())
                {
                    nrTotalUpdates++;
                    if (device.UpdateITcSmTreeItem())
                    {
                        nrSuccessfulUpdates++;
                    }
                }
            }
        }

        /// <summary>
        /// A device file was made from a template: it gets an SdsId no device of the project has.
        /// </summary>
        public void AdaptTemplate(string filename)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(filename);
            Version version;
            AliasDeviceType type;
            if (!AliasDevice.TryLoadCoreSettings(xdoc, out version, out type))
            {
                return;
            }
            AliasDevice prototype = AliasDevicePrototypeDirectory.GetPrototype(type);
            if (prototype == null)
            {
                return;
            }
            AliasDevice aliasDevice = (AliasDevice)prototype.Clone();
            aliasDevice.Load(version, xdoc);
            int sdsId = mAliasDevicesSaved.Values.Select(device => device.SdsId).DefaultIfEmpty(0).Max() + 1;
            aliasDevice.SetSdsId(sdsId);
            SafetyXmlFile.Write(m => aliasDevice.ToXml(m), filename);
        }

        public bool CanSave(AliasDevice aliasDevice)
        {
            return SafetyProjectNode.CanEditFile(aliasDevice.SafetyFileNode.Url);
        }

        public bool CanSave(AliasDevice aliasDevice, string filename)
        {
            return SafetyProjectNode.CanEditFile(filename);
        }

        /// <summary>
        /// Writes the device to its file and takes the file as the new saved device.
        /// </summary>
        public void Save(AliasDevice aliasDevice)
        {
            SafetyFileNode node = aliasDevice.SafetyFileNode;
            SafetyXmlFile.Save(node, m => aliasDevice.ToXml(m));
            AliasDevice oldValue;
            mAliasDevicesSaved.TryGetValue(node.ID, out oldValue);
            AliasDevice newValue = ReplaceSaved(node);
            OnAliasDeviceDirectoryChanged(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasChanged, oldValue, newValue));
        }

        /// <summary>
        /// Links the safety alias device of a file made from a terminal's template to that
        /// terminal (producedXml: the terminal's tree item XML), takes the terminal's hardware
        /// address as its safe address and saves it.
        /// </summary>
        public ImportFromIoTreeResult ImportFromIoTree(SafetyFileNode node, string producedXml)
        {
            SafetyAliasDevice aliasDevice = GetAliasDevice(node, true) as SafetyAliasDevice;
            if (aliasDevice == null)
            {
                return ImportFromIoTreeResult.CreateMappingFailed;
            }
            try
            {
                if (!aliasDevice.CreateMappingTo(producedXml))
                {
                    return ImportFromIoTreeResult.CreateMappingFailed;
                }
                ImportFromIoTreeResult result = ImportFromIoTreeResult.Ok;
                uint hardwareAddress;
                if (aliasDevice.GetHardwareAddress(out hardwareAddress))
                {
                    aliasDevice.SafeAddress = hardwareAddress;
                }
                else
                {
                    result = ImportFromIoTreeResult.GetSafeAddressFailed;
                }
                Save(aliasDevice);
                return result;
            }
            finally
            {
                EndEdit(aliasDevice);
            }
        }

        /// <summary>
        /// Writes the device to another file (a backup); the saved device stays.
        /// </summary>
        public void SaveAs(AliasDevice aliasDevice, string filename)
        {
            SafetyXmlFile.Write(m => aliasDevice.ToXml(m), filename);
        }

        public void EndEdit(AliasDevice aliasDevice)
        {
            AliasDevice edited;
            if (mAliasDevicesEdit.TryGetValue(aliasDevice.ItemId, out edited) && edited == aliasDevice)
            {
                mAliasDevicesEdit.Remove(aliasDevice.ItemId);
            }
        }

        /// <summary>
        /// Reads the device's file again into it and into the saved device.
        /// </summary>
        public void Reload(AliasDevice aliasDevice)
        {
            SafetyFileNode node = aliasDevice.SafetyFileNode;
            XmlDocument xdoc;
            Version version;
            AliasDeviceType type;
            if (node != null && TryReadFile(node, out xdoc, out version, out type))
            {
                aliasDevice.Reload(version, xdoc);
                AliasDevice newValue = ReplaceSaved(node);
                OnAliasDeviceDirectoryChanged(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasReloaded, aliasDevice, newValue));
            }
        }

        /// <summary>
        /// The file changed on disk (or was added): its saved device is read again; open editors
        /// reload on the event.
        /// </summary>
        public void Reload(SafetyFileNode node)
        {
            AliasDevice oldValue;
            mAliasDevicesSaved.TryGetValue(node.ID, out oldValue);
            AliasDevice newValue = ReplaceSaved(node);
            if (newValue == null)
            {
                return;
            }
            OnAliasDeviceDirectoryChanged(oldValue == null
                ? new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasAdded, newValue)
                : new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasReloaded, oldValue, newValue));
        }

        /// <summary>
        /// The device's file node is deleted from the project.
        /// </summary>
        public void Remove(SafetyFileNode node)
        {
            AliasDevice oldValue;
            mAliasDevicesEdit.Remove(node.ID);
            ForgetIcon(node.ID);
            if (mAliasDevicesSaved.TryGetValue(node.ID, out oldValue))
            {
                mAliasDevicesSaved.Remove(node.ID);
                mConnectionNos = null;
                OnAliasDeviceDirectoryChanged(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasRemoved, oldValue));
            }
        }

        internal bool IsUpgradeableToNewFileFormat(SafetyFileNode node)
        {
            AliasDevice aliasDevice;
            return mAliasDevicesSaved.TryGetValue(node.ID, out aliasDevice) && aliasDevice.IsUpgradeNecessary;
        }

        /// <summary>
        /// Writes the saved device again in the current file format.
        /// </summary>
        internal bool UpgradeAndWriteInNewFileFormat(SafetyFileNode node)
        {
            AliasDevice aliasDevice;
            if (!mAliasDevicesSaved.TryGetValue(node.ID, out aliasDevice) || !CanSave(aliasDevice))
            {
                return false;
            }
            Save(aliasDevice);
            return true;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            SafetyProjectNode.ItemAdded -= SafetyProjectNode_ItemAdded;
            SafetyProjectNode.ItemRenamed -= SafetyProjectNode_ItemRenamed;
            foreach (uint itemId in mIconHandles.Keys.ToList())
            {
                ForgetIcon(itemId);
            }
            mAliasDevicesEdit.Clear();
            mAliasDevicesSaved.Clear();
            IsDisposed = true;
        }

        private void SafetyProjectNode_ItemAdded(object sender, SafetyProjectNode.ItemAddedEventArgs e)
        {
            SafetyFileNode node = SafetyProjectNode.NodeFromItemId(e.itemidAdded) as SafetyFileNode;
            if (node != null && node.Type == SafetyFileType.DeviceStructure && !mAliasDevicesSaved.ContainsKey(node.ID))
            {
                Reload(node);
            }
        }

        private void SafetyProjectNode_ItemRenamed(object sender, SafetyProjectNode.ItemRenamedEventArgs e)
        {
            AliasDevice aliasDevice;
            if (mAliasDevicesSaved.TryGetValue(e.ItemId, out aliasDevice))
            {
                OnAliasDeviceDirectoryChanged(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasRenamed, aliasDevice, e.OldName, e.NewName));
            }
        }

        private void OnAliasDeviceDirectoryChanged(AliasDeviceDirectoryChangedEventArgs e)
        {
            AliasDeviceDirectoryChanged?.Invoke(this, e);
        }

        private Dictionary<int, int> CalculateConnectionNos()
        {
            var applicationLanguage = SafetyProjectNode.ApplicationLanguageHandler == null ? null : SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
            var connected = SafetyAliasDevices
                .Where(device => device.LinkingMode != LinkingModeEnum.Local)
                .OrderBy(device => (applicationLanguage == null || device.GroupNode == null) ? 0 : applicationLanguage.GetGroupOrderIdByGroupFolderNodeId(device.GroupNode.ID))
                .ThenBy(device => device.SdsId);
            var connectionNos = new Dictionary<int, int>();
            int connectionNo = 1;
            foreach (SafetyAliasDevice device in connected)
            {
                connectionNos[device.SdsId] = connectionNo++;
            }
            return connectionNos;
        }

        /// <summary>
        /// Reads the saved device of the node again and returns it (null, and removed, if the
        /// file does not load).
        /// </summary>
        private AliasDevice ReplaceSaved(SafetyFileNode node)
        {
            ForgetIcon(node.ID);
            mConnectionNos = null;
            AliasDevice aliasDevice = LoadAliasDevice(node);
            if (aliasDevice == null)
            {
                mAliasDevicesSaved.Remove(node.ID);
            }
            else
            {
                mAliasDevicesSaved[node.ID] = aliasDevice;
            }
            return aliasDevice;
        }

        private void ForgetIcon(uint itemId)
        {
            IntPtr handle;
            if (mIconHandles.TryGetValue(itemId, out handle))
            {
                DestroyIcon(handle);
                mIconHandles.Remove(itemId);
            }
        }

        private AliasDevice LoadAliasDevice(SafetyFileNode node)
        {
            XmlDocument xdoc;
            Version version;
            AliasDeviceType type;
            if (!TryReadFile(node, out xdoc, out version, out type))
            {
                return null;
            }
            AliasDevice prototype = AliasDevicePrototypeDirectory.GetPrototype(type);
            if (prototype == null)
            {
                return null;
            }
            AliasDevice aliasDevice = (AliasDevice)prototype.Clone();
            aliasDevice.Load(version, xdoc);
            aliasDevice.Initialize(node, this);
            return aliasDevice;
        }

        private static bool TryReadFile(SafetyFileNode node, out XmlDocument xdoc, out Version version, out AliasDeviceType type)
        {
            AliasDeviceType fileType = null;
            bool read = SafetyXmlFile.TryRead(node, (XmlDocument x, out Version v) => AliasDevice.TryLoadCoreSettings(x, out v, out fileType), out xdoc, out version);
            type = fileType;
            return read;
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);
    }
}
