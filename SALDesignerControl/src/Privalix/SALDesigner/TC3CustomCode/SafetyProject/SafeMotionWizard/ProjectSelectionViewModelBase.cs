/*
 * Is the shared base for the wizard's project selection pages. It keeps the page's project view
 * models in an observable collection exposed as a view grouped by SystemManagerKey, and rebuilds
 * them through UpdateProjects whenever the page becomes current. A rename on any entry runs
 * ProjectViewModel_ProjectNameChanged. That handler recomputes duplicate-name errors among
 * siblings and against CounterPartList within the same system manager, then checks the new name's
 * format. Finally it asks the entry to revalidate and the subclass to update IsValid.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public abstract class ProjectSelectionViewModelBase : HostWizardPageViewModelBase
    {
        #region Fields

        internal SafeMotionWizard mWizard;

        private bool mIsValid;
        /// <summary>
        /// Set only by the rename handler; subclasses read it in UpdateIsValidFlag.
        /// </summary>
        protected bool mIsConflictWithCounterPartProject;
        protected ObservableCollection<ProjectViewModelBase> mProjects;
        protected ICollectionView mProjectsCollView;

        #endregion Fields


        #region Internal Properties

        /// <summary>
        /// Models of the other project kind; a name shared with one of these in the same system
        /// manager is reported as uniqueNameDifType.
        /// </summary>
        internal abstract IList<ProjectModel> CounterPartList { get; }

        #endregion Internal Properties


        #region Public Properties

        public override bool IsValid
        {
            get { return mIsValid; }
            set
            {
                // Raises a change notification only on an actual change, so repeated equal
                // assignments stay silent.
                if (value != mIsValid)
                {
                    mIsValid = value;
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        public ICollectionView Projects
        {
            get { return mProjectsCollView; }
            private set
            {
                if (value != mProjectsCollView)
                {
                    mProjectsCollView = value;
                    this.OnPropertyChanged("Projects");
                }
            }
        }

        #endregion Public Properties


        #region Constructors
        internal ProjectSelectionViewModelBase(SafeMotionWizard wizard)
        {
            mWizard = wizard;
            // The page starts valid until a rename finds a problem.
            IsValid = true;
            mProjects = new ObservableCollection<ProjectViewModelBase>();
            Projects = CollectionViewSource.GetDefaultView(mProjects);
            // The UI groups entries by each item's SystemManagerKey property, matching the scope
            // of the name checks.
            Projects.GroupDescriptions.Add(new PropertyGroupDescription("SystemManagerKey"));
        }

        #endregion Constructors


        #region Public Methods

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Rebuilding here picks up any project changes made on earlier pages each time this
            // page is shown.
            if (propertyName == "IsCurrentPage" && IsCurrentPage)
            {
                this.UpdateProjects();
            }
        }

        #endregion Public Methods


        #region Internal Methods

        internal abstract void UpdateProjects();

        #endregion Internal Methods


        #region Protected Methods

        protected abstract void UpdateIsValidFlag();

        protected void ProjectViewModel_ProjectNameChanged(object sender, ProjectNameChangedEventArgs e)
        {
            ProjectViewModelBase renamedProjectViewModel = sender as ProjectViewModelBase;

            // Events from view models that are not in the current list, such as ones left from an
            // earlier rebuild, are ignored.
            if (renamedProjectViewModel != null && mProjects.Contains(renamedProjectViewModel))
            {
                string oldName = e.OldName;
                string newName = e.NewName;

                var uniqueNameErrorSameType = Resources.SafeMotionWizard_InvalidProjectNameNotUnique;
                var sameProjectViewModels = new HashSet<ProjectViewModelBase>();
                var differentProjectViewModels = new HashSet<ProjectViewModelBase>();

                // Splits siblings under the same system manager, compared case-insensitively, into
                // those still carrying the old name and those carrying the new one. A name
                // matching both goes only into the first set.
                foreach (var otherProjectViewModel in mProjects.Where(p => p.SystemManagerKey == renamedProjectViewModel.SystemManagerKey))
                {
                    if (StringComparer.OrdinalIgnoreCase.Compare(otherProjectViewModel.ProjectName, oldName) == 0)
                    {
                        sameProjectViewModels.Add(otherProjectViewModel);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Compare(otherProjectViewModel.ProjectName, newName) == 0)
                    {
                        differentProjectViewModels.Add(otherProjectViewModel);
                    }
                }

                // A duplicate needs two holders: with "Axis" on two entries and one renamed away,
                // one "Axis" is left, so the count is 1 and its error becomes null.
                var nameError = sameProjectViewModels.Count > 1 ? uniqueNameErrorSameType : null;

                foreach (var sameProjectViewModel in sameProjectViewModels)
                {
                    // The error is written to the model and then pushed to each affected entry,
                    // since their validity changes without their own name changing.
                    sameProjectViewModel.Project.NameError[ErrorClass.uniqueNameSameType] = nameError;
                    sameProjectViewModel.UpdateValidation();
                }

                nameError = differentProjectViewModels.Count > 1 ? uniqueNameErrorSameType : null;

                foreach (var diffProjectViewModel in differentProjectViewModels)
                {
                    diffProjectViewModel.Project.NameError[ErrorClass.uniqueNameSameType] = nameError;
                    diffProjectViewModel.UpdateValidation();
                }

                var sameProjectModels = new HashSet<ProjectModel>();
                var differentProjectModels = new HashSet<ProjectModel>();

                // The same split against the counterpart list, limited to the renamed entry's
                // system manager.
                foreach (var otherProjectModel in CounterPartList.Where(p => p.SystemManagerKey == renamedProjectViewModel.SystemManagerKey))
                {
                    if (StringComparer.OrdinalIgnoreCase.Compare(otherProjectModel.ProjectName, oldName) == 0)
                    {
                        sameProjectModels.Add(otherProjectModel);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Compare(otherProjectModel.ProjectName, newName) == 0)
                    {
                        differentProjectModels.Add(otherProjectModel);
                    }
                }

                // The message is built only when no counterpart holds the old name, so each
                // counterpart in the loop below gets null and its clash with the old name is
                // cleared.
                nameError = sameProjectModels.Count == 0 ? uniqueNameErrorSameType 
                                                             + string.Format(Resources.SafeMotionWizard_CounterpartNameErrorHint, 
                                                                             ProjectModel.ProjectModelTypeNameDict[renamedProjectViewModel.Project.ProjectType]) 
                                                         : null;

                foreach (var sameProjectModel in sameProjectModels)
                {
                    sameProjectModel.NameError[ErrorClass.uniqueNameDifType] = nameError;
                }

                // The old name no longer binds the renamed project to those counterparts, so its
                // cross-type error is dropped as well.
                if (sameProjectModels.Count > 0)
                {
                    renamedProjectViewModel.Project.NameError.Remove(ErrorClass.uniqueNameDifType);
                }
                
                if (differentProjectModels.Count > 0)
                {
                    // Both sides are flagged with a hint naming the other side's type. For
                    // example, renaming a Safe Motion project to the name of a Master project in
                    // the same system manager gives the renamed project a "Master" hint and the
                    // counterpart a "Safe Motion" hint.
                    renamedProjectViewModel.Project.NameError[ErrorClass.uniqueNameDifType] = uniqueNameErrorSameType
                                                                                              + string.Format(Resources.SafeMotionWizard_CounterpartNameErrorHint, 
                                                                                                              ProjectModel.ProjectModelTypeNameDict[differentProjectModels.FirstOrDefault().ProjectType]);
                }

                foreach (var diffProjectModel in differentProjectModels)
                {
                    diffProjectModel.NameError[ErrorClass.uniqueNameDifType] = uniqueNameErrorSameType
                                                                               + string.Format(Resources.SafeMotionWizard_CounterpartNameErrorHint, 
                                                                                               ProjectModel.ProjectModelTypeNameDict[renamedProjectViewModel.Project.ProjectType]);
                }

                // Reflects only the latest rename; while this is set, the UpdateIsValidFlag of
                // ProjectSelectionViewModel reports the page as invalid.
                mIsConflictWithCounterPartProject = differentProjectModels.Count > 0;
 
                // Format errors are cleared first so only the result of this check remains; the
                // chain below records at most one of them.
                renamedProjectViewModel.Project.NameError.Remove(ErrorClass.Empty);
                renamedProjectViewModel.Project.NameError.Remove(ErrorClass.NotValid);
                renamedProjectViewModel.Project.NameError.Remove(ErrorClass.Exist);
                
                // Checks run in order: empty or whitespace, invalid file name, trailing space,
                // trailing period, and then an existing file system entry. The existence lookup
                // runs only when every format check passes.
                if (string.IsNullOrWhiteSpace(newName))
                {
                    renamedProjectViewModel.Project.NameError[ErrorClass.Empty] = Resources.SafeMotionWizard_ProjectNameIsEmpty;
                }
                else if (Microsoft.VisualStudio.Project.Utilities.IsFileNameInvalid(newName))
                {
                    renamedProjectViewModel.Project.NameError[ErrorClass.NotValid] = Microsoft.VisualStudio.Project.SR.GetString("ErrorInvalidFileName", CultureInfo.CurrentUICulture);
                }
                else if (newName.EndsWith(" "))
                {
                    renamedProjectViewModel.Project.NameError[ErrorClass.NotValid] = Resources.SafeMotionWizard_ProjectNameHasTrailingWhitespaces;
                }
                else if (newName.EndsWith("."))
                {
                    renamedProjectViewModel.Project.NameError[ErrorClass.NotValid] = Resources.SafeMotionWizard_ProjectNameHasTrailingPeriods;
                }
                else if (mWizard.FileSystemEntryAlreadyExists(renamedProjectViewModel.Project))
                {
                    renamedProjectViewModel.Project.NameError[ErrorClass.Exist] = Resources.SafeMotionWizard_DuplicateProjectName;
                }

                // The renamed entry revalidates after all its errors are set, and the page flag is
                // recomputed last so it sees the final state.
                renamedProjectViewModel.UpdateValidation();
                UpdateIsValidFlag();
            }
        }
        #endregion Protected Methods
    }
}
