using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Assigns selected devices of the master project's system manager to the master project: the
    /// devices not assigned elsewhere are listed, those of this master ticked.
    /// </summary>
    public class DeviceToTargetAssignmentViewModel
    {
        private readonly MasterTargetViewModel mTarget;

        public string Title { get { return Resources.SafeMotionWizard_AssignDevicesToMasterTarget; } }

        public List<DeviceAssignmentViewModel> Devices { get; private set; }

        public DeviceToTargetAssignmentViewModel(MasterTargetViewModel target)
        {
            mTarget = target;
            Devices = new List<DeviceAssignmentViewModel>();
            foreach (DeviceModel device in target.Wizard.Devices.Where(d => d.IsSelected
                && d.SystemManagerKey == target.SystemManagerKey
                && (d.MasterLogicProject == null || d.MasterLogicProject == target.Project)))
            {
                Devices.Add(new DeviceAssignmentViewModel(device) { Selected = device.MasterLogicProject == target.Project });
            }
        }

        /// <summary>
        /// Ticked devices get the master project, unticked ones lose it.
        /// </summary>
        public void Apply()
        {
            foreach (DeviceAssignmentViewModel device in Devices)
            {
                device.Device.MasterLogicProject = device.Selected ? mTarget.Project : null;
            }
        }
    }
}
