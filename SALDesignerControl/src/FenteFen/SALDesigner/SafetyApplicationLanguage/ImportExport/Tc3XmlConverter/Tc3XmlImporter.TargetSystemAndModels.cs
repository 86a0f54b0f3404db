/*
 * Turns an exported TwinCAT safety project into the designer's target system settings and diagram
 * models. InitializeTargetSystemConfig checks the target type, copies each specified export value
 * into the hardware PLC config held by mImportInfos, and looks up the configured I/O tree item
 * through GetObjectIdFromIoPath to read its object id, AMS Net ID and port. InitializeModels
 * builds one Store and one SafetyApplication per user FB, then per TwinSafe group, and fills it in
 * a fixed order: networks first, then function blocks by order id, then comments. That order is
 * needed because function blocks and comment links are found through the ImportedObject that
 * earlier steps set on the import infos. Problems are collected in ConversionMessages, and callers
 * stop as soon as Failed is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;
using TCatSysManagerLib;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using StringUtils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Methods

        /// <summary>
        /// Fills the hardware safety PLC config that mImportInfos shares with the rest of the
        /// import, using the export's TargetSystemConfiguration. Most values are copied only when
        /// their matching Specified flag is set, so values that are absent keep whatever the config
        /// already held. Messages are collected rather than thrown, and the method returns early
        /// only where Failed becomes true.
        /// </summary>
        private ConversionMessages InitializeTargetSystemConfig(TwinCATExport exported)
        {
            var result = new ConversionMessages();

            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "exported");
            }
            if (result.Failed)
            {
                return result;
            }

            // Anything other than Hardware is rejected here, as are the subtypes "None" and
            // "TSafetyPLC". Whether this stops the import depends on whether the reported message
            // sets Failed, which is checked right after.
            if (exported.TargetSystemConfiguration.Type != TargetSystemConfiguration.TypeEnum.Hardware ||
                exported.TargetSystemConfiguration.SubType == "None" ||
                exported.TargetSystemConfiguration.SubType == "TSafetyPLC")
            {
                ImportMessages.TargetSystemTypeNotSupported(result, exported.TargetSystemConfiguration.Type, exported.TargetSystemConfiguration.SubType);
            }
            if (result.Failed)
            {
                return result;
            }

            TargetSystemConfigHSafetyPLCXml hSafetyPlcConfig = null;
            try
            {
                // This config object is shared through mImportInfos, so every assignment below
                // changes the state that later import steps read.
                hSafetyPlcConfig = mImportInfos.GetTargetSystemConfiguration();
                // Hardware maps to HSafetyPLC. The None and Software branches can only run if the
                // earlier unsupported-type message did not set Failed.
                switch (exported.TargetSystemConfiguration.Type)
                {
                    case TargetSystemConfiguration.TypeEnum.Hardware:
                        hSafetyPlcConfig.TargetSystemType = TargetSystemTypeEnum.HSafetyPLC;
                        break;
                    case TargetSystemConfiguration.TypeEnum.None:
                    case TargetSystemConfiguration.TypeEnum.Software:
                        ImportMessages.TargetSystemTypeNotSupported(result, exported.TargetSystemConfiguration.Type, exported.TargetSystemConfiguration.SubType);
                        if (result.Failed)
                        {
                            return result;
                        }
                        break;
                }
                hSafetyPlcConfig.TargetSystemSubType = exported.TargetSystemConfiguration.SubType;
                // SupportedTargetTypes is matched against the exact pair of type and subtype.
                // Tuple equality compares by value, so a subtype string that differs only in case
                // or spelling does not match.
                if (!SupportedTargetTypes().Contains(Tuple.Create<TargetSystemConfiguration.TypeEnum, string>(exported.TargetSystemConfiguration.Type, hSafetyPlcConfig.TargetSystemSubType)))
                {
                    ImportMessages.TargetSystemTypeNotSupported(result, exported.TargetSystemConfiguration.Type, exported.TargetSystemConfiguration.SubType);
                    if (result.Failed)
                    {
                        return result;
                    }
                }

                ITcSmTreeItem targetSystemHwModule = null;
                XmlDocument targetSystemModuleXmlDoc = null;
                // The IoPath is optional. Without it there is no tree item, so the object id, AMS
                // address and object name below stay unchanged.
                if (exported.TargetSystemConfiguration.IoPathSpecified)
                {
                    Int32? objectId = GetObjectIdFromIoPath(result, exported.TargetSystemConfiguration.IoPath, out targetSystemHwModule, out targetSystemModuleXmlDoc);
                    if (objectId.HasValue)
                    {
                        hSafetyPlcConfig.TargetSystemObjectId = objectId.Value;
                    }
                }

                if (targetSystemHwModule != null)
                {
                    try
                    {
                        // The cast works only as a type test: casting the COM tree item to
                        // ITcModuleInstance throws when the item is not a module instance. The
                        // result is discarded, and a failed test only adds a message while the
                        // import goes on.
                        var ignored = (ITcModuleInstance)targetSystemHwModule;
                    }
                    catch
                    {
                        ImportMessages.SpecifiedTargetIsNotModuleInstance(result, targetSystemHwModule.PathName);
                    }
                }
                if (exported.TargetSystemConfiguration.IsExternalSpecified)
                {
                    hSafetyPlcConfig.IsExternalDevice = exported.TargetSystemConfiguration.IsExternal;
                }
                // SafeAddress is copied first so the TakeFsoeConnAddress step below can override
                // it. For example, SafeAddress 5 together with TakeFsoeConnAddress true leaves
                // FsoeAddress at 0.
                if (exported.TargetSystemConfiguration.SafeAddressSpecified)
                {
                    hSafetyPlcConfig.FsoeAddress = exported.TargetSystemConfiguration.SafeAddress;
                }
                if (exported.TargetSystemConfiguration.TakeFsoeConnAddressSpecified &&
                    exported.TargetSystemConfiguration.TakeFsoeConnAddress)
                {
                    hSafetyPlcConfig.FsoeAddress = 0;
                }
                if (exported.TargetSystemConfiguration.UserVersionNumberSpecified)
                {
                    hSafetyPlcConfig.VersionNumber = exported.TargetSystemConfiguration.UserVersionNumber;
                }
                if (exported.TargetSystemConfiguration.MapProjectCrcSpecified)
                {
                    hSafetyPlcConfig.MapProjectCrc = exported.TargetSystemConfiguration.MapProjectCrc;
                }
                if (exported.TargetSystemConfiguration.MapSerialNumberSpecified)
                {
                    hSafetyPlcConfig.MapSerialNumber = exported.TargetSystemConfiguration.MapSerialNumber;
                }
                if (exported.TargetSystemConfiguration.ConnectionInfoDataConfigOldSpecified)
                {
                    hSafetyPlcConfig.ConnectionInfoDataConfigOld = exported.TargetSystemConfiguration.ConnectionInfoDataConfigOld;
                }
                if (exported.TargetSystemConfiguration.TakeOverSafetyAliasDeviceNamesInProcessImageSpecified)
                {
                    hSafetyPlcConfig.TakeOverSafetyAliasDeviceNamesInProcessImage = exported.TargetSystemConfiguration.TakeOverSafetyAliasDeviceNamesInProcessImage;
                }
                if (exported.TargetSystemConfiguration.TakeOverStandardAliasDeviceNamesInProcessImageSpecified)
                {
                    hSafetyPlcConfig.TakeOverStandardAliasDeviceNamesInProcessImage = exported.TargetSystemConfiguration.TakeOverStandardAliasDeviceNamesInProcessImage;
                }
                // AMS Net ID and port come from the tree item's XML, where "//" selects the first
                // match anywhere in the document. Both must parse before either is stored, so a
                // valid Net ID with a missing port leaves both config values untouched.
                if (targetSystemModuleXmlDoc != null)
                {
                    AmsNetId amsNetId = null;
                    int amsPort = 0;
                    bool valuesValid = true;
                    XmlText amsNetIdXmlText = targetSystemModuleXmlDoc.SelectSingleNode("//AmsNetId/text()") as XmlText;
                    if (amsNetIdXmlText == null || !AmsNetId.TryParse(amsNetIdXmlText.Value, out amsNetId))
                    {
                        valuesValid = false;
                        ImportMessages.ImportValueFromTreeItemFailed(result, "//AmsNetId/text()");
                    }
                    XmlText amsPortXmlText = targetSystemModuleXmlDoc.SelectSingleNode("//FieldbusAddress/text()") as XmlText;
                    if (amsPortXmlText != null)
                    {
                        try
                        {
                            // XmlConvert.ToInt32 accepts only the XML integer form and throws on
                            // bad format or overflow. The catch turns that into an import message.
                            amsPort = XmlConvert.ToInt32(amsPortXmlText.Value);
                        }
                        catch 
                        {
                            valuesValid = false;
                            ImportMessages.ImportValueFromTreeItemFailed(result, "//FieldbusAddress/text()");
                        }
                    }
                    else
                    {
                        valuesValid = false;
                        ImportMessages.ImportValueFromTreeItemFailed(result, "//FieldbusAddress/text()");
                    }
                    if (valuesValid)
                    {
                        hSafetyPlcConfig.AmsNetId = amsNetId;
                        hSafetyPlcConfig.AmsPort = amsPort;
                    }
                }
                if (targetSystemHwModule != null)
                {
                    hSafetyPlcConfig.TargetSystemObjectName = targetSystemHwModule.Name;
                }
                // Backup/restore settings are copied only when the section exists and Activated is
                // both specified and true, so the Activated value written here is always true.
                if (exported.TargetSystemConfiguration.BackupRestoreSpecified &&
                    exported.TargetSystemConfiguration.BackupRestore.ActivatedSpecified &&
                    exported.TargetSystemConfiguration.BackupRestore.Activated)
                {
                    hSafetyPlcConfig.Activated = exported.TargetSystemConfiguration.BackupRestore.Activated;
                    hSafetyPlcConfig.Needed = exported.TargetSystemConfiguration.BackupRestore.MinNumberOfMatchingCrcs;
                    hSafetyPlcConfig.RestoreUserAdministration = exported.TargetSystemConfiguration.BackupRestore.RestoreUserAdministration;
                    // Each RefId is resolved to a SafetyAliasDevice in the export. A reference
                    // that does not resolve is reported, and the loop moves on to the next entry.
                    foreach (SafetyAliasDeviceBackupRestoreImpExpObject backupRestoreObject in exported.TargetSystemConfiguration.BackupRestore.RefIds)
                    {
                        SafetyAliasDevice safetyAliasDevice = exported.ResolveRefId(backupRestoreObject.RefId) as SafetyAliasDevice;
                        if (safetyAliasDevice != null)
                        {
                            AliasDeviceImportInfo aliasDeviceImportInfo = mImportInfos.GetImportInfo((AliasDevice)safetyAliasDevice);
                            if (aliasDeviceImportInfo == null)
                            {
                                ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), safetyAliasDevice.AliasName);
                            }
                            // The entry stores the alias device's SdsId from its import info
                            // together with the four CRC transfer flags taken from the export.
                            var backupRestoreEntry = new SafetyAliasDeviceBackupRestoreObject(aliasDeviceImportInfo.SdsId, string.Empty,
                                backupRestoreObject.StoreProjectCrcInSlave, backupRestoreObject.StoreSlaveProjectCrcInMaster,
                                backupRestoreObject.StoreMasterProjectCrcInSlave, backupRestoreObject.ReadProjectCrcFromMaster);
                            hSafetyPlcConfig.SafetyAliasDeviceBackupRestoreObjectList.Add(backupRestoreEntry);
                        }
                        else
                        {
                            ImportMessages.ResolveRefIdFailed(result, backupRestoreObject.RefId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block, including failures from the TwinCAT automation
                // calls, is recorded as critical. Config values assigned before the exception stay
                // in place.
                ImportMessages.CriticalExceptionCaught(result, ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the object id of the module item that matches the given ioPath
        /// </summary>
        private Int32? GetObjectIdFromIoPath(ConversionMessages result, string ioPath, out ITcSmTreeItem treeItem, out XmlDocument treeItemDoc)
        {
            // Returns null when the tree item cannot be found or has no readable ObjectId. Both
            // out values are always assigned and are null when the lookup fails.
            Int32? returnValue = null;

            treeItem = null;
            treeItemDoc = null;
            try
            {
                // Any exception from the lookup or from producing the XML is reported as
                // TreeItemNotFound, and both outputs are reset so callers do not see a partly
                // loaded item.
                treeItem = SysManHierarchy.LookupTreeItem(ioPath);
                if (treeItem != null)
                {
                    treeItemDoc = new XmlDocument();
                    // The tree item's XML description is parsed into a document so that its values
                    // can be read by XPath here and in InitializeTargetSystemConfig.
                    treeItemDoc.LoadXml(treeItem.ProduceXml(true));
                }
            }
            catch
            {
                ImportMessages.TreeItemNotFound(result, ioPath);
                treeItem = null;
                treeItemDoc = null;
            }

            if (treeItemDoc != null)
            {
                Int32 objectId;
                XmlText xmlText = treeItemDoc.SelectSingleNode("//ObjectId/text()") as XmlText;
                // The ObjectId text is parsed by TryParseHexDecValue. A missing node or a parse
                // failure adds a message and returns null, while the out values still hold the
                // tree item and its document.
                if (xmlText != null &&
                    StringUtils.StringParsing.TryParseHexDecValue(xmlText.Value, out objectId))
                {
                    returnValue = objectId;
                }
                else
                {
                    ImportMessages.ImportValueFromTreeItemFailed(result, "//ObjectId/text()");
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Overload for callers that need only the object id; the tree item and its XML are
        /// discarded.
        /// </summary>
        private Int32? GetObjectIdFromIoPath(ConversionMessages result, string ioPath)
        {
            ITcSmTreeItem treeItem;
            XmlDocument treeItemDoc;
            return this.GetObjectIdFromIoPath(result, ioPath, out treeItem, out treeItemDoc);
        }

        /// <summary>
        /// Creates the models for every user FB and then for every TwinSafe group, stopping at the
        /// first failure. User FBs are imported only when the export says they are specified, while
        /// the group collection is iterated directly.
        /// </summary>
        private ConversionMessages InitializeModels(TwinCATExport exported)
        {
            var result = new ConversionMessages();

            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "exported");
            }
            if (result.Failed)
            {
                return result;
            }

            if (exported.ApplicationConfiguration.UserFBsSpecified)
            {
                foreach (UserFB userFb in exported.ApplicationConfiguration.UserFBs)
                {
                    result.AddMessages(this.InitializeModel(userFb));
                    if (result.Failed)
                    {
                        return result;
                    }
                }
            }

            // Imports TwinSafeGroup into own model file, hence next step is to initialize model
            foreach (TwinSafeGroup twinSafeGroup in exported.ApplicationConfiguration.TwinSafeGroups)
            {
                result.AddMessages(this.InitializeModel(twinSafeGroup));
                if (result.Failed)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates an independent model for one TwinSafe group. A new Store is loaded with the core
        /// design surface and the SAL domain models, and the root SafetyApplication is built from
        /// the group's options. The group's contents are then filled in within a single
        /// transaction. A group whose import info already has an ImportedObject is reported as a
        /// duplicate import.
        /// </summary>
        private ConversionMessages InitializeModel(TwinSafeGroup twinSafeGroup)
        {
            var result = new ConversionMessages();

            if (twinSafeGroup == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "twinSafeGroup");
            }
            if (result.Failed)
            {
                return result;
            }

            GroupImportInfo importInfo = mImportInfos.GetImportInfo(twinSafeGroup);
            if (importInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(result, typeof(GroupImportInfo), twinSafeGroup.Name);
                return result;
            }
            if (importInfo.ImportedObject != null)
            {
                ImportMessages.ImportedObjectAlreadySpecified(result, importInfo.ImportedObject.GetType(), twinSafeGroup.Name);
            }
            if (result.Failed)
            {
                return result;
            }

            Store store = null;
            try
            {
                SafetyApplication safetyApplication = null;

                // Each group gets its own Store, so its elements never share a store with another
                // group's model.
                store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
                using (Transaction t = store.TransactionManager.BeginTransaction())
                {
                    var propertyAssignments = new List<PropertyAssignment>();
                    // OrderId is stored as a UInt16 domain property.
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.GroupOrderIdDomainPropertyId, (UInt16)twinSafeGroup.OrderId));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.MapDiagDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.MapDiag));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.MapStateDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.MapState));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.PermamentDeactivationAllowedDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.DeactivationAllowedPermanent));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.TemporaryDeactivationAllowedDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.DeactivationAllowedTemporary));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.PassificationAllowedDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.PassificationAllowed));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.TimeoutPassificationAllowedDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.PassificationTimeOut));
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.VerifyAnalogFBInputsIfStartDomainPropertyId, twinSafeGroup.TwinSafeGroupOptions.VerifyAnalogFBInputsByStartup));
                    // The boolean option is mapped onto the enum: true gives Custom and false
                    // gives Zero.
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.AnalogFBOutputReplacementValuesDomainPropertyId,
                        twinSafeGroup.TwinSafeGroupOptions.AnalogFBOutputCustomReplacementValues ? TsGroupAnalogFbOutputReplaceValues.Custom : TsGroupAnalogFbOutputReplaceValues.Zero));
                    // Notes stay null when the export has no application comment.
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.NotesDomainPropertyId, twinSafeGroup.Application.CommentSpecified ? twinSafeGroup.Application.Comment : null));

                    safetyApplication = new SafetyApplication(store, propertyAssignments.ToArray());
                    // Networks, function blocks and comments are all created inside this one
                    // transaction, so a failure anywhere rolls back the whole group model.
                    result.AddMessages(InitializeModel(twinSafeGroup, safetyApplication));
                    if (result.Failed)
                    {
                        t.Rollback();
                    }
                    else
                    {
                        t.Commit();
                    }
                }
                // The link is set even after a rollback, but the failure branch below clears it
                // again.
                importInfo.ImportedObject = safetyApplication;
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(result, ex);
            }

            // On failure the import info no longer points at the half-built model, and the store
            // that holds it is disposed.
            if (result.Failed)
            {
                importInfo.ImportedObject = null;
                store.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Builds the model for a user FB in the same way as for a group, but with only notes and
        /// an icon colour as root properties and with a unique UserFbId. The model gets its own
        /// Store, and its contents are filled in within one transaction that is rolled back on
        /// failure.
        /// </summary>
        private ConversionMessages InitializeModel(UserFB userFB)
        {
            var result = new ConversionMessages();

            if (userFB == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "userFB");
            }
            if (result.Failed)
            {
                return result;
            }

            UserFbImportInfo importInfo = mImportInfos.GetImportInfo(userFB);
            if (importInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(result, typeof(UserFbImportInfo), userFB.Name);
                return result;
            }
            if (importInfo.ImportedObject != null)
            {
                ImportMessages.ImportedObjectAlreadySpecified(result, importInfo.ImportedObject.GetType(), userFB.Name);
            }
            if (result.Failed)
            {
                return result;
            }

            Store store = null;

            try
            {
                SafetyApplication safetyApplication = null;

                store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
                using (Transaction t = store.TransactionManager.BeginTransaction())
                {
                    var propertyAssignments = new List<PropertyAssignment>();
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.NotesDomainPropertyId, userFB.Application.CommentSpecified ? userFB.Application.Comment : null));
                    // This is the default icon background colour, used when IconColor is missing
                    // or does not parse as an Int32. A parse failure falls back silently, without
                    // a message.
                    Color userFbIconColor = Color.FromArgb(255, 240, 228, 140);
                    Int32 colorNumber = 0;
                    if (userFB.IconColorSpecified &&
                        Int32.TryParse(userFB.IconColor, out colorNumber))
                    {
                        // The number is read as a packed 32-bit ARGB value. For example, "-65536"
                        // is 0xFFFF0000, which gives opaque red.
                        userFbIconColor = Color.FromArgb(colorNumber);
                    }
                    propertyAssignments.Add(new PropertyAssignment(SafetyApplication.UserFbIconBackgroundColorDomainPropertyId, userFbIconColor));

                    safetyApplication = new SafetyApplication(store, propertyAssignments.ToArray());
                    // The UserFbId set at construction is kept unless it is empty or was already
                    // handed out in this import; otherwise a fresh Guid replaces it.
                    safetyApplication.UserFbId = GenerateUniqueId(safetyApplication.UserFbId);
                    result.AddMessages(this.InitializeModel(userFB, safetyApplication));
                    if (result.Failed)
                    {
                        t.Rollback();
                    }
                    else
                    {
                        t.Commit();
                    }
                }
                importInfo.ImportedObject = safetyApplication;
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(result, ex);
            }

            if (result.Failed)
            {
                importInfo.ImportedObject = null;
                store.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Returns an id not yet issued by this importer and records it in mUserFbIds, which is
        /// created on first use. Guid.Empty is first replaced by a new Guid. Example: two calls
        /// with the same id G return G the first time and a new Guid the second time.
        /// </summary>
        internal Guid GenerateUniqueId(Guid id)
        {
            if (mUserFbIds == null)
            {
                mUserFbIds = new List<Guid>();
            }

            if (id == Guid.Empty)
            {
                id = Guid.NewGuid();
            }

            Guid returnValue = id;
            // The loop repeats in case a newly generated Guid is already in the list, so the
            // returned value is never one that was issued before.
            while (mUserFbIds.Contains(returnValue))
            {
                returnValue = Guid.NewGuid();
            }
            mUserFbIds.Add(returnValue);

            return returnValue;
        }

        /// <summary>
        /// Fills a group's SafetyApplication in three passes that must run in order. Networks come
        /// first, so that each function block can find its network's model element. Function blocks
        /// follow, in global OrderId order. Comments come last, because they link to elements that
        /// already exist.
        /// </summary>
        private ConversionMessages InitializeModel(TwinSafeGroup twinSafeGroup, SafetyApplication safetyApplication)
        {
            var result = new ConversionMessages();

            if (twinSafeGroup == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "twinSafeGroup");
            }
            if (safetyApplication == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "safetyApplication");
            }
            if (result.Failed)
            {
                return result;
            }

            // Networks with an OrderId come first in ascending order, followed by those without
            // one in export order. OrderBy is stable, so equal ids keep their export order.
            IEnumerable<Network> networks = twinSafeGroup.Application
                .Where(net => net.OrderIdSpecified)
                .OrderBy(net => net.OrderId);
            networks = networks.Concat(twinSafeGroup.Application.Where(net => !net.OrderIdSpecified));
            foreach (Network network in networks)
            {

                // Each network's model element is created and recorded in its import info before
                // any function block is placed into it.
                result.AddMessages(this.InitializeModel(network, safetyApplication));
                if (result.Failed)
                {
                    return result;
                }
            }

            // The function blocks of all networks are flattened into one sequence. The query is
            // lazy and is re-evaluated by each loop below.
            IEnumerable<FunctionBlockBase> allFbs = networks.SelectMany(fb => fb);
            // Function blocks without an OrderId and OrderIds shared by more than one function
            // block are reported together. Only then does the method check Failed, so one run
            // shows all of these problems.
            foreach (FunctionBlockBase fb in allFbs.Where(fb => !fb.OrderIdSpecified))
            {
                ImportMessages.MissingOrderId(result, fb.GetType(), fb.Name);
            }
            foreach (var orderIdGroup in allFbs.Where(fb => fb.OrderIdSpecified).GroupBy(fb => fb.OrderId))
            {
                if (orderIdGroup.Count() > 1)
                {
                    ImportMessages.OrderIdSpecifiedMultipleTimes(result, typeof(FunctionBlock), orderIdGroup.Key, ((IEnumerable<FunctionBlock>)orderIdGroup).Select(fb => fb.Name));
                }
            }
            if (result.Failed)
            {
                return result;
            }

            // Function blocks are created in ascending OrderId across all networks. Each one is
            // added to the model network that its own network's import info points to.
            foreach (FunctionBlockBase fb in allFbs.Where(fb => fb.OrderIdSpecified).OrderBy(fb => fb.OrderId))
            {
                NetworkImportInfo networkImportInfo = mImportInfos.GetImportInfo(fb.Network);
                result.AddMessages(this.InitializeModel(fb, networkImportInfo.ImportedObject));
                if (result.Failed)
                {
                    return result;
                }
            }

            // Comments are created last so that their links to function blocks and networks can be
            // resolved. A failing comment does not stop the remaining comments.
            if (twinSafeGroup.CommentsSpecified)
            {
                foreach (Comment comment in twinSafeGroup.Comments)
                {
                    result.AddMessages(this.InitializeModel(comment, safetyApplication));
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors the group variant for a user FB. Networks are created in OrderId order followed
        /// by those without an id, function block order ids are checked and then used to create the
        /// blocks in order, and comments are added last.
        /// </summary>
        private ConversionMessages InitializeModel(UserFB userFB, SafetyApplication safetyApplication)
        {
            var result = new ConversionMessages();

            if (userFB == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "userFB");
            }
            if (safetyApplication == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "safetyApplication");
            }
            if (result.Failed)
            {
                return result;
            }

            IEnumerable<Network> networks = userFB.Application
                .Where(net => net.OrderIdSpecified)
                .OrderBy(net => net.OrderId);
            networks = networks.Concat(userFB.Application.Where(net => !net.OrderIdSpecified));
            foreach (Network network in networks)
            {

                result.AddMessages(this.InitializeModel(network, safetyApplication));
                if (result.Failed)
                {
                    return result;
                }
            }

            IEnumerable<FunctionBlockBase> allFbs = networks.SelectMany(fb => fb);
            foreach (FunctionBlockBase fb in allFbs.Where(fb => !fb.OrderIdSpecified))
            {
                ImportMessages.MissingOrderId(result, fb.GetType(), fb.Name);
            }
            foreach (var orderIdGroup in allFbs.Where(fb => fb.OrderIdSpecified).GroupBy(fb => fb.OrderId))
            {
                if (orderIdGroup.Count() > 1)
                {
                    ImportMessages.OrderIdSpecifiedMultipleTimes(result, typeof(FunctionBlock), orderIdGroup.Key, ((IEnumerable<FunctionBlock>)orderIdGroup).Select(fb => fb.Name));
                }
            }
            if (result.Failed)
            {
                return result;
            }

            foreach (FunctionBlockBase fb in allFbs.Where(fb => fb.OrderIdSpecified).OrderBy(fb => fb.OrderId))
            {
                NetworkImportInfo networkImportInfo = mImportInfos.GetImportInfo(fb.Network);
                result.AddMessages(this.InitializeModel(fb, networkImportInfo.ImportedObject));
                if (result.Failed)
                {
                    return result;
                }
            }

            if (userFB.CommentsSpecified)
            {
                foreach (Comment comment in userFB.Comments)
                {
                    result.AddMessages(this.InitializeModel(comment, safetyApplication));
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one model Network to the application's store and to its Networks collection, using
        /// no transaction of its own, so the caller must have one open. The new element is stored
        /// as the network's ImportedObject so that function blocks can later be placed into it.
        /// </summary>
        private ConversionMessages InitializeModel(Network network, SafetyApplication safetyApplication)
        {
            var result = new ConversionMessages();

            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "network");
            }
            if (safetyApplication == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "safetyApplication");
            }
            if (result.Failed)
            {
                return result;
            }

            try
            {
                NetworkImportInfo importInfo = mImportInfos.GetImportInfo(network);
                if (importInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(NetworkImportInfo), network.Name);
                }
                if (result.Failed)
                {
                    return result;
                }

                List<PropertyAssignment> propertyAssignments = new List<PropertyAssignment>();
                if (network.OrderIdSpecified)
                {
                    // The export's OrderId is treated as 1-based and stored 0-based as Int16. For
                    // example, OrderId 3 becomes NetworkOrderId 2.
                    propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, (Int16)(network.OrderId-1)));
                }
                // Both name properties take the name stored in the import info, not network.Name
                // directly.
                propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NameDomainPropertyId, importInfo.Name));
                propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, importInfo.Name));
                propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NotesDomainPropertyId, network.Comment));

                FenteFen.SALDesigner.SafetyApplicationLanguage.Network modelNetwork = new FenteFen.SALDesigner.SafetyApplicationLanguage.Network(safetyApplication.Store, propertyAssignments.ToArray());
                safetyApplication.Networks.Add(modelNetwork);
                importInfo.ImportedObject = modelNetwork;

                return result;
            }
            catch(Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(result, ex);
                return result;
            }
        }

        /// <summary>
        /// Creates a model comment in the application's store and links it to the function blocks
        /// and networks it is assigned to. Each creation step runs in its own transaction. A
        /// comment without text is reported and skipped.
        /// </summary>
        private ConversionMessages InitializeModel(Comment comment, SafetyApplication safetyApplication)
        {
            var result = new ConversionMessages();

            if (!comment.TextSpecified)
            {
                ImportMessages.MissingTextOnComment(result);
                return result;
            }

            var parameters = new PropertyAssignment[] 
            {
                new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.TextDomainPropertyId, comment.Text)
            };

            Store store = safetyApplication.Store;
            FenteFen.SALDesigner.SafetyApplicationLanguage.Comment modelComment = null;

            using (Transaction t = store.TransactionManager.BeginTransaction())
            {
                modelComment = new FenteFen.SALDesigner.SafetyApplicationLanguage.Comment(store, parameters);
                safetyApplication.Comments.Add(modelComment);
                t.Commit();
            }

            if (comment.AssignedComponentsSpecified)
            {
                TwinCATExport twinCatExport = null;
                // The TwinCATExport needed to resolve references is reached through the comment's
                // owner: the TwinSafe group path when there is one, otherwise the user FB path.
                if (comment.Comments.TwinSafeGroup != null)
                {
                    twinCatExport = comment.Comments.TwinSafeGroup.TwinSafeGroups.ApplicationConfiguration.TwinCATExport;
                }
                else
                {
                    twinCatExport = comment.Comments.UserFb.UserFBs.ApplicationConfiguration.TwinCATExport;
                }

                foreach (AssignedComponent assignedComponent in comment.AssignedComponents)
                {
                    // Only referenced function blocks and networks are linked. References that
                    // resolve to any other type are ignored without a message.
                    SerializationIdElement referencedElement = twinCatExport.ResolveRefId(assignedComponent.Id);
                    if (referencedElement is FunctionBlockBase)
                    {
                        FunctionBlockImportInfo importInfo = mImportInfos.GetImportInfo(referencedElement as FunctionBlockBase);
                        // A target that was not imported makes linking impossible. The method
                        // reports this and returns, so the remaining assigned components are not
                        // linked.
                        if (importInfo == null ||
                            importInfo.ImportedObject == null)
                        {
                            ImportMessages.CannotCreateCommentLink(result, comment.Text, typeof(FunctionBlockBase), ((FunctionBlockBase)referencedElement).Name);
                            return result;
                        }
                        // The link is created only if the comment is not already linked to this
                        // function block, so a repeated assignment does not produce two links.
                        if (modelComment.FunctionBlockBases == null ||
                            !modelComment.FunctionBlockBases.Contains(importInfo.ImportedObject))
                        {
                            using (Transaction t = store.TransactionManager.BeginTransaction())
                            {
                                new CommentReferencesFunctionBlockBases(modelComment, importInfo.ImportedObject);
                                t.Commit();
                            }
                        }
                    }
                    else if (referencedElement is Network)
                    {
                        NetworkImportInfo importInfo = mImportInfos.GetImportInfo(referencedElement as Network);
                        if (importInfo == null ||
                            importInfo.ImportedObject == null)
                        {
                            ImportMessages.CannotCreateCommentLink(result, comment.Text, typeof(Network), ((Network)referencedElement).Name);
                            return result;
                        }
                        using (Transaction t = store.TransactionManager.BeginTransaction())
                        {
                            // Creates the relationship from the comment to the imported model
                            // network.
                            new CommentReferencesNetworks(modelComment, importInfo.ImportedObject);
                            t.Commit();
                        }
                    }
                }
            }

            return result;
        }

        #endregion //Methods
    }
}
