/*
 * A COM property page that hosts the user administration control. SetObjects finds the project
 * from the first selected object, and Activate builds a panel with the control, which is
 * initialized with the project when one is known. Apply only marks the page clean, and Deactivate
 * disposes the control and the panel.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

    /// <summary>
    /// Property page of the users on the safety logic. The users live on the device, which the
    /// page's control reads and changes at once, so the page itself has nothing to save.
    /// </summary>
    [Guid("656306E2-2B75-43FF-8B90-7C69ECFC3CA6")]
    [ComVisible(true)]
    public class UserAdministrationPropertyPage : IPropertyPage, IDisposable
    {
        private Panel mPanel;
        private UserAdministrationPropertyPageControl mControl;
        private bool mDirty;
        private IPropertyPageSite mSite;
        private SafetyProjectNode mProject;

        [Browsable(false)]
        [AutomationBrowsable(false)]
        public SafetyProjectNode ProjectMgr
        {
            get { return mProject; }
        }

        public void SetDirty(bool value)
        {
            // The site hears only about real changes, and only once SetPageSite has given one.
            if (mDirty != value)
            {
                mDirty = value;
                if (mSite != null)
                {
                    mSite.OnStatusChange((uint)(mDirty ? PropPageStatus.Dirty : PropPageStatus.Clean));
                }
            }
        }

        public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            // Built once per activation; Dispose sets mPanel back to null so the next Activate
            // builds a new panel.
            if (mPanel == null)
            {
                if (pRect == null)
                {
                    throw new ArgumentNullException("pRect");
                }
                mPanel = new Panel();
                mPanel.CreateControl();
                mControl = new UserAdministrationPropertyPageControl(this);
                // Without a project the control is added uninitialized.
                if (mProject != null)
                {
                    mControl.Initialize(mProject);
                }
                mPanel.Size = mControl.Size;
                mPanel.Controls.Add(mControl);
                mPanel.AutoScroll = true;
                mPanel.AutoScrollMinSize = mPanel.Size;

                NativeMethods.SetParent(mPanel.Handle, hWndParent);
            }
        }

        public int Apply()
        {
            // Nothing is written here; Apply only reports the page as clean.
            SetDirty(false);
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
            propPageInfo.pszTitle = Resources.UserAdministration;
            arrInfo[0] = propPageInfo;
        }

        public void Help(string pszHelpDir)
        {
        }

        public int IsPageDirty()
        {
            // S_OK means dirty, S_FALSE clean, as IPropertyPage expects.
            return (mDirty ? VSConstants.S_OK : VSConstants.S_FALSE);
        }

        public void Move(RECT[] arrRect)
        {
            if (arrRect == null)
            {
                throw new ArgumentNullException("arrRect");
            }
            RECT r = arrRect[0];
            mPanel.Location = new Point(r.left, r.top);
            // Keeps both sizes at least 1 when the host passes an empty or inverted rectangle.
            mPanel.ClientSize = new Size(Math.Max(r.right - r.left, 1), Math.Max(r.bottom - r.top, 1));
        }

        public void SetObjects(uint count, object[] punk)
        {
            if (punk == null)
            {
                return;
            }
            // A count of zero clears the project. Objects of other types leave it unchanged.
            if (count == 0)
            {
                mProject = null;
            }
            else if (punk[0] is ProjectConfig)
            {
                mProject = (SafetyProjectNode)((ProjectConfig)punk[0]).ProjectMgr;
            }
            else if (punk[0] is NodeProperties)
            {
                mProject = (SafetyProjectNode)((NodeProperties)punk[0]).Node.ProjectMgr;
            }
        }

        public void SetPageSite(IPropertyPageSite pPageSite)
        {
            mSite = pPageSite;
        }

        public void Show(uint nCmdShow)
        {
            // Relies on Activate having created mPanel. nCmdShow is ignored.
            mPanel.Visible = true;
            mPanel.Show();
        }

        public int TranslateAccelerator(MSG[] pMsg)
        {
            return VSConstants.S_FALSE;
        }

        public void Dispose()
        {
            // The control is disposed before the panel that contains it. Both fields are nulled so
            // a second Dispose does nothing.
            if (mControl != null && !mControl.IsDisposed)
            {
                mControl.Dispose();
            }
            mControl = null;
            if (mPanel != null && !mPanel.IsDisposed)
            {
                mPanel.Dispose();
            }
            mPanel = null;
            GC.SuppressFinalize(this);
        }
    }
}
