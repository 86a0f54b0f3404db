using System.Collections.Generic;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// One safety function of a drive channel (STO_SS1, SS2_SOS, SLS, ...) as the wizard offers it:
    /// whether it is chosen, its alias device inputs and outputs, and the TwinSAFE group the
    /// generator creates for it.
    /// </summary>
    public class SafetyFunction
    {
        public SafetyFunction()
        {
            IOs = new List<IAliasDeviceIO>();
        }

        /// <summary>
        /// The kind of function, e.g. "STO_SS1"; the generators pick the group content by it.
        /// </summary>
        public string FunctionName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// False for mandatory functions, which the user cannot deselect.
        /// </summary>
        public bool IsSelectedChangeable { get; set; } = true;

        /// <summary>
        /// Zero-based index among the functions of the same kind on one channel.
        /// </summary>
        public int InstanceIndex { get; set; }

        internal List<IAliasDeviceIO> IOs { get; private set; }

        /// <summary>
        /// The group model the generator created for this function.
        /// </summary>
        public SafetyApplication SafetyApplication { get; set; }

        public string GroupName { get; set; }
    }
}
