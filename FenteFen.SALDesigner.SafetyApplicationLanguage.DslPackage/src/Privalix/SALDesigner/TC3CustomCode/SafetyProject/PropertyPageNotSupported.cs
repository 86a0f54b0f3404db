using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.Win32;
using System.Windows.Forms;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	/// <summary>
    /// Placeholder property page that is shown when the requested property page is not available.
	/// </summary>
    internal class PropertyPageNotSupported : IPropertyPage
    {
        #region Constants / Fields
        /// <summary>
        /// Created lazily by Activate or Show, whichever runs first.
        /// </summary>
        private Control _NotSupportedControl;

        /// <summary>
        /// The same size is reported through GetPageInfo, so the host sizes the page to fit the
        /// label.
        /// </summary>
        private static int CONTROL_HEIGHT = 100;
        private static int CONTROL_WIDTH = 200;
        #endregion

        #region Properties
        /// <summary>
        /// The text that will appear on the property page's tab.
        /// </summary>
        internal string TabName { get; private set; }
        #endregion

        #region Construction
        /// <summary>
        /// Constructs a new PropertyPageNotSupported.
        /// </summary>
        internal PropertyPageNotSupported()
            : this(null)
        {
		}
        /// <summary>
        /// Constructs a new PropertyPageNotSupported with the given tab name.
        /// </summary>
        internal PropertyPageNotSupported(string tabName)
        {
			// May be null; GetPageInfo then falls back to a generic failure title.
			this.TabName = tabName;
        }
        /// <summary>
        /// Creates the control that shows the not supported message.
        /// </summary>
        private void CreateControl()
        {
            _NotSupportedControl = new Control();
            // Stays hidden until Show makes it visible, so reparenting in Activate does not flash
            // it.
            _NotSupportedControl.Visible = false;
            _NotSupportedControl.Width = CONTROL_WIDTH;
            _NotSupportedControl.Height = CONTROL_HEIGHT;

            System.Windows.Forms.Label lblNotSupported = new System.Windows.Forms.Label();
            lblNotSupported.Width = CONTROL_WIDTH;
            lblNotSupported.Height = CONTROL_HEIGHT;
            lblNotSupported.Text = FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.Error_PropertyPageNotSupported;

            _NotSupportedControl.Controls.Add(lblNotSupported);
        }
        #endregion

        #region IPropertyPage Interface
        /// <summary>
        /// The parent window has changed.  We need to reparent our control.
        /// </summary>
        /// <param name="hWndParent"></param>
        /// <param name="pRect"></param>
        /// <param name="bModal"></param>
        void IPropertyPage.Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            if (_NotSupportedControl == null)
            {
                CreateControl();
                // Reparenting happens only when Activate creates the control; if Show created it
                // first, Activate skips this and the control is never moved under the host window.
                PropertyPageNotSupported.SetParent(_NotSupportedControl.Handle, hWndParent);
            }
        }

        /// <summary>
        /// The user has pressed "apply".  This is only called on dirty pages.
        /// </summary>
        /// <returns></returns>
        int IPropertyPage.Apply()
        {
            // Nothing to save, so applying always reports success.
            return 0; // S_OK
        }

        /// <summary>
        /// Go away.
        /// </summary>
        void IPropertyPage.Deactivate()
        {
        }

        /// <summary>
        /// Get information about our page.  This is called in order to determine what the tab is called
        /// and the default size in which to create our page.
        /// </summary>
        /// <param name="pPageInfo"></param>
        void IPropertyPage.GetPageInfo(PROPPAGEINFO[] pPageInfo)
        {
		    // The parameter name reported does not match the actual parameter name.
		    if (pPageInfo == null)
			    throw new ArgumentNullException("arrInfo");

		    PROPPAGEINFO info = new PROPPAGEINFO();

		    // cb must hold the structure size so the native side can check which layout it got.
		    info.cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
            info.dwHelpContext = 0;
            info.pszDocString = null;
            info.pszHelpFile = null;
            // A blank or whitespace-only tab name is treated like a missing one.
            if (!string.IsNullOrWhiteSpace(this.TabName))
            {
                info.pszTitle = this.TabName;
            }
            else
            {
                info.pszTitle = FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.Failed;
            }

            info.SIZE.cx = CONTROL_WIDTH;
            info.SIZE.cy = CONTROL_HEIGHT;

            // Only the first element is filled; the caller must pass an array with at least one
            // slot.
            pPageInfo[0] = info;
        }

        /// <summary>
        /// Display Help for this property page.
        /// </summary>
        /// <param name="pszHelpDir"></param>
        void IPropertyPage.Help(string pszHelpDir)
        {
        }

        /// <summary>
        /// Return S_OK if the page is dirty.
        /// </summary>
        /// <returns></returns>
        int IPropertyPage.IsPageDirty()
        {
            // S_FALSE means the page is never dirty, so the host never asks it to apply.
            return (int)Microsoft.VisualStudio.VSConstants.S_FALSE;
        }

        /// <summary>
        /// We have been moved.  This is never called, edit boxes ignore it, so rare as to not be worth
        /// implementing.
        /// </summary>
        /// <param name="pRect"></param>
        void IPropertyPage.Move(RECT[] pRect)
        {
        }

        /// <summary>
        /// The objects are ignored by this page.
        /// </summary>
        /// <param name="cObjects"></param>
        /// <param name="ppunk"></param>
        void IPropertyPage.SetObjects(uint cObjects, object[] ppunk)
        {
        }

        /// <summary>
        /// Set the windows PropertyPageSite, which allows us to tweak window styles.
        /// </summary>
        /// <param name="pPageSite"></param>
        void IPropertyPage.SetPageSite(IPropertyPageSite pPageSite)
        {
        }

        /// <summary>
        /// Make us visible.  Use the window handle for our control to do this.
        /// </summary>
        /// <param name="nCmdShow"></param>
        void IPropertyPage.Show(uint nCmdShow)
        {
            if (_NotSupportedControl == null)
            {
                CreateControl();
            }
            // SW_HIDE (0) hides the page; any other command shows it.
            if (nCmdShow == 0)
            {
                _NotSupportedControl.Hide();
            }
            else
            {
                _NotSupportedControl.Visible = true;
                _NotSupportedControl.Show();
            }
        }

        /// <summary>
        /// Translates accelerator keys - we should handle this, such as for a browse button, but
        /// who has the time or interest.
        /// </summary>
        /// <param name="pMsg"></param>
        /// <returns></returns>
        int IPropertyPage.TranslateAccelerator(MSG[] pMsg)
        {
            // Zero is S_OK, which COM hosts read as the key having been handled, despite the
            // comment.
            return 0; // Indicate message was NOT handled
        }
        #endregion
        /// <summary>
        /// This function parents one Windows window into another. 
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hWndParent"></param>
        /// <returns></returns>
        [DllImport("User32", EntryPoint = "SetParent", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr SetParent(IntPtr hWnd, IntPtr hWndParent);
	}
}
