/*
 * Converts the designer's alias devices into the exporter's alias-device model, one AliasDevices
 * collection per TwinSAFE group. InitializeAliasDevices walks each group's devices in SdsId order,
 * gives each a group-local key, creates a standard or safety export object, fills it through the
 * matching InitializeAliasDevice overload and records the designer-to-export pairing in
 * mExportInfos.AliasDeviceToExport. Both overloads finish by calling InitializeAliasDeviceIOs,
 * which builds an RxPdo or TxPdo with one PdoItem per exported IO. Export IDs are built by
 * appending suffixes to the parent's Id, so each parent Id must be set before its children are
 * created. Any exception during the group loop is logged to ConversionMessages instead of being
 * thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;
using TcSafetyDesigner = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        #region Private members

        #region Alias Devices

        /// <summary>
        /// Initialize the Alias Device hierarchy.
        /// </summary>
        void InitializeAliasDevices(ConversionMessages messages, TwinSafeGroups groups)
        {
            // One try covers all groups, so an exception in any device, such as the
            // NotImplementedException thrown for an unsupported safety type, stops the loop; the
            // failing group and every later group never get their AliasDevices assigned.
            try
            {
                foreach (var twinSafeGroup in groups)
                {
                    // The group name is the link to the designer model, and the model's folder
                    // node selects which alias devices belong to this group.
                    var safetyApplication = mExportInfos.SafetyDsl.GetModelByGroupName(twinSafeGroup.Name);
                    var safetyFolderNode = mExportInfos.SafetyDsl.GetFolderNodeByModel(safetyApplication);

                    // The counter restarts at 1 for each group, so keys are unique only within a
                    // group; the group Id is prefixed below to make export IDs unique overall.
                    var currentSdsId = 1;
                    var aliasDevices = new AliasDevices(twinSafeGroup);

                    // Keys follow SdsId order, not SdsId values: devices with SdsId 4, 7 and 9
                    // become a1, a2 and a3.
                    foreach (var aliasDevice in mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(safetyFolderNode).OrderBy(a => a.SdsId))
                    {
                        // The post-increment uses the key before advancing, and it also runs for
                        // devices that hit the error branch, so such a device leaves a gap in the
                        // numbering.
                        var aliasDeviceKey = string.Format("a{0}", currentSdsId++);
                        if (aliasDevice is TcSafetyDesigner.StandardAliasDevice)
                        {
                            var standardAliasDevice = new StandardAliasDevice(aliasDevices);
                            // The Id must be set before InitializeAliasDevice runs; for example,
                            // group Id 5 and key a2 give "5_a2".
                            standardAliasDevice.Id = string.Format("{0}_{1}", twinSafeGroup.Id, aliasDeviceKey);
                            aliasDevices.Add(standardAliasDevice);

                            // The as-cast cannot yield null here because the is-check above
                            // already matched.
                            this.InitializeAliasDevice(standardAliasDevice, aliasDevice as TcSafetyDesigner.StandardAliasDevice);
                            // The designer device is stored as the key so later export steps can
                            // find the export object that was created for it.
                            mExportInfos.AliasDeviceToExport.Add(aliasDevice, standardAliasDevice);
                        }
                        else if (aliasDevice is TcSafetyDesigner.SafetyAliasDevice)
                        {
                            var safetyGenericAliasDevice = aliasDevice as TcSafetyDesigner.SafetyAliasDevice;
                            // By default the device from the directory is exported; a
                            // multi-setting configuration may swap in its own copy below.
                            var fsoeAliasDevice = safetyGenericAliasDevice;
                            if (mExportInfos.TargetSystemConfig.IsMultiSetting)
                            {
                                // Matching is by SdsId only; when no device matches, the
                                // directory's device is used.
                                var matchingFsoeAliasDevice = mExportInfos.TargetSystemConfig.SafetyAliasDevices.FirstOrDefault(i => i.SdsId == aliasDevice.SdsId);
                                if (matchingFsoeAliasDevice != null)
                                {
                                    // The Multisetting target system config contains an updated variant of the current alias device, use that one.
                                    fsoeAliasDevice = matchingFsoeAliasDevice;
                                }
                            }
                            var safetyAliasDevice = new SafetyAliasDevice(aliasDevices);
                            // Built the same way as the standard Id; the safety overload later
                            // derives child IDs from it, such as "5_a2_d" and "5_a2_c".
                            safetyAliasDevice.Id = string.Format("{0}_{1}", twinSafeGroup.Id, aliasDeviceKey);
                            aliasDevices.Add(safetyAliasDevice);

                            this.InitializeAliasDevice(safetyAliasDevice, fsoeAliasDevice);
                            // The key is the device that was actually exported, so in
                            // multi-setting mode it is the configuration's copy, not the directory
                            // entry.
                            mExportInfos.AliasDeviceToExport.Add(fsoeAliasDevice, safetyAliasDevice);
                        }
                        else
                        {
                            // Unsupported device kinds are logged and skipped, and the group's
                            // remaining devices are still processed.
                            messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc3XmlExporter_InitializeAliasDevices_AliasDeviceTypeNotImplement);
                        }
                    }

                    // The collection is attached only after every device in the group has been
                    // processed.
                    twinSafeGroup.AliasDevices = aliasDevices;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged first, followed by an info message that gives context
                // for it.
                messages.AddMessage(ConversionMessageKind.Error, ex);
                messages.AddMessage(ConversionMessageKind.Info, ErrorLists.Tc3XmlExporter_InitializeAliasDevices_ErrorInitializeAliasDevice);
            }
        }

        /// <summary>
        /// Initialize a standard alias device.
        /// </summary>
        void InitializeAliasDevice(StandardAliasDevice standardAliasDevice, TcSafetyDesigner.StandardAliasDevice stad)
        {
            // OrderId is the 1-based position in the directory's standard device list; a device
            // missing from that list gets IndexOf of -1, so OrderId becomes 0.
            standardAliasDevice.OrderId = (uint)(stad.AliasDeviceDirectory.StandardAliasDevices.IndexOf(stad) + 1);
            standardAliasDevice.AliasName = stad.Name;

            bool inOutputs = false;
            // Only the first IO is checked, so its direction decides the lookup node and the PDO
            // direction for the whole device; First throws when IOs is empty, and the caller's
            // catch handles that.
            if (stad.IOs.First().Direction == TcSafetyDesigner.IoDirection.In)
            {
                // When this is true, the device is looked up under StandardOutputs and
                // InitializeAliasDeviceIOs builds an input-direction RxPdo.
                inOutputs = true;
            }

            var ioPath = new List<string>();
            // All tree lookups are best effort; any failure only drops the IoPath and does not
            // stop the export.
            try
            {
                // The as-cast gives null for any other configuration type; the dereference on the
                // next line then throws into the catch, so no IoPath is written.
                var targetSystemConfig = stad.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                // A TargetSystemObjectId of 0 or below means there is no tree item to search, so
                // ioPath stays empty.
                if (targetSystemConfig.TargetSystemObjectId > 0)
                {
                    var processImageNodeName = inOutputs ? "StandardOutputs" : "StandardInputs";
                    var processImageAliasName = targetSystemConfig.TargetSystemProcessImage.ProcessImageAliasDeviceName(stad);

                    ITcSmTreeItem pouEntry = null;
                    var targetSystemTreeItem = stad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, targetSystemConfig.TargetSystemObjectId);
                    // AX891x process images hold their PDO tree items directly; other targets find
                    // the PDO node by its name under the target system's tree item.
                    if (targetSystemConfig is TargetSystemConfigAX891x)
                    {
                        var hssTargetSystem = (ProcessImageHSafetyPlcAX891x)targetSystemConfig.TargetSystemProcessImage;
                        pouEntry = inOutputs ? hssTargetSystem.StandardOutputsPdoTreeItem : hssTargetSystem.StandardInputsPdoTreeItem;
                    }
                    else
                    {
                        pouEntry = (targetSystemTreeItem != null) ? targetSystemTreeItem.LookupChild(processImageNodeName) : null;
                    }
                    if (pouEntry != null)
                    {
                        // The process image supplies the name under which this alias device
                        // appears in the PDO node.
                        var aliasDeviceTreeItem = pouEntry.LookupChild(processImageAliasName);
                        if (aliasDeviceTreeItem != null)
                        {
                            var aliasDeviceVariable = aliasDeviceTreeItem as ITcVariable2;
                            if (aliasDeviceVariable != null)
                            {
                                var numberOfLinkedVariables = aliasDeviceVariable.LinkCount;
                                // Each variable linked to the alias device's process-image
                                // variable adds its full PathName, so a device can have several IO
                                // paths.
                                for (int linkedVariableIndex = 0; linkedVariableIndex < numberOfLinkedVariables; linkedVariableIndex++)
                                {
                                    var linkedVariable = aliasDeviceVariable.GetLinkedVariable(linkedVariableIndex);
                                    ioPath.Add(linkedVariable.PathName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Setting ioPath to null throws away any paths collected before the failure, so a
                // partly read path list is never exported.
                ioPath = null;
            }
            // A null list and an empty list are handled the same way: IoPath is left as it was.
            if (ioPath != null && ioPath.Count > 0)
            {
                standardAliasDevice.IoPath.AddRange(ioPath);
            }

            // The standard device's PDO is built in one direction only, as decided by the first IO
            // above.
            this.InitializeAliasDeviceIOs(standardAliasDevice, stad, inOutputs);
        }

        /// <summary>
        /// Initialize a safety alias device.
        /// </summary>
        void InitializeAliasDevice(SafetyAliasDevice safetyAliasDevice, TcSafetyDesigner.SafetyAliasDevice sad)
        {
            // Manual linking is exported as an external device.
            safetyAliasDevice.IsExternal = (sad.LinkingMode == TcSafetyDesigner.LinkingModeEnum.Manual);
            safetyAliasDevice.VendorId = (int)sad.Type.VendorId;

            if (sad.Type.Type == TcSafetyDesigner.AliasDeviceTypeEnum.Esi)
            {
                // Every ESI device gets Type 60, and its SubType is copied unchanged from the
                // designer type.
                safetyAliasDevice.Type = 60;
                safetyAliasDevice.SubType = sad.Type.SubType;

                // An ObjectId of 0 means there is no tree item to read from, so ProductCode and
                // RevisionNo keep their default values.
                if (sad.ObjectId != 0)
                {
                    // In case of offline programming (Vsi based esi) the user cant't select a specific product code or revision no.
                    // TC2 takes the product code and revision number from the XML export of the respective Esi device.
                    // Hence also TC3 also reads the product code and revision number from the XML export instead of from the ESI description.
                    //
                    try
                    {
                        // The XML is produced from the parent of the looked-up tree item, not from
                        // the item itself; a failed lookup throws and lands in the empty catch.
                        var xmlData = sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, (int)sad.ObjectId).Parent.ProduceXml(true);
                        var xmlDocument = new System.Xml.XmlDocument();
                        xmlDocument.LoadXml(xmlData);
                        
                        // Only the first ProductCode element is used; if there is none, InnerXml
                        // on the null result throws, and the empty catch then skips both
                        // ProductCode and RevisionNo.
                        var productCodeNode = (XmlElement)xmlDocument.GetElementsByTagName("ProductCode").Item(0);
                        var productCodeValue = 0;
                        // The text must be a plain integer under invariant culture; any other text
                        // leaves ProductCode unchanged but still lets RevisionNo be read.
                        if (int.TryParse(productCodeNode.InnerXml, NumberStyles.Integer, CultureInfo.InvariantCulture,
                                         out productCodeValue))
                        {
                            safetyAliasDevice.ProductCode = productCodeValue;
                        }

                        var revisionNoNode = (XmlElement)xmlDocument.GetElementsByTagName("RevisionNo").Item(0);
                        // The productCodeValue variable is reused as the output for the revision
                        // number; TryParse overwrites it, so the earlier value cannot leak
                        // through.
                        if (int.TryParse(revisionNoNode.InnerXml, NumberStyles.Integer, CultureInfo.InvariantCulture,
                                         out productCodeValue))
                        {
                            safetyAliasDevice.RevisionNo = productCodeValue;
                        }
                    }
                    catch
                    {
                    }
                }

            }
            else if (sad.Type.Type == TcSafetyDesigner.AliasDeviceTypeEnum.LegacyKL)
            {
                // Only the two listed KL subtypes are supported; any other subtype throws, and the
                // exception ends the group loop in InitializeAliasDevices.
                switch ((TcSafetyDesigner.LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType)sad.Type.SubType)
                {
                    case TcSafetyDesigner.LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType.KL1904:
                        safetyAliasDevice.Type = 6;
                        safetyAliasDevice.SubType = 1904;
                        break;
                    case TcSafetyDesigner.LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType.KL2904:
                        safetyAliasDevice.Type = 6;
                        safetyAliasDevice.SubType = 2904;
                        break;
                    default:
                        throw new NotImplementedException(((TcSafetyDesigner.LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType)sad.Type.SubType).ToString());
                }
            }
            else if (sad.Type.Type == TcSafetyDesigner.AliasDeviceTypeEnum.CustomFSoE)
            {
                // CustomFSoE and PROFIsafe devices both export Type 0 and SubType 0 and are told
                // apart by other fields.
                safetyAliasDevice.Type = 0;
                safetyAliasDevice.SubType = 0;
            }
            else if (sad.Type.Type == TcSafetyDesigner.AliasDeviceTypeEnum.PROFIsafe)
            {
                safetyAliasDevice.Type = 0;
                safetyAliasDevice.SubType = 0;
            }
            else
            {
                // Any other device type throws here, before any connection settings are written.
                throw new NotImplementedException(sad.Type.Type.ToString());
            }

            // There is no default case, so a mode not listed below leaves ConnectionType at
            // whatever value the SafetyAliasDevice constructor set.
            switch (sad.ConnectionTypeAndMode)
            {
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.FSoE_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.FSoEMaster; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.FSoE_slave: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.FSoESlave; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.PROFIsafe_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeMaster; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.PROFIsafe_slave: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeSlave; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc2_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc2master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc1_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc1master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCustomCrcMaster; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc3_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc3master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc4_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc4master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc5_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc5master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc6_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc6master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc7_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc7master; break;
                case TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCrc8_master: safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc8master; break;
            }
            // This check must stay after the switch: Local linking overrides whatever connection
            // type the mode produced.
            if (sad.LinkingMode == TcSafetyDesigner.LinkingModeEnum.Local)
            {
                safetyAliasDevice.ConnectionType = SafetyAliasDevice.ConnectionTypeEnum.Local;
            }
            if (sad is TcSafetyDesigner.CustomFsoeAliasDevice)
            {
                var customFsoeAliasDevice = sad as TcSafetyDesigner.CustomFsoeAliasDevice;
                var boilerplate = (SafetyApplicationLanguagePackage)customFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.Package;
                // The logic type comes from the package's template settings, looked up by the
                // device's Tc2ConnectionType.
                safetyAliasDevice.LogicType = boilerplate.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes[customFsoeAliasDevice.Tc2ConnectionType];
                safetyAliasDevice.CustomFsoeConnectionGuid = customFsoeAliasDevice.CustomFsoeConnectionGuid;
            }
            // A custom CRC is exported only when both conditions hold; a custom-CRC mode on a
            // device that is not an FsoeAliasDevice exports no polynomial.
            if ((sad.ConnectionTypeAndMode == TcSafetyDesigner.ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master) && (sad is TcSafetyDesigner.FsoeAliasDevice))
            {
                safetyAliasDevice.CustomCrc = ((TcSafetyDesigner.FsoeAliasDevice)sad).CustomGeneratorPolynomial;
            }

            safetyAliasDevice.AliasName = sad.Name;
            var ioPath = this.GetIoPath(safetyAliasDevice, sad);
            // An empty or null path leaves IoPath at its previous value.
            if (!string.IsNullOrEmpty(ioPath))
            {
                safetyAliasDevice.IoPath = ioPath;
            }

            safetyAliasDevice.ConnectionId = (uint)sad.ConnectionId;
            safetyAliasDevice.SafeAddress = (int)sad.SafeAddress;
            // The child objects take their Id from the parent's Id, so this depends on the Id set
            // in InitializeAliasDevices before this call.
            safetyAliasDevice.DynPortionSafeAddress = new SafetyAliasDeviceDynPortionSafeAddress(safetyAliasDevice);
            safetyAliasDevice.DynPortionSafeAddress.Id = string.Format("{0}_{1}", safetyAliasDevice.Id, "d");
            safetyAliasDevice.Watchdog = (ushort)sad.Watchdog;

            // Safety parameters are set after addresses and watchdog and before the PDOs are
            // built.
            this.SetSafetyParameters(safetyAliasDevice, sad);

            // An input-direction RxPdo is built only if the PC-receives bit size can be determined
            // and is above 0; otherwise no input PDO is added.
            if (sad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcReceives) && (sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcReceives) > 0))
            {
                this.InitializeAliasDeviceIOs(safetyAliasDevice, sad, true);
            }
            // The same rule applies to the PC-sends size, which decides whether an
            // output-direction TxPdo is built.
            if (sad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcSends) && (sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcSends) > 0))
            {
                this.InitializeAliasDeviceIOs(safetyAliasDevice, sad, false);
            }
            // Internal IOs are exported separately for each direction, and only when that
            // direction has at least one entry.
            if (sad.InternalIOs.Count(iio => iio.Direction == TcSafetyDesigner.IoDirection.In) > 0)
            {
                this.InitializeSafetyAliasDeviceInternalIOs(safetyAliasDevice, sad, true);
            }
            if (sad.InternalIOs.Count(iio => iio.Direction == TcSafetyDesigner.IoDirection.Out) > 0)
            {
                this.InitializeSafetyAliasDeviceInternalIOs(safetyAliasDevice, sad, false);
            }
            // The ComErrAck child gets its Id from the parent's Id plus "_c".
            safetyAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck(safetyAliasDevice);
            safetyAliasDevice.ComErrAck.Id = string.Format("{0}_{1}", safetyAliasDevice.Id, "c");
            safetyAliasDevice.ModuleFaultAsComErr = sad.ModuleFaultIsComErr;
            safetyAliasDevice.MapState = sad.MapState;
            safetyAliasDevice.MapDiag = sad.MapDiag;
            safetyAliasDevice.MapInputs = sad.MapInputs;
            safetyAliasDevice.MapOutputs = sad.MapOutputs;
            safetyAliasDevice.IncrementalDownloadEnabled = sad.IncrementalDownloadEnabled;
        }

        /// <summary>
        /// Adds at most one PDO per call, in the requested direction. Returns without adding
        /// anything when no IO in that direction has a channel, so no empty PDO is created.
        /// </summary>
        void InitializeAliasDeviceIOs(AliasDevice aliasDevice, TcSafetyDesigner.AliasDevice ad, bool inInputDirection)
        {
            var ioDirection = TcSafetyDesigner.IoDirection.In;
            if (!inInputDirection)
            {
                ioDirection = TcSafetyDesigner.IoDirection.Out;
            }
            if (ad.IOs.Where(ios => (ios.Direction == ioDirection) && (ios.Channel != null)).Count() == 0)
            {
                return;
            }

            // An input direction produces an RxPdo and an output direction a TxPdo; the PDO is
            // added to the device before its entries are filled in.
            Pdo pdo = null;
            if (inInputDirection)
            {
                var rxPdo = new RxPdo(aliasDevice);
                aliasDevice.Add(rxPdo);
                pdo = rxPdo;
            }
            else
            {
                var txPdo = new TxPdo(aliasDevice);
                aliasDevice.Add(txPdo);
                pdo = txPdo;
            }

            // The PDO's total BitSize comes from the device data type, using the standard input or
            // output target for standard devices and the PC-receives or PC-sends target for safety
            // devices; when no size can be determined, BitSize keeps its default.
            if (ad is TcSafetyDesigner.StandardAliasDevice)
            {
                if (inInputDirection && ad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.StandardInput))
                {
                    pdo.BitSize = (int)ad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.StandardInput);
                }
                else if (!inInputDirection && ad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.StandardOutput))
                {
                    pdo.BitSize = (int)ad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.StandardOutput);
                }
            }
            else if (ad is TcSafetyDesigner.SafetyAliasDevice)
            {
                if (inInputDirection && ad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcReceives))
                {
                    pdo.BitSize = (int)ad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcReceives);
                }
                else if (!inInputDirection && ad.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcSends))
                {
                    pdo.BitSize = (int)ad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PcSends);
                }
            }

            // Entry numbering starts at 1 for each PDO and advances only for entries that are
            // exported, so entry Ids have no gaps, for example "5_a2_i1", "5_a2_i2".
            var currentItemId = 1;
            // The filter drops IOs with no channel, ProtocolData or Unknown safety type, or a
            // blank data type, so fewer entries may be exported than the device has IOs.
            foreach (var aliasDeviceIO in ad.IOs.Where(ios => (ios.Direction == ioDirection) && (ios.Channel != null) && (ios.SafetyType != TcSafetyDesigner.IoSafetyType.ProtocolData) && (ios.SafetyType != TcSafetyDesigner.IoSafetyType.Unknown) && (!string.IsNullOrWhiteSpace(ios.DataType))))
            {
                var pdoEntry = new PdoItem(pdo);
                var pdoKey = string.Empty;
                // Because of the filter, this direction always equals the requested one, so input
                // calls produce i keys and output calls produce o keys.
                if (aliasDeviceIO.Direction == TcSafetyDesigner.IoDirection.In)
                {
                    pdoKey = string.Format("i{0}", currentItemId);
                }
                else
                {
                    pdoKey = string.Format("o{0}", currentItemId);
                }
                pdoEntry.Id = string.Format("{0}_{1}", aliasDevice.Id, pdoKey);
                pdoEntry.Name = aliasDeviceIO.Name;

                // Data type names are matched exactly; any name not listed leaves the entry's Type
                // at its default value.
                switch (aliasDeviceIO.DataType)
                {
                    case "BIT": pdoEntry.Type = TypeEnum.BIT; break;
                    case "BYTE": pdoEntry.Type = TypeEnum.BYTE; break;
                    case "USINT": pdoEntry.Type = TypeEnum.USINT; break;
                    case "INT": pdoEntry.Type = TypeEnum.INT; break;
                    case "UINT": pdoEntry.Type = TypeEnum.UINT; break;
                    case "DINT": pdoEntry.Type = TypeEnum.DINT; break;
                    case "UDINT": pdoEntry.Type = TypeEnum.UDINT; break;
                }

                // The entry's offset comes from the IO's BitOffsMessage value.
                pdoEntry.BitOffs = aliasDeviceIO.BitOffsMessage;
                pdoEntry.BitSize = aliasDeviceIO.BitSize;
                pdoEntry.IsSafeTimer = aliasDeviceIO.IsSafeTimer;
                
                if (aliasDeviceIO is TcSafetyDesigner.EsiFsoeAliasDeviceIO)
                {
                    var figure = aliasDeviceIO as TcSafetyDesigner.EsiFsoeAliasDeviceIO;
                    // An Index of 0 is treated as no object-dictionary entry, so Index and
                    // SubIndex are both left unset.
                    if (figure.Index != 0)
                    {
                        pdoEntry.Index = figure.Index;
                        pdoEntry.SubIndex = figure.SubIndex;
                    }
                }
                pdo.Add(pdoEntry);
                ++currentItemId;
            }
        }
        #endregion

        #endregion
    }
}
