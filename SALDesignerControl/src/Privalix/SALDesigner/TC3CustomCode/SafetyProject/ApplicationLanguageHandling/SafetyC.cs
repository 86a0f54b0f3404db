/*
 * Tracks, for each group folder of a safety project, which C header and source files belong to it
 * and their CRCs, and turns that record into build collections for code generation. The group list
 * is built from the project tree in the constructor and then kept current by Add, RemoveFiles and
 * a CRCChanged handler on each registered file node. A CRC change also recalculates the offline
 * project CRC and republishes the header IO data. Reading BuildGroupInfoCollection maps each
 * group's stored item IDs back to nodes, pairs header and source files into transformation
 * bundles, and attaches alias device IO, group port and LUTS data. Other members map template
 * alias devices to group ports, copy info options into group configs and answer lookups keyed by
 * group folder ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.VisualStudio.Project;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;
using ExchangeIoDirection = Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface.IoDirection;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    public class SafetyC : ApplicationLanguage
    {
        /// <summary>
        /// One entry per group folder, holding project item IDs rather than node references: the IO
        /// header, the other headers, the sources and their CRCs. It is created in
        /// LoadHeaderAndSourceFileNodes, and every lookup below searches it linearly by
        /// GroupNodeID.
        /// </summary>
        private List<TwinSAFEGroupInfo> mListOfGroupInfos;
        /// <summary>
        /// Holds the callback that yields the toolset version. It stays null until
        /// ConfiguredToolsetVersion is first read or SetTwinSafeOptionCallbacks assigns it.
        /// </summary>
        private Func<string> mConfiguredToolsetVersion;

        /// <summary>
        /// Attribute is only here to provide a history. Replentification is updated on nodes itself.
        /// Functionality for showing that replentification on is not active here.
        /// </summary>
        public Dictionary<FolderNode, List<SafetyPLCIncludedHeaderFileInfo>> CurrentIncludedHeaderFileInfo { get; set; }

        /// <summary>
        /// Returns the live list rather than a copy, so callers that change it change this object's
        /// state.
        /// </summary>
        public List<TwinSAFEGroupInfo> ListOfGroupInfos
        {
            get
            {
                return mListOfGroupInfos;
            }
        }

        /// <summary>
        /// Builds a new collection on every read, one element per group and in the order of
        /// mListOfGroupInfos. Each read may resolve nodes and read files from disk, so callers
        /// should keep the result instead of reading the property repeatedly.
        /// </summary>
        public List<BuildGroupInfoCollection> BuildGroupInfoCollection
        {
            get
            {
                var listBuildGroupCollection = new List<BuildGroupInfoCollection>();
                foreach (var itGroupBasedOnID in mListOfGroupInfos)
                {
                    // Converting the IDs comes first because InsertAliasDeviceExchangeData needs
                    // the FolderNode that this step sets.
                    var BuildGroupInfoCollection = ConvertTwinSAFEGroupInfoBasedOnItemIDsToBuildGroupInfoCollection(itGroupBasedOnID);
                    BuildGroupInfoCollection = InsertAliasDeviceExchangeDataForFileGeneration(BuildGroupInfoCollection);
                    listBuildGroupCollection.Add(BuildGroupInfoCollection);
                }

                return listBuildGroupCollection;
            }
        }

        public override ApplicationLanguageEnum Name
        {
            get
            {
                return ApplicationLanguageEnum.SafetyC;
            }
        }
        public override bool CanCalculateProcessImageOrProjectCrc
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Fills the four alias device exchange lists, the group port list and the LUTS list of the
        /// given collection, then returns that same instance. Alias devices come only from the
        /// target group, but group port data comes from every saved group config.
        /// </summary>
        private BuildGroupInfoCollection InsertAliasDeviceExchangeDataForFileGeneration(BuildGroupInfoCollection buildGroupInfoCollection)
        {
            // If FolderNode is not a SafetyFolderNode, the as cast passes null to GetAliasDevices.
            var targetGroup = buildGroupInfoCollection.FolderNode as SafetyFolderNode;

            var tmpAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(targetGroup);

            var safetyInList = new List<IoDeviceExchangeData>();
            var standardInList = new List<IoDeviceExchangeData>();

            var safetyOutList = new List<IoDeviceExchangeData>();
            var standardOutList = new List<IoDeviceExchangeData>();

            // Check for 1-dimensional safety aliasdevices.
            foreach (var aliasDev in tmpAliasDevices)
            {
                // Only safety alias devices go into the safety lists. They carry no array
                // dimensions, unlike the standard devices handled in the second loop.
                if (aliasDev is SafetyAliasDevice)
                {
                    // Input Safety
                    var filteredListOfInSafety = aliasDev.IOs.Where(io => io.Direction == IoDirection.In)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType))
                        .ToList();

                    // A device is added only if at least one IO passes the filter. A safety device
                    // whose IOs all have a blank DataType or no SafetyAny bit produces no entry,
                    // so no empty device records appear.
                    if (filteredListOfInSafety.Count > 0)
                    {
                        var newSafetyInIoDataSet = new IoDeviceExchangeData();
                        // The device name is made C compliant because it becomes an identifier in
                        // generated code; the IO names are copied unchanged.
                        newSafetyInIoDataSet.IoDeviceName = StringValidation.MakeCCompliant(aliasDev.Name);
                        newSafetyInIoDataSet.ListOfIos = new List<IoExchangeData>();

                        foreach (var inSafety in filteredListOfInSafety)
                        {
                            var newIoSet = new IoExchangeData();
                            newIoSet.Name = inSafety.Name;
                            newIoSet.DataType = inSafety.DataType;
                            // The cast keeps the numeric flag value, so both safety type enums
                            // must use the same bit layout.
                            newIoSet.SafetyType = (ExchangeIoSafetyType)inSafety.SafetyType;

                            newSafetyInIoDataSet.ListOfIos.Add(newIoSet);
                        }

                        safetyInList.Add(newSafetyInIoDataSet);
                    }

                    // Output Safety
                    var filteredListOfOutSafety = aliasDev.IOs.Where(io => io.Direction == IoDirection.Out)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType))
                        .ToList();

                    if (filteredListOfOutSafety.Count > 0)
                    {
                        var newSafetyOutIoDataSet = new IoDeviceExchangeData();
                        newSafetyOutIoDataSet.IoDeviceName = StringValidation.MakeCCompliant(aliasDev.Name);
                        newSafetyOutIoDataSet.ListOfIos = new List<IoExchangeData>();

                        foreach (var outSafety in filteredListOfOutSafety)
                        {
                            var newIoSet = new IoExchangeData();
                            newIoSet.Name = outSafety.Name;
                            newIoSet.DataType = outSafety.DataType;
                            newIoSet.SafetyType = (ExchangeIoSafetyType)outSafety.SafetyType;

                            newSafetyOutIoDataSet.ListOfIos.Add(newIoSet);
                        }

                        safetyOutList.Add(newSafetyOutIoDataSet);
                    }
                }
            }

            // Check for standard aliasdevices.
            foreach (var aliasDev in tmpAliasDevices)
            {
                // Standard devices have no safety type filter: every IO with a non-blank DataType
                // is taken. The three array dimensions are copied so the generator can declare the
                // device as an array.
                if (aliasDev is StandardAliasDevice)
                {
                    // Input Standard
                    var filteredListOfInStandard = aliasDev.IOs.Where(io => io.Direction == IoDirection.In)
                        .Where(io => (!String.IsNullOrWhiteSpace(io.DataType)))
                        .ToList();

                    // As with safety devices, an entry is created only when the filtered list is
                    // non-empty, and inputs and outputs are handled separately. A device with both
                    // directions therefore appears once in each of the two lists.
                    if (filteredListOfInStandard.Count > 0)
                    {

                        var newStandardInIoDataSet = new IoDeviceExchangeData();
                        newStandardInIoDataSet.IoDeviceName = StringValidation.MakeCCompliant(aliasDev.Name);
                        newStandardInIoDataSet.NumberOfElementsDim1 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim1;
                        newStandardInIoDataSet.NumberOfElementsDim2 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim2;
                        newStandardInIoDataSet.NumberOfElementsDim3 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim3;
                        newStandardInIoDataSet.ListOfIos = new List<IoExchangeData>();

                        foreach (var inStd in filteredListOfInStandard)
                        {
                            var newIoSet = new IoExchangeData();
                            newIoSet.Name = inStd.Name;
                            newIoSet.DataType = inStd.DataType;
                            newIoSet.SafetyType = (ExchangeIoSafetyType)inStd.SafetyType;

                            newStandardInIoDataSet.ListOfIos.Add(newIoSet);
                        }

                        standardInList.Add(newStandardInIoDataSet);
                    }

                    // Output Standard
                    var filteredListOfOutStandard = aliasDev.IOs.Where(io => io.Direction == IoDirection.Out)
                        .Where(io => (!String.IsNullOrWhiteSpace(io.DataType)))
                        .ToList();

                    if (filteredListOfOutStandard.Count > 0)
                    {
                        var newStandardOutIoDataSet = new IoDeviceExchangeData();
                        newStandardOutIoDataSet.IoDeviceName = StringValidation.MakeCCompliant(aliasDev.Name);
                        newStandardOutIoDataSet.NumberOfElementsDim1 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim1;
                        newStandardOutIoDataSet.NumberOfElementsDim2 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim2;
                        newStandardOutIoDataSet.NumberOfElementsDim3 = ((StandardAliasDevice)aliasDev).NumberOfElementsDim3;
                        newStandardOutIoDataSet.ListOfIos = new List<IoExchangeData>();

                        foreach (var outSafety in filteredListOfOutStandard)
                        {
                            var newIoSet = new IoExchangeData();
                            newIoSet.Name = outSafety.Name;
                            newIoSet.DataType = outSafety.DataType;
                            newIoSet.SafetyType = (ExchangeIoSafetyType)outSafety.SafetyType;

                            newStandardOutIoDataSet.ListOfIos.Add(newIoSet);
                        }
                        standardOutList.Add(newStandardOutIoDataSet);
                    }
                }
            }

            // All four lists are assigned even when they are empty, so consumers get empty lists
            // rather than nulls.
            buildGroupInfoCollection.ListOfAliasDeviceSafetyInExchangeData = safetyInList;
            buildGroupInfoCollection.ListOfAliasDeviceSafetyOutExchangeData = safetyOutList;
            buildGroupInfoCollection.ListOfAliasDeviceStandardInExchangeData = standardInList;
            buildGroupInfoCollection.ListOfAliasDeviceStandardOutExchangeData = standardOutList;

            var ListOfGrpExchangeData = new List<IoDeviceExchangeData>();
            // Handling of Group ports

            var orderedGroupConfigs = mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved.OrderBy(elem => elem.GroupGeneralConfig.GroupOrderId).ToList();
            foreach (var itGroupConfig in orderedGroupConfigs)
            {
                var ioDevExData = new IoDeviceExchangeData();
                // Unlike the alias device names, the group caption is used as it is, without
                // MakeCCompliant.
                ioDevExData.IoDeviceName = itGroupConfig.GroupNode.Caption;
                ioDevExData.ListOfIos = new List<IoExchangeData>();

                foreach (var itGrpInput in itGroupConfig.InternalGroupInputs)
                {
                    // The direction is set on the objects held by the group config itself, and
                    // those same objects are added to the list, so this write also changes the
                    // stored config entries.
                    itGrpInput.Direction = ExchangeIoDirection.In;
                    itGrpInput.SafetyType = itGrpInput.SafetyType;

                    ioDevExData.ListOfIos.Add(itGrpInput);
                }

                foreach (var itGrpOutput in itGroupConfig.InternalGroupOutputs)
                {
                    itGrpOutput.Direction = ExchangeIoDirection.Out;
                    itGrpOutput.SafetyType = itGrpOutput.SafetyType;

                    ioDevExData.ListOfIos.Add(itGrpOutput);
                }

                ListOfGrpExchangeData.Add(ioDevExData);
            }

            buildGroupInfoCollection.ListOfGrpExchangeData = ListOfGrpExchangeData;

            // Handling of Luts

            ProjectLUTSConfig projectLutsConfig = mSafetyProjectNode.ProjectLUTSConfigHandler.GetProjectLUTSConfig(false);

            // When no LUTS config is returned, ListOfLuts keeps whatever value the new collection
            // started with.
            if (projectLutsConfig != null)
            {
                buildGroupInfoCollection.ListOfLuts = projectLutsConfig.ProjectLUTS;
            }

            return buildGroupInfoCollection;
        }

        /// <summary>
        /// Maps stored item IDs back to hierarchy nodes. The group folder is taken from the IO
        /// header's GroupNode, not from GroupNodeID, so the group must already have
        /// IoHeaderSafetyFileNodeID recorded for .Value to succeed.
        /// </summary>
        private BuildGroupInfoCollection ConvertTwinSAFEGroupInfoBasedOnItemIDsToBuildGroupInfoCollection(
        TwinSAFEGroupInfo groupInfoBasedOnIDs)
        {
            var buildGroupInfo = new BuildGroupInfoCollection();
            buildGroupInfo.IoHeaderFileNode = (FileNode)mSafetyProjectNode.NodeFromItemId(groupInfoBasedOnIDs.IoHeaderSafetyFileNodeID.Value);
            buildGroupInfo.FolderNode = (FolderNode)((SafetyFileNode)mSafetyProjectNode.NodeFromItemId(groupInfoBasedOnIDs.IoHeaderSafetyFileNodeID.Value)).GroupNode;
            // Passes the group caption so that only header/source pairs named after the group
            // become bundles.
            buildGroupInfo.ListOfTransformationBundles = ExtractTransformationBundleList(
                ((FolderNode)buildGroupInfo.FolderNode).Caption,
                groupInfoBasedOnIDs.ListOfHeaderFileIDs,
                groupInfoBasedOnIDs.ListOfSourceFileIDs,
                groupInfoBasedOnIDs.DictionaryOfFileCRCs);

            return buildGroupInfo;
        }

        /// <summary>
        /// Checks every header against every source and makes a bundle only when the header's base
        /// name equals groupName and the source's base name equals the header's. For example, in
        /// group "Axis", Axis.h with Axis.cpp gives one bundle, while Helper.h pairs with nothing.
        /// A group with no matching pair yields an empty list.
        /// </summary>
        private List<TransformationBundle> ExtractTransformationBundleList(string groupName, List<uint?> headerList, List<uint?> sourceList, Dictionary<uint, uint> crcDictionary)
        {
            var safetyTLCTransformationBundles = new List<TransformationBundle>();

            foreach (var headerFileNodeID in headerList)
            {
                // The (uint) casts require each stored nullable ID to have a value.
                var headerFileNode = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId((uint)headerFileNodeID);
                foreach (var sourceFileNodeID in sourceList)
                {
                    var sourceFileNode = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId((uint)sourceFileNodeID);
                    if (groupName == Path.GetFileNameWithoutExtension(headerFileNode.FileName) && Path.GetFileNameWithoutExtension(headerFileNode.FileName) == Path.GetFileNameWithoutExtension(sourceFileNode.FileName))
                    {
                        var transformationBundle = new TransformationBundle();

                        transformationBundle.CodingTransformationObject = new CodingTransformationObject();
                        // Cached CRCs are used only when both files of the pair have an entry. If
                        // either is missing, both CRCs are computed again from disk, so the two
                        // values in a bundle always come from the same source.
                        if (crcDictionary.ContainsKey((uint)headerFileNodeID) && crcDictionary.ContainsKey((uint)sourceFileNodeID))
                        {
                            transformationBundle.HeaderFileTuple = new Tuple<FileNode, uint>(headerFileNode, crcDictionary[(uint)headerFileNodeID]);
                            transformationBundle.SourceFileTuple = new Tuple<FileNode, uint>(sourceFileNode, crcDictionary[(uint)sourceFileNodeID]);
                        }
                        else
                        {
                            byte[] fileBytes;
                            // Reads the whole file from its Url, so File.ReadAllBytes exceptions,
                            // such as a missing file, propagate out of the
                            // BuildGroupInfoCollection getter.
                            fileBytes = File.ReadAllBytes(headerFileNode.Url);
                            var headerCrc = new Crc32().ComputeChecksum(fileBytes);

                            fileBytes = File.ReadAllBytes(sourceFileNode.Url);
                            var sourceCrc = new Crc32().ComputeChecksum(fileBytes);

                            transformationBundle.HeaderFileTuple = new Tuple<FileNode, uint>(headerFileNode, headerCrc);
                            transformationBundle.SourceFileTuple = new Tuple<FileNode, uint>(sourceFileNode, sourceCrc);
                        }

                        safetyTLCTransformationBundles.Add(transformationBundle);
                    }
                }
            }

            return safetyTLCTransformationBundles;
        }

        /// <summary>
        /// The group list has to be loaded before anything else uses mListOfGroupInfos. The option
        /// callback is installed afterwards, and the header history starts empty.
        /// </summary>
        public SafetyC(SafetyProjectNode spn, ApplicationLanguageChangedEventArgs eventArgs) : base(spn, eventArgs)
        {
            LoadHeaderAndSourceFileNodes();
            SetTwinSafeOptionCallbacks();

            this.CurrentIncludedHeaderFileInfo = new Dictionary<FolderNode, List<SafetyPLCIncludedHeaderFileInfo>>();
        }

        /// <summary>
        /// Republishes the header IO data with the stored config's current OfflineProjectCRC, using
        /// a reload-type alias event that carries no device data.
        /// </summary>
        private void SafetyC_OfflineProjectCRCChanged(object sender, OfflineProjectCRCChangedEventArgs eventArgs)
        {
            ((TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).PublishHeaderIoData.UpdateHeaderFilesIoData(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasReloaded, null, null), ((TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).OfflineProjectCRC);
        }

        protected override void Dispose(bool disposing)
        {
            // Do nothing here.
        }

        /// <summary>
        /// Matches on the folder's ID and returns at the first hit.
        /// </summary>
        private bool ListContainsGroupInfoForGroupNode(SafetyFolderNode groupNode)
        {
            foreach (var entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == groupNode.ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same search as ListContainsGroupInfoForGroupNode, but returns the first matching entry,
        /// or null when the group has none.
        /// </summary>
        private TwinSAFEGroupInfo GetTSGInfoForGroupNode(SafetyFolderNode groupNode)
        {
            foreach (var entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == groupNode.ID)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// The getter installs a fixed default string on first read if nothing was assigned, so it
        /// never returns null unless a caller sets null and reads again before the lazy check runs.
        /// </summary>
        internal Func<string> ConfiguredToolsetVersion
        {
            get
            {
                if (mConfiguredToolsetVersion == null)
                {
                    mConfiguredToolsetVersion = () =>
                    {
                        return "v140";
                    };
                }
                return mConfiguredToolsetVersion;
            }
            set
            {
                mConfiguredToolsetVersion = value;
            }
        }

        /// <summary>
        /// The callback reads ChosenToolsetVersion on every call rather than capturing its value
        /// now, so later changes to the option are picked up. The callback is installed only when
        /// the package is a SafetyApplicationLanguagePackage with SafetyC options present;
        /// otherwise the default from ConfiguredToolsetVersion applies.
        /// </summary>
        private void SetTwinSafeOptionCallbacks()
        {
            var appLangPackage = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;
            if (appLangPackage != null)
            {
                if (appLangPackage.TwinSafeOptionsSafetyC != null)
                {
                    this.ConfiguredToolsetVersion = () =>
                    {
                        return appLangPackage.TwinSafeOptionsSafetyC.ChosenToolsetVersion;
                    };
                }
            }
        }

        /// <summary>
        /// Registers one added file with its group. It first creates a group info for the file's
        /// group if none exists, then sorts the file by extension and name. FindChild is called
        /// again for each step, so the path must resolve to a SafetyFileNode that has a GroupNode.
        /// </summary>
        public void Add(ApplicationLanguageChangedEventArgs eventArgs)
        {
            if (!ListContainsGroupInfoForGroupNode(((SafetyFileNode)mSafetyProjectNode.FindChild(eventArgs.FilePath)).GroupNode))
            {
                TwinSAFEGroupInfo newTSGInfo = new TwinSAFEGroupInfo();
                newTSGInfo.GroupNodeID = ((SafetyFileNode)mSafetyProjectNode.FindChild(eventArgs.FilePath)).GroupNode.ID;
                mListOfGroupInfos.Add(newTSGInfo);
            }

            TwinSAFEGroupInfo tsgInfo = GetTSGInfoForGroupNode(((SafetyFileNode)mSafetyProjectNode.FindChild(eventArgs.FilePath)).GroupNode);

            // The group's IO header is recognised by its name, the group caption followed by
            // SAFETYC_IODATA_NAME_EXTENSION. For group "G1" that is the base name "G1" plus the
            // extension constant. It is stored as the IO header, not as an ordinary header, and
            // gets no CRC handler.
            if (Path.GetExtension(eventArgs.FilePath) == ".h" && Path.GetFileNameWithoutExtension(eventArgs.FilePath) == ((SafetyFileNode)mSafetyProjectNode.FindChild(eventArgs.FilePath)).GroupNode.Caption + SafetyProjectNode.SAFETYC_IODATA_NAME_EXTENSION)
            {
                tsgInfo.IoHeaderSafetyFileNodeID = mSafetyProjectNode.FindChild(eventArgs.FilePath).ID;
            }
            else if (Path.GetExtension(eventArgs.FilePath) == ".h")
            {
                SafetyFileNode _safetyFileNode = mSafetyProjectNode.FindChild(eventArgs.FilePath) as SafetyFileNode;
                if (_safetyFileNode == null) return;

                // Only files whose direct parent is a Source or Header folder are tracked. The
                // cast assumes the parent is a SafetyFolderNode.
                if (((SafetyFolderNode)_safetyFileNode.Parent).Type == FolderType.Source || ((SafetyFolderNode)_safetyFileNode.Parent).Type == FolderType.Header)
                {
                    // These three shared headers are excluded by caption, as in
                    // LoadHeaderAndSourceFileNodes, so they never become part of a group's header
                    // list or its CRC tracking.
                    if (!_safetyFileNode.Caption.Equals("SafeModuleHelper.h")
                        && !_safetyFileNode.Caption.Equals("ProjectLUTS.h")
                        && !_safetyFileNode.Caption.Equals("ProjectDTS.h"))
                    {
                        tsgInfo.AddHeaderFileID(_safetyFileNode.ID);
                        // Subscribing here keeps the group's stored CRC current after this file
                        // changes.
                        _safetyFileNode.CRCChanged += SafetyFileNode_CRCChanged;
                    }

                }
            }
            else if (Path.GetExtension(eventArgs.FilePath) == ".cpp")
            {
                SafetyFileNode _safetyFileNode = mSafetyProjectNode.FindChild(eventArgs.FilePath) as SafetyFileNode;
                if (_safetyFileNode == null) return;

                // A .cpp file is accepted from either a Source or a Header folder. Files with any
                // other extension are ignored apart from the group entry created above.
                if (((SafetyFolderNode)_safetyFileNode.Parent).Type == FolderType.Source || ((SafetyFolderNode)_safetyFileNode.Parent).Type == FolderType.Header)
                {
                    tsgInfo.AddSourceFileID(_safetyFileNode.ID);
                    _safetyFileNode.CRCChanged += SafetyFileNode_CRCChanged;
                }
            }
        }

        /// <summary>
        /// Removes the whole group info entry for the group that the path resolves to, not a single
        /// file. The path must resolve to a SafetyFolderNode with a GroupNode. If several entries
        /// match, the last one found is removed.
        /// </summary>
        public void RemoveFiles(ApplicationLanguageChangedEventArgs eventArgs)
        {
            TwinSAFEGroupInfo tsgInfo = null;
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == ((SafetyFolderNode)mSafetyProjectNode.FindChild(eventArgs.FilePath)).GroupNode.ID)
                {
                    tsgInfo = entry;
                }
            }
            if (tsgInfo != null)
            {
                mListOfGroupInfos.Remove(tsgInfo);
            }
        }

        public void HandleAppLangRenamed(ApplicationLanguageChangedEventArgs eventArgs)
        {
        }

        public void HandleAppLangChanged(ApplicationLanguageChangedEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Rebuilds mListOfGroupInfos from scratch by walking the visible tree: top-level
        /// TwinSafeGroup folders, then their Header and Source subfolders, then the files in those.
        /// Nested folders deeper than that and hidden nodes are not visited.
        /// </summary>
        private void LoadHeaderAndSourceFileNodes()
        {
            mListOfGroupInfos = new List<TwinSAFEGroupInfo>();

            // Check for normal group folders only on first level.
            for (HierarchyNode node = mSafetyProjectNode.FirstVisibleChild; null != node; node = node.NextVisibleSibling)
            {
                SafetyFolderNode safetyFolderNode = node as SafetyFolderNode;
                if (safetyFolderNode == null || safetyFolderNode.Type != FolderType.TwinSafeGroup)
                {
                    continue;
                }

                var groupInfo = new TwinSAFEGroupInfo();

                // The group ID is read before safetyFolderNode is reused for the subfolders below.
                groupInfo.GroupNodeID = safetyFolderNode.GroupNode.ID;
                for (HierarchyNode subNode = safetyFolderNode.FirstVisibleChild; null != subNode; subNode = subNode.NextVisibleSibling)
                {
                    safetyFolderNode = subNode as SafetyFolderNode;
                    if (safetyFolderNode == null)
                    {
                        continue;
                    }

                    if (safetyFolderNode.Type == FolderType.Header)
                    {
                        for (HierarchyNode hNode = safetyFolderNode.FirstVisibleChild; null != hNode; hNode = hNode.NextVisibleSibling)
                        {
                            SafetyFileNode safetyFileNode = hNode as SafetyFileNode;
                            if (safetyFileNode != null && safetyFileNode.Type == SafetyFileType.CHeader)
                            {
                                // Here the caption includes ".h", which gives the same IO header
                                // name that Add checks through the base name.
                                if (safetyFileNode.Caption.Equals(safetyFolderNode.GroupNode.Caption + SafetyProjectNode.SAFETYC_IODATA_NAME_EXTENSION + ".h"))
                                {
                                    // If several captions matched, the last one visited would win.
                                    groupInfo.IoHeaderSafetyFileNodeID = safetyFileNode.ID;
                                }
                                else if (!safetyFileNode.Caption.Equals("SafeModuleHelper.h")
                                    && !safetyFileNode.Caption.Equals("ProjectLUTS.h")
                                    && !safetyFileNode.Caption.Equals("ProjectDTS.h"))
                                {
                                    groupInfo.AddHeaderFileID(safetyFileNode.ID);
                                    safetyFileNode.CRCChanged += SafetyFileNode_CRCChanged;
                                }
                            }
                        }
                    }
                    else if (safetyFolderNode.Type == FolderType.Source)
                    {
                        for (HierarchyNode hNode = safetyFolderNode.FirstVisibleChild; null != hNode; hNode = hNode.NextVisibleSibling)
                        {
                            SafetyFileNode safetyFileNode = hNode as SafetyFileNode;
                            // Only files of type CSource count here, while Add accepts any .cpp
                            // file in a Source or Header folder.
                            if (safetyFileNode != null && safetyFileNode.Type == SafetyFileType.CSource)
                            {
                                groupInfo.AddSourceFileID(safetyFileNode.ID);
                                safetyFileNode.CRCChanged += SafetyFileNode_CRCChanged;
                            }
                        }
                    }
                }

                // A group info is added even if its folders hold no files, so every TwinSafeGroup
                // folder gets an entry.
                mListOfGroupInfos.Add(groupInfo);
            }
        }

        /// <summary>
        /// Writes the new CRC into every entry whose GroupNodeID matches the file's group. A null
        /// node is ignored.
        /// </summary>
        public void UpdateFileCRCForSafetyFileNode(SafetyFileNode safetyFileNode, uint crc)
        {
            if (safetyFileNode == null) return;

            SafetyFolderNode groupNode = safetyFileNode.GroupNode;
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == groupNode.ID)
                {
                    entry.UpdateFileCRC(safetyFileNode.ID, crc);
                }
            }
        }

        /// <summary>
        /// Returns the first header ID of the group whose file base name is not "SafeModuleHelper",
        /// or 0 when the group is unknown or has no other header. Zero therefore means "not found".
        /// </summary>
        public uint GetHeaderFileId(uint folderNodeId)
        {
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == folderNodeId)
                {
                    foreach (uint itHeaderFileId in entry.ListOfHeaderFileIDs)
                    {
                        var headerFilePath = ((SafetyFileNode)mSafetyProjectNode.NodeFromItemId(itHeaderFileId)).Url;

                        if (Path.GetFileNameWithoutExtension(headerFilePath) != "SafeModuleHelper")
                        {
                            return itHeaderFileId;
                        }
                    }
                }
            }

            return 0;
        }

        public uint GetSourceFileId(uint folderNodeId)
        {
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                // A source ID is returned only when the group has exactly one source file. For
                // example, a group with two .cpp files gives 0, the same as an unknown group.
                if (entry.GroupNodeID == folderNodeId && entry.ListOfSourceFileIDs.Count == 1)
                {
                    return (uint)entry.ListOfSourceFileIDs[0];
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the CRC value reported by the first matching group's info, or 0 when no group
        /// matches.
        /// </summary>
        public uint GetHeaderFileCRC(uint folderNodeId)
        {
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == folderNodeId)
                {
                    return (uint)entry.GetHeaderFileCRC();
                }
            }

            return 0;
        }

        /// <summary>
        /// Same lookup as GetHeaderFileCRC, but returns the group's source file CRC, or 0 when no
        /// group matches.
        /// </summary>
        public uint GetSourceFileCRC(uint folderNodeId)
        {
            foreach (TwinSAFEGroupInfo entry in mListOfGroupInfos)
            {
                if (entry.GroupNodeID == folderNodeId)
                {
                    return (uint)entry.GetSourceFileCRC();
                }
            }

            return 0;
        }

        /// <summary>
        /// Handles CRCChanged on every tracked header and source node. The order is fixed: the
        /// stored file CRC is updated first, then the offline project CRC is recalculated, and only
        /// after that is the header IO data republished. The republish reads pso.OfflineProjectCRC
        /// after the recalculation, so it receives the new value.
        /// </summary>
        private void SafetyFileNode_CRCChanged(object safetyFileNode, CRCChangedEventArgs fileInformation)
        {
            var safetyFile = safetyFileNode as SafetyFileNode;
            if (safetyFile != null)
            {
                UpdateFileCRCForSafetyFileNode(safetyFile, fileInformation.crc);
                mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();

                var pso = (TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig;

                pso.PublishHeaderIoData.UpdateHeaderFilesIoData(new AliasDeviceDirectoryChangedEventArgs(AliasDeviceDirectoryChangedType.AliasReloaded, null, null), pso.OfflineProjectCRC);
            }
        }

        /// <returns>
        /// Returns a list of string containing the node names of the child nodes, sorted by there respective group order id. 
        /// 0 being the first item.
        /// </returns>
        public List<string> GetAllApplicationNamesByOrderId()
        {
            List<string> returnList = new List<string>();

            var listOfOrderedGroupNodeIds = new List<Tuple<uint, ushort, string>>();

            // Groups without a GroupNodeID are skipped. A group with no saved config gets order ID
            // 0 and sorts alongside a group whose order ID really is 0.
            foreach (var itGroupInfo in mListOfGroupInfos)
            {
                if (itGroupInfo.GroupNodeID != null)
                {
                    ushort groupOrderId = GetGroupOrderIdByGroupFolderNodeId((uint)itGroupInfo.GroupNodeID);
                    var currentGroupNode = mSafetyProjectNode.NodeFromItemId((uint)itGroupInfo.GroupNodeID);
                    listOfOrderedGroupNodeIds.Add(new Tuple<uint, ushort, string>((uint)itGroupInfo.GroupNodeID, groupOrderId, currentGroupNode.Caption));
                }
            }

            // The stable sort keeps list order for equal order IDs. For example, groups A(2), B(0)
            // and C(1) return B, C, A.
            listOfOrderedGroupNodeIds = listOfOrderedGroupNodeIds.OrderBy(elem => elem.Item2).ToList();
            foreach (var itValue in listOfOrderedGroupNodeIds)
            {
                returnList.Add(itValue.Item3);
            }

            return returnList;
        }

        /// <summary>
        /// Names come in list order, that is load order from the tree followed by groups added
        /// later, without sorting.
        /// </summary>
        public override List<string> GetAllApplicationNames()
        {
            List<string> returnList = new List<string>();
            foreach (var itGroupInfo in mListOfGroupInfos)
            {
                if (itGroupInfo.GroupNodeID != null)
                {
                    returnList.Add(mSafetyProjectNode.NodeFromItemId((uint)itGroupInfo.GroupNodeID).Caption);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns 0 when no config exists or it lacks general settings, so 0 also means "not
        /// found". The ushort cast keeps only the low 16 bits in an unchecked context, so 70000
        /// would become 4464.
        /// </summary>
        public override ushort GetGroupOrderIdByGroupFolderNodeId(uint groupFolderNodeId)
        {
            GroupConfig.GroupConfig tmpConfig;
            if (mSafetyProjectNode.GroupConfigHandler.TryGetGroupConfig(groupFolderNodeId, out tmpConfig))
            {
                if (tmpConfig != null && tmpConfig.GroupGeneralConfig != null)
                {
                    return (ushort)tmpConfig.GroupGeneralConfig.GroupOrderId;
                }
            }

            return (ushort)0;
        }

        /// <summary>
        /// Reports that no file of this language needs a format upgrade.
        /// </summary>
        internal override bool IsUpgradeableToNewFileFormat(SafetyFileNode safetyFileNode)
        {
            return false;
        }

        internal override bool UpgradeAndWriteInNewFileFormat(SafetyFileNode safetyFileNode)
        {
            return true;
        }

        /// <summary>
        /// If the group contains a standard alias device named "ErrorAcknowledgement" or "Run", its
        /// first 1-bit standard input is mapped to the group's ErrAck or RunStop port respectively.
        /// The group config is saved after each mapping is added.
        /// </summary>
        internal override void AdaptTemplate(string groupName)
        {
            var groupFolderPath = Path.Combine(mSafetyProjectNode.ProjectFolder, groupName);
            // Resolves the group folder from the project folder plus the group name. If nothing is
            // found, null is passed on to GetStandardAliasDevices.
            var groupFolder = mSafetyProjectNode.FindChild(groupFolderPath) as SafetyFolderNode;

            // Adapt if Alias Device is existing.
            if (mSafetyProjectNode != null && mSafetyProjectNode.AliasDeviceDirectory != null)
            {
                var tmpStandardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupFolder);

                StandardAliasDevice standardAliasDeviceErrorAcknowledgement = tmpStandardAliasDevices.FirstOrDefault(i => i.Name == "ErrorAcknowledgement");
                IAliasDeviceIO errorActknowloedementIoData = null;
                if (standardAliasDeviceErrorAcknowledgement != null)
                {
                    errorActknowloedementIoData = standardAliasDeviceErrorAcknowledgement.IOs.FirstOrDefault(io => io.Direction == IoDirection.In
                                                            && io.BitSize == 1
                                                            && io.SafetyType == IoSafetyType.Standard);
                }
                // A mapping is wanted only when both the named device and a matching input exist.
                // A device whose inputs are wider than 1 bit, or are safety typed, is ignored.
                var errorAckConfigurationWanted = (standardAliasDeviceErrorAcknowledgement != null) && (errorActknowloedementIoData != null);


                StandardAliasDevice standardAliasDeviceRunStop = tmpStandardAliasDevices.FirstOrDefault(i => i.Name == "Run");
                IAliasDeviceIO runStopIoData = null;
                if (standardAliasDeviceRunStop != null)
                {
                    runStopIoData = standardAliasDeviceRunStop.IOs.FirstOrDefault(io => io.Direction == IoDirection.In
                                                            && io.BitSize == 1
                                                            && io.SafetyType == IoSafetyType.Standard);
                }
                var runStopConfigurationWanted = (standardAliasDeviceRunStop != null) && (runStopIoData != null);

                if (errorAckConfigurationWanted || runStopConfigurationWanted)
                {
                    // The value -1 marks "no saved config for this folder". The group is located
                    // by comparing node references, and its order ID is then used to fetch the
                    // editable config.
                    int groupOrderId = -1;
                    // Searching group config of given groupFolder node.
                    foreach (var itGroupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                    {
                        if (itGroupConfig.GroupNode == groupFolder)
                        {
                            groupOrderId = itGroupConfig.GroupGeneralConfig.GroupOrderId;
                            break;
                        }
                    }

                    // That should never get false.
                    if( groupOrderId != -1)
                    {
                        var groupConfig = mSafetyProjectNode.GroupConfigHandler.GetGroupConfig(groupOrderId, true);

                        if (errorAckConfigurationWanted)
                        {
                            foreach (var itGroupPort in groupConfig.GroupPortsConfig)
                            {
                                if (itGroupPort.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ErrAck)
                                {
                                    GroupPortMapping groupPortMapping = new GroupPortMapping();
                                    groupPortMapping.GroupName = ((SafetyFolderNode)errorActknowloedementIoData.AliasDevice.GroupNode).Caption;
                                    groupPortMapping.SdsId = errorActknowloedementIoData.AliasDevice.SdsId;
                                    groupPortMapping.Direction = errorActknowloedementIoData.Direction.ToString();
                                    groupPortMapping.FunctionId = errorActknowloedementIoData.FunctionId;
                                    // Channels are numbered from 1 while bit offsets start at 0.
                                    // For example, an input at bit offset 0 maps to channel 1 and
                                    // one at offset 3 maps to channel 4.
                                    groupPortMapping.ChannelId = errorActknowloedementIoData.BitOffsData + 1;
                                    itGroupPort.GroupPortMappings.Add(groupPortMapping);

                                    // After ALIAS is filled.
                                    groupConfig.Save();
                                    // Only the first ErrAck port receives the mapping. A mapping
                                    // is appended each time this runs, so running it twice gives
                                    // duplicate mappings.
                                    break;
                                }
                            }
                        }

                        if (runStopConfigurationWanted)
                        {
                            foreach (var itGroupPort in groupConfig.GroupPortsConfig)
                            {
                                if (itGroupPort.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.RunStop)
                                {
                                    GroupPortMapping groupPortMapping = new GroupPortMapping();
                                    groupPortMapping.GroupName = ((SafetyFolderNode)runStopIoData.AliasDevice.GroupNode).Caption;
                                    groupPortMapping.SdsId = runStopIoData.AliasDevice.SdsId;
                                    groupPortMapping.Direction = runStopIoData.Direction.ToString();
                                    groupPortMapping.FunctionId = runStopIoData.FunctionId;
                                    groupPortMapping.ChannelId = runStopIoData.BitOffsData + 1;
                                    itGroupPort.GroupPortMappings.Add(groupPortMapping);

                                    // After ALIAS is filled.
                                    groupConfig.Save();

                                    // Only the first RunStop port is updated, and the config was
                                    // saved just before leaving the loop.
                                    break;
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Runs only when the package options enable GroupInfoDiag or GroupInfoState. When it runs,
        /// both flags are copied into the group's general config, so an option that is off is
        /// written as false.
        /// </summary>
        internal override void SetGroupInfo(string groupName )
        {
            if (mSafetyProjectNode.Package is SafetyApplicationLanguagePackage package && (package.TwinSafeOptionsInfoData.GroupInfoDiag || package.TwinSafeOptionsInfoData.GroupInfoState))
            {
                var groupFolderPath = Path.Combine(mSafetyProjectNode.ProjectFolder, groupName);
                var groupFolder = mSafetyProjectNode.FindChild(groupFolderPath) as SafetyFolderNode;

                int groupOrderId = -1;
                // Searching group config of given groupFolder node.
                foreach (var itGroupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    if (itGroupConfig.GroupNode == groupFolder)
                    {
                        groupOrderId = itGroupConfig.GroupGeneralConfig.GroupOrderId;
                        break;
                    }
                }

                // If no saved config matched, -1 is passed as the order ID, and only a non-null
                // result is written and saved.
                var groupConfig = mSafetyProjectNode.GroupConfigHandler.GetGroupConfig(groupOrderId, true);
                if (groupConfig != null)
                {
                    groupConfig.GroupGeneralConfig.MapState = package.TwinSafeOptionsInfoData.GroupInfoState;
                    groupConfig.GroupGeneralConfig.MapDiag = package.TwinSafeOptionsInfoData.GroupInfoDiag;

                    groupConfig.Save();
                }
            }
        }
    }
}
