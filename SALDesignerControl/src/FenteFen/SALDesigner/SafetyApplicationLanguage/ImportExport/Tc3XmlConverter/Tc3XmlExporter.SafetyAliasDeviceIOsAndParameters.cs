/*
 * Fills an exported safety alias device and application configuration from the designer model. For
 * one IO direction it adds a single Rx or Tx PDO that lists the qualifying internal IOs as items.
 * It resolves the path of the device's terminal in the system manager tree, returning null when no
 * matching terminal is found. It copies the device's exported safety parameters in order and
 * builds user FB port relations for the user FBs and TwinSAFE groups recorded in mExportInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Modeling;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	internal partial class Tc3XmlExporter : ISafetyProjectExporter
	{
        /// <summary>
        /// Adds at most one PDO to safetyAliasDevice: an RxPdo when inInputDirection is true,
        /// otherwise a TxPdo, whose items are the internal IOs of that direction.
        /// </summary>
        private void InitializeSafetyAliasDeviceInternalIOs(
                    SafetyAliasDevice safetyAliasDevice,
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad,
                    bool inInputDirection)
        {
            IoDirection direction = IoDirection.In;
            if (!inInputDirection) { direction = IoDirection.Out; }
            // Nothing is added, not even an empty PDO, unless at least one internal IO of this
            // direction has a Channel.
            if (sad.InternalIOs.Where(
                    (iio) => 
                        iio.Direction == direction &&
                        iio.Channel != null).Count() == 0) { return; }
            Pdo oPdo = null;
            if (inInputDirection)
            {
                RxPdo rxPdo = new RxPdo(safetyAliasDevice);
                safetyAliasDevice.Add(rxPdo);
                oPdo = rxPdo;
            }
            else
            {
                TxPdo txPdo = new TxPdo(safetyAliasDevice);
                safetyAliasDevice.Add(txPdo);
                oPdo = txPdo;
            }
            if (sad.InternalIOs.Count(
                    (iio) => iio.Direction == direction) > 0)
            {
                // The PDO size sums every IO of the direction, including ones without a channel or
                // carrying protocol data that get no item below; for example, two 8-bit IOs and
                // one 16-bit IO give 32.
                oPdo.BitSize = sad.InternalIOs.Where(
                        (iio) => iio.Direction == direction).Sum((io) => io.BitSize);
            }
            else if (sad.InternalIOs.Count(
                    (iio) => iio.Direction == IoDirection.Out) > 0)
            {
                oPdo.BitSize = sad.InternalIOs.Where(
                        (iio) => iio.Direction == IoDirection.Out).Sum((io) => io.BitSize);
            }
            
            // The counter advances only for emitted items, so item ids stay gapless among the
            // filtered IOs.
            int counter = 1;
            // Only IOs with a Channel, a SafetyType other than ProtocolData and a nonzero
            // SafetyType become PDO items.
            foreach (var ios in (from ioss in sad.InternalIOs.Where(
                        (ios) => ios.Direction == direction &&
                        ios.Channel != null && 
                        ios.SafetyType != IoSafetyType.ProtocolData &&
                        (int)ios.SafetyType != 0) select ioss))
            {
                var iopdoitem = new PdoItem(oPdo);
                string idstr = string.Empty;
                // A Direction value of 0 gives the prefix "li", anything else "lo"; for device Id
                // "D5", the third emitted output becomes "D5_lo3".
                if ((int)ios.Direction == 0) { idstr = string.Format("li{0}", counter); }
                else { idstr = string.Format("lo{0}", counter); }
                iopdoitem.Id = string.Format("{0}_{1}", safetyAliasDevice.Id, idstr);
                iopdoitem.Name = ios.Name;
                // A DataType string outside these six cases leaves Type at whatever the PdoItem
                // constructor set.
                switch(ios.DataType)
                {
                    case "BIT": iopdoitem.Type = TypeEnum.BIT; break;
                    case "BYTE": iopdoitem.Type = TypeEnum.BYTE; break;
                    case "INT": iopdoitem.Type = TypeEnum.INT; break;
                    case "UINT": iopdoitem.Type = TypeEnum.UINT; break;
                    case "DINT": iopdoitem.Type = TypeEnum.DINT; break;
                    case "UDINT": iopdoitem.Type = TypeEnum.UDINT; break;
                }
                iopdoitem.BitOffs = ios.BitOffsMessage;
                iopdoitem.BitSize = ios.BitSize;
                iopdoitem.IsSafeTimer = ios.IsSafeTimer;
                if(ios is EsiFsoeAliasDeviceIO)
                {
                    EsiFsoeAliasDeviceIO eio = ios as EsiFsoeAliasDeviceIO;
                    // Index and SubIndex are copied only when Index is nonzero.
                    if(eio.Index != 0) { iopdoitem.Index = eio.Index; iopdoitem.SubIndex = eio.SubIndex; }
                }
                if(ios is ISelectableMapInfoDataAliasDeviceIO)
                {
                    iopdoitem.MapInfoData = ((ISelectableMapInfoDataAliasDeviceIO)ios).MapInfoData;
                }
                oPdo.Add(iopdoitem);
                ++counter;
            }
        }

        /// <summary>
        /// Resolves the terminal path using the alias device's own ObjectId.
        /// </summary>
        private string GetIoPath(SafetyAliasDevice safetyAliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad)
        {
            return GetIoPath(safetyAliasDevice, sad, (int)sad.ObjectId);
        }

        /// <summary>
        /// Returns the PathName of a terminal whose ItemType and ItemSubType match the device, or
        /// null; only device types 60 and 6 are looked up, and any exception during lookup also
        /// yields null.
        /// </summary>
        private string GetIoPath(SafetyAliasDevice safetyAliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad, int objectId)
        {
            string terminalPath = null;
            ITcSysManager5 sm = sad.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();

            ITcSmTreeItem terminal = null;
            if(safetyAliasDevice.Type == 60)
            {
                try
                {
                    if (objectId != 0 && sm != null)
                    {
                        // The stored id is used only to reach the parent node; among its children,
                        // exactly one item of type 60 with the wanted subtype must exist, because
                        // zero or several matches leave terminal null.
                        ITcSmTreeItem oldterm = sm.LookupTreeItemById(0, objectId);
                        List<ITcSmTreeItem> NewTerminals = new List<ITcSmTreeItem>();
                        foreach (ITcSmTreeItem tsti in oldterm.Parent)
                        {
                            if (tsti.ItemType == 60 && tsti.ItemSubType == sad.Type.SubType)
                            {
                                NewTerminals.Add(tsti);
                            }
                        }
                        if (NewTerminals.Count == 1) { terminal = NewTerminals[0]; }
                    }
                    // Confirms that the chosen item matches both the exported device type and the
                    // designer subtype before its path is used.
                    if (terminal != null)
                    {
                        if (terminal.ItemType != safetyAliasDevice.Type || terminal.ItemSubType != sad.Type.SubType)
                        {
                            terminal = null;
                        }
                    }
                }
                catch (Exception) { terminal = null; }
            }
            else if(safetyAliasDevice.Type == 6)
            {
                try
                {
                    // If sm is null, this call throws and the catch below turns it into a null
                    // result.
                    terminal = sm.LookupTreeItemById(0, objectId);
                    int iItemSubType = 0;
                    // Designer subtypes 19 and 29 map to tree subtypes 1904 and 2904; any other
                    // subtype throws, so the path comes back null.
                    switch (sad.Type.SubType)
                    {
                        case 19: iItemSubType = 1904; break;
                        case 29: iItemSubType = 2904; break;
                        default: throw new System.FormatException();
                    }
                    if (terminal.ItemType != safetyAliasDevice.Type || terminal.ItemSubType != iItemSubType)
                    {
                        terminal = null;
                    }
                }
                catch (Exception) { terminal = null; }
            }
            if (terminal != null)
            {
               terminalPath = terminal.PathName;
            }
            return terminalPath;
        }

        /// <summary>
        /// Does nothing when CanExportParameters returns false; when it returns true but
        /// ExportParameters fails, an exception naming the alias is thrown.
        /// </summary>
        private void SetSafetyParameters(SafetyAliasDevice safetyAliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad)
        {
            IList<String> parameters = null;
            IList<String> parameterNames = null;
            if (sad.CanExportParameters(out parameters))
            {
                if (sad.ExportParameters(out parameters, out parameterNames))
                {
                    SafetyParameters safetyParameters = new SafetyParameters(safetyAliasDevice);
                    int id = 1;
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        SafetyParameter parameter = new SafetyParameter(safetyParameters);
                        parameter.Data = parameters[i];
                        // OrderId is 1-based and follows list order, so the first parameter gets 1
                        // and the third gets 3.
                        parameter.OrderId = id;

                        // parameterNames is indexed with the same i as parameters, so a non-null
                        // name list must be at least as long; blank names leave Name unset.
                        if (parameterNames != null && !string.IsNullOrWhiteSpace(parameterNames[i]))
                            parameter.Name = parameterNames[i];


                        safetyParameters.Add(parameter);
                        ++id;
                    }
                    // An empty parameter list leaves SafetyParameters unassigned on the device.
                    if(safetyParameters.Count > 0) { safetyAliasDevice.SafetyParameters = safetyParameters; }
                }
                else
                {
                    throw new Exception(String.Format("Failed to export safety parameters of SafetyAliasDevice '{0}'.", safetyAliasDevice.AliasName));
                }
            }
        }

        /// <summary>
        /// The UserFbPortRelations container is created only when some user FB is used, either
        /// directly or by id in libraries; otherwise the method returns without touching
        /// applConfig.
        /// </summary>
        private void InitializeUserFbPortRelations(ConversionMessages messages, ApplicationConfiguration applConfig)
        {
            if (mExportInfos.UsedUserFbs.Any() || mExportInfos.UsedUserFbIdsinLibs.Any())
            {
                applConfig.UserFbPortRelations = new UserFbPortRelations(applConfig);
            }
            else
            {
                return;
            }
            foreach (var varUserFb in mExportInfos.UsedUserFbs)
            {
                var safetyApplication = varUserFb.Value.Value;
                // First throws if no user FB in applConfig has this key, so UserFBs must already
                // hold every used user FB.
                var userFbApplication = applConfig.UserFBs.First((i) => i.Id == varUserFb.Key).Application;
                InitializeUserFbPortRelation(applConfig, applConfig.UserFbPortRelations, safetyApplication, userFbApplication);
            }
            foreach (var twinSafeGroup in applConfig.TwinSafeGroups)
            {
                // Each group's OrderId is narrowed to ushort to fetch its safety model, so OrderId
                // values are expected to fit in that range.
                var safetyApplication = mExportInfos.SafetyDsl.GetModel((ushort)twinSafeGroup.OrderId);
                var tsGroupApplication = twinSafeGroup.Application;
                InitializeUserFbPortRelation(applConfig, applConfig.UserFbPortRelations, safetyApplication, tsGroupApplication);
            }
        }
    }
}
