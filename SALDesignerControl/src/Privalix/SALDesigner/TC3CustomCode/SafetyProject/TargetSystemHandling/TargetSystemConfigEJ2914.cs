/*
 * Adds the EJ2914 variant of the EK1960-based logic and I/O configuration, overriding only the
 * online viewer and cloning. Each constructor body creates a private online view that forwards to
 * the EL6910 one, which OnlineViewer returns. Clone transfers the CRC state and shares that view
 * with the copy.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system config implementation for EJ2914 devices
    /// </summary>
    public class TargetSystemConfigEJ2914 : TargetSystemConfigLogicAndIOEK1960Based
    {
        #region Internal helper classes...

        #region internal class OnlineViewEJ2914 : TargetSystemConfigEL6910.OnlineViewEL6910

        private class OnlineViewEJ2914 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            #region ctor ...

            public OnlineViewEJ2914(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewEJ2914 : TargetSystemConfigEL6910.OnlineViewEL6910

        #endregion Internal helper classes...

        #region ctor...
        /// <summary>
        /// Target system config implementation for EJ2914 devices
        /// </summary>
        /// <param name="fileName">file name of the *.tsc file</param>
        /// <param name="xmlDoc">content of the *.tsc file</param>
        public TargetSystemConfigEJ2914(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // Set after the base constructor, so the view is null during base construction.
            mOnlineViewEJ2914 = new OnlineViewEJ2914(mSafetyProjectNode);
        }

        /// <summary>
        /// Target system config implementation for EJ2914 devices
        /// </summary>
        /// <param name="spn">SafetyProjectNode object</param>
        public TargetSystemConfigEJ2914(SafetyProjectNode spn)
            : base(spn)
        {
            // Sets the same view as the file-based constructor does.
            mOnlineViewEJ2914 = new OnlineViewEJ2914(mSafetyProjectNode);
        }

        #endregion ctor...

        #region public interface...
        public override object Clone()
        {
            // Creates the copy through the file-based constructor using this instance's file path,
            // XML document and project node.
            TargetSystemConfigEJ2914 tSCEJ2914 = new TargetSystemConfigEJ2914(FilePath, XmlDocument, mSafetyProjectNode);
            // The online and offline CRC fields and ProjectCrc are copied after construction.
            tSCEJ2914.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCEJ2914.ProjectCrc = ProjectCrc;
            tSCEJ2914.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // The copy's freshly made view is overwritten, so original and copy share one view.
            tSCEJ2914.mOnlineViewEJ2914 = mOnlineViewEJ2914;

            return tSCEJ2914;
        }
        #endregion public interface...
        #region internal helper property...
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Exposes the EJ2914 view in place of the base viewer.
            get { return mOnlineViewEJ2914; }
        }
        #endregion internal helper property...

        #region Member variables
        OnlineViewEJ2914 mOnlineViewEJ2914 = null;
        #endregion Member variables
    }
}
