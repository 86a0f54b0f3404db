/*
 * Copies online values read from a target system into the usages of global variables, so that each
 * usage can show its live value. Initialize walks every usage once. It resolves each alias-device
 * IO, group port or FB port usage to the current model element and to an index into the online
 * data, and stores a closure keyed by the usage Id. An InitializationContext supplies
 * per-application group indices, FB offsets and file nodes while this runs. Update then runs the
 * stored closures for the usages of the latest lists, and Clear resets every usage's online value
 * and drops the closures, so Update needs Initialize to have run since the last Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
		public abstract new partial class OnlineViewHSafetyPLC : TargetSystemConfig.OnlineViewSafetyPLC
        {
            protected partial class GlobalVariableListOnlineUpdateHelper
            {
                private partial class InitializationContext : IDisposable
                {
                    /// <summary>
                    /// Keyed by (application Id, GroupOrderId). The value is the application's
                    /// position in the order GetAllModels returns, and is later used as the index
                    /// into GroupDataSetList.
                    /// </summary>
                    private IDictionary<Tuple<Guid, ushort>, Int32> mSafetyApplicationIdToGroupOnlineDataIndex;
                    /// <summary>
                    /// Running total of the FB counts of all applications enumerated earlier. For
                    /// example, applications with 3, 5 and 2 FBs get offsets 0, 3 and 8, which
                    /// places each application's FBs side by side in FbDataSetList.
                    /// </summary>
                    private IDictionary<Tuple<Guid, ushort>, Int32> mSafetyApplicationIdToNumberOfFbsInGroupsBefore;
                    /// <summary>
                    /// File node per application, used to reload the current model instance through
                    /// GetModel(node.ID) instead of using the possibly stale application a resolved
                    /// port points to.
                    /// </summary>
                    private IDictionary<Tuple<Guid, ushort>, SafetyFileNode> mSafetyApplicationIdToSafetyFileNode;
                    /// <summary>
                    /// Obtained from ApplicationLanguage in the constructor, before any model query
                    /// below, and kept for as long as the context lives.
                    /// </summary>
                    private IDisposable mApplicationLanguageBatchQueryContext;

                    /// <summary>
                    /// Each Try method checks this and throws InvalidOperationException once it is
                    /// true.
                    /// </summary>
                    private bool mIsDisposed;

                    public GlobalVariableListOnlineUpdateHelper UpdateHelper { get; private set; }
                    public Boolean IsDisposed { get { return mIsDisposed; } }


                    /// <summary>
                    /// Builds all three maps in a single pass over GetAllModels. The enumeration
                    /// order therefore defines both the group indices and the FB offsets.
                    /// </summary>
                    public InitializationContext(GlobalVariableListOnlineUpdateHelper updateHelper)
                    {
                        if (updateHelper == null)
                            throw new ArgumentNullException(nameof(updateHelper));

                        UpdateHelper = updateHelper;
                        mApplicationLanguageBatchQueryContext = UpdateHelper.ApplicationLanguage.GetBatchQueryContext();
                        mSafetyApplicationIdToSafetyFileNode = new Dictionary<Tuple<Guid, ushort>, SafetyFileNode>();
                        mSafetyApplicationIdToGroupOnlineDataIndex = new Dictionary<Tuple<Guid, ushort>, Int32>();
                        mSafetyApplicationIdToNumberOfFbsInGroupsBefore = new Dictionary<Tuple<Guid, ushort>, Int32>();

                        // Counters advance once per application, so index and offset stay in step
                        // with the enumeration order.
                        int groupOnlineDataIndex = 0;
                        int numberOfFbsInGroupsBefore = 0;
                        foreach (var safetyApp in UpdateHelper.ApplicationLanguage.GetAllModels())
                        {
                            Tuple<Guid, ushort> appKey = Tuple.Create(safetyApp.Id, safetyApp.GroupOrderId);

                            // Dictionary.Add throws ArgumentException if two models share the same
                            // (Id, GroupOrderId) key.
                            mSafetyApplicationIdToGroupOnlineDataIndex.Add(appKey, groupOnlineDataIndex++);
                            // The offset is stored before this application's own FB count is
                            // added, so it counts only the FBs of earlier applications.
                            mSafetyApplicationIdToNumberOfFbsInGroupsBefore.Add(appKey, numberOfFbsInGroupsBefore);
                            numberOfFbsInGroupsBefore += UpdateHelper.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(safetyApp).Count;

                            var fileNode = UpdateHelper.ApplicationLanguage.GetSafetyFileNodeByModel(safetyApp);
                            mSafetyApplicationIdToSafetyFileNode.Add(appKey, fileNode);
                        }
                    }

                    /// <summary>
                    /// Returns false, with the out value 0, when the application was not among the
                    /// models enumerated at construction.
                    /// </summary>
                    public Boolean TryGetGroupOnlineDataIndex(Guid safetyApplicationId, ushort safetyApplicationGroupOrderId, out int groupOnlineDataIndex)
                    {
                        if (IsDisposed)
                            throw new InvalidOperationException();

                        Tuple<Guid, ushort> key = Tuple.Create(safetyApplicationId, safetyApplicationGroupOrderId);
                        return mSafetyApplicationIdToGroupOnlineDataIndex.TryGetValue(key, out groupOnlineDataIndex);
                    }

                    /// <summary>
                    /// Same key as the other lookups. The result is added to an FB's
                    /// OrderOfExecution - 1 to locate its entry in FbDataSetList.
                    /// </summary>
                    public Boolean TryGetNumberOfFbsInGroupsBefore(Guid safetyApplicationId, ushort safetyApplicationGroupOrderId, out int numberOfFbsInGroupsBefore)
                    {
                        if (IsDisposed)
                            throw new InvalidOperationException();

                        Tuple<Guid, ushort> key = Tuple.Create(safetyApplicationId, safetyApplicationGroupOrderId);
                        return mSafetyApplicationIdToNumberOfFbsInGroupsBefore.TryGetValue(key, out numberOfFbsInGroupsBefore);
                    }

                    /// <summary>
                    /// Gives null through the out parameter when the application is unknown.
                    /// Callers treat a null node as unresolvable.
                    /// </summary>
                    public Boolean TryGetSafetyFileNode(Guid safetyApplicationId, ushort safetyApplicationGroupOrderId, out SafetyFileNode node)
                    {
                        if (IsDisposed)
                            throw new InvalidOperationException();

                        Tuple<Guid, ushort> key = Tuple.Create(safetyApplicationId, safetyApplicationGroupOrderId);
                        return mSafetyApplicationIdToSafetyFileNode.TryGetValue(key, out node);
                    }
                }


                /// <summary>
                /// Both properties are required, since the context constructor and the resolvers
                /// below query them. Each call replaces any earlier action map with a new one.
                /// </summary>
                public void Initialize()
                {
                    if (SafetyProjectNode == null)
                        throw new InvalidOperationException("Cannot get SafetyProjectNode");

                    if (ApplicationLanguage == null)
                        throw new InvalidOperationException("Cannot get SafetyDsl");

                    mGvlIdToAction = new Dictionary<Guid, Action<GlobalVariableUsage, OnlineDataInformation>>();

                    // The context is disposed once all actions exist. The closures capture only
                    // values that were already resolved, not the context.
                    using (var context = new InitializationContext(this))
                    {
                        foreach (var gvl in GlobalVariableDirectory.GlobalVariableLists)
                        {
                            foreach (var gv in gvl)
                            {
                                // Usages is a sequence of sequences, flattened here so that every
                                // usage of the variable is visited.
                                var gvUsages = gv.Usages.SelectMany(u => u);

                                foreach (var gvUsage in gvUsages)
                                {
                                    Action<GlobalVariableUsage, OnlineDataInformation> action = null;
                                    // Only these three usage kinds get an action. Any other usage
                                    // kind gets none, and Update leaves it untouched.
                                    if (gvUsage is GlobalVariableAliasDeviceIoUsage)
                                    {
                                        var usage = (gvUsage as GlobalVariableAliasDeviceIoUsage);
                                        action = GetUpdateAction(usage, context);
                                    }
                                    else if (gvUsage is GlobalVariableGroupPortUsage)
                                    {
                                        var usage = (gvUsage as GlobalVariableGroupPortUsage);
                                        action = GetUpdateAction(usage, context);
                                    }
                                    else if (gvUsage is GlobalVariableFbPortUsage)
                                    {
                                        var usage = (gvUsage as GlobalVariableFbPortUsage);
                                        action = GetUpdateAction(usage, context);
                                    }

                                    // Only the FB-port variant can return null. Dictionary.Add
                                    // throws if two usages share an Id.
                                    if (action != null)
                                        mGvlIdToAction.Add(gvUsage.Id, action);
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Runs the closure stored for each usage's Id. Usages created after Initialize
                /// have no entry, so their OnlineValue is not changed.
                /// </summary>
                public void Update(OnlineDataInformation onlineDataInformation)
                {
                    // Snapshot of current GVLs because user may add/remove GVLs while onlinemode
                    var gvls = GlobalVariableDirectory.LatestGlobalVariableLists.ToList();

                    foreach (var gvl in gvls)
                    {
                        // Lists without a file node or without document data are skipped entirely,
                        // and their usages keep their current values.
                        var node = GlobalVariableDirectory.GetFileNode(gvl);
                        if (node == null)
                            continue;

                        var docData = GlobalVariableDirectory.GetDocData(node);
                        if (docData == null)
                            continue;


                        foreach (var gv in gvl)
                        {
                            // Materialized so the loop works on a fixed set of usages.
                            var usages = gv.Usages.SelectMany(u => u).ToList();
                            foreach (var usage in usages)
                            {
                                Action<GlobalVariableUsage, OnlineDataInformation> action = null;

                                // TryGetValue leaves action null when the Id is unknown.
                                mGvlIdToAction.TryGetValue(usage.Id, out action);

                                if (action != null)
                                    action(usage, onlineDataInformation);
                            }
                        }
                    }
                }

                /// <summary>
                /// Returns early without touching the map when no directory is available. Otherwise
                /// it resets all visible usages first and then discards the actions.
                /// </summary>
                public void Clear()
                {
                    if (GlobalVariableDirectory == null)
                        return;

                    // Uses the same file-node and doc-data filters as Update, so exactly the lists
                    // Update can write to are reset.
                    var gvls = GlobalVariableDirectory.LatestGlobalVariableLists.ToList();

                    foreach (var gvl in gvls)
                    {
                        var node = GlobalVariableDirectory.GetFileNode(gvl);
                        if (node == null)
                            continue;

                        var docData = GlobalVariableDirectory.GetDocData(node);
                        if (docData == null)
                            continue;


                        foreach (var gv in gvl)
                        {
                            var usages = gv.Usages.SelectMany(u => u).ToList();
                            foreach (var usage in usages)
                            {
                                usage.OnlineValue = null;
                            }
                        }
                    }

                    mGvlIdToAction.Clear();
                    // After this, Initialize must run again before Update, because Update reads
                    // this map.
                    mGvlIdToAction = null;
                }

                private Action<GlobalVariableUsage, OnlineDataInformation> GetUpdateAction(
                        GlobalVariableAliasDeviceIoUsage ioUsage, InitializationContext context)
                {
                    // If the resolved IO belongs to an alias device instance other than the one
                    // currently registered under its SdsId, the matching IO is looked up again on
                    // the current device.
                    var io = IoUsageResolver.Resolve<IAliasDeviceIO>(ioUsage);
                    if (io != null)
                    {
                        var aliasdevice = SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(io.AliasDevice.SdsId);
                        if (aliasdevice != io.AliasDevice)
                        {
                            IEnumerable<IAliasDeviceIO> ios = aliasdevice.IOs;
                            if (aliasdevice.CanHaveInternalIOs && aliasdevice.InternalIOs != null)
                                ios = ios.Concat(aliasdevice.InternalIOs);
                            // An IO matches when both FunctionId and BitOffsData are equal.
                            // Internal IOs are searched only when the device can have them. With
                            // no match, io becomes null and the usage will show no value.
                            io = ios.FirstOrDefault(x => io.FunctionId == x.FunctionId && io.BitOffsData == x.BitOffsData);
                        }
                    }

                    // The closure captures the IO resolved here at Initialize time, so the lookup
                    // is not repeated on every Update.
                    return (usage, onlineDataInformation) =>
                    {
                        UpdateUsage(usage as GlobalVariableAliasDeviceIoUsage, onlineDataInformation,
                                    io, IoUsageResolver as IAliasDeviceIoResolver);
                    };
                }

                private Action<GlobalVariableUsage, OnlineDataInformation> GetUpdateAction(
                        GlobalVariableGroupPortUsage groupPortUsage, InitializationContext context)
                {
                    var groupPort = GroupPortUsageResolver.Resolve(groupPortUsage);
                    int groupIndex = 0;

                    // groupIndex stays 0 when the group port cannot be resolved. The action is
                    // still returned, and with a null groupPort it clears the displayed value.
                    if ((groupPort != null) && (ApplicationLanguage != null))
                    {
                        SafetyFileNode node = null;
                        // A null node means the port's application was not enumerated by the
                        // context, and the port is then dropped.
                        context.TryGetSafetyFileNode(groupPort.SafetyApplication.Id, groupPort.SafetyApplication.GroupOrderId, out node);

                        if (node == null)
                        {
                            groupPort = null;
                        }
                        else
                        {
                            // Reloads the model through its file node so that the port below is
                            // taken from the current model instance.
                            var newSavApp = ApplicationLanguage.GetModel(node.ID);
                            if (newSavApp == null)
                            {
                                groupPort = null;
                            }
                            else if (context.TryGetGroupOnlineDataIndex(newSavApp.Id, newSavApp.GroupOrderId, out groupIndex))
                            {
                                // The port is looked up again by its Id in the reloaded model. The
                                // result is null if the element is missing or is not a group alias
                                // port.
                                groupPort = newSavApp.Store.ElementDirectory.FindElement(groupPort.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
                            }
                            else
                            {
                                groupPort = null;
                            }
                        }
                    }

                    // groupIndex is 0 unless the lookup above succeeded. With groupPort null,
                    // UpdateUsage sets the value to null.
                    return (usage, onlineDataInformation) =>
                    {
                        UpdateUsage(usage as GlobalVariableGroupPortUsage, onlineDataInformation,
                                    groupPort, groupIndex);
                    };
                }

                /// <summary>
                /// Unlike the other two variants, this returns null when the port cannot be
                /// resolved or its application is not in the context, so no action is stored for
                /// that usage.
                /// </summary>
                private Action<GlobalVariableUsage, OnlineDataInformation> GetUpdateAction(
                        GlobalVariableFbPortUsage fbPortUsage, InitializationContext context)
                {
                    Action<GlobalVariableUsage, OnlineDataInformation> action = null;
                    var fbPort = FbPortUsageResolver.Resolve(fbPortUsage);

                    int groupIndex;
                    if ((fbPort != null) && context.TryGetGroupOnlineDataIndex(fbPort.SafetyApplication.Id, fbPort.SafetyApplication.GroupOrderId, out groupIndex))
                    {
                        int fbsBeforeOffset;
                        if (context.TryGetNumberOfFbsInGroupsBefore(fbPort.SafetyApplication.Id, fbPort.SafetyApplication.GroupOrderId, out fbsBeforeOffset))
                        {
                            // Important for the online display: The order of FBs must be the same in the SafetyDiagram and the FB list in the OnlineView
                            var fb = fbPort.FbBase;
                            // OrderOfExecution is treated as 1-based. For example, with an offset
                            // of 3 and OrderOfExecution 2, fbIndex is 3 + 2 - 1 = 4.
                            int fbIndex = fbsBeforeOffset + (int)fb.OrderOfExecution - 1; // do not sort FBs in this method (it is called multiple times); instead let the online view handler do the sorting

                            bool isLibraryChildFb = false;
                            // Starts as the library Guid of the port's user FB, or Guid.Empty for
                            // other FB kinds. It is then passed to the base-port lookup.
                            System.Guid libGuidOfChildPort = (fbPort.FbBase is FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)
                                                                ? (fbPort.FbBase as FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock).LibraryGuid
                                                                : System.Guid.Empty;

                            // A meta port belongs to a user function block. The loop walks down to
                            // the base port inside it. Each level adds that inner FB's
                            // OrderOfExecution - 1 to fbIndex, so the index points at the nested
                            // FB's data. If the chain ends in a null port, fbPort becomes null and
                            // the lambda later clears the displayed value.
                            while (fbPort != null && fbPort.IsMetaPort)
                            {
                                isLibraryChildFb = true;
                                // Only the first base port is followed. The library Guid changes
                                // only when the inner user FB has a non-empty one, otherwise the
                                // previous Guid is kept.
                                fbPort = UserFbResolver.GetBasePortsFromMetaPort(fbPort, libGuidOfChildPort, false).FirstOrDefault();
                                if (fbPort != null && fbPort.FbBase is FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock && !(fbPort.FbBase as FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock).IsLibraryGuidEmpty)
                                {
                                    libGuidOfChildPort = (fbPort.FbBase as FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock).LibraryGuid;
                                }

                                fb = fbPort?.FbBase;
                                if (fb != null)
                                    fbIndex += (int)fb.OrderOfExecution - 1;
                            }

                            if (fbPort != null)
                            {
                                FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication newSavApp = null;
                                // Ports inside a user FB come from a library model fetched by
                                // library Guid and UserFbId. Other ports are reloaded through the
                                // context's file node, like group ports.
                                if (isLibraryChildFb)
                                {
                                    newSavApp = SafetyProjectNode.UserFbHandler.GetModel(libGuidOfChildPort, fbPort.SafetyApplication.UserFbId);
                                }
                                else
                                {
                                    SafetyFileNode node = null;
                                    context.TryGetSafetyFileNode(fbPort.SafetyApplication.Id, fbPort.SafetyApplication.GroupOrderId, out node);

                                    if (node != null)
                                        newSavApp = ApplicationLanguage.GetModel(node.ID);
                                }

                                if (newSavApp == null)
                                {
                                    fbPort = null;
                                }
                                else
                                {
                                    // Rebinds the port to the element with the same Id in the
                                    // current model. It is null if the element is absent or is not
                                    // a FunctionBlockPort.
                                    fbPort = newSavApp.Store.ElementDirectory.FindElement(fbPort.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
                                }
                            }

                            // fbIndex is fixed at this point even if fbPort ended up null. In that
                            // case, UpdateUsage still reads the entry but writes a null value.
                            action = (usage, onlineDataInformation) =>
                            {
                                UpdateUsage(usage as GlobalVariableFbPortUsage, onlineDataInformation,
                                            fbPort, fbIndex);
                            };
                        }
                    }

                    return action;
                }

                /// <summary>
                /// Assignment usages read the IO in the In direction, and all other usages read it
                /// in the Out direction. The value becomes null when the IO is unresolved or no
                /// online value is available.
                /// </summary>
                private void UpdateUsage(GlobalVariableAliasDeviceIoUsage usage, OnlineDataInformation onlineDataInformation,
                        IAliasDeviceIO io, IAliasDeviceIoResolver ioResolver)
                {
                    FenteFen.SALDesigner.SafetyApplicationLanguage.IOnlineValueContainer container = null;

                    if (io != null)
                    {
                        byte[] onlineValue = null;

                        var ioDirection = usage.IsAssignment ? IoDirection.In : IoDirection.Out;

                        if (onlineDataInformation.GetAliasDeviceIoOnlineValue(io.AliasDevice.SdsId,
                                                                              io.BitOffsData,
                                                                              ioDirection,
                                                                              out onlineValue))
                        {
                            // The container turns the raw bytes into the displayed value, using
                            // the IO and its resolver.
                            container = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.AliasDeviceIoUsageOnlineValueContainer(onlineValue, io, ioResolver);
                        }
                    }

                    // Writing null here also clears any value left from an earlier update.
                    usage.OnlineValue = (container != null) ? container.OnlineValue : null;
                }

                private void UpdateUsage(GlobalVariableGroupPortUsage usage, OnlineDataInformation onlineDataInformation,
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort groupPort, int groupIndex)
                {
                    FenteFen.SALDesigner.SafetyApplicationLanguage.IOnlineValueContainer container = null;

                    // The "as" cast yields null when the entry at groupIndex is not a
                    // GroupOnlineData, and the value is then cleared.
                    var groupData = onlineDataInformation.GroupDataSetList[groupIndex] as GroupOnlineData;
                    if (groupData != null && groupPort != null)
                    {
                        var values = OnlineView.GetGroupPortOnlineViewValues(groupData);

                        if (values != null)
                        {
                            // Values are looked up by the port's Type and are nullable. A missing
                            // value leaves the container null.
                            var onlineValue = values[groupPort.Type];

                            if (onlineValue.HasValue)
                            {
                                // Encoded as a single byte: true becomes 1 and false becomes 0.
                                var onlineValueBytes = new byte[] { onlineValue.Value ? (byte)1 : (byte)0 };

                                container = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.GroupPortUsageOnlineValueContainer(onlineValueBytes);
                            }
                        }
                    }

                    usage.OnlineValue = (container != null) ? container.OnlineValue : null;
                }

                private void UpdateUsage(GlobalVariableFbPortUsage usage, OnlineDataInformation onlineDataInformation,
                        FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort fbPort, Int32 fbIndex)
                {
                    FenteFen.SALDesigner.SafetyApplicationLanguage.IOnlineValueContainer container = null;

                    // fbIndex is the global position computed in GetUpdateAction from the
                    // application's FB offset plus the execution orders along any nested user FBs.
                    var fbData = onlineDataInformation.FbDataSetList[fbIndex] as FBOnlineData;
                    if (fbData != null && fbPort != null)
                    {
                        // The wrapper is built from the FB's online data and the port's owning
                        // block, then asked for that port's bytes.
                        var fbOnlineData = OnlineView.FbOnlineDataWrapperFactory.CreateFbOnlineDataWrapper(fbData, fbPort.FbBase as FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock);

                        var onlineValueBytes = fbOnlineData.GetPortOnlineDataBytes(fbPort);

                        container = (onlineValueBytes != null)
                                        ? new Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.FbPortUsageOnlineValueContainer(onlineValueBytes, fbPort)
                                        : null;
                    }

                    // A null port, missing FB data or null bytes all end up as a null OnlineValue.
                    usage.OnlineValue = (container != null) ? container.OnlineValue : null;
                }
            }
        }
    }
}
