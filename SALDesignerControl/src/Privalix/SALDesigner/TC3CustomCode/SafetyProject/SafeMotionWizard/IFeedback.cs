namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Interface for information on a physically available encoder
    /// </summary>
    public interface IFeedback
    {
        /// <summary>
        /// None means no safe encoder is present.
        /// </summary>
        SafeEncoderType SafeEncoderType {get; set;}
        ushort FeedbackParameterCrc {get; set;}
    }
}
