/*
 * Configures an EJ2918 target system as an EK1960-based logic and I/O configuration whose only
 * addition is its own online view. Both constructors build that view from the project node after
 * the base constructor has run. Clone rebuilds the configuration from the same file path and XML
 * document, copies the three CRC values and shares the online view.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class TargetSystemConfigEJ2918 : TargetSystemConfigLogicAndIOEK1960Based
    {
        /// <summary>
        /// Adds nothing to OnlineViewEL6910 beyond a separate type and passes the project node
        /// through.
        /// </summary>
        class OnlineViewEJ2918 : OnlineViewEL6910
        {
            public OnlineViewEJ2918(SafetyProjectNode spn) : base(spn) { }

        }

        private OnlineViewEJ2918 mOnlineViewEJ2918;
        public override OnlineViewSafetyPLC OnlineViewer { get { return mOnlineViewEJ2918; } }

        public TargetSystemConfigEJ2918(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mOnlineViewEJ2918 = new OnlineViewEJ2918(mSafetyProjectNode);
        }

        public TargetSystemConfigEJ2918(SafetyProjectNode spn) : base(spn)
        {
            mOnlineViewEJ2918 = new OnlineViewEJ2918(mSafetyProjectNode);
        }

        public override object Clone()
        {
            TargetSystemConfigEJ2918 tsc = new TargetSystemConfigEJ2918(FilePath, XmlDocument, mSafetyProjectNode);
            tsc.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC; //Since the mIntOnlineProjectCRC is only determined once when a project is loaded,
                                                                  //this value must also be copied when cloning (when the app enters online state).
            tsc.ProjectCrc = this.ProjectCrc;
            tsc.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;
            // The clone's constructor already made a fresh view; this replaces it, so the original
            // and the clone use one online view instance.
            tsc.mOnlineViewEJ2918 = mOnlineViewEJ2918;

            return tsc;
        }
    }
}
