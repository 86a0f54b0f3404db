/*
 * Loads a target-system configuration XML into a TargetSystemConfig subclass chosen by the file's
 * version, type and sub type, and keeps it as the stored configuration. A single editable clone
 * can be handed out; saving writes it to the file and rebuilds the stored object from that file. A
 * configuration picked on the toolbar from multi-setting data can override the stored one, and
 * online view, debugger, Update and binary export act on ActiveTargetSystemConfig. Directory
 * events, saves and reloads refresh CRCs and process-image data and raise Saved or
 * ActiveTargetDeviceChanged. Helper methods build file-independent configurations to read device
 * data over ADS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using TCatSysManagerLib;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    //---------------------
    // TargetSystemHandler
    //---------------------
    public class TargetSystemHandler : IDisposable
    {
        #region Attributes

        /// <summary>
        /// Full path of the configuration XML. The constructor reads it, and every reload, save and
        /// sub-type change reads it again.
        /// </summary>
        private string mFilePath = string.Empty;
        /// <summary>
        /// Project node that supplies the directories, the multi-setting handler, the package and
        /// the project properties used throughout this class.
        /// </summary>
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// True while the clone in mTscEdit has been handed out and not yet saved, refreshed or
        /// released. While it is set, CloneOfStoredTargetSystemConfigForEdit returns null and
        /// GetLatestTargetSystemConfig returns the clone.
        /// </summary>
        private bool mIsTscEditUsed;
        /// <summary>
        /// Configuration built from the file on disk. Every reload, and every save of the edit
        /// clone, replaces it with a new object.
        /// </summary>
        private TargetSystemConfig mTscStored;
        /// <summary>
        /// Editable clone of mTscStored. Its content only counts while mIsTscEditUsed is set.
        /// </summary>
        private TargetSystemConfig mTscEdit;
        /// <summary>
        /// Backing flags for the online view and debugger states. They change only through the
        /// callbacks given to the active configuration when online view or the debugger is started.
        /// </summary>
        private bool mIsOnlineViewActivated;
        private bool mIsDebuggerViewActivated;

        /// <summary>
        /// Created only for TSafetyPLC projects whose programming language is SafetyC. They stay
        /// null otherwise, and Dispose releases them.
        /// </summary>
        private GroupConfigHandler mGroupConfigHandler;
        private ProjectLUTSConfigHandler mProjectLUTSConfigHandler;
        private ProjectDTSConfigHandler mProjectDTSConfigHandler;

        /// <summary>
        /// Toolbar selection. Its Key is a multi-setting id, and only keys above 1 select a
        /// configuration other than the stored one.
        /// </summary>
        private KeyValuePair<int, uint> mActiveTargetDeviceOnToolbar;

        /// <summary>
        /// Configuration of the selected multi-setting entry, owned here and disposed whenever it
        /// is replaced. Null means the stored configuration is active.
        /// </summary>
        private TargetSystemConfig mActiveTargetSystemConfigOnToolbar;
        #endregion

        #region Properties

        /// <summary>
        /// Version string of the loaded XML. It is "1.0" when the root element has no attributes,
        /// and IsUpgradeableToNewFileFormat compares it with 1.5.
        /// </summary>
        public string LoadedVersionOfTargetSystemConfigXml { get; set; }

        public TargetSystemConfig StoredTargetSystemConfig
        {
            get
            {
                return mTscStored;
            }
        }

        /// <summary>
        /// Returns the toolbar-selected multi-setting configuration when one is set, otherwise the
        /// stored configuration. Callers therefore follow the toolbar choice without checking it
        /// themselves.
        /// </summary>
        internal TargetSystemConfig ActiveTargetSystemConfig
        {
            get
            {
                if (mActiveTargetSystemConfigOnToolbar == null)
                {
                    return StoredTargetSystemConfig;
                }
                else
                {
                    return mActiveTargetSystemConfigOnToolbar;
                }
            }
        }

        /// <summary>
        /// Getter with a side effect. The first read clones mTscStored into mTscEdit and marks it
        /// in use. Every later read returns null until a save, a reload or
        /// ReleaseEditTargetSystemConfig clears the flag. For example, a second editor opened while
        /// the first edit is pending gets null, so callers must keep the object they received.
        /// </summary>
        public TargetSystemConfig CloneOfStoredTargetSystemConfigForEdit
        {
            get
            {
                if (!mIsTscEditUsed)
                {
                    mTscEdit = (TargetSystemConfig)mTscStored.Clone();
                    mIsTscEditUsed = true;
                    return mTscEdit;
                }
                return null;
            }
        }

        /// <summary>
        /// Set by each CRC check of a loaded file. It is cleared after a successful save, because
        /// the file then holds content just written by this class.
        /// </summary>
        public bool FileCrcMismatch { get; private set; }

        public bool IsOnlineViewActivated
        {
            get
            {
                return mIsOnlineViewActivated;
            }
            private set
            {
                // Raises OnlineViewStateChanged only on a real change, so setting the same value
                // twice raises the event once.
                if (value != mIsOnlineViewActivated)
                {
                    bool oldValue = IsOnlineViewActivated;
                    mIsOnlineViewActivated = value;
                    OnOnlineViewStateChanged(oldValue, IsOnlineViewActivated);
                }
            }
        }

        public bool IsDebuggerViewActivated
        {
            get
            {
                return mIsDebuggerViewActivated;
            }
            private set
            {
                // Mirrors the debugger state into the online view flag, so starting or stopping
                // the debugger also raises OnlineViewStateChanged.
                if (value != mIsDebuggerViewActivated)
                {
                    mIsDebuggerViewActivated = value;
                    IsOnlineViewActivated = value;
                }
            }
        }

        public GroupConfigHandler GroupConfigHandler
        {
            get { return mGroupConfigHandler; }
        }
        
        public ProjectLUTSConfigHandler ProjectLUTSConfigHandler
        {
            get { return mProjectLUTSConfigHandler; }
        }


        public ProjectDTSConfigHandler ProjectDTSConfigHandler
        {
            get { return mProjectDTSConfigHandler; }
        }


        /// <summary>
        /// Cleared after a save that changed the HSafetyPLC object id, because that save may reset
        /// the process image.
        /// </summary>
        internal bool InitialProcessUpdatePerformed { get; set; }

         /// <summary>
         /// Update acts only while this is false and sets it back to true. The constructor starts
         /// it as true, so no refresh is pending at first.
         /// </summary>
         internal bool ActivateUpdate { get; set; }

        internal KeyValuePair<int, uint> ActiveTargetDeviceOnToolbar
        {
            get
            {
                return mActiveTargetDeviceOnToolbar;
            }
            // Stores the selection, then replaces the toolbar configuration. For a key above 1
            // with multi-setting data present, it loads that entry, refreshes its project values
            // and raises ActiveTargetDeviceChanged. Otherwise, if a toolbar configuration existed,
            // it is dropped, the stored configuration's online and offline CRCs are recalculated,
            // and the event reports the switch back to it. Selecting the stored configuration
            // while it is already active raises nothing.
            set
            {
                mActiveTargetDeviceOnToolbar = value;
                bool useStoredTargetSystemConfig = true;

                if (mSafetyProjectNode.MultiSettingHandler != null)
                {
                    // The old toolbar object is disposed before the new one is fetched, even when
                    // no new one is found afterwards.
                    if (mActiveTargetSystemConfigOnToolbar != null)
                    {
                        mActiveTargetSystemConfigOnToolbar.Dispose();
                    }

                    MultiSetting multiSetting = mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(false);

                    // Keys of 1 or less mean the stored configuration.
                    // PublishSlaveBackupRestoreCrc and the file names in ExportBinary use the same
                    // id 1 for it.
                    if (multiSetting != null && mActiveTargetDeviceOnToolbar.Key > 1)
                    {
                        // Captured before the field is reassigned, so the event can report the
                        // previous configuration.
                        TargetSystemConfig previousTargetSystemConfig = ActiveTargetSystemConfig;

                        mActiveTargetSystemConfigOnToolbar = multiSetting.GetTargetSystemConfig(mActiveTargetDeviceOnToolbar.Key);

                        if (mActiveTargetSystemConfigOnToolbar != null)
                        {
                            mActiveTargetSystemConfigOnToolbar.UpdateProjectValues();

                            OnActiveTargetDeviceChanged(mActiveTargetSystemConfigOnToolbar, previousTargetSystemConfig);
                            useStoredTargetSystemConfig = false;
                        }
                    }
                }

                if (useStoredTargetSystemConfig)
                {
                    // If no toolbar configuration was active, the stored one already is, and no
                    // event is raised.
                    TargetSystemConfig previousTargetSystemConfig = mActiveTargetSystemConfigOnToolbar;

                    if (previousTargetSystemConfig != null)
                    {
                        mActiveTargetSystemConfigOnToolbar = null;
                        // Both CRCs are recalculated before the event, so handlers read current
                        // values for the stored configuration.
                        StoredTargetSystemConfig.UpdateOnlineProjectCRC();
                        StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                        OnActiveTargetDeviceChanged(StoredTargetSystemConfig, previousTargetSystemConfig);
                    }
                }
            }
        }
       
        #endregion

        #region Events

        public event EventHandler<TargetSystemConfigSavedEventArgs> Saved;

        public event EventHandler<OnlineViewStateChangedEventArgs> OnlineViewStateChanged;

        public event EventHandler<ActiveTargetDeviceChangedEventArgs> ActiveTargetDeviceChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the file, checks its CRC and creates the matching configuration class. The version
        /// is determined first, because both the CRC verifier and the class choice depend on it. An
        /// unknown version or target system type throws NotImplementedException. A missing file or
        /// malformed XML lets the XmlDocument exception escape.
        /// </summary>
        public TargetSystemHandler(string filePathWithName, SafetyProjectNode spn)
        {
            this.ActivateUpdate = true;
            mFilePath = filePathWithName;
            mSafetyProjectNode = spn;

            XmlDocument xmlDoc = new XmlDocument();
            // With no XmlResolver, external resources referenced from the file are not resolved
            // while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(mFilePath);
            XmlElement rootNode = (XmlElement)xmlDoc.SelectSingleNode("TargetSystemConfig");

            // A root without attributes is read as format 1.0; any attribute makes the Version
            // attribute decide. GetAttribute returns an empty string when that attribute is
            // absent, and new Version then throws in FileCRCVerification.
            if (xmlDoc.SelectSingleNode("TargetSystemConfig").Attributes.Count == 0)
            {
                LoadedVersionOfTargetSystemConfigXml = "1.0";
            }
            else
            {
                LoadedVersionOfTargetSystemConfigXml = rootNode.GetAttribute("Version");
            }
            // The result only sets FileCrcMismatch and may show a message; the class choice below
            // runs in either case.
            FileCRCVerification(xmlDoc, LoadedVersionOfTargetSystemConfigXml);

            switch (LoadedVersionOfTargetSystemConfigXml)
            {
                // Files of this version carry no sub type, so the ItemSubTypeName of the tree item
                // with the file's ItemId decides. Names containing EL6900 or EL6930 select those
                // classes. An empty or zero id, a failed lookup, a swallowed exception or any
                // other name falls back to EL6900.
                case "1.0":
                    {
                        // Backward compatibility, workaround: get the sub type from the tree item of the ItemId
                        int id = 0;
                        if (!string.IsNullOrEmpty(rootNode.SelectSingleNode("ItemId").InnerText))
                        {
                            id = StringParsing.ParseHexDecValue(rootNode.SelectSingleNode("ItemId").InnerText);
                        }

                        if (id != 0)
                        {
                            try
                            {
                                // get ItemSubTypeName
                                ITcSmTreeItem itcSmTreeItem = mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, id);
                                

                                if (itcSmTreeItem != null)
                                {
                                    if (itcSmTreeItem.ItemSubTypeName.Contains(eTargetSystemSubType_HSafetyPLC.EL6900.ToString()))
                                    {
                                        mTscStored = new TargetSystemConfigEL6900(mFilePath, xmlDoc, mSafetyProjectNode);
                                    }
                                    else if(itcSmTreeItem.ItemSubTypeName.Contains(eTargetSystemSubType_HSafetyPLC.EL6930.ToString()))
                                    {
                                        mTscStored = new TargetSystemConfigEL6930(mFilePath, xmlDoc, mSafetyProjectNode);
                                    }
                                }
                            }
                            catch
                            {
                                // do not handle
                            }
                        }

                        if (mTscStored == null)
                        {
                            mTscStored = new TargetSystemConfigEL6900(mFilePath, xmlDoc, mSafetyProjectNode);
                        }
                    }
                    break;
                // Versions 1.2 to 1.5 share one layout with explicit TargetSystemType and
                // TargetSystemSubType elements. Any other string, such as "1.1", reaches the
                // default case and throws.
                case "1.2":
                case "1.3":
                case "1.4":
                case "1.5":
                    {
                        XmlNode node = xmlDoc.SelectSingleNode("/TargetSystemConfig/TargetSystemType");
                        // Enum.Parse throws ArgumentException when the text matches no
                        // TargetSystemTypeEnum name.
                        TargetSystemTypeEnum type = (TargetSystemTypeEnum)Enum.Parse(typeof(TargetSystemTypeEnum), node.InnerText);

                        switch (type)
                        {
                            case TargetSystemTypeEnum.HSafetyPLC:
                                {
                                    // Backward compatibility: TargetSystemSubType is not given
                                    XmlNode subTypeNode = xmlDoc.SelectSingleNode("/TargetSystemConfig/TargetSystemSubType");
                                    // A blank or whitespace-only sub type element falls back to
                                    // EL6900.
                                    string subType = "EL6900";
                                    if (!string.IsNullOrWhiteSpace(subTypeNode.InnerText))
                                    {
                                        subType = subTypeNode.InnerText;
                                    }
                                    mTscStored = CreateNewTargetSystemConfigHSafetyPlcObject(subType, xmlDoc);
                                }
                                    break;
                            case TargetSystemTypeEnum.TSafetyPLC:
                                mTscStored = new TargetSystemConfigTSafetyPLC(mFilePath, xmlDoc, mSafetyProjectNode);

                                // Spaces are removed from the project's ProgrammingLanguage
                                // property before parsing, so a value written with spaces matches
                                // an enum name written without them. An unknown value makes
                                // Enum.Parse throw.
                                string key = mSafetyProjectNode.GetProjectProperty("ProgrammingLanguage", false).Replace(" ", string.Empty);
                                ApplicationLanguageHandling.ApplicationLanguageEnum applicationLanguageEnum = (ApplicationLanguageHandling.ApplicationLanguageEnum)Enum.Parse(typeof(ApplicationLanguageHandling.ApplicationLanguageEnum), key);

                                // The group, LUTS and DTS handlers exist only for this
                                // combination. In every other case the three properties return
                                // null.
                                if (applicationLanguageEnum == ApplicationLanguageHandling.ApplicationLanguageEnum.SafetyC)
                                {
                                    mGroupConfigHandler = new GroupConfigHandler(mSafetyProjectNode);
                                    mProjectLUTSConfigHandler = new ProjectLUTSConfigHandler(mSafetyProjectNode);
                                    mProjectDTSConfigHandler = new ProjectDTSConfigHandler(mSafetyProjectNode);
                                }
                                break;
                            default:
                                throw new NotImplementedException(string.Format("TargetSystemType \"{0}\" is not implemented yet!", type));
                        }
                    }
                    break;
                default:
                    throw new NotImplementedException(string.Format("TargetSystemConfig.xml version \"{0}\" is not implemented yet!", LoadedVersionOfTargetSystemConfigXml));
            }

            #region subscribe to alias device directory and to global variables directory events

            // Subscribed only after a configuration exists, because each handler works on
            // StoredTargetSystemConfig.
            mSafetyProjectNode.AliasDeviceDirectory.AliasDeviceDirectoryChanged +=
                AliasDeviceDirectory_AliasDeviceDirectoryChanged;

            // subscribe to item changed events of global variables directory
            mSafetyProjectNode.GlobalVariablesDirectory.ItemAdded += GlobalVariablesDirectory_ItemChanged;
            // Adds, removes and saves in the global variables directory all share one handler.
            mSafetyProjectNode.GlobalVariablesDirectory.ItemRemoved += GlobalVariablesDirectory_ItemChanged;
            mSafetyProjectNode.GlobalVariablesDirectory.ItemSaved += GlobalVariablesDirectory_ItemChanged;

            #endregion
        }

        /// <summary>
        /// Leaves every field at its default: no configuration, no project node, no event
        /// subscriptions, and ActivateUpdate false.
        /// </summary>
        public TargetSystemHandler()
        {
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Passes each alias-directory change to the stored process image, except the adding or
        /// removing of a SafetyAliasDevice, which is skipped. For example, renaming any alias
        /// passes the filter. Removing a SafetyAliasDevice does not pass, while removing a device
        /// of another type does.
        /// </summary>
        private void AliasDeviceDirectory_AliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            if ((e.ChangedType != AliasDeviceDirectoryChangedType.AliasRemoved
                && e.ChangedType != AliasDeviceDirectoryChangedType.AliasAdded)
                || !((e.NewValue is SafetyAliasDevice) || (e.OldValue is SafetyAliasDevice)))
            {
                StoredTargetSystemConfig.TargetSystemProcessImage.UpdateProcessImage(e);

                // A rename is passed to the process image but leaves the offline CRC untouched.
                if (e.ChangedType != AliasDeviceDirectoryChangedType.AliasRenamed)
                {
                    StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                }

                // The header IO data gets the offline CRC recalculated just above, so this call
                // must stay after that step.
                if (StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    ((TargetSystemConfigTSafetyPLC)StoredTargetSystemConfig).PublishHeaderIoData.UpdateHeaderFilesIoData(e, ((TargetSystemConfigTSafetyPLC)StoredTargetSystemConfig).OfflineProjectCRC);
                }
            }
        }

        /// <summary>
        /// Any change to the global variables directory recalculates the offline CRC of the stored
        /// configuration.
        /// </summary>
        private void GlobalVariablesDirectory_ItemChanged(object sender, TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase.FileModelDirectoryEventArgs e)
        {
            StoredTargetSystemConfig.CalculateOfflineProjectCrc();
        }

        /// <summary>
        /// Runs one deferred refresh when ActivateUpdate has been cleared elsewhere. The flag is
        /// set back first, so a second call does nothing until the flag is cleared again. The
        /// offline CRC is computed on the active configuration, while the process image and the
        /// header data always come from the stored one.
        /// </summary>
        internal void Update()
        {
            if (!this.ActivateUpdate)
            {
                this.ActivateUpdate = true;
                ActiveTargetSystemConfig.CalculateOfflineProjectCrc();
                StoredTargetSystemConfig.TargetSystemProcessImage.UpdateProcessImage(EventArgs.Empty);

                if (StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    ((TargetSystemConfigTSafetyPLC)StoredTargetSystemConfig).PublishHeaderIoData.UpdateHeaderFilesIoData(null, ((TargetSystemConfigTSafetyPLC)StoredTargetSystemConfig).OfflineProjectCRC);
                }
            }
        }

        /// <summary>
        /// Reloads the toolbar configuration for the current key, for example after the
        /// multi-setting data changed. For a key above 1, the old object is disposed, the entry is
        /// fetched again and refreshed, and ActiveTargetDeviceChanged is raised. If the entry is
        /// missing, the field becomes null; if the multi-setting data is missing, the field stays
        /// as it was. Neither case raises an event. For keys of 1 or less, any toolbar
        /// configuration is disposed and cleared, again without an event.
        /// </summary>
        internal void UpdateActiveTargetSystemConfig()
        {
            if (mActiveTargetDeviceOnToolbar.Key > 1)
            {
                MultiSetting multiSetting = mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(false);

                if (multiSetting != null)
                {
                    TargetSystemConfig previousTargetSystemConfig = ActiveTargetSystemConfig;

                    if (mActiveTargetSystemConfigOnToolbar != null)
                    {
                        mActiveTargetSystemConfigOnToolbar.Dispose();
                    }

                    mActiveTargetSystemConfigOnToolbar = multiSetting.GetTargetSystemConfig(mActiveTargetDeviceOnToolbar.Key);

                    if (mActiveTargetSystemConfigOnToolbar != null)
                    {
                        mActiveTargetSystemConfigOnToolbar.UpdateProjectValues();

                        OnActiveTargetDeviceChanged(mActiveTargetSystemConfigOnToolbar, previousTargetSystemConfig);
                        return;
                    }
                }
            }
            // StoredTargetSystemConfig is used as the new locating system
            else if (mActiveTargetSystemConfigOnToolbar != null)
            {
                mActiveTargetSystemConfigOnToolbar.Dispose();
                mActiveTargetSystemConfigOnToolbar = null;
            }
        }

        /// <summary>
        /// Checks the CRC held in the XML with a verifier built for the given format version. On a
        /// mismatch it shows an error naming the project file and sets FileCrcMismatch. The version
        /// string must parse as a Version, such as "1.5"; an empty string makes the Version
        /// constructor throw.
        /// </summary>
        private bool FileCRCVerification(XmlDocument xmlDoc, string version)
        {
            TargetSystemConfigXmlCrcVerifier xmlCrcVerifier = new TargetSystemConfigXmlCrcVerifier(new Version(version));
            if (!xmlCrcVerifier.Verify(xmlDoc))
            {
                MessageBox.Show(string.Format(Resources.TargetSystem_XmlCrcMismatchMessage, Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile)), Resources.TargetSystem_XmlCrcMismatchTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                FileCrcMismatch = true;
                return false;
            }
            FileCrcMismatch = false;
            return true; // continue loading
        }

        /// <summary>
        /// Rebuilds the stored configuration from the file on disk, then drops any open edit clone
        /// and notifies listeners. The previous stored object is cloned first, so Saved and the
        /// sort check can compare old and new. Version and type handling follow the constructor,
        /// with the differences noted below.
        /// </summary>
        public void RefreshStoredTargetSystemConfigFromHardDisk()
        {
            TargetSystemConfig oldClone = (TargetSystemConfig)mTscStored.Clone();

            XmlDocument xmlDocumentNew = new XmlDocument();
            xmlDocumentNew.XmlResolver = null;
            xmlDocumentNew.Load(mFilePath);
            XmlElement rootNode = (XmlElement)xmlDocumentNew.SelectSingleNode("TargetSystemConfig");

            if (xmlDocumentNew.SelectSingleNode("TargetSystemConfig").Attributes.Count == 0)
            {
                LoadedVersionOfTargetSystemConfigXml = "1.0";
            }
            else
            {
                LoadedVersionOfTargetSystemConfigXml = rootNode.GetAttribute("Version");
            }
            FileCRCVerification(xmlDocumentNew, LoadedVersionOfTargetSystemConfigXml);

            switch (LoadedVersionOfTargetSystemConfigXml)
            {
                // Unlike the constructor, no tree-item lookup is made for this version, so the
                // EL6900 class is used whatever the device.
                case "1.0":
                    // Backward compatibility: only one EL6900 supported at the time
                    mTscStored = new TargetSystemConfigEL6900(mFilePath, xmlDocumentNew, mSafetyProjectNode);
                    break;
                case "1.2":
                case "1.3":
                case "1.4":
                case "1.5":
                    {
                        XmlNode node = xmlDocumentNew.SelectSingleNode("/TargetSystemConfig/TargetSystemType");
                        TargetSystemTypeEnum type = (TargetSystemTypeEnum)Enum.Parse(typeof(TargetSystemTypeEnum), node.InnerText);

                        switch (type)
                        {
                            case TargetSystemTypeEnum.HSafetyPLC:
                                {

                                    // Backward compatibility: TargetSystemSubType is not given
                                    XmlNode subTypeNode = xmlDocumentNew.SelectSingleNode("/TargetSystemConfig/TargetSystemSubType");
                                    string subType = "EL6900";
                                    // Only empty text falls back to EL6900 here. Whitespace-only
                                    // text, which the constructor treats as missing, is passed on
                                    // as the sub type and ends in the factory's default branch.
                                    if (!string.IsNullOrEmpty(subTypeNode.InnerText))
                                    {
                                        subType = subTypeNode.InnerText;
                                    }
                                    mTscStored = CreateNewTargetSystemConfigHSafetyPlcObject(subType, xmlDocumentNew);
                                    if (mTscStored == null)
                                    {
                                        return;
                                    }

                                }
                                break;
                            case TargetSystemTypeEnum.TSafetyPLC:
                                mTscStored = new TargetSystemConfigTSafetyPLC(mFilePath, xmlDocumentNew, mSafetyProjectNode);
                                break;
                            default:
                                throw new NotImplementedException(string.Format("\"{0}\"not implemented yet", type));
                        }
                    }
                    break;
                default:
                    throw new NotImplementedException(string.Format("\"{0}\"not implemented yet", LoadedVersionOfTargetSystemConfigXml));
            }

            // Any pending edit clone is abandoned. The next read of
            // CloneOfStoredTargetSystemConfigForEdit clones the reloaded configuration.
            mIsTscEditUsed = false;
            // Saved is raised for a reload too, with the clone taken before reloading as the old
            // configuration.
            OnTargetSystemConfigSaved(StoredTargetSystemConfig, oldClone);

            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage package =
                mSafetyProjectNode.Package as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage;

            // The package is told about a possible project CRC change only when it is a
            // SafetyApplicationLanguagePackage.
            if (package != null)
            {
                package.OnProjectCrcChanged(mSafetyProjectNode);
            }

            // Only compares whether the set of supported local IO alias device configurations is
            // empty. Going from none to some, or back, re-sorts alias folders by process image
            // position. A change between two non-empty sets does not.
            if (oldClone.SupportedLocalIOAliasDeviceConfigurations.IsEmpty !=
                StoredTargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.IsEmpty)
            {
                // This means the IO device type changed - we need another config: BD-content and/or sort mode
                mSafetyProjectNode.SortAliasDeviceFolders(AliasDeviceSortMode.ProcessImagePosition, false);
            }
        }

        /// <summary>
        /// Commits the edit clone: writes it to the file, rebuilds the stored configuration from
        /// that file, refreshes the process image and CRCs, and raises Saved.
        /// CloneOfStoredTargetSystemConfigForEdit must have been read first, so that mTscEdit holds
        /// the edited object. Afterwards the edit slot is free again. HSafetyPLC and TSafetyPLC
        /// take separate paths before the shared refresh steps.
        /// </summary>
        public void SaveTscEditAndRefreshTscStoredObject()
        {
            // Pre-save state. It is the old configuration in Saved and in the process-image
            // update, and the basis of the sort check.
            TargetSystemConfig oldClone = (TargetSystemConfig)mTscStored.Clone();
            bool processImageChanged = false;
            switch (mTscStored.TargetSystemType)
            {
                case TargetSystemTypeEnum.HSafetyPLC:
                    {
                        // A changed object id means another device version, so the process image
                        // is treated as changed.
                        if ((mTscEdit.TargetSystemObjectId != mTscStored.TargetSystemObjectId))
                        {
                            processImageChanged = true;

                            // We're going to change the slave version. In this case ask if the process image should be deleted and ignore the warnings.
                            if (mTscStored.TargetSystemObjectId != -1)
                            {
                                // The old id is shown in hex with four digits next to the old
                                // object name; for example, 26 appears as 0x001A. Only a Yes
                                // answer deletes the process image.
                                string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Question_TargetSystemChange_DeleteProcessImage, "0x" + mTscStored.TargetSystemObjectId.ToString("X4"), mTscStored.TargetSystemObjectName);
                                if (MessageBox.Show(message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    ((ProcessImageHSafetyPLC)StoredTargetSystemConfig.TargetSystemProcessImage).DeleteProcessImage();
                                }

                                // The session's do-not-show-again choices for process-image errors
                                // and warnings are reset, so those messages appear again for the
                                // new device.
                                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error = false;
                                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning = false;
                                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result = false;
                            }
                        }

                        // File-change handling for the configuration file is switched off only
                        // around this save, so the write made here is not handled as an outside
                        // edit. The finally block switches it back on even when Save throws.
                        SafetyFileNode safetyFileNode = mSafetyProjectNode.FindChild(mFilePath) as SafetyFileNode;
                        safetyFileNode.IgnoreItemFileChanges(true);
                        try
                        {
                            mTscEdit.Save();

                            if (processImageChanged)
                            {
                                // The save of the target system config may reset the process image
                                InitialProcessUpdatePerformed = false;
                            }
                        }
                        finally
                        {
                            safetyFileNode.IgnoreItemFileChanges(false);
                        }

                        // A new sub type needs a different configuration class, so the file just
                        // saved is loaded into a fresh object of that class instead of cloning the
                        // edit.
                        if (mTscEdit.TargetSystemSubType != mTscStored.TargetSystemSubType)
                        {
                            // recreate StoredTargetSystemConfig
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.XmlResolver = null;
                            xmlDocument.Load(mFilePath);
                            TargetSystemConfigHSafetyPLC tsc = CreateNewTargetSystemConfigHSafetyPlcObject(mTscEdit.TargetSystemSubType, xmlDocument);
                            if (tsc == null)
                            {
                                return;
                            }

                            // restore CRCs from oldTargetSystemConfig
                            tsc.OnlineProjectCRC = ((TargetSystemConfigHSafetyPLC)mTscStored).OnlineProjectCRC;
                            tsc.OfflineProjectCRC = ((TargetSystemConfigHSafetyPLC)mTscStored).OfflineProjectCRC;

                            mTscStored = tsc;

                            // The rebuilt object is verified completely, since it did not come
                            // from a clone of the edited, already-checked state.
                            mTscStored.Verify(VerificationLevel.Complete, true);
                        }
                        else
                        {
                            // attention: cloning of clone edit will not work (saving file would be prevented), so we load the attributes from the soon saved file again
                            mTscEdit.XmlDocument.Load(mFilePath);
                            mTscStored = (TargetSystemConfig)mTscEdit.Clone();
                        }

                        break;
                    }
                // TSafetyPLC has no object-id or sub-type handling. It is saved with file-change
                // handling switched off and reloaded the same way as an HSafetyPLC whose sub type
                // did not change.
                case TargetSystemTypeEnum.TSafetyPLC:
                    {
                        SafetyFileNode safetyFileNode = mSafetyProjectNode.FindChild(mFilePath) as SafetyFileNode;
                        safetyFileNode.IgnoreItemFileChanges(true);
                        try
                        {
                            mTscEdit.Save();
                        }
                        finally
                        {
                            safetyFileNode.IgnoreItemFileChanges(false);
                        }

                        // attention: cloning of clone edit will not work (saving file would be prevented), so we load the attributes from the soon saved file again
                        mTscEdit.XmlDocument.Load(mFilePath);
                        mTscStored = (TargetSystemConfig)mTscEdit.Clone();

                        break;
                    }
            }

            // Frees the edit slot, so the next read of CloneOfStoredTargetSystemConfigForEdit
            // clones the new stored configuration.
            mIsTscEditUsed = false;

            // The file now holds content written by this class, so an earlier CRC mismatch no
            // longer applies.
            FileCrcMismatch = false;

            // Update the TSA Device
            StoredTargetSystemConfig.TargetSystemProcessImage.UpdateProcessImage(new TargetSystemConfigSavedEventArgs(this.StoredTargetSystemConfig, oldClone));

            // The offline CRC is recalculated after the process image update. For HSafetyPLC, the
            // online CRC is then read from the device through the ADS communicator. For
            // TSafetyPLC, header IO data is republished with an AliasReloaded change and the new
            // offline CRC.
            switch (mTscStored.TargetSystemType)
            {
                case TargetSystemTypeEnum.HSafetyPLC:
                    StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                    StoredTargetSystemConfig.OnlineProjectCRC = ((TargetSystemConfigHSafetyPLC)this.StoredTargetSystemConfig).AdsCommunicator.GetOnlineProjectCRC();
                    break;
                case TargetSystemTypeEnum.TSafetyPLC:
                    StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                    ((TargetSystemConfigTSafetyPLC)this.mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).PublishHeaderIoData.UpdateHeaderFilesIoData(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasReloaded, null, null), ((TargetSystemConfigTSafetyPLC)this.mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).OfflineProjectCRC);
                    break;
            }

            // Saved is raised only after the process image and CRCs are refreshed, so handlers see
            // the final values.
            OnTargetSystemConfigSaved(StoredTargetSystemConfig, oldClone);

            if (oldClone.SupportedLocalIOAliasDeviceConfigurations.IsEmpty !=
                StoredTargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.IsEmpty)
            {
                // This means the IO device type changed - we need another config: BD-content and/or sort mode
                mSafetyProjectNode.SortAliasDeviceFolders(AliasDeviceSortMode.ProcessImagePosition, false);
            }
        }

        /// <summary>
        /// Builds a configuration not tied to any file. HSafetyPLC goes through the sub-type
        /// factory with no document, TSafetyPLC uses its project-only constructor, and any other
        /// type returns null.
        /// </summary>
        public TargetSystemConfig CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum targetSystemTypeEnum, string targetSystemSubType)
        {
            TargetSystemConfig tsc = null;

            switch (targetSystemTypeEnum)
            {
                case TargetSystemTypeEnum.HSafetyPLC:
                    tsc = this.CreateNewTargetSystemConfigHSafetyPlcObject(targetSystemSubType, null);
                    break;
                case TargetSystemTypeEnum.TSafetyPLC:
                    tsc = new TargetSystemConfigTSafetyPLC(mSafetyProjectNode);
                    break;
            }
            return tsc;
        }

        public void StartOnlineView()
        {
            // The active configuration reports its online-view state through the passed callback,
            // which is the only way IsOnlineViewActivated changes. Decorator offsets are refreshed
            // right after, which only has an effect if activation was reported before this call
            // returned.
            ActiveTargetSystemConfig.StartOnlineView(SetIsOnlineViewActivated);
            UpdateOnlineViewPortDecoratorOffsets();
        }

        public void StopOnlineView()
        {
            // This method does not change IsOnlineViewActivated itself.
            ActiveTargetSystemConfig.StopOnlineView();
        }

        private void SetIsOnlineViewActivated(bool value)
        {
            this.IsOnlineViewActivated = value;
        }

        public void StartDebugger()
        {
            // Same pattern for the debugger. Its callback also sets the online view flag through
            // IsDebuggerViewActivated.
            ActiveTargetSystemConfig.StartDebugger(SetIsDebuggerViewActivated);
            UpdateOnlineViewPortDecoratorOffsets();
        }

        public void StopDebugger()
        {
            // Like StopOnlineView, this leaves both flags to the callback.
            ActiveTargetSystemConfig.StopDebugger();
        }

        private void SetIsDebuggerViewActivated(bool value)
        {
            this.IsDebuggerViewActivated = value;
        }

        /// <summary>
        /// Refreshes port decorator offsets in open diagrams only when online view is active and
        /// the diagram editor option to show online values is on. It reads that flag through the
        /// project node's TargetSystemHandler. Diagrams of a SafetyDsl application language, of
        /// UserFbHandler and of UserFbLibraryHandler are each refreshed when present.
        /// </summary>
        private void UpdateOnlineViewPortDecoratorOffsets()
        {
            if (mSafetyProjectNode != null &&
               mSafetyProjectNode.TargetSystemHandler != null &&
              mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage package =
                    mSafetyProjectNode.Package as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage;
                if (package != null &&
                    package.TwinSafeOptionsGroupDiagramEditor != null &&
                    package.TwinSafeOptionsGroupDiagramEditor.ShowOnlineValues)
                {
                    if (mSafetyProjectNode.ApplicationLanguageHandler != null &&
                        mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is ApplicationLanguageHandling.SafetyDsl)
                    {
                        ((ApplicationLanguageHandling.SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams();
                    }
                    if (mSafetyProjectNode.UserFbHandler != null)
                    {
                        mSafetyProjectNode.UserFbHandler.UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams();
                    }
                    if (mSafetyProjectNode.UserFbLibraryHandler != null)
                    {
                        mSafetyProjectNode.UserFbLibraryHandler.UpdateOnlineViewDecoratorOffsetOfOpenedDiagrams();
                    }
                }
            }
        }

        protected void OnTargetSystemConfigSaved(TargetSystemConfig newTargetSystemConfig, TargetSystemConfig oldTargetSystemConfig)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException. The two other raisers below use
            // the same pattern.
            EventHandler<TargetSystemConfigSavedEventArgs> handler = Saved;
            if (handler != null)
            {
                handler(this, new TargetSystemConfigSavedEventArgs(newTargetSystemConfig, oldTargetSystemConfig));
            }
        }

        protected void OnActiveTargetDeviceChanged(TargetSystemConfig newTargetSystemConfig, TargetSystemConfig oldTargetSystemConfig)
        {
            EventHandler<ActiveTargetDeviceChangedEventArgs> handler = ActiveTargetDeviceChanged;
            if (handler != null)
            {
                handler(this, new ActiveTargetDeviceChangedEventArgs(newTargetSystemConfig, oldTargetSystemConfig));
            }
        }

        protected void OnOnlineViewStateChanged(bool oldValue, bool newValue)
        {
            EventHandler<OnlineViewStateChangedEventArgs> handler = OnlineViewStateChanged;
            if (handler != null)
            {
                handler(this, new OnlineViewStateChangedEventArgs(oldValue, newValue));
            }
        }

        internal bool IsUpgradeableToNewFileFormat(SafetyFileNode node)
        {
            Version latestVersion = new Version("1.5");
            Version usedVersion = null;
            // True when the loaded version does not parse or is below 1.5. For example, "1.0" and
            // "1.4" give true, and "1.5" gives false.
            return (!Version.TryParse(this.LoadedVersionOfTargetSystemConfigXml, out usedVersion) || usedVersion < latestVersion);
        }

        /// <summary>
        /// Rewrites the stored configuration to the file in the current format, but only if the
        /// file may be edited in silent mode with in-memory edits disallowed, so no prompt is
        /// shown. Returns true only when Save finished without throwing, and false when editing is
        /// refused.
        /// </summary>
        internal bool UpgradeAndWriteInNewFileFormat(SafetyFileNode node)
        {
            bool retVal = false;
            string path = node.GetMkDocument();
            tagVSQueryEditFlags flags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits | tagVSQueryEditFlags.QEF_SilentMode;
            if (mSafetyProjectNode.CanEditFile(path, flags, false))
            {
                // The file change caused by the upgrade itself is ignored
                node.IgnoreItemFileChanges(true);
                try
                {
                    StoredTargetSystemConfig.Save();
                    retVal = true;
                }
                finally
                {
                    node.IgnoreItemFileChanges(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// With an edit clone open, the address goes into that clone and is saved later with it.
        /// Without one, a clone is taken, changed and saved at once. In an unchecked context the
        /// cast turns a value above int.MaxValue, such as 0x80000000, into a negative number.
        /// </summary>
        internal void SetSafeAddress(uint safeAddress)
        {
            if (mIsTscEditUsed)
            {
                mTscEdit.FsoeAddress = (int)safeAddress;
                mSafetyProjectNode.SafeAddressChanged();
            }
            else
            {
                CloneOfStoredTargetSystemConfigForEdit.FsoeAddress = (int)safeAddress;
                SaveTscEditAndRefreshTscStoredObject();
                mSafetyProjectNode.SafeAddressChanged();
            }
        }

        /// <summary>
        /// Read SafeAddress from a HSafetyPLC.
        /// </summary>
        public int GetHSafetyPLCSafeAddress(string targetSystemSubType, ITcSysManager5 sysManager, global::TwinCAT.Ads.AmsAddress amsAddress)
        {
            // Splits the AMS address into net id and port and uses the overload below.
            return GetHSafetyPLCSafeAddress(targetSystemSubType, sysManager, amsAddress.NetId, amsAddress.Port);
        }

        /// <summary>
        /// Builds a temporary HSafetyPLC configuration for the sub type and points it at the given
        /// address. It also gives its ADS communicator the system manager, then reads the address
        /// from the device through GetFsoeAddress. No file or stored configuration is touched.
        /// </summary>
        public int GetHSafetyPLCSafeAddress(string targetSystemSubType, ITcSysManager5 sysManager, global::TwinCAT.Ads.AmsNetId amsNetId, int amsPort)
        {
            TargetSystemConfigHSafetyPLC tsc = CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum.HSafetyPLC, targetSystemSubType) as TargetSystemConfigHSafetyPLC;
            tsc.AmsNetId = amsNetId;
            tsc.AmsPort = amsPort;

            tsc.AdsCommunicator.SysManager = sysManager;
            return tsc.AdsCommunicator.GetFsoeAddress(amsNetId, amsPort);
        }

        /// <summary>
        /// Takes the device's AMS net id and port from the EtherCAT AmsAddress element of the tree
        /// item's XML. Exceptions while producing or parsing that XML are swallowed, leaving both
        /// values unread. The device is queried only when both texts were read and both parse;
        /// otherwise the result stays -1.
        /// </summary>
        public int GetHSafetyPLCSafeAddress(string targetSystemSubType, ITcSmTreeItem treeItem, ITcSysManager5 systemManager)
        {
            int safeAddress = -1;
            global::TwinCAT.Ads.AmsNetId amsNetId;
            int amsPort;

            string netId = null;
            string port = null;
            try
            {
                if (treeItem != null)
                {
                    string s = treeItem.ProduceXml(true);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(s);
                    // Both the net id and the port must be non-blank text children of this
                    // element; other content leaves the value unread.
                    XmlNode node = xmlDocument.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                    if (node != null)
                    {
                        XmlText textNode;
                        textNode = node.SelectSingleNode("AmsNetId/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            netId = textNode.Value;
                        }
                        textNode = node.SelectSingleNode("AmsPort/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            port = textNode.Value;
                        }
                    }
                }
            }
            catch
            {}
            if (global::TwinCAT.Ads.AmsNetId.TryParse(netId, out amsNetId) && int.TryParse(port, out amsPort))
            {
                safeAddress = GetHSafetyPLCSafeAddress(targetSystemSubType, systemManager, amsNetId, amsPort);
            }
            return safeAddress;
        }

        public int GetHSafetyPLCSafeAddress(string targetSystemSubType, TCatSysManagerLib.ITcSmTreeItem9 treeItem)
        {
            int safeAddress = -1;
            if (treeItem != null)
            {
                // Uses the item's own system manager, and returns -1 for a null item.
                safeAddress = GetHSafetyPLCSafeAddress(targetSystemSubType, treeItem, treeItem.SystemManager);
            }
            return safeAddress;
        }


        /// <summary>
        /// Read SoftwareVersion from a HSafetyPLC.
        /// </summary>
        public string GetHSafetyPLCSoftwareVersion(string targetSystemSubType, ITcSysManager5 systemManager, global::TwinCAT.Ads.AmsAddress amsAddress)
        {
            // Splits the AMS address into net id and port and uses the overload below.
            return GetHSafetyPLCSoftwareVersion(targetSystemSubType, systemManager, amsAddress.NetId, amsAddress.Port);
        }

        /// <summary>
        /// Same temporary-configuration approach as the safe-address reader. Null is returned when
        /// the created object or its communicator is null.
        /// </summary>
        public string GetHSafetyPLCSoftwareVersion(string targetSystemSubType, ITcSysManager5 sysManager, global::TwinCAT.Ads.AmsNetId amsNetId, int amsPort)
        {
            string softwareVersion = null;
            TargetSystemConfigHSafetyPLC tsc = CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum.HSafetyPLC, targetSystemSubType) as TargetSystemConfigHSafetyPLC;
            if (tsc != null && tsc.AdsCommunicator != null)
            {
                tsc.AmsNetId = amsNetId;
                tsc.AmsPort = amsPort;
                tsc.AdsCommunicator.SysManager = sysManager;
                softwareVersion = tsc.AdsCommunicator.GetSoftwareVersion(amsNetId, amsPort);
            }
            return softwareVersion;
        }

        public string GetHSafetyPLCSoftwareVersion(string targetSystemSubType, ITcSmTreeItem treeItem)
        {
            // The system manager comes from the ITcSmTreeItem9 view of the item and is null when
            // the item does not implement it. The address is read from the item's XML as in
            // GetHSafetyPLCSafeAddress. Null is returned for a null item, or when either text is
            // missing or does not parse.
            ITcSmTreeItem9 treeItem9 = treeItem as ITcSmTreeItem9;
            ITcSysManager5 systemManager = treeItem9 != null ? treeItem9.SystemManager : null;
            string softwareVersion = null;
            if (treeItem != null)
            {
                global::TwinCAT.Ads.AmsNetId netId;
                int port;
                string netIdString = null;
                string portString = null;
                //:NOTE: It is not allowed to call LookupTreeItemById() at events that have sender or 
                //       target param of type ITcSmTreeItem - so we have to use ProduceXml() here.
                try
                {
                    string s = treeItem.ProduceXml(true);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(s);
                    XmlNode node = xmlDocument.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                    if (node != null)
                    {
                        XmlText textNode;
                        textNode = node.SelectSingleNode("AmsNetId/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            netIdString = textNode.Value;
                        }
                        textNode = node.SelectSingleNode("AmsPort/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            portString = textNode.Value;
                        }
                    }
                }
                catch
                {}
                if (netIdString != null && portString != null 
                    && global::TwinCAT.Ads.AmsNetId.TryParse(netIdString, out netId) && int.TryParse(portString, out port))
                {
                    softwareVersion = GetHSafetyPLCSoftwareVersion(targetSystemSubType, systemManager, netId, port);
                }
            }
            return softwareVersion;
        }


        /// <summary>
        /// Read SerialNumber from a HSafetyPLC.
        /// </summary>
        public uint? GetHSafetyPLCSerialNumber(string targetSystemSubType, ITcSysManager5 systemManager, global::TwinCAT.Ads.AmsAddress amsAddress)
        {
            // Splits the AMS address into net id and port and uses the overload below.
            return GetHSafetyPLCSerialNumber(targetSystemSubType, systemManager, amsAddress.NetId, amsAddress.Port);
        }

        public uint? GetHSafetyPLCSerialNumber(string targetSystemSubType, ITcSysManager5 sysManager, global::TwinCAT.Ads.AmsNetId amsNetId, int amsPort)
        {
            uint? serialNumber = new uint?();
            TargetSystemConfigHSafetyPLC tsc = CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum.HSafetyPLC, targetSystemSubType) as TargetSystemConfigHSafetyPLC;
            if (tsc != null && tsc.AdsCommunicator != null)
            {
                tsc.AmsNetId = amsNetId;
                tsc.AmsPort = amsPort;
                tsc.AdsCommunicator.SysManager = sysManager;
                int intSerialNumber = tsc.AdsCommunicator.GetSerialNumber(amsNetId, amsPort);
                // Only a positive device value counts as a serial number: 4711 gives 4711u, while
                // 0 or a negative value gives null.
                if (intSerialNumber > 0)
                {
                    serialNumber = (uint)intSerialNumber;
                }
            }
            return serialNumber;
        }

        public uint? GetHSafetyPLCSerialNumber(string targetSystemSubType, ITcSmTreeItem treeItem)
        {
            // Same address extraction as the other tree-item readers. The result is null when the
            // item is null or no usable address is found.
            ITcSmTreeItem9 treeItem9 = treeItem as ITcSmTreeItem9;
            ITcSysManager5 systemManager = treeItem9 != null ? treeItem9.SystemManager : null;
            uint? serialNumber = new uint?();
            if (treeItem != null)
            {
                global::TwinCAT.Ads.AmsNetId netId;
                int port;
                string netIdString = null;
                string portString = null;
                //:NOTE: It is not allowed to call LookupTreeItemById() at events that have sender or 
                //       target param of type ITcSmTreeItem - so we have to use ProduceXml() here.
                try
                {
                    string s = treeItem.ProduceXml(true);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(s);
                    XmlNode node = xmlDocument.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                    if (node != null)
                    {
                        XmlText textNode;
                        textNode = node.SelectSingleNode("AmsNetId/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            netIdString = textNode.Value;
                        }
                        textNode = node.SelectSingleNode("AmsPort/text()") as XmlText;
                        if (textNode != null && (!string.IsNullOrWhiteSpace(textNode.Value)))
                        {
                            portString = textNode.Value;
                        }
                    }
                }
                catch
                {}
                if (netIdString != null && portString != null 
                    && global::TwinCAT.Ads.AmsNetId.TryParse(netIdString, out netId) && int.TryParse(portString, out port))
                {
                    serialNumber = GetHSafetyPLCSerialNumber(targetSystemSubType, systemManager, netId, port);
                }
            }
            return serialNumber;
        }
        

        #endregion

        #region Multi Setting only

        /// <summary>
        /// Writes the binary configuration file. When multi-setting entries can save, the user is
        /// asked whether to write one file per setting. On confirmation, the stored configuration
        /// is written with id 1 and each valid entry with its own id. Otherwise, a single file from
        /// the active configuration is written to fileName. Without a multi-setting handler it
        /// returns false at once and writes nothing.
        /// </summary>
        internal bool ExportBinary(string fileName)
        {
            bool ok = false;
            bool multiSettingFileWritten = false;
            if (mSafetyProjectNode.MultiSettingHandler == null)
            {
                return ok;
            }

            MultiSetting multiSetting = mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(false);

            if (multiSetting != null)
            {
                // The dictionary is disposed at the end of the using block, so its entries are
                // used only inside it.
                using (MultiSettingsTargetSystemConfigDictionary tscDicWithIds =
                    multiSetting.GetTargetSystemConfigsWitdIds(false))
                {
                    if (tscDicWithIds.Any())
                    {
                        //This dictionary only holds MS that can save (they all are offline valid)
                        Dictionary<int, TargetSystemConfigHSafetyPLC> validTscDicWithIds = new Dictionary<int, TargetSystemConfigHSafetyPLC>();

                        foreach (KeyValuePair<int, TargetSystemConfigHSafetyPLC> pair in tscDicWithIds)
                        {
                            pair.Value.CalculateOfflineProjectCrc();

                            if (pair.Value.CanSaveBinFile)
                            {
                                validTscDicWithIds.Add(pair.Key, pair.Value);
                            }
						}

                        // If no entry can save, no question is asked and the single-file export
                        // below runs.
                        if (validTscDicWithIds.Any())
                        {
                            int noButton = 6;
                            string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_BinaryExport;
                            string caption = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_MultiSetting;
                            // The dialog's default is its second button. multiSettingFileWritten
                            // becomes true only when the returned value equals noButton; any other
                            // answer leads to the single-file export below.
                            multiSettingFileWritten = MessageBoxHelper.ShowMessageBox(
                                mSafetyProjectNode.Site,
                                message,
                                caption,
                                OLEMSGICON.OLEMSGICON_QUERY,
                                OLEMSGBUTTON.OLEMSGBUTTON_YESNO,
                                OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND,
                                noButton) == noButton;
                            if (multiSettingFileWritten)
                            {
                                // :NOTE: Each MS gets its own file name with its own single CRC at the end (no ms id).
                                string multiSettingCrc = ((TargetSystemConfigHSafetyPLC)this.mTscStored).GetOfflineProjectDataSetCrcs();
                                string fileExtension = ".bin";
                                // For fileName "Proj.bin" and stored CRC text c, the file becomes
                                // "Proj_c_1.bin". An entry with id 3 and CRC text c3 becomes
                                // "Proj_c3_3.bin". string.Replace substitutes every ".bin" in the
                                // given name.
                                string newBaseExtension = string.Format("_{0}_1{1}", multiSettingCrc, fileExtension);
                                string multiSettingFileName = fileName.Replace(fileExtension, newBaseExtension);
                                // ok starts from the stored file's result and is AND-ed with each
                                // entry's result. One failed write makes the result false, while
                                // the remaining files are still written.
                                ok = this.mTscStored.SaveBinFile(multiSettingFileName);

                                foreach (KeyValuePair<int, TargetSystemConfigHSafetyPLC> pair in validTscDicWithIds)
                                {
                                    multiSettingCrc = pair.Value.GetOfflineProjectDataSetCrcs();
                                    newBaseExtension = string.Format("_{0}_{1}{2}", multiSettingCrc, pair.Key, fileExtension);
                                    multiSettingFileName = fileName.Replace(fileExtension, newBaseExtension);
                                    ok &= pair.Value.SaveBinFile(multiSettingFileName);
                                }
                            }
                        }
                    }
                }
            }
            // Runs both when there was no multi-setting data to export and when the user did not
            // confirm. It writes the active configuration under the unchanged name.
            if (!multiSettingFileWritten)
            {
                ok = this.ActiveTargetSystemConfig.SaveBinFile(fileName);
            }
            return ok;
        }

        /// <summary>
        /// Id 1 addresses the stored configuration, and any other id an entry of the multi-setting
        /// data. Only EL6910 configurations can store a slave backup/restore CRC; other types
        /// return StoringSlaveCrcNotSupportedByMaster. Missing multi-setting data, or a missing
        /// entry, returns MasterMultiSettingNotAvailable.
        /// </summary>
        internal StoreSlaveBackupRestoreCrcResults PublishSlaveBackupRestoreCrc(int multiSettingId, int sdsId, ushort crc)
        {
            if (1 == multiSettingId)
            {
                TargetSystemConfigEL6910 tsc = this.StoredTargetSystemConfig as TargetSystemConfigEL6910;
                if (tsc == null)
                { 
                    return StoreSlaveBackupRestoreCrcResults.StoringSlaveCrcNotSupportedByMaster;
                }
                return tsc.PublishSlaveBackupRestoreCrc(sdsId, crc);
            }
            else
            {
                if (mSafetyProjectNode.MultiSettingHandler == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.MasterMultiSettingNotAvailable;
                }
                MultiSetting multiSetting = mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(false);
                if (multiSetting == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.MasterMultiSettingNotAvailable;
                }
                // The fetched entry is disposed when the using block ends, whichever result is
                // returned. The stored configuration used for id 1 is not disposed.
                using (TargetSystemConfig tsc = multiSetting.GetTargetSystemConfig(multiSettingId))
                {
                    if (tsc == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.MasterMultiSettingNotAvailable;
                    }
                    TargetSystemConfigEL6910 ts = tsc as TargetSystemConfigEL6910;
                    if (ts == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.StoringSlaveCrcNotSupportedByMaster;
                    }
                    return ts.PublishSlaveBackupRestoreCrc(sdsId, crc);
                }
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Retrieves the latest TargetSystemConfig depending on
        /// mIsTscEditUsed. Used in GroupConfigHandler only 
        /// </summary>
        internal TargetSystemConfig GetLatestTargetSystemConfig()
        {
            // While a clone is open, changes made through it are returned here before they are
            // saved.
            if (mIsTscEditUsed)
            {
                return mTscEdit;
            }
            else
            {
                return mTscStored;
            }
        }

        /// <summary>
        /// Should be called after changes in GroupConfigHandler.DeleteCurrentConfiguration()
        /// Used in GroupConfigHandler only
        /// </summary>
        internal void ReleaseEditTargetSystemConfig()
        {
            // Only clears the flag. mTscEdit is not disposed, and the next read of
            // CloneOfStoredTargetSystemConfigForEdit replaces it with a fresh clone.
            mIsTscEditUsed = false;
        }

        /// <summary>
        /// Maps a sub-type string to its configuration class. With a document, the object loads
        /// from it and mFilePath; with null, a default object bound only to the project node is
        /// built. Unknown sub types are resolved through the base type from the package's template
        /// settings. An AX891x base selects the AX891x class, and any other base, or none, selects
        /// the EK1960-based logic-and-IO class.
        /// </summary>
        private TargetSystemConfigHSafetyPLC CreateNewTargetSystemConfigHSafetyPlcObject(string subType, XmlDocument xmlDoc)
        {
            TargetSystemConfigHSafetyPLC tsc = null;

            // baseType is null when the project node or its package is null. A package of another
            // type makes the cast throw.
            string baseType = ((SafetyApplicationLanguagePackage)mSafetyProjectNode?.Package)?.TargetSystemTemplateSettings
                .GetBaseType(subType);

            switch (subType)
            {
                // These four sub types all share the AX891x configuration class.
                case eTargetSystemSubType_HSafetyPLC.AMI891x:
                case eTargetSystemSubType_HSafetyPLC.AMP891x:
                case eTargetSystemSubType_HSafetyPLC.ELM891x:
                case eTargetSystemSubType_HSafetyPLC.AX891x:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigAX891x(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigAX891x(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ1914:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ1914(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ1914(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ1918:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ1918(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ1918(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ1957:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ1957(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ1957(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ2914:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ2914(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ2914(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ2918:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ2918(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ2918(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EJ6910:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEJ6910(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEJ6910(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EK1960:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEK1960(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEK1960(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL1918:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL1918(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL1918(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL2911:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL2911(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL2911(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL2912:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL2912(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL2912(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL6900:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL6900(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL6900(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL6910:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL6910(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL6910(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EL6930:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEL6930(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEL6930(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EP1918:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEP1918(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEP1918(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EP1957:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEP1957(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEP1957(mSafetyProjectNode);
                    break;
                case eTargetSystemSubType_HSafetyPLC.EP2918:
                    tsc = xmlDoc != null
                        ? new TargetSystemConfigEP2918(mFilePath, xmlDoc, mSafetyProjectNode)
                        : new TargetSystemConfigEP2918(mSafetyProjectNode);
                    break;
                default:
                    // The base type decides only here, for sub types that match no case above.
                    if (baseType != null)
                    {
                        if (baseType == eTargetSystemSubType_HSafetyPLC.AX891x)
                        {
                            tsc = xmlDoc != null
                                ? new TargetSystemConfigAX891x(mFilePath, xmlDoc, mSafetyProjectNode)
                                : new TargetSystemConfigAX891x(mSafetyProjectNode);
                        }
                        else
                        {
                            tsc = xmlDoc != null
                                ? new TargetSystemConfigLogicAndIOEK1960Based(mFilePath, xmlDoc, mSafetyProjectNode)
                                : new TargetSystemConfigLogicAndIOEK1960Based(mSafetyProjectNode);
                        }
                    }
                    else
                    {
                        tsc = xmlDoc != null
                            ? new TargetSystemConfigLogicAndIOEK1960Based(mFilePath, xmlDoc, mSafetyProjectNode)
                            : new TargetSystemConfigLogicAndIOEK1960Based(mSafetyProjectNode);
                    }
                    if (tsc == null)
                    {
                        throw new NotImplementedException(string.Format(Resources.TargetSystem_SubTypeIsNotSupported, subType));
                    }

                    break;
            }

            return tsc;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Event subscribers are dropped first, so no listener is called during teardown. Each
            // owned configuration and handler is then disposed and set to null, so a second
            // Dispose call skips it.
            Saved = null;
            OnlineViewStateChanged = null;
            ActiveTargetDeviceChanged = null;
            
            if (mTscStored != null)
            {
                mTscStored.Dispose();
                mTscStored = null;
            }
            if (mTscEdit != null)
            {
                mTscEdit.Dispose();
                mTscEdit = null;
            }

            if (mActiveTargetSystemConfigOnToolbar != null)
            {
                mActiveTargetSystemConfigOnToolbar.Dispose();
                mActiveTargetSystemConfigOnToolbar = null;
            }

            if (mGroupConfigHandler != null)
            {
                mGroupConfigHandler.Dispose();
                mGroupConfigHandler = null;
            }

            if (mProjectDTSConfigHandler != null)
            {
                mProjectDTSConfigHandler.Dispose();
                mProjectDTSConfigHandler = null;
            }

            if (mProjectLUTSConfigHandler != null)
            {
                mProjectLUTSConfigHandler.Dispose();
                mProjectLUTSConfigHandler = null;
            }
        }
        #endregion
    }
}
