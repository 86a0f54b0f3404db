/*
 * Abstract base for the tabs of the group configuration editor: each tab keeps a reference to its
 * parent GroupConfigViewModel and passes change queries and change notifications up to it.
 * Subclasses set TabName and TabType in their constructors and implement OnGroupConfigChanged to
 * take a new GroupConfig. Dispose drops the parent reference once.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public abstract class GroupConfigBaseTabViewModel : GroupConfigBaseViewModel
    {
        /// <summary>
        /// Makes the cleanup run only on the first Dispose call; base.Dispose is still called every
        /// time.
        /// </summary>
        private bool mIsDisposed;

        /// <summary>
        /// Identifies which tab a view model stands for; None (0) is what TabType holds until a
        /// subclass sets it.
        /// </summary>
        public enum GroupConfigViewModelTabType
        {
            None = 0,
            GeneralTab = 1,
            PortsTab = 2,
            ProcessImageTab = 3,
        }

        public string TabName { get; protected set; }

        public GroupConfigViewModelTabType TabType { get; protected set; }

        public GroupConfigViewModel GroupConfigViewModel { get; private set; }
        #region Constructor

        protected GroupConfigBaseTabViewModel(GroupConfigViewModel parentViewModel)
        {
            GroupConfigViewModel = parentViewModel;
        }

        #endregion

        #region public methods

        public override bool CanChange()
        {
            // Covers a null parent passed to the constructor, and a parent cleared by Dispose:
            // either way the tab reports that no change is allowed.
            if (GroupConfigViewModel == null)
                return false;

            return GroupConfigViewModel.CanChange();
        }

        public override void OnChanged()
        {
            GroupConfigViewModel.OnChanged();
        }

        /// <summary>
        /// Abstract method, to be overridden to implement a new GroupConfig
        /// </summary>
        /// <param name="groupConfig">New GroupConfig for the view.</param>
        public abstract void OnGroupConfigChanged(GroupConfig groupConfig);

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        GroupConfigViewModel = null;
                    }

                    mIsDisposed = true;
                }
            }
            finally
            {
                // Sits in finally so the base class cleanup runs even if the steps above throw.
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
