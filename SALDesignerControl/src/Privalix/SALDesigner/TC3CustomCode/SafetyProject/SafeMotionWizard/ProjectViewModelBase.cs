using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Row of a project selection page: one project model, its name (checked by the page) and the
    /// devices shown with it.
    /// </summary>
    public abstract class ProjectViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        protected ProjectSelectionViewModelBase mProjectSelectionViewModel;
        protected ObservableCollection<DeviceViewModel> mDevices;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the project name was changed, with the old and the new name.
        /// </summary>
        public event EventHandler<ProjectNameChangedEventArgs> ProjectNameChanged;

        public ProjectModel Project { get; private set; }

        internal SafeMotionWizard Wizard { get; set; }

        public ICollectionView Devices { get; private set; }

        public string SystemManagerKey
        {
            get { return Project.SystemManagerKey; }
        }

        public string ProjectName
        {
            get { return Project.ProjectName; }
            set
            {
                string oldName = Project.ProjectName;
                if (value != oldName)
                {
                    Project.ProjectName = value;
                    OnPropertyChanged("ProjectName");
                    EventHandler<ProjectNameChangedEventArgs> handler = ProjectNameChanged;
                    if (handler != null)
                    {
                        handler(this, new ProjectNameChangedEventArgs(oldName, value));
                    }
                }
            }
        }

        /// <summary>
        /// The name is valid while no error text is set for it.
        /// </summary>
        public bool IsNameValid
        {
            get { return Project.NameError == null || Project.NameError.Values.All(string.IsNullOrEmpty); }
        }

        public string Error
        {
            get { return this["ProjectName"]; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName != "ProjectName" || Project.NameError == null)
                {
                    return null;
                }
                string[] errors = Project.NameError.Values.Where(e => !string.IsNullOrEmpty(e)).ToArray();
                return errors.Length == 0 ? null : string.Join(Environment.NewLine, errors);
            }
        }

        internal ProjectViewModelBase(ProjectSelectionViewModelBase projectSelectionViewModel, ProjectModel project)
        {
            mProjectSelectionViewModel = projectSelectionViewModel;
            Project = project;
            Wizard = projectSelectionViewModel.mWizard;
            mDevices = new ObservableCollection<DeviceViewModel>();
            Devices = CollectionViewSource.GetDefaultView(mDevices);
        }

        /// <summary>
        /// Makes the view read the name and its errors again after the page changed them.
        /// </summary>
        internal void UpdateValidation()
        {
            OnPropertyChanged("ProjectName");
            OnPropertyChanged("IsNameValid");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
