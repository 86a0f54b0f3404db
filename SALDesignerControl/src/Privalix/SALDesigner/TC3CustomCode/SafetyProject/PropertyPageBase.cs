using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A property page of the safety project: the Windows Forms control a derived page creates
    /// (mControl) hosted in the property page frame of the shell. The page reads the project's
    /// settings into its properties (BindProperties) when shown and writes them back
    /// (ApplyChanges) when the user applies them.
    /// </summary>
    [ComVisible(true)]
    public abstract class PropertyPageBase : IPropertyPage, INotifyPropertyChanged
    {
        private const int SW_HIDE = 0;

        protected Control mControl;
        private IPropertyPageSite mPageSite;
        private bool mIsDirty;
        private bool mActive;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The text on the page's tab.
        /// </summary>
        public string TabName { get; protected set; }

        /// <summary>
        /// The control the page shows.
        /// </summary>
        public Control Control
        {
            get { return mControl; }
        }

        /// <summary>
        /// The project whose properties the page shows; set by the frame through SetObjects.
        /// </summary>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Set when a property changed and is not applied yet; the frame is told, so it enables
        /// its Apply button.
        /// </summary>
        public bool IsDirty
        {
            get { return mIsDirty; }
            set
            {
                if (mIsDirty != value)
                {
                    mIsDirty = value;
                    if (mPageSite != null)
                    {
                        mPageSite.OnStatusChange((uint)(mIsDirty ? PROPPAGESTATUS.PROPPAGESTATUS_DIRTY : PROPPAGESTATUS.PROPPAGESTATUS_CLEAN));
                    }
                }
            }
        }

        public abstract int ApplyChanges();

        public abstract void BindProperties();

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IPropertyPage

        public virtual void SetPageSite(IPropertyPageSite pPageSite)
        {
            mPageSite = pPageSite;
        }

        public virtual void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            if (mControl == null)
            {
                return;
            }
            NativeMethods.SetParent(mControl.Handle, hWndParent);
            if (pRect != null && pRect.Length > 0)
            {
                Move(pRect);
            }
            BindProperties();
            mActive = true;
            OnActivated();
            mControl.Visible = true;
        }

        public virtual void Deactivate()
        {
            if (mActive)
            {
                OnDeactivated();
                mActive = false;
            }
            if (mControl != null)
            {
                mControl.Visible = false;
            }
        }

        public virtual void GetPageInfo(PROPPAGEINFO[] pPageInfo)
        {
            if (pPageInfo == null || pPageInfo.Length == 0)
            {
                return;
            }
            PROPPAGEINFO info = new PROPPAGEINFO();
            info.cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
            info.pszTitle = TabName;
            info.SIZE.cx = mControl == null ? 0 : mControl.Width;
            info.SIZE.cy = mControl == null ? 0 : mControl.Height;
            pPageInfo[0] = info;
        }

        /// <summary>
        /// Takes the project from the selected objects: the project's properties, one of its
        /// nodes or one of its configurations.
        /// </summary>
        public virtual void SetObjects(uint cObjects, object[] ppunk)
        {
            SafetyProjectNode = null;
            if (ppunk == null)
            {
                return;
            }
            for (int i = 0; i < cObjects && i < ppunk.Length && SafetyProjectNode == null; i++)
            {
                NodeProperties nodeProperties = ppunk[i] as NodeProperties;
                HierarchyNode node = ppunk[i] as HierarchyNode;
                ProjectConfig config = ppunk[i] as ProjectConfig;
                if (nodeProperties != null)
                {
                    node = nodeProperties.Node;
                }
                ProjectNode project = config != null ? config.ProjectMgr : (node == null ? null : node.ProjectMgr);
                SafetyProjectNode = project as SafetyProjectNode;
            }
            if (mActive)
            {
                BindProperties();
            }
        }

        public virtual void Show(uint nCmdShow)
        {
            if (mControl != null)
            {
                mControl.Visible = nCmdShow != SW_HIDE;
            }
        }

        public virtual void Move(RECT[] pRect)
        {
            if (mControl != null && pRect != null && pRect.Length > 0)
            {
                mControl.SetBounds(pRect[0].left, pRect[0].top, pRect[0].right - pRect[0].left, pRect[0].bottom - pRect[0].top);
            }
        }

        public virtual int IsPageDirty()
        {
            return IsDirty ? VSConstants.S_OK : VSConstants.S_FALSE;
        }

        public virtual int Apply()
        {
            return IsDirty ? ApplyChanges() : VSConstants.S_OK;
        }

        public virtual void Help(string pszHelpDir)
        {
        }

        public virtual int TranslateAccelerator(MSG[] pMsg)
        {
            return VSConstants.S_FALSE;
        }

        #endregion
    }
}
