/*
 * Builds the target system's process image for export as a list of TxPdo and RxPdo objects, with
 * the device layout read from mExportInfos. Each PDO gets an OrderId and a bit position given by
 * running offsets. A per-target method (EL6910, EK1960, EL2911, AX891x, or the EK1960-based
 * logic-and-IO variant) decides which PDOs exist and how they are numbered. Most of these methods
 * start from InitializeDefaultProcessImage. txOffset and rxOffset are passed by ref through every
 * helper, so each call places its PDO directly after the previous one in the same direction. The
 * order of calls therefore fixes the bit layout, while OrderId is assigned on its own and can
 * differ from it. The Create*PdoItem methods build one element per alias device, size it from the
 * device data type, and split safety frames into protocol subitems merged with the device's own
 * PDO entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using AliasDeviceHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using DataTypeHandling = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        #region Process Image

        /// <summary>
        /// Creates the connection, standard and info PDOs that the EL6910, EK1960, EL2911 and
        /// logic-and-IO images share, and fills them through the helpers so both offsets move past
        /// them. The out orderId returns the last OrderId handed out here, which the logic-and-IO
        /// image continues counting from.
        /// </summary>
        private void InitializeDefaultProcessImage(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset, out int orderId)
        {
            var aliasInputData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = 1,
                Name = "ConnectionInputs"
            };

            var aliasOutputData = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 2,
                Name = "ConnectionOutputs"
            };
            // The two connection PDOs above take ids 1 and 2, so numbering continues from 2.
            orderId = 2;

            // If the target supports a PROFIsafe connection in either mode, ids 3 and 4 are kept
            // free for the PROFIsafe PDOs created further down, and every later PDO shifts up by
            // two.
            if (mExportInfos.TargetSystemConfig.SupportedConnectionTypesAndModes.Contains(AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_master)
                || mExportInfos.TargetSystemConfig.SupportedConnectionTypesAndModes.Contains(AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_slave))
            {
                orderId += 2;
            }
            // Example: without PROFIsafe, StandardInputs gets 3 and the ids run up to Device Info
            // Data at 8. With PROFIsafe, StandardInputs gets 5 and Device Info Data gets 10.
            ++orderId;

            var standardInputs = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "StandardInputs"
            };

            ++orderId;
            var standardOutputs = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = orderId,
                Name = "StandardOutputs"
            };

            ++orderId;
            var functionBlockInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Function Block Info Data"
            };

            ++orderId;
            var connectionInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Connection Info Data"
            };

            ++orderId;
            var groupInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "TwinSAFE Group Info Data"
            };

            ++orderId;
            var deviceInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Device Info Data"
            };

            // Only non-PROFIsafe safety alias devices go into the connection PDOs. The same list
            // is placed once in the input PDO and once in the output PDO, and each call advances
            // only the offset of its own direction.
            var saDevices = mExportInfos.SafetyAliasDevices.Where(ad => ad.ConnectionType != AliasDeviceHandling.ConnectionTypeEnum.PROFIsafe).ToList();
            InitializeSafetyAliasDeviceProcessImage(messages, processImage, saDevices, aliasInputData, ref txOffset);
            InitializeSafetyAliasDeviceProcessImage(messages, processImage, saDevices, aliasOutputData, ref rxOffset);

            // orderId ends above 8 only when ids 3 and 4 were kept free, so this test repeats the
            // PROFIsafe-support check. The PDOs then take exactly those reserved ids.
            if (orderId > 8)
            {
                var profiSafeInputs = new TargetSystemProcessImageTxPdo(processImage)
                {
                    OrderId = 3,
                    Name = "ProfiSafeInputs"
                };

                var profiSafeOutputs = new TargetSystemProcessImageRxPdo(processImage)
                {
                    OrderId = 4,
                    Name = "ProfiSafeOutputs"
                };

                // Now the complementary set is used, meaning only the PROFIsafe devices. They are
                // laid out after the connection PDOs in both directions.
                saDevices = mExportInfos.SafetyAliasDevices.Where(ad => ad.ConnectionType == AliasDeviceHandling.ConnectionTypeEnum.PROFIsafe).ToList();
                InitializeSafetyAliasDeviceProcessImage(messages, processImage, saDevices, profiSafeInputs, ref txOffset);
                InitializeSafetyAliasDeviceProcessImage(messages, processImage, saDevices, profiSafeOutputs, ref rxOffset);
            }

            // These calls fix the rest of the layout. In the tx direction the order is connection
            // inputs, PROFIsafe inputs, standard inputs, then function block, connection, group
            // and device info. In the rx direction it is connection outputs, PROFIsafe outputs,
            // then standard outputs. Reordering them moves every later PDO's bit offset.
            InitializeStandardAliasTxPdoDeviceProcessImage(messages, processImage, standardInputs, ref txOffset);
            InitializeStandardAliasRxPdoDeviceProcessImage(messages, processImage, standardOutputs, ref rxOffset);
            InitializeFunctionBlockInfoTxPdoDeviceProcessImage(messages, processImage, functionBlockInfoData, ref txOffset);
            InitializeConnectionInfoTxPdoDeviceProcessImage(messages, processImage, connectionInfoData, ref txOffset);
            InitializeGroupInfoTxPdoDeviceProcessImage(messages, processImage, groupInfoData, ref txOffset);
            InitializeDeviceInfoTxPdoDeviceProcessImage(messages, processImage, deviceInfoData, ref txOffset);
        }

        /// <summary>
        /// Adds FSLOGIC input and output PDOs with fixed ids 11 and 12 after the default image.
        /// They sit at the end of the tx and rx layouts respectively.
        /// </summary>
        private void InitializeProcessImageEL6910(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            int orderId;
            InitializeDefaultProcessImage(messages, processImage, ref txOffset, ref rxOffset, out orderId);

            var inputFSLOGIC = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = 11,
                Name = "FSLOGIC Inputs"
            };

            var outputFSLOGIC = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 12,
                Name = "FSLOGIC Outputs"
            };

            // Each FSLOGIC PDO is filled at the current offset. The offset then advances by the
            // resulting BitSize, and the PDO is added to processImage explicitly. Any PDO placed
            // later in that direction depends on the advanced offset.
            InitializeDevicePdoEL6910(inputFSLOGIC, txOffset);
            txOffset += inputFSLOGIC.BitSize;
            processImage.Pdos.Add(inputFSLOGIC);
            InitializeDevicePdoEL6910(outputFSLOGIC, rxOffset);
            rxOffset += outputFSLOGIC.BitSize;
            processImage.Pdos.Add(outputFSLOGIC);
        }

        /// <summary>
        /// Numbers every PDO consecutively from 1 instead of using the default image. Example with
        /// two alias devices: FSoE tx 1–2, Standard Inputdata 3, the four info PDOs 4–7, FSLOGIC
        /// Inputs 8, FSoE rx 9–10, Standard Outputdata 11, FSLOGIC Outputs 12.
        /// </summary>
        private void InitializeProcessImageAX891x(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            var orderId = 1;
            var saDevicesTxPdos = new Dictionary<AliasDeviceHandling.SafetyAliasDevice, TargetSystemProcessImageTxPdo>();
            // Every safety alias device gets one tx PDO here, with no filtering by connection
            // type.
            foreach (var aliasDevice in mExportInfos.SafetyAliasDevices)
            {
                var txPdo = new TargetSystemProcessImageTxPdo(processImage)
                {
                    OrderId = orderId,
                    Name = "FSoE"
                };
                // Example: if the first device is a slave connection, the name becomes "FSoE Slave
                // Connection 1 Slave Message".
                if (aliasDevice.ConnectionMode == AliasDeviceHandling.ConnectionModeEnum.slave)
                {
                    txPdo.Name += " Slave Connection " + orderId.ToString() + " Slave Message";
                }
                else
                {
                    txPdo.Name += " Master Connection " + orderId.ToString() + " Master Message";
                }

                // The dictionary is keyed by device, so a device listed twice in
                // SafetyAliasDevices would make Add throw.
                saDevicesTxPdos.Add(aliasDevice, txPdo);
                ++orderId;
            }

            var txPdoInputData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Standard Inputdata"
            };
            ++orderId;
            var txPdoFunctionBlockInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Function Block Info Data"
            };
            ++orderId;
            var txPdoFunctionConnectionInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Connection Info Data"
            };
            ++orderId;
            var txPdoFunctionGroupInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Group Info Data"
            };
            ++orderId;
            var txPdoFunctionDeviceInfoData = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Device Info Data"
            };
            ++orderId;
            var txPdoInputFSLOGIC = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = orderId,
                Name = "FSLOGIC Inputs"
            };
            ++orderId;

            var saDevicesRxPdos = new Dictionary<AliasDeviceHandling.SafetyAliasDevice, TargetSystemProcessImageRxPdo>();
            // relatedOrderId restarts at 1, so each rx PDO carries the same connection number as
            // its tx partner while orderId keeps counting. The message role is swapped: a slave
            // connection receives the master message, and a master connection receives the slave
            // message.
            int relatedOrderId = 1;
            foreach (var aliasDevice in mExportInfos.SafetyAliasDevices)
            {
                var rxPdo = new TargetSystemProcessImageRxPdo(processImage)
                {
                    OrderId = orderId,
                    Name = "FSoE"
                };
                if (aliasDevice.ConnectionMode == AliasDeviceHandling.ConnectionModeEnum.slave)
                {
                    rxPdo.Name += " Slave Connection " + relatedOrderId.ToString() + " Master Message";
                }
                else
                {
                    rxPdo.Name += " Master Connection " + relatedOrderId.ToString() + " Slave Message";
                }

                saDevicesRxPdos.Add(aliasDevice, rxPdo);
                ++orderId;
                ++relatedOrderId;
            }

            var rxPdoOutputData = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = orderId,
                Name = "Standard Outputdata"
            };
            ++orderId;
            var rxPdoOutputFSLOGIC = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = orderId,
                Name = "FSLOGIC Outputs"
            };
            ++orderId;

            // The tx layout is the FSoE connections, then standard input, function block,
            // connection, group and device info, with FSLOGIC inputs placed last below.
            InitializeSafetyAliasDeviceProcessImageAX891x(messages, processImage, saDevicesTxPdos, ref txOffset);
            InitializeStandardAliasTxPdoDeviceProcessImage(messages, processImage, txPdoInputData, ref txOffset);
            InitializeFunctionBlockInfoTxPdoDeviceProcessImage(messages, processImage, txPdoFunctionBlockInfoData, ref txOffset);
            InitializeConnectionInfoTxPdoDeviceProcessImage(messages, processImage, txPdoFunctionConnectionInfoData, ref txOffset);
            InitializeGroupInfoTxPdoDeviceProcessImage(messages, processImage, txPdoFunctionGroupInfoData, ref txOffset);
            InitializeDeviceInfoTxPdoDeviceProcessImage(messages, processImage, txPdoFunctionDeviceInfoData, ref txOffset);

            // The FSLOGIC input PDO is filled at the offset left by the info PDOs, then the offset
            // advances by its size before it is added.
            InitializeDevicePdoAX891x(txPdoInputFSLOGIC, txOffset);
            txOffset += txPdoInputFSLOGIC.BitSize;
            processImage.Pdos.Add(txPdoInputFSLOGIC);

            // The rx layout is the FSoE connections, then standard output, with FSLOGIC outputs
            // placed last.
            InitializeSafetyAliasDeviceProcessImageAX891x(messages, processImage, saDevicesRxPdos, ref rxOffset);
            InitializeStandardAliasRxPdoDeviceProcessImage(messages, processImage, rxPdoOutputData, ref rxOffset);

            InitializeDevicePdoAX891x(rxPdoOutputFSLOGIC, rxOffset);
            rxOffset += rxPdoOutputFSLOGIC.BitSize;
            processImage.Pdos.Add(rxPdoOutputFSLOGIC);
        }

        /// <summary>
        /// Adds Outputs, FSLOGIC Inputs and FSLOGIC Outputs with the fixed ids 9, 10 and 11 on top
        /// of the default image.
        /// </summary>
        private void InitializeProcessImageEK1960(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            int orderId;
            InitializeDefaultProcessImage(messages, processImage, ref txOffset, ref rxOffset, out orderId);

            var outputs = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 9,
                Name = "Outputs"
            };

            var inputFSLOGIC = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = 10,
                Name = "FSLOGIC Inputs"
            };

            var outputFSLOGIC = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 11,
                Name = "FSLOGIC Outputs"
            };

            // In the rx direction, Outputs comes directly after the default PDOs and before
            // FSLOGIC Outputs. FSLOGIC Inputs is the only addition on the tx side.
            InitializeDevicePdoEK1960(outputs, rxOffset);
            rxOffset += outputs.BitSize;
            processImage.Pdos.Add(outputs);

            InitializeDevicePdoEL6910(inputFSLOGIC, txOffset);
            txOffset += inputFSLOGIC.BitSize;
            processImage.Pdos.Add(inputFSLOGIC);

            InitializeDevicePdoEL6910(outputFSLOGIC, rxOffset);
            rxOffset += outputFSLOGIC.BitSize;
            processImage.Pdos.Add(outputFSLOGIC);
        }

        /// <summary>
        /// Adds Outputs, the field voltage status input and the FSLOGIC PDOs with the fixed ids 9
        /// to 12 on top of the default image.
        /// </summary>
        private void InitializeProcessImageEL2911(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            int orderId;
            InitializeDefaultProcessImage(messages, processImage, ref txOffset, ref rxOffset, out orderId);

            var outputs = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 9,
                Name = "Outputs"
            };

            var intputFieldVoltage = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = 10,
                Name = "FIELDVOLTAGE Field Voltage Status"
            };

            var inputFSLOGIC = new TargetSystemProcessImageTxPdo(processImage)
            {
                OrderId = 11,
                Name = "FSLOGIC Inputs"
            };

            var outputFSLOGIC = new TargetSystemProcessImageRxPdo(processImage)
            {
                OrderId = 12,
                Name = "FSLOGIC Outputs"
            };

            // One call fills both an rx and a tx PDO, each at its own direction's offset, so both
            // offsets advance before the FSLOGIC PDOs are placed.
            InitializeDevicePdoEL2911(outputs, intputFieldVoltage, rxOffset, txOffset);
            rxOffset += outputs.BitSize;
            txOffset += intputFieldVoltage.BitSize;
            processImage.Pdos.Add(outputs);
            processImage.Pdos.Add(intputFieldVoltage);

            InitializeDevicePdoEL6910(inputFSLOGIC, txOffset);
            txOffset += inputFSLOGIC.BitSize;
            processImage.Pdos.Add(inputFSLOGIC);

            InitializeDevicePdoEL6910(outputFSLOGIC, rxOffset);
            rxOffset += outputFSLOGIC.BitSize;
            processImage.Pdos.Add(outputFSLOGIC);
        }

        /// <summary>
        /// Builds the default image, then appends the mandatory, fixed PDOs listed in the target
        /// system's own XML description. OrderIds continue from the default image's last id.
        /// </summary>
        private void InitializeProcessImageLogicAndIOEK1960Based(ConversionMessages messages, TargetSystemProcessImage processImage, ref int txOffset, ref int rxOffset)
        {
            int orderId;
            InitializeDefaultProcessImage(messages, processImage, ref txOffset, ref rxOffset, out orderId);

            // If the configured process image is not a ProcessImageHSafetyPLC, or it has no object
            // node, only the default image is produced.
            var processImageHSafetyPLC = mExportInfos.TargetSystemConfig.TargetSystemProcessImage as ProcessImageHSafetyPLC;
            if (processImageHSafetyPLC == null || processImageHSafetyPLC.TargetSystemObjectNode == null)
            {
                return;
            }

            // The empty catch ends the scan silently on any exception while loading or walking the
            // XML. PDOs already added and offsets already advanced are kept as they are.
            try
            {
                var xmlDoc = new XmlDocument();
                var xmlText = processImageHSafetyPLC.TargetSystemObjectNode.ProduceXml(true);
                xmlDoc.LoadXml(xmlText);

                // The descendant axis selects Slot elements at any depth, not just direct children
                // of the root.
                var slotNodes = xmlDoc.SelectNodes("/descendant::Slot");
                foreach (XmlNode slotNode in slotNodes)
                {
                    var attributes = slotNode.Attributes;
                    if (attributes != null)
                    {
                        var minInstancesNode = attributes.GetNamedItem("MinInstances");
                        var maxInstancesNode = attributes.GetNamedItem("MaxInstances");
                        bool isOptional;
                        bool isInfix;
                        if (minInstancesNode != null && maxInstancesNode != null)
                        {
                            // Both attributes must parse with StringParsing.TryParseBool, into
                            // isOptional and isInfix, and both must be true. Otherwise the slot is
                            // skipped.
                            if (StringParsing.TryParseBool(minInstancesNode.InnerText, out isOptional) && StringParsing.TryParseBool(maxInstancesNode.InnerText, out isInfix))
                            {
                                if (isOptional && isInfix)
                                {
                                    foreach (var deviceModuleNode in slotNode.SelectNodes("Module"))
                                    {
                                        // Enumerating the module node visits all its child nodes.
                                        // Non-element children such as text or comments have null
                                        // Attributes and are dropped by the check below.
                                        foreach (XmlNode pdoNode in (XmlNode)deviceModuleNode)
                                        {
                                            var pdoAttrs = pdoNode.Attributes;
                                            if (pdoAttrs != null && pdoAttrs.Count > 0)
                                            {
                                                var isMandatoryNode = pdoAttrs.GetNamedItem("Mandatory");
                                                var isFixedItemNode = pdoAttrs.GetNamedItem("Fixed");

                                                var isMandatory = false;
                                                if (isMandatoryNode != null)
                                                {
                                                    // bool.TryParse accepts only "true" or "false",
                                                    // case-insensitive. A missing or unparsable
                                                    // attribute leaves the flag false, and the node is
                                                    // then skipped.
                                                    bool.TryParse(isMandatoryNode.Value, out isMandatory);
                                                }
                                                var isFixed = false;
                                                if (isFixedItemNode != null)
                                                {
                                                    bool.TryParse(isFixedItemNode.Value, out isFixed);
                                                }

                                                if (isMandatory && isFixed)
                                                {
                                                    // Only a TxPdo or RxPdo node with a non-empty Name
                                                    // child becomes a PDO. Other child elements that are
                                                    // mandatory and fixed are ignored.
                                                    if (pdoNode.Name == "TxPdo" || pdoNode.Name == "RxPdo")
                                                    {
                                                        var pdoNameNode = pdoNode.SelectSingleNode("Name");
                                                        if (pdoNameNode != null && !string.IsNullOrEmpty(pdoNameNode.InnerText))
                                                        {
                                                            TargetSystemProcessImagePdo targetSystemPdo;
                                                            int pdoOffset;

                                                            // The node name picks both the starting offset and
                                                            // the PDO direction. pdoOffset is a local copy, so
                                                            // the shared offset moves only once, after all
                                                            // entries have been summed.
                                                            if (pdoNode.Name == "TxPdo")
                                                            {
                                                                pdoOffset = txOffset;
                                                                targetSystemPdo = new TargetSystemProcessImageTxPdo(processImage);
                                                            }
                                                            else
                                                            {
                                                                pdoOffset = rxOffset;
                                                                targetSystemPdo = new TargetSystemProcessImageRxPdo(processImage);
                                                            }

                                                            // Entries are read in document order, and each named
                                                            // entry becomes an item at the running offset.
                                                            // Example: at txOffset 100, a named 8-bit entry
                                                            // followed by an 8-bit padding entry gives one item
                                                            // at 100, leaves pdoOffset at 116, and adds 16 to
                                                            // the PDO's BitSize.
                                                            foreach (XmlNode entryNode in pdoNode.SelectNodes("Entry"))
                                                            {
                                                                var entryBitLenNode = entryNode.SelectSingleNode("BitLen");
                                                                var entryNameNode = entryNode.SelectSingleNode("Name");
                                                                var entryIndexNode = entryNode.SelectSingleNode("Index");

                                                                int bitLen;
                                                                // An entry without a parsable BitLen is skipped
                                                                // entirely and does not move the offset.
                                                                if (entryBitLenNode != null && int.TryParse(entryBitLenNode.InnerText, out bitLen))
                                                                {
                                                                    if (entryNameNode != null && !string.IsNullOrEmpty(entryNameNode.InnerText))
                                                                    {
                                                                        var pdoItem = new TargetSystemProcessImagePdoItem(targetSystemPdo)
                                                                        {
                                                                            BitOffs = pdoOffset,
                                                                            BitSize = bitLen,
                                                                            Name = entryNameNode.InnerText
                                                                        };
                                                                        targetSystemPdo.Elements.Add(pdoItem);

                                                                        pdoOffset += pdoItem.BitSize;
                                                                        targetSystemPdo.BitSize += bitLen;
                                                                    }
                                                                    else if (entryIndexNode != null && entryIndexNode.InnerText.ParseHexDecValue() == 0)
                                                                    {
                                                                        // padding in pdo
                                                                        pdoOffset += bitLen;
                                                                        // Padding creates no item but still counts toward
                                                                        // the offset and BitSize, so later items keep their
                                                                        // positions from the XML. An entry with no name and
                                                                        // a non-zero Index is skipped without moving
                                                                        // anything.
                                                                        targetSystemPdo.BitSize += bitLen;
                                                                    }
                                                                }
                                                            }

                                                            // The shared offset advances by the PDO's full size,
                                                            // padding included, before the BitSizeSpecified
                                                            // check. A PDO that is not added therefore still
                                                            // takes up its bits.
                                                            if (pdoNode.Name == "TxPdo")
                                                            {
                                                                txOffset += targetSystemPdo.BitSize;
                                                            }
                                                            else
                                                            {
                                                                rxOffset += targetSystemPdo.BitSize;
                                                            }

                                                            // Only PDOs reporting BitSizeSpecified are numbered
                                                            // and added. For example, without PROFIsafe the
                                                            // first one gets OrderId 9 and the next 10.
                                                            if (targetSystemPdo.BitSizeSpecified)
                                                            {
                                                                ++orderId;
                                                                targetSystemPdo.OrderId = orderId;
                                                                targetSystemPdo.Name = pdoNameNode.InnerText;
                                                                processImage.Pdos.Add(targetSystemPdo);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the element for one safety alias device inside pdo, starting at bitOffs. Its size
        /// comes from the data type for the PDO's direction. FSoE or PROFIsafe frames are split
        /// into protocol subitems, and the entries of the device's first PDO for that direction are
        /// merged in by offset.
        /// </summary>
        private TargetSystemProcessImagePdoItem CreateSafePdoItem(TargetSystemProcessImagePdo pdo, AliasDeviceHandling.SafetyAliasDevice sad, int bitOffs, SafetyAliasDevice safAd)
        {
            Pdo dPdo = null;
            var bitSize = -1;
            // The base name comes from the active target system's process image. A " TxPDO" or "
            // RxPDO" suffix is appended below according to direction.
            var pdoName = sad.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemProcessImage.ProcessImageAliasDeviceName(sad);
            var typeName = string.Empty;
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                // bitSize stays -1 when the data type cannot give a size for this direction.
                if (sad.DataType.CanGetBitSize(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc))
                {
                    bitSize = (int)sad.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc);
                }
                // Only the first device PDO of this direction supplies entries. Any further ones
                // are not read.
                if (safAd.TxPdosSpecified)
                {
                    dPdo = safAd.TxPdos.ElementAt(0);
                }
                pdoName += " TxPDO";
                // The XML type name's prefix selects the protocol subitem layout below.
                typeName = ((DataTypeHandling.DataType)sad.DataType).GetXmlName(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc, new DataTypeHandling.TcTypeDictionary(sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy()));
            }
            else if (pdo is TargetSystemProcessImageRxPdo)
            {
                if (sad.DataType.CanGetBitSize(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc))
                {
                    bitSize = (int)sad.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc);
                }
                if (safAd.RxPdosSpecified)
                {
                    dPdo = safAd.RxPdos.ElementAt(0);
                }
                pdoName += " RxPDO";
                typeName = ((DataTypeHandling.DataType)sad.DataType).GetXmlName(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc, new DataTypeHandling.TcTypeDictionary(sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy()));
            }

            // If pdo is neither tx nor rx, the element gets size -1, no name suffix and no
            // subitems, because typeName stays empty and dPdo stays null.
            var subElement = new TargetSystemProcessImagePdoItem(pdo)
            {
                BitSize = bitSize,
                BitOffs = bitOffs,
                Id = safAd.Id,
                Name = pdoName
            };

            TargetSystemProcessImagePdoSubItem subItem;
            // An FSoE frame gets an 8-bit command at offset 0, 16-bit CRCs at fixed positions, and
            // a 16-bit connection id in the last 16 bits.
            if (typeName.StartsWith("FSOE_"))
            {
                subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                subItem.BitOffs = bitOffs;
                subItem.BitSize = 8;
                subItem.Name = "FSoE CMD";
                subElement.SubElements.Add(subItem);

                int subIndex = 0;
                // A 48-bit frame puts its only CRC at 16 and the connection id at 32. Other sizes
                // start at 24 and step by 32. Example: for 88 bits, CRC_0 is at 24, CRC_1 at 56,
                // the loop stops at 88 (not below 72), and the connection id is at 72.
                var crcSize = bitSize == 48 ? 16 : 24;
                for (var i = crcSize; i < (bitSize - 16); i += 32)
                {
                    subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                    subItem.BitOffs = bitOffs + i;
                    subItem.BitSize = 16;
                    subItem.Name = string.Format("FSoE CRC_{0}", subIndex);
                    subElement.SubElements.Add(subItem);
                    ++subIndex;
                }

                subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                subItem.BitOffs = bitOffs + bitSize - 16;
                subItem.BitSize = 16;
                subItem.Name = "FSoE ConnID";
                subElement.SubElements.Add(subItem);
            }
            else if (typeName.StartsWith("PROFISAFEMESSAGE_"))
            {
                // A PROFIsafe message gets four 8-bit header subitems covering its last 32 bits.
                // Example: for 64 bits, header bytes 0 to 3 sit at 32, 40, 48 and 56.
                for (var i = bitSize - 32; i < bitSize; i += 8)
                {
                    subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                    subItem.BitOffs = bitOffs + i;
                    subItem.BitSize = 8;
                    subItem.Name = string.Format("PROFIsafe Header Byte {0}", (i - (bitSize - 32)) / 8);
                    subElement.SubElements.Add(subItem);
                }
            }

            if (dPdo != null)
            {
                // Each device PDO entry becomes a subitem. Its offset is relative to the device
                // element, so bitOffs is added to it.
                foreach (PdoItem pdoItem in dPdo)
                {
                    subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                    subItem.BitOffs = bitOffs + pdoItem.BitOffs;
                    // An entry without an explicit BitSize takes its size from its type. An
                    // unnamed entry leaves the subitem's name unset.
                    subItem.BitSize = pdoItem.BitSizeSpecified ? pdoItem.BitSize : pdoItem.Type.GetBitSize();
                    if (pdoItem.NameSpecified)
                    {
                        subItem.Name = pdoItem.Name;
                    }

                    // The protocol subitems were added in ascending offset order, so inserting
                    // before the first subitem with a greater offset keeps the list sorted.
                    // Example: with CMD at 0, CRC_0 at 16 and ConnID at 32, an entry at 8 goes to
                    // index 1. An entry at an existing offset goes after the subitem already
                    // there.
                    var idx = subElement.SubElements.FindIndex(e => e.BitOffs > subItem.BitOffs);
                    if (idx < 0)
                    {
                        idx = subElement.SubElements.Count;
                    }
                    subElement.SubElements.Insert(idx, subItem);
                }
            }

            return subElement;
        }

        /// <summary>
        /// Same sizing, FSoE layout and entry merging as CreateSafePdoItem. The name has no TxPDO
        /// or RxPDO suffix, and PROFISAFEMESSAGE_ types get no header subitems.
        /// </summary>
        private TargetSystemProcessImagePdoItem CreateSafePdoItemAX891x(TargetSystemProcessImagePdo pdo, AliasDeviceHandling.SafetyAliasDevice sad, int bitOffs, SafetyAliasDevice safAd)
        {
            Pdo dPdo = null;
            var bitSize = -1;
            var pdoName = sad.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemProcessImage.ProcessImageAliasDeviceName(sad);
            var typeName = string.Empty;
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                if (sad.DataType.CanGetBitSize(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc))
                {
                    bitSize = (int)sad.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc);
                }
                if (safAd.TxPdosSpecified)
                {
                    dPdo = safAd.TxPdos.ElementAt(0);
                }
                typeName = ((DataTypeHandling.DataType)sad.DataType).GetXmlName(DataTypeHandling.DataTypeConversionTarget.OutputFromSafetyPlc, new DataTypeHandling.TcTypeDictionary(sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy()));
            }
            else if (pdo is TargetSystemProcessImageRxPdo)
            {
                if (sad.DataType.CanGetBitSize(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc))
                {
                    bitSize = (int)sad.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc);
                }
                if (safAd.RxPdosSpecified)
                {
                    dPdo = safAd.RxPdos.ElementAt(0);
                }
                typeName = ((DataTypeHandling.DataType)sad.DataType).GetXmlName(DataTypeHandling.DataTypeConversionTarget.InputToSafetyPlc, new DataTypeHandling.TcTypeDictionary(sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy()));
            }

            var subElement = new TargetSystemProcessImagePdoItem(pdo)
            {
                BitSize = bitSize,
                BitOffs = bitOffs,
                Id = safAd.Id,
                Name = pdoName
            };

            TargetSystemProcessImagePdoSubItem subItem;
            // Same FSoE split as in CreateSafePdoItem. Example: a 48-bit frame gives CMD at 0,
            // CRC_0 at 16 and ConnID at 32.
            if (typeName.StartsWith("FSOE_"))
            {
                subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                subItem.BitOffs = bitOffs;
                subItem.BitSize = 8;
                subItem.Name = "FSoE CMD";
                subElement.SubElements.Add(subItem);

                int subIndex = 0;
                var crcSize = bitSize == 48 ? 16 : 24;
                for (var i = crcSize; i < (bitSize - 16); i += 32)
                {
                    subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                    subItem.BitOffs = bitOffs + i;
                    subItem.BitSize = 16;
                    subItem.Name = string.Format("FSoE CRC_{0}", subIndex);
                    subElement.SubElements.Add(subItem);
                    ++subIndex;
                }

                subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                subItem.BitOffs = bitOffs + bitSize - 16;
                subItem.BitSize = 16;
                subItem.Name = "FSoE ConnID";
                subElement.SubElements.Add(subItem);
            }

            if (dPdo != null)
            {
                foreach (PdoItem pdoItem in dPdo)
                {
                    subItem = new TargetSystemProcessImagePdoSubItem(subElement);
                    subItem.BitOffs = bitOffs + pdoItem.BitOffs;
                    subItem.BitSize = pdoItem.BitSizeSpecified ? pdoItem.BitSize : pdoItem.Type.GetBitSize();
                    if (pdoItem.NameSpecified)
                    {
                        subItem.Name = pdoItem.Name;
                    }

                    // Insertion by offset keeps the subitems ordered, as in CreateSafePdoItem.
                    var idx = subElement.SubElements.FindIndex(e => e.BitOffs > subItem.BitOffs);
                    if (idx < 0)
                    {
                        idx = subElement.SubElements.Count;
                    }
                    subElement.SubElements.Insert(idx, subItem);
                }
            }

            return subElement;
        }

        /// <summary>
        /// Builds the element for one standard alias device at bitOffs. Its size comes from the
        /// standard conversion target for the PDO's direction, and it has no subitems. Unlike the
        /// safe variant, GetBitSize is called without a CanGetBitSize check first.
        /// </summary>
        private TargetSystemProcessImagePdoItem CreateStandardPdoItem(TargetSystemProcessImagePdo pdo, AliasDeviceHandling.StandardAliasDevice stdAliasDevice, int bitOffs, StandardAliasDevice std)
        {
            var bitSize = -1;
            var pdoName = stdAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemProcessImage.ProcessImageAliasDeviceName(stdAliasDevice);
            if (pdo is TargetSystemProcessImageTxPdo)
            {
                bitSize = (int)stdAliasDevice.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.StandardOutputFromSafetyPlc);
                if (std.TxPdosSpecified)
                {
                    std.TxPdos.ElementAt(0);
                }
            }
            else if (pdo is TargetSystemProcessImageRxPdo)
            {
                bitSize = (int)stdAliasDevice.DataType.GetBitSize(DataTypeHandling.DataTypeConversionTarget.StandardInputToSafetyPlc);
                if (std.RxPdosSpecified)
                {
                    std.RxPdos.ElementAt(0);
                }
            }
            else
            {
                // A PDO that is neither tx nor rx yields null, so callers must handle a missing
                // element.
                return null;
            }

            // The element takes its Id from the second device object and its name from the active
            // target system's naming, with no direction suffix.
            return new TargetSystemProcessImagePdoItem(pdo)
            {
                BitSize = bitSize,
                BitOffs = bitOffs,
                Id = std.Id,
                Name = pdoName
            };
        }

        #endregion
    }
}
