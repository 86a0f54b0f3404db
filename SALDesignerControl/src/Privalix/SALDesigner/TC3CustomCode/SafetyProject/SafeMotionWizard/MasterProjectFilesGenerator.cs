/*
 * Generates the files of a safety master project for exactly one target device, on top of the
 * generic steps of ProjectFilesGeneratorBase. Run checks the project, keeps the map from slave
 * device models to their custom FSoE alias devices and passes the project folder, author and
 * internal name to the base Run. The overridden Init and Write steps share state through fields:
 * InitGroups registers alias devices in mAliasDevices, where each SDS id equals the map's count
 * right after adding, so registration order fixes the ids. InitBackupRestore then looks up those
 * registered names, WriteGroups writes one group holding all alias devices, and FinalizeRun
 * disposes the group model's store and resets the shared fields.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal class MasterProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        //
        // Constants
        //

        private const int TreeItemTypeBox = 5;
        /// <summary>
        /// Both constants are compared with the tree item's ItemType and ItemSubType in
        /// InitLocalAliasDevice; both must match before a local alias device is created.
        /// </summary>
        private const int EtherCATBoxItemSubType = 9099;

        //
        // Instance fields
        //

        private string mGroupName;
        /// <summary>
        /// Set by InitGroupContent, written out by WriteGroups and released by DisposeGroupModels,
        /// which also disposes its Store.
        /// </summary>
        private SafetyApplication mGroupModel;

        /// <summary>
        /// Keys are the slave device models, values the alias devices standing for them in the
        /// master project; set by Run, read by InitBackupRestore and
        /// InitExternalConnectionAliasDevices, and set to null by FinalizeRun.
        /// </summary>
        protected Dictionary<DeviceModel, CustomFsoeAliasDevice> mSlaveLogicDevices;

        //
        // Constructor
        //

        public MasterProjectFilesGenerator(SafetyApplicationLanguagePackage mPackage)
            : base(mPackage)
        {
        }

        //
        // Public instance methods
        //

        internal void Run(
          ProjectModel project,
          Dictionary<DeviceModel, CustomFsoeAliasDevice> slaveLogicDevices,
          out string projectFile)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            if (project.TargetDevices == null)
                throw new ArgumentException("TargetDevices of parameter 'project' is not initialized.", nameof(project));
            // A list with zero or two or more target devices is rejected here, so the base Run
            // always receives exactly one device.
            if (1 != project.TargetDevices.Count)
                throw new ArgumentException("TargetDevices of parameter 'project' does not contain exactly one element.", nameof(project));

            // Stored before the base Run because InitExternalConnectionAliasDevices and
            // InitBackupRestore read this map.
            mSlaveLogicDevices = slaveLogicDevices;
            DeviceModel networkMaster = project.TargetDevices.FirstOrDefault(); // ignored since there is no appropriate AliasDevice implementation for connections with multiple masters
            // The project folder is the system manager folder joined with the project name, for
            // example "Proj" and "Safety" give "Proj\Safety" on Windows.
            Run(project.TargetDevices, Path.Combine(project.SystemManagerProjectFolder, project.ProjectName), project.Author, project.ProjectNameInternal, out projectFile);
        }

        //
        // Protected instance methods
        //

        protected override void FinalizeRun()
        {
            // The store is disposed first, while mGroupModel still points at it; the field is
            // nulled afterwards.
            DisposeGroupModels();
            mAliasDevices.Clear();
            mSlaveLogicDevices = null;
            mProjectFolder = null;
            mProjectNameInternal = null;
            mAuthor = null;
            mDeviceModel = null;
            mTargetSystemConfig = null;
            mErrAckAliasDevice = null;
            mRunStopAliasDevice = null;
        }

        protected override void InitBackupRestore()
        {
            // If either is null, no list is created and Activated stays unchanged.
            if (null != mSlaveLogicDevices
                && null != mTargetSystemConfig)
            {
                mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();

                // Only slave devices whose BackupRestoreIsSelected is true take part.
                foreach (KeyValuePair<DeviceModel/*Device (e.g. DPM) transmitting the diagnosis or field information*/, CustomFsoeAliasDevice/*Destination device for which the restore is to take place*/> slaveLogicDevice in mSlaveLogicDevices.Where(i => true == i.Key.BackupRestoreIsSelected))
                {
                    // Devices without a SafeMotion project or without its project node are skipped
                    // silently.
                    if (null != slaveLogicDevice.Key.SafemotionProject && null != slaveLogicDevice.Key.SafemotionProject.ProjectNode)
                    {
                        // The indexer needs the alias device to be registered already, which
                        // InitExternalConnectionAliasDevices does; the name found is its .sds file
                        // name.
                        string name = mAliasDevices[slaveLogicDevice.Value];

                        SafetyAliasDeviceBackupRestoreObject safetyAliasDeviceBackupRestoreObject = new SafetyAliasDeviceBackupRestoreObject(
                            slaveLogicDevice.Value.SdsId,
                            name,
                            true,
                            true,
                            false,
                            false);

                        mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Add(safetyAliasDeviceBackupRestoreObject);
                    }
                }

                // Activated is set only when at least one device qualified; otherwise the list
                // stays empty.
                if (mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Any())
                {
                    mTargetSystemConfig.Activated = true;
                }
            }
        }

        protected override void InitGvls()
        {
            // memo: solution specific
        }

        protected override void WriteGvls(Project buildProject)
        {
            string gvlFolderName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_GlobalVariableLists;
            string gvlFolderPath = Path.Combine(mProjectFolder, gvlFolderName);

            try
            {
                // CreateDirectory does nothing if the folder already exists, so repeated runs into
                // the same folder do not fail here.
                _ = Directory.CreateDirectory(gvlFolderPath);
            }
            catch (Exception ex)
            {
                // Any I/O or permission error is wrapped so callers see a
                // SafeMotionWizardException carrying the folder path.
                throw new SafeMotionWizardException(string.Format("Failed to create the GVL folder '{0}' in project folder.", gvlFolderPath), ex);
            }

            // Escape protects MSBuild special characters such as ';' or '%' in the folder name;
            // the item is relative to the project file.
            _ = buildProject.AddItem("Folder", ProjectCollection.Escape(gvlFolderName));
        }

        protected override void InitGroups(ushort initialeGroupOrderId)
        {
            // Order matters: SDS ids come from the alias map's count, so the local device, then
            // each external device in map order, gets the next id after those registered before.
            InitRunAliasDevice(Resources.SafeMotionWizard_RunAliasDeviceName);
            InitErrAckAliasDevice(Resources.SafeMotionWizard_ErrAckAliasDeviceName);

            InitLocalAliasDevice();
            InitExternalConnectionAliasDevices();

            InitGroupContent(initialeGroupOrderId);
        }

        private void InitLocalAliasDevice()
        {
            // A local alias device is only created for a target whose subtype has integrated
            // modules and whose tree item is of the box type and subtype given by the constants.
            if (mDeviceModel.TargetSystemSubType.HasIntegratedModules && null != mDeviceModel.TcTreeItemXml && TreeItemTypeBox == mDeviceModel.TcTreeItemXml.TcTreeItem.ItemType && EtherCATBoxItemSubType == mDeviceModel.TcTreeItemXml.TcTreeItem.ItemSubType)
            {
                // Vendor ids of the subtype's device list; a HashSet removes duplicates.
                HashSet<int> integratedVendorIds = new HashSet<int>(mDeviceModel.TargetSystemSubType.Devices.DeviceList.Select(d => d.VendorId));
                // A ModuleIdent already set on the device model is kept and the XML search is
                // skipped; a value found below is written back onto the device model.
                if (0 == mDeviceModel.ModuleIdent)
                {
                    HashSet<int> integratedModuleIdents = new HashSet<int>(mDeviceModel.TargetSystemSubType.IntegratedModules.Modules.SelectMany(m => m.ModuleIdents));
                    // Values may be hex or decimal text; entries that fail to parse are ignored.
                    foreach (XmlText node in mDeviceModel.TcTreeItemXml.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent/text()").OfType<XmlText>())
                    {
                        int moduleIdent = 0;
                        if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(node.Value, out moduleIdent))
                        {
                            if (integratedModuleIdents.Contains(moduleIdent))
                            {
                                mDeviceModel.ModuleIdent = moduleIdent;   // select the first slot with a safety pluggable module installed
                                break;
                            }
                        }
                    }

                    // Fallback for slots whose ModuleIdent sits directly under Slot rather than
                    // under Module; the first known ident found wins again.
                    if (0 == mDeviceModel.ModuleIdent)
                    {
                        foreach (XmlText node in mDeviceModel.TcTreeItemXml.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/ModuleIdent/text()").OfType<XmlText>())
                        {
                            int moduleIdent = 0;
                            if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(node.Value, out moduleIdent))
                            {
                                if (integratedModuleIdents.Contains(moduleIdent))
                                {
                                    mDeviceModel.ModuleIdent = moduleIdent;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (0 != mDeviceModel.ModuleIdent)
                {
                    // The vendor id is the first of the set; if the list is empty, FirstOrDefault
                    // yields 0.
                    AliasDeviceType aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.Esi, mDeviceModel.ModuleIdent, (uint)integratedVendorIds.FirstOrDefault()/*1st catalog entry has given VendorID*/); // catalog entry
                    EsiFsoeAliasDevice aliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(aliasDeviceType) as EsiFsoeAliasDevice;
                    string name = string.Format(Resources.SafeMotionWizard_LocalAliasDeviceName, ".sds");
                    mAliasDevices.Add(aliasDevice, name);
                    // The id equals the map's count after adding, for example 3 if two devices
                    // were registered before.
                    aliasDevice.SetSdsId(mAliasDevices.Count);
                    aliasDevice.LinkingMode = LinkingModeEnum.Local;
                    aliasDevice.Watchdog = aliasDevice.DefaultWatchdog;  // must be set after local linking mode
                }
            }
        }

        private void InitExternalConnectionAliasDevices()
        {
            // Seeded with names already registered, such as the local device's, so new file names
            // cannot collide with them.
            HashSet<string> usedNames = new HashSet<string>(mAliasDevices.Values);
            int connectionId = 0;

            foreach (var device in mSlaveLogicDevices.Keys)
            {
                CustomFsoeAliasDevice aliasDevice = mSlaveLogicDevices[device];
                // Connection ids start at 1 and follow the map's enumeration order.
                aliasDevice.ConnectionId = ++connectionId;
                string name = device.UseSafeMotionProjectNameForMasterProjectAliasDeviceName ? device.SafemotionProject.ProjectName : device.Name;
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    name = name.Replace(c, '_'); // used as file name afterwards
                }

                name = string.Format(Resources.SafeMotionWizard_MasterProjectCustomFsoeAliasDeviceNameFmt, name);
                string sdsFileName = $"{name}.sds";
                // For example, if "X.sds" is taken the loop tries "X_1.sds", then "X_2.sds", until
                // a free name is found.
                for (int i = 1; usedNames.Contains(sdsFileName); ++i)  // avoid name conflicts with "previously" created file names
                {
                    sdsFileName = $"{name}_{i}.sds";
                }

                mAliasDevices.Add(aliasDevice, sdsFileName);
                aliasDevice.SetSdsId(mAliasDevices.Count);
                aliasDevice.CreateMappingTo(device.CustomFsoeConnectionGuid);
                // Adding the chosen name makes later devices in this loop avoid it too, so two
                // devices with the same name get "X.sds" and "X_1.sds".
                usedNames.Add(sdsFileName);
            }
        }

        private void InitGroupContent(ushort groupOrderId)
        {
            SafetyApplication groupModel = null;
            SafetyApplicationLanguageDiagram diagram = null;
            CreateGroupModel(groupOrderId, out groupModel, out diagram);
            mGroupModel = groupModel;
            // Only one group is built, so its name is always formatted with "1".
            mGroupName = string.Format(Resources.SafeMotionWizard_TwinSafeGroup, "1");

            Store store = groupModel.Store;
            // All model changes below happen inside one transaction; leaving the using block
            // without Commit rolls them back.
            using (var ft = store.TransactionManager.BeginTransaction())
            {
                AddDefaultConnectionOfGroupErrAckGroupRun(groupModel);

                // ********************
                // Insert Modules
                // ********************

                short networkId = 0;

                // Networks
                Network network = null;
                {
                    string name = string.Format(Resources.SafeMotionWizard_Network, "1");
                    // The network gets order id 0; the post-increment only advances the local
                    // counter.
                    network = new Network(store, new PropertyAssignment[] {
                        new PropertyAssignment(Network.NetworkNameDomainPropertyId, name),
                        new PropertyAssignment(NamedElement.NameDomainPropertyId, name),
                        new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, networkId++) });
                    groupModel.Networks.Add(network);
                }

                // Commit makes the default connections and the network part of the model before
                // the transaction is disposed.
                ft.Commit();
            }
        }

        /// <summary>
        /// One group is written, holding every alias device registered in mAliasDevices: the local
        /// one if created, and all external connection devices.
        /// </summary>
        protected override void WriteGroups(Project buildProject)
        {
            // ********************
            // Serialization
            // ********************

            WriteGroup(buildProject, mGroupName, mGroupModel, mAliasDevices.Keys.ToArray());
        }

        private void DisposeGroupModels()
        {
            if (null != mGroupModel && null != mGroupModel.Store)
            {
                // The store holds the whole group model, so disposing it releases the model and
                // its diagram elements.
                mGroupModel.Store.Dispose();
            }
            mGroupModel = null;
        }
    }
}
