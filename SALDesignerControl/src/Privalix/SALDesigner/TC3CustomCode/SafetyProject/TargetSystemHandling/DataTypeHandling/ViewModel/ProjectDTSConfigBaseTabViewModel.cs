/*
 * Abstract base for one tab inside the data type configuration view. It keeps a back-reference to
 * the owning parent view model and carries a display name and tab kind that subclasses set. It
 * forwards change permission and change notification up to that parent. Subclasses must react when
 * the parent swaps the underlying configuration.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel
{
    #region ProjectDTSConfigBaseTabViewModel
    public abstract class ProjectDTSConfigBaseTabViewModel : ProjectDTSConfigBaseViewModel
    {
        #region constructors

        /// <summary>
        /// The parent reference is the only route by which CanChange and OnChanged reach the
        /// document, so a null parent makes the tab read-only and silent.
        /// </summary>
        protected ProjectDTSConfigBaseTabViewModel(ProjectDTSConfigViewModel parentViewModel)
        {
            ProjectDTSConfigViewModel = parentViewModel;
        }

        #endregion constructors

        #region enums

        public enum ProjectDTSConfigViewModelTabType
        {
            None = 0,
            GeneralTab = 1
        }

        #endregion enums

        #region abstract methods

        /// <summary>
        /// The parent calls this on document reload, before CompleteRefresh, so the tab can move to
        /// the new configuration object.
        /// </summary>
        public abstract void OnProjectDTSConfigChanged(ProjectDTSConfig projectDTSConfig);

        #endregion abstract methods

        #region properties

        public string TabName { get; protected set; }

        public ProjectDTSConfigViewModelTabType TabType { get; protected set; }

        public ProjectDTSConfigViewModel ProjectDTSConfigViewModel { get; private set; }

        #endregion properties

        #region override ProjectDTSConfigViewModel

        /// <summary>
        /// Returns false after disposal, because Dispose clears the parent reference.
        /// </summary>
        public override bool CanChange()
        {
            if (ProjectDTSConfigViewModel == null)
            {
                return false;
            }
            return ProjectDTSConfigViewModel.CanChange();
        }

        public override void OnChanged()
        {
            ProjectDTSConfigViewModel?.OnChanged();
        }

        #endregion override ProjectDTSConfigViewModel

        #region IDisposable member

        private bool mIsDisposed;

        /// <summary>
        /// Only the parent back-reference is released. The flag makes repeated calls harmless, and
        /// the base cleanup runs in finally even if the release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (ProjectDTSConfigViewModel != null)
                        {
                            ProjectDTSConfigViewModel = null;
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

        #endregion IDisposable member
    }
    #endregion ProjectDTSConfigBaseTabViewModel
}
