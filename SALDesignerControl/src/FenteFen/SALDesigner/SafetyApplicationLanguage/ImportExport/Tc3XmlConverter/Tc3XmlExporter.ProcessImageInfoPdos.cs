/*
 * Builds the bit-addressed process image of an EL6900 target as a list of PDOs. The PDOs hold
 * items for safety and standard alias devices, function block diagnostics, connection, group and
 * device info. InitializeProcessImageEL6900 creates ten PDOs with fixed OrderIds and names and
 * passes each to a helper. Each helper clears the PDO's BitSize, appends one item per source
 * object at the running offset, grows BitSize, and adds the PDO to processImage.Pdos. Input-side
 * PDOs share the txOffset counter and output-side PDOs share rxOffset, both passed by ref, so the
 * order of calls fixes where each PDO starts. Every item is matched by Id or OrderId to an entry
 * of the TwinSAFE groups already present in processImage.TwinCATExport.ApplicationConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TwinCAT.Ads;
using Privalix.SALDesigner.TC3CustomCode;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using AliasDeviceHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using UserFbLibraryHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Tc3Exporter
    /// </summary>
    internal partial class Tc3XmlExporter
        : ISafetyProjectExporter
    {
        /// <summary>
        /// Initializes the safety alias device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="safetyAliasRxPdo">The safety alias rx pdo.</param>
        /// <param name="rxOffset">The rx offset.</param>
        private void InitializeSafetyAliasDeviceProcessImage(ConversionMessages messages,
                                                             TargetSystemProcessImage processImage,
                                                             List<AliasDeviceHandling.SafetyAliasDevice> aliasDevicesList,
                                                             TargetSystemProcessImageRxPdo safetyAliasRxPdo,
                                                             ref int rxOffset)
        {
            // BitSize is rebuilt from zero as the sum of the sizes of the items appended below.
            safetyAliasRxPdo.BitSize = 0;

            // One item per device, in list order, packed back to back: unlike the standard alias
            // PDOs, there is no byte alignment per item and no rounding of the total.
            foreach (AliasDeviceHandling.SafetyAliasDevice sad in aliasDevicesList)
            {
                // The index is the 1-based position of this device among its group's alias devices
                // sorted by SdsId; e.g. devices with SdsIds 5, 2 and 9 give the one with SdsId 9
                // index 3. A device missing from that list gets IndexOf -1, so index 0.
                int index = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(sad.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(sad) + 1;

                SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(sad.GroupNode);

                // The exported group is the one whose application OrderId equals the model's
                // GroupOrderId; First throws InvalidOperationException when none matches.
                TwinSafeGroup tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(g => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                // The exported alias device Id is the group Id followed by "_a" and the index,
                // e.g. group Id G and index 3 give "G_a3"; the cast requires that entry to be a
                // safety alias device.
                SafetyAliasDevice tcSad = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + index.ToString());

                // The item is created at the current offset, and both the shared offset and the
                // PDO size then grow by its BitSize.
                TargetSystemProcessImagePdoItem pdoItem = CreateSafePdoItem(safetyAliasRxPdo, sad, rxOffset, tcSad);
                safetyAliasRxPdo.Elements.Add(pdoItem);
                rxOffset += pdoItem.BitSize;
                safetyAliasRxPdo.BitSize += pdoItem.BitSize;
            }

            // The PDO is added even when the list is empty, with BitSize 0.
            processImage.Pdos.Add(safetyAliasRxPdo);
        }

        /// <summary>
        /// Initializes the standard alias tx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="standardAliasTxPdo">The standard alias tx pdo.</param>
        /// <param name="txOffset">The tx offset.</param>
        private void InitializeStandardAliasTxPdoDeviceProcessImage(ConversionMessages messages,
                                                                    TargetSystemProcessImage processImage,
                                                                    TargetSystemProcessImageTxPdo standardAliasTxPdo,
                                                                    ref int txOffset)
        {
            // BitSize is rebuilt from zero, including any alignment padding added below.
            standardAliasTxPdo.BitSize = 0;

            // Only standard alias devices with at least one IO of direction Out contribute to this
            // Tx PDO; the Rx variant below selects direction In instead.
            foreach (AliasDeviceHandling.StandardAliasDevice standadAlias in mExportInfos.StandardAliasDevices.Where(ad => ad.IOs.Count(io => io.Direction == AliasDeviceHandling.IoDirection.Out) > 0))
            {
                // Index, group and exported device are found exactly as for safety alias devices,
                // with the entry cast to a standard alias device.
                int index = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(standadAlias.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(standadAlias) + 1;

                SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(standadAlias.GroupNode);

                TwinSafeGroup tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(g => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                StandardAliasDevice tcSad = (StandardAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + index.ToString());

                TargetSystemProcessImagePdoItem pdoItem = CreateStandardPdoItem(standardAliasTxPdo, standadAlias, txOffset, tcSad);
                standardAliasTxPdo.Elements.Add(pdoItem);
                // Items of 8, 16 or 32 bits are byte aligned; other sizes, such as single bits,
                // stay wherever the running offset puts them.
                if (pdoItem.BitSize == 8 || pdoItem.BitSize == 16 || pdoItem.BitSize == 32)
                {
                    // When the offset is not a multiple of 8, the item's BitOffs is rounded up and
                    // the skipped bits count into the PDO size; e.g. BitOffs 13 gives 13+7=20,
                    // masked to 16, so 3 padding bits are added and the item moves to 16, after
                    // which a 16-bit item leaves txOffset at 32.
                    if ((txOffset % 8) > 0)
                    {
                        txOffset = pdoItem.BitOffs + 7;
                        txOffset &= ~7;
                        standardAliasTxPdo.BitSize += txOffset - pdoItem.BitOffs;
                        pdoItem.BitOffs = txOffset;
                    }
                }

                txOffset += pdoItem.BitSize;
                standardAliasTxPdo.BitSize += pdoItem.BitSize;
            }

            // After the last item the offset is rounded up to a whole byte so the next Tx PDO
            // starts on a byte boundary: 33 becomes 40, then 40/8=5, then 5*8=40; a multiple of 8
            // is unchanged.
            txOffset += 7;
            txOffset = txOffset / 8;
            txOffset *= 8;

            // The PDO size is rounded up to whole bytes separately from the offset; with no items
            // it stays 0.
            standardAliasTxPdo.BitSize += 7;
            standardAliasTxPdo.BitSize = standardAliasTxPdo.BitSize / 8;
            standardAliasTxPdo.BitSize *= 8;

            processImage.Pdos.Add(standardAliasTxPdo);
        }

        /// <summary>
        /// Initializes the standard alias rx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="standardAliasRxPdo">The standard alias rx pdo.</param>
        /// <param name="rxOffset">The rx offset.</param>
        private void InitializeStandardAliasRxPdoDeviceProcessImage(ConversionMessages messages,
                                                                    TargetSystemProcessImage processImage,
                                                                    TargetSystemProcessImageRxPdo standardAliasRxPdo,
                                                                    ref int rxOffset)
        {
            standardAliasRxPdo.BitSize = 0;

            // Mirror of the Tx method above for devices with at least one IO of direction In, laid
            // out on the Rx offset.
            foreach (AliasDeviceHandling.StandardAliasDevice standardAlias in mExportInfos.StandardAliasDevices.Where(ad => ad.IOs.Count(io => io.Direction == AliasDeviceHandling.IoDirection.In) > 0))
            {
                int index = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(standardAlias.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(standardAlias) + 1;

                SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(standardAlias.GroupNode);

                TwinSafeGroup tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(g => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                StandardAliasDevice tcSad = (StandardAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + index.ToString());

                TargetSystemProcessImagePdoItem pdoItem = CreateStandardPdoItem(standardAliasRxPdo, standardAlias, rxOffset, tcSad);
                standardAliasRxPdo.Elements.Add(pdoItem);
                // Same byte alignment rule as on the Tx side: 8, 16 and 32-bit items are moved to
                // the next multiple of 8 and the gap is added to the PDO size.
                if (pdoItem.BitSize == 8 || pdoItem.BitSize == 16 || pdoItem.BitSize == 32)
                {
                    if ((rxOffset % 8) > 0)
                    {
                        rxOffset = pdoItem.BitOffs + 7;
                        rxOffset &= ~7;
                        standardAliasRxPdo.BitSize += rxOffset - pdoItem.BitOffs;
                        pdoItem.BitOffs = rxOffset;
                    }
                }

                rxOffset += pdoItem.BitSize;
                standardAliasRxPdo.BitSize += pdoItem.BitSize;
            }

            // Rounds the Rx offset up to a byte boundary, e.g. 17 becomes 24.
            rxOffset += 7;
            rxOffset = rxOffset / 8;
            rxOffset *= 8;

            standardAliasRxPdo.BitSize += 7;
            standardAliasRxPdo.BitSize = standardAliasRxPdo.BitSize / 8;
            standardAliasRxPdo.BitSize *= 8;

            processImage.Pdos.Add(standardAliasRxPdo);
        }

        /// <summary>
        /// Initializes the function block info tx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="fbInfoDataTxPdo">The function block info data tx pdo.</param>
        /// <param name="txOffset">The tx offset.</param>
        private void InitializeFunctionBlockInfoTxPdoDeviceProcessImage(ConversionMessages messages,
                                                                        TargetSystemProcessImage processImage,
                                                                        TargetSystemProcessImageTxPdo fbInfoDataTxPdo,
                                                                        ref int txOffset)
        {
            // BitSize stays 0 when no block qualifies or the target lacks FB info data support.
            fbInfoDataTxPdo.BitSize = 0;

            // A block qualifies when it maps State, or maps Diag with a diagnostic byte length
            // above zero for its domain class; && binds before ||, so MapState alone is enough.
            List<FunctionBlockWrapper> fbw = mExportInfos.SafetyDsl.AllFunctionBlocks.Where(fblock => fblock.FunctionBlock.MapDiag && mExportInfos.TargetSystemConfig.FbDiagnoseByteLength(fblock.FunctionBlock.GetDomainClass().Id) > 0 || fblock.FunctionBlock.MapState).ToList<FunctionBlockWrapper>();

            // Without qualifying blocks or target support no items are made, but the PDO is still
            // added below.
            if (fbw.Count > 0 && mExportInfos.TargetSystemConfig.FBInfoDataSupported)
            {
                foreach (FunctionBlockWrapper connector in fbw)
                {
                    // fbId stays null when neither branch below finds an id.
                    string fbId = null;
                    if (connector.UserFunctionBlock == null)
                    {
                        // A plain block's id comes from the exported group matching its
                        // application's GroupOrderId, taking the function block whose OrderId
                        // equals the block's OrderOfExecution.
                        fbId = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(i => i.Application.TwinSafeGroup.OrderId == connector.Network.SafetyApplication.GroupOrderId).Application.FunctionBlocks.First(i => i.OrderId == connector.OrderOfExecution).Id;
                    }
                    else
                    {
                        SafetyApplication sApp = connector.FunctionBlock.Network.SafetyApplication;
                        // For a block inside user FBs, the last entry of UserFunctionBlocks
                        // supplies the library guid and the schematic guid used below.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock currU = connector.UserFunctionBlocks.Last();

                        Guid gLib = currU.LibraryGuid;
                        // The user FB's own LibraryGuid is replaced by its network application's
                        // LibraryGuid when the user FB is not from a library and that guid is
                        // non-empty.
                        if (!currU.IsFromLibrary && currU.Network != null && currU.Network.SafetyApplication != null && currU.Network.SafetyApplication.LibraryGuid != Guid.Empty)
                        {
                            gLib = currU.Network.SafetyApplication.LibraryGuid;
                        }

                        if (gLib == Guid.Empty)
                        {
                            // With no library guid, an application listed in UsedUserFbIds maps to
                            // an exported UserFB id, and the block is found there by
                            // OrderOfExecution; gLib then stays empty, so the library branch is
                            // skipped.
                            if (mExportInfos.UsedUserFbIds.Count > 0 && mExportInfos.UsedUserFbIds.ContainsKey(sApp.UserFbId))
                            {
                                string userFbId = mExportInfos.UsedUserFbIds[sApp.UserFbId];
                                fbId = processImage.TwinCATExport.ApplicationConfiguration.UserFBs.First(i => i.Id == userFbId).Application.FunctionBlocks.First(i => i.OrderId == connector.FunctionBlock.OrderOfExecution).Id;
                            }
                            else
                            {
                                // Otherwise the wrapper supplies the library guid, which may lead
                                // into the library branch below.
                                gLib = connector.GetLibGuid(currU);
                            }
                        }
                        if (gLib != Guid.Empty)
                        {
                            // The used library whose Id equals gLib is taken, and its key becomes
                            // the prefix of the composed id.
                            KeyValuePair<string, KeyValuePair<SafetyReferenceNode, UserFbLibraryHandling.UserFbLibrary>> kvp = mExportInfos.UsedUserFbLibs.FirstOrDefault(i => i.Value.Value.Id == gLib);
                            UserFbLibraryHandling.LibraryUserFbData ufbData = kvp.Value.Value.UserFbs.FirstOrDefault(i => i.Model.UserFbId == currU.SchematicGuid);
                            // uId, netId and fId are 1-based positions of the user FB in the
                            // library, the network in the application and the block in its
                            // network; e.g. key L with 2, 1 and 3 gives "L_u2_n1_f3".
                            int uId = kvp.Value.Value.UserFbs.IndexOf(ufbData) + 1;
                            int netId = sApp.Networks.IndexOf(connector.FunctionBlock.Network) + 1;
                            int fId = connector.FunctionBlock.Network.FunctionBlockBases.IndexOf(connector.FunctionBlock) + 1;
                            fbId = string.Format("{0}_u{1}_n{2}_f{3}", kvp.Key, uId, netId, fId);
                        }
                    }

                    // The item starts at the running offset, and its sub-items carry absolute bit
                    // offsets, txOffset plus curOffset.
                    TargetSystemProcessImagePdoItem pdoItem = new TargetSystemProcessImagePdoItem(fbInfoDataTxPdo);
                    pdoItem.BitOffs = txOffset;
                    pdoItem.Id = fbId;
                    // The name joins the model name, network name and local path of the original
                    // block, followed by " Info Data".
                    pdoItem.Name = string.Format("{0}.{1}.{2} Info Data", mExportInfos.SafetyDsl.GetModelName(connector.Network.SafetyApplication), connector.Network.NetworkName, connector.LocalPathOfOriginalFb);

                    // curOffset counts the bits used so far inside this item.
                    int curOffset = 0;
                    // State
                    if (connector.FunctionBlock.MapState)
                    {
                        TargetSystemProcessImagePdoSubItem state = new TargetSystemProcessImagePdoSubItem(pdoItem);
                        state.BitOffs = txOffset + curOffset;
                        state.BitSize = 8;
                        state.Name = "State";
                        pdoItem.SubElements.Add(state);
                        curOffset += state.BitSize;
                    }

                    // Diag
                    uint diagLen = mExportInfos.TargetSystemConfig.FbDiagnoseByteLength(connector.FunctionBlock.GetDomainClass().Id);
                    // Diag follows State and takes diagLen bytes; e.g. a block mapping both with
                    // diagLen 2 gets State at txOffset, Diag at txOffset+8 with 16 bits, and a
                    // 24-bit item. A block mapping Diag with length 0 gets no Diag sub-item.
                    if (connector.FunctionBlock.MapDiag && diagLen > 0)
                    {
                        TargetSystemProcessImagePdoSubItem diag = new TargetSystemProcessImagePdoSubItem(pdoItem);
                        diag.BitOffs = txOffset + curOffset;
                        diag.BitSize = (int)(diagLen * 8);
                        diag.Name = "Diag";
                        pdoItem.SubElements.Add(diag);
                        curOffset += diag.BitSize;
                    }

                    // The item size is the sum of its sub-items; this PDO applies no byte
                    // alignment.
                    pdoItem.BitSize = curOffset;
                    fbInfoDataTxPdo.Elements.Add(pdoItem);
                    txOffset += pdoItem.BitSize;
                    fbInfoDataTxPdo.BitSize += pdoItem.BitSize;
                }
            }

            processImage.Pdos.Add(fbInfoDataTxPdo);
        }

        /// <summary>
        /// Initializes the connection info tx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="aliasInfoDataTxPdo">The connection info data tx pdo.</param>
        /// <param name="txOffset">The tx offset.</param>
        private void InitializeConnectionInfoTxPdoDeviceProcessImage(ConversionMessages messages,
                                                                     TargetSystemProcessImage processImage,
                                                                     TargetSystemProcessImageTxPdo aliasInfoDataTxPdo,
                                                                     ref int txOffset)
        {
            // Rebuilt from zero as the sum of the non-null items below.
            aliasInfoDataTxPdo.BitSize = 0;

            // One connection info item per safety alias device, with the exported device looked up
            // by group and "_a" index as for the connection PDOs.
            foreach (AliasDeviceHandling.SafetyAliasDevice standadAlias in mExportInfos.SafetyAliasDevices)
            {
                int index = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(standadAlias.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(standadAlias) + 1;

                SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(standadAlias.GroupNode);

                TwinSafeGroup tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(g => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                SafetyAliasDevice tcSad = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + index.ToString());

                TargetSystemProcessImagePdoItem pdoItem = CreateConnectionInfoPdoItem(aliasInfoDataTxPdo, standadAlias, txOffset, tcSad);
                // A null item skips the device, leaving the offset and PDO size unchanged.
                if (pdoItem != null)
                {
                    aliasInfoDataTxPdo.Elements.Add(pdoItem);
                    txOffset += pdoItem.BitSize;
                    aliasInfoDataTxPdo.BitSize += pdoItem.BitSize;
                }
            }

            processImage.Pdos.Add(aliasInfoDataTxPdo);
        }

        /// <summary>
        /// Initializes the group info tx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="groupInfoDataTxPdo">The group info data tx pdo.</param>
        /// <param name="txOffset">The tx offset.</param>
        private void InitializeGroupInfoTxPdoDeviceProcessImage(ConversionMessages messages,
                                                                TargetSystemProcessImage processImage,
                                                                TargetSystemProcessImageTxPdo groupInfoDataTxPdo,
                                                                ref int txOffset)
        {
            groupInfoDataTxPdo.BitSize = 0;

            // One group info item per model, for the exported group whose application OrderId
            // matches the model's GroupOrderId.
            foreach (SafetyApplication sApp in mExportInfos.SafetyDsl.GetAllModels())
            {
                TwinSafeGroup tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First(g => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);

                TargetSystemProcessImagePdoItem pdoItem = CreateGroupInfoPdoItem(groupInfoDataTxPdo, txOffset, tsGroup, sApp);
                // A null item skips the group, leaving the offset and PDO size unchanged.
                if (pdoItem != null)
                {
                    groupInfoDataTxPdo.Elements.Add(pdoItem);
                    txOffset += pdoItem.BitSize;
                    groupInfoDataTxPdo.BitSize += pdoItem.BitSize;
                }
            }

            processImage.Pdos.Add(groupInfoDataTxPdo);
        }

        /// <summary>
        /// Initializes the device info tx pdo device process image.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        /// <param name="deviceInfoDataTxPdo">The device info data tx pdo.</param>
        /// <param name="txOffset">The tx offset.</param>
        private void InitializeDeviceInfoTxPdoDeviceProcessImage(ConversionMessages messages,
                                                                 TargetSystemProcessImage processImage,
                                                                 TargetSystemProcessImageTxPdo deviceInfoDataTxPdo,
                                                                 ref int txOffset)
        {
           
            // The PDO is filled starting at txOffset, and the offset then advances by whatever
            // BitSize the PDO has after that call.
            InitializeDeviceInfoDataPdo(deviceInfoDataTxPdo, txOffset);

            txOffset += deviceInfoDataTxPdo.BitSize;

            processImage.Pdos.Add(deviceInfoDataTxPdo);
        }

        /// <summary>
        /// Initializes the process image EL6900.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="processImage">The process image.</param>
        private void InitializeProcessImageEL6900(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            // Ten PDOs are created with OrderIds 1 to 10; Tx ones, the inputs and info data, are
            // laid out on txOffset and Rx ones, the outputs, on rxOffset.
            TargetSystemProcessImageTxPdo safetyAliasTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            safetyAliasTxPdo.OrderId = 1;
            safetyAliasTxPdo.Name = "ConnectionInputs";

            TargetSystemProcessImageRxPdo safetyAliasRxPdo = new TargetSystemProcessImageRxPdo(processImage);
            safetyAliasRxPdo.OrderId = 2;
            safetyAliasRxPdo.Name = "ConnectionOutputs";

            TargetSystemProcessImageTxPdo standardAliasTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            standardAliasTxPdo.OrderId = 3;
            standardAliasTxPdo.Name = "StandardInputs";

            TargetSystemProcessImageRxPdo standardAliasRxPdo = new TargetSystemProcessImageRxPdo(processImage);
            standardAliasRxPdo.OrderId = 4;
            standardAliasRxPdo.Name = "StandardOutputs";

            TargetSystemProcessImageTxPdo fbInfoDataTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            fbInfoDataTxPdo.OrderId = 5;
            fbInfoDataTxPdo.Name = "Function Block Info Data";

            TargetSystemProcessImageTxPdo aliasInfoDataTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            aliasInfoDataTxPdo.OrderId = 6;
            aliasInfoDataTxPdo.Name = "Connection Info Data";

            TargetSystemProcessImageTxPdo groupInfoDataTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            groupInfoDataTxPdo.OrderId = 7;
            groupInfoDataTxPdo.Name = "TwinSAFE Group Info Data";

            TargetSystemProcessImageTxPdo deviceInfoDataTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            deviceInfoDataTxPdo.OrderId = 8;
            deviceInfoDataTxPdo.Name = "Device Info Data";

            TargetSystemProcessImageTxPdo safetyDeviceTxPdo = new TargetSystemProcessImageTxPdo(processImage);
            safetyDeviceTxPdo.OrderId = 9;
            safetyDeviceTxPdo.Name = "DEVICE Inputs";

            TargetSystemProcessImageRxPdo safetyDeviceRxPdo = new TargetSystemProcessImageRxPdo(processImage);
            safetyDeviceRxPdo.OrderId = 10;
            safetyDeviceRxPdo.Name = "DEVICE Outputs";

            // The same safety alias list fills both ConnectionInputs and ConnectionOutputs, so
            // each safety alias device gets an item in each, at independent offsets.
            List<AliasDeviceHandling.SafetyAliasDevice> tcSafetyAliasDevices = mExportInfos.SafetyAliasDevices;

            InitializeSafetyAliasDeviceProcessImage(messages, processImage, tcSafetyAliasDevices, safetyAliasTxPdo, ref txOffset);
            InitializeSafetyAliasDeviceProcessImage(messages, processImage, tcSafetyAliasDevices, safetyAliasRxPdo, ref rxOffset);

            // The order of calls sets the layout. The Tx side runs ConnectionInputs,
            // StandardInputs, function block, connection, group and device info, then DEVICE
            // Inputs. The Rx side runs ConnectionOutputs, StandardOutputs, then DEVICE Outputs.
            // The PDOs reach processImage.Pdos in OrderId order.
            InitializeStandardAliasTxPdoDeviceProcessImage(messages, processImage, standardAliasTxPdo, ref txOffset);
            InitializeStandardAliasRxPdoDeviceProcessImage(messages, processImage, standardAliasRxPdo, ref rxOffset);

            InitializeFunctionBlockInfoTxPdoDeviceProcessImage(messages, processImage, fbInfoDataTxPdo, ref txOffset);
            InitializeConnectionInfoTxPdoDeviceProcessImage(messages, processImage, aliasInfoDataTxPdo, ref txOffset);
            InitializeGroupInfoTxPdoDeviceProcessImage(messages, processImage, groupInfoDataTxPdo, ref txOffset);
            InitializeDeviceInfoTxPdoDeviceProcessImage(messages, processImage, deviceInfoDataTxPdo, ref txOffset);

            // The DEVICE PDOs come last and are added here rather than in a helper; each offset
            // advances by its PDO's size after InitializeDevicePdoEL6900 fills it.
            InitializeDevicePdoEL6900(safetyDeviceTxPdo, txOffset);
            txOffset += safetyDeviceTxPdo.BitSize;
            processImage.Pdos.Add(safetyDeviceTxPdo);

            InitializeDevicePdoEL6900(safetyDeviceRxPdo, rxOffset);
            rxOffset += safetyDeviceRxPdo.BitSize;
            processImage.Pdos.Add(safetyDeviceRxPdo);
        }
    }
}
