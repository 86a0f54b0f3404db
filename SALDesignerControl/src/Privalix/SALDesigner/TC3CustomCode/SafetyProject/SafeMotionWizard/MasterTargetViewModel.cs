/*
 * Represents one master logic project row on the wizard page, holding a sorted view of the
 * selected devices assigned to it and its header texts. UpdateDeviceList rebuilds that list from
 * the wizard's devices. With a full update, it also makes the owning page rebuild all rows and
 * recompute its backup-restore select-all state. The AddDevices command opens a modal assignment
 * dialog and runs that full update after the dialog closes.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System;
using System.Linq;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class MasterTargetViewModel : ProjectViewModelBase
    {
        /// <summary>
        /// Needs the project to have at least one target device; the page creates this row only
        /// when a first target exists.
        /// </summary>
        public string DeviceName { get { return this.Project.TargetDevices.FirstOrDefault().Name; } }
        public bool NameIsReadOnly { get { return this.Project.NameIsReadOnly; } }
        public bool HideHeaders
        {
            get
            {
                // Headers are hidden when no device is assigned, and UpdateDeviceList raises the
                // change for this property.
                return this.mDevices.Count() == 0;
            }
        }

        public bool IsNewProject
        {
            get
            {
                // A project without a project node counts as new.
                return this.Project.ProjectNode == null;
            }
        }

        public string NewProjectNotifier
        {
            get
            {
                return Resources.SafeMotionWizard_NewProjectNotifier;
            }
        }

        /// <summary>
        /// A project with multisetting ids cannot take devices, and CanExecuteAddDevice uses this
        /// check.
        /// </summary>
        public bool IsNoMultisettingsProject { get { return this.Project.MultisettingIds == null; } }
        public bool IsMultisettingsProject { get { return !this.IsNoMultisettingsProject; } }
        public string MastProjectNotUsable { get { return Resources.SafeMotionWizard_MultiSettingProjectsCannotBeUsed; } }

        public string MasterNameHeader
        {
            get
            {
                return string.Format(Resources.SafeMotionWizard_MasterLogicDevice, ":");
            }
        }

        public string BackupRestoreHeader
        {
            get
            {
                return string.Format(Resources.SafeMotionWizard_BackupAndRestore, Environment.NewLine);
            }
        }

        public string DeviceNameHeader
        {
            get
            {
                return Resources.SafeMotionWizard_Name;
            }
        }

        public string SafeMotionProjectNameHeader { get { return string.Format(Resources.SafeMotionWizard_SafemotionProjectName); } }
        public string MasterProjectNameHeader { get { return string.Format(Resources.SafeMotionWizard_MasterProjectName, ":"); } }

        public System.Windows.Input.ICommand AddDevices { get; set; }

        internal MasterTargetViewModel(MasterLogicSelectionViewModel masterViewModel, ProjectModel project)
            : base(masterViewModel, project)
        {
            this.Wizard = masterViewModel.mWizard;
            // This is false here because a full update makes the page rebuild its rows, which
            // would construct this type again and recurse without end.
            this.UpdateDeviceList(false);
            // Sorts the shown devices by their safe motion project name in ascending order.
            this.Devices.SortDescriptions.Add(new SortDescription("Device.SafemotionProject.ProjectName", ListSortDirection.Ascending));

            this.AddDevices = new DelegateCommand(x => this.ExecuteAddDevice(x), x => this.CanExecuteAddDevice(x));
        }


        internal void UpdateDeviceList(bool updateComplete)
        {
            this.mDevices.Clear();
            // Lists only selected devices whose master logic project is this row's project.
            foreach (DeviceModel device in this.Wizard.Devices.Where(x => x.MasterLogicProject == this.Project && x.IsSelected))
            {
                var d = new DeviceViewModel(device);
                this.mDevices.Add(d);
            }

            this.OnPropertyChanged("HideHeaders");

            if (updateComplete)
            {
                // The page's rebuild replaces every row, this one included, so the page then shows
                // new row objects.
                this.mProjectSelectionViewModel.UpdateProjects();
                (this.mProjectSelectionViewModel as MasterLogicSelectionViewModel).CheckSelectAllStateBackupRestore();
            }
        }


        private bool CanExecuteAddDevice(object parameter)
        {
            return this.IsNoMultisettingsProject;
        }

        private void ExecuteAddDevice(object obj)
        {
            var window = new DeviceToTargetAssignmentView();
            var setViewModel = new DeviceToTargetAssignmentViewModel(this);
            window.DataContext = setViewModel;
            var owner = this.Wizard.Package;
            // Blocks until the dialog closes, so the list below is rebuilt only after that.
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(window);

            this.UpdateDeviceList(true);
        }
    }

}
