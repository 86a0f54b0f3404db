/*
 * Builds the local safety alias device for the safe motion project and fills in its per-channel
 * parameters. A prototype is fetched from the package's prototype directory by ESI product code,
 * registered under the target .sds file name, given an SDS id and linked locally. Then each
 * channel that has encoder feedback and an actuating function other than STO_SS1 gets its setup
 * object id set to 1 and its acknowledgement object id set to 2. Most flavours also get the
 * feedback parameter CRC. A parameter is located either by channel and profile meaning flag or,
 * for two flavours, by a computed index and subindex. Any flavour not listed throws
 * NotImplementedException.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        /// <summary>
        /// Must run before code that reads mLocalSafetyAliasDevice, because only this method
        /// assigns it.
        /// </summary>
        private void InitLocalSafetyAliasDevice()
        {
            int productCode = mDeviceModel.ModuleIdent;
            // The type key takes its product code from the device model's module ident, so the
            // prototype found matches the selected module.
            var aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.Esi, productCode, 2);
            EsiFsoeAliasDevice localSafetyAliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(aliasDeviceType) as EsiFsoeAliasDevice;
            var targetFileName = string.Format(Resources.SafeMotionWizard_TargetSystemFileName, ".sds");
            mAliasDevices.Add(localSafetyAliasDevice, targetFileName);
            // The id is read after the Add, so it counts this device too: if the dictionary was
            // empty, the id becomes 1.
            localSafetyAliasDevice.SetSdsId(mAliasDevices.Count);
            mLocalSafetyAliasDevice = localSafetyAliasDevice;
            localSafetyAliasDevice.LinkingMode = LinkingModeEnum.Local;

            foreach (var channel in mDeviceModel.Channels)
            {
                // Feedback counts only if it exists and its encoder type is not None.
                bool isFeedbackSelected = channel.Feedback != null && channel.Feedback.SafeEncoderType != SafeEncoderType.None;
                // STO_SS1 is excluded, so a channel whose only selected function is STO_SS1 keeps
                // its parameters unchanged.
                bool isActuatingFunctionSelected = channel.SafetyFunctions.Any(s => s.IsSelected && "STO_SS1" != s.FunctionName);
                if (isFeedbackSelected && isActuatingFunctionSelected)
                {
                    // Set setup ObjId to 1
                    var setupObjectTypeItem = default(ObjectTypeItem);
                    // The flavour picks the lookup method; all three switches must list the same
                    // flavours, or one step would throw after earlier steps had already written
                    // values.
                    switch (channel.ProjectGenerationFlavour)
                    {
                        case 1581785:
                        case 1581786:
                        case 6815856:
                        case 6815857:
                        case 6815858:
                        case 6815859:
                        case 6881392:
                        case 6881393:
                        case 6881394:
                        case 6881395:
                        case 6946928:
                        case 6946929:
                            // These flavours find the parameter by channel number and its
                            // profile-defined meaning instead of a fixed address.
                            setupObjectTypeItem = localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Channel == channel.ChannelIndex && x.EsiProfileDefinedMeaningFlag == EsiProfileDefinedMeaningFlag.SetupObjId);
                            break;
                        case 6750320:
                        case 6750321:
                            var focsChannelInterfaceSetupObjTypeEntryStructSize = 0x280;
                            // Each channel's interface block is 0x280 apart, so channel 0 uses
                            // index 0xC130 and channel 1 uses 0xC3B0, both at subindex 2.
                            var focsIndex = 0xC130 + (channel.ChannelIndex * focsChannelInterfaceSetupObjTypeEntryStructSize);
                            var focsSubIndex = 2;
                            setupObjectTypeItem = localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Index == (UInt32)focsIndex && x.SubIndex == (Byte)focsSubIndex);
                            break;
                        default:
                            throw (new NotImplementedException(String.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour)));
                    }
                    // The setup object id is always written as 1, and the acknowledgement object
                    // id below as 2.
                    setupObjectTypeItem.SetData(1);
                    var acknoledgemnetObjectTypeItem = default(ObjectTypeItem);
                    switch (channel.ProjectGenerationFlavour)
                    {
                        case 1581785:
                        case 1581786:
                        case 6815856:
                        case 6815857:
                        case 6815858:
                        case 6815859:
                        case 6881392:
                        case 6881393:
                        case 6881394:
                        case 6881395:
                        case 6946928:
                        case 6946929:
                            acknoledgemnetObjectTypeItem = localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Channel == channel.ChannelIndex && x.EsiProfileDefinedMeaningFlag == EsiProfileDefinedMeaningFlag.AcknolegeObjId);
                            break;
                        case 6750320:
                        case 6750321:
                            var focsChannelInterfaceAckObjTypeEntryStructSize = 0x280;
                            // The same 0x280 stride applies from base 0xC140: channel 1 gives
                            // 0xC3C0, subindex 5.
                            var focsIndex = 0xC140 + (channel.ChannelIndex * focsChannelInterfaceAckObjTypeEntryStructSize);
                            var focsSubIndex = 5;
                            acknoledgemnetObjectTypeItem = localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Index == (UInt32)focsIndex && x.SubIndex == (Byte)focsSubIndex);
                            break;
                        default:
                            throw (new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour)));
                    }
                    acknoledgemnetObjectTypeItem.SetData(2);
                    // Set FSoE Param CRC to CRC of selected encoder
                    switch (channel.ProjectGenerationFlavour)
                    {
                        // These four flavours leave the FSoE parameter CRC as the prototype has
                        // it.
                        case 6815858:
                        case 6815859:
                        case 6881394:
                        case 6881395:
                            break;
                        case 1581785:
                        case 1581786:
                        case 6815856:
                        case 6815857:
                        case 6881392:
                        case 6881393:
                        case 6946928:
                        case 6946929:
                            // The CRC is cast to int before it is written.
                            localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Channel == channel.ChannelIndex && x.EsiProfileDefinedMeaningFlag == EsiProfileDefinedMeaningFlag.FsoeParameterCrc).SetData((int)channel.Feedback.FeedbackParameterCrc);
                            break;
                        case 6750320:
                        case 6750321:
                            var focsChannelInterfaceFsoeCrcObjTypeEntryStructSize = 0x280;
                            // From base 0xC240 with the same stride, channel 1 gives 0xC4C0,
                            // subindex 27.
                            var focsIndex = 0xC240 + (channel.ChannelIndex * focsChannelInterfaceFsoeCrcObjTypeEntryStructSize);
                            var focsSubIndex = 27;
                            localSafetyAliasDevice.InternalSafetyUserParameters.FirstOrDefault(x => x.Index == (UInt32)focsIndex && x.SubIndex == (Byte)focsSubIndex).SetData((int)channel.Feedback.FeedbackParameterCrc);
                            break;
                        default:
                            throw (new NotImplementedException(String.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour)));
                    }
                }
            }
        }
    }
}
