namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.Controls
{
    /// <summary>
    /// Respresents the different types of DIP switch banks.
    /// </summary>
    public enum AddressSwitchType
    {
        /// <summary>
        /// There are no switches.
        /// </summary>
        None,

        /// <summary>
        /// The switches are DIP switches numbered from 1 to 10. Number 10 is considered as the most significant digit that is calculated from the remaining lower switches.
        /// </summary>
        DipSwitches_1_10,

        /// <summary>
        /// The switches are DIP switches numbered from 2 to 8. Number 8 is considered as the most significant digit that is calculated from the remaining lower switches.
        /// </summary>
        DipSwitches_2_08,

        /// <summary>
        /// The switches are decimal rotary switches numbered from 0 to 9. The tens digit is considered as the most significant digit that is calculated from the ones digit and the switch numbered 0, which has the lowest offset.
        /// </summary>
        RotarySwitches_3_16
    }
}
