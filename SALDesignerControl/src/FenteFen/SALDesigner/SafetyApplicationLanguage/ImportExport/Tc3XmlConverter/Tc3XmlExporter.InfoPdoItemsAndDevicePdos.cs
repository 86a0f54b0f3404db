/*
 * Builds process-image PDO items and sub-items for export: connection info data for alias devices,
 * group info data for safety groups, device info data from the target-system config, and fixed
 * device PDO layouts chosen per method. Each builder starts at a caller-given base bit offset and
 * keeps a running bit count as items are added. When it finishes, it writes that total as the
 * BitSize of the item or PDO. For connection and device info data, ConnectionInfoDataConfigOld
 * picks between two layouts: one item per named IO, or one 8-bit item per byte named by its index.
 * InitializeDeviceInfoDataPdo passes its running size by ref to
 * InitializeBytewiseLocalInOutputInfo, so the byte-wise items continue where the earlier ones
 * ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Windows.Forms;
using EnvDTE80;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Security.Policy;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Two alias-device arguments are used for different things: sad gives the map flags, IOs,
        /// data type and name, while safetyAliasDevice gives the item Id and the Rx/TxPdosSpecified
        /// flags. Returns null when none of the four map flags is set; otherwise the item's BitSize
        /// is the sum of the blocks it includes.
        /// </summary>
        private TargetSystemProcessImagePdoItem CreateConnectionInfoPdoItem(TargetSystemProcessImagePdo pdo, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad, int bitOffs, SafetyAliasDevice safetyAliasDevice)
        {
            // Callers must handle a null result, which means this alias device has no info data.
            if (!sad.MapDiag && !sad.MapInputs && !sad.MapOutputs && !sad.MapState) {
                return null;
            }

            // The item is only created and filled here; it is not added to pdo.Elements, the
            // caller receives it as the return value.
            TargetSystemProcessImagePdoItem connectionInfoPdoItem = new TargetSystemProcessImagePdoItem(pdo);
            // Zero is a placeholder; the real size is written once all sub-items are known, on
            // both return paths.
            connectionInfoPdoItem.BitSize = 0;
            connectionInfoPdoItem.BitOffs = bitOffs;
            connectionInfoPdoItem.Id = safetyAliasDevice.Id;

            // sapd is the active target-system config; it gives the display name of the alias
            // device here and is cast to the H safety PLC config further down.
            var sapd = sad.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            connectionInfoPdoItem.Name = String.Format("{0} Info Data", sapd.TargetSystemProcessImage.ProcessImageAliasDeviceName(sad));

            // localBitSize is the running size relative to bitOffs, and each block adds to it.
            // Example: with State and Diag both mapped it reaches 16, so the first input sub-item
            // starts at bitOffs + 16.
            int localBitSize = 0;

            // State
            if (sad.MapState) {
                // Sub-item BitOffs values are absolute (bitOffs plus the running size), not
                // relative to the parent item's own offset.
                TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                subItem.BitOffs = bitOffs + localBitSize;
                subItem.BitSize = 8;
                subItem.Name = "State";
                connectionInfoPdoItem.SubElements.Add(subItem);

                localBitSize += subItem.BitSize;
            }

            // Diag
            if (sad.MapDiag) {
                // Diag sits at bitOffs + 8 when State is mapped and at bitOffs when it is not.
                TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                subItem.BitOffs = bitOffs + localBitSize;
                subItem.BitSize = 8;
                subItem.Name = "Diag";
                connectionInfoPdoItem.SubElements.Add(subItem);

                localBitSize += subItem.BitSize;
            }

            SafetyProjectNode projectNode = sad.GroupNode.Parent as SafetyProjectNode;
            if (projectNode == null) {
                // When the group's parent is not a project node, only State and Diag are returned.
                // The item BitSize is then the size of State and Diag.
                connectionInfoPdoItem.BitSize = localBitSize;
                return connectionInfoPdoItem;
            }

            // The next line reads a flag from this cast result, so this path expects the active
            // config to be a TargetSystemConfigHSafetyPLC.
            TargetSystemConfigHSafetyPLC targetSystemConfig = sapd as TargetSystemConfigHSafetyPLC;

            if (!targetSystemConfig.ConnectionInfoDataConfigOld)
            {
                // Input Data
                if (sad.MapInputs && safetyAliasDevice.RxPdosSpecified) {

                    int localInOutBitOffs = 0;
                    // Only inputs that have a safety type bit set are listed. An IO with an empty
                    // data type or name gets no sub-item, but its size still advances
                    // localInOutBitOffs, so later IOs keep their positions. Example: IOs of 1, 7
                    // and 8 bits where the second has no name give sub-items at +0 and +8.
                    foreach (IAliasDeviceIO io in sad.IOs.Where(d => d.Direction == IoDirection.In && (d.SafetyType & IoSafetyType.SafetyAny) != 0)) {
                        if (!string.IsNullOrWhiteSpace(io.DataType) && !string.IsNullOrWhiteSpace(io.Name)) {
                            TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                            subItem.BitOffs = bitOffs + localBitSize + localInOutBitOffs;
                            subItem.BitSize = io.BitSize;
                            subItem.Name = io.Name;
                            connectionInfoPdoItem.SubElements.Add(subItem);
                        }

                        localInOutBitOffs += io.BitSize;
                    }

                    // The block length comes from the device data type, rounded up to whole bytes,
                    // not from the sum of the IO sizes. Example: 12 bits gives (12 + 7) / 8 = 2
                    // bytes, so 16 bits, and the output block then starts on a byte boundary.
                    localBitSize += (int)((sad.DataType.GetBitSize(DataTypeConversionTarget.SafetyInput) + 7) / 8) * 8; // input connection length
                }

                // Output Data
                if (sad.MapOutputs && safetyAliasDevice.TxPdosSpecified) {

                    int localInOutBitOffs = 0;
                    // Same rules as the input loop; the offsets start after the input block when
                    // inputs were mapped.
                    foreach (IAliasDeviceIO io in sad.IOs.Where(d => d.Direction == IoDirection.Out && (d.SafetyType & IoSafetyType.SafetyAny) != 0))
                    {
                        if (!string.IsNullOrWhiteSpace(io.DataType) && !string.IsNullOrWhiteSpace(io.Name))
                        {
                            TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                            subItem.BitOffs = bitOffs + localBitSize + localInOutBitOffs;
                            subItem.BitSize = io.BitSize;
                            subItem.Name = io.Name;
                            connectionInfoPdoItem.SubElements.Add(subItem);
                        }
                        localInOutBitOffs += io.BitSize;
                    }

                    // The output block is also rounded up to whole bytes, so the item's total size
                    // is always a multiple of 8.
                    localBitSize += (int)((sad.DataType.GetBitSize(DataTypeConversionTarget.SafetyOutput) + 7) / 8) * 8; // output connection length
                }
            }
            else
            {
                // Input Data
                if (sad.MapInputs && safetyAliasDevice.RxPdosSpecified) {
                    // One 8-bit sub-item per byte of the input data type. Example: 20 bits gives
                    // lengthIn 3, so "Input Safe Data Byte 0" to "2" at +0, +8 and +16 after
                    // State/Diag.
                    int lengthIn = (int)((sad.DataType.GetBitSize(DataTypeConversionTarget.SafetyInput) + 7) / 8);

                    for (int i = 0; i < lengthIn; i++)
                    {
                        var subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                        subItem.BitOffs = bitOffs + localBitSize + i * 8;
                        subItem.BitSize = 8;
                        subItem.Name = "Input Safe Data Byte " + i.ToString();
                        connectionInfoPdoItem.SubElements.Add(subItem);
                    }

                    localBitSize += lengthIn * 8; // input connection length
                }

                // Output Data
                if (sad.MapOutputs && safetyAliasDevice.TxPdosSpecified) {
                    // Output byte names count from 0 again, while their offsets continue after the
                    // input block.
                    int lengthOut = (int)((sad.DataType.GetBitSize(DataTypeConversionTarget.SafetyOutput) + 7) / 8);

                    for (int i = 0; i < lengthOut; i++)
                    {
                        var subItem = new TargetSystemProcessImagePdoSubItem(connectionInfoPdoItem);
                        subItem.BitOffs = bitOffs + localBitSize + i * 8;
                        subItem.BitSize = 8;
                        subItem.Name = "Output Safe Data Byte " + i.ToString();
                        connectionInfoPdoItem.SubElements.Add(subItem);
                    }

                    localBitSize += lengthOut * 8; // output connection length
                }
            }

            // Reached only when the group's parent is a project node; the total now includes any
            // input and output blocks.
            connectionInfoPdoItem.BitSize = localBitSize;

            return connectionInfoPdoItem;
        }

        /// <summary>
        /// Item Id and name come from tsGroup, while the State/Diag flags come from appl. Returns
        /// null when neither flag is set; otherwise the size is 8 or 16 bits.
        /// </summary>
        private TargetSystemProcessImagePdoItem CreateGroupInfoPdoItem(TargetSystemProcessImagePdo pdo, int bitOffs, TwinSafeGroup tsGroup, SafetyApplication appl)
        {
            if (!appl.MapState && !appl.MapDiag) {
                return null;
            }

            // it's an application or a group
            string groupName = tsGroup.Name;

            // As with connection info, the item is returned to the caller and not added to
            // pdo.Elements here.
            TargetSystemProcessImagePdoItem groupInfoPdoItem = new TargetSystemProcessImagePdoItem(pdo);
            groupInfoPdoItem.BitOffs = bitOffs;
            groupInfoPdoItem.Id = tsGroup.Id;
            groupInfoPdoItem.Name = String.Format("{0} Info Data", groupName);

            int localBitSize = 0;

            // State
            if (appl.MapState) {
                TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(groupInfoPdoItem);
                subItem.BitOffs = bitOffs + localBitSize;
                subItem.BitSize = 8;
                subItem.Name = "State";
                groupInfoPdoItem.SubElements.Add(subItem);

                localBitSize += subItem.BitSize;
            }

            // Diag
            if (appl.MapDiag) {
                // Diag sits at bitOffs + 8 only when State was mapped before it.
                TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(groupInfoPdoItem);
                subItem.BitOffs = bitOffs + localBitSize;
                subItem.BitSize = 8;
                subItem.Name = "Diag";
                groupInfoPdoItem.SubElements.Add(subItem);

                localBitSize += subItem.BitSize;
            }

            groupInfoPdoItem.BitSize = localBitSize;

            return groupInfoPdoItem;
        }

        /// <summary>
        /// Unlike the two creators above, this adds items straight to pdo.Elements in a fixed
        /// order: Project CRC, Serial Number, the local alias device's IO data, then byte-wise
        /// local info. At the end pdo.BitSize is set to the total. Example: with CRC and serial
        /// number mapped, the serial number sits at bitOffs + 16 and the next item at bitOffs + 48.
        /// </summary>
        void InitializeDeviceInfoDataPdo(TargetSystemProcessImagePdo pdo, int bitOffs)
        {
            // Every flag read below comes from this cast, so the export config must be a
            // TargetSystemConfigHSafetyPLC.
            var targetSystemConfig = this.mExportInfos.TargetSystemConfig as TargetSystemConfigHSafetyPLC;
            int localBitSize = 0;

            // Project CRC
            if (targetSystemConfig.MapProjectCrc)
            {
                TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + localBitSize;
                item.BitSize = 16;
                item.Name = "Project CRC";

                pdo.Elements.Add(item);
                localBitSize += item.BitSize;
            }

            // Serial Number
            if (targetSystemConfig.MapSerialNumber)
            {
                TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + localBitSize;
                item.BitSize = 32;
                item.Name = "Serial Number";

                pdo.Elements.Add(item);
                localBitSize += item.BitSize;
            }

            // Project idependent data - Device properties
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice localSafetyAliasDevice = targetSystemConfig.LocalSafetyAliasDevices.FirstOrDefault();
            // Only the first local alias device is used; with none, the PDO holds only the CRC and
            // serial number items, if mapped.
            if (localSafetyAliasDevice != null) 
            {
                if (!targetSystemConfig.ConnectionInfoDataConfigOld)
                {
                    // Input Data
                    if (localSafetyAliasDevice.MapInputs) {
                        // This walks InternalIOs, not IOs. Every safety IO of the direction is
                        // added with no name or data-type check and no byte rounding, so the
                        // running size grows by exactly the IO bit sizes.
                        foreach (IAliasDeviceIO io in localSafetyAliasDevice.InternalIOs) {

                            if ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && io.Direction == IoDirection.In) {
                                TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                                item.BitOffs = bitOffs + localBitSize;
                                item.BitSize = io.BitSize;
                                item.Name = io.Name;

                                pdo.Elements.Add(item);
                                localBitSize += item.BitSize;
                            }
                        }
                    }

                    // Output Data
                    if (localSafetyAliasDevice.MapOutputs) {
                        // Outputs follow straight after the last input item, which is not
                        // necessarily on a byte boundary.
                        foreach (IAliasDeviceIO io in localSafetyAliasDevice.InternalIOs) {

                            if ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && io.Direction == IoDirection.Out) {
                                TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                                item.BitOffs = bitOffs + localBitSize;
                                item.BitSize = io.BitSize;
                                item.Name = io.Name;

                                pdo.Elements.Add(item);
                                localBitSize += item.BitSize;
                            }
                        }
                    }
                }
                else
                {
                    // Input Data
                    if (localSafetyAliasDevice.MapInputs)
                    {
                        // Old layout: one 8-bit item per byte of the rounded-up data type size,
                        // with the running size advanced by whole bytes.
                        int length = (int)((localSafetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyInput) + 7) / 8);
                        for (int i = 0; i < length; ++i)
                        {
                            TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                            item.BitOffs = bitOffs + localBitSize + i * 8;
                            item.BitSize = 8;
                            item.Name = "Input Safe Data Byte " + i.ToString();

                            pdo.Elements.Add(item);
                        }
                        localBitSize += length * 8;
                    }

                    // Output Data
                    if (localSafetyAliasDevice.MapOutputs)
                    {
                        // Output byte names count from 0 again, and their offsets follow the input
                        // bytes.
                        int length = (int)((localSafetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyOutput) + 7) / 8);
                        for (int i = 0; i < length; ++i)
                        {
                            TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                            item.BitOffs = bitOffs + localBitSize + i * 8;
                            item.BitSize = 8;
                            item.Name = "Output Safe Data Byte " + i.ToString();

                            pdo.Elements.Add(item);
                        }
                        localBitSize += length * 8;
                    }
                }

                // Add local input info data if not already mapped in the connection info data, for standard bytewise Info data
                if (!localSafetyAliasDevice.MapInputs
                    && localSafetyAliasDevice.MapLocalInputsInfoDataMode == MapIoInfoDataMode.ByteWise) {

                    // localBitSize goes by ref, so the helper's items follow the ones above and
                    // the total written to pdo.BitSize includes them.
                    InitializeBytewiseLocalInOutputInfo(IoDirection.In, localSafetyAliasDevice, pdo, bitOffs, ref localBitSize);
                }

                // Add local output info data if not already mapped in the connection info data, for standard bytewise Info data
                if (!localSafetyAliasDevice.MapOutputs
                    && localSafetyAliasDevice.MapLocalOutputsInfoDataMode == MapIoInfoDataMode.ByteWise) {

                    // Runs after the input call, so output info bytes follow any input info bytes
                    // in the PDO.
                    InitializeBytewiseLocalInOutputInfo(IoDirection.Out, localSafetyAliasDevice, pdo, bitOffs, ref localBitSize);
                }
            }

            // Written last, after every branch has added to localBitSize.
            pdo.BitSize = localBitSize;
        }

        /// <summary>
        /// Adds info-data items for one direction to pdo and advances localOffset by their sizes.
        /// The query below keeps internal IOs of that direction that are not ProtocolData and
        /// implement ISelectableMapInfoDataAliasDeviceIO. It groups them by byte index (BitOffsData
        /// / 8) and keeps only groups where at least one IO has MapInfoData. Example: BitOffsData
        /// 0, 3 and 9 give groups with keys 0 and 1.
        /// </summary>
        private void InitializeBytewiseLocalInOutputInfo(IoDirection direction, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad, TargetSystemProcessImagePdo pdo, int bitOffs, ref int localOffset) {

            var targetSystemConfig = this.mExportInfos.TargetSystemConfig as TargetSystemConfigHSafetyPLC;
            // The input name formats are the default and are swapped only for Out.
            String infoDataTreeName = ProcessImageHSafetyPlcAX891x.INFO_INPUT_DATA;
            String infoDataTreeNameByte = ProcessImageHSafetyPlcAX891x.INFO_INPUT_DATA_BYTE;

            if (direction == IoDirection.Out)
            {
                infoDataTreeName = ProcessImageHSafetyPlcAX891x.INFO_OUTPUT_DATA;
                infoDataTreeNameByte = ProcessImageHSafetyPlcAX891x.INFO_OUTPUT_DATA_BYTE;
            }

            // Group in-/outputs by offset in bytes
            var sortedParams =
                    from i in sad.InternalIOs.Where(io => io.Direction == direction && io.SafetyType != IoSafetyType.ProtocolData).OfType<ISelectableMapInfoDataAliasDeviceIO>()
                    group i by i.BitOffsData / 8 into g
                    where g.Any(j => j.MapInfoData)
                    select g;


            // The grouping query is deferred, so it is evaluated inside whichever branch runs.
            if (!targetSystemConfig.ConnectionInfoDataConfigOld)
            {
                // Create a list of parameters
                List<ISelectableMapInfoDataAliasDeviceIO> paramList = new List<ISelectableMapInfoDataAliasDeviceIO>();
                // Flattening keeps the group order and the IO order inside each group, so whole
                // bytes stay together.
                foreach (var group in sortedParams)
                {
                    paramList.AddRange(group);
                }

                // Add an item per parameter; unmapped parameters become unnamed fillers that end at the next byte boundary
                int currentBitOffs = 0;
                // currentBitOffs counts bits from the first listed parameter and is separate from
                // localOffset and from BitOffsData.
                foreach (var param in paramList)
                {
                    int paramBitSize = param.BitSize;
                    String paramDataType = param.DataType;
                    String paramName = param.Name;

                    TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                    item.BitOffs = bitOffs + localOffset;
                    // A parameter that is not mapped, or has no data type or name, becomes an
                    // unnamed filler.
                    if (!param.MapInfoData || string.IsNullOrWhiteSpace(paramDataType) || string.IsNullOrWhiteSpace(paramName))
                    {
                        // A filler that would cross a byte boundary is cut so it ends on that
                        // boundary; mapped parameters always keep their full size. Example:
                        // currentBitOffs 3 and size 8 give 11 / 8 = 1 > 0, so the size becomes 8 *
                        // 1 - 3 = 5. With currentBitOffs 0 and size 8 the result is still 8.
                        if ((currentBitOffs + paramBitSize) / 8 > currentBitOffs / 8)
                        {
                            // Crossing a byte boundary
                            paramBitSize = 8 * (1 + currentBitOffs / 8) - currentBitOffs;
                        }

                        item.Name = String.Empty;
                    }
                    else
                    {
                        // The parameter name goes into the direction's INFO_*_DATA format string.
                        item.Name = String.Format(infoDataTreeName, paramName);
                    }

                    item.BitSize = paramBitSize;
                    
                    pdo.Elements.Add(item);
                    
                    localOffset += item.BitSize;

                    // This adds the trimmed size, so currentBitOffs and localOffset grow by the
                    // same amount.
                    currentBitOffs += paramBitSize;
                }
            }
            else
            {
                // Old layout: each kept group gives at least one 8-bit item, named with its byte
                // index through the INFO_*_DATA_BYTE format.
                foreach (var group in sortedParams)
                {
                    int bytesToAdd = 0;
                
                    // A group with a single entry may span several bytes
                    if (group.Count() == 1)
                    {
                        // Only a group with a single IO can add extra bytes. Example: a 32-bit IO
                        // gives 32 / 8 - 1 = 3 extra, so four items named with keys key to key +
                        // 3. An IO under 16 bits gives 0 extra, and a group of several IOs always
                        // gives one byte.
                        bytesToAdd = Math.Max(0, group.First().BitSize / 8 - 1);
                    }
                    
                    for (int i = 0; i <= bytesToAdd; i++)
                    {
                        TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(pdo);
                        item.BitOffs = bitOffs + localOffset;
                        item.BitSize = 8;
                        // The name uses the byte index from BitOffsData plus i, not the position
                        // in the PDO.
                        item.Name = String.Format(infoDataTreeNameByte, group.Key + i);

                        pdo.Elements.Add(item);
                        
                        localOffset += item.BitSize;
                    }
                }
            }
        }

        /// <summary>
        /// Lays out a fixed 16-bit status PDO for Tx and a 16-bit Control item for Rx; any other
        /// PDO type throws NotImplementedException. Bits 3 to 6 and 10 to 13 of the Tx PDO get no
        /// item.
        /// </summary>
        void InitializeDevicePdoEL6900(TargetSystemProcessImagePdo pdo, int bitOffs)
        {
            TargetSystemProcessImagePdoItem item = null;

            // TxPDO has input and RxPDO has output
            // and this method is called only for input or output depending on pdo (rx or tx)
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                // Safety project state
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs; // byte 0 offset 0
                // Three bits wide, so the state fills bits 0 to 2 of byte 0.
                item.BitSize = 3;
                item.Name = "Safety Project State";

                pdo.Elements.Add(item);

                // Login active
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 7; // byte 0 offset 7
                item.BitSize = 1;
                item.Name = "Login Active";

                pdo.Elements.Add(item);

                // Input size mismatch
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 8; // byte 1 offset 0
                item.BitSize = 1;
                item.Name = "Input Size Mismatch";

                pdo.Elements.Add(item);

                // Output size mismatch
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 9; // byte 1 offset 1
                item.BitSize = 1;
                item.Name = "Output Size Mismatch";

                pdo.Elements.Add(item);

                // TxPDO State
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 14; // byte 1 offset 6
                item.BitSize = 1;
                item.Name = "TxPDO State";

                pdo.Elements.Add(item);

                // TxPDO Toggle
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 15; // byte 1 offset 7
                item.BitSize = 1;
                item.Name = "TxPDO Toggle";

                pdo.Elements.Add(item);

                // The size is fixed at 16 and does not depend on which items were added.
                pdo.BitSize = 16;

            }
            else if (pdo is TargetSystemProcessImageRxPdo) {
                // Control byte
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs; // byte 0 offset 0
                item.BitSize = 16;
                item.Name = "Control";

                pdo.Elements.Add(item);

                pdo.BitSize = 16;

            } else {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Tx gets two 8-bit items. Rx gets no items but still reserves 16 bits, and any other PDO
        /// type throws NotImplementedException.
        /// </summary>
        void InitializeDevicePdoEL6910(TargetSystemProcessImagePdo pdo, int bitOffs)
        {
            TargetSystemProcessImagePdoItem item = null;

            // TxPDO has input and RxPDO has output
            // and this method is called only for input or output depending on pdo (rx or tx)
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                // Safe logic state
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs; // byte 0 offset 0
                item.BitSize = 8;
                item.Name = "Safe Logic State";

                pdo.Elements.Add(item);

                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs + 8; // byte 1 offset 0
                item.BitSize = 8;
                item.Name = "Cycle Counter";

                pdo.Elements.Add(item);

                pdo.BitSize = 16;

            }
            else if (pdo is TargetSystemProcessImageRxPdo)
            {
                // Reserves space in the Rx image without naming any of it.
                pdo.BitSize = 16;

            }
            else {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Tx gets one 16-bit FSOE item split into two 8-bit sub-items. Rx gets a plain 16-bit FSOE
        /// item with no sub-items, and any other PDO type throws NotImplementedException.
        /// </summary>
        private void InitializeDevicePdoAX891x(TargetSystemProcessImagePdo pdo, int bitOffs)
        {
            TargetSystemProcessImagePdoItem item = null;

            // TxPDO has input and RxPDO has output
            // and this method is called only for input or output depending on pdo (rx or tx)
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                // Safe logic state and cycle counter
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs; // byte 0 offset 0
                item.BitSize = 16;
                item.Name = "FSOE";

                // Sub-item offsets are absolute; the first one shares the parent's offset bitOffs.
                TargetSystemProcessImagePdoSubItem subItem = new TargetSystemProcessImagePdoSubItem(item);
                subItem.BitOffs = bitOffs; // byte 0 offset 0
                subItem.BitSize = 8;
                subItem.Name = "Safe Logic State";
                item.SubElements.Add(subItem);

                subItem = new TargetSystemProcessImagePdoSubItem(item);
                subItem.BitOffs = bitOffs + 8; // byte 1
                subItem.BitSize = 8;
                subItem.Name = "Cycle Counter";
                item.SubElements.Add(subItem);

                // Setting BitSize before adding the item has no effect on the result, because the
                // value is a constant.
                pdo.BitSize = 16;

                pdo.Elements.Add(item);

            }
            else if (pdo is TargetSystemProcessImageRxPdo)
            {
                // Control byte
                item = new TargetSystemProcessImagePdoItem(pdo);
                item.BitOffs = bitOffs; // byte 0 offset 0
                item.BitSize = 16;
                item.Name = "FSOE";

                pdo.Elements.Add(item);

                pdo.BitSize = 16;

            }
            else {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// EK1960 maps 28 single-bit outputs packed from bitOffs and reserves 32 bits. Naming
        /// example: i = 5 gives byteNum 2 and bitNum 1, so the name is "Channel 2.Standard Output
        /// Channel 2"; i = 4 gives "Channel 1.Standard Output Channel 2". For any PDO that is not
        /// Rx, nothing is added and no exception is thrown.
        /// </summary>
        void InitializeDevicePdoEK1960(TargetSystemProcessImagePdo pdo, int bitOffs)
        {
            TargetSystemProcessImagePdoItem item = null;

            if (pdo is TargetSystemProcessImageRxPdo)
            {
                // output pdo
                for (int i = 0; i < 28; i++)
                {
                    item = new TargetSystemProcessImagePdoItem(pdo);
                    item.BitOffs = bitOffs + i;
                    item.BitSize = 1;

                    int byteNum = i / 4 + 1;
                    int bitNum = i % 4;
                    item.Name = String.Format("Channel {0}.Standard Output Channel {1}", bitNum + 1, byteNum);
                    pdo.Elements.Add(item);
                }
                pdo.BitSize = 32;
            }
        }

        /// <summary>
        /// Each PDO argument is optional and handled on its own: a null pdo skips the output item,
        /// and a null deviceIo skips the field-voltage items. Each non-null PDO gets BitSize 8.
        /// </summary>
        private void InitializeDevicePdoEL2911(TargetSystemProcessImagePdo pdo, TargetSystemProcessImagePdo deviceIo, int bitOffsPdo, int bitOffsDeviceIo)
        {
            TargetSystemProcessImagePdoItem item = null;

            if (pdo != null) {
                // output pdo
                for (int i = 0; i < 1; i++) {
                    item = new TargetSystemProcessImagePdoItem(pdo);
                    item.BitOffs = bitOffsPdo + i;
                    item.BitSize = 1;

                    int byteNum = i / 4 + 1;
                    item.Name = String.Format("Standard Output Channel {0}", byteNum);
                    pdo.Elements.Add(item);
                }
                pdo.BitSize = 8;
            }

            // device io if necessary
            if (deviceIo != null) {

                // Fieldvoltage Underrange
                TargetSystemProcessImagePdoItem underrange = new TargetSystemProcessImagePdoItem(deviceIo);
                // The two field-voltage flags fill bits 0 and 1 of deviceIo, and the rest of its 8
                // bits have no items.
                underrange.BitSize = 1;
                underrange.BitOffs = bitOffsDeviceIo;
                underrange.Name = "Fieldvoltage Underrange";
                deviceIo.Elements.Add(underrange);

                // Fieldvoltage Overange
                TargetSystemProcessImagePdoItem overange = new TargetSystemProcessImagePdoItem(deviceIo);
                overange.BitSize = 1;
                overange.BitOffs = bitOffsDeviceIo + 1;
                overange.Name = "Fieldvoltage Overange";
                deviceIo.Elements.Add(overange);

                deviceIo.BitSize = 8;
            }
        }
    }
}
