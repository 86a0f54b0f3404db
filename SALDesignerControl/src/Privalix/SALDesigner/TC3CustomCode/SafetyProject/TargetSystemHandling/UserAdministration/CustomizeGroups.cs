using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// One row of the group customization page: a TwinSAFE group, which of the four states are
    /// offered for it, which one is chosen, and why an option cannot be chosen.
    /// </summary>
    public class CustomizeGroups : INotifyPropertyChanged
    {
        private bool mActivate, mPassivate, mDeactivateTemporarily, mDeactivatePermanently;
        private bool mIsEnabledActivate, mIsEnabledPassivate, mIsEnabledDeactivateTemporarily, mIsEnabledDeactivatePermanently;
        private string mToolTipTextActivate, mToolTipTextPassivate, mToolTipTextDeactivateTemporarily, mToolTipTextDeactivatePermanently;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text for a group's customizing value as TargetSystemConfigEL6910 stores it in
        /// CustomizedGroups: the state byte of the customize-groups data set (1 passivate, 2 and 3
        /// deactivate temporarily/permanently, 16 activate).
        /// </summary>
        public static readonly Dictionary<int, string> CustomizingState = new Dictionary<int, string>
        {
            { 1, "Passivate" }, { 2, "Deactivate temporarily" }, { 3, "Deactivate permanently" }, { 16, "Activate" },
        };


        public string TwinSAFEGroupName { get; set; }

        public Guid TwinSAFEGroupId { get; set; }

        /// <summary>
        /// 1-based position of the group among all groups of the project.
        /// </summary>
        public int Index { get; set; }

        public bool Activate { get { return mActivate; } set { Set(ref mActivate, value); } }
        public bool Passivate { get { return mPassivate; } set { Set(ref mPassivate, value); } }
        public bool DeactivateTemporarily { get { return mDeactivateTemporarily; } set { Set(ref mDeactivateTemporarily, value); } }
        public bool DeactivatePermanently { get { return mDeactivatePermanently; } set { Set(ref mDeactivatePermanently, value); } }

        public bool IsEnabledActivate { get { return mIsEnabledActivate; } set { Set(ref mIsEnabledActivate, value); } }
        public bool IsEnabledPassivate { get { return mIsEnabledPassivate; } set { Set(ref mIsEnabledPassivate, value); } }
        public bool IsEnabledDeactivateTemporarily { get { return mIsEnabledDeactivateTemporarily; } set { Set(ref mIsEnabledDeactivateTemporarily, value); } }
        public bool IsEnabledDeactivatePermanently { get { return mIsEnabledDeactivatePermanently; } set { Set(ref mIsEnabledDeactivatePermanently, value); } }

        public string ToolTipTextActivate { get { return mToolTipTextActivate; } set { Set(ref mToolTipTextActivate, value); } }
        public string ToolTipTextPassivate { get { return mToolTipTextPassivate; } set { Set(ref mToolTipTextPassivate, value); } }
        public string ToolTipTextDeactivateTemporarily { get { return mToolTipTextDeactivateTemporarily; } set { Set(ref mToolTipTextDeactivateTemporarily, value); } }
        public string ToolTipTextDeactivatePermanently { get { return mToolTipTextDeactivatePermanently; } set { Set(ref mToolTipTextDeactivatePermanently, value); } }

        /// <summary>
        /// True when the states were read back from the unit, false when they are the project's defaults.
        /// </summary>
        public bool AreSettingFromProjectDownload { get; set; }

        /// <summary>
        /// True when the unit reports the group as running after an activation.
        /// </summary>
        public bool ActivateDeactivateState { get; set; }

        private bool[] mCurrentState;

        /// <summary>
        /// Records the chosen state as the current one; <see cref="CustomizationHasChanged"/> compares against it.
        /// </summary>
        public void MarkAsCurrentState()
        {
            mCurrentState = new[] { Activate, Passivate, DeactivateTemporarily, DeactivatePermanently };
        }

        public bool CustomizationHasChanged
        {
            get
            {
                return mCurrentState == null
                    || mCurrentState[0] != Activate || mCurrentState[1] != Passivate
                    || mCurrentState[2] != DeactivateTemporarily || mCurrentState[3] != DeactivatePermanently;
            }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
