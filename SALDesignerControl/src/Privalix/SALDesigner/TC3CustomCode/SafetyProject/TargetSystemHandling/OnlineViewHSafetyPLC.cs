/*
 * Runs the online view of a safety project: it checks that the target is reachable and that its
 * CRC matches, precalculates lookup tables of application groups, function blocks and alias-device
 * connections, and then starts a background thread. That thread polls online data from the ADS
 * communicator or the debugger at a fixed interval and pushes it into open diagrams, the
 * safe-connection tool window and the GVL updater. Subclasses supply three abstract
 * UpdateOnlineView overloads that draw the data for application groups, user FB files and user FB
 * library models. When the cancellation token is signalled, the thread stops all views and posts
 * OnOnlineViewStopped back to the synchronization context captured at start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EnvDTE;
using Thread = System.Threading.Thread;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC
    {
        #region OnlineView
        /// <summary>
        /// abstract class to create the online view
        /// </summary>
        public abstract partial class OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Fills the tables that the update thread reads on every cycle, so it must run before
            /// the thread starts. Group positions in mDictPrecGroupsConnsAndFbs follow the order of
            /// GetAllModels, and UpdateOnlineView pairs them with GetAllCalculatedModelPaths by
            /// position, so both lists have to match in order and count.
            /// </summary>
            protected virtual void PrecalculateSafetyApplOnlineValues()
            {
                TargetSystemConfigHSafetyPLC tscHSafetyPLC              = mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                SafetyDsl dsl                                           = tscHSafetyPLC.ApplicationLanguage;

                // Kept so the user FB path lookups below can match a selected instance name
                // without asking the handler again.
                mUserFbHierarchy = mSafetyProjectNode.UserFbHandler.GetUserFbHierarchy();

                mAllSafetyAliasDevices.Clear();
                mAllGroupSafetyApplications.Clear();
                mAllGroupSafetyApplicationsUrl.Clear();
                mAllFbws.Clear();
                // Both dictionaries are filled with Add below, so they must start empty, or a
                // second start would throw on a duplicate key.
                mDictSappAndFbws.Clear();
                mDictPrecGroupsConnsAndFbs.Clear();

                mAllSafetyAliasDevices                                  = mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices;
                mAllGroupSafetyApplications                             = dsl.GetAllModels();
                mAllGroupSafetyApplicationsUrl                          = dsl.GetAllCalculatedModelPaths();

                foreach (SafetyApplication safetyApp in mAllGroupSafetyApplications)
                {
                    List<FunctionBlockWrapper> fbws                     = dsl.GetAllFunctionBlocksFromSafetyApp(safetyApp);
                    // Keyed by GroupOrderId; two applications with the same GroupOrderId make Add
                    // throw.
                    mDictSappAndFbws.Add(safetyApp.GroupOrderId, fbws);
                }

                // Position of the group in mAllGroupSafetyApplications, used as the dictionary key
                // that UpdateOnlineView later looks up with its running group counter.
                ushort index                                            = 0;
                // One process image is used for every group so that alias devices get their
                // process image names from the same configuration.
                ProcessImageHSafetyPLC processImage                     = new ProcessImageHSafetyPLC(tscHSafetyPLC);

                foreach (SafetyApplication safetyApp in mAllGroupSafetyApplications)
                {
                    // Each tuple holds the alias device name, its connection number, its SdsId and
                    // its process image name, in that order.
                    List<Tuple<string, int, int, string>> safetyPlcConnections = new List<Tuple<string, int, int, string>>();
                    // Only the alias devices placed in the folder node of this application are
                    // taken.
                    IEnumerable<SafetyAliasDevice> safetyPlcAliasDevices    = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(dsl.GetFolderNodeByModel(safetyApp));

                    foreach (SafetyAliasDevice item in safetyPlcAliasDevices)
                    {
                        // The tuple's Item2 is the connection number, which is the sort key on the
                        // next line.
                        safetyPlcConnections.Add(Tuple.Create(item.Name, item.ConnectionNo, item.SdsId, processImage.ProcessImageAliasDeviceName(item)));
                    }
                    // sort list of safety plc connections by connection number
                    safetyPlcConnections                            = safetyPlcConnections.OrderBy(t => t.Item2).ToList();

                    // Pairs the sorted connections with the function blocks collected for the same
                    // GroupOrderId. For example, a group whose devices have connection numbers 3,
                    // 1 and 2 is stored as 1, 2, 3. OrderBy is stable, so devices with equal
                    // numbers keep their directory order.
                    mDictPrecGroupsConnsAndFbs.Add(index, Tuple.Create(safetyPlcConnections, mDictSappAndFbws[safetyApp.GroupOrderId]));
                    index++;
                }

                // Holds every function block of the language, in addition to the per-group lists
                // above.
                mAllFbws = dsl.AllFunctionBlocks;

                // clear multisetting fb parameter list
                mMsFbParameterList.Clear();
                // Parameters are loaded only for a multisetting configuration. If the handler is
                // null, nothing is saved, or no project data has an Id equal to MultiSettingId,
                // the list stays empty.
                if (tscHSafetyPLC.IsMultiSetting == true)
                {
                    MultiSetting multiSetting                           = mSafetyProjectNode.MultiSettingHandler?.MultiSettingSaved;
                    if (multiSetting != null)
                    {
                        MsProjectData msProjData                        = multiSetting.ProjectDataList.FirstOrDefault(p => p.Id == tscHSafetyPLC.MultiSettingId);

                        if (msProjData != null)
                        {
                            mMsFbParameterList.AddRange(msProjData.FbParameters());
                        }
                    }
                }
            }

            /// <summary>
            /// Empties every precalculated table and the multisetting parameter list, so the memory
            /// filled by PrecalculateSafetyApplOnlineValues is released.
            /// </summary>
            protected virtual void ClearPrecalculatedSafetyApplOnlineValues()
            {
                mUserFbHierarchy.Clear();
                mAllSafetyAliasDevices.Clear();
                mAllGroupSafetyApplications.Clear();
                mAllGroupSafetyApplicationsUrl.Clear();
                mAllFbws.Clear();
                mDictSappAndFbws.Clear();
                mDictPrecGroupsConnsAndFbs.Clear();

                mMsFbParameterList.Clear();
            }

            /// <summary>
            /// This method is invoked when the online view should be started.
            /// </summary>
            /// <param name="setInOnlineViewAction">The method to be called if online view has been started.</param>
            public virtual void StartOnlineView(Action<bool> setInOnlineViewAction)
            {
                // Checked first, so a null callback throws before any cursor change or target
                // access.
                if (setInOnlineViewAction == null)
                {
                    throw new ArgumentNullException("setInOnlineViewAction");
                }

                IServiceProvider sp                                     = mSafetyProjectNode.Site;
                // A direct cast: an active configuration of another type throws
                // InvalidCastException here.
                TargetSystemConfigHSafetyPLC tsc                        = (TargetSystemConfigHSafetyPLC)mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;

                // The wait cursor is set only when the shell service is available; a missing shell
                // does not stop the start.
                IVsUIShell uiShell                                      = sp.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }

                // execute chain of check before start online view
                int onlineProjectCRC                                    = 0;
                // Stays true only if the CRC read neither throws nor returns the sentinel value
                // below.
                bool onlineCrcAccess                                    = true;

                // check: do we have an traget system?  
                try
                {
                    onlineProjectCRC                                    = tsc.AdsCommunicator.GetOnlineProjectCRC();
                    // A returned value of -40000 is handled the same as an exception: the target
                    // counts as unreachable and the online view is not started.
                    if (onlineProjectCRC                                == -40000)
                        onlineCrcAccess                                 = false;
                }
                catch { onlineCrcAccess                                 = false; }
                if (onlineCrcAccess == false)
                {
                    MessageBoxHelper.ShowMessageBox(sp, Resources.Error_OnlineView_TargetSystemNotReachable, "Safety Project Online View", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    // UpdateOnlineProjectCRC runs on every exit after the CRC read, whether the
                    // start fails or succeeds.
                    tsc.UpdateOnlineProjectCRC();
                    return;
                }

                // check: do we have matching CRC between offline CRC from current config file and online CRC?
                int offlineProjectCRC                                   = tsc.OfflineProjectCRC;
                // The online view starts only when the CRC read from the target equals the CRC of
                // the offline configuration, so diagrams are never fed data from a different
                // project.
                if (onlineProjectCRC != offlineProjectCRC)
                {
                    MessageBoxHelper.ShowMessageBox(sp, Resources.Error_OnlineView_MismatchingCrcs, "Safety Project Online View", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    tsc.UpdateOnlineProjectCRC();
                    return;
                }

                // Uses a 500 ms polling interval. If an update thread or its state is still
                // present, the call returns without starting a new one, but the package below is
                // still notified.
                StartOnlineViewIndependentFromTriggerSource(setInOnlineViewAction, 500);

                var package                                             = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (package != null)
                {
                    package.OnOnlineStateSwitched(mSafetyProjectNode, true);
                }

                tsc.UpdateOnlineProjectCRC();
            }

            /// <summary>
            /// Starts the online view for debugging without the reachability and CRC checks that
            /// StartOnlineView performs, and reports a debugger state switch to the package.
            /// </summary>
            public virtual void StartOnlineViewInDebuggingMode(Action<bool> setInOnlineViewAction)
            {
                if (setInOnlineViewAction == null)
                {
                    throw new ArgumentNullException("setInOnlineViewAction");
                }

                StartOnlineViewIndependentFromTriggerSource(setInOnlineViewAction, 500);

                var package                                             = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (package != null)
                {
                    package.OnDebuggerStateSwitched(mSafetyProjectNode, true);
                }
            }

            /// <summary>
            /// Shared start path. It returns early if any thread state from an earlier start is
            /// still set. Otherwise it precalculates the tables, reports true through the callback,
            /// captures the current synchronization context and starts RunUpdates with a new
            /// cancellation token.
            /// </summary>
            private void StartOnlineViewIndependentFromTriggerSource(Action<bool> setInOnlineViewAction, int updateIntervall = 500)
            {
                // Stored before the re-entry guard, so a rejected call still replaces the interval
                // used by a running thread.
                mUpdateInterval                                         = updateIntervall;

                IVsUIShell uiShell                                      = mSafetyProjectNode.Site.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }

                // Any one of these four fields being set means a previous online view has not been
                // torn down, so a second thread is not created.
                if (mUpdateThread != null || mCancelUpdateThreadToken != null || mSynchronizationContext != null || mSetInOnlineViewActivatedAction != null)
                {
                    return;
                }

                PrecalculateSafetyApplOnlineValues();

                mSetInOnlineViewActivatedAction                         = setInOnlineViewAction;
                // Invoked on the calling thread before the update thread exists, so the caller
                // sees the online state before the first data arrives.
                mSetInOnlineViewActivatedAction(true);

                mCancelUpdateThreadToken                                = new CancellationTokenSource();
                // Captured here so that RunUpdates can post OnOnlineViewStopped back to this
                // thread's context when it ends.
                mSynchronizationContext                                 = SynchronizationContext.Current;

                // Setup the thread.
                mUpdateThread                                           = new System.Threading.Thread(new ParameterizedThreadStart(this.RunUpdates));
                // The name identifies the thread in a debugger's thread list.
                mUpdateThread.Name                                      = "Safety Project Online View Update Thread";

                // Start the thread.
                mUpdateThread.Start(mCancelUpdateThreadToken.Token);
            }

            /// <summary>
            /// Runs on the UpdateThread and periodically provides the online data for the online Safety Application Diagram.
            /// Supports cancellation.
            /// </summary>
            /// <param name="obj">The state help object passed to the method by the ParameterizedThreadStart delegate.</param>
            protected void RunUpdates(object obj)
            {
                // Runs on the update thread before the first cycle, and is paired with Clear after
                // the loop.
                mGvlOnlineViewUpdater.Initialize();

                // The token passed to Thread.Start; cancelling its source ends the loop after the
                // current cycle.
                var token                                               = (CancellationToken)obj;
                while (!token.IsCancellationRequested)
                {
                    // Each cycle is timed so that the sleep tops it up to mUpdateInterval. For
                    // example, with 500 ms and an update taking 120 ms, the thread sleeps 380 ms;
                    // an update taking 600 ms is followed by no sleep.
                    var lastupdate                                      = DateTime.Now;

                    // update online view
                    UpdateOnlineView();

                    var interval                                        = DateTime.Now - lastupdate;
                    if (interval.TotalMilliseconds < mUpdateInterval)
                    {
                        // The cast drops fractional milliseconds, so the sleep can run up to one
                        // millisecond longer than the remaining time.
                        System.Threading.Thread.Sleep(mUpdateInterval - (int)interval.TotalMilliseconds);
                    }
                }

                // clear
                mGvlOnlineViewUpdater.Clear();

                DTE dte                                                 = null;
                if (mSafetyProjectNode.ProjectMgr != null)
                {
                    // DTE is fetched only while the project manager exists; without it, open
                    // diagrams are not stopped below.
                    dte                                                 = (DTE)mSafetyProjectNode.GetService(typeof(DTE));
                }

                var package                                             = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;

                SafeConnectionOnlineViewToolWindow ssoVTW               = null;
                if (package != null)
                {
                    // Passing true to GetToolWindow lets it create the window if it does not exist
                    // yet.
                    ssoVTW                                              = package.GetToolWindow(typeof(SafeConnectionOnlineViewToolWindow), true) as SafeConnectionOnlineViewToolWindow;
                }

                if (ssoVTW != null)
                {
                    try
                    {
                        // Exceptions from stopping the tool window are swallowed, so the diagrams
                        // are still stopped afterwards.
                        ssoVTW.StopOnlineView(mSafetyProjectNode);
                    }
                    catch { }
                }

                if (dte != null)
                {
                    IDictionary<string, Document> dteDocumentDict       = GetDteDocumentsDictionary(dte);

                    try
                    {
                        // Paths come from the stored configuration, not the active one, and are
                        // extended with user FB and user FB library model paths when those
                        // handlers exist.
                        IEnumerable<string> allModelsPaths              = (mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC).ApplicationLanguage.GetAllModelPaths();

                        if (mSafetyProjectNode.UserFbHandler != null)
                        {
                            allModelsPaths                              = allModelsPaths.Concat(mSafetyProjectNode.UserFbHandler.GetAllModelPaths());
                        }
                        if (mSafetyProjectNode.UserFbLibraryHandler != null)
                        {
                            allModelsPaths                              = allModelsPaths.Concat(mSafetyProjectNode.UserFbLibraryHandler.GetAllCalculatedModelPaths());
                        }

                        foreach (string path in allModelsPaths)
                        {
                            Document currentDoc                         = null;
                            // Only documents currently open in the IDE are stopped; closed models
                            // are skipped.
                            if (dteDocumentDict.TryGetValue(path, out currentDoc) && currentDoc != null)
                            {
                                try
                                {
                                    foreach (Window w in currentDoc.Windows)
                                    {
                                        SafetyApplicationLanguageDiagram safetyAppDiagram = w.Object as SafetyApplicationLanguageDiagram;
                                        // Every window of the document is passed on, including
                                        // windows whose object is not a
                                        // SafetyApplicationLanguageDiagram, in which case the
                                        // argument is null.
                                        StopOnlineView(safetyAppDiagram);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }

                // Post queues OnOnlineViewStopped asynchronously on the captured context, so it
                // runs there and not on the update thread.
                mSynchronizationContext.Post(OnOnlineViewStopped, null);
            }

            /// <summary>
            /// Called once per open window of an application group's document. It receives the
            /// zero-based group index, the group's function blocks in order, and the running
            /// function block offset by reference.
            /// </summary>
            protected abstract void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, int groupIndex, OnlineDataInformation onlineDataInfo, List<FunctionBlockWrapper> fbsInOrder, ref int fbOffsetCounter);

            /// <summary>
            /// Called for each open window of a user FB file, given its file node and model.
            /// </summary>
            protected abstract void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<SafetyFileNode, SafetyApplication> kvp);

            /// <summary>
            /// Called for each open window of a user FB library model, keyed by the model's path
            /// together with its library and model.
            /// </summary>
            protected abstract void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> kvp);

            /// <summary>
            /// One polling cycle. It reads online data, refreshes every open diagram of application
            /// groups, user FBs and user FB libraries, and then hands the data to the GVL updater.
            /// Any exception not caught per document stops the online view.
            /// </summary>
            protected virtual void UpdateOnlineView()
            {
                try
                {
                    DTE dte                                             = null;
                    if (mSafetyProjectNode.ProjectMgr != null)
                    {
                        dte                                             = (DTE)mSafetyProjectNode.GetService(typeof(DTE));
                    }

                    if (dte == null || dte.Documents == null)
                    {
                        return;
                    }
                    else
                    {
                        var package                                     = mSafetyProjectNode.Package as SafetyApplicationLanguagePackage;

                        SafeConnectionOnlineViewToolWindow ssoVTW       = null;
                        if (package != null)
                        {
                            ssoVTW                                      = package.GetToolWindow(typeof(SafeConnectionOnlineViewToolWindow), true) as SafeConnectionOnlineViewToolWindow;
                        }

                        // isOnTop stays true when the tool window exists but has no frame; it
                        // becomes false only when the window is missing or its frame reports that
                        // it is not on screen.
                        bool isOnTop                                    = true;
                        if (ssoVTW == null)
                        {
                            isOnTop                                     = false;
                        }
                        else if (ssoVTW.Frame != null)
                        {
                            int isOnScreen                              = 0;
                            ssoVTW.Frame.IsOnScreen(out isOnScreen);
                            isOnTop                                     = isOnScreen == 0 ? false : true;
                        }

                        // check if we are in an debug or online mode
                        if (mSafetyProjectNode.TargetSystemHandler == null)
                        {
                            return;
                        }
                        TargetSystemConfigHSafetyPLC targetSystem       = (TargetSystemConfigHSafetyPLC)mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;

                        OnlineDataInformation onlineDataInfo            = null;
                        // Data comes from the debugger while the debugger view is active and a
                        // debugger exists; otherwise it is read through the ADS communicator. Both
                        // take the software version and the visibility flag.
                        if (mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated && targetSystem.Debugger != null)
                        {
                            onlineDataInfo                              = (targetSystem.Debugger as DebuggerHSafetyPLC).GetOnlineData(targetSystem.SoftwareVersionAsInt, isOnTop);
                        }
                        else
                        {
                            onlineDataInfo                              = targetSystem.AdsCommunicator.GetOnlineDataSet(targetSystem.SoftwareVersionAsInt, isOnTop);
                        }

                        // no online data available
                        if (onlineDataInfo == null)
                        {
                            return;
                        }
                        // if one target system goes to stop, stop online view
                        if (0 >= onlineDataInfo.NumberOfFBs && 0 >= onlineDataInfo.NumberOfGroups && 0 >= onlineDataInfo.NumberOfTsConns)
                        {
                            StopOnlineView();
                            return;
                        }

                        int onlineDataGroupsIndex                       = 0;
                        // Running index into the online function block data. It is advanced for
                        // every group, even one whose document is not open, so later groups still
                        // find their own data. For example, with groups of 3, 5 and 2 blocks, the
                        // third group starts at offset 8.
                        int onlineDataFbsOffset                         = 0;

                        // opened safety diagrams are going to be updated
                        IDictionary<string, Document> dteDocumentDict   = GetDteDocumentsDictionary(dte);

                        foreach (string path in mAllGroupSafetyApplicationsUrl)
                        {
                            // The group counter is the key of the precalculated tables, so the
                            // n-th URL is paired with the n-th precalculated group.
                            List<FunctionBlockWrapper> fbsInOrder       = mDictPrecGroupsConnsAndFbs[onlineDataGroupsIndex].Item2;
                            onlineDataGroupsIndex++;

                            Document currentDoc                         = null;
                            if (dteDocumentDict.TryGetValue(path, out currentDoc) && currentDoc != null)
                            {
                                try
                                {
                                    // update online info of this app group, but only if this tool window is opened
                                    if (isOnTop && dte.ActiveDocument == currentDoc)
                                    {
                                        ssoVTW.UpdateGroupInfo(mSafetyProjectNode, onlineDataInfo, mAllGroupSafetyApplicationsUrl, mDictPrecGroupsConnsAndFbs);
                                    }

                                    foreach (Window w in currentDoc.Windows)
                                    {
                                        SafetyApplicationLanguageDiagram safetyAppDiagram = w.Object as SafetyApplicationLanguageDiagram;

                                        if (safetyAppDiagram != null && safetyAppDiagram.ActiveDiagramView != null)
                                        {
                                            // The counter was already incremented, so subtracting
                                            // one gives the zero-based index of the current group.
                                            UpdateOnlineView(safetyAppDiagram, onlineDataGroupsIndex - 1, onlineDataInfo, fbsInOrder, ref onlineDataFbsOffset);
                                        }
                                    }
                                }
                                catch { }
                            }
                            onlineDataFbsOffset += fbsInOrder.Count;
                        }

                        // ufb groups
                        foreach (KeyValuePair<SafetyFileNode, SafetyApplication> kvp in mSafetyProjectNode.UserFbHandler.GetAllSafetyFileNodesAndModels())
                        {
                            Document currentDoc                         = null;
                            if (dteDocumentDict.TryGetValue(kvp.Key.Url, out currentDoc) && currentDoc != null)
                            {
                                try
                                {
                                    // update online info of this app group, but only if this tool window is opened
                                    if (isOnTop && dte.ActiveDocument == currentDoc)
                                    {
                                        ssoVTW.UpdateGroupInfo(mSafetyProjectNode, onlineDataInfo, mAllGroupSafetyApplicationsUrl, mDictPrecGroupsConnsAndFbs);
                                    }

                                    foreach (Window w in currentDoc.Windows)
                                    {
                                        SafetyApplicationLanguageDiagram safetyAppDiagram = w.Object as SafetyApplicationLanguageDiagram;

                                        if (safetyAppDiagram != null && safetyAppDiagram.ActiveDiagramView != null)
                                        {
                                            UpdateOnlineView(safetyAppDiagram, onlineDataInfo, kvp);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }

                        // ufbl groups
                        foreach (KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> kvp in mSafetyProjectNode.UserFbLibraryHandler.GetAllModelsWithPathAndLibrary())
                        {
                            Document currentDoc                         = null;
                            if (dteDocumentDict.TryGetValue(kvp.Key, out currentDoc) && currentDoc != null)
                            {
                                try
                                {
                                    // update online info of this app group, but only if this tool window is opened
                                    if (isOnTop && dte.ActiveDocument == currentDoc)
                                    {
                                        ssoVTW.UpdateGroupInfo(mSafetyProjectNode, onlineDataInfo, mAllGroupSafetyApplicationsUrl, mDictPrecGroupsConnsAndFbs);
                                    }

                                    foreach (Window w in currentDoc.Windows)
                                    {
                                        SafetyApplicationLanguageDiagram safetyAppDiagram = w.Object as SafetyApplicationLanguageDiagram;

                                        if (safetyAppDiagram != null && safetyAppDiagram.ActiveDiagramView != null)
                                        {
                                            UpdateOnlineView(safetyAppDiagram, onlineDataInfo, kvp);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }

                        // Runs once per cycle after every diagram has been updated.
                        mGvlOnlineViewUpdater.Update(onlineDataInfo);
                    }
                }
                catch
                {
                    StopOnlineView();
                }
            }

            /// <summary>
            /// Sets IsInOnlineDataView only when it is not already set. The undo manager is
            /// switched to DisabledNoFlush so that this flag change is not recorded while the
            /// existing undo history is kept. The finally block restores the previous undo state
            /// even if the transaction throws.
            /// </summary>
            protected void ActivateSafetyApplicationOnlineValueState(SafetyApplication safetyApplication, SafetyApplicationLanguageDiagram diagram)
            {
                if (!safetyApplication.IsInOnlineDataView)
                {
                    Microsoft.VisualStudio.Modeling.UndoState origUndoState = safetyApplication.Store.UndoManager.UndoState;
                    safetyApplication.Store.UndoManager.UndoState       = Microsoft.VisualStudio.Modeling.UndoState.DisabledNoFlush;
                    try
                    {
                        // A model change in this store has to happen inside a transaction, so the
                        // flag is set and committed in its own named transaction.
                        using (Microsoft.VisualStudio.Modeling.Transaction tx = diagram.Store.TransactionManager.BeginTransaction("Update Online View Status"))
                        {
                            safetyApplication.IsInOnlineDataView        = true;
                            tx.Commit();
                        }
                    }
                    finally
                    {
                        safetyApplication.Store.UndoManager.UndoState   = origUndoState;
                    }
                }
            }

            /// <summary>
            /// groupIndex must be a valid index into GroupDataSetList. An entry that is not a
            /// GroupOnlineData is ignored.
            /// </summary>
            protected void UpdateGroupOnlineData(SafetyApplication safetyApplication, int groupIndex, OnlineDataInformation onlineDataInfo)
            {
                GroupOnlineData groupOnlineData                         = onlineDataInfo.GroupDataSetList[groupIndex] as GroupOnlineData;
                if (groupOnlineData != null)
                {
                    UpdateGroupOnlineData(safetyApplication, groupOnlineData);
                }
            }

            private void UpdateGroupOnlineData(SafetyApplication safetyApplication, GroupOnlineData groupOnlineData)
            {
                // The group state is written first, turned into text by GroupStateToTextConverter,
                // and then the port values derived from the same group data are set.
                safetyApplication.SetGroupStateValue(groupOnlineData.State, GroupStateToTextConverter);

                GroupPortOnlineViewValues groupPortValues               = GetGroupPortOnlineViewValues(groupOnlineData);
                safetyApplication.SetOnlineValueGroupPortsValue(groupPortValues);
            }

            /// <summary>
            /// Resolves the user FB instance that the document view has selected in online mode
            /// against the hierarchy cached at start, matching by file node. The out parameter is
            /// set to null first, so every early exit leaves it null.
            /// </summary>
            protected FunctionBlockWrapper GetFunctionBlockWrapperFromUfbPath(SafetyFileNode sfn, SafetyApplicationLanguageDiagram diagram, out UserFbHierarchy ufbHierarchy)
            {
                FunctionBlockWrapper fbw                                    = null;
                ufbHierarchy                                                = null;

                VSDiagramView dView                                         = (diagram.ActiveDiagramView) as VSDiagramView;
                if (dView == null)
                {
                    return null;
                }

                SafetyApplicationLanguageDocView safetyappDocView           = dView.DocView as SafetyApplicationLanguageDocView;
                if (safetyappDocView == null)
                {
                    return null;
                }

                string ufbInstanceName                                      = safetyappDocView.GetSelectedUserFbInstanceInOnlineView();

                // The selected instance name must have at least three dot-separated parts; for
                // example, "A.B.C" continues, while "A.B" returns null.
                string[] instanceNameSplited                                = ufbInstanceName.Split('.');
                if (instanceNameSplited.Length < 3)
                {
                    return null;
                }

                // The first cached hierarchy that matches is narrowed down to the hierarchy of the
                // specific instance; if either step finds nothing, the method returns null.
                ufbHierarchy                                                = mUserFbHierarchy.FirstOrDefault(i => i.Match(sfn, ufbInstanceName));
                if (ufbHierarchy == null)
                {
                    return null;
                }

                ufbHierarchy                                                = ufbHierarchy.GetSpecificUserFbHierarchy(sfn, ufbInstanceName);
                if (ufbHierarchy == null)
                {
                    return null;
                }

                return fbw;
            }

            /// <summary>
            /// Same resolution as the file node overload, but hierarchies are matched by the
            /// library's Id and the model's UserFbId.
            /// </summary>
            protected FunctionBlockWrapper GetFunctionBlockWrapperFromUfbPath(Tuple<UserFbLibrary, SafetyApplication> tpl, SafetyApplicationLanguageDiagram diagram, out UserFbHierarchy ufbHierarchy)
            {
                FunctionBlockWrapper fbw                                    = null;
                ufbHierarchy                                                = null;

                VSDiagramView dView                                         = (diagram.ActiveDiagramView) as VSDiagramView;
                if (dView == null)
                {
                    return null;
                }

                SafetyApplicationLanguageDocView safetyappDocView           = dView.DocView as SafetyApplicationLanguageDocView;
                if (safetyappDocView == null)
                {
                    return null;
                }

                string ufbInstanceName                                      = safetyappDocView.GetSelectedUserFbInstanceInOnlineView();

                string[] instanceNameSplited                                = ufbInstanceName.Split('.');
                if (instanceNameSplited.Length < 3)
                {
                    return null;
                }
                // The first matching top-level hierarchy is taken; later matches are not
                // considered.
                ufbHierarchy                                                = mUserFbHierarchy.FirstOrDefault(i => i.Match(tpl.Item1.Id, tpl.Item2.UserFbId, ufbInstanceName));
                if (ufbHierarchy == null)
                {
                    return null;
                }

                // Narrowed to the entry for the exact instance name; a null result leaves the out
                // parameter null.
                ufbHierarchy                                                = ufbHierarchy.GetSpecificUserFbHierarchy(tpl.Item1.Id, tpl.Item2.UserFbId, ufbInstanceName);
                if (ufbHierarchy == null)
                {
                    return null;
                }

                return fbw;
            }
        }
        #endregion
    }
}
