/*
 * Builds an in-memory TwinCATExport object tree from a safety project and can write it to a file
 * as indented UTF-8 XML. Both public entry points first store an ExportInfos in mExportInfos,
 * which every Initialize method reads, and then call CreateExportObject. That method fills the
 * sections in a fixed order and stops at the first step that records a failure in the shared
 * ConversionMessages. Exceptions inside a step become an error plus an info message instead of
 * propagating. Export also checks the target type and project state first, and it writes the file
 * only if the build succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using TCatSysManagerLib;
using System.Xml;
using static Privalix.TwinCAT.XAE.Vsx.TwinSafe.SysManExtensions;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Becomes the minor number of the Version (0.31) handed to TwinCATExport.Write, and the
        /// Version property reports it.
        /// </summary>
        private const int XSD_VERSION = 31; // XML file version to use for export

        /// <summary>
        /// Holds the state of one export run. It is set at the start of GetTwinCATExportObject or
        /// Export and read by every Initialize method, so CreateExportObject may only run after it
        /// is assigned. It is disposed and cleared after a failed build and at the end of Export,
        /// but stays assigned when GetTwinCATExportObject succeeds.
        /// </summary>
        private ExportInfos mExportInfos;

        public int Version { get { return XSD_VERSION; } }

        internal Tc3XmlExporter()
        { }

        /*-------------------------------------------------------------------
         * ISafetyProjectExporter (General information)
         * ------------------------------------------------------------------*/

        public string SaveFileDialogFilter { get { return "TwinCAT 3 Xml Export Format (*.xml)|*.xml"; } }
        public string IdentifierForAutomationInterface { get { return "TwinCAT 3 Xml Export Format"; } }

        /// <summary>
        /// Creates the export object
        /// </summary>
        /// <param name="safetyProjectNode">project node</param>
        /// <returns>created export object</returns>
        public TwinCATExport GetTwinCATExportObject(SafetyProjectNode safetyProjectNode, bool addMultiSetting)
        {
            // Builds the export object without writing a file. The object is returned only when no
            // step recorded a failure; otherwise the result is null and the collected messages are
            // not returned to the caller.
            var messages = new ConversionMessages();

            try
            {
                // addMultiSetting is stored in ExportInfos and decides at the end of
                // CreateExportObject whether the multi-setting section is added.
                mExportInfos = new ExportInfos(safetyProjectNode, addMultiSetting);

                TwinCATExport export = CreateExportObject(messages);
                if (!messages.Failed)
                {
                    // On success mExportInfos is not disposed, so it stays assigned after this
                    // call returns.
                    return export;
                }
            }
            catch (Exception exception)
            {
                // Exceptions escaping CreateExportObject or the ExportInfos constructor are
                // recorded as a critical message instead of propagating.
                ExportMessages.CriticalExceptionCaught(messages, exception);
            }

            // This is reached only after a failure or an exception; the partly built export is
            // dropped and the run state is released.
            if (mExportInfos != null) mExportInfos.Dispose();
            mExportInfos = null;

            return null;
        }

        public ConversionMessages Export(SafetyProjectNode safetyProjectNode, string fileName)
        {
            // The result is the full message list; nothing is thrown, so the caller must check the
            // messages for failure.
            var messages = new ConversionMessages();

            // Export for the target type not supported?
            if (!SupportedTargetTypes(safetyProjectNode).Contains(new Tuple<TargetSystemTypeEnum, string>(safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemType, safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemSubType)))
            {
                // Tuple has value equality, so the freshly built pair matches a list entry when
                // type and subtype are equal, with the subtype compared case-sensitively. Only
                // HSafetyPLC pairs are listed, so any other target type is rejected here.
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc3XmlExporter_Export_CannotExportThisTargetSystem);
            }

            // Any error occurred so far and further export did not run: stop export
            if (messages.Failed)
            {
                // This returns before mExportInfos is created, so nothing needs disposing on this
                // path.
                return messages;
            }

            // Is this a valid project which could be saved as a *.bin
            if (!safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile)
            {
                // A project whose active config does not allow saving a bin file is rejected as
                // not valid.
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc3XmlExporter_Export_CannotExportNotValid);
            }

            // Any error occurred so far and further export did not run: stop export
            if (messages.Failed)
            {
                return messages;
            }

            try
            {
                // Export always requests the multi-setting section, unlike GetTwinCATExportObject,
                // where the caller decides.
                mExportInfos = new ExportInfos(safetyProjectNode, true);

                // Initialize the export object and fill it up with the data.
                TwinCATExport export = CreateExportObject(messages);

                // Any error occurred so far and further export did not run: stop export
                if (!messages.Failed)
                {
                    // The same encoding goes to the XML writer, which uses it for the declaration
                    // and the text. The BinaryWriter only copies the finished bytes.
                    Encoding encoding = Encoding.UTF8;

                    // Create the proper memory representation for the file
                    using (MemoryStream memoryStreamFileContent = CreateFileContent(messages, export, encoding))
                    {
                        // FileMode.Create truncates an existing file, and FileShare.None blocks
                        // other opens while writing. The file is opened only after the whole
                        // content has been produced in memory.
                        using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            // BinaryWriter.Write(byte[]) writes the bytes as they are, with no
                            // length prefix, so the file holds exactly the XML document. ToArray
                            // still works although disposing the XML writer has already closed the
                            // memory stream.
                            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream, encoding))
                            {
                                // Write the file content
                                binaryWriter.Write(memoryStreamFileContent.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // I/O failures, such as an unwritable path, also end up here as messages rather
                // than exceptions.
                ExportMessages.CriticalExceptionCaught(messages, exception);
            }

            // This is reached on every path after the pre-checks, so each Export call releases its
            // run state whether or not it succeeded.
            if (mExportInfos != null) mExportInfos.Dispose();
            mExportInfos = null;

            return messages;
        }
        
        /// <summary>
        /// Lists the accepted type and subtype pairs, one HSafetyPLC pair per subtype in the
        /// package's template settings. With an empty subtype list, Export rejects every project.
        /// </summary>
        private List<Tuple<TargetSystemTypeEnum, string>> SupportedTargetTypes(SafetyProjectNode spn)
        {
            var targets = new List<Tuple<TargetSystemTypeEnum, string>>();

            foreach (string targetSubType in (spn.Package as SafetyApplicationLanguagePackage).TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes)
            {
                targets.Add(new Tuple<TargetSystemTypeEnum, string>(TargetSystemTypeEnum.HSafetyPLC, targetSubType));
            }

            return targets;
        }

        /*-------------------------------------------------------------------
         * Private functions
         * ------------------------------------------------------------------*/

        private TwinCATExport CreateExportObject(ConversionMessages messages)
        {
            // Builds the tree section by section. After each step, a recorded failure returns the
            // partly filled object at once, and both callers then discard it. Groups are created
            // before alias devices, which receive the groups collection filled by the step before.
            var export = new TwinCATExport();

            export.GeneralInformation = new GeneralInformation(export);
            InitializeGeneralInformation(messages, export.GeneralInformation);
            if (messages.Failed)
            {
                return export;
            }

            InitializeReferences(messages, export);
            if (messages.Failed)
            {
                return export;
            }

            export.TargetSystemConfiguration = new TargetSystemConfiguration(export);
            InitializeTargetSystemConfiguration(messages, export.TargetSystemConfiguration);
            if (messages.Failed)
            {
                return export;
            }

            export.ApplicationConfiguration = new ApplicationConfiguration(export);
            InitializeUserFbs(messages, export.ApplicationConfiguration);
            if (messages.Failed)
            {
                return export;
            }
            export.ApplicationConfiguration.TwinSafeGroups = new TwinSafeGroups(export.ApplicationConfiguration);
            InitializeGroups(messages, export.ApplicationConfiguration.TwinSafeGroups);
            if (messages.Failed)
            {
                return export;
            }
            InitializeAliasDevices(messages, export.ApplicationConfiguration.TwinSafeGroups);
            if (messages.Failed)
            {
                return export;
            }
            InitializeUserFbPortRelations(messages, export.ApplicationConfiguration);
            if (messages.Failed)
            {
                return export;
            }
            export.ApplicationConfiguration.Mappings = new Mappings(export.ApplicationConfiguration);
            InitializeMappings(messages, export.ApplicationConfiguration.Mappings);
            if (messages.Failed)
            {
                return export;
            }

            // The process image is built in a separate object and attached only if it has at least
            // one PDO, so an empty image leaves TargetSystemProcessImage unset.
            TargetSystemProcessImage targetSystemProcessImage = new TargetSystemProcessImage(export);
            InitializeProcessImage(messages, targetSystemProcessImage, export.TargetSystemConfiguration.Type, export.TargetSystemConfiguration.SubType);
            if (messages.Failed)
            {
                return export;
            }
            if (targetSystemProcessImage.Pdos.Count > 0)
            {
                export.TargetSystemProcessImage = targetSystemProcessImage;
            }

            // Multi-setting comes last, and its outcome is not checked here; the callers' own
            // Failed checks decide whether the object is used.
            if (mExportInfos.AddMultiSetting)
            {
                InitializeMultiSetting(messages, export);
                return export;
            }

            return export;
        }

        private MemoryStream CreateFileContent(ConversionMessages messages, TwinCATExport exportObj, Encoding encoding)
        {
            // The caller owns the returned stream and disposes it.
            MemoryStream memoryStreamFileContent = new MemoryStream();

            // Beginning of the XML document
            using (XmlTextWriter writer = new XmlTextWriter(memoryStreamFileContent, encoding))
            {
                writer.Formatting = Formatting.Indented;
                // The XML declaration is written with the writer's encoding, then
                // TwinCATExport.Write emits all sections for version 0.31.
                writer.WriteStartDocument();

                exportObj.Write(messages, writer, new Version(0, this.Version));

                // Close the XML document if everything went well
                if (!messages.Failed)
                {
                    writer.WriteEndDocument();
                }
            }

            // Disposing the writer also closed this stream, so the caller can read it only through
            // ToArray, not by seeking or reading.
            return memoryStreamFileContent;
        }

        /// <summary>
        /// Initializes the general information
        /// </summary>
        /// <param name="generalInformation">general information for the export</param>
        private void InitializeGeneralInformation(ConversionMessages messages, GeneralInformation generalInformation)
        {
            // A failure is reported as the exception plus an info message naming this section, the
            // same pattern the other Initialize steps use; CreateExportObject then stops.
            try
            {
                // GetFileName keeps only the last path segment, e.g. a folder path ending in
                // \Projects\Line1 gives "Line1"; a trailing separator would give an empty name.
                generalInformation.ProjectName = Path.GetFileName(mExportInfos.SafetyProjectNode.ProjectFolder);
                generalInformation.ProjectCrc = (uint)mExportInfos.TargetSystemConfig.OfflineProjectCRC;

                // Author and ProjectNameInternal are set only when the property holds text other
                // than whitespace; otherwise they keep their defaults.
                string author = mExportInfos.SafetyProjectNode.GetProjectProperty("Worker");
                if (!string.IsNullOrWhiteSpace(author))
                {
                    generalInformation.Author = author;
                }

                string projectNameInternal = mExportInfos.SafetyProjectNode.GetProjectProperty("IntProjName");
                if (!string.IsNullOrWhiteSpace(projectNameInternal))
                {
                    generalInformation.ProjectNameInternal = projectNameInternal;
                }
            }
            catch (Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeGeneralInformation_GeneralInformation);
            }
        }

        /// <summary>
        /// Initializes the references
        /// </summary>
        /// <param name="export">exportObject</param>
        private void InitializeReferences(ConversionMessages messages, TwinCATExport export)
        {
            try
            {
                // Without a reference container or without used libraries, export.References stays
                // null and no reference section is created.
                if (mExportInfos.SafetyProjectNode.SafetyReferenceContainerNode == null)
                {
                    return;
                }

                if (mExportInfos.UsedUserFbLibs.Any())
                {
                    export.References = new References(export);
                }
                else
                {
                    return;
                }

                // Iterate over all UsedUserFbsLibs sorted by library node ID 
                foreach (var usedUserFbLib in mExportInfos.UsedUserFbLibs)
                {
                    // Each entry pairs the export id (Key) with a value whose Value is the
                    // library; only the library's metadata and path are copied.
                    UserFbLibrary lib = usedUserFbLib.Value.Value;
                    Reference reference = new Reference(export.References);
                    // Id is the key used inside the export, while ID carries the library's own
                    // identifier; the two are kept separately.
                    reference.Id = usedUserFbLib.Key;
                    reference.Path = lib.FilePath;
                    reference.Company = lib.Company;
                    reference.Name = lib.Name;
                    reference.Version = lib.Version;
                    reference.ID = lib.Id;
                    reference.Crc = lib.Crc;
                    export.References.Add(reference);
                }
            }
            catch (Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeReferences_References);
            }
        }

        /// <summary>
        /// Initializes the target system configuration
        /// </summary>
        /// <param name="targetSystemConfiguration">construction information of the target system</param>
        private void InitializeTargetSystemConfiguration(ConversionMessages messages, TargetSystemConfiguration targetSystemConfiguration)
        {
            try
            {
                // Only hardware safety PLCs are exported. A TSafetyPLC target throws here, and the
                // catch below turns that into a section error.
                if (mExportInfos.TargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    throw new NotImplementedException("TSafetyPLC not implemented in the current TC3-Export");
                }
                else
                {
                    // A config that is not a TargetSystemConfigHSafetyPLC fails this cast, which
                    // is caught and reported the same way.
                    TargetSystemConfigHSafetyPLC tscHSafetyPLC = (TargetSystemConfigHSafetyPLC)mExportInfos.TargetSystemConfig;

                    // The target system always gets the fixed id t1.
                    targetSystemConfiguration.Id = "t1";
                    switch (tscHSafetyPLC.TargetSystemType)
                    {
                        case TargetSystemTypeEnum.HSafetyPLC:
                            targetSystemConfiguration.Type = TargetSystemConfiguration.TypeEnum.Hardware;
                            break;
                        case TargetSystemTypeEnum.TSafetyPLC:
                            targetSystemConfiguration.Type = TargetSystemConfiguration.TypeEnum.Software;
                            break;
                        default:
                            targetSystemConfiguration.Type = TargetSystemConfiguration.TypeEnum.None;
                            break;
                    }


                    targetSystemConfiguration.SubType = tscHSafetyPLC.TargetSystemSubType;
                    targetSystemConfiguration.IsExternal = tscHSafetyPLC.IsExternal;
                    targetSystemConfiguration.SafeAddress = tscHSafetyPLC.FsoeAddress;

                    // Reads the I/O path, product code and revision from the system manager tree;
                    // a failure there is ignored and leaves these fields unset.
                    InitializesIoPath(targetSystemConfiguration, tscHSafetyPLC);

                    targetSystemConfiguration.UserVersionNumber = (ushort)tscHSafetyPLC.VersionNumber;
                    // Backup/restore resolves alias devices into g/a reference ids, so the alias
                    // device directory and group order ids must already be available through
                    // mExportInfos.
                    InitializeBackupRestore(targetSystemConfiguration, tscHSafetyPLC);

                    targetSystemConfiguration.MapProjectCrc = tscHSafetyPLC.MapProjectCrc;
                    targetSystemConfiguration.MapSerialNumber = tscHSafetyPLC.MapSerialNumber;

                    targetSystemConfiguration.ConnectionInfoDataConfigOld = tscHSafetyPLC.ConnectionInfoDataConfigOld;
                    targetSystemConfiguration.TakeOverSafetyAliasDeviceNamesInProcessImage = tscHSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage;
                    targetSystemConfiguration.TakeOverStandardAliasDeviceNamesInProcessImage = tscHSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage;
                }
            }
            catch (Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeTargetSystemConfiguration_TargetSystemConfiguration);
            }
        }

        /// <summary>
        /// Looks up the safety PLC by its object id. Only if the item is a device of the expected
        /// subtype does it take the item's path and parse ProductCode and RevisionNo from its XML.
        /// The empty catch means a missing item, a missing XML node (null XmlText) or any other
        /// exception leaves the defaults. A zero value counts as not found, so a product code or
        /// revision of 0 is never written.
        /// </summary>
        private void InitializesIoPath(TargetSystemConfiguration tsConfiguration, TargetSystemConfigHSafetyPLC tscHSafetyPLC)
        {
            string iopath = null;
            int i_productCode = 0;
            int i_revisionNo = 0;

            ITcSysManager5 iTcSysManager = mExportInfos.SafetyProjectNode.GetSysManagerHierarchy();
            try
            {
                // Look for safetyPLC in Hardware
                ITcSmTreeItem iTcSmTreeItem = iTcSysManager.LookupTreeItemById((int)TreeItemID.None, tscHSafetyPLC.TargetSystemObjectId);
                // Items of any other type or subtype are skipped, leaving all three values unset.
                if (iTcSmTreeItem.ItemType == (int)TreeItemType.Device && iTcSmTreeItem.ItemSubType == (int)TreeItemSubType.DevicePrivalixEtherCATDrive)
                {
                    iopath = iTcSmTreeItem.PathName;

                    XmlDocument xmlTreeItem = new XmlDocument();
                    xmlTreeItem.LoadXml(iTcSmTreeItem.ProduceXml(true));

                    XmlText xmlText_ProductCode = xmlTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlText;
                    XmlText xmlText_RevisionNo = xmlTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/RevisionNo/text()") as XmlText;

                    // The parse success flag is not checked; the filters below skip only values
                    // equal to zero.
                    StringParsing.TryParseHexDecValue(xmlText_ProductCode.Value, out i_productCode);
                    StringParsing.TryParseHexDecValue(xmlText_RevisionNo.Value, out i_revisionNo);
                }
            }
            catch
            {
                /*nop*/
            }

            if (iopath != null)
            {
                tsConfiguration.IoPath = iopath;
            }

            if (i_productCode != 0)
            {
                tsConfiguration.ProductCode = i_productCode;
            }

            if (i_revisionNo != 0)
            {
                tsConfiguration.RevisionNo = i_revisionNo;
            }
        }

        /// <summary>
        /// Copies the project data type list into a new ProjectDTSConfiguration. A null list leaves
        /// the configuration unset, while an empty list still attaches an empty one.
        /// </summary>
        private void InitializeProjectDataTypes(ExportInfos exportInfos, TargetSystemConfiguration tsConfiguration)
        {
            List<ProjectDTGeneralConfig> projectDTS = exportInfos.SafetyProjectNode.TargetSystemHandler.ProjectDTSConfigHandler.GetListOfProjectDTS();

            if (projectDTS != null)
            {
                ProjectDTSConfiguration pdtsConfig = new ProjectDTSConfiguration(tsConfiguration);
                foreach (ProjectDTGeneralConfig item in projectDTS)
                {
                    pdtsConfig.ListOfProjectDTS.Add(item);
                }
                tsConfiguration.ProjectDTSConfiguration = pdtsConfig;
            }
        }

        /// <summary>
        /// The global flags and the minimum number of matching CRCs come straight from the config;
        /// each alias device entry is then turned into a reference id.
        /// </summary>
        private void InitializeBackupRestore(TargetSystemConfiguration tsConfiguration, TargetSystemConfigHSafetyPLC tscHSafetyPLC)
        {
            BackupRestore tsBackupRestore = new BackupRestore(tsConfiguration);

            tsBackupRestore.Activated = tscHSafetyPLC.Activated;
            tsBackupRestore.RestoreUserAdministration = tscHSafetyPLC.RestoreUserAdministration;

            tsBackupRestore.MinNumberOfMatchingCrcs = tscHSafetyPLC.Needed;

            foreach (SafetyAliasDeviceBackupRestoreObject safetyAliasDeviceBackupRestoreObject in tscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList)
            {
                string refId = string.Empty;

                // Alias devices are matched by SdsId, and FirstOrDefault takes the first match if
                // several share one.
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDevice = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.AliasDevices.FirstOrDefault(a => a.SdsId == safetyAliasDeviceBackupRestoreObject.SdsId);

                // If null then the alias device does not exist in process
                // Do not export this backup restore entry
                if (null != aliasDevice)
                {
                    // Build the RefId by group and alias device order ID
                    // here are the Ids ONE-based in export
                    SafetyFolderNode aliasNode = aliasDevice.GroupNode;
                    // The alias index is 1-based within its group after sorting that group's alias
                    // devices by SdsId, so it does not depend on directory order. Example: group
                    // order id 0 and the second alias by SdsId give g1 and _a2, i.e. g1_a2,
                    // matching the g1 id that InitializeGroup gives the same group.
                    int orderIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(aliasNode).OrderBy(a => a.SdsId).ToList().IndexOf(aliasDevice) + 1;
                    int groupOrdnerId = mExportInfos.SafetyDsl.GetGroupOrderIdByGroupFolderNodeId(aliasNode.ID); // ZERO-based
                    refId = string.Format("g{0}", groupOrdnerId + 1); // ONE-based

                    refId = refId + string.Format("_a{0}", orderIndex);

                    SafetyAliasDeviceBackupRestoreImpExpObject safetyAliasDeviceBackupRestoreImpExpObject = new SafetyAliasDeviceBackupRestoreImpExpObject();

                    safetyAliasDeviceBackupRestoreImpExpObject.StoreProjectCrcInSlave = safetyAliasDeviceBackupRestoreObject.StoreProjectCrcInSlave;
                    safetyAliasDeviceBackupRestoreImpExpObject.StoreSlaveProjectCrcInMaster = safetyAliasDeviceBackupRestoreObject.StoreSlaveProjectCrcInMaster;
                    safetyAliasDeviceBackupRestoreImpExpObject.StoreMasterProjectCrcInSlave = safetyAliasDeviceBackupRestoreObject.StoreMasterProjectCrcInSlave;
                    safetyAliasDeviceBackupRestoreImpExpObject.ReadProjectCrcFromMaster = safetyAliasDeviceBackupRestoreObject.ReadProjectCrcFromMaster;

                    safetyAliasDeviceBackupRestoreImpExpObject.RefId = refId;

                    tsBackupRestore.AddRefId(safetyAliasDeviceBackupRestoreImpExpObject);
                }
            }

            tsConfiguration.BackupRestore = tsBackupRestore;
        }

        /// <summary>
        /// Initializes the twinSAFE groups
        /// </summary>
        /// <param name="groups">collection of twinSAFE groups</param>
        private void InitializeGroups(ConversionMessages messages, TwinSafeGroups groups)
        {
            try
            {
                // Only direct children of the project node are visited; group folders nested
                // deeper are not exported.
                List<int> groupOrderIds = new List<int>();
                HierarchyNode child = mExportInfos.SafetyProjectNode.FirstChild;
                while (child != null)
                {
                    SafetyFolderNode safetyFolderNode = child as SafetyFolderNode;
                    if (safetyFolderNode != null && FolderType.TwinSafeGroup == safetyFolderNode.Type)
                    {
                        int groupOrderId = mExportInfos.SafetyDsl.GetGroupOrderIdByGroupFolderNodeId(safetyFolderNode.ID);
                        groupOrderIds.Add(groupOrderId);

                        // Each group is added before the duplicate check, so a duplicate is
                        // reported only after all groups are built; the error still stops
                        // CreateExportObject.
                        InitializeGroup(groups, safetyFolderNode);
                    }
                    child = child.NextSibling;
                }

                // Group order ids must be unique because they form the group ids. Example: order
                // ids [0, 1, 1] give 3 entries but only 2 distinct ones, so the error is raised
                // and the export fails.
                if (groupOrderIds.Count != groupOrderIds.Distinct().Count())
                {
                    messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc3XmlExporter_InitializeGroups_TwoGroupSameOrderId);
                }
            }
            catch (Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeGroups_ErrorInitializeTwinSAFEGroup);
            }
        }

        private void InitializeGroup(TwinSafeGroups groups, SafetyFolderNode groupNode)
        {
            // The SafetyApplication model of this group node is the source of all group data
            // below.
            SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(groupNode);

            TwinSafeGroup group = new TwinSafeGroup(groups);

            // Ids are 1-based in the export while GroupOrderId is 0-based, e.g. order id 0 gives
            // g1; OrderId keeps the 0-based value.
            group.Id = string.Format("g{0}", sApp.GroupOrderId + 1);
            group.OrderId = (int)sApp.GroupOrderId;
            // The caption's extension is removed, e.g. a caption Name.ext becomes Name.
            group.Name = Path.GetFileNameWithoutExtension(groupNode.Caption);

            InitializeGroupOptions(group, sApp);

            InitializeGroupIOs(group, sApp);

            InitializeGroupApplication(group, sApp);

            InitializeGroupApplicationComments(group, sApp);

            // The group is added only once fully filled, so an exception in any step above leaves
            // it out and fails the whole groups section.
            groups.Add(group);
        }

        private void InitializeGroupOptions(TwinSafeGroup group, SafetyApplication appl)
        {
            TwinSafeGroupOptions twinSafeGroupOptions = new TwinSafeGroupOptions(group);
            twinSafeGroupOptions.MapState = appl.MapState;
            twinSafeGroupOptions.MapDiag = appl.MapDiag;
            twinSafeGroupOptions.PassificationAllowed = appl.PassificationAllowed;
            twinSafeGroupOptions.DeactivationAllowedTemporary = appl.TemporaryDeactivationAllowed;
            twinSafeGroupOptions.DeactivationAllowedPermanent = appl.PermamentDeactivationAllowed;
            twinSafeGroupOptions.PassificationTimeOut = appl.TimeoutPassificationAllowed;
            twinSafeGroupOptions.VerifyAnalogFBInputsByStartup = appl.VerifyAnalogFBInputsIfStart;
            // Only the Custom replacement mode maps to true; every other mode is exported as
            // false.
            if (appl.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom)
            {
                twinSafeGroupOptions.AnalogFBOutputCustomReplacementValues = true;
            }
            else
            {
                twinSafeGroupOptions.AnalogFBOutputCustomReplacementValues = false;
            }
            
            group.TwinSafeGroupOptions = twinSafeGroupOptions;
        }

        private void InitializeGroupIOs(TwinSafeGroup group, SafetyApplication appl)
        {
            GroupInputs groupInputs = new GroupInputs(group);
            GroupOutputs groupOutputs = new GroupOutputs(group);

            // Every group port type gets a port whether or not the application uses it; Active
            // marks the ones it does.
            foreach (TwinSAFEGroupAliasPortType type in TwinSAFEGroupAliasPortTypeExtensions.GroupPortTypes)
            {
                GroupPorts groupPorts = null;
                string groupsPortIdPrefix = string.Empty;
                uint portId = 0;

                switch (type)
                {
                    case TwinSAFEGroupAliasPortType.RunStop:
                        groupPorts = groupInputs;
                        groupsPortIdPrefix = "i";
                        // The high byte of the port id marks the direction (0x01 for inputs, 0x02
                        // for outputs). The second byte numbers the port inside that direction and
                        // also builds the textual id suffix; the importer's GroupPort reads the
                        // port type back from these ids.
                        portId = 0x01010000;
                        break;
                    case TwinSAFEGroupAliasPortType.ErrAck:
                        groupPorts = groupInputs;
                        groupsPortIdPrefix = "i";
                        portId = 0x01020000;
                        break;
                    case TwinSAFEGroupAliasPortType.ModuleFault:
                        groupPorts = groupInputs;
                        groupsPortIdPrefix = "i";
                        portId = 0x01030000;
                        break;
                    case TwinSAFEGroupAliasPortType.FbErr:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02010000;
                        break;
                    case TwinSAFEGroupAliasPortType.ComErr:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02020000;
                        break;
                    case TwinSAFEGroupAliasPortType.OutErr:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02030000;
                        break;
                    case TwinSAFEGroupAliasPortType.OtherErr:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02040000;
                        break;
                    case TwinSAFEGroupAliasPortType.ComStartup:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02050000;
                        break;
                    case TwinSAFEGroupAliasPortType.FbDeactive:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02060000;
                        break;
                    case TwinSAFEGroupAliasPortType.FbRun:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02070000;
                        break;
                    case TwinSAFEGroupAliasPortType.InRun:
                        groupPorts = groupOutputs;
                        groupsPortIdPrefix = "o";
                        portId = 0x02080000;
                        break;
                    default:
                        // Every group port type needs a case here. A group port type added
                        // without a case makes the whole group export fail through the
                        // caller's catch.
                        throw new NotImplementedException("New group port not implemented for export yet");
                }

                // The second byte of the port id is appended as the number. Example: ComErr
                // 0x02020000 gives (0x020000 >> 16) = 2, so the prefix becomes o2, and for group
                // g1 the id is g1_o2.
                groupsPortIdPrefix = groupsPortIdPrefix + ((portId & 0xFF0000) >> 16);

                GroupPort groupPort = new GroupPort(groupPorts);
                groupPort.PortId = portId;
                groupPort.Id = string.Format("{0}_{1}", group.Id, groupsPortIdPrefix);
                // Active is true when the application declares at least one alias port of this
                // type; further ports of the same type change nothing.
                groupPort.Active = appl.TwinSAFEGroupAliasPorts.Where(p => p.Type == type).Count() > 0;
                // The alias text is the enum member name, e.g. RunStop.
                groupPort.Alias = type.ToString();

                groupPorts.Add(groupPort);
            }

            group.GroupInputs = groupInputs;
            group.GroupOutputs = groupOutputs;
        }

        /// <summary>
        /// Initializes the UserFBs
        /// </summary>
        /// <param name="messages">conversion messages</param>
        /// <param name="applConfig">application configuration</param>
        private void InitializeUserFbs(ConversionMessages messages, ApplicationConfiguration applConfig)
        {
            try
            {
                // Without used user FBs, UserFBs stays null and no user FB section is created.
                if (mExportInfos.UsedUserFbs.Any())
                {
                    applConfig.UserFBs = new UserFBs(applConfig);
                }
                else
                {
                    return;
                }

                // Iterate over all UserFbs sorted by file node ID 
                foreach (var usedUserFb in mExportInfos.UsedUserFbs)
                {
                    UserFB userFb = new UserFB(applConfig.UserFBs);
                    // Each entry's key is the export id. Its value pairs the file node, whose
                    // caption gives the name, with the FB's SafetyApplication.
                    userFb.Id = usedUserFb.Key;
                    userFb.Name = Path.GetFileNameWithoutExtension(usedUserFb.Value.Key.Caption);
                    // ToArgb returns a signed int, so an opaque color is written as a negative
                    // decimal, e.g. opaque red 0xFFFF0000 becomes "-65536".
                    userFb.IconColor = usedUserFb.Value.Value.UserFbIconBackgroundColor.ToArgb().ToString();

                    InitializeUserFbApplication(userFb, usedUserFb.Value.Value);

                    InitializeUserFbApplicationComments(userFb, usedUserFb.Value.Value);

                    applConfig.UserFBs.Add(userFb);
                }
            }
            catch (Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeUserFbs_UserFBs);
            }
        }

        /// <summary>
        /// Turns each network of the group's application into a Network element under the group id,
        /// then fills its FBs.
        /// </summary>
        private void InitializeGroupApplication(TwinSafeGroup group, SafetyApplication sApp)
        {
            Application app = new Application(group);

            // Empty or null notes leave Comment unset instead of writing an empty comment.
            if (!string.IsNullOrEmpty(sApp.Notes))
            {
                app.Comment = sApp.Notes;
            }

            // Numbering follows the order of sApp.Networks, e.g. the first two networks of group
            // g1 become g1_n1 and g1_n2 with OrderId 1 and 2.
            var networkOrderId = 1;
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.Network network in sApp.Networks)
            {
                Network n = new Network(app);
                n.Id = string.Format("{0}_n{1}", group.Id, networkOrderId);
                n.OrderId = networkOrderId;
                n.Name = network.NetworkName;
                if (!string.IsNullOrEmpty(network.Notes))
                {
                    n.Comment = network.Notes;
                }
                app.Add(n);

                // The network is already in the application when InitializeFbs fills it.
                InitializeFbs(n, network);

                ++networkOrderId;
            }

            group.Application = app;
        }

        /// <summary>
        /// Uses the same 1-based network numbering as InitializeGroupApplication, but ids are
        /// prefixed with the user FB id from UsedUserFbs, e.g. that id followed by _n1.
        /// </summary>
        private void InitializeUserFbApplication(UserFB userFb, SafetyApplication sApp)
        {
            Application app = new Application(userFb);

            if (!string.IsNullOrEmpty(sApp.Notes))
            {
                app.Comment = sApp.Notes;
            }

            var networkOrderId = 1;
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.Network network in sApp.Networks)
            {
                Network n = new Network(app);
                n.Id = string.Format("{0}_n{1}", userFb.Id, networkOrderId);
                n.OrderId = networkOrderId;
                n.Name = network.NetworkName;
                if (!string.IsNullOrEmpty(network.Notes))
                {
                    n.Comment = network.Notes;
                }
                app.Add(n);

                InitializeFbs(n, network);

                ++networkOrderId;
            }

            userFb.Application = app;
        }
    }
}
