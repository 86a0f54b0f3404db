using System;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for the EL2912. It only supplies its own online view on top of
    /// the EK1960-based behaviour.
    /// </summary>
    public class TargetSystemConfigEL2912 : TargetSystemConfigLogicAndIOEK1960Based
    {
        OnlineViewEL2912 mOnlineViewEL2912;

        /// <summary>
        /// The OnlineViewer instance specific for EL2912 safety terminal
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer { get { return this.mOnlineViewEL2912; } }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL2912
        /// </summary>
        /// <param name="fileName">Path and name of the file</param>
        /// <param name="xmlDoc">XmlDocument with the file content</param>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL2912(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            this.mOnlineViewEL2912 = new OnlineViewEL2912(this.mSafetyProjectNode);
        }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL2912
        /// </summary>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL2912(SafetyProjectNode spn) : base(spn)
        {
            this.mOnlineViewEL2912 = new OnlineViewEL2912(this.mSafetyProjectNode);
        }

        /// <summary>
        /// Makes a copy of the TargetSystemConfigEL2912
        /// </summary>
        /// <returns>The copy of the object</returns>
        public override object Clone()
        {
            // The copy ends up sharing this instance's online view instead of the one its
            // constructor creates.
            var tscEL2912 = new TargetSystemConfigEL2912(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEL2912.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL2912.ProjectCrc = this.ProjectCrc;
            tscEL2912.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEL2912.mOnlineViewEL2912 = this.mOnlineViewEL2912;

            return tscEL2912;
        }

        #region Embedded classes

        /// <summary>
        /// Contains methods to display the terminal status in online view
        /// </summary>
        class OnlineViewEL2912 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewEL2912(SafetyProjectNode spn) : base(spn)
            { }
        }
        #endregion
    }
}
