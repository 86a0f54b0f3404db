/*
 * Builds coded parameter lists for the standard alias devices of a safety folder, and restores the
 * links of FSoE connection objects after the process image changes. Each parameter group makes one
 * named placeholder entry per matching I/O, falls back to a single entry when nothing matches, and
 * appends a final "CRC" entry. The two array groups also compute per-channel checksums over their
 * entries. The updater first records the connection output and input variables of each non-local
 * FSoE safety alias device, keyed by SdsId, and later restores them. The mUpdateLinks flag,
 * cleared by any failed analysis, decides whether a restore happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TCatSysManagerLib;
using TwinCAT.Ads;
using System.Text;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using TwinCAT.XAE.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        internal partial class CodedGroupStandardOutputElementsParameter : CodedGroupStandardInputElementsParameter
        {
            /// <summary>
            /// Holds one entry per output I/O that has a data type, then the trailing "CRC" entry;
            /// the base constructor has already run by the time this list is filled.
            /// </summary>
            private List<CodedParameter> mCodedGroupStandardOutputElementsParameterList = new List<CodedParameter>();

            public CodedGroupStandardOutputElementsParameter(SafetyProjectNode spn, SafetyFolderNode sfn) : base(spn, sfn)
            {
                // Numbers the entries from 1. After the loops it equals the entry count plus one,
                // so it stays 1 only when no I/O matched.
                int counter = 1;
                // Devices are walked in the order the directory returns them, with no sorting and
                // no array filter, unlike the two array groups below.
                foreach (var sAlias in spn.AliasDeviceDirectory.GetStandardAliasDevices(sfn))
                {
                    // DataTypes
                    foreach (var io in sAlias.IOs.Where((io) => { return !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; }))
                    {
                        var datatypecoded = new CodedParameter(
                            $"DataType_{counter.ToString()}",
                            0,
                            0);
                        // Every entry gets the same Index, the inherited Id, so sorting by Index
                        // later keeps this insertion order.
                        datatypecoded.Index = Id;
                        mCodedGroupStandardOutputElementsParameterList.Add(datatypecoded);
                        counter++;
                    }
                }
                // With no output I/O at all, a single DataType_1 entry is still added, so the list
                // always holds at least one data entry before the CRC.
                if (counter == 1)
                {
                    var datatypecoded = new CodedParameter(
                        $"DataType_{counter.ToString()}",
                        0,
                        0);
                    datatypecoded.Index = Id;
                    mCodedGroupStandardOutputElementsParameterList.Add(datatypecoded);
                }
                // The CRC entry is added last and gets no Index. Checksum code removes it by its
                // name "CRC" before sorting.
                var crccoded = new CodedParameter(
                        "CRC",
                        0,
                        0);
                mCodedGroupStandardOutputElementsParameterList.Add(crccoded);
            }
        }

        /// <summary>
        /// Lists one NumberOfElements entry per typed I/O of each array-dimensioned standard alias
        /// device and checksums those entries per channel.
        /// </summary>
        internal class CodedGroupNumberOfArrayElementsParameter : CodedInstanceParameter
        {
            private const int ID = 116;
            /// <summary>
            /// Virtual, so a subclass can return another identifier. The empty-list fallback below
            /// uses the constant directly instead.
            /// </summary>
            protected virtual int Id
            {
                get { return ID; }
            }
            /// <summary>
            /// Both list properties return the same list instance, so a change through either one
            /// is seen by the other.
            /// </summary>
            public override List<CodedParameter> InstanceParameterList
            {
                get { return mCodedGroupNumberOfArrayElementsParameterList; }
            }
            public override List<CodedParameter> CodedInstanceParameterList
            {
                get { return mCodedGroupNumberOfArrayElementsParameterList; }
            }

            private List<CodedParameter> mCodedGroupNumberOfArrayElementsParameterList = new List<CodedParameter>();

            public CodedGroupNumberOfArrayElementsParameter(SafetyProjectNode spn, SafetyFolderNode sfn)
            {
                // Entry names run NumberOfElements_1, NumberOfElements_2, and so on, across all
                // selected devices.
                int counter = 1;

                // Sort aliasDevices after Sds-ID to ensure that always the same crc is written
                List<StandardAliasDevice> aliasDevices = spn
                    .AliasDeviceDirectory
                    .GetStandardAliasDevices(sfn)
                    .Where(elem => elem.NumberOfElementsDim1 != 0u || elem.NumberOfElementsDim2 != 0u || elem.NumberOfElementsDim3 != 0u)
                    .OrderBy(alias => alias.SdsId)
                    .ToList();
                // Only devices with at least one nonzero dimension count. Example: devices with 2
                // and 1 typed I/Os give NumberOfElements_1 to NumberOfElements_3 plus CRC, four
                // entries in all, and counter ends at 4.
                foreach (var sAlias in aliasDevices)
                {
                    // DataTypes
                    foreach (var io in sAlias.IOs.Where((io) => { return !string.IsNullOrWhiteSpace(io.DataType); }))
                    {
                        var datatypecoded = new CodedParameter(
                            $"NumberOfElements_{counter.ToString()}",
                            0,
                            0);
                        datatypecoded.Index = Id;
                        mCodedGroupNumberOfArrayElementsParameterList.Add(datatypecoded);
                        counter++;
                    }
                }
                // When no device has array dimensions, the list becomes NumberOfElements_1
                // followed by CRC.
                if (counter == 1)
                {
                    var datatypecoded = new CodedParameter(
                        $"NumberOfElements_{counter.ToString()}",
                        0,
                        0);
                    datatypecoded.Index = ID;
                    mCodedGroupNumberOfArrayElementsParameterList.Add(datatypecoded);
                }
                var crccoded = new CodedParameter(
                        "CRC",
                        0,
                        0);
                mCodedGroupNumberOfArrayElementsParameterList.Add(crccoded);
            }

            /// <summary>
            /// Serialises the group identifier and then each entry's channel 1 coded value with
            /// BitConverter, in machine byte order, and returns a Crc32Q checksum of those bytes.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                // OrderBy is a stable sort and all data entries share one Index, so the bytes
                // follow the SdsId-sorted construction order and the result stays repeatable.
                List<CodedParameter> codedInstanceParameters = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC")
                    .ToList()
                    .OrderBy(cd => cd.Index)
                    .ToList();
                List<byte> codedValues = new List<byte>();
                // The identifier comes first. With Id 116 on a little-endian machine these are the
                // bytes 74 00 00 00.
                codedValues.AddRange(BitConverter.GetBytes(Id));
                foreach (CodedParameter codedInstanceParameter in codedInstanceParameters)
                    codedValues.AddRange(BitConverter.GetBytes(codedInstanceParameter.CodedValueCc1));

                // A new Crc32Q is built with 0u for each call, so no state carries over between
                // calls or channels.
                return new Crc32Q(0u).ComputeChecksum(codedValues.ToArray());
            }

            /// <summary>
            /// Same byte layout as the channel 1 method but uses CodedValueCc2, giving an
            /// independent checksum for the second channel.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                List<CodedParameter> codedInstanceParameters = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC")
                    .ToList()
                    .OrderBy(cd => cd.Index)
                    .ToList();
                List<byte> codedValues = new List<byte>();
                codedValues.AddRange(BitConverter.GetBytes(Id));
                foreach (CodedParameter codedInstanceParameter in codedInstanceParameters)
                    codedValues.AddRange(BitConverter.GetBytes(codedInstanceParameter.CodedValueCc2));

                return new Crc32Q(0u).ComputeChecksum(codedValues.ToArray());
            }
        }
        
        /// <summary>
        /// Same selection, sorting and checksum scheme as the number-of-elements group, but its
        /// entries are named DataType_n. The two groups therefore have matching entry counts for
        /// the same devices.
        /// </summary>
        internal class CodedGroupArrayBaseTypesListParameter : CodedInstanceParameter
        {
            private const int ID = 116;
            /// <summary>
            /// Returns 116, the same identifier as the number-of-elements group, so both checksums
            /// start with identical identifier bytes.
            /// </summary>
            protected virtual int Id
            {
                get { return ID; }
            }
            public override List<CodedParameter> InstanceParameterList
            {
                get { return mCodedGroupArrayBaseTypesListParameterList; }
            }
            public override List<CodedParameter> CodedInstanceParameterList
            {
                get { return mCodedGroupArrayBaseTypesListParameterList; }
            }

            private List<CodedParameter> mCodedGroupArrayBaseTypesListParameterList = new List<CodedParameter>();

            public CodedGroupArrayBaseTypesListParameter(SafetyProjectNode spn, SafetyFolderNode sfn)
            {
                int counter = 1;

                // Sort aliasDevices after Sds-ID to ensure that always the same crc is written
                List<StandardAliasDevice> aliasDevices = spn
                    .AliasDeviceDirectory
                    .GetStandardAliasDevices(sfn)
                    .Where(elem => elem.NumberOfElementsDim1 != 0u || elem.NumberOfElementsDim2 != 0u || elem.NumberOfElementsDim3 != 0u)
                    .OrderBy(alias => alias.SdsId)
                    .ToList();
                // Iterates the SdsId-sorted list so that entry numbering, and with it the checksum
                // input, does not depend on directory order.
                foreach (var sAlias in aliasDevices)
                {
                    // DataTypes
                    foreach (var io in sAlias.IOs.Where((io) => { return !string.IsNullOrWhiteSpace(io.DataType); }))
                    {
                        var datatypecoded = new CodedParameter(
                            $"DataType_{counter.ToString()}",
                            0,
                            0);
                        datatypecoded.Index = Id;
                        mCodedGroupArrayBaseTypesListParameterList.Add(datatypecoded);
                        counter++;
                    }
                }
                // The fallback keeps at least one DataType entry before CRC when no array device
                // exists.
                if (counter == 1)
                {
                    var datatypecoded = new CodedParameter(
                        $"DataType_{counter.ToString()}",
                        0,
                        0);
                    datatypecoded.Index = ID;
                    mCodedGroupArrayBaseTypesListParameterList.Add(datatypecoded);
                }
                var crccoded = new CodedParameter(
                        "CRC",
                        0,
                        0);
                mCodedGroupArrayBaseTypesListParameterList.Add(crccoded);
            }

            /// <summary>
            /// Builds identifier bytes plus channel 1 values, excluding the CRC entry, and
            /// checksums them with a fresh Crc32Q.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                List<CodedParameter> codedInstanceParameters = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC")
                    .ToList()
                    .OrderBy(cd => cd.Index)
                    .ToList();
                List<byte> codedValues = new List<byte>();
                codedValues.AddRange(BitConverter.GetBytes(Id));
                foreach (CodedParameter codedInstanceParameter in codedInstanceParameters)
                    codedValues.AddRange(BitConverter.GetBytes(codedInstanceParameter.CodedValueCc1));
                return new Crc32Q(0u).ComputeChecksum(codedValues.ToArray());
            }

            /// <summary>
            /// Channel 2 counterpart that reads CodedValueCc2 instead of CodedValueCc1.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                List<CodedParameter> codedInstanceParameters = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC")
                    .ToList()
                    .OrderBy(cd => cd.Index)
                    .ToList();
                List<byte> codedValues = new List<byte>();
                codedValues.AddRange(BitConverter.GetBytes(Id));
                foreach (CodedParameter codedInstanceParameter in codedInstanceParameters)
                    codedValues.AddRange(BitConverter.GetBytes(codedInstanceParameter.CodedValueCc2));
                return new Crc32Q(0u).ComputeChecksum(codedValues.ToArray());
            }
        }

        /// <summary>
        /// Provides functionality of <see cref="InitialProcessImageUpdater"/> to update the process images 
        /// of a TwinSAFE PLC connection based on information of XAE
        /// </summary>
        /// <remarks>
        /// For this functionality, the information currently defined in the <see cref="ExtensionDataObject"/> is not needed. 
        /// </remarks>
        protected partial class ConnectionLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            #region Member Variables

            /// <summary>
            /// List of <see cref="SafetyAliasDevice"/> required for the linking
            /// </summary>
            protected List<SafetyAliasDevice> mSafetyAliasDevices;

            #endregion

            #region Constructors
            /// <summary>
            /// Creates an instance of <see cref="ConnectionLinksProcessImageUpdater"/>
            /// </summary>
            /// <param name="processImage">TargetSystemProcessImage</param>
            internal ConnectionLinksProcessImageUpdater(ProcessImageTSafetyPLC processImage)
            {
                // The owning process image supplies both the device list and the lookup of
                // connection tree items used by every method below.
                TargetSystemProcessImage = processImage;

                // Keeps only devices that are not linked locally and use an FSoE connection; all
                // others are never backed up or restored.
                mSafetyAliasDevices = processImage.mSafetyAliasDevices.
                                                   Where(a => a.LinkingMode !=  LinkingModeEnum.Local 
                                                          && a.ConnectionType == ConnectionTypeEnum.FSoE).
                                                   ToList();
            }

            #endregion


            #region Overrides of InitialProcessImageUpdater

            /// <summary>
            /// Entry point of process image analysis.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    // Only element 1 of ConnectionOutputs and ConnectionInputs is recorded; no
                    // other index is touched.
                    int varIdx = 1;
                    foreach (var safetyAliasDevice in mSafetyAliasDevices)
                    {
                        // A device whose connection tree item cannot be found is skipped without
                        // affecting the flag.
                        var connectionObject = TargetSystemProcessImage.ConnectionObjectTreeItem(safetyAliasDevice);
                        if (connectionObject != null)
                        {
                            var outVar = connectionObject.LookupChild("ConnectionOutputs");
                            if (outVar == null)
                            {
                                // A missing outputs child stops the analysis and disables
                                // restoring. Backups already made for earlier devices remain but
                                // are never used.
                                mUpdateLinks = false;
                                return;
                            }
                            var backupOut = new VarBackup(outVar[varIdx] as ITcVariable2, varIdx);
                            // Dictionary.Add throws on a repeated SdsId, including when analysis
                            // runs twice on the same instance. The catch below turns that into a
                            // disabled update.
                            mConnectionTxpdoVars.Add(safetyAliasDevice.SdsId, backupOut);

                            var inpVar = connectionObject.LookupChild("ConnectionInputs");
                            if (inpVar == null)
                            {
                                mUpdateLinks = false;
                                return;
                            }
                            var backupInp = new VarBackup(inpVar[varIdx] as ITcVariable2, varIdx);
                            mConnectionRxpdoVars.Add(safetyAliasDevice.SdsId, backupInp);
                        }
                    }
                }
                catch
                {
                    // Any exception during analysis disables UpdateLinks for this instance.
                    mUpdateLinks = false;
                }
            }

            #endregion

            #region Member Variables

            /// <summary>
            /// Indicates whether links should be updated at all or not
            /// </summary>
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Remembers mapped txpdo variables of connection device as VarBackup objects with SdsId as key
            /// </summary>
            protected Dictionary<int, VarBackup> mConnectionTxpdoVars = new Dictionary<int, VarBackup>();

            /// <summary>
            /// Remembers mapped rxpdo variables of connection device as VarBackup objects with SdsId as key
            /// </summary>
            protected Dictionary<int, VarBackup> mConnectionRxpdoVars = new Dictionary<int, VarBackup>();
            /// <summary>
            /// Set only in the constructor. All tree lookups go through this process image.
            /// </summary>
            internal ProcessImageTSafetyPLC TargetSystemProcessImage { get; private set; }

            #endregion
            /// <summary>
            /// Re-establishes linkage of connection devices
            /// </summary>
            public override void UpdateLinks()
            {
                // A failed or incomplete analysis leaves the links untouched rather than restoring
                // a partial set.
                if (!mUpdateLinks)
                    return;

                // Exceptions are swallowed, so a restore that fails part way ends silently with
                // earlier devices already restored.
                try
                {
                    int varIdx = 1;
                    foreach (var safetyAliasDevice in mSafetyAliasDevices)
                    {
                        // The connection object is looked up again because the tree items may have
                        // been recreated since the analysis.
                        var connectionObject = TargetSystemProcessImage.ConnectionObjectTreeItem(safetyAliasDevice);
                        if (connectionObject != null)
                        {
                            var outVar = connectionObject.LookupChild("ConnectionOutputs");
                            if (outVar == null)
                                return;

                            var connectionOutput = outVar[varIdx] as ITcVariable2;
                            // For an SdsId with no backup, FirstOrDefault yields a pair whose
                            // Value is null. Calling Restore on it throws, and the empty catch
                            // ends the loop.
                            mConnectionTxpdoVars.FirstOrDefault((par) => par.Key == safetyAliasDevice.SdsId).Value.Restore(connectionOutput);

                            var inpVar = connectionObject.LookupChild("ConnectionInputs");
                            if (inpVar == null)
                                return;

                            var connectionInput = inpVar[varIdx] as ITcVariable2;
                            mConnectionRxpdoVars.FirstOrDefault((par) => par.Key == safetyAliasDevice.SdsId).Value.Restore(connectionInput);
                        }
                    } 
                }
                catch
                {
                }
            }

            /// <summary>
            /// Single-device variant driven by a directory change event. It records the links of
            /// the changed device only, finding its connection object under the old name.
            /// </summary>
            public void AnalyzeCurrentProcessImage(AliasDeviceDirectoryChangedEventArgs e)
            {
                try
                {
                    // Events whose new value is not a SafetyAliasDevice, or that concern a local
                    // or non-FSoE device, are ignored without changing the flag.
                    var safetyAliasDevice = e.NewValue as SafetyAliasDevice;
                    int varIdx = 1;
                    if (safetyAliasDevice != null && safetyAliasDevice.LinkingMode != LinkingModeEnum.Local && safetyAliasDevice.ConnectionType == ConnectionTypeEnum.FSoE)
                    {
                        // Path.GetFileNameWithoutExtension strips folder and extension, so an old
                        // name such as a/b/Name.ext is looked up as Name.
                        var connectionObject = TargetSystemProcessImage.ConnectionObjectTreeItemWithOldAdName(Path.GetFileNameWithoutExtension(e.OldName), safetyAliasDevice);
                        if (connectionObject != null)
                        {
                            var outVar = connectionObject.LookupChild("ConnectionOutputs");
                            if (outVar == null)
                            {
                                mUpdateLinks = false;
                                return;
                            }
                            var backupOut = new VarBackup(outVar[varIdx] as ITcVariable2, varIdx);
                            // Throws if this SdsId already has a backup, for example after an
                            // earlier full analysis. The catch then disables restoring.
                            mConnectionTxpdoVars.Add(safetyAliasDevice.SdsId, backupOut);

                            var inpVar = connectionObject.LookupChild("ConnectionInputs");
                            if (inpVar == null)
                            {
                                mUpdateLinks = false;
                                return;
                            }
                            var backupInp = new VarBackup(inpVar[varIdx] as ITcVariable2, varIdx);
                            mConnectionRxpdoVars.Add(safetyAliasDevice.SdsId, backupInp);
                        }
                    }
                }
                catch
                {
                    // As in the full analysis, any failure blocks the matching UpdateLinks call.
                    mUpdateLinks = false;
                }
            }

            /// <summary>
            /// Restores the links of the single device named in the event after the change; it
            /// needs a matching earlier call to the event-based AnalyzeCurrentProcessImage.
            /// </summary>
            public void UpdateLinks(AliasDeviceDirectoryChangedEventArgs e)
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    var safetyAliasDevice = e.NewValue as SafetyAliasDevice;
                    int varIdx = 1;
                    if (safetyAliasDevice != null && safetyAliasDevice.LinkingMode != LinkingModeEnum.Local && safetyAliasDevice.ConnectionType == ConnectionTypeEnum.FSoE)
                    {
                        // Unlike the analysis overload, this looks the item up by the new name, so
                        // the pair of calls bridges a rename of the alias device.
                        var connectionObject = TargetSystemProcessImage.ConnectionObjectTreeItemWithOldAdName(Path.GetFileNameWithoutExtension(e.NewName), safetyAliasDevice);
                        if (connectionObject != null)
                        {
                            var outVar = connectionObject.LookupChild("ConnectionOutputs");
                            if (outVar == null)
                                return;

                            var connectionOutput = outVar[varIdx] as ITcVariable2;
                            // Restores the output variable from the backup recorded under this
                            // SdsId. A missing backup throws here and is swallowed by the catch.
                            mConnectionTxpdoVars.FirstOrDefault((par) => par.Key == safetyAliasDevice.SdsId).Value.Restore(connectionOutput);

                            var inpVar = connectionObject.LookupChild("ConnectionInputs");
                            if (inpVar == null)
                                return;

                            var connectionInput = inpVar[varIdx] as ITcVariable2;
                            // The input side is restored only after the output side has succeeded,
                            // so a failure in between leaves the inputs unrestored.
                            mConnectionRxpdoVars.FirstOrDefault((par) => par.Key == safetyAliasDevice.SdsId).Value.Restore(connectionInput);
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
