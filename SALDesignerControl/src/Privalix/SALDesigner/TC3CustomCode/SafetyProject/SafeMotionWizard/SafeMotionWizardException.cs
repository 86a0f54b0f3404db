using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Raised by the safe motion project generators when a folder or file of the generated
    /// project cannot be created; the wizard reports its message.
    /// </summary>
    [Serializable]
    public class SafeMotionWizardException : Exception
    {
        public SafeMotionWizardException(string message)
            : base(message)
        {
        }

        public SafeMotionWizardException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
