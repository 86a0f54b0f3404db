/*
 * Drives the wizard page where selected devices are grouped under master logic projects and backup
 * and restore is switched on or off per project. UpdateProjects rebuilds one MasterTargetViewModel
 * per listed master project and moves the name-change and device property handlers from the old
 * rows to the new ones. It then recomputes validity and the assignment counts. A three-state
 * select-all value and the per-device backup-restore flags update each other. Setting the
 * select-all value pushes it to every assigned device. A change on one device spreads to its
 * project's devices and recomputes the select-all value, with mSelectionIsChangingInternally
 * keeping that recomputation from pushing back.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class MasterLogicSelectionViewModel : ProjectSelectionViewModelBase
    {

        public string BackupRestoreHeader
        {
            get
            {
                return Resources.SafeMotionWizard_BackupRestoreAll;
            }
        }

        public string Description
        {
            get
            {
                return Resources.SafeMotionWizard_MasterLogicDescription;
            }
        }

        public int UnassignedDevicesNum
        {
            get
            {
                // Counts selected devices that have no master logic project yet.
                return this.mWizard.Devices.Count(x => x.IsSelected && x.MasterLogicProject == null);
            }
        }


        public string UnassignedTargetsInfo
        {
            get
            {
                // Fills the resource text with the unassigned count and the number of selected
                // devices, for example 2 and 5.
                return string.Format(Resources.SafeMotionWizard_MasterLogikUnassignedDevicesInfo, this.UnassignedDevicesNum, this.mWizard.Devices.Count(x => x.IsSelected));
            }
        }

        public int AssignedDevicesNum
        {
            get
            {
                // Selected devices minus unassigned ones: 5 selected with 2 unassigned give 3, so
                // AssignmentStarted is true.
                return this.mWizard.Devices.Count(x => x.IsSelected) - this.UnassignedDevicesNum;
            }
        }

        public bool AssignmentStarted
        {
            get
            {
                return this.AssignedDevicesNum > 0;
            }
        }

        private bool? mBackupRestoreSelectedAll;
        public bool? BackupRestoreSelectedAll
        {
            get { return this.mBackupRestoreSelectedAll; }
            set
            {
                // Acting only on a real change keeps a repeated value from reapplying it to all
                // devices and rebuilding the rows.
                if (value != this.mBackupRestoreSelectedAll)
                {
                    this.mBackupRestoreSelectedAll = value;
                    // Pushes the value to the devices before notifying, unless
                    // CheckSelectAllStateBackupRestore is the caller.
                    this.BackupRestoreSelectAll();
                    this.OnPropertyChanged("BackupRestoreSelectedAll");
                }
            }
        }

        /// <summary>
        /// Gives the base class the wizard's project list as the counterpart list.
        /// </summary>
        internal override System.Collections.Generic.IList<ProjectModel> CounterPartList
        {
            get
            {
                return this.mWizard.Projects;
            }
        }


        internal MasterLogicSelectionViewModel(SafeMotionWizard wizard)
            : base(wizard)
        {
            this.DisplayName = Resources.SafeMotionWizard_MasterLogikTitle;

            // The field starts as null, so this is a change: the setter clears the backup-restore
            // flag on every device that already has a master logic project and builds the project
            // rows.
            this.BackupRestoreSelectedAll = false;
        }




        internal void BackupRestoreSelectAll()
        {
            // CheckSelectAllStateBackupRestore sets this flag because the value was derived from
            // the devices and must not be pushed back to them; clearing it here lets the next user
            // change through.
            if (mSelectionIsChangingInternally)
            {
                this.mSelectionIsChangingInternally = false;
                return;
            }
            // ToList forces the lazy Select to run, and that run is what applies the flag, so
            // without it no device would change; null, the mixed state, counts as not selected.
            this.mWizard.Devices.Where(x => x.MasterLogicProject != null).Select(x => { x.BackupRestoreIsSelected = (this.BackupRestoreSelectedAll == true); return x; }).ToList();
            this.UpdateProjects();//not ideal, but needed for correct update of the project selection state
        }

        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BackupRestoreIsSelected")
            {
                // UpdateProjects subscribes this handler only on DeviceViewModel instances, so the
                // sender is one of those.
                var device = (sender as DeviceViewModel);

                var masterProject = device.Device.SafemotionProject;

                //Backup-restore is based per projects, so same flag for all devices with the the same projects
                this.mWizard.Devices.Where(x => x.SafemotionProject == masterProject).Select(x => { x.BackupRestoreIsSelected = device.Device.BackupRestoreIsSelected; return x; }).ToList();
                // The rows are rebuilt and then the select-all state is recomputed so both match
                // the flags just copied.
                this.UpdateProjects();
                this.CheckSelectAllStateBackupRestore();
            }
        }

        private bool mSelectionIsChangingInternally;
        internal void CheckSelectAllStateBackupRestore()
        {
            // Set before the property changes so that its setter, if the value differs, skips
            // BackupRestoreSelectAll.
            this.mSelectionIsChangingInternally = true;
            //check "all"-state of backup-restore checkbox
            int count = this.mWizard.Devices.Where(x => x.MasterLogicProject != null).Count();
            int countSelected = this.mWizard.Devices.Where(x => x.MasterLogicProject != null && x.BackupRestoreIsSelected).Count();

            // With 3 assigned devices, 0 selected gives false, 3 give true, and 1 or 2 give null,
            // the mixed state; with no assigned devices both counts are 0 and the result is false.
            if (countSelected == 0)
            {
                this.BackupRestoreSelectedAll = false;
            }
            else if (countSelected == count)
            {
                this.BackupRestoreSelectedAll = true;
            }
            else
            {
                this.BackupRestoreSelectedAll = null;

            }
            // Cleared again for the case where the value did not change and the setter never
            // reached BackupRestoreSelectAll.
            this.mSelectionIsChangingInternally = false;
        }



        internal override void UpdateProjects()
        {
            // Handlers come off the old rows and their devices before the rows are dropped, so
            // discarded rows no longer call back into this page.
            foreach (MasterTargetViewModel p in mProjects)
            {
                p.ProjectNameChanged -= ProjectViewModel_ProjectNameChanged;
                foreach (var d in p.Devices)
                {
                    (d as DeviceViewModel).PropertyChanged -= Device_PropertyChanged;
                }
            }


            mProjects.Clear();

            if (this.mWizard.MasterLogicProjects != null)
            {
                foreach (ProjectModel master in this.mWizard.MasterLogicProjects)
                {//create project to be shown in first list
                    // A master project is listed only if a selected device has the key of its
                    // first target device; a project with no targets is not listed.
                    var firstTarget = master.TargetDevices.FirstOrDefault();
                    if (firstTarget != null && this.mWizard.Devices.Any(x => x.IsSelected && x.SystemManagerKey == firstTarget.SystemManagerKey))
                    {
                        var p = new MasterTargetViewModel(this, master);
                        p.ProjectNameChanged += ProjectViewModel_ProjectNameChanged;
                        mProjects.Add(p);
                    }
                }
            }

            // Device handlers are attached only after the list is complete, to every device of
            // every new row.
            foreach (ProjectViewModelBase p in mProjects)
            {
                foreach (var d in (p as MasterTargetViewModel).Devices)
                {
                    (d as DeviceViewModel).PropertyChanged += Device_PropertyChanged;
                }
            }

            UpdateIsValidFlag();
            this.UpdateAssignmentInfo();
        }



        protected override void UpdateIsValidFlag()
        {
            // Only projects with target devices are checked, and the first invalid name marks the
            // page invalid and stops the check.
            foreach (var p in mProjects.Where(p => p.Project.TargetDevices.Any()))
            {
                if (!(p as MasterTargetViewModel).IsNameValid)
                {
                    IsValid = false;
                    return;
                }
            }

            if (mWizard.Projects != null)
            {
                foreach (var p in mWizard.Projects.Where(p => p.TargetDevices.Any()))
                {
                    // Any non-empty entry among a project's NameError values counts as an error.
                    if (p.NameError.Values.Count(x => !string.IsNullOrEmpty(x)) > 0)
                    {
                        IsValid = false;
                        return;
                    }
                }
            }

            IsValid = true;
        }



        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // The counts are refreshed each time this page becomes the current one.
            if (propertyName == "IsCurrentPage" && this.IsCurrentPage == true)
            {
                this.UpdateAssignmentInfo();
            }
        }

        private void UpdateAssignmentInfo()
        {
            // The three computed properties have no setters, so their change is announced here
            // after each rebuild.
            this.OnPropertyChanged("UnassignedTargetsInfo");
            this.OnPropertyChanged("UnassignedDevicesNum");
            this.OnPropertyChanged("AssignmentStarted");
        }
    }


}
