/*
 * Turns online data read from the target into display state on the diagram model, shuts the online
 * view down, and defines the containers that carry that data. UpdateUfbStateOnlineData finds the
 * wrappers that contain a user function block. It looks up each wrapper's FBOnlineData by its
 * position in mAllFbws and folds the per-wrapper flags into one state. StopOnlineView only signals
 * cancellation; OnOnlineViewStopped then joins the update thread, clears the shared thread fields,
 * notifies the package and drops cached values. The diagram overload of StopOnlineView resets
 * block states and port display in one transaction with undo disabled.
 */
using FenteFen.SALDesigner;
using SafetyApplicationLanguage = FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.CodeDom.Compiler;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using TCatSysManagerLib;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        #region OnlineView

        public abstract partial class OnlineViewHSafetyPLC : TargetSystemConfig.OnlineViewSafetyPLC
        {
            #region Methods

            #region Updating state


            /// <summary>
            /// Derives one state for ufb from every wrapper that contains it. If any wrapper's raw
            /// state is 0x04, the block is shown in error. Otherwise a flag is shown only when all
            /// wrappers report the same raw state and that flag is set in every wrapper. For
            /// example, two wrappers both in state 0x02 that both report run give a block that is
            /// in run.
            /// </summary>
            protected void UpdateUfbStateOnlineData(UserFunctionBlock ufb, OnlineDataInformation onlineDataInfo, List<FunctionBlockWrapper> lFbw)
            {
                string state = string.Empty;
                // The flags start true because they are ANDed across wrappers below, so a flag
                // survives only if every wrapper reports it.
                bool isInError = true;
                bool isInRun = true;
                bool isInSafe = true;
                bool isInStart = true;
                List<int> lState = new List<int>();
                var allUfbFbws = new List<FunctionBlockWrapper>();
                // Collects the matching wrappers; the break stops one wrapper from being added
                // twice when ufb appears more than once in its list.
                foreach (FunctionBlockWrapper fbw in lFbw)
                {
                    if (fbw.UserFunctionBlock != null)
                    {
                        foreach (UserFunctionBlock ufbIntern in fbw.UserFunctionBlocks)
                        {
                            if (ufbIntern.Id == ufb.Id)
                            {
                                allUfbFbws.Add(fbw);
                                break;
                            }
                        }
                    }
                }

                foreach (FunctionBlockWrapper fbw in allUfbFbws)
                {
                    string stateFb = string.Empty;

                    bool isInErrorFb = false;
                    bool isInRunFb = false;
                    bool isInSafeFb = false;
                    bool isInStartFb = false;

                    // The position in mAllFbws is used as the index into FbDataSetList, so both
                    // lists must be in the same order. A wrapper missing from mAllFbws gives -1,
                    // and the ArrayList indexer throws ArgumentOutOfRangeException.
                    int index = mAllFbws.IndexOf(fbw);
                    FBOnlineData fbData = onlineDataInfo.FbDataSetList[index] as FBOnlineData;

                    UpdateFbStateOnlineData(fbData, null, out stateFb, out isInErrorFb, out isInRunFb, out isInSafeFb, out isInStartFb);
                    // The raw state of each wrapper is kept so the branches below can test for
                    // 0x04 and check that all wrappers agree.
                    lState.Add(fbData.State);
                    isInError &= isInErrorFb;
                    isInRun &= isInRunFb;
                    isInSafe &= isInSafeFb;
                    isInStart &= isInStartFb;

                    // Keeps the text from the last wrapper processed. It is applied only in the
                    // branch where all raw states are equal.
                    state = stateFb;
                }

                // The first raw state, or 0 when nothing was collected, is the reference for
                // checking that all wrappers share one state.
                int firstFbState = lState.FirstOrDefault();
                // A 0x04 in any wrapper overrides everything else: only isInError is set, and the
                // text is formatted as "State: 0x04".
                if (lState.Any(i => i == 0x04))
                {
                    ufb.isInError = true;
                    ufb.isInRun = false;
                    ufb.isInSafe = false;
                    ufb.isInStart = false;
                    ufb.state = string.Format("State: 0x{0:X02}", 0x04);
                }
                else if (((isInError || isInRun || isInSafe || isInStart) &&
                    lState.All(i => i == firstFbState)))
                {
                    // Reached when at least one flag survived the AND and all raw states match, so
                    // the merged flags and text are shown as they are.
                    ufb.isInError = isInError;
                    ufb.isInRun = isInRun;
                    ufb.isInSafe = isInSafe;
                    ufb.isInStart = isInStart;
                    ufb.state = state;
                }
                else
                {
                    // Mixed raw states, or no flag common to all wrappers, leave the block with no
                    // state shown.
                    ufb.state = string.Empty;
                    ufb.isInRun = false;
                    ufb.isInSafe = false;
                    ufb.isInError = false;
                    ufb.isInStart = false;
                }

                int num = 0;
                if (isInError) { num++; }
                if (isInRun) { num++; }
                if (isInSafe) { num++; }
                if (isInStart) { num++; }
            }

            /// <summary>
            /// Runs the seven-argument overload and writes its results onto fbIntern. fbIntern must
            /// be non-null here because its fields are assigned afterwards, unlike the user-block
            /// path, which passes null.
            /// </summary>
            protected void UpdateFbStateOnlineData(FBOnlineData fbData, FunctionBlock fbIntern)
            {
                string state = string.Empty;

                bool isInError = false;
                bool isInRun = false;
                bool isInSafe = false;
                bool isInStart = false;

                UpdateFbStateOnlineData(fbData, fbIntern, out state, out isInError, out isInRun, out isInSafe, out isInStart);

                fbIntern.state = state;
                fbIntern.isInError = isInError;
                fbIntern.isInRun = isInRun;
                fbIntern.isInSafe = isInSafe;
                fbIntern.isInStart = isInStart;
            }

            /// <summary>
            /// Brings the timing values of the block's parameter ports up to date in the online
            /// view. ufb is used when it is set; fbIntern is used only when ufb is null.
            /// </summary>
            protected void UpdateFbParameterPortOnlineData(UserFunctionBlock ufb, FunctionBlock fbIntern, FunctionBlockWrapper fbw)
            {
                FunctionBlockBase fbb = ufb;
                if (fbb == null)
                    fbb = fbIntern;

                foreach (ParameterPort pp in fbb.ParameterPorts)
                {
                    // A saved multi-setting entry matching this port, block and application id
                    // takes precedence over the value held by the wrapper.
                    if (mMsFbParameterList.Any())
                    {
                        MsFbParameter savedTiming = mMsFbParameterList.FirstOrDefault(i => i.PortId == pp.Id &&
                                                                                           i.FbId == fbb.Id &&
                                                                                           i.ApplicationId == pp.SafetyApplication.Id);
                        if (savedTiming != null)
                        {
                            // Writes only when the values differ, so an equal saved value causes
                            // no model change. The continue then skips the wrapper lookup for this
                            // port.
                            if (pp.Timing.CompareTo(savedTiming.Value) != 0)
                                pp.SetTimingValueInOnlineView(savedTiming.Value);
                            continue;
                        }
                    }

                    // Without a saved entry, the wrapper's counterpart port supplies the timing.
                    // When the wrapper has no such port, pp is left unchanged.
                    ParameterPort portIntern = fbw.ParameterPort(pp);
                    if (portIntern != null && portIntern.Timing.CompareTo(pp.Timing) != 0)
                    {
                        pp.SetTimingValueInOnlineView(portIntern.Timing);
                    }
                }

                // Compares the exact domain class id, so only elements whose own class is
                // FBSLPBase rescale their parameters, after their timings were updated above.
                if (fbb.GetDomainClass().Id == FBSLPBase.DomainClassId)
                {
                    (fbb as FBSLPBase).UpdateScaledParameters();
                }
            }

            #endregion

            #region StopOnlineView

            /// <summary>
            /// Returns when none of the four thread and callback fields is set, meaning no online
            /// view is running. Otherwise it only signals cancellation; the cleanup happens in
            /// OnOnlineViewStopped.
            /// </summary>
            public virtual void StopOnlineView()
            {
                if (mUpdateThread == null && mCancelUpdateThreadToken == null && 
                    mSynchronizationContext == null && mSetInOnlineViewActivatedAction == null)
                    return; 
                mCancelUpdateThreadToken.Cancel();
            }

            /// <summary>
            /// Joins the update thread before disposing its token and clearing the fields, so the
            /// thread has finished using them. The online project CRC is refreshed unless the node
            /// is disposed or the debugger view is active.
            /// </summary>
            protected virtual void OnOnlineViewStopped(object obj)
            {
                mUpdateThread.Join();
                mUpdateThread = null;
                mCancelUpdateThreadToken.Dispose();
                mCancelUpdateThreadToken = null;
                mSynchronizationContext = null;

                if (!mSafetyProjectNode.IsDisposed && !mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                {
                    ((TargetSystemConfigHSafetyPLC)mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig).UpdateOnlineProjectCRC();
                }

                // The package is notified only when it is a SafetyApplicationLanguagePackage; any
                // other package type gets no notification.
                SafetyApplicationLanguagePackage package = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (package != null)
                {
                    //This call will notify the TS-Package that we have switched off the OnlineView for a SafetyProject
                    package.OnOnlineStateSwitched(mSafetyProjectNode, false);
                    package.OnDebuggerStateSwitched(mSafetyProjectNode, false);
                }

                // The callback is invoked with false before being cleared, so it must still be set
                // at this point. The cached application values are cleared last.
                mSetInOnlineViewActivatedAction(false);
                mSetInOnlineViewActivatedAction = null;
                ClearPrecalculatedSafetyApplOnlineValues();
            }

            /// <summary>
            /// Matches the private overload below so that it can be passed to Control.Invoke.
            /// </summary>
            public delegate void StopOnlineViewDelegate(SafetyApplicationLanguageDiagram diagram);

            /// <summary>
            /// Resets the online display of one diagram's safety application. A null diagram is
            /// ignored.
            /// </summary>
            private void StopOnlineView(SafetyApplicationLanguageDiagram diagram)
            {
                if (diagram == null)
                    return;

                // When called off the UI thread, this re-enters itself on the view's thread
                // through Invoke and returns. The re-entered call then does the actual work.
                if (diagram.ActiveDiagramView != null && diagram.ActiveDiagramView.InvokeRequired)
                {
                    diagram.ActiveDiagramView.Invoke(new StopOnlineViewDelegate(StopOnlineView), diagram);
                    return;
                }

                try
                {
                    SafetyApplicationLanguage.SafetyApplication sa = diagram.ModelElement as SafetyApplicationLanguage.SafetyApplication;
                    // Acts only while the application is still flagged online. The flag is cleared
                    // inside the transaction, so a second call does nothing.
                    if (sa != null && sa.IsInOnlineDataView == true)
                    {
                        // Undo is switched to DisabledNoFlush so the reset does not enter the undo
                        // history and the existing history is kept. The finally block restores the
                        // previous undo state even if the transaction throws.
                        UndoState currentUndoState = sa.Store.UndoManager.UndoState;
                        sa.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                        try
                        {
                            // All resets happen in one transaction that is committed at the end.
                            // If an exception occurs before Commit, the transaction is disposed
                            // uncommitted and its changes are rolled back.
                            using (Transaction t = sa.Store.TransactionManager.BeginTransaction("Switch IsInOnlineDataView"))
                            {
                                sa.IsInOnlineDataView = false;
                                foreach (SafetyApplicationLanguage.Network nw in sa.Networks)
                                {
                                    foreach (FunctionBlockBase fbb in nw.FunctionBlockBases)
                                    {
                                        //Reset State
                                        fbb.isInRun = false;
                                        fbb.isInSafe = false;
                                        fbb.isInError = false;
                                        fbb.isInStart = false;
                                        fbb.state = string.Empty;
                                        // hide the AlwaysOnlineView for all ports
                                        foreach (InPort port in fbb.InPorts.Where(p => p.ShowAlwaysOnlineValue))
                                        {
                                            // Only ports that have an assigned variable or a
                                            // connection in either direction lose the
                                            // always-online flag; unconnected ports keep it. Their
                                            // "AssignedVariable" decorator is moved back to offset
                                            // 0,0 and redrawn.
                                            if (!string.IsNullOrEmpty(port.AssignedVariable) ||
                                                (port.SourceFunctionBlockPorts != null && port.SourceFunctionBlockPorts.Count > 0) ||
                                                (port.TargetFunctionBlockPorts != null && port.TargetFunctionBlockPorts.Count > 0))
                                            {
                                                port.ShowAlwaysOnlineValue = false;
                                                // The decorator is looked up on the port's first
                                                // presentation shape, cast to InPortShape.
                                                Decorator decorator = ShapeElement.FindDecorator((PresentationViewsSubject.GetPresentation(port).FirstOrDefault() as InPortShape).Decorators, "AssignedVariable");
                                                decorator.Offset = new PointD(0, 0);
                                                decorator.UpdateDecoratorHostShapes(port, port.Id);
                                            }
                                        }
                                        // Applies the same reset to out ports, using OutPortShape
                                        // to find the decorator.
                                        foreach (OutPort port in fbb.OutPorts.Where(p => p.ShowAlwaysOnlineValue))
                                        {
                                            if (!string.IsNullOrEmpty(port.AssignedVariable) ||
                                                (port.SourceFunctionBlockPorts != null && port.SourceFunctionBlockPorts.Count > 0) ||
                                                (port.TargetFunctionBlockPorts != null && port.TargetFunctionBlockPorts.Count > 0))
                                            {
                                                port.ShowAlwaysOnlineValue = false;
                                                Decorator decorator = ShapeElement.FindDecorator((PresentationViewsSubject.GetPresentation(port).FirstOrDefault() as OutPortShape).Decorators, "AssignedVariable");
                                                decorator.Offset = new PointD(0, 0);
                                                decorator.UpdateDecoratorHostShapes(port, port.Id);
                                            }
                                        }
                                        // Called once for each block after its state reset, still
                                        // inside the same transaction.
                                        RecalculateParametersAfterStopOnlineView(fbb);
                                    }
                                }
                                t.Commit();
                            }
                        }
                        finally
                        {
                            sa.Store.UndoManager.UndoState = currentUndoState;
                        }
                    }
                }
                catch
                {
                    //Can happen if the diagram was deleted in the project before
                }
            }

            /// <summary>
            /// Empty here; a derived online view can override it to recompute block parameters. Any
            /// model change it makes belongs to the caller's transaction.
            /// </summary>
            protected virtual void RecalculateParametersAfterStopOnlineView(FunctionBlockBase fbb)
            {

            }

            #endregion

            #region OnlineData

            /// <summary>
            /// Holds one entry of FbDataSetList. State is the raw value that
            /// UpdateUfbStateOnlineData compares against 0x04.
            /// </summary>
            public class FBOnlineData
            {
                public int OrderOfExecution { get; set; }

                public int Type { get; set; }

                public int State { get; set; }

                public byte[] DiagData { get; set; }

                public byte[] InputData { get; set; }

                public byte[] OutputData { get; set; }
            }

            /// <summary>
            /// Holds the online data of one group entry, without the execution order and type kept
            /// for function blocks.
            /// </summary>
            public class GroupOnlineData
            {
                public int State { get; set; }

                public byte[] DiagData { get; set; }

                public byte[] InputData { get; set; }

                public byte[] OutputData { get; set; }
            }

            /// <summary>
            /// Holds the online data of one connection entry, whose kind is given by
            /// ConnectionTypeAndModeEnum.
            /// </summary>
            public class TsConnOnlineData
            {
                public ConnectionTypeAndModeEnum Type { get; set; }

                public int State { get; set; }

                public byte[] DiagData { get; set; }
            }


            /// <summary>
            /// Carries one set of online data. The lists are untyped ArrayLists, so readers cast
            /// each entry, as UpdateUfbStateOnlineData does with FBOnlineData.
            /// </summary>
            public class OnlineDataInformation
            {
                private ArrayList mFbDataSetList;
                private ArrayList mGroupDataSetList;
                private ArrayList mTsConnDataSetList;

                /// <summary>
                /// These counts are plain properties; this class does not keep them equal to the
                /// list lengths.
                /// </summary>
                public int NumberOfFBs { get; set; }
                public int NumberOfGroups { get; set; }
                public int NumberOfTsConns { get; set; }

                public ArrayList FbDataSetList
                {
                    get { return mFbDataSetList; }
                    set { mFbDataSetList = value; }
                }

                public ArrayList GroupDataSetList
                {
                    get { return mGroupDataSetList; }
                    set { mGroupDataSetList = value; }
                }

                public ArrayList TsConnDataSetList
                {
                    get { return mTsConnDataSetList; }
                    set { mTsConnDataSetList = value; }
                }
                       
                // <sds id, <bit offset, io data>>
                Dictionary<int, Dictionary<int, byte[]>> mAliasDeviceInputs;
                Dictionary<int, Dictionary<int, byte[]>> mAliasDeviceOutputs;

                /// <summary>
                /// Stores val for one device and bit offset in the map chosen by direction. The
                /// inner map is created on first use. A repeated offset overwrites the earlier
                /// value; for example, setting offset 8 twice keeps only the second array. Any
                /// direction other than In or Out throws NotImplementedException.
                /// </summary>
                public void SetAliasDeviceIoOnlineValue(int sdsId, int bitOffsData, IoDirection direction, byte[] val)
                {
                    Dictionary<int, Dictionary<int, byte[]>> ioDics;
                    switch (direction)
                    {
                        case IoDirection.In:
                            {
                                ioDics = mAliasDeviceInputs;
                                break;
                            }
                        case IoDirection.Out:
                            {
                                ioDics = mAliasDeviceOutputs;
                                break;
                            }
                        default:
                            throw new NotImplementedException(String.Format("'{0}' not implemented yet.", direction));
                    }

                    if (!ioDics.ContainsKey(sdsId))
                        ioDics.Add(sdsId, new Dictionary<int, byte[]>());
                    
                    ioDics[sdsId][bitOffsData] = val;
                }

                /// <summary>
                /// Returns false for an unknown device id or bit offset. It also returns false when
                /// the stored value is null, so a stored null reads the same as a missing entry.
                /// </summary>
                public bool GetAliasDeviceIoOnlineValue(int sdsId, int bitOffsData, IoDirection direction, out byte[] val)
                {
                    val = null;
                    Dictionary<int, Dictionary<int, byte[]>> ioDics;
                    switch (direction)
                    {
                        case IoDirection.In:
                            {
                                ioDics = mAliasDeviceInputs;
                                break;
                            }
                        case IoDirection.Out:
                            {
                                ioDics = mAliasDeviceOutputs;
                                break;
                            }
                        default:
                            throw new NotImplementedException(String.Format("'{0}' not implemented yet.", direction));
                    }

                    if (!ioDics.ContainsKey(sdsId))
                        return false;

                    if (!ioDics[sdsId].ContainsKey(bitOffsData))
                        return false;

                    val = ioDics[sdsId][bitOffsData];
                    return val != null;
                }

                /// <summary>
                /// Creates every collection here, so the getters and the alias-device methods never
                /// meet a null map.
                /// </summary>
                public OnlineDataInformation()
                {
                    mFbDataSetList = new ArrayList();
                    mGroupDataSetList = new ArrayList();
                    mTsConnDataSetList = new ArrayList();
                    mAliasDeviceInputs = new Dictionary<int, Dictionary<int, byte[]>>();
                    mAliasDeviceOutputs = new Dictionary<int, Dictionary<int, byte[]>>();
                }
            }

            #endregion

            #region Helper classes

            protected partial class GlobalVariableListOnlineUpdateHelper
            {
                /// <summary>
                /// Set only by the constructor.
                /// </summary>
                public OnlineViewHSafetyPLC OnlineView { get; private set; }

                /// <summary>
                /// Returns null when there is no online view.
                /// </summary>
                public SafetyProjectNode SafetyProjectNode
                {
                    get
                    {
                        if (OnlineView == null)
                            return null;

                        return OnlineView.mSafetyProjectNode;
                    }
                }

                /// <summary>
                /// Returns null when the project node is null.
                /// </summary>
                private GlobalVariablesDirectory GlobalVariableDirectory
                {
                    get
                    {
                        if (SafetyProjectNode == null)
                            return null;

                        return SafetyProjectNode.GlobalVariablesDirectory;
                    }
                }

                /// <summary>
                /// Returns null if the node, its handler or its active config is missing. It casts
                /// the active config to TargetSystemConfigHSafetyPLC, which throws
                /// InvalidCastException for any other config type.
                /// </summary>
                private SafetyDsl ApplicationLanguage
                {
                    get
                    {
                        SafetyDsl appLang = null;
                        if (SafetyProjectNode != null &&
                            SafetyProjectNode.TargetSystemHandler != null &&
                            SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig != null)
                        {
                            appLang = ((TargetSystemConfigHSafetyPLC)SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig).ApplicationLanguage;
                        }

                        return appLang;
                    }
                }

                /// <summary>
                /// Each resolver is created on first access and then cached. It is bound to the
                /// SafetyProjectNode as it was at that moment.
                /// </summary>
                private IFbPortUsageResolver mFbPortUsageResolver;
                private IFbPortUsageResolver FbPortUsageResolver
                {
                    get
                    {
                        if (mFbPortUsageResolver == null)
                        {
                            mFbPortUsageResolver = new FbPortUsageResolver(this.SafetyProjectNode);
                        }
                        return mFbPortUsageResolver;
                    }
                }

                private IGroupPortUsageResolver mGroupPortUsageResolver;
                private IGroupPortUsageResolver GroupPortUsageResolver
                {
                    get
                    {
                        if (mGroupPortUsageResolver == null)
                        {
                            mGroupPortUsageResolver = new GroupPortUsageResolver(this.SafetyProjectNode);
                        }
                        return mGroupPortUsageResolver;
                    }
                }

                private IAliasDeviceIoUsageResolver mIoUsageResolver;
                private IAliasDeviceIoUsageResolver IoUsageResolver
                {
                    get
                    {
                        if (mIoUsageResolver == null)
                        {
                            mIoUsageResolver = new AliasDeviceIoUsageResolver(this.SafetyProjectNode);
                        }
                        return mIoUsageResolver;
                    }
                }

                private IUserFunctionBlockResolver mUserFbResolver;
                private IUserFunctionBlockResolver UserFbResolver
                {
                    get
                    {
                        if (mUserFbResolver == null)
                        {
                            mUserFbResolver = new UserFunctionBlockResolver(this.SafetyProjectNode);
                        }
                        return mUserFbResolver;
                    }
                }

                /// <summary>
                /// Keyed by Guid; each action receives a global variable usage and the online data
                /// set to read from.
                /// </summary>
                private Dictionary<Guid, Action<GlobalVariableUsage, OnlineDataInformation>> mGvlIdToAction;

                /// <summary>
                /// Rejects a null view, so OnlineView is always set after construction.
                /// </summary>
                public GlobalVariableListOnlineUpdateHelper(OnlineViewHSafetyPLC onlineView)
                {
                    if (onlineView == null)
                        throw new ArgumentNullException("onlineView");

                    OnlineView = onlineView;
                }
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
