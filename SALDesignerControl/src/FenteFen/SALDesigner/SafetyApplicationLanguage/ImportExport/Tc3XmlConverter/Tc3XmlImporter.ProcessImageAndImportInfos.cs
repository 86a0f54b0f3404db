/*
 * Supports the TwinCAT XML safety-project import in three parts: emptying the process image of the
 * configured I/O module, linking standard alias device process-image variables to the I/O
 * variables named in the export, and caching one import record per imported object.
 * ClearProcessImage and CreateStandardAliasDeviceLinks both resolve the export's IoPath through
 * SysManHierarchy and report problems into a ConversionMessages collection instead of throwing.
 * The linking step reads the shared mImportInfos cache, so it only finds devices whose records
 * were created earlier in the import. ImportInfos lazily creates a record per source object on
 * first request and returns the same record afterwards. For groups, networks, user FBs, function
 * blocks and alias devices, it also gives each record a name that is unique within its scope by
 * appending _1, _2 and so on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System.Collections;
using System.IO;
using Microsoft.Build.Evaluation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Holds a single entry, the .xml extension.
        /// </summary>
        private static List<string> mSupportedExtensions = new List<string>()
        {
            ".xml"
        };

        #region CLEAR PROCESS IMAGE
        /// <summary>
        /// Replaces the content of the module at the export's IoPath with an XML description whose
        /// data areas and symbol links are empty, and returns the messages collected on the way.
        /// Nothing is done when no IoPath is specified.
        /// </summary>
        private IEnumerable<ConversionMessage> ClearProcessImage(TwinCATExport exported)
        {
            ConversionMessages messages = new ConversionMessages();

            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, "exported");
            }

            // Returns as soon as the collection reports failure, before the target system
            // configuration of the export is read.
            if(messages.Failed)
            {
                return messages;
            }

            if(exported.TargetSystemConfiguration.IoPathSpecified)
            {
                TCatSysManagerLib.ITcSmTreeItem targetNode = null;
                // A lookup that throws is turned into a TreeItemNotFound message, and targetNode
                // then stays null.
                try
                {
                    targetNode = SysManHierarchy.LookupTreeItem(exported.TargetSystemConfiguration.IoPath);
                }
                catch
                {
                    ImportMessages.TreeItemNotFound(messages, exported.TargetSystemConfiguration.IoPath);
                }

                // Both a failed lookup and a lookup that returns null end here, so the method
                // stops before any cast or import on the node.
                if(targetNode == null)
                {
                    return messages;
                }

                try
                {
                    // The direct cast throws when the tree item is not a module instance, and the
                    // catch below reports that case. An exception from ImportXml is reported the
                    // same way.
                    TCatSysManagerLib.ITcModuleInstance moduleInstance = (TCatSysManagerLib.ITcModuleInstance)targetNode;
                    if (moduleInstance != null)
                    {
                        // The module name is copied from the existing tree item so the import
                        // targets that same module. The empty DataAreas and DataAreaSymbolLinks
                        // elements are what leave it with no process-image data.
                        string clearProcImgData = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<TcModuleInstance xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"http://www.privalix.com/schemas/2009/05/TcModuleInstance\">" +
                            "  <Module>" +
                            "    <Name>" + targetNode.Name + "</Name>" +
                            "    <CLSID ClassFactory=\"TcIoECat\">{EDA7B966-0D43-4060-95BB-FBB0CDC8502C}</CLSID>" +
                            "    <DataAreas/>" +
                            "    <DataAreaSymbolLinks/>" +
                            "  </Module>" +
                            "</TcModuleInstance>";
                        moduleInstance.ImportXml(clearProcImgData);
                    }
                }
                catch
                {
                    // Every exception in the try block ends up here, whichever call raised it, and
                    // is reported as a target that is not a module instance.
                    ImportMessages.SpecifiedTargetIsNotModuleInstance(messages, targetNode.PathName);
                }
            }

            return messages;
        }
        #endregion CLEAR PROCESS IMAGE

        #region CREATE STANDARD ALIAS DEVICES LINKS

        /// <summary>
        /// This method is used for to create the links between Standard Alias Devices process images and the NC I/O variables after the safety project import.
        /// It cannot be handled by the safety project importer because it is necessary to create first the Alias Devices and the TwinSAFE Groups processe images.
        /// </summary>
        /// <param name="exported"></param>
        /// <param name="safetyProjectNode"></param>
        /// <returns></returns>
        private ConversionMessages CreateStandardAliasDeviceLinks(TwinCATExport exported, SafetyProjectNode safetyProjectNode)
        {
            // This collection only receives MissingImportedObject messages. The tree lookups and
            // link failures below are skipped without any message.
            ConversionMessages messages = new ConversionMessages();

            // Without an IoPath in the export there is nothing to link, and the method returns an
            // empty collection.
            if(!exported.TargetSystemConfiguration.IoPathSpecified)
            {
                return messages;
            }

            TCatSysManagerLib.ITcSmTreeItem targetSystemNode;
            // An IoPath that does not resolve in the system manager tree also ends the step
            // quietly, with no message.
            if(!SysManHierarchy.TryLookupTreeItem(exported.TargetSystemConfiguration.IoPath, out targetSystemNode))
            {
                return messages;
            }

            //foreach standard alias devide, search the linked process images and create links with the full NC variable path
            foreach (var @alias in exported.ApplicationConfiguration.TwinSafeGroups.SelectMany(g => g.AliasDevices).Where(@alias => @alias is StandardAliasDevice).Cast<StandardAliasDevice>().Where(@alias => @alias.IoPathSpecified))
            {
                //search the imported alias device
                var aliasDeviceImportInfo = mImportInfos.GetImportInfo((AliasDevice)@alias);

                // GetImportInfo returns null when the alias device has no alias name, or its group
                // is missing or has no order id. Such devices, and devices whose record holds no
                // imported object, are reported as missing and skipped.
                if(aliasDeviceImportInfo == null || aliasDeviceImportInfo.ImportedObject == null)
                {
                    ImportMessages.MissingImportedObject(messages, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice), @alias.AliasName);
                    continue;
                }

                //get the imported alias device object from safety project
                var aliasDevice = safetyProjectNode.AliasDeviceDirectory.GetAliasDevice(aliasDeviceImportInfo.SdsId) as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice;

                // The record's SdsId is used to fetch the device from the safety project's alias
                // device directory. The result must be a standard alias device with an IO list;
                // otherwise it counts as missing.
                if(aliasDevice == null || aliasDevice.IOs == null)
                {
                    ImportMessages.MissingImportedObject(messages, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice), @alias.AliasName);
                    continue;
                }

                //search for the process image of the imported alias device and create links with NC variables
                foreach(var aliasDeviceProcessImageIO in aliasDevice.IOs)
                {
                    string aliasProcImgPath;
                    // Only IOs that have a path in the stored target system process image are
                    // linked. IOs without a path are passed over.
                    if(safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage.GetPath(aliasDeviceProcessImageIO, out aliasProcImgPath))
                    {
                        TCatSysManagerLib.ITcSmTreeItem node = null;
                        // The process-image path is resolved again in the system manager tree.
                        // Only a node that is a variable can serve as the link source.
                        if(SysManHierarchy.TryLookupTreeItem(aliasProcImgPath, out node))
                        {
                            var sourceVariable = node as TCatSysManagerLib.ITcVariable;
                            if(sourceVariable != null)
                            {
                                //create variable links

                                foreach(var destinationPath in @alias.IoPath)
                                {
                                    // Each entry of the alias device's IoPath is a separate link
                                    // destination. Paths that do not resolve, or that do not
                                    // resolve to a variable, are skipped.
                                    TCatSysManagerLib.ITcSmTreeItem destinationNode = null;
                                    if (SysManHierarchy.TryLookupTreeItem(destinationPath, out destinationNode))
                                    {
                                        var destinationVariable = destinationNode as TCatSysManagerLib.ITcVariable;
                                        if(destinationVariable != null)
                                        {
                                            try
                                            {
                                                // Checks the source's existing links before linking,
                                                // so running the step again does not add the same
                                                // link twice.
                                                bool linkAlreadyExists = false;

                                                // The loop stops at the first existing link to this
                                                // destination. For example, with LinkCount 3 and a
                                                // match at index 1, index 2 is never read.
                                                for(int i = 0; i < sourceVariable.LinkCount && !linkAlreadyExists; i++)
                                                {
                                                    try
                                                    {
                                                        // An index whose linked variable cannot be read is
                                                        // ignored, and the search moves on to the next
                                                        // index.
                                                        var linkedVariable = sourceVariable.GetLinkedVariable(i);

                                                        // The comparison is on the object reference returned
                                                        // by GetLinkedVariable against the destination node
                                                        // that was looked up.
                                                        linkAlreadyExists |= linkedVariable == destinationNode;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }

                                                if(!linkAlreadyExists)
                                                {
                                                    // The link is created by path, from the alias
                                                    // process-image variable to the destination
                                                    // variable. Any exception from here is swallowed by
                                                    // the outer catch, so a link that fails leaves no
                                                    // message.
                                                    SysManHierarchy.LinkVariables(aliasProcImgPath, destinationPath, 0, 0, 0);
                                                }
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return messages;
        }
        #endregion CREATE STANDARD ALIAS DEVICES LINKS

        #region IMPORT INFOS CLASS
        private partial class ImportInfos : IDisposable
        {
            /// <summary>
            /// Cleared to null by Clear and never set in the code shown.
            /// </summary>
            private TargetSystemConfigHSafetyPLCXml mTargetSystemConfiguration = null;
            private Project mBuildProject = null;
            /// <summary>
            /// One record per source alias device. The record's Name is unique among the devices of
            /// the same TwinSafe group.
            /// </summary>
            private Dictionary<AliasDevice, AliasDeviceImportInfo> mAliasDeviceToImportInfo = null;
            /// <summary>
            /// One record per group. The record's Name is unique across all groups.
            /// </summary>
            private Dictionary<TwinSafeGroup, GroupImportInfo> mTwinSafeGroupToImportInfo = null;
            private Dictionary<UserFB, UserFbImportInfo> mUserFbToImportInfo = null;
            private Dictionary<Network, NetworkImportInfo> mNetworkToImportInfo = null;
            private Dictionary<FunctionBlockBase, FunctionBlockImportInfo> mFunctionBlockToImportInfo = null;
            private Dictionary<InPort, InPortImportInfo> mInPortToImportInfo = null;
            private Dictionary<OutPort, OutPortImportInfo> mOutPortToImportInfo = null;
            private Dictionary<FbParameterPort, FbParameterPortImportInfo> mFbParameterPortToImportInfo = null;
            private Dictionary<GroupPort, GroupPortImportInfo> mGroupPortToImportInfo = null;
            /// <summary>
            /// Maps names to global variable lists. Clear disposes any values that implement
            /// IDisposable.
            /// </summary>
            private Dictionary<string, GlobalVariableList> mGvlNameToGvl = null;
            private MultiSetting mMultiSetting = null;
            /// <summary>
            /// Checked through IsDisposed by every public method here except the port-based
            /// Get*ImportInfo helpers. Those helpers reach the check when they delegate to
            /// GetImportInfo.
            /// </summary>
            private bool mIsDisposed;

            #region DISPOSE PATTERN
            /// <summary>
            /// Allocates the empty lookup tables straight away, so the cache can be used right
            /// after construction.
            /// </summary>
            public ImportInfos()
            {
                Initialize();
            }

            /// <summary>
            /// Runs at finalization with false, meaning the call is not an explicit dispose.
            /// </summary>
            ~ImportInfos()
            {
                Dispose(false);
            }
            /// <summary>
            /// Calls Clear first, so any records left from an earlier use are disposed before fresh
            /// empty dictionaries replace them. mBuildProject, mTargetSystemConfiguration and
            /// mMultiSetting are left null here.
            /// </summary>
            private void Initialize()
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                Clear();

                mAliasDeviceToImportInfo = new Dictionary<AliasDevice, AliasDeviceImportInfo>();
                mUserFbToImportInfo = new Dictionary<UserFB, UserFbImportInfo>();
                mTwinSafeGroupToImportInfo = new Dictionary<TwinSafeGroup, GroupImportInfo>();
                mNetworkToImportInfo = new Dictionary<Network, NetworkImportInfo>();
                mFunctionBlockToImportInfo = new Dictionary<FunctionBlockBase, FunctionBlockImportInfo>();
                mInPortToImportInfo = new Dictionary<InPort, InPortImportInfo>();
                mOutPortToImportInfo = new Dictionary<OutPort, OutPortImportInfo>();
                mFbParameterPortToImportInfo = new Dictionary<FbParameterPort, FbParameterPortImportInfo>();
                mGroupPortToImportInfo = new Dictionary<GroupPort, GroupPortImportInfo>();
                mGvlNameToGvl = new Dictionary<string, GlobalVariableList>();
            }
            /// <summary>
            /// Disposes every record in each dictionary, empties it and sets the field to null.
            /// After Clear alone, the lookup methods would dereference null dictionaries until
            /// Initialize runs again.
            /// </summary>
            private void Clear()
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Only drops the references to the build project and target system configuration.
                // These objects are not disposed here.
                if(mBuildProject != null)
                {
                    mBuildProject = null;
                }

                if(mTargetSystemConfiguration != null)
                {
                    mTargetSystemConfiguration = null;
                }

                if (mAliasDeviceToImportInfo != null)
                {
                    foreach(var keyValuePair in mAliasDeviceToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mAliasDeviceToImportInfo.Clear();
                    mAliasDeviceToImportInfo = null;
                }

                if (mUserFbToImportInfo != null)
                {
                    foreach (var keyValuePair in mUserFbToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mUserFbToImportInfo.Clear();
                    mUserFbToImportInfo = null;
                }

                if (mTwinSafeGroupToImportInfo != null)
                {
                    foreach (var keyValuePair in mTwinSafeGroupToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mTwinSafeGroupToImportInfo.Clear();
                    mTwinSafeGroupToImportInfo = null;
                }

                if (mNetworkToImportInfo != null)
                {
                    foreach(var keyValuePair in mNetworkToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mNetworkToImportInfo.Clear();
                    mNetworkToImportInfo = null;
                }

                if (mFunctionBlockToImportInfo != null)
                {
                    foreach(var keyValuePair in mFunctionBlockToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mFunctionBlockToImportInfo.Clear();
                    mFunctionBlockToImportInfo = null;
                }

                if (mInPortToImportInfo != null)
                {
                    foreach (var keyValuePair in mInPortToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mInPortToImportInfo.Clear();
                    mInPortToImportInfo = null;
                }

                if (mOutPortToImportInfo != null)
                {
                    foreach(var keyValuePair in mOutPortToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mOutPortToImportInfo.Clear();
                    mOutPortToImportInfo = null;
                }

                if (mFbParameterPortToImportInfo != null)
                {
                    foreach (var keyValuePair in mFbParameterPortToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mFbParameterPortToImportInfo.Clear();
                    mFbParameterPortToImportInfo = null;
                }

                if (mGroupPortToImportInfo != null)
                {
                    foreach (var keyValuePair in mGroupPortToImportInfo)
                    {
                        keyValuePair.Value.Dispose();
                    }

                    mGroupPortToImportInfo.Clear();
                    mGroupPortToImportInfo = null;
                }

                if (mGvlNameToGvl != null)
                {
                    foreach(var keyValuePair in mGvlNameToGvl)
                    {
                        // Global variable lists are disposed only if they implement IDisposable.
                        // The other record types are disposed unconditionally.
                        if(keyValuePair.Value is IDisposable)
                        {
                            ((IDisposable)keyValuePair.Value).Dispose();
                        }
                    }

                    mGvlNameToGvl.Clear();
                    mGvlNameToGvl = null;
                }

                if(mMultiSetting != null)
                {
                    mMultiSetting = null;
                }
            }
            #endregion DISPOSE PATTERN

            /// <summary>
            /// Finds a record by the Id of its source alias device using a linear scan, and never
            /// creates one. When nothing matches, FirstOrDefault yields a default pair whose Value
            /// is null, so null is returned.
            /// </summary>
            public AliasDeviceImportInfo GetAliasDeviceImportInfoById(string id)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }

                // If several devices share the same Id, the first entry in the dictionary's
                // enumeration order is returned.
                return mAliasDeviceToImportInfo.FirstOrDefault(i => i.Key.Id == id).Value;
            }

            public AliasDeviceImportInfo GetImportInfo(AliasDevice aliasDevice)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Without an alias name or an owning group with an order id no import info is
                // created, and the caller treats null as a missing import.
                if(!aliasDevice.AliasNameSpecified)
                {
                    // Needs a specified alias name, because the file name below is built from it.
                    return null;
                }
                if(aliasDevice.AliasDevices == null)
                {
                    return null;
                }
                if(aliasDevice.AliasDevices.TwinSafeGroup == null || !aliasDevice.AliasDevices.TwinSafeGroup.OrderIdSpecified)
                {
                    return null;
                }

                AliasDeviceImportInfo importInfo = null;
                // On a cache miss, a record is created with a group-unique name, an .sds file path
                // and a 1-based index in creation order.
                if (!mAliasDeviceToImportInfo.TryGetValue(aliasDevice, out importInfo))
                {

                    // Considers only devices of the same TwinSafe group. The query is lazy, so it
                    // is evaluated again on each loop test below.
                    IEnumerable<string> usedNames = mAliasDeviceToImportInfo.Where(kvp => kvp.Key.AliasDevices.TwinSafeGroup == aliasDevice.AliasDevices.TwinSafeGroup).Select(kvp => kvp.Value.Name);
                    // The alias name is only trimmed, not made C compliant as the names of the
                    // other record types are.
                    string originalName = aliasDevice.AliasName.Trim();
                    string validName = originalName;
                    int i = 1;

                    // Appends an increasing suffix until the name is free. For example, if "Estop"
                    // and "Estop_1" are already taken in the group, the loop tries "Estop_1", then
                    // "Estop_2", and keeps "Estop_2".
                    while (usedNames.Contains(validName))
                    {
                        validName = string.Format("{0}_{1}", originalName, i);
                        i++;
                    }

                    // Asking for the group's record here creates it if it does not exist yet. The
                    // path is then the group's unique name joined with the devices folder
                    // resource.
                    string fileBasePath = Path.Combine(GetImportInfo(aliasDevice.AliasDevices.TwinSafeGroup).Name, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices);

                    // Combines the group path with the unique device name and the .sds extension,
                    // so two devices with the same name in one group get different files.
                    string filepath = Path.Combine(fileBasePath, validName + ".sds");

                    // The index is the count before insertion plus one, so the first device gets 1
                    // and the third gets 3.
                    importInfo = new AliasDeviceImportInfo(aliasDevice, filepath, mAliasDeviceToImportInfo.Count + 1);
                    mAliasDeviceToImportInfo.Add(aliasDevice, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Returns null for a null group or a group without an order id. Otherwise it returns
            /// the cached record, creating it on first use.
            /// </summary>
            public GroupImportInfo GetImportInfo(TwinSafeGroup twinSafeGroup)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(twinSafeGroup == null)
                {
                    return null;
                }
                if(!twinSafeGroup.OrderIdSpecified)
                {
                    return null;
                }

                GroupImportInfo importInfo = null;
                if (!mTwinSafeGroupToImportInfo.TryGetValue(twinSafeGroup, out importInfo))
                {
                    // Group names are checked against all groups, not just those of one
                    // application.
                    IEnumerable<string> usedNames = mTwinSafeGroupToImportInfo.Select(kvp => kvp.Value.Name);
                    // An unnamed group falls back to "TwinSafeGroup". The name is made C compliant
                    // before the suffix loop, so suffixes are added to the compliant form.
                    string originalName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.MakeCCompliant(twinSafeGroup.NameSpecified ? twinSafeGroup.Name : "TwinSafeGroup");
                    string validName = originalName;
                    int i = 1;

                    while (usedNames.Contains(validName))
                    {
                        validName = string.Format("{0}_{1}", originalName, i);
                        i++;
                    }

                    importInfo = new GroupImportInfo(twinSafeGroup, validName);
                    mTwinSafeGroupToImportInfo.Add(twinSafeGroup, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Caches one record per user FB. The name must be unique across all user FBs and falls
            /// back to "UserFB" when none is specified.
            /// </summary>
            public UserFbImportInfo GetImportInfo(UserFB userFB)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (userFB == null)
                {
                    return null;
                }

                UserFbImportInfo importInfo = null;
                if (!mUserFbToImportInfo.TryGetValue(userFB, out importInfo))
                {
                    IEnumerable<string> usedNames = mUserFbToImportInfo.Select(kvp => kvp.Value.Name);
                    string originalName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.MakeCCompliant(userFB.NameSpecified ? userFB.Name : "UserFB");
                    string validName = originalName;
                    int i = 1;

                    while (usedNames.Contains(validName))
                    {
                        validName = string.Format("{0}_{1}", originalName, i);
                        i++;
                    }

                    importInfo = new UserFbImportInfo(userFB, validName);
                    mUserFbToImportInfo.Add(userFB, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Needs an order id like groups do. A network's name only has to be unique among
            /// networks of the same Application, so two applications can both have a "Network".
            /// </summary>
            public NetworkImportInfo GetImportInfo(Network network)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(network == null)
                {
                    return null;
                }
                if(!network.OrderIdSpecified)
                {
                    return null;
                }

                NetworkImportInfo importInfo = null;
                if (!mNetworkToImportInfo.TryGetValue(network, out importInfo))
                {
                    IEnumerable<string> usedNames = mNetworkToImportInfo.Where(kvp => kvp.Key.Application == network.Application).Select(kvp => kvp.Value.Name);
                    string originalName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.MakeCCompliant(network.NameSpecified ? network.Name : "Network");
                    string validName = originalName;
                    int i = 1;

                    while (usedNames.Contains(validName))
                    {
                        validName = string.Format("{0}_{1}", originalName, i);
                        i++;
                    }

                    importInfo = new NetworkImportInfo(network, validName);
                    mNetworkToImportInfo.Add(network, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Names must be unique among function blocks whose networks belong to the same
            /// Application, even across different networks. The block's Name is used without a
            /// NameSpecified check.
            /// </summary>
            public FunctionBlockImportInfo GetImportInfo(FunctionBlockBase functionBlock)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(functionBlock == null)
                {
                    return null;
                }

                FunctionBlockImportInfo importInfo = null;
                if(!mFunctionBlockToImportInfo.TryGetValue(functionBlock, out importInfo))
                {
                    // The filter assumes every cached block and the new one have a Network,
                    // because Network.Application is read without a null check.
                    IEnumerable<string> usedNames = mFunctionBlockToImportInfo.Where(kvp => kvp.Key.Network.Application == functionBlock.Network.Application).Select(kvp => kvp.Value.Name);
                    string originalName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringValidation.MakeCCompliant(functionBlock.Name);
                    string validName = originalName;
                    int i = 1;

                    while (usedNames.Contains(validName))
                    {
                        validName = string.Format("{0}_{1}", originalName, i);
                        i++;
                    }

                    importInfo = new FunctionBlockImportInfo(functionBlock, validName);
                    mFunctionBlockToImportInfo.Add(functionBlock, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Works like GetAliasDeviceImportInfoById: a linear scan by port Id that returns null
            /// when nothing matches and never creates a record.
            /// </summary>
            public InPortImportInfo GetInPortImportInfoById(string id)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }

                return mInPortToImportInfo.FirstOrDefault(i => i.Key.Id == id).Value;
            }

            /// <summary>
            /// Port records carry no generated name. The cache only ensures one record per port
            /// object, created on first request.
            /// </summary>
            public InPortImportInfo GetImportInfo(InPort inPort)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(inPort == null)
                {
                    return null;
                }

                InPortImportInfo importInfo = null;
                if(!mInPortToImportInfo.TryGetValue(inPort, out importInfo))
                {
                    importInfo = new InPortImportInfo(inPort);
                    mInPortToImportInfo.Add(inPort, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Scans the out-port records by Id and returns null when no port matches.
            /// </summary>
            public OutPortImportInfo GetOutPortImportInfoById(string id)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }

                return mOutPortToImportInfo.FirstOrDefault(i => i.Key.Id == id).Value;
            }

            public OutPortImportInfo GetImportInfo(OutPort outPort)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (outPort == null)
                {
                    return null;
                }

                OutPortImportInfo importInfo = null;
                if(!mOutPortToImportInfo.TryGetValue(outPort, out importInfo))
                {
                    importInfo = new OutPortImportInfo(outPort);
                    mOutPortToImportInfo.Add(outPort, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Scans the parameter-port records by Id and returns null when no port matches.
            /// </summary>
            public FbParameterPortImportInfo GetFbParamImportInfoById(string id)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }

                return mFbParameterPortToImportInfo.FirstOrDefault(i => i.Key.Id == id).Value;
            }

            public FbParameterPortImportInfo GetImportInfo(FbParameterPort paramPort)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(paramPort == null)
                {
                    return null;
                }

                FbParameterPortImportInfo importInfo = null;
                if(!mFbParameterPortToImportInfo.TryGetValue(paramPort, out importInfo))
                {
                    importInfo = new FbParameterPortImportInfo(paramPort);
                    mFbParameterPortToImportInfo.Add(paramPort, importInfo);
                }

                return importInfo;
            }

            public GroupPortImportInfo GetImportInfo(GroupPort groupPort)
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if(groupPort == null)
                {
                    return null;
                }

                GroupPortImportInfo importInfo = null;
                if(!mGroupPortToImportInfo.TryGetValue(groupPort, out importInfo))
                {
                    importInfo = new GroupPortImportInfo(groupPort);
                    mGroupPortToImportInfo.Add(groupPort, importInfo);
                }

                return importInfo;
            }

            /// <summary>
            /// Counts the alias device records created so far. Devices rejected by GetImportInfo
            /// are not counted.
            /// </summary>
            public int GetAliasCount()
            {
                if(IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                return mAliasDeviceToImportInfo.Count;
            }

            /// <summary>
            /// Resolves the owning function block through inPort.Inports and returns its record,
            /// creating it if needed. Only the port itself is checked for null.
            /// </summary>
            public FunctionBlockImportInfo GetFunctionBlockImportInfo(InPort inPort)
            {
                if(inPort == null)
                {
                    return null;
                }

                return GetImportInfo(inPort.Inports.FunctionBlock);
            }

            public FunctionBlockImportInfo GetFunctionBlockImportInfo(OutPort outPort)
            {
                if (outPort == null)
                {
                    return null;
                }

                return GetImportInfo(outPort.Outports.FunctionBlock);
            }

            /// <summary>
            /// Goes from the port through its function block to the network. A network without an
            /// order id yields null from GetImportInfo.
            /// </summary>
            public NetworkImportInfo GetNetworkImportInfo(InPort inPort)
            {
                if(inPort == null)
                {
                    return null;
                }

                return GetImportInfo(inPort.Inports.FunctionBlock.Network);
            }

            /// <summary>
            /// The out-port version of the path above, with the same null result for a network that
            /// has no order id.
            /// </summary>
            public NetworkImportInfo GetNetworkImportInfo(OutPort outPort)
            {
                if(outPort == null)
                {
                    return null;
                }

                return GetImportInfo(outPort.Outports.FunctionBlock.Network);
            }
        }
        #endregion IMPORT INFOS CLASS
    }
}
