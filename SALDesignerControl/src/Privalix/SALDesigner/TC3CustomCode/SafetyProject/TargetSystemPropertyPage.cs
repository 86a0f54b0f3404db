/*
 * A COM property page that lets the user edit the project's target system configuration.
 * SetObjects finds the project and registers the page as a priority command target, Activate
 * builds the panel with the control for the stored configuration's kind, and Apply saves through
 * the project's TargetSystemHandler. Deactivate disposes the controls, gives back the edit clone
 * and unregisters the command target. Changes reach the page site through IsDirty, and a Save
 * Solution command applies the page before the save continues.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell.Interop;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

    /// <summary>
    /// Property page of the project's target system. It takes the handler's edit clone of the
    /// stored target system configuration, shows the control of the target's kind (hardware or
    /// software safety PLC) on it, and on Apply saves the clone to TargetSystemConfig.xml.
    /// </summary>
    [Guid("AE66F093-6EC8-4B54-8703-6E9882AF20BD")]
    [ComVisible(true)]
    public class TargetSystemPropertyPage : IPropertyPage, IOleCommandTarget, IDisposable, INotifyPropertyChanged
    {
        private Panel mPanel;
        /// <summary>
        /// At most one of the two controls is set, depending on the kind of the stored
        /// configuration.
        /// </summary>
        private HSafetyPLCPropertyPageControl mHSafetyPLCControl;
        private TSafetyPLCPropertyPageControl mTSafetyPLCControl;
        private bool mDirty;
        private IPropertyPageSite mSite;
        private SafetyProjectNode mProject;
        private TargetSystemConfig mEditTsc;
        /// <summary>
        /// Zero while the page is not registered as a priority command target.
        /// </summary>
        private uint mPriorityCommandTargetCookie;

        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        [AutomationBrowsable(false)]
        public SafetyProjectNode ProjectMgr
        {
            get { return mProject; }
        }

        /// <summary>
        /// The configuration the page edits: the handler's edit clone, taken when the page is
        /// activated and again after each save.
        /// </summary>
        public TargetSystemConfig EditTsc
        {
            get { return mEditTsc; }
        }

        /// <summary>
        /// The safe address of the edited configuration as text; empty while it is not set (-1).
        /// A changed address marks the page dirty.
        /// </summary>
        public string FsoeAddress
        {
            get
            {
                if (mEditTsc == null || mEditTsc.FsoeAddress == -1)
                {
                    return string.Empty;
                }
                return mEditTsc.FsoeAddress.ToString();
            }
            set
            {
                if (mEditTsc != null)
                {
                    int address;
                    // Text that does not parse as an int becomes -1, so "12a" or an empty box
                    // clears the address.
                    address = int.TryParse(value, out address) ? address : -1;
                    if (mEditTsc.FsoeAddress != address)
                    {
                        mEditTsc.FsoeAddress = address;
                        IsDirty = true;
                    }
                }
            }
        }

        protected bool IsDirty
        {
            get { return mDirty; }
            set
            {
                // The site is told only about real changes, and only once it has been set through
                // SetPageSite.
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

        public void SetDirty(bool value)
        {
            IsDirty = value;
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region IPropertyPage Members

        public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            // The page is built once per activation; Dispose sets mPanel back to null so a later
            // Activate builds it again.
            if (mPanel == null)
            {
                if (pRect == null)
                {
                    throw new ArgumentNullException("pRect");
                }
                // A clone is taken only if none is held. After Dispose, mEditTsc is null, so the
                // next activation gets a new clone.
                if (mEditTsc == null && mProject != null)
                {
                    mEditTsc = mProject.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;
                }

                mPanel = new Panel();
                mPanel.CreateControl();
                UserControl control = null;
                // The control is chosen by the stored configuration's type. With no project or
                // another type, the panel stays empty.
                if (mProject != null && mProject.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)
                {
                    control = mHSafetyPLCControl = new HSafetyPLCPropertyPageControl(this);
                }
                else if (mProject != null && mProject.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigTSafetyPLC)
                {
                    control = mTSafetyPLCControl = new TSafetyPLCPropertyPageControl(this);
                }
                if (control != null)
                {
                    mPanel.Size = control.Size;
                    mPanel.Controls.Add(control);
                }
                mPanel.AutoScroll = true;
                // Setting the minimum scroll size to the control's size makes the panel scroll
                // when the host gives it less room.
                mPanel.AutoScrollMinSize = mPanel.Size;

                // Embeds the panel in the host's window.
                NativeMethods.SetParent(mPanel.Handle, hWndParent);
            }
        }

        public int Apply()
        {
            // A clean page writes nothing.
            if (IsDirty)
            {
                SaveChangesToFile();
            }
            return VSConstants.S_OK;
        }

        public void Deactivate()
        {
            Dispose();
        }

        public void GetPageInfo(PROPPAGEINFO[] arrInfo)
        {
            if (arrInfo == null)
            {
                throw new ArgumentNullException("arrInfo");
            }
            PROPPAGEINFO propPageInfo = new PROPPAGEINFO();
            propPageInfo.cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
            propPageInfo.pszTitle = Resources.GeneralStrings_TargetSystem;
            // Only the first element of the array is filled.
            arrInfo[0] = propPageInfo;
        }

        public void Help(string pszHelpDir)
        {
        }

        public int IsPageDirty()
        {
            // By the IPropertyPage convention, S_OK means dirty and S_FALSE means clean.
            return (IsDirty ? VSConstants.S_OK : VSConstants.S_FALSE);
        }

        public void Move(RECT[] arrRect)
        {
            if (arrRect == null)
            {
                throw new ArgumentNullException("arrRect");
            }
            RECT r = arrRect[0];
            mPanel.Location = new Point(r.left, r.top);
            // Width and height are kept at least 1. For example, left 10 and right 5 give a width
            // of 1, not -5.
            mPanel.ClientSize = new Size(Math.Max(r.right - r.left, 1), Math.Max(r.bottom - r.top, 1));
        }

        public void SetObjects(uint count, object[] punk)
        {
            if (punk == null)
            {
                return;
            }
            if (count > 0)
            {
                // Only the first object is used to find the project. Objects of other types leave
                // mProject as it was.
                if (punk[0] is ProjectConfig)
                {
                    mProject = (SafetyProjectNode)((ProjectConfig)punk[0]).ProjectMgr;
                }
                else if (punk[0] is NodeProperties)
                {
                    mProject = (SafetyProjectNode)((NodeProperties)punk[0]).Node.ProjectMgr;
                }
            }
            else
            {
                mProject = null;
            }

            // Registers once. The non-zero cookie blocks a second registration until Dispose
            // unregisters it.
            if (mProject != null && mPriorityCommandTargetCookie == 0)
            {
                IVsRegisterPriorityCommandTarget priorityCommandTargetRegistry = (IVsRegisterPriorityCommandTarget)mProject.GetService(typeof(SVsRegisterPriorityCommandTarget));
                if (priorityCommandTargetRegistry != null)
                {
                    priorityCommandTargetRegistry.RegisterPriorityCommandTarget(0, this, out mPriorityCommandTargetCookie);
                }
            }
        }

        public void SetPageSite(IPropertyPageSite pPageSite)
        {
            mSite = pPageSite;
        }

        public void Show(uint nCmdShow)
        {
            // nCmdShow is ignored, and the panel must already exist from Activate.
            mPanel.Visible = true;
            mPanel.Show();
        }

        public int TranslateAccelerator(MSG[] pMsg)
        {
            return VSConstants.S_FALSE;
        }

        /// <summary>
        /// Saving the solution applies the page first.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (VsMenus.guidStandardCommandSet97 == pguidCmdGroup && nCmdID == (uint)VSConstants.VSStd97CmdID.SaveSolution)
            {
                Apply();
            }
            // Not-supported is returned even after applying, so the shell passes the command on
            // and the solution is still saved as usual.
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            // Claims no command, so the shell goes on routing every command to its usual handlers.
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        #endregion

        /// <summary>
        /// Copies the control's values into the edit clone and has the handler write it and make it
        /// the stored configuration; then takes a fresh clone for further edits.
        /// </summary>
        public void SaveChangesToFile()
        {
            if (mProject == null || mEditTsc == null)
            {
                return;
            }
            // The control's values are copied into the clone first; otherwise values still only in
            // the control would be lost.
            if (mHSafetyPLCControl != null)
            {
                mHSafetyPLCControl.RefreshTscEdit();
            }
            if (mTSafetyPLCControl != null)
            {
                mTSafetyPLCControl.RefreshTscEdit();
            }

            FileInfo fileInfo = new FileInfo(mProject.ProjectFolder + "\\TargetSystemConfig.xml");
            SafetyFileNode node = mProject.FindChild(fileInfo.FullName) as SafetyFileNode;
            // While the handler writes the file, the file node ignores changes to it; the finally
            // block turns this back on even if saving throws.
            node.IgnoreItemFileChanges(true);
            try
            {
                mProject.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                // The loaded version is moved to the saved file's version only when the file can
                // be edited.
                if (mProject.CanEditFile(fileInfo.FullName))
                {
                    mProject.TargetSystemHandler.LoadedVersionOfTargetSystemConfigXml = mProject.TargetSystemHandler.StoredTargetSystemConfig.CurrentlyVersionOfTargetSystemConfigXml;
                }
            }
            finally
            {
                node.IgnoreItemFileChanges(false);
            }
            // The saved clone has become the stored configuration, so a new clone is taken for
            // further edits.
            mEditTsc = mProject.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit;
            IsDirty = false;
        }

        public void Dispose()
        {
            // Each field is nulled after disposal, so Dispose can run again, for example through a
            // second Deactivate, without disposing anything twice.
            if (mHSafetyPLCControl != null && !mHSafetyPLCControl.IsDisposed)
            {
                mHSafetyPLCControl.Dispose();
            }
            mHSafetyPLCControl = null;
            if (mTSafetyPLCControl != null && !mTSafetyPLCControl.IsDisposed)
            {
                mTSafetyPLCControl.Dispose();
            }
            mTSafetyPLCControl = null;
            if (mPanel != null && !mPanel.IsDisposed)
            {
                mPanel.Dispose();
            }
            mPanel = null;

            // An edit that was not applied gives the handler's edit slot back.
            if (mEditTsc != null && mProject != null)
            {
                mProject.TargetSystemHandler.ReleaseEditTargetSystemConfig();
            }
            mEditTsc = null;

            // The cookie is reset so a later SetObjects can register the page again.
            if (mPriorityCommandTargetCookie != 0 && mProject != null)
            {
                IVsRegisterPriorityCommandTarget priorityCommandTargetRegistry = (IVsRegisterPriorityCommandTarget)mProject.GetService(typeof(SVsRegisterPriorityCommandTarget));
                if (priorityCommandTargetRegistry != null)
                {
                    priorityCommandTargetRegistry.UnregisterPriorityCommandTarget(mPriorityCommandTargetCookie);
                }
                mPriorityCommandTargetCookie = 0;
            }
            GC.SuppressFinalize(this);
        }
    }
}
