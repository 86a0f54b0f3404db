/*
 * Backs up process-image variables of a TwinSAFE PLC target before a change from an old to a new
 * name and restores them into the variables found afterwards. Each updater is used in two steps.
 * First, an AnalyzeCurrentProcessImage call finds tree items and stores one VarBackup per alias
 * device, keyed by SdsId. Then an UpdateLinks call looks the items up again and passes each
 * backup's Restore the matching variable. The mUpdateLinks flag carries state between the two
 * calls: a failure during analysis clears it, and UpdateLinks then does nothing. Exceptions in
 * UpdateLinks are swallowed, so a failing device silently ends the restore loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Project;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        #region Nested Classes

        protected partial class ConnectionLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            /// <summary>
            /// Selects alias devices whose group caption already equals e.NewName but resolves
            /// their tree items with e.OldName, while UpdateLinks resolves them without the old
            /// name; call this before UpdateLinks on the same instance.
            /// </summary>
            public void AnalyzeCurrentProcessImage(ApplicationLanguageChangedEventArgs e)
            {
                try
                {
                    // Only element 1 of each connection child is backed up, because sheetIndex is
                    // never advanced in this loop.
                    int sheetIndex = 1;
                    foreach (var sa in mSafetyAliasDevices.Where(a => a.GroupNode != null && a.GroupNode.Caption == e.NewName))
                    {
                        var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(e.OldName, sa) as ITcSmTreeItem;
                        if (aliasDeviceItem != null)
                        {
                            var connectionOutputsItem = aliasDeviceItem.LookupChild("ConnectionOutputs");
                            if (connectionOutputsItem == null)
                            {
                                // A missing ConnectionOutputs child clears mUpdateLinks and ends
                                // analysis, so UpdateLinks restores nothing, not even devices
                                // already backed up.
                                mUpdateLinks = false;
                                return;
                            }
                            var txpdoVar = new VarBackup(connectionOutputsItem[sheetIndex] as ITcVariable2, sheetIndex);
                            // Dictionary.Add throws on a second backup for the same SdsId; the
                            // catch below then disables the update.
                            mConnectionTxpdoVars.Add(sa.SdsId, txpdoVar);

                            var connectionInputsItem = aliasDeviceItem.LookupChild("ConnectionInputs");
                            if (connectionInputsItem == null)
                            {
                                mUpdateLinks = false;
                                return;
                            }
                            txpdoVar = new VarBackup(connectionInputsItem[sheetIndex] as ITcVariable2, sheetIndex);
                            mConnectionRxpdoVars.Add(sa.SdsId, txpdoVar);
                        }
                    }
                }
                catch
                {
                    // Any exception, such as a duplicate key or a failed lookup, turns the later
                    // UpdateLinks into a no-op.
                    mUpdateLinks = false;
                }
            }

            public void UpdateLinks(ApplicationLanguageChangedEventArgs e)
            {
                if (!mUpdateLinks)
                    return;
                try
                {
                    int sheetIndex = 1;
                    foreach (var sa in mSafetyAliasDevices.Where(a => a.GroupNode != null && a.GroupNode.Caption.Equals(e.NewName)))
                    {
                        // Uses the overload without the old name, so the item is found under the
                        // current naming.
                        var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(sa) as ITcSmTreeItem;
                        if (aliasDeviceItem != null)
                        {
                            var connectionOutputsItem = aliasDeviceItem.LookupChild("ConnectionOutputs");
                            if (connectionOutputsItem == null)
                            {
                                // Returning here also skips this device's inputs and every later
                                // device.
                                return;
                            }
                            var iVar2 = connectionOutputsItem[sheetIndex] as ITcVariable2;
                            // If the SdsId has no backup, FirstOrDefault returns a default pair
                            // whose Value is null; the call then throws, and the empty catch ends
                            // the loop.
                            mConnectionTxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(iVar2);

                            var connectionInputsItem = aliasDeviceItem.LookupChild("ConnectionInputs");
                            if (connectionInputsItem == null)
                            {
                                return;
                            }
                            iVar2 = connectionInputsItem[sheetIndex] as ITcVariable2;
                            mConnectionRxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(iVar2);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backs up and restores the "Connection Info Data" variable of mapped alias devices, with
        /// overload pairs for the whole process image, an alias device file rename and an
        /// application language rename. All overloads share mConnectionInfoVars, so analysing twice
        /// on one instance makes Add throw for an SdsId already stored.
        /// </summary>
        protected class ConnectionInfoLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            /// <summary>
            /// Filtered snapshot made with ToList in the constructor; later changes to the process
            /// image's list are not seen.
            /// </summary>
            protected List<SafetyAliasDevice> mSafetyAliasDevices;
            internal ProcessImageTSafetyPLC TargetSystemProcessImage { get; private set; }

            /// <summary>
            /// Starts true and is only ever cleared, by a failed or empty analysis.
            /// </summary>
            protected bool mUpdateLinks = true;
            protected Dictionary<int, VarBackup> mConnectionInfoVars = new Dictionary<int, VarBackup>();

            internal ConnectionInfoLinksProcessImageUpdater(ProcessImageTSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // Only devices with at least one of MapDiag, MapInputs, MapOutputs or MapState set
                // are tracked.
                mSafetyAliasDevices = processImage.mSafetyAliasDevices.Where(sa => sa.MapDiag || sa.MapInputs || sa.MapOutputs || sa.MapState).ToList();
            }

            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    // The Count check stops UpdateLinks from running over an empty list.
                    if (mSafetyAliasDevices.Count > 0)
                    {
                        int sheetIndex = 1;
                        foreach (var sa in mSafetyAliasDevices)
                        {
                            var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(sa) as ITcSmTreeItem;
                            if (aliasDeviceItem != null)
                            {
                                // The LookupChild result is indexed directly, so a missing child
                                // throws and the catch disables the update.
                                var cidVar = new VarBackup(aliasDeviceItem.LookupChild("Connection Info Data")[sheetIndex] as ITcVariable2, sheetIndex);
                                mConnectionInfoVars.Add(sa.SdsId, cidVar);
                            }
                        }
                    }
                    else
                    {
                        // With no mapped devices there is nothing to restore.
                        mUpdateLinks = false;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }
            }

            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;
                try
                {
                    if (mSafetyAliasDevices.Count > 0)
                    {
                        int sheetIndex = 1;
                        foreach (var sa in mSafetyAliasDevices)
                        {
                            var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(sa) as ITcSmTreeItem;
                            if (aliasDeviceItem != null)
                            {
                                var iVar = aliasDeviceItem.LookupChild("Connection Info Data")[sheetIndex] as ITcVariable2;
                                // A device without a stored backup makes Value null and throws,
                                // which the empty catch absorbs, skipping the remaining devices.
                                mConnectionInfoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(iVar);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            public void AnalyzeCurrentProcessImage(AliasDeviceDirectoryChangedEventArgs e)
            {
                try
                {
                    // Only one device, e.NewValue, is handled, and only if it is a
                    // SafetyAliasDevice with a Map flag; anything else disables the update.
                    SafetyAliasDevice sa = e.NewValue as SafetyAliasDevice;
                    if (sa != null && (sa.MapDiag || sa.MapState || sa.MapInputs || sa.MapOutputs))
                    {
                        // GetFileNameWithoutExtension drops folder and extension, so "Dir\Old.ext"
                        // becomes "Old", and the item is looked up under the device's old name.
                        var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItemWithOldAdName(Path.GetFileNameWithoutExtension(e.OldName), sa) as ITcSmTreeItem;
                        if (aliasDeviceItem != null)
                        {
                            // Index 1 is fixed here, matching the single backup per device.
                            var cidVar = new VarBackup(aliasDeviceItem.LookupChild("Connection Info Data")[1] as ITcVariable2, 1);
                            mConnectionInfoVars.Add(sa.SdsId, cidVar);
                        }
                    }
                    else
                    {
                        mUpdateLinks = false;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }
            }

            public void UpdateLinks(AliasDeviceDirectoryChangedEventArgs e)
            {
                if (!mUpdateLinks)
                    return;
                try
                {
                    SafetyAliasDevice sa = e.NewValue as SafetyAliasDevice;
                    if (sa != null && (sa.MapDiag || sa.MapState || sa.MapInputs || sa.MapOutputs))
                    {
                        // Same lookup as in analysis, but with e.NewName, so the variable is found
                        // under the device's renamed entry.
                        var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItemWithOldAdName(Path.GetFileNameWithoutExtension(e.NewName), sa) as ITcSmTreeItem;
                        if (aliasDeviceItem != null)
                        {
                            var iVar = aliasDeviceItem.LookupChild("Connection Info Data")[1] as ITcVariable2;
                            mConnectionInfoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(iVar);
                        }
                    }
                }
                catch
                {

                }
            }

            public void AnalyzeCurrentProcessImage(ApplicationLanguageChangedEventArgs e)
            {
                try
                {
                    if (mSafetyAliasDevices.Count > 0)
                    {
                        int sheetIndex = 1;
                        // Same group-caption filter as UpdateLinks uses; a device outside that
                        // group gets no backup.
                        foreach (var sa in mSafetyAliasDevices.Where(a => a.GroupNode != null && a.GroupNode.Caption == e.NewName))
                        {
                            // Resolves with e.OldName here, while UpdateLinks resolves without it,
                            // so the backup is taken from the old entry and restored into the new
                            // one.
                            var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(e.OldName, sa) as ITcSmTreeItem;
                            if (aliasDeviceItem != null)
                            {
                                var cidVar = new VarBackup(aliasDeviceItem.LookupChild("Connection Info Data")[sheetIndex] as ITcVariable2, sheetIndex);
                                mConnectionInfoVars.Add(sa.SdsId, cidVar);
                            }
                        }
                    }
                    else
                    {
                        // An empty list of mapped devices disables the later restore.
                        mUpdateLinks = false;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }
            }

            public void UpdateLinks(ApplicationLanguageChangedEventArgs e)
            {
                if (!mUpdateLinks)
                    return;
                try
                {
                    if (mSafetyAliasDevices.Count > 0)
                    {
                        int sheetIndex = 1;
                        foreach (var sa in mSafetyAliasDevices.Where(a => a.GroupNode != null && a.GroupNode.Caption == e.NewName))
                        {
                            var aliasDeviceItem = TargetSystemProcessImage.ConnectionObjectTreeItem(sa) as ITcSmTreeItem;
                            if (aliasDeviceItem != null)
                            {
                                var iVar = aliasDeviceItem.LookupChild("Connection Info Data")[sheetIndex] as ITcVariable2;
                                // A device found here without a matching backup throws on the null
                                // Value; the empty catch ends the loop.
                                mConnectionInfoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(iVar);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        protected partial class StandardConnectionLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            internal ProcessImageTSafetyPLC TargetSystemProcessImage { get; private set; }
            /// <summary>
            /// Supplies the safety project node and the standard alias devices of each group.
            /// </summary>
            internal AliasDeviceDirectory AliasDeviceDirectory { get; private set; }

            /// <summary>
            /// Only analysis is shown for this updater; it clears this flag on any exception.
            /// </summary>
            protected bool mUpdateLinks = true;
            /// <summary>
            /// Holds backups of group "StandardOutputs" entries for aliases with output IOs, keyed
            /// by SdsId.
            /// </summary>
            protected Dictionary<int, VarBackup> mStandardConnectionInVars = new Dictionary<int, VarBackup>();
            /// <summary>
            /// Holds backups of group "StandardInputs" entries for aliases with input IOs, keyed by
            /// SdsId.
            /// </summary>
            protected Dictionary<int, VarBackup> mStandardConnectionOutVars = new Dictionary<int, VarBackup>();

            internal StandardConnectionLinksProcessImageUpdater(ProcessImageTSafetyPLC processImage, AliasDeviceDirectory adDirectory)
            {
                TargetSystemProcessImage = processImage;
                AliasDeviceDirectory = adDirectory;
            }

            /// <summary>
            /// Analyze existing standard connections which are located within the group object tree items of the TwinSAFE groups.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    // Walks only the visible direct children of the safety project node, stopping
                    // when NextVisibleSibling returns null.
                    for (HierarchyNode node = AliasDeviceDirectory.SafetyProjectNode.FirstVisibleChild; node != null; node = node.NextVisibleSibling)
                    {
                        var sfn = node as SafetyFolderNode;
                        // Other folder types and non-folder nodes are skipped.
                        if (sfn != null && sfn.Type == FolderType.TwinSafeGroup)
                        {
                            // Declared inside the group branch, so numbering restarts at 1 for
                            // every group.
                            int sheetIndex = 1;
                            var safetyFiles = AliasDeviceDirectory.GetStandardAliasDevices(sfn);
                            // Each alias with at least one output takes the next index. For
                            // aliases A (out), B (in and out) and C (in), this loop gives A→1 and
                            // B→2, and the next loop gives B→1 and C→2.
                            foreach (var alias in safetyFiles.Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0))
                            {
                                // The group is looked up by the caption of the alias's own group
                                // node, and its StandardOutputs entry at the running index is
                                // backed up into the In dictionary.
                                var stdInVar = new VarBackup(TargetSystemProcessImage.GroupObjectTreeItem(alias.SafetyFileNode.GroupNode.Caption).LookupChild("StandardOutputs")[sheetIndex] as ITcVariable2, sheetIndex);
                                mStandardConnectionInVars.Add(alias.SdsId, stdInVar);
                                sheetIndex++;
                            }
                            // Inputs are numbered separately from outputs, so an alias with both
                            // may get different indexes.
                            sheetIndex = 1;
                            foreach (var alias in safetyFiles.Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.In) > 0))
                            {
                                var stdOutVar = new VarBackup(TargetSystemProcessImage.GroupObjectTreeItem(alias.SafetyFileNode.GroupNode.Caption).LookupChild("StandardInputs")[sheetIndex] as ITcVariable2, sheetIndex);
                                // An SdsId met again in a later group makes Add throw, which
                                // disables the update.
                                mStandardConnectionOutVars.Add(alias.SdsId, stdOutVar);
                                sheetIndex++;
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure, including a missing group item or child, disables the update
                    // for every group, not just the failing one.
                    mUpdateLinks = false;
                }
            }
        }

        #endregion
    }
}
