/*
 * Wraps a safety function for a wizard page, adding the channel name and an optional device name.
 * Name, description and selection are read straight from the wrapped function. Selection writes
 * reach it only where the function allows them.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// A safety function of a channel, with the channel (and device) it belongs to; its selection
    /// can be changed where the function allows it.
    /// </summary>
    public class SafetyFunctionViewModel
    {
        public SafetyFunction SafetyFunction { get; private set; }

        public string ChannelName { get; private set; }

        public string DeviceName { get; private set; }

        public string Name { get { return SafetyFunction.Name; } }

        public string Description { get { return SafetyFunction.Description; } }

        public bool IsSelected
        {
            get { return SafetyFunction.IsSelected; }
            // When the function's selection is not changeable, the assignment is ignored and the
            // function keeps its current value.
            set
            {
                if (SafetyFunction.IsSelectedChangeable)
                {
                    SafetyFunction.IsSelected = value;
                }
            }
        }

        public bool IsSelectedChangeable { get { return SafetyFunction.IsSelectedChangeable; } }

        /// <summary>
        /// Leaves DeviceName null, for a function that is shown without a device.
        /// </summary>
        internal SafetyFunctionViewModel(SafetyFunction safetyFunction, string channelName)
            : this(safetyFunction, channelName, null)
        {
        }

        internal SafetyFunctionViewModel(SafetyFunction safetyFunction, string channelName, string deviceName)
        {
            SafetyFunction = safetyFunction;
            ChannelName = channelName;
            DeviceName = deviceName;
        }
    }
}
