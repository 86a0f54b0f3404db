/*
 * Works out the serialization ids that link variable usages to elements of the exported TwinCAT 3
 * XML, and fills the target system process image with PDOs. The GetSerializationId overloads
 * dispatch on the kind of usage. Function block port usages map to a port id in the exported
 * function block. Alias device IO usages get an id built from the group, the device index, the IO
 * list, the direction and the IO's position. Group port usages are looked up by alias. Global
 * variable usages are first resolved through resolvers against mExportInfos.SafetyProjectNode.
 * InitializeProcessImage picks an initializer by terminal subtype and passes tx/rx bit offsets by
 * ref, so the helpers place items one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using EnvDTE80;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using SalFunctionBlock = FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock;
using SalInPort = FenteFen.SALDesigner.SafetyApplicationLanguage.InPort;
using SalOutPort = FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort;
using SalUserFunctionBlock = FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
using ProjectAliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice;
using ProjectSafetyAliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Routes a usage to the overload for its concrete type. Any usage that is not an
        /// FbPortUsage, AliasDeviceIoUsage or GroupPortUsage returns false with id null. Function
        /// block ports are looked up in the group's Application, while alias device and group ports
        /// need the group itself.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, VariableUsage usage, TwinSafeGroup tsGroup, out string id)
        {
            id = null;
            var result = false;

            if (usage is FbPortUsage)
            {
                result = GetSerializationId(messages, (FbPortUsage) usage, tsGroup.Application, out id);
            }
            else if (usage is AliasDeviceIoUsage)
            {
                result = GetSerializationId(messages, (AliasDeviceIoUsage) usage, tsGroup, out id);
            }
            else if (usage is GroupPortUsage)
            {
                result = GetSerializationId(messages, (GroupPortUsage) usage, tsGroup, out id);
            }

            return result;
        }

        /// <summary>
        /// Inside a user function block, only function block port usages can be resolved; every
        /// other usage kind returns false.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, VariableUsage usage, UserFB userFB, out string id)
        {
            id = null;
            var result = false;

            if (usage is FbPortUsage)
            {
                result = GetSerializationId(messages, (FbPortUsage) usage, userFB.Application, out id);
            }

            return result;
        }

        /// <summary>
        /// Resolves a global variable's function block port usage to its port in the project. It
        /// then takes the exported group whose OrderId equals the port's
        /// SafetyApplication.GroupOrderId and reads the id from that group's application. If the
        /// resolver returns null, the result is false.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, GlobalVariableFbPortUsage usage, TwinSafeGroups tsGroups, out string id)
        {
            id = null;
            var result = false;
            
            // A new resolver is built on each call from the current safety project node, so
            // lookups always reflect that node.
            IFbPortUsageResolver fbPortUsageResolver = new FbPortUsageResolver(mExportInfos.SafetyProjectNode);
            var fbPort = fbPortUsageResolver.Resolve(usage);

            if (fbPort != null)
            {
                TwinSafeGroup tsGroup = tsGroups.FirstOrDefault(i => (i.OrderId == fbPort.SafetyApplication.GroupOrderId));

                // A blank id is treated as failure even when the inner lookup succeeded.
                result = GetSerializationId(messages, fbPort, tsGroup.Application, out id)
                    && !string.IsNullOrWhiteSpace(id);
            }

            return result;
        }

        /// <summary>
        /// A usage without a FunctionBlockPort yields false. Otherwise the port itself decides the
        /// id.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, FbPortUsage usage, Application application, out string id)
        {
            id = null;
            var result = false;

            var port = usage.FunctionBlockPort;
            if (port != null)
            {
                result = GetSerializationId(messages, port, application, out id)
                    && !string.IsNullOrWhiteSpace(id);
            }

            return result;
        }

        /// <summary>
        /// Finds the exported function block whose OrderId equals the SAL block's OrderOfExecution,
        /// then the port with the same PortName on the matching side. First throws if either lookup
        /// finds nothing. A port that is neither an in-port nor an out-port leaves id null, so the
        /// result is false.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, FunctionBlockPort port, Application application, out string id)
        {
            id = null;
            var result = false;

            if (port.FbBase is SalFunctionBlock)
            {
                var fb = application.Networks.SelectMany(n => n.FunctionBlocks).First(x => x.OrderId == ((SalFunctionBlock) port.FbBase).OrderOfExecution) as FunctionBlock;

                if (port is SalInPort)
                {
                    var tc3Port = fb.Inports.First(p => (p.PortName == port.PortName));
                    id = tc3Port.Id;
                }
                else if (port is SalOutPort)
                {
                    var tc3Port = fb.Outports.First(p => (p.PortName == port.PortName));
                    id = tc3Port.Id;
                }

                result = !string.IsNullOrWhiteSpace(id);
            }
            else if (port.FbBase.UserFunctionBlock != null)
            {
                var uf = application.Networks.SelectMany(n => n.FunctionBlocks).First(x => x.OrderId == ((SalUserFunctionBlock)port.FbBase).OrderOfExecution) as UserFunctionBlock;
                if (port is SalInPort)
                {
                    var tc3Port = uf.Inports.First(p => (p.PortName == port.PortName));
                    id = tc3Port.Id;
                }
                else if (port is SalOutPort)
                {
                    var tc3Port = uf.Outports.First(p => (p.PortName == port.PortName));
                    id = tc3Port.Id;
                }

                result = !string.IsNullOrWhiteSpace(id);
            }
            
            return result;
        }

        /// <summary>
        /// Resolves a global variable's alias device IO. The IO, its alias device and the device's
        /// group node must all be present, or the result is false. The exported group is chosen by
        /// the GroupOrderId of the model that the safety DSL returns for that group node.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, GlobalVariableAliasDeviceIoUsage usage, TwinSafeGroups tsGroups, out string id)
        {
            id = null;
            var result = false;

            IAliasDeviceIoUsageResolver aliasDeviceIoUsageResolver = new AliasDeviceIoUsageResolver(mExportInfos.SafetyProjectNode);
            IAliasDeviceIO io = aliasDeviceIoUsageResolver.Resolve<IAliasDeviceIO>(usage);

            if (io != null && io.AliasDevice != null && io.AliasDevice.GroupNode != null)
            {
                var groupAppl = mExportInfos.SafetyDsl.GetModel(io.AliasDevice.GroupNode);
                TwinSafeGroup tsGroup = tsGroups.FirstOrDefault(i => (i.OrderId == groupAppl.GroupOrderId));

                result = GetSerializationId(messages, io, tsGroup, out id)
                    && !string.IsNullOrWhiteSpace(id);
            }

            return result;
        }

        /// <summary>
        /// Here the group is already known, so only the IO needs resolving. If the IO is not found,
        /// the result is false.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, AliasDeviceIoUsage usage, TwinSafeGroup tsGroup, out string id)
        {
            id = null;
            var result = false;

            IAliasDeviceIoUsageResolver aliasDeviceIoUsageResolver = new AliasDeviceIoUsageResolver(mExportInfos.SafetyProjectNode);
            IAliasDeviceIO io = aliasDeviceIoUsageResolver.Resolve<IAliasDeviceIO>(usage);

            if (io != null)
            {
                result = GetSerializationId(messages, io, tsGroup, out id)
                    && !string.IsNullOrWhiteSpace(id);
            }

            return result;
        }

        /// <summary>
        /// Builds the id of an alias device IO. The device's 1-based index is its position among
        /// the group's alias devices sorted by SdsId. The IO's 1-based position is counted among
        /// IOs that match the filter below. Example: group id "g1", the third device by SdsId, an
        /// input that is second among the filtered inputs gives "g1_a3_i2". The same input in the
        /// internal list gives "g1_a3_li2".
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, IAliasDeviceIO io, TwinSafeGroup tsGroup, out string id)
        {
            id = null;
            var result = false;

            ProjectAliasDevice aliasDevice = io.AliasDevice;

            var app = mExportInfos.SafetyDsl.GetModel(aliasDevice.GroupNode);

            // Searches the groups nested in tsGroup for the one whose OrderId matches the alias
            // device's application. First throws if none matches.
            TwinSafeGroup group = tsGroup.TwinSafeGroups.First((g) => g.OrderId == app.GroupOrderId);

            // IndexOf returns -1 for a device missing from the sorted list, which makes the index
            // 0. The lookup below then needs a device id ending in "_a0".
            var aliasDeviceIndex =
                mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(aliasDevice.GroupNode).OrderBy(
                    (a) => a.SdsId).ToList().IndexOf(aliasDevice) + 1;

            var offlineDevice = group.AliasDevices.First((ad)=>ad.Id == group.Id+ "_a"+ aliasDeviceIndex);
            var id1 = offlineDevice.Id;
            List<IAliasDeviceIO> iosFiltered = null;

            // Only named IOs with a channel, in the same direction as io, and of a safety type
            // other than ProtocolData or Unknown count toward the position. Because of this,
            // protocol data and unnamed IOs do not shift the numbering.
            Predicate<IAliasDeviceIO> iosFilter =
                    x => x.Direction == io.Direction
                         && x.Channel != null
                         && x.SafetyType != IoSafetyType.ProtocolData
                         && x.SafetyType != IoSafetyType.Unknown
                         && !string.IsNullOrEmpty(x.Name);

            // Regular IOs get "_" and internal IOs get "_l" before the direction letter. An IO
            // found in neither list leaves iosFiltered null, and the result is false.
            if (io.AliasDevice.IOs.Contains(io))
            {
                iosFiltered = aliasDevice.IOs.Where(x => iosFilter(x)).ToList();
                id1 += "_";
            }
            else if (io.AliasDevice.InternalIOs.Contains(io))
            {
                iosFiltered = aliasDevice.InternalIOs.Where(x => iosFilter(x)).ToList();
                id1 += "_l";
            }

            // The direction switch runs even when iosFiltered is null, so an IO with an unknown
            // direction always throws.
            switch (io.Direction)
            {
                case IoDirection.In:
                    id1 += "i";
                    break;

                case IoDirection.Out:
                    id1 += "o";
                    break;

                default:
                    throw new Exception("Unknown direction of IAliasDeviceIO.");
            }

            if (iosFiltered != null)
            {
                // An IO excluded by the filter has index -1 and yields false with id null.
                int index = iosFiltered.IndexOf(io);
                if (0 <= index)
                {
                    index++;
                    id = id1 + index;
                    result = true;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Resolves a global variable's group port and finds the exported group by the port's
        /// application GroupOrderId. It then looks for a group input or output whose Alias equals
        /// the port type's name. A port type that is neither input nor output, or has no matching
        /// alias, yields false.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, GlobalVariableGroupPortUsage usage, TwinSafeGroups tsGroups, out string id)
        {
            id = null;
            var result = false;

            IGroupPortUsageResolver groupPortUsageResolver = new GroupPortUsageResolver(mExportInfos.SafetyProjectNode);
            var groupPort = groupPortUsageResolver.Resolve(usage);

            if (groupPort != null)
            {
                TwinSafeGroup tsGroup = tsGroups.FirstOrDefault(i => (i.OrderId == groupPort.SafetyApplication.GroupOrderId));

                GroupPort port = null;
                if (groupPort.Type.IsInput())
                {
                    port = tsGroup.GroupInputs.FirstOrDefault((p) => p.Alias == groupPort.Type.ToString());
                }
                else if (groupPort.Type.IsOutput())
                {
                    port = tsGroup.GroupOutputs.FirstOrDefault((p) => p.Alias == groupPort.Type.ToString());
                }

                if (port != null)
                {
                    id = port.Id;
                    result = !string.IsNullOrWhiteSpace(id);
                }
            }

            return result;
        }

        /// <summary>
        /// Same alias lookup as the global variant, but the port type comes straight from the
        /// usage's TwinSAFEGroupAliasPort, so no resolver is needed.
        /// </summary>
        private bool GetSerializationId(ConversionMessages messages, GroupPortUsage usage, TwinSafeGroup tsGroup, out string id)
        {
            id = null;
            var result = false;

            GroupPort port = null;
            var groupPortType = usage.TwinSAFEGroupAliasPort.Type;
            if (groupPortType.IsInput())
            {
                port = tsGroup.GroupInputs.FirstOrDefault((p) => p.Alias == groupPortType.ToString());
            }
            else if (groupPortType.IsOutput())
            {
                port = tsGroup.GroupOutputs.FirstOrDefault((p) => p.Alias == groupPortType.ToString());
            }

            if (port != null)
            {
                id = port.Id;
                result = !string.IsNullOrWhiteSpace(id);
            }

            return result;
        }

        /// <summary>
        /// Only hardware targets get a process image. Other target types add a warning and leave
        /// processImage unchanged.
        /// </summary>
        internal void InitializeProcessImage(ConversionMessages messages, TargetSystemProcessImage processImage, TargetSystemConfiguration.TypeEnum type, string subType)
        {
            if (type != TargetSystemConfiguration.TypeEnum.Hardware){
                messages.AddMessage(ConversionMessageKind.Warning, String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc3XmlExporter_InitializeProcessImage_CannotProduceElement, "TargetSystemProcessImage", type));
                return;
            }

            try
            {

                // Both offsets start at zero and are passed by ref, so nested initializers add
                // their PDO items at consecutive bit positions.
                var rxOffset = 0;
                var txOffset = 0;
                switch (subType)
                {
                    case "EL6900":
                    case "EL6930":
                        InitializeProcessImageEL6900(messages, processImage, ref txOffset, ref rxOffset);
                        break;
                    case "EL6910":
                    case "EL1918":
                    case "EJ6910":
                        InitializeProcessImageEL6910(messages, processImage, ref txOffset, ref rxOffset);
                        break;
                    case "EK1960":
                        InitializeProcessImageEK1960(messages, processImage, ref txOffset, ref rxOffset);
                        break;
                    case "AX891x":
                        InitializeProcessImageAX891x(messages, processImage, ref txOffset, ref rxOffset);
                        break;
                    case "EL2911":
                        InitializeProcessImageEL2911(messages, processImage, ref txOffset, ref rxOffset);
                        break;
                    // An unrecognised subtype falls back to the configured target system type. A
                    // configuration of any other type adds nothing.
                    default:
                        var targetSystemConfig = mExportInfos.TargetSystemConfig;
                        if (targetSystemConfig is TargetSystemConfigLogicAndIOEK1960Based)
                        {
                            InitializeProcessImageLogicAndIOEK1960Based(messages, processImage, ref txOffset, ref rxOffset);
                        }
                        else if (targetSystemConfig is TargetSystemConfigAX891x)
                        {
                            InitializeProcessImageAX891x(messages, processImage, ref txOffset, ref rxOffset);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                messages.AddMessage(ConversionMessageKind.Error, e);
                messages.AddMessage(ConversionMessageKind.Info, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc3XmlExporter_InitializeProcessImage_TargetSystemProcessImage);
            }
        }

        /// <summary>
        /// Collects one safe item per alias device into a single tx PDO, in list order. BitSize is
        /// reset, then grows by each item's size while txOffset advances by the same amount.
        /// Example: two items of 48 bits with txOffset 0 land at 0 and 48, and give BitSize 96 and
        /// txOffset 96. The PDO is added once after the loop, even if the list is empty.
        /// </summary>
        private void InitializeSafetyAliasDeviceProcessImage(ConversionMessages messages, TargetSystemProcessImage processImage,
            List<ProjectSafetyAliasDevice> aliasDevicesList, TargetSystemProcessImageTxPdo safetyAliasTxPdo, ref int txOffset)
        {
            safetyAliasTxPdo.BitSize = 0;
            foreach (ProjectSafetyAliasDevice safetyAliasDevice in aliasDevicesList)
            {
                var aliasDeviceIndex =
                    mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(safetyAliasDevice.GroupNode).OrderBy(
                        (a) => a.SdsId).ToList().IndexOf(safetyAliasDevice) + 1;
                var sApp = mExportInfos.SafetyDsl.GetModel(safetyAliasDevice.GroupNode);
                // The exported group is matched through its application's TwinSafeGroup OrderId
                // against the GroupOrderId of the device's model.
                var tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First((g) => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                // The device index uses the same SdsId ordering and "_a" suffix as the
                // serialization ids, so both refer to the same exported device.
                var od = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + aliasDeviceIndex);

                var pdoItem = CreateSafePdoItem(safetyAliasTxPdo, safetyAliasDevice, txOffset, od);
                safetyAliasTxPdo.Elements.Add(pdoItem);
                txOffset += pdoItem.BitSize;
                safetyAliasTxPdo.BitSize += pdoItem.BitSize;
            }
            processImage.Pdos.Add(safetyAliasTxPdo);
        }

        /// <summary>
        /// On AX891x targets each alias device has its own tx PDO. The entries are processed in PDO
        /// OrderId order, so offsets follow that order rather than the order of the dictionary.
        /// Each PDO is reset, given one item and added to the process image inside the loop.
        /// </summary>
        private void InitializeSafetyAliasDeviceProcessImageAX891x(ConversionMessages messages, TargetSystemProcessImage processImage,
            Dictionary<ProjectSafetyAliasDevice, TargetSystemProcessImageTxPdo> safetyAliasTxPdoDict, ref int txOffset)
        {
            foreach (var aliasDeviceWithPdo in safetyAliasTxPdoDict.OrderBy(p=>p.Value.OrderId))
            {
                aliasDeviceWithPdo.Value.BitSize = 0;

                var aliasDeviceIndex =
                mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(aliasDeviceWithPdo.Key.GroupNode).OrderBy(
                    (a) => a.SdsId).ToList().IndexOf(aliasDeviceWithPdo.Key) + 1;

                var sApp = mExportInfos.SafetyDsl.GetModel(aliasDeviceWithPdo.Key.GroupNode);
                var tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First((g) => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                var od = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + aliasDeviceIndex);

                var pdoItem = CreateSafePdoItemAX891x(aliasDeviceWithPdo.Value, aliasDeviceWithPdo.Key, txOffset, od);
                aliasDeviceWithPdo.Value.Elements.Add(pdoItem);
                txOffset += pdoItem.BitSize;
                aliasDeviceWithPdo.Value.BitSize += pdoItem.BitSize;

                processImage.Pdos.Add(aliasDeviceWithPdo.Value);
            }
        }

        /// <summary>
        /// Receive-side counterpart of the tx overload: same ordering and per-device PDOs, with
        /// rxOffset advancing by each item's bit size.
        /// </summary>
        private void InitializeSafetyAliasDeviceProcessImageAX891x(ConversionMessages messages, TargetSystemProcessImage processImage,
            Dictionary<ProjectSafetyAliasDevice, TargetSystemProcessImageRxPdo> safetyAliasRxPdoDict, ref int rxOffset)
        {
            foreach (var aliasDeviceWithPdo in safetyAliasRxPdoDict.OrderBy(p => p.Value.OrderId))
            {
                aliasDeviceWithPdo.Value.BitSize = 0;

                var aliasDeviceIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(aliasDeviceWithPdo.Key.GroupNode).OrderBy((a) => a.SdsId).ToList().IndexOf(aliasDeviceWithPdo.Key) + 1;
                var sApp = mExportInfos.SafetyDsl.GetModel(aliasDeviceWithPdo.Key.GroupNode);
                var tsGroup = processImage.TwinCATExport.ApplicationConfiguration.TwinSafeGroups.First((g) => g.Application.TwinSafeGroup.OrderId == sApp.GroupOrderId);
                var od = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + aliasDeviceIndex);

                var pdoItem = CreateSafePdoItemAX891x(aliasDeviceWithPdo.Value, aliasDeviceWithPdo.Key, rxOffset, od);
                aliasDeviceWithPdo.Value.Elements.Add(pdoItem);
                rxOffset += pdoItem.BitSize;
                aliasDeviceWithPdo.Value.BitSize += pdoItem.BitSize;

                processImage.Pdos.Add(aliasDeviceWithPdo.Value);
            }
        }
    }
}
