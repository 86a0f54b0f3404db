/*
 * Backs a Backup/Restore property page that edits the backup/restore settings of a
 * TargetSystemConfigHSafetyPLC: an activation flag, a restore-user-administration flag, how many
 * devices must hold the project CRC, and per-alias-device CRC options held in a BindingList.
 * BindProperties loads these from the stored target system config and the project's alias device
 * directory, and ApplyChanges writes them into the editable clone and saves
 * TargetSystemConfig.xml. Property setters raise change notifications and set IsDirty for the
 * bound control. While the page is active, project events keep the list in step with target
 * changes, application language renames, alias device changes and source control undo. Rows whose
 * device is gone or supports no option can stay as "Not Available" while a flag is still set on
 * them, so they can be unchecked and then dropped on apply.
 */
#region using...
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

#endregion using...

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The fixed Guid and ComVisible attribute expose the page to COM under a stable identity, so
    /// changing the Guid changes how the page is found.
    /// </summary>
    [Guid("5FD3A233-5EA6-4F0F-A3EB-C17EE6FA4E78")]
    [ComVisible(true)]
    public class BackupRestorePropertyPage : OnlineViewDeactivatingPropertyPageBase
    {
        #region fields...
        /// <summary>
        /// Mirrors TargetSystemConfigHSafetyPLC.Activated; BindProperties sets it through the
        /// property so the group box enabled flags follow it.
        /// </summary>
        private bool mActivateBackupRestore;
        private bool mRestoreUserAdministration;
        /// <summary>
        /// Number of devices the user requires to hold the CRC, saved as Needed; it must lie
        /// between 0 and mTotalNumberBackupRestoreDevices.
        /// </summary>
        private int mNumberOfCrcStoredDevices;
        /// <summary>
        /// Cached count of rows with StoreProjectCrcInSlave or ReadProjectCrcFromMaster set;
        /// refreshed by BindProperties and by each read of TotalNumberBackupRestoreDevices, and
        /// used as the upper bound in the NumberOfCrcStoredDevices setter.
        /// </summary>
        private int mTotalNumberBackupRestoreDevices;
        /// <summary>
        /// Follows IsSupportedBackupRestoreForUserAdmin of the stored config; it is not persisted
        /// and is not marked dirty.
        /// </summary>
        private bool mUserAdminGroupBoxVisible;
        private bool mUserAdminGroupBoxEnabled;
        private bool mAliasDevicesGroupBoxEnabled;

        #endregion fields...

        #region properties...

        public bool ActivateBackupRestore
        {
            get { return mActivateBackupRestore; }
            set
            {
                if (value != mActivateBackupRestore)
                {
                    mActivateBackupRestore = value;
                    // Both group boxes are enabled exactly when backup/restore is active, but only
                    // when the value actually changes, because the whole block is skipped
                    // otherwise.
                    mUserAdminGroupBoxEnabled = value;
                    mAliasDevicesGroupBoxEnabled = value;
                    IsDirty = true;

                    OnPropertyChanged("ActivateBackupRestore");
                    OnPropertyChanged("UserAdminGroupBoxEnabled");
                    OnPropertyChanged("AliasDevicesGroupBoxEnabled");
                }
            }
        }

        public bool RestoreUserAdministration
        {
            get { return mRestoreUserAdministration; }
            set
            {
                if (value != mRestoreUserAdministration)
                {
                    mRestoreUserAdministration = value;
                    IsDirty = true;

                    OnPropertyChanged("RestoreUserAdministration");
                }
            }
        }

        /// <summary>
        /// Exposed as a string for text binding; the setter parses it and rejects out-of-range
        /// values with a message box instead of storing them.
        /// </summary>
        public string NumberOfCrcStoredDevices
        {
            get { return mNumberOfCrcStoredDevices.ToString(); }
            set
            {
                int convertedValue;

                // Input that is not an integer is ignored silently, with no notification, so the
                // bound text is not reset.
                if (int.TryParse(value, out convertedValue))
                {
                    // The cached total is refreshed only when the TotalNumberBackupRestoreDevices
                    // getter runs, so this notification gives bound listeners a chance to read it
                    // before the range check below.
                    OnPropertyChanged("TotalNumberBackupRestoreDevices");

                    // For example, with 3 eligible devices, "5" or "-1" shows the error (text
                    // built with 3) and keeps the old value, while "2" is stored and marks the
                    // page dirty.
                    if (convertedValue < 0 || convertedValue > mTotalNumberBackupRestoreDevices)
                    {
                        string strMessage;
                        if (mTotalNumberBackupRestoreDevices == 1)
                        {
                            strMessage = Resources.TargetSystem_BackupRestore_OneBackupRestoreDevice;
                        }
                        else
                        {
                            strMessage = string.Format(Resources.TargetSystem_BackupRestore_BackupRestoreDevices,
                                                       mTotalNumberBackupRestoreDevices);
                        }

                        MessageBox.Show(strMessage, Resources.GeneralStrings_BackupRestore, MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                        // Raising the notification for the unchanged field lets the bound view
                        // read back the previous valid value.
                        OnPropertyChanged("NumberOfCrcStoredDevices");
                    }
                    else
                    {
                        mNumberOfCrcStoredDevices = convertedValue;
                        IsDirty = true;                        

                        OnPropertyChanged("NumberOfCrcStoredDevices");
                    }

                    OnPropertyChanged("TotalNumberBackupRestoreDevices");
                }
            }
        }

        /// <summary>
        /// Read-only; the count covers only StoreProjectCrcInSlave and ReadProjectCrcFromMaster,
        /// not the two master/slave store flags that ApplyChanges also keeps.
        /// </summary>
        public string TotalNumberBackupRestoreDevices
        {
            get
            {
                if (mAliasDeviceRestoreCollection != null)
                {
                    // This getter has a side effect: it overwrites the cached total that the
                    // NumberOfCrcStoredDevices setter checks against.
                    mTotalNumberBackupRestoreDevices = mAliasDeviceRestoreCollection.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster);
                    return mTotalNumberBackupRestoreDevices.ToString();
                }
                else
                {
                    // A null collection reports "0" but leaves the cached total untouched.
                    return "0";
                }
            }            
        }

        public bool UserAdminGroupBoxVisible
        {
            get { return mUserAdminGroupBoxVisible; }
            set
            {
                if (value != mUserAdminGroupBoxVisible)
                {
                    mUserAdminGroupBoxVisible = value;

                    OnPropertyChanged("UserAdminGroupBoxVisible");
                }
            }
        }

        public bool UserAdminGroupBoxEnabled
        {
            get { return mUserAdminGroupBoxEnabled; }
            set
            {
                if (value != mUserAdminGroupBoxEnabled)
                {
                    mUserAdminGroupBoxEnabled = value;

                    OnPropertyChanged("UserAdminGroupBoxEnabled");
                }
            }
        }

        public bool AliasDevicesGroupBoxEnabled
        {
            get { return mAliasDevicesGroupBoxEnabled; }
            set
            {
                if (value != mAliasDevicesGroupBoxEnabled)
                {
                    mAliasDevicesGroupBoxEnabled = value;

                    OnPropertyChanged("AliasDevicesGroupBoxEnabled");
                }
            }
        }

        /// <summary>
        /// Rows shown in the device list; it holds both live devices and "Not Available"
        /// placeholders for removed or unsupported ones.
        /// </summary>
        private BindingList<SafetyAliasDeviceBackupRestoreObject> mAliasDeviceRestoreCollection = new BindingList<SafetyAliasDeviceBackupRestoreObject>();

        /// <summary>
        /// Replacing the list compares references only, so a different list with equal content
        /// still marks the page dirty.
        /// </summary>
        public BindingList<SafetyAliasDeviceBackupRestoreObject> AliasDeviceRestoreCollection
        {
            get { return mAliasDeviceRestoreCollection; }
            set
            {
                if (value != mAliasDeviceRestoreCollection)
                {
                    mAliasDeviceRestoreCollection = value;
                    IsDirty = true;

                    OnPropertyChanged("AliasDeviceRestoreCollection");
                }
            }
        }

        #endregion properties...

        #region constructors...
        /// <summary>
        /// Standard constructor
        /// </summary>
        public BackupRestorePropertyPage()
        {
            TabName = Resources.GeneralStrings_BackupRestore;
            // The control receives this page so it can bind to the properties above.
            mControl = new BackupRestorePropetyPageControl(this);
        }
        #endregion constructors...

        #region methods...

        /// <summary>
        /// Returns S_OK whenever a project node exists, even if the stored config is not an
        /// HSafetyPLC config and nothing is written; S_FALSE only without a project node.
        /// </summary>
        public override int ApplyChanges()
        {
            if (SafetyProjectNode != null)
            {
                // Only HSafetyPLC target configs carry backup/restore settings; for any other
                // config, only the total notification and the dirty reset below run.
                if (SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)
                {
                    TargetSystemConfigHSafetyPLC tscEdit =
                        (TargetSystemConfigHSafetyPLC)
                        SafetyProjectNode.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;
                    // When no editable clone exists yet, a save and refresh is used to produce one
                    // before the clone is read again.
                    if (tscEdit == null)
                    {
                        SafetyProjectNode.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                        tscEdit =
                            (TargetSystemConfigHSafetyPLC)
                            SafetyProjectNode.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;
                    }
                    // Page state is copied onto the clone; the device list is rebuilt from scratch
                    // so that unchecked rows disappear from the saved config.
                    tscEdit.Activated = mActivateBackupRestore;
                    tscEdit.Needed = mNumberOfCrcStoredDevices;
                    tscEdit.RestoreUserAdministration = mRestoreUserAdministration;
                    tscEdit.SafetyAliasDeviceBackupRestoreObjectList.Clear();

                    // Only rows with at least one of the four CRC flags set are written; a row
                    // with all flags cleared is dropped from the config.
                    foreach(var sadBackupRestore in mAliasDeviceRestoreCollection)
                    {
                        if(sadBackupRestore.StoreProjectCrcInSlave || sadBackupRestore.StoreSlaveProjectCrcInMaster || sadBackupRestore.StoreMasterProjectCrcInSlave || sadBackupRestore.ReadProjectCrcFromMaster)
                        {
                            tscEdit.SafetyAliasDeviceBackupRestoreObjectList.Add(sadBackupRestore);
                        }
                    }

                    // The config file is looked up as a child node of the project by its full path
                    // so its file-change handling can be suspended during the save.
                    var fileInfo = new FileInfo(SafetyProjectNode.ProjectFolder + "\\TargetSystemConfig.xml");

                    var backupRestoreNode = (object)SafetyProjectNode.FindChild(fileInfo.FullName) as SafetyFileNode;

                    // Change tracking for the config file is suspended during the save, and the
                    // finally block turns it back on even if saving throws.
                    backupRestoreNode.IgnoreItemFileChanges(true);
                    try
                    {
                        // Both branches save; only when the file can be edited is the loaded XML
                        // version also updated to the stored config's current version.
                        if (SafetyProjectNode != null && SafetyProjectNode.CanEditFile(fileInfo.FullName))
                        {
                            SafetyProjectNode.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                            SafetyProjectNode.TargetSystemHandler.LoadedVersionOfTargetSystemConfigXml =
                                SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.
                                    CurrentlyVersionOfTargetSystemConfigXml;
                        }
                        else
                        {
                            SafetyProjectNode.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                        }                        
                    }
                    finally
                    {
                        backupRestoreNode.IgnoreItemFileChanges(false);
                    }

                    // Drops "Not Available" rows without StoreProjectCrcInSlave that either have
                    // no other flag set or sit on a target without user-admin support; ToList
                    // snapshots the matches so the BindingList is not changed while it is being
                    // enumerated.
                    foreach (var removedDevices in AliasDeviceRestoreCollection.Where(obj => obj.Name == "Not Available" && !obj.StoreProjectCrcInSlave && (!obj.ReadProjectCrcFromMaster && !obj.StoreMasterProjectCrcInSlave && !obj.StoreSlaveProjectCrcInMaster || !tscEdit.IsSupportedBackupRestoreForUserAdmin)).ToList())
                    {
                        AliasDeviceRestoreCollection.Remove(removedDevices);
                    }
                }
                // The set of checked rows may have changed, so the bound total is refreshed.
                OnPropertyChanged("TotalNumberBackupRestoreDevices");
                
                IsDirty = false;
                return VSConstants.S_OK;
            }

            return VSConstants.S_FALSE;
        }

        /// <summary>
        /// Rebuilds all page state from the stored config and the alias device directory,
        /// discarding any unapplied edits; the stored config is cast to
        /// TargetSystemConfigHSafetyPLC, so any other type throws here.
        /// </summary>
        public override void BindProperties()
        {
            if (SafetyProjectNode != null)
            {
                if (mAliasDeviceRestoreCollection != null)
                {
                    // The list is cleared in place rather than replaced, so controls bound to this
                    // BindingList stay attached.
                    mAliasDeviceRestoreCollection.Clear();
                }

                var tscStored =
                    (TargetSystemConfigHSafetyPLC)SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
                // Set through the property so the enabled flags and notifications follow; this
                // also sets IsDirty, which is cleared again at the end.
                ActivateBackupRestore = tscStored.Activated;
                // Assigned directly, without range checking or notification.
                mNumberOfCrcStoredDevices = tscStored.Needed;
                mTotalNumberBackupRestoreDevices = tscStored.SafetyAliasDeviceBackupRestoreObjectList.Count(obj => obj.StoreProjectCrcInSlave || obj.ReadProjectCrcFromMaster);
                mRestoreUserAdministration = tscStored.RestoreUserAdministration;

                // The user administration group is visible exactly when the target supports
                // backup/restore for user administration.
                mUserAdminGroupBoxVisible = false;
                if (tscStored.IsSupportedBackupRestoreForUserAdmin)
                {
                    mUserAdminGroupBoxVisible = true;
                }

                //Add all FSoE and local Aliases   
                var lstSafetyAliasDevices = new List<SafetyAliasDevice>();

                // FSoE-connected aliases come first, then local aliases, which sets the row order
                // in the list.
                lstSafetyAliasDevices.AddRange(SafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Where(sa => sa.ConnectionType == ConnectionTypeEnum.FSoE));
                lstSafetyAliasDevices.AddRange(SafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices);

                // Display text is "Name (GroupCaption)"; the rename handlers later rewrite parts
                // of this text.
                foreach (var sad in lstSafetyAliasDevices)
                {
                    var text = sad.Name + " (" + sad.GroupNode.Caption + ")";
                    bool isChecked = false;
                    bool isCheckedEnabled = false;
                    bool isCheckedReadProjectCrcFromMaster = false;
                    bool isCheckedReadProjectCrcFromReadProjectCrcFromMasterEnabled = false;


                        // Search for an exiting SafetyAliasDeviceBackupRestoreObject for the current device within the BackupRestoreDeviceList.
                    var sadBackupRestoreObject = tscStored.SafetyAliasDeviceBackupRestoreObjectList.FirstOrDefault(robj => robj.SdsId == sad.SdsId);

                    // A device already in the stored list keeps its saved flags; otherwise it gets
                    // a fresh object with all four flags false.
                    if (sadBackupRestoreObject == null)
                    {
                        sadBackupRestoreObject =
                            new SafetyAliasDeviceBackupRestoreObject(sad.SdsId, text, 
                                                                    isChecked, 
                                                                    isCheckedEnabled, 
                                                                    isCheckedReadProjectCrcFromMaster, 
                                                                    isCheckedReadProjectCrcFromReadProjectCrcFromMasterEnabled);
                    }
                    

                    sadBackupRestoreObject.Name = text;
                    // A device that supports none of the four options is shown as "Not Available"
                    // rather than by its name.
                    if(!sad.SupportsStoreProjectCrcInSlave && !sad.SupportsStoreSlaveProjectCrcInMaster && !sad.SupportsStoreMasterProjectCrcInSlave && !sad.SupportsReadProjectCrcFromMaster)
                    {
                        sadBackupRestoreObject.Name = "Not Available";
                    }

                    sadBackupRestoreObject.ConnectionTypeAndModeEnum = sad.ConnectionTypeAndMode;
                    sadBackupRestoreObject.CanStoreProjectCrcInSlave = sad.SupportsStoreProjectCrcInSlave;
                    sadBackupRestoreObject.CanStoreSlaveProjectCrcInMaster = sad.SupportsStoreSlaveProjectCrcInMaster;
                    sadBackupRestoreObject.CanStoreMasterProjectCrcInSlave = sad.SupportsStoreMasterProjectCrcInSlave;
                    sadBackupRestoreObject.CanReadProjectCrcFromMaster = sad.SupportsReadProjectCrcFromMaster;


                    // By operator precedence, StoreProjectCrcInSlave support or a set
                    // StoreProjectCrcInSlave flag alone admits the row; every other option counts
                    // only on targets with user-admin support. For example, a device supporting
                    // only ReadProjectCrcFromMaster on a target without that support is not
                    // listed.
                    if (sad.SupportsStoreProjectCrcInSlave || sadBackupRestoreObject.StoreProjectCrcInSlave || 
                        (sad.SupportsStoreSlaveProjectCrcInMaster || sadBackupRestoreObject.StoreSlaveProjectCrcInMaster ||
                        sad.SupportsStoreMasterProjectCrcInSlave || sadBackupRestoreObject.StoreMasterProjectCrcInSlave ||
                        sad.SupportsReadProjectCrcFromMaster || sadBackupRestoreObject.ReadProjectCrcFromMaster)
                        && tscStored.IsSupportedBackupRestoreForUserAdmin)
                    {
                        mAliasDeviceRestoreCollection.Add(sadBackupRestoreObject);
                    }
                }

                //Add all removed FSoE Aliases to List again so that they can be edited and removed manually.
                foreach (var sadBackupRestoreObject in tscStored.SafetyAliasDeviceBackupRestoreObjectList)
                {
                    // Stored entries whose SdsId no longer resolves to an alias device are shown
                    // again so their flags can be cleared and the entry dropped on apply.
                    if (SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(sadBackupRestoreObject.SdsId) == null)
                    {
                        var removedDevice = new SafetyAliasDeviceBackupRestoreObject(sadBackupRestoreObject.SdsId, "Not Available", sadBackupRestoreObject.StoreProjectCrcInSlave, sadBackupRestoreObject.StoreSlaveProjectCrcInMaster, sadBackupRestoreObject.StoreMasterProjectCrcInSlave, sadBackupRestoreObject.ReadProjectCrcFromMaster);
                        // With StoreProjectCrcInSlave set the placeholder is shown as an FSoE
                        // master, otherwise as an FSoE slave; its Can flags mirror its stored
                        // flags, so only the options it already uses stay editable.
                        removedDevice.ConnectionTypeAndModeEnum = sadBackupRestoreObject.StoreProjectCrcInSlave ? ConnectionTypeAndModeEnum.FSoE_master : ConnectionTypeAndModeEnum.FSoE_slave;
                        removedDevice.CanStoreProjectCrcInSlave = sadBackupRestoreObject.StoreProjectCrcInSlave;
                        removedDevice.CanStoreSlaveProjectCrcInMaster = sadBackupRestoreObject.StoreSlaveProjectCrcInMaster;
                        removedDevice.CanStoreMasterProjectCrcInSlave = sadBackupRestoreObject.StoreMasterProjectCrcInSlave;
                        removedDevice.CanReadProjectCrcFromMaster = sadBackupRestoreObject.ReadProjectCrcFromMaster;
                        mAliasDeviceRestoreCollection.Add(removedDevice);
                    }
                }

                OnPropertyChanged("TotalNumberBackupRestoreDevices");
                // Clears the dirty flag raised while loading, because the page now matches the
                // stored config.
                IsDirty = false;
            }
        }

        /// <summary>
        /// Subscribes to the project events that affect the content of this page.
        /// </summary>
        protected override void OnActivated()
        {
            // Handlers are attached only while the page is active; OnDeactivated must detach the
            // same four, or they would keep running after the page is hidden and be added twice on
            // the next activation.
            base.OnActivated();

            if (SafetyProjectNode != null)
            {
                SafetyProjectNode.TargetSystemHandler.Saved += TargetSystemConfigSavedEvent;
                SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguageHandlerChanged += ApplicationLanguageHandlerEvent;
                SafetyProjectNode.AliasDeviceDirectory.AliasDeviceDirectoryChanged += AliasDeviceDirectoryEvent;
                SafetyProjectNode.tscUndoPendingChange += SourceControlChangeEvent;
            }
        }

        protected override void OnDeactivated()
        {
            if (SafetyProjectNode != null)
            {
                // Detaching happens before the base call, mirroring OnActivated, which attaches
                // after it.
                SafetyProjectNode.TargetSystemHandler.Saved -= TargetSystemConfigSavedEvent;
                SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguageHandlerChanged -= ApplicationLanguageHandlerEvent;
                SafetyProjectNode.AliasDeviceDirectory.AliasDeviceDirectoryChanged -= AliasDeviceDirectoryEvent;
                SafetyProjectNode.tscUndoPendingChange -= SourceControlChangeEvent;
            }

            base.OnDeactivated();
        }
       
        /// <summary>
        /// Reacts only when the target subtype changes between saves; other saves leave the page
        /// untouched.
        /// </summary>
        private void TargetSystemConfigSavedEvent(object sender, TargetSystemConfigSavedEventArgs e)
        {
            if (SafetyProjectNode == null)
            {
                return;
            }
            //When the device is changed between the two supported devices the Customization Option will be reset if Supported changes 
            if (e.NewValue.TargetSystemSubType != e.OldValue.TargetSystemSubType)
            {
                // Without user-admin support, only rows whose device still exists and supports no
                // option are affected: they are removed unless StoreProjectCrcInSlave is set, in
                // which case they become "Not Available".
                if (!SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.IsSupportedBackupRestoreForUserAdmin)
                {
                    UserAdminGroupBoxVisible = false;
                    // Matches are collected first and removed afterwards, because the collection
                    // cannot change while it is being enumerated.
                    var removedDevices = new List<SafetyAliasDeviceBackupRestoreObject>();
                    //When no User Administration device is removed to identify what FSoE device is still present
                    foreach (var sadBackupRestore in AliasDeviceRestoreCollection)
                    {
                        var device = SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(sadBackupRestore.SdsId);
                        if (device != null && device is SafetyAliasDevice)
                        {
                            var sadDevice = device as SafetyAliasDevice;
                            if (!sadDevice.SupportsStoreProjectCrcInSlave && !sadDevice.SupportsStoreSlaveProjectCrcInMaster && !sadDevice.SupportsStoreMasterProjectCrcInSlave && !sadDevice.SupportsReadProjectCrcFromMaster)
                            {
                                if (!sadBackupRestore.StoreProjectCrcInSlave)
                                {
                                    removedDevices.Add(sadBackupRestore);
                                }
                                else
                                {
                                    sadBackupRestore.Name = "Not Available";
                                }
                            }
                        }
                    }

                    foreach (var removedDevice in removedDevices)
                    {
                        AliasDeviceRestoreCollection.Remove(removedDevice);
                    }
                }
                else
                {
                    // With user-admin support the group is shown and enabled only if
                    // backup/restore is active, and then the whole page is rebuilt.
                    UserAdminGroupBoxVisible = true;
                    if (ActivateBackupRestore)
                    {
                        UserAdminGroupBoxEnabled = true;
                    }
                    else
                    {
                        UserAdminGroupBoxEnabled = false;
                    }
                    // BindProperties reloads from the stored config and resets IsDirty, so
                    // unapplied edits on this page are lost here.
                    BindProperties();
                }
                OnPropertyChanged("TotalNumberBackupRestoreDevices");
            }
        }

        private void ApplicationLanguageHandlerEvent(object sender, ApplicationLanguageChangedEventArgs e)
        {
            // When the name of an ApplicationLanguage was changed the names shown in the device list need to be changed.

            if (e.ChangedType == ApplicationLanguageChangedType.AppLangRenamed)
            {
                foreach (var sadBackupRestore in AliasDeviceRestoreCollection)
                {
                    // Only the parenthesized part is matched, so a row "Door (LangA)" becomes
                    // "Door (LangB)" when LangA is renamed to LangB; "Not Available" rows have no
                    // parentheses and stay unchanged.
                    if(sadBackupRestore.Name.Contains("(" + e.OldName + ")"))
                    {
                        sadBackupRestore.Name = sadBackupRestore.Name.Replace("(" + e.OldName + ")", "(" + e.NewName + ")");
                    }
                }
            }
        }

        // If an Alias Device changes the ListView needs to be adjusted. Following changes make this relevant:
        // Device is added (Local or FSoE or nothing), removed (Local or FSoE), renamed, Source Alias is changed, SdsId of device changes,
        private void AliasDeviceDirectoryEvent(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            //First only safety devices are relevant - one must be either newly added, or have the old value.
            if (!(e.NewValue is SafetyAliasDevice) && !(e.OldValue is SafetyAliasDevice))
            {
                // Neither value is a safety device, so the list is unaffected.
                return;
            }
            //Second devices which were neither FSoE nor Local as well as don't get removed are not relevant.
            if (e.ChangedType != AliasDeviceDirectoryChangedType.AliasRemoved && ((SafetyAliasDevice)e.NewValue).ConnectionType != ConnectionTypeEnum.FSoE)
            {
                // For every change except removal, NewValue is cast to SafetyAliasDevice, and only
                // FSoE-connected devices go on; removals pass regardless of connection type.
                return;
            }

            if (e.ChangedType == AliasDeviceDirectoryChangedType.AliasAdded)
            {
                //Custom FSoE Device have no hardware support and are not adjustable within Alias Management
                if (e.NewValue is CustomFsoeAliasDevice)
                {
                    // Custom FSoE devices never get a row.
                    return;
                }
                var currentDevice = e.NewValue as SafetyAliasDevice;
                var text = currentDevice.Name + " (" + currentDevice.GroupNode.Caption + ")";
                var sad = new SafetyAliasDeviceBackupRestoreObject(currentDevice.SdsId, text, false, false, false, false);
                sad.ConnectionTypeAndModeEnum = currentDevice.ConnectionTypeAndMode;
                sad.CanStoreProjectCrcInSlave = currentDevice.SupportsStoreProjectCrcInSlave;
                sad.CanStoreSlaveProjectCrcInMaster = currentDevice.SupportsStoreSlaveProjectCrcInMaster;
                sad.CanStoreMasterProjectCrcInSlave = currentDevice.SupportsStoreMasterProjectCrcInSlave;
                sad.CanReadProjectCrcFromMaster = currentDevice.SupportsReadProjectCrcFromMaster;
                // A new device gets an unchecked row only if it supports at least one option.
                if (currentDevice.SupportsStoreProjectCrcInSlave || currentDevice.SupportsReadProjectCrcFromMaster || currentDevice.SupportsStoreSlaveProjectCrcInMaster || currentDevice.SupportsStoreMasterProjectCrcInSlave)
                {
                    mAliasDeviceRestoreCollection.Add(sad);
                }
                    
            }
            else if (e.ChangedType == AliasDeviceDirectoryChangedType.AliasRemoved)
            {
                // Removed devices are matched by their old SdsId; a row with any flag set stays as
                // "Not Available" so its choice can be undone, otherwise it is dropped.
                var sadToChange = AliasDeviceRestoreCollection.FirstOrDefault(i => i.SdsId == e.OldValue.SdsId);
                if (sadToChange != null)
                {
                    if (sadToChange.StoreProjectCrcInSlave || sadToChange.StoreSlaveProjectCrcInMaster || sadToChange.StoreMasterProjectCrcInSlave || sadToChange.ReadProjectCrcFromMaster)
                    {
                        sadToChange.Name = "Not Available";
                    }
                    else
                    {
                        AliasDeviceRestoreCollection.Remove(sadToChange);
                    }
                    OnPropertyChanged("TotalNumberBackupRestoreDevices");
                }
            }
            else if (e.ChangedType == AliasDeviceDirectoryChangedType.AliasRenamed)
            {
                var sadToRename = AliasDeviceRestoreCollection.FirstOrDefault(i => i.SdsId == e.NewValue.SdsId);
                // Only the file name stems are compared and replaced, so for a rename from "A.x"
                // to "B.x", "A (G)" becomes "B (G)"; renames that keep the stem and "Not
                // Available" rows are skipped.
                if (sadToRename != null && (Path.GetFileNameWithoutExtension(e.NewName) != Path.GetFileNameWithoutExtension(e.OldName)) && sadToRename.Name != "Not Available")
                {
                    sadToRename.Name = sadToRename.Name.Replace(Path.GetFileNameWithoutExtension(e.OldName), Path.GetFileNameWithoutExtension(e.NewName));
                }
            }
            else if (e.ChangedType == AliasDeviceDirectoryChangedType.AliasChanged)
            {
                var sadOld = e.OldValue as SafetyAliasDevice;
                var sadNew = e.NewValue as SafetyAliasDevice;
                // Three cases follow, in order: the device became local, stopped being local, or
                // changed its supported options; any other change only refreshes the total.
                var sadToChange = AliasDeviceRestoreCollection.FirstOrDefault(i => i.SdsId == sadNew.SdsId);
                //new local device
                if (sadOld.LinkingMode != LinkingModeEnum.Local && sadNew.LinkingMode == LinkingModeEnum.Local)
                {
                    // A device that turned local leaves the list, or stays as "Not Available" if
                    // any of its flags is set.
                    if (sadToChange != null)
                    {
                        if (sadToChange.StoreProjectCrcInSlave || sadToChange.StoreSlaveProjectCrcInMaster || sadToChange.StoreMasterProjectCrcInSlave || sadToChange.ReadProjectCrcFromMaster)
                        {
                            sadToChange.Name = "Not Available";
                        }
                        else
                        {
                            AliasDeviceRestoreCollection.Remove(sadToChange);
                        }
                    }
                }   //device is not local anymore so it may be readded to the list as a new device
                else if (sadOld.LinkingMode == LinkingModeEnum.Local && sadNew.LinkingMode != LinkingModeEnum.Local)
                {
                    var text = sadNew.Name + " (" + sadNew.GroupNode.Caption + ")";

                    // An existing row keeps its flags and is only renamed and refreshed; a new
                    // unchecked row is added only if the device supports some option.
                    bool isAlreadyInList = false;
                    if(sadToChange != null)
                    {
                        sadToChange.Name = text;
                        isAlreadyInList = true;
                    }
                    else
                    {
                        sadToChange = new SafetyAliasDeviceBackupRestoreObject(sadNew.SdsId, text, false, false, false, false);
                    }
                    sadToChange.ConnectionTypeAndModeEnum = sadNew.ConnectionTypeAndMode;
                    sadToChange.CanStoreProjectCrcInSlave = sadNew.SupportsStoreProjectCrcInSlave;
                    sadToChange.CanStoreSlaveProjectCrcInMaster = sadNew.SupportsStoreSlaveProjectCrcInMaster;
                    sadToChange.CanStoreMasterProjectCrcInSlave = sadNew.SupportsStoreMasterProjectCrcInSlave;
                    sadToChange.CanReadProjectCrcFromMaster = sadNew.SupportsReadProjectCrcFromMaster;
                    if (sadNew.SupportsStoreProjectCrcInSlave || sadNew.SupportsReadProjectCrcFromMaster || sadNew.SupportsStoreSlaveProjectCrcInMaster || sadNew.SupportsStoreMasterProjectCrcInSlave)
                    {
                        if(!isAlreadyInList)
                        {
                            mAliasDeviceRestoreCollection.Add(sadToChange);
                        }
                    }
                }   //Likely a device change or a change of CrcFromSafety / StoreCrcInSlave Options
                else if (sadNew.SupportsStoreProjectCrcInSlave != sadOld.SupportsStoreProjectCrcInSlave || sadNew.SupportsStoreSlaveProjectCrcInMaster != sadOld.SupportsStoreSlaveProjectCrcInMaster || sadNew.SupportsStoreMasterProjectCrcInSlave != sadOld.SupportsStoreMasterProjectCrcInSlave || sadNew.SupportsReadProjectCrcFromMaster != sadOld.SupportsReadProjectCrcFromMaster)
                {
                    // Same refresh as above, but an existing row can also be removed or marked
                    // "Not Available" when support is lost.
                    var text = sadNew.Name + " (" + sadNew.GroupNode.Caption + ")";
                    bool isAlreadyInList = false;
                    if (sadToChange != null)
                    {   
                        sadToChange.Name = text;
                        isAlreadyInList = true;
                    }
                    else
                    {
                        sadToChange = new SafetyAliasDeviceBackupRestoreObject(sadNew.SdsId, text, false, false, false, false);
                    }
                    sadToChange.ConnectionTypeAndModeEnum = sadNew.ConnectionTypeAndMode;
                    sadToChange.CanStoreProjectCrcInSlave = sadNew.SupportsStoreProjectCrcInSlave;
                    sadToChange.CanStoreSlaveProjectCrcInMaster = sadNew.SupportsStoreSlaveProjectCrcInMaster;
                    sadToChange.CanStoreMasterProjectCrcInSlave = sadNew.SupportsStoreMasterProjectCrcInSlave;
                    sadToChange.CanReadProjectCrcFromMaster = sadNew.SupportsReadProjectCrcFromMaster;

                    //remove existing alias if it is not supported anymore
                    var itemIsNotSupported = !sadNew.SupportsStoreProjectCrcInSlave && !sadNew.SupportsStoreSlaveProjectCrcInMaster && !sadNew.SupportsStoreMasterProjectCrcInSlave && !sadNew.SupportsReadProjectCrcFromMaster;
                    // On targets without user-admin support, only StoreProjectCrcInSlave counts as
                    // a selection, read through the device's own project node rather than this
                    // page's.
                    var itemHasBeenSelected = sadToChange.StoreProjectCrcInSlave || sadToChange.StoreSlaveProjectCrcInMaster || sadToChange.StoreMasterProjectCrcInSlave || sadToChange.ReadProjectCrcFromMaster;
                    if(!sadNew.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.IsSupportedBackupRestoreForUserAdmin)
                    {
                        itemHasBeenSelected = sadToChange.StoreProjectCrcInSlave;
                    }
                    // A still-supported device is added if missing; an unsupported one becomes
                    // "Not Available" when selected, is removed when listed but unselected, and a
                    // freshly built row in that state is never added.
                    if (!itemIsNotSupported)
                    {
                        if(!isAlreadyInList)
                        {
                            mAliasDeviceRestoreCollection.Add(sadToChange);
                        }
                    }
                    else
                    {
                        //if an alias device is removed (e.g. renamed) and it was checked 
                        if (itemHasBeenSelected)
                        {
                            sadToChange.Name = "Not Available";
                        }
                        else
                        {
                            if (isAlreadyInList)
                            {

                                //Remove the item from the existing list to refresh
                                AliasDeviceRestoreCollection.Remove(sadToChange);
                            }
                        }
                    }
                }
                // Raised for every AliasChanged event, even if no row was touched.
                OnPropertyChanged("TotalNumberBackupRestoreDevices");
            }
        }
        /// <summary>
        /// A source control undo reloads the page from the stored config, dropping unapplied edits.
        /// </summary>
        private void SourceControlChangeEvent(object sender, EventArgs e)
        {
            BindProperties();
        }
        #endregion methods...
    }
}
