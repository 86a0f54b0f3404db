using System;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for the EL1957. It only supplies its own online view and uses
    /// the EK1960-based behaviour for everything else.
    /// </summary>
    public class TargetSystemConfigEL1957 : TargetSystemConfigLogicAndIOEK1960Based
    {
        OnlineViewEL1957 mOnlineViewEL1957;

        /// <summary>
        /// The OnlineViewer instance specific for EL1957 safety terminal
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer => mOnlineViewEL1957;

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL1957
        /// </summary>
        /// <param name="fileName">Path and name of the file</param>
        /// <param name="xmlDoc">XmlDocument with the file content</param>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL1957(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mOnlineViewEL1957 = new OnlineViewEL1957(mSafetyProjectNode);
        }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL1957
        /// </summary>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL1957(SafetyProjectNode spn) : base(spn)
        {
            mOnlineViewEL1957 = new OnlineViewEL1957(mSafetyProjectNode);
        }

        /// <summary>
        /// Makes a copy of the TargetSystemConfigEL1957
        /// </summary>
        /// <returns>The copy of the object</returns>
        public override object Clone()
        {
            // The constructor creates a fresh viewer, but it is replaced by this instance's
            // viewer, so the clone and the original share one online view.
            var tscEL1957 = new TargetSystemConfigEL1957(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEL1957.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL1957.ProjectCrc = this.ProjectCrc;
            tscEL1957.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEL1957.mOnlineViewEL1957 = this.mOnlineViewEL1957;

            return tscEL1957;
        }

        #region Embedded classes

        /// <summary>
        /// Contains methods to display the terminal status in online view
        /// </summary>
        class OnlineViewEL1957 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewEL1957(SafetyProjectNode spn) : base(spn)
            { }
        }
        #endregion
    }
}
