/*
 * Wraps one IFeedback as a selectable end of the feedback tree. Crc and Type read and write the
 * wrapped feedback directly, and each setter raises its change only when the value differs. Once
 * this leaf is selected, the channel holds the same feedback object, so edits made here also show
 * in the channel.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// A feedback option of a channel: the encoder type and the feedback parameter CRC of the
    /// feedback it stands for; the CRC can be edited where an edit command is given.
    /// </summary>
    class FeedbackSelectionLeafVm : IFeedbackSelectionLeafVm, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts visible; this class never hides it, only callers of the public setter do.
        /// </summary>
        private bool mIsVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public IFeedback Feedback { get; private set; }

        public string SelectionName { get; set; }

        public string Header { get; set; }

        public string Description { get; set; }

        public string SharedSizeGroup { get; set; }

        /// <summary>
        /// Stays null unless a caller sets it.
        /// </summary>
        public ICommand CrcEditCmd { get; set; }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set
            {
                if (value != mIsVisible)
                {
                    mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public ushort Crc
        {
            // The CRC is a 16-bit value, 0 to 65535, stored only in the feedback and never in this
            // view model.
            get { return Feedback.FeedbackParameterCrc; }
            set
            {
                if (value != Feedback.FeedbackParameterCrc)
                {
                    Feedback.FeedbackParameterCrc = value;
                    OnPropertyChanged("Crc");
                }
            }
        }

        public SafeEncoderType Type
        {
            get { return Feedback.SafeEncoderType; }
            set
            {
                if (value != Feedback.SafeEncoderType)
                {
                    Feedback.SafeEncoderType = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public FeedbackSelectionLeafVm(IFeedback feedback)
        {
            // The feedback is stored as given and never replaced, so Crc and Type always refer to
            // it.
            Feedback = feedback;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
