using System;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for the EP1918 box. It only supplies its own online view on top
    /// of the EK1960-based behaviour.
    /// </summary>
    public class TargetSystemConfigEP1918 : TargetSystemConfigLogicAndIOEK1960Based
    {
        OnlineViewEP1918 mOnlineViewEP1918;

        /// <summary>
        /// The OnlineViewer instance specific for EP1918 safety box
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer => mOnlineViewEP1918;

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEP1918
        /// </summary>
        /// <param name="fileName">Path and name of the file</param>
        /// <param name="xmlDoc">XmlDocument with the file content</param>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEP1918(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mOnlineViewEP1918 = new OnlineViewEP1918(mSafetyProjectNode);
        }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEP1918
        /// </summary>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEP1918(SafetyProjectNode spn) : base(spn)
        {
            mOnlineViewEP1918 = new OnlineViewEP1918(mSafetyProjectNode);
        }

        /// <summary>
        /// Makes a copy of the TargetSystemConfigEP1918
        /// </summary>
        /// <returns>The copy of the object</returns>
        public override object Clone()
        {
            // The copy shares this instance's online view, because the viewer created by the
            // constructor is replaced.
            var tscEP1918 = new TargetSystemConfigEP1918(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEP1918.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEP1918.ProjectCrc = this.ProjectCrc;
            tscEP1918.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEP1918.mOnlineViewEP1918 = this.mOnlineViewEP1918;

            return tscEP1918;
        }

        #region Embedded classes

        /// <summary>
        /// Contains methods to display the terminal status in online view
        /// </summary>
        class OnlineViewEP1918 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewEP1918(SafetyProjectNode spn) : base(spn)
            { }
        }
        #endregion
    }
}
