using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    /// <summary>
    /// Represents the base viewmodel class for the tab counterpart of the <see cref="ProjectLUTSConfigBaseViewModel"/> class.
    /// </summary>
    public abstract class ProjectLUTSConfigBaseTabViewModel : ProjectLUTSConfigBaseViewModel
    {
        #region Enum
        /// <summary>
        /// Default representation for the tab name.
        /// </summary>
        public enum ProjectLUTSConfigViewModelTabType
        {
            /// <summary>
            /// The default, unknown tabname.
            /// </summary>
            None = 0,
            /// <summary>
            /// The general tab.
            /// </summary>
            GeneralTab,
        }
        #endregion
        #region Fields
        /// <summary>
        /// True, if this <see cref="ProjectLUTSConfigBaseTabViewModel"/> is disposed, otherwise false.
        /// </summary>
        private bool mIsDisposed;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the tab name.
        /// </summary>
        /// <value>The name of the tab.</value>
        public string TabName
        {
            get;

            protected set;
        }

        /// <summary>
        /// Gets the type of the tab.
        /// </summary>
        /// <value>The type of the tab.</value>
        public ProjectLUTSConfigViewModelTabType TabType
        {
            get;

            protected set;
        }

        /// <summary>
        /// Gets the <see cref="ProjectLUTSConfigViewModel"/>, which owns this <see cref="ProjectLUTSConfigBaseTabViewModel"/>.
        /// </summary>
        /// <value>The <see cref="ProjectLUTSConfigViewModel"/>, which owns this <see cref="ProjectLUTSConfigBaseTabViewModel"/>.</value>
        public ProjectLUTSConfigViewModel ProjectLUTSConfigViewModel
        {
            get;

            private set;
        }
        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectLUTSConfigBaseTabViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent viewmodel delivering the data.</param>
        protected ProjectLUTSConfigBaseTabViewModel(ProjectLUTSConfigViewModel parentViewModel)
        {
            ProjectLUTSConfigViewModel = parentViewModel;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Subclasses refresh their tab content from the given LUTS config when it changes.
        /// </summary>
        public abstract void OnProjectLUTSConfigChanged(ProjectLUTSConfig projectLUTSConfig);
        #endregion

        #region Overrides of ViewModelBase
        /// <summary>
        /// Determines whether a change can be performed.
        /// </summary>
        /// <returns>
        /// True if the owning <see cref="ProjectLUTSConfigViewModel"/> allows a change, otherwise false.
        /// </returns>
        public override bool CanChange()
        {
            // Without an owner no change is allowed, so a disposed tab refuses edits instead of
            // throwing.
            if (ProjectLUTSConfigViewModel == null)
                return false;
            return ProjectLUTSConfigViewModel.CanChange();
        }

        /// <summary>
        /// Called when a change has been performed.
        /// </summary>
        public override void OnChanged()
        {
            // Unlike CanChange, this has no null check and throws once the owner has been cleared
            // by Dispose.
            ProjectLUTSConfigViewModel.OnChanged();
        }

        /// <summary>
        /// Releases all resources used by this <see cref="ProjectLUTSConfigBaseTabViewModel" />.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls release nothing twice, while the base
                // Dispose still runs each time.
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        //All disposable resources are released here
                        //Do not dispose resources, which are handled by the View, especially not the ProjectGeneralConfig
                        if (ProjectLUTSConfigViewModel != null)
                        {
                            // Only the reference is dropped; the owner belongs to the view and
                            // must not be disposed here.
                            ProjectLUTSConfigViewModel = null;
                        }
                    }
                    mIsDisposed = true;
                }
            }
            finally
            {
                // Placed in finally so the base class is always released, even if the release
                // above throws.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
