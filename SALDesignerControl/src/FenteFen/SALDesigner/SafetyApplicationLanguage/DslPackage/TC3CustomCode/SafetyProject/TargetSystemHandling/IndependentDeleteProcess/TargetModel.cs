using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    /// <summary>
    /// One safety logic listed on a delete or safe address page: its target configuration (and the
    /// project it belongs to, where there is one) and whether the user confirmed its serial number.
    /// </summary>
    public class TargetModel : INotifyPropertyChanged
    {
        private bool mCheckSerialNumber;

        public TargetModel(TargetSystemConfigHSafetyPLC targetSystemConfig)
        {
            TargetSystemConfig = targetSystemConfig;
        }

        public TargetModel(SafetyProjectNode safetyProjectNode, TargetSystemConfigHSafetyPLC targetSystemConfig)
            : this(targetSystemConfig)
        {
            SafetyProjectNode = safetyProjectNode;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        public TargetSystemConfigHSafetyPLC TargetSystemConfig { get; private set; }

        /// <summary>
        /// True once the user confirmed the serial number of this target.
        /// </summary>
        public bool CheckSerialNumber
        {
            get { return mCheckSerialNumber; }
            set
            {
                if (mCheckSerialNumber != value)
                {
                    mCheckSerialNumber = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("CheckSerialNumber"));
                    }
                }
            }
        }
    }
}
