/*
 * Is the wizard page that lists the projects to be created and checks their names against the
 * wizard's master logic projects. Each time the page becomes current, the base class calls
 * UpdateProjects, which rebuilds one ProjectViewModel per wizard project and subscribes the shared
 * rename handler. That handler updates name errors and then calls UpdateIsValidFlag here.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class ProjectSelectionViewModel : ProjectSelectionViewModelBase
    {
        #region Public Properties

        public string Description
        {
            get { return string.Format(Resources.SafeMotionWizard_FollowingProjectsWillbeCreated, ":"); }
        }

        #endregion Public Properties


        #region Internal Properties

        /// <summary>
        /// The projects that renamed entries on this page are checked against for cross-type name
        /// clashes.
        /// </summary>
        internal override IList<ProjectModel> CounterPartList
        {
            get { return mWizard.MasterLogicProjects; }
        }

        #endregion Internal Properties


        #region Constructor

        public ProjectSelectionViewModel(SafeMotionWizard wizard) : base(wizard)
        {
            DisplayName = Resources.SafeMotionWizard_ConfigureTwinSAFEProjects;
        }

        #endregion Constructor


        #region Internal Methods

        internal override void UpdateProjects()
        {
            // Detaches the handler from the old view models before they are dropped, so a rename
            // on a discarded entry no longer reaches this page.
            foreach (ProjectViewModelBase p in mProjects)
            {
                (p as ProjectViewModel).ProjectNameChanged -= ProjectViewModel_ProjectNameChanged;
            }

            mProjects.Clear();

            // If the wizard has no project list, the page stays empty.
            if (mWizard.Projects != null)
            {
                foreach (var p in mWizard.Projects)
                {
                    var viewModel = new ProjectViewModel(this, p);
                    viewModel.ProjectNameChanged += ProjectViewModel_ProjectNameChanged;
                    mProjects.Add(viewModel);
                }
            }
        }

        #endregion Internal Methods


        #region Protected Methods

        /// <summary>
        /// With a counterpart conflict the page is invalid at once. Otherwise it is invalid as soon
        /// as one project that has a target device reports an invalid name. Projects without
        /// devices are skipped, so a bad name on a device-less project does not block the page.
        /// </summary>
        protected override void UpdateIsValidFlag()
        {
            if (!mIsConflictWithCounterPartProject)
            {
                foreach (var p in mProjects.Where(p => p.Project.TargetDevices.Any()))
                {
                    if (!(p as ProjectViewModel).IsNameValid)
                    {
                        IsValid = false;
                        return;
                    }
                }
            }

            IsValid = !mIsConflictWithCounterPartProject;
        }

        #endregion Protected Methods
    }
}
