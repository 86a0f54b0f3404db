/*
 * Hosts a Visual Studio property page that edits the CRC distribution (backup/restore) settings of
 * a safety project's target system configuration. The host calls SetPageSite and SetObjects to
 * hand over the site and the selected project or configurations, Activate to build the WinForms
 * panel inside its window, and Move/Show to place it. Edits in the embedded control raise the
 * dirty flag through SetDirty, and Apply or a Save Solution command routed through the registered
 * priority command target writes them back with SaveChangesToFile. Deactivate disposes the UI and
 * unregisters the command target.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.OLE.Interop;

    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

    [Guid(CRCDistributionPropertyPage.guid)]
    [ComVisible(true)]
    public class CRCDistributionPropertyPage : IPropertyPage, IOleCommandTarget, IDisposable
    {
        #region constants

        /// <summary>
        /// Class GUID used by the Guid attribute, so the page's COM identity is fixed by this
        /// string.
        /// </summary>
        public const string guid = "54DD83D1-1607-4BD0-88CE-DFC00863AF88";

        #endregion

        #region Fields
        /// <summary>
        /// Container created in Activate and reparented into the host window; null again after
        /// Dispose, so the next Activate builds a fresh UI.
        /// </summary>
        private Panel mPanel;

        /// <summary>
        /// Gates UpdateObjects in SetObjects; set to false on Deactivate.
        /// </summary>
        private bool mActive;

        private bool mDirty;

        private IPropertyPageSite mSite;

        private SafetyProjectNode mProject;

        private ProjectConfig[] mProjectConfigs;

        private string mName;

        private CRCDistributionPropertyPageControl mCRCDistributionPropertyPageControl;

        /// <summary>
        /// Replaced on each save by the control's own item list, so it points to the same list the
        /// control edits.
        /// </summary>
        private List<CRCDistributionItem> mBackupRestoreList;

        /// <summary>
        /// Cookie from RegisterPriorityCommandTarget; zero means the page is not registered, which
        /// SetObjects and Dispose both check.
        /// </summary>
        private uint mPriorityCommandTargetCookie;

        #endregion

        #region properties
        [Browsable(false)]
        [AutomationBrowsable(false)]
        public SafetyProjectNode ProjectMgr
        {
            get { return mProject; }
        }

        /// <summary>
        /// Sets/Gets the dirty state of the page. Notifies site of changes to dirty state
        /// </summary>
        protected bool IsDirty
        {
            get { return mDirty; }
            set
            {
                // Only a real change notifies the site, so repeated sets of the same value raise
                // no extra status changes.
                if (mDirty != value)
                {
                    mDirty = value;
                    if (mSite != null)
                    {
                        mSite.OnStatusChange((uint)(mDirty ? PropPageStatus.Dirty : PropPageStatus.Clean));
                    }
                }
            }
        }
        #endregion

        #region ctor
        public CRCDistributionPropertyPage()
        {
            // The page title comes from resources and is reported to the host in GetPageInfo.
            mName = Resources.GeneralStrings_CRC_Distribution;
        }
        #endregion

        #region IPropertyPage Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Builds the UI only once per panel; a second call with a live panel does nothing, and
        /// pRect is only validated on the building call.
        /// </summary>
        public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            if (this.mPanel == null)
            {
                if (pRect == null)
                {
                    throw new ArgumentNullException("pRect");
                }
                mPanel = new Panel();
                // Initial size only; it is overwritten below by the control's size before the
                // panel is shown.
                mPanel.Size = new Size(516, 514);
                mPanel.CreateControl();
                mCRCDistributionPropertyPageControl = new CRCDistributionPropertyPageControl(this);
                mBackupRestoreList = new List<CRCDistributionItem>();

                // Set the size of the panel already now to make sure that client coordinates are correct during move calls.
                mPanel.Size = mCRCDistributionPropertyPageControl.Size;
                mPanel.Controls.Add(mCRCDistributionPropertyPageControl);

                mPanel.AutoScroll = true;
                // Using the control's full size as the scroll minimum makes scrollbars appear
                // whenever Move shrinks the panel below it.
                mPanel.AutoScrollMinSize = mPanel.Size;

                // Reparents the WinForms handle into the host-provided window so the page draws
                // inside the property dialog.
                NativeMethods.SetParent(mPanel.Handle, hWndParent);
            }
        }

        public int Apply()
        {
            // A clean page is not written, so Apply after Show without edits leaves the file
            // untouched.
            if (IsDirty)
            {
                SaveChangesToFile();
            }
            return VSConstants.S_OK;
        }

        public void Deactivate()
        {
            mActive = false;
            // Disposing here tears down the panel and unregisters the command target; the object
            // itself stays usable because Activate recreates the panel.
            this.Dispose();
        }

        public void GetPageInfo(PROPPAGEINFO[] arrInfo)
        {
            if (arrInfo == null)
            {
                throw new ArgumentNullException("arrInfo");
            }
            PROPPAGEINFO propPageInfo = new PROPPAGEINFO();

            // cb must hold the marshalled structure size; only arrInfo[0] is filled, and a zero
            // SIZE leaves sizing to the host.
            propPageInfo.cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
            propPageInfo.dwHelpContext = 0;
            propPageInfo.pszDocString = null;
            propPageInfo.pszHelpFile = null;
            propPageInfo.pszTitle = mName;
            propPageInfo.SIZE.cx = 0;
            propPageInfo.SIZE.cy = 0;

            arrInfo[0] = propPageInfo;
        }

        public void Help(string pszHelpDir)
        {
        }

        public int IsPageDirty()
        {
            // Follows the IPropertyPage convention: S_OK means dirty, S_FALSE means clean.
            return (IsDirty ? VSConstants.S_OK : VSConstants.S_FALSE);
        }

        public void Move(RECT[] arrRect)
        {
            if (arrRect == null)
            {
                throw new ArgumentNullException("arrRect");
            }

            RECT r = arrRect[0];
            this.mPanel.Location = new Point(r.left, r.top);

            // Clamps to at least one pixel; for example left 10 and right 10 give width 0, which
            // becomes 1.
            int w = Math.Max(r.right - r.left, 1);
            int h = Math.Max(r.bottom - r.top, 1);
            this.mPanel.ClientSize = new Size(w, h);
        }

        /// <summary>
        /// Accepts either ProjectConfig objects or NodeProperties from Solution Explorer and
        /// derives mProject plus the list of configurations from them; a count of zero clears
        /// mProject.
        /// </summary>
        public void SetObjects(uint count, object[] punk)
        {
            if (punk == null)
            {
                return;
            }
            else
            {
                if (count > 0)
                {
                    if (punk[0] is ProjectConfig)
                    {
                        ArrayList configs = new ArrayList();
                        for (int i = 0; i < count; i++)
                        {
                            ProjectConfig punkConfig = (ProjectConfig)punk[i];
                            // The project is taken from the configurations' ProjectMgr and cast to
                            // SafetyProjectNode, so a config from another project type throws
                            // InvalidCastException.
                            if (mProject == null || mProject != ((punk[0] as ProjectConfig).ProjectMgr))
                            {
                                mProject = (SafetyProjectNode)punkConfig.ProjectMgr;
                            }

                            configs.Add(punkConfig);
                        }

                        mProjectConfigs = (ProjectConfig[])configs.ToArray(typeof(ProjectConfig));
                    }
                    else if (punk[0] is NodeProperties) //selected item in solution explorer -> set project node!
                    {
                        if (mProject == null || mProject != ((punk[0] as NodeProperties).Node.ProjectMgr))
                        {
                            mProject = (SafetyProjectNode)((punk[0] as NodeProperties).Node.ProjectMgr);
                        }

                        // Keyed by ConfigName so configurations shared by several selected nodes
                        // are kept once; for example nodes exposing Debug/Release and Debug yield
                        // two entries.
                        Dictionary<string, ProjectConfig> configs = new Dictionary<string, ProjectConfig>();

                        for (int i = 0; i < count; i++)
                        {
                            IVsCfgProvider provider;
                            ErrorHandler.ThrowOnFailure(((NodeProperties)punk[i]).Node.ProjectMgr.GetCfgProvider(out provider));
                            uint[] aCfgs = new uint[1];
                            // First call with zero requested only reads the number of
                            // configurations into aCfgs[0]; the second call fetches that many.
                            ErrorHandler.ThrowOnFailure(provider.GetCfgs(0, null, aCfgs, null));

                            if (aCfgs[0] > 0)
                            {
                                ProjectConfig[] cfgs = new ProjectConfig[(int)aCfgs[0]];
                                uint[] fetched = new uint[1];
                                ErrorHandler.ThrowOnFailure(provider.GetCfgs(aCfgs[0], cfgs, fetched, null));

                                foreach (ProjectConfig config in cfgs)
                                {
                                    if (!configs.ContainsKey(config.ConfigName))
                                    {
                                        configs.Add(config.ConfigName, config);
                                    }
                                }
                            }
                        }

                        if (configs.Count > 0)
                        {
                            // An existing array that is at least as long is reused and only its
                            // first Count slots are overwritten; otherwise it is reallocated to
                            // the exact size.
                            if (mProjectConfigs == null || mProjectConfigs.Length < configs.Count)
                            {
                                mProjectConfigs = new ProjectConfig[configs.Keys.Count];
                            }
                            configs.Values.CopyTo(mProjectConfigs, 0);
                        }
                    }
                }
                else
                {
                    mProject = null;
                }

                if (mActive && this.mProject != null)
                {
                    UpdateObjects();
                }
                // Register the command target to route VS commands to the ide.                
                if (mProject != null && mPriorityCommandTargetCookie == 0)
                {
                    IVsRegisterPriorityCommandTarget priorityCommandTargetRegistry = (IVsRegisterPriorityCommandTarget)ProjectMgr.GetService(typeof(SVsRegisterPriorityCommandTarget));
                    if (priorityCommandTargetRegistry != null)
                    {
                        priorityCommandTargetRegistry.RegisterPriorityCommandTarget(0, this, out mPriorityCommandTargetCookie);
                    }
                }
            }
        }

        public void SetPageSite(IPropertyPageSite pPageSite)
        {
            this.mSite = pPageSite;
        }

        public void Show(uint nCmdShow)
        {
            // Showing the page starts from a clean state, discarding any dirty flag from before.
            this.IsDirty = false;
            this.mPanel.Visible = true;
            this.mPanel.Show();
        }

        public int TranslateAccelerator(MSG[] pMsg)
        {
            return VSConstants.S_FALSE;
        }

        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // Save Solution also applies pending page edits; the not-supported result is still
            // returned, so the save command itself is handled by the other command targets.
            if (VsMenus.guidStandardCommandSet97 == pguidCmdGroup && nCmdID == (uint)VSConstants.VSStd97CmdID.SaveSolution)
            {
                this.Apply();
            }
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }
        #endregion

        /// <summary>
        /// Disposes the panel and the control and unregisters the command target; resetting the
        /// cookie lets a later SetObjects register again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Let's get rid of the property page UI control!
                if (this.mPanel != null && !this.mPanel.IsDisposed)
                {
                    this.mPanel.Dispose();
                    this.mPanel = null;
                    
                }
                if (this.mCRCDistributionPropertyPageControl != null && !this.mCRCDistributionPropertyPageControl.IsDisposed)
                {
                    this.mCRCDistributionPropertyPageControl.Dispose();
                }

                if (mPriorityCommandTargetCookie != 0)
                {
                    // Unregistering goes through ProjectMgr, so it relies on mProject still being
                    // set when a cookie exists.
                    IVsRegisterPriorityCommandTarget priorityCommandTargetRegistry = (IVsRegisterPriorityCommandTarget)ProjectMgr.GetService(typeof(SVsRegisterPriorityCommandTarget));
                    if (priorityCommandTargetRegistry != null)
                    {
                        priorityCommandTargetRegistry.UnregisterPriorityCommandTarget(mPriorityCommandTargetCookie);
                    }

                    mPriorityCommandTargetCookie = 0;
                }
            }
        }
        /// <summary>
        /// Entry point for the embedded control to mark the page changed, which reaches the site
        /// through IsDirty.
        /// </summary>
        public void SetDirty(bool value)
        {
            IsDirty = value;
        }

        /// <summary>
        /// Copies the control's state into an edit clone of the stored target system config and
        /// writes it; other config types are left untouched.
        /// </summary>
        public void SaveChangesToFile()
        {
            if (ProjectMgr.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigTSafetyPLC)
            {
                TargetSystemConfigTSafetyPLC tsc = (TargetSystemConfigTSafetyPLC)ProjectMgr.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;

                // With no edit clone available, a save-and-refresh runs first and the clone is
                // read again.
                if (tsc == null)
                {
                    ProjectMgr.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                    tsc = (TargetSystemConfigTSafetyPLC)ProjectMgr.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;
                }

                // An empty field means zero required devices; non-numeric text makes
                // Convert.ToInt32 throw FormatException.
                if (string.IsNullOrEmpty(mCRCDistributionPropertyPageControl.NumCorrectCRCstoredDevice))
                {
                    tsc.Needed = 0;
                }
                else
                {
                    tsc.Needed = Convert.ToInt32(mCRCDistributionPropertyPageControl.NumCorrectCRCstoredDevice);
                }
                tsc.Activated = mCRCDistributionPropertyPageControl.ActivateBackupRestore;

                mBackupRestoreList = mCRCDistributionPropertyPageControl.mCRCDistriItemList;

                // When the list holds at least as many items as stored IDs, unchecked items are
                // removed and checked ones added; for example stored {1,2} and items 1 unchecked,
                // 3 checked give {2,3}.
                if (this.mBackupRestoreList.Count >= tsc.SdsIds.Count)
                {
                    foreach (CRCDistributionItem mCRCDistriItem in this.mBackupRestoreList)
                    {
                        if (tsc.SdsIds.Contains(mCRCDistriItem.SdsId))
                        {
                            if (!mCRCDistriItem.IsCheck)
                            {
                                tsc.SdsIds.Remove(mCRCDistriItem.SdsId);
                            }
                        }
                        else
                        {
                            // Items named exactly "Not Available" are never added to the ID list,
                            // even when checked.
                            if (mCRCDistriItem.IsCheck && mCRCDistriItem.Name.CompareTo("Not Available") != 0)
                            {
                                tsc.SdsIds.Add(mCRCDistriItem.SdsId);
                            }
                        }
                    }
                }
                else if (this.mBackupRestoreList.Count < tsc.SdsIds.Count)
                {
                    foreach (CRCDistributionItem mCRCDistriItem in this.mBackupRestoreList)
                    {
                        if (tsc.SdsIds.Contains(mCRCDistriItem.SdsId) && !mCRCDistriItem.IsCheck)
                        {
                            tsc.SdsIds.Remove(mCRCDistriItem.SdsId);
                        }
                    }
                }

                // Save to file
                FileInfo fileInfo = new FileInfo(ProjectMgr.ProjectFolder + "\\TargetSystemConfig.xml");
                SafetyFileNode node = ProjectMgr.FindChild(fileInfo.FullName) as SafetyFileNode;
                // File-change handling for the config file is switched off around the write and
                // restored in finally, even if saving throws.
                node.IgnoreItemFileChanges(true);
                try
                {
                    // Save
                    if (ProjectMgr != null && ProjectMgr.CanEditFile(fileInfo.FullName))
                    {
                        ProjectMgr.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                        ProjectMgr.TargetSystemHandler.LoadedVersionOfTargetSystemConfigXml = ProjectMgr.TargetSystemHandler.StoredTargetSystemConfig.CurrentlyVersionOfTargetSystemConfigXml;
                        IsDirty = false;
                    }
                    else
                    {
                        ProjectMgr.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                        IsDirty = false;
                    }
                }
                finally
                {
                    node.IgnoreItemFileChanges(false);
                }

                // Counts placeholder items named "Not Available!" to bound the loop that prunes
                // their tree nodes.
                int linq = this.mCRCDistributionPropertyPageControl.mCRCDistriItemList.Count(br => br.Name == "Not Available!");
                while (linq > 0)
                {
                    // Each pass looks only at the first node with the placeholder text; an
                    // unchecked one is removed, a checked one stays in the tree.
                    TreeNode[] mnot = this.mCRCDistributionPropertyPageControl.GetAliasDevicesCheckListBox.Nodes.Cast<TreeNode>().Where(r => r.Text == "Not Available!").ToArray<TreeNode>();
                    if (mnot.Count() < 1)
                    {
                        return;
                    }

                    int removeindex = mnot.FirstOrDefault().Index;

                    if (removeindex < 0)
                    {
                        return;
                    }

                    if (!this.mCRCDistributionPropertyPageControl.GetAliasDevicesCheckListBox.Nodes[(int)removeindex].Checked)
                    {
                        this.mCRCDistributionPropertyPageControl.GetAliasDevicesCheckListBox.Nodes.RemoveAt(removeindex);
                    }
                    linq--;
                }
                // Drops unchecked placeholder items from the data list to match the pruned tree;
                // the return value is the number removed.
                int mlinq = this.mCRCDistributionPropertyPageControl.mCRCDistriItemList.RemoveAll(br => br.Name == "Not Available!" && !br.IsCheck);

                // The displayed total is the number of checked items after pruning.
                this.mCRCDistributionPropertyPageControl.SetTotalNumberDevices =
                    this.mCRCDistributionPropertyPageControl.mCRCDistriItemList.Count(br => br.IsCheck).ToString();

                // The control is redrawn only when placeholder items were actually removed.
                if (mlinq > 0)
                    this.mCRCDistributionPropertyPageControl.Refresh();
            }
        }
        #region helpers

        /// <summary>
        /// Requires both a project and configurations; demands unmanaged-code permission before
        /// touching raw COM pointers.
        /// </summary>
        protected void UpdateObjects()
        {
            if (mProjectConfigs != null && mProject != null)
            {
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();

                // GetIUnknownForObject adds a reference, which the finally block balances with
                // Release; the co-task block holding the pointer is freed there as well.
                IntPtr iUnknownForObject = Marshal.GetIUnknownForObject(this);
                IntPtr pIPropertyPage = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(IntPtr)));
                try
                {
                    Marshal.WriteIntPtr(pIPropertyPage, iUnknownForObject);
                }
                finally
                {
                    if (pIPropertyPage != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pIPropertyPage);
                    }
                    if (iUnknownForObject != IntPtr.Zero)
                    {
                        Marshal.Release(iUnknownForObject);
                    }
                }
            }
        }

        #endregion
    }
}
