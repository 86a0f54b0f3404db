/*
 * Serves as the base of the alias device editor tabs. It holds the tab's display name and kind,
 * which derived constructors set, and the parent AliasDeviceViewModel, to which change checks and
 * change notifications are passed. Derived tabs must handle OnAliasChanged.
 */
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public abstract class AliasDeviceTabViewModel: AliasDeviceBaseViewModel
    {
        #region Fields
        private bool mIsDisposed;
        #endregion
 
        #region Nested types
        /// <summary>
        /// Identifies the kind of a tab view model; the process image tab sets ProcessImageTab in
        /// its constructor.
        /// </summary>
        public enum AliasDeviceViewModelTabType
        {
            None,
            LinkingTab,
            ConnectionTab,
            SafetyParametersTab,
            LocalSafetyParametersTab,
            ProcessImageTab,
            LocalProcessImageTab,
            SpecialAx5805SafetyParametersTab,
            InternalDirectMappingTab,
            ArrayProcessImageTab,
            Debug
        };
        #endregion

        #region Properties
        public String TabName
        { 
            get;
            protected set;
        }
        public AliasDeviceViewModelTabType TabType
        {
            get;
            protected set;
        }
        public AliasDeviceViewModel AliasDeviceViewModel
        {
            get;
            private set;
        }
        #endregion

        #region Constructors
        protected AliasDeviceTabViewModel(AliasDeviceViewModel parentViewModel)
        {
            AliasDeviceViewModel = parentViewModel;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Without a parent, for example after disposal, nothing may be changed.
        /// </summary>
        public override bool CanChange()
        {
            if (AliasDeviceViewModel == null)
            {
                return false;
            }
            return AliasDeviceViewModel.CanChange();
        }

        /// <summary>
        /// The parent is not checked for null here, so callers ask CanChange first, as the map
        /// setters of the process image tab do.
        /// </summary>
        public override void OnChanged()
        {
            AliasDeviceViewModel.OnChanged();
        }

        public abstract void OnAliasChanged(AliasDevice aliasDevice);

        /// <summary>
        /// Only releases the reference to the parent, without disposing the parent itself; the base
        /// cleanup runs in finally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (AliasDeviceViewModel != null)
                        {
                            AliasDeviceViewModel = null;
                        }
                    }
                    mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
