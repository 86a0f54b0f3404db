/*
 * Contract between alias devices and the target system's process image. It resolves paths and
 * names from an object id, an alias device with a direction, or a single alias device I/O, and
 * lists the paths these are linked to. It also selects target hardware and checks for and creates
 * mappings. Most methods return a bool together with their results in out parameters.
 * CanCreateMapping and CreateMapping take matching inputs.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using TCatSysManagerLib;
using System;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface ITargetSystemProcessImage
    {
        void UpdateProcessImage(EventArgs e);
        bool GetPath(uint objectId, out string path);
        bool GetPath(AliasDevice alias, IoDirection direction, out string path);
        bool GetLinkedToPaths(AliasDevice alias, IoDirection direction, out List<string> paths);
        bool GetPath(IAliasDeviceIO io, out string path);
        bool GetLinkedToPaths(IAliasDeviceIO io, out List<string> paths);
        bool GetName(AliasDevice ad, out string path);
        bool SelectTargetHardware(SafetyAliasDevice alias, out uint objectId, out ITcSmTreeItem treeItem);
        bool CanCreateMapping(AliasDevice alias, IoDirection direction);
        bool CanCreateMapping(IAliasDeviceIO io);
        bool CreateMapping(AliasDevice alias, IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems);
        bool CreateMapping(IAliasDeviceIO io, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems);
        /// <summary>
        /// Hands back, through out parameters, the receive and transmit PDO tree items matching a
        /// safety alias device; it returns no success flag.
        /// </summary>
        void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo);
    }
}
