/*
 * Turns one imported XML alias-device record into a configured alias device taken from the
 * package's prototype directory, and reports problems as conversion messages.
 * InitializeAliasDevice checks the record and derives an AliasDeviceType from Type, SubType,
 * VendorId and ConnectionType. It then checks that the type is supported and fetches the record's
 * import-info object, which receives the type and the created device. It copies the connection
 * settings, address, watchdog and flag fields, calls AppendMappingInfos to link the device to the
 * System Manager tree item named by IoPath, imports the ordered safety parameters and hands over
 * to InitializeAliasDeviceIOs. Early stages return at the first failed check, while the later
 * field copies only add messages and carry on.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using TCatSysManagerLib;

    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Builds the designer-side alias device for one XML record and records every problem in
        /// the returned messages, except an unmapped ConnectionType, which throws
        /// NotImplementedException.
        /// </summary>
        private ConversionMessages InitializeAliasDevice(SafetyAliasDevice aliasDevice)
        {
            var result = new ConversionMessages();

            // The null, Type and SubType checks all run before the first return, so several
            // problems are reported together; the aliasDevice != null guards keep the later checks
            // from dereferencing a null record.
            if (aliasDevice == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "aliasDevice");
            }

            if (aliasDevice != null && !aliasDevice.TypeSpecified)
            {
                ImportMessages.MissingNonOptionalElement(result, "Type");
            }

            if (aliasDevice != null && !aliasDevice.SubTypeSpecified)
            {
                ImportMessages.MissingNonOptionalElement(result, "SubType");
            }

            // Returns when the checks above marked the result failed; the switch below
            // dereferences aliasDevice.
            if (result.Failed)
            {
                return result;
            }

            // Stays null when no case below matches, and that case is reported after the switch.
            AliasDeviceType aliasDeviceType = null;

            switch (aliasDevice.Type)
            {
                // Type 0 depends on ConnectionType: FSoE master or slave gives CustomFSoE,
                // PROFIsafe master or slave gives PROFIsafe, both with protocol and vendor 0. Any
                // other connection type, or none at all, leaves the type null.
                case 0:
                    if (aliasDevice.ConnectionTypeSpecified)
                    {
                        switch (aliasDevice.ConnectionType)
                        {
                            case SafetyAliasDevice.ConnectionTypeEnum.FSoEMaster:
                            case SafetyAliasDevice.ConnectionTypeEnum.FSoESlave:
                                aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0);
                                break;

                            case SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeMaster:
                            case SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeSlave:
                                aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.PROFIsafe, 0, 0);
                                break;
                        }
                    }
                    break;

                // Type 6 maps SubType to a protocol number. For example, SubType 2904 with
                // VendorId 2 becomes LegacyKL with protocol 29 and vendor 2. Any other SubType
                // keeps protocol 0 and ends the case with no type.
                case 6:
                    {
                        int deviceProtocol = 0;
                        switch (aliasDevice.SubType)
                        {
                            case 1904:
                                deviceProtocol = 19;
                                break;
                            case 2904:
                                deviceProtocol = 29;
                                break;
                        }

                        if (deviceProtocol == 0 /* no valid connection type determined */)
                        {
                            // This break leaves the switch, so aliasDeviceType stays null.
                            break;
                        }

                        aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, deviceProtocol, (uint)aliasDevice.VendorId);
                    }
                    break;

                // Type 60 passes SubType through unchanged as the Esi protocol, together with the
                // vendor id; it is not range-checked here, so an unknown value surfaces in the
                // IsSupported check.
                case 60:
                    aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.Esi, aliasDevice.SubType, (uint)aliasDevice.VendorId);
                    break;

                default:
                    break;
            }

            // Reports the raw vendor, type and subtype, so the unmatched combination is visible in
            // the message.
            if (null == aliasDeviceType)
            {
                ImportMessages.GettingSafetyAliasDeviceTypeFailed(result, aliasDevice.VendorId, aliasDevice.Type, aliasDevice.SubType);
            }

            if (result.Failed)
            {
                return result;
            }

            // check if supported
            if (!Package.AliasDevicePrototypeDirectory.IsSupported(aliasDeviceType))
            {
                ImportMessages.SafetyAliasDeviceNotSupported(result, aliasDeviceType);
            }

            if (result.Failed)
            {
                return result;
            }

            // Fetches the import-info object registered for this record. Its SdsId and
            // RelativePath are used below, and it receives the derived type and the created
            // device.
            var importInfo = this.mImportInfos.GetImportInfo((AliasDevice)aliasDevice);
            if (importInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), aliasDevice.AliasName);
            }

            if (result.Failed)
            {
                return result;
            }

            // The type is stored before the prototype is created, so the import info holds it even
            // when creation fails below.
            importInfo.AliasDeviceType = aliasDeviceType;
            var abstractAliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(aliasDeviceType);
            // The prototype must be the designer's SafetyAliasDevice class, which is fully
            // qualified because the XML record class has the same short name. A prototype of any
            // other kind is reported as a creation failure.
            var safetyAliasDevice = abstractAliasDevice as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;

            if (safetyAliasDevice == null)
            {
                ImportMessages.AliasDeviceCreationFailed(result, aliasDeviceType);
            }

            if (result.Failed)
            {
                return result;
            }

            // Gives the new device the record's SdsId and stores it on the import info, so later
            // lookups through the import info reach this object.
            abstractAliasDevice.SetSdsId(importInfo.SdsId);
            importInfo.ImportedObject = abstractAliasDevice;

            // Each ConnectionType value maps one-to-one onto ConnectionTypeAndMode. Local sets
            // LinkingMode instead and leaves ConnectionTypeAndMode as the prototype had it. A
            // value not listed throws rather than adding a message.
            if (aliasDevice.ConnectionTypeSpecified)
            {
                var connectionType = aliasDevice.ConnectionType;

                switch (connectionType)
                {
                    case SafetyAliasDevice.ConnectionTypeEnum.FSoEMaster:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.FSoESlave:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_slave;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc1master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc1_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc2master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc2_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc3master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc3_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc4master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc4_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc5master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc5_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc6master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc6_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc7master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc7_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCrc8master:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCrc8_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.TwinSafeScCustomCrcMaster:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeMaster:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.PROFIsafe_master;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.PROFIsafeSlave:
                        safetyAliasDevice.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.PROFIsafe_slave;
                        break;

                    case SafetyAliasDevice.ConnectionTypeEnum.Local:
                        safetyAliasDevice.LinkingMode = LinkingModeEnum.Local;
                        break;

                    default:
                        throw new NotImplementedException(aliasDevice.ConnectionType.ToString());
                }
            }

            // handle LogicType (if there is any)
            if (aliasDevice.LogicTypeSpecified && safetyAliasDevice is CustomFsoeAliasDevice)
            {
                // LogicType is compared with the values of Tc2AndLogicConnectionTypes, and the key
                // of the first equal value becomes the device's Tc2ConnectionType.
                var customFsoe = safetyAliasDevice as CustomFsoeAliasDevice;
                var checkIt = Package.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes.FirstOrDefault(p => p.Value.CompareTo(aliasDevice.LogicType) == 0);
                // When nothing matches, FirstOrDefault returns the default pair, whose null Value
                // leads to the failure message. This failure does not stop the method at this
                // point.
                if (checkIt.Value != null)
                {
                    customFsoe.Tc2ConnectionType = checkIt.Key;
                }
                else
                {
                    ImportMessages.CustomFsoeAliasDeviceLogicTypeFailed(result, customFsoe.Name);
                }
            }

            // The custom polynomial is applied only to ESI FSoE devices whose mode was set to the
            // custom-CRC master by the switch above; the ushort cast keeps the low 16 bits.
            if (safetyAliasDevice.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master
                && safetyAliasDevice is EsiFsoeAliasDevice && aliasDevice.CustomCrcSpecified)
            {
                (safetyAliasDevice as EsiFsoeAliasDevice).CustomGeneratorPolynomial = (ushort)aliasDevice.CustomCrc;
            }

            // ConnectionId, SafeAddress and Watchdog are required. A missing value adds a message,
            // but the remaining fields are still applied.
            if (aliasDevice.ConnectionIdSpecified)
            {
                safetyAliasDevice.ConnectionId = (int)aliasDevice.ConnectionId;
            }
            else
            {
                ImportMessages.MissingNonOptionalElement(result, "ConnectionId");
            }

            // Only CustomFSoE devices get a mapping to the connection GUID; the type check keeps
            // the cast to CustomFsoeAliasDevice aimed at that kind of device.
            if (safetyAliasDevice.Type.Type == AliasDeviceTypeEnum.CustomFSoE && aliasDevice.CustomFsoeConnectionGuidSpecified)
            {
                (safetyAliasDevice as CustomFsoeAliasDevice).CreateMappingTo((Guid)aliasDevice.CustomFsoeConnectionGuid);
            }

            if (aliasDevice.SafeAddressSpecified)
            {
                safetyAliasDevice.SafeAddress = (uint)aliasDevice.SafeAddress;
            }
            else
            {
                ImportMessages.MissingNonOptionalElement(result, "SafeAddress");
            }

            if (aliasDevice.WatchdogSpecified)
            {
                safetyAliasDevice.Watchdog = aliasDevice.Watchdog;
            }
            else
            {
                ImportMessages.MissingNonOptionalElement(result, "Watchdog");
            }

            // These flags are optional; when one is not specified, the prototype's value stays.
            if (aliasDevice.ModuleFaultAsComErrSpecified)
            {
                safetyAliasDevice.ModuleFaultIsComErr = aliasDevice.ModuleFaultAsComErr;
            }

            if (aliasDevice.MapStateSpecified)
            {
                safetyAliasDevice.MapState = aliasDevice.MapState;
            }

            if (aliasDevice.MapDiagSpecified)
            {
                safetyAliasDevice.MapDiag = aliasDevice.MapDiag;
            }

            if (aliasDevice.MapInputsSpecified)
            {
                safetyAliasDevice.MapInputs = aliasDevice.MapInputs;
            }

            if (aliasDevice.MapOutputsSpecified)
            {
                safetyAliasDevice.MapOutputs = aliasDevice.MapOutputs;
            }

            if (aliasDevice.IncrementalDownloadEnabledSpecified)
            {
                safetyAliasDevice.IncrementalDownloadEnabled = aliasDevice.IncrementalDownloadEnabled;
            }

            // Mapping messages are merged into the result but do not end the method here.
            result.AddMessages(AppendMappingInfos(aliasDevice, safetyAliasDevice));

            // parameters (optional)
            if (aliasDevice.SafetyParametersSpecified)
            {
                // Parameters with an OrderId come first, sorted by it, followed by the others in
                // document order, and only their Data strings are kept. For example, A (no id), B
                // (2) and C (1) yield C, B, A. The query is lazy and runs again each time it is
                // enumerated.
                IEnumerable<string> parameterCollection =
                    aliasDevice.SafetyParameters.Where(p => p.OrderIdSpecified)
                               .OrderBy(p => p.OrderId)
                               .Concat(aliasDevice.SafetyParameters.Where(p => !p.OrderIdSpecified))
                               .Select(p => p.Data);

                bool success = false;
                // CanImportParameters gates ImportParameters. Either one returning false yields
                // the same failure message, which names the import info's relative path.
                if (safetyAliasDevice.CanImportParameters(parameterCollection))
                {
                    success = safetyAliasDevice.ImportParameters(parameterCollection);
                }

                if (!success)
                {
                    ImportMessages.ImportSafeParametersFailed(result, importInfo.RelativePath);
                }

                // This tests the whole result, so failures recorded earlier, such as missing
                // required fields, LogicType or mapping, also end the method here. It does so only
                // when parameters were specified, and InitializeAliasDeviceIOs is then skipped.
                if (result.Failed)
                {
                    return result;
                }
            }

            // IO initialization runs last, after the device's type, connection settings and
            // parameters are in place.
            result.AddMessages(InitializeAliasDeviceIOs(aliasDevice, safetyAliasDevice));
            return result;
        }

        /// <summary>
        /// Links the designer device to the System Manager tree item at IoPath by passing that
        /// item's XML to CreateMappingTo. A record without IoPath yields an empty result.
        /// </summary>
        private ConversionMessages AppendMappingInfos(SafetyAliasDevice safetyAliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice safetyAlias)
        {
            ConversionMessages result = new ConversionMessages();

            if (safetyAliasDevice.IoPathSpecified)
            {
                ITcSmTreeItem treeItem = null;
                // A lookup that throws is treated the same as a missing item and reported as
                // TreeItemNotFound.
                try
                {
                    treeItem = SysManHierarchy.LookupTreeItem(safetyAliasDevice.IoPath);
                }
                catch
                {
                    treeItem = null;
                }

                if (treeItem != null)
                {
                    bool success = false;
                    // An exception from ProduceXml or CreateMappingTo counts as a failed mapping,
                    // and the message names both the alias and the path.
                    try
                    {
                        string treeItemXmlString = treeItem.ProduceXml(true);
                        success = safetyAlias.CreateMappingTo(treeItemXmlString);
                    }
                    catch
                    {
                        success = false;
                    }

                    if (!success)
                    {
                        ImportMessages.SafetyAliasDeviceMappingFailed(result, safetyAliasDevice.AliasName,
                                                                      safetyAliasDevice.IoPath);
                    }
                }
                else
                {
                    ImportMessages.TreeItemNotFound(result, safetyAliasDevice.IoPath);
                }
            }

            return result;
        }
    }
}
