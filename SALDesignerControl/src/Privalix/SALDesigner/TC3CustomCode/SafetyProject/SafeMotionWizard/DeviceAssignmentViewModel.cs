/*
 * Wraps a device model as a selectable entry in the safe motion wizard. It adds a Selected flag
 * that notifies bindings only when the value changes, and it exposes the name of the device's safe
 * motion project.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class DeviceAssignmentViewModel : DeviceViewModel
    {
        #region fields

        private Boolean mSelected = false;

        #endregion

        #region constructor

        internal DeviceAssignmentViewModel(DeviceModel device) : base(device)
        {
        }

        #endregion

        public Boolean Selected
        {
            get
            {
                return this.mSelected;
            }
            set
            {
                // Returning early on an equal value keeps a binding that writes back the same
                // value from raising a redundant PropertyChanged.
                if(value != this.mSelected)
                {
                    this.mSelected = value;
                    this.OnPropertyChanged("Selected");
                }
            }
        }

        /// <summary>
        /// Evaluated on every read through Device and its SafemotionProject, so the value is never
        /// cached here.
        /// </summary>
        public String SafemotionProjectName => this.Device.SafemotionProject.ProjectName;
    }
}
