using System;

using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Interface wrapper for visual studio property browser handling IPropertyPage
    /// COM object must be visible and have a GUID.
    /// The property of the TabName needs to be present to show a nice tabname
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.CLSCompliant(false)]
    public abstract class PropertyPageWrapper : IPropertyPage
    {
        #region Fields and Properties
        /// <summary>
        /// The actual property page object instance
        /// </summary>
        /// <remarks>
        /// Depending on the TwinCAT version installed (which mostly means the version of the SafetyApplicationLanguage
        /// to cooperate with), we need to be able to load different versions. If someone opens a newer project with an
        /// older version of SAL loaded, we need to load the older backwards compatible version
        /// </remarks>
        private IPropertyPage _IPropertyPage = null;

        /// <summary>
        /// Classname of the PropertyPage (overwritten by derived wrapper classes)
        /// </summary>
        /// <remarks>
        /// Depending on the TwinCAT version installed (which mostly means the version of the SafetyApplicationLanguage
        /// to cooperate with), we need to be able to load different versions. If someone opens a newer project with an
        /// older version of SAL loaded, we need to load the older backwards compatible version. For this case, the wrapper
        /// class is not aware of which SAL is loaded. It can only expose a name. Within this name, we can create a specific
        /// instance of a backwards compatible version.
        /// </remarks>
        internal string _ClassName = null;

        /// <summary>
        /// The text that will appear on the property page's tab.
        /// </summary>
        public virtual string TabName
        {
            // The base returns an empty string, which the placeholder page treats as missing and
            // replaces with a failure title.
            get
            {
                return String.Empty;
            }
        }
        #endregion
        #region PropertyPage Wrapper Creation
        /// <summary>
        /// Create the property page depending on actual SAL loaded
        /// </summary>
        private void CreateClass()
        {
            // When no package instance exists, nothing is created and the inner page stays null,
            // so every call retries creation and then does nothing.
            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage instance = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage.GetInstance();
            if (instance != null)
            {
                // Runs before the lookup so the instance created matches the loaded version.
                instance.CheckTcVersionLoaded();

                IPropertyPage obj = null;
                try
                {
                    // Any exception from loading is swallowed, and a result that is not an
                    // IPropertyPage counts as failure, so both fall through to the placeholder.
                    obj = instance.GetClassInstance(this._ClassName, null, false) as IPropertyPage;
                }
                catch { }
                if (obj != null)
                {
                    _IPropertyPage = obj;
                    // Passes on a site stored by an earlier SetPageSite, since the host may set
                    // the site before the inner page exists.
                    _IPropertyPage.SetPageSite(this._pPageSite);
                }
                else
                {
                    // The placeholder gets no site, matching its own SetPageSite, which ignores
                    // it.
                    _IPropertyPage = new PropertyPageNotSupported(this.TabName);
                }
            }
        }
        #endregion

        #region IPropertyPage Interface
        /// <summary>
        /// The parent window has changed.  We need to reparent our control.
        /// </summary>
        /// <param name="hWndParent"></param>
        /// <param name="pRect"></param>
        /// <param name="bModal"></param>
        public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            // Every member creates the inner page lazily, since the host may call any of them
            // first.
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.Activate(hWndParent, pRect, bModal);
            }
        }

        /// <summary>
        /// The user has pressed "apply".  This is only called on dirty pages.
        /// </summary>
        public void Apply()
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                // The inner page's result is dropped here; only the explicit IPropertyPage.Apply
                // below returns it.
                _IPropertyPage.Apply();
            }
        }

        /// <summary>
        /// Ge raus
        /// </summary>
        public void Deactivate()
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.Deactivate();
            }
        }

        /// <summary>
        /// Get information about our page.  This is called in order to determine what the tab is called
        /// and the default size in which to create our page.
        /// </summary>
        /// <param name="pPageInfo"></param>
        public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
        {
            if (pPageInfo == null)
                throw new ArgumentNullException("arrInfo");

            PROPPAGEINFO info = new PROPPAGEINFO();

            info.cb = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(PROPPAGEINFO));
            info.dwHelpContext = 0;
            info.pszDocString = null;
            info.pszHelpFile = null;
            try
            {
                // Filled from the wrapper's own title first, so the info is valid even if the
                // inner page cannot be created.
                info.pszTitle = this.TabName;
            }
            catch (Exception)
            {
                info.pszTitle = FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.Failed;

            }
            pPageInfo[0] = info;

            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                // The inner page then overwrites the same slot with its own info.
                _IPropertyPage.GetPageInfo(pPageInfo);
            }
        }

        /// <summary>
        /// Display Help for this property page.
        /// </summary>
        /// <param name="pszHelpDir"></param>
        public void Help(string pszHelpDir)
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.Help(pszHelpDir);
            }
        }

        /// <summary>
        /// Return S_OK if the page is dirty.
        /// </summary>
        /// <returns></returns>
        public int IsPageDirty()
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                return _IPropertyPage.IsPageDirty();
            }
            // With no inner page this returns S_OK, which reports the page as dirty.
            return 0;
        }

        /// <summary>
        /// We have been moved.  This is never called, edit boxes ignore it, so rare as to not be worth
        /// implementing.
        /// </summary>
        /// <param name="pRect"></param>
        public void Move(RECT[] pRect)
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.Move(pRect);
            }
        }

        /// <summary>
        /// pass them on as the objects change
        /// </summary>
        /// <param name="cObjects"></param>
        /// <param name="ppunk"></param>
        public void SetObjects(uint cObjects, object[] ppunk)
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.SetObjects(cObjects, ppunk);
            }
        }

        private IPropertyPageSite _pPageSite = null;
        /// <summary>
        /// Set the windows PropertyPageSite, which allows us to tweak window styles.
        /// </summary>
        /// <param name="pPageSite"></param>
        public void SetPageSite(IPropertyPageSite pPageSite)
        {
            // Stored before creating the inner page because CreateClass reads this field to site
            // the new page.
            _pPageSite = pPageSite;
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.SetPageSite(pPageSite);
            }
        }

        /// <summary>
        /// Make us visible.  Use the window handle for our control to do this...
        /// </summary>
        /// <param name="nCmdShow"></param>
		public void Show(uint nCmdShow)
		{
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                _IPropertyPage.Show(nCmdShow);
            }
		}

        /// <summary>
        /// Translates accelerator keys - we should handle this, such as for a browse button, but
        /// who has the time or interest.
        /// </summary>
        /// <param name="pMsg"></param>
        /// <returns></returns>
        public int TranslateAccelerator(MSG[] pMsg)
        {
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
               return _IPropertyPage.TranslateAccelerator(pMsg);
            }
            // Zero is S_OK, which a COM host reads as the key having been handled.
            return 0; // Indicate message was NOT handled
        }

        /// <summary>
        /// Applies the changes through the wrapped property page.
        /// </summary>
        int IPropertyPage.Apply()
        {
            // This explicit implementation is the one COM callers reach; it returns the inner
            // page's result.
            if (_IPropertyPage == null)
            {
                CreateClass();
            }
            if (_IPropertyPage != null)
            {
                return _IPropertyPage.Apply();
            }
            return 0;
        }
        #endregion
    }
}
