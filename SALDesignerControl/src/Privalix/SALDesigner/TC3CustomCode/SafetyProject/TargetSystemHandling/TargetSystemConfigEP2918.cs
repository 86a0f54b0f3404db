/*
 * Configures a safety target on the EK1960-based logic and IO base, adding only its own online
 * view. That view is an EL6910 view with no extra behaviour. Each constructor creates the view
 * from the project node field.
 */
using System.Xml;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class TargetSystemConfigEP2918 : TargetSystemConfigLogicAndIOEK1960Based
    {
        private OnlineViewEP2918 mOnlineViewEP2918;

        #region Metadata-Collection

        public override OnlineViewSafetyPLC OnlineViewer
        {
            get { return mOnlineViewEP2918; }
        }

        #endregion

        #region Constructors
        public TargetSystemConfigEP2918(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            this.mOnlineViewEP2918 = new OnlineViewEP2918(this.mSafetyProjectNode);
        }

        public TargetSystemConfigEP2918(SafetyProjectNode spn)
            : base(spn)
        {
            this.mOnlineViewEP2918 = new OnlineViewEP2918(this.mSafetyProjectNode);
        }
        #endregion

        #region Override MemberwiseClone

        public override object Clone()
        {
            // Building the clone through the file constructor gives it the same path, XML document
            // and project node as this instance.
            TargetSystemConfigEP2918 newTSC = new TargetSystemConfigEP2918(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);

            newTSC.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            newTSC.ProjectCrc = this.ProjectCrc;
            newTSC.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;
            // Replaces the view the constructor made with this instance's view, so the clone and
            // the original share one online view.
            newTSC.mOnlineViewEP2918 = this.mOnlineViewEP2918;
            return newTSC;
        }
        #endregion

        private class OnlineViewEP2918 : OnlineViewEL6910
        {
            public OnlineViewEP2918(SafetyProjectNode spn)
                : base(spn)
            { }
        }
    }

}
