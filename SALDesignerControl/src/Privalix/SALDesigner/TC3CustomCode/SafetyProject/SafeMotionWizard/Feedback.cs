/*
 * Plain settable holder for IFeedback, pairing a safe encoder type with a 16-bit CRC value for the
 * feedback parameters.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal class Feedback : IFeedback
    {
        #region constructor

        public Feedback()
        {
        }

        #endregion

        public SafeEncoderType SafeEncoderType { get; set; }
        public UInt16 FeedbackParameterCrc { get; set; }
    }
}
