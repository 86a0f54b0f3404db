/*
 * Adds the EJ1918 variant of the EK1960-based logic and I/O configuration, overriding only the
 * online viewer and cloning. Each constructor creates a private online view that forwards to the
 * EL6910 one, and OnlineViewer returns it. Clone copies the CRC state and shares this view with
 * the copy.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system config implementation for EJ1918 devices
    /// </summary>
    public class TargetSystemConfigEJ1918 : TargetSystemConfigLogicAndIOEK1960Based
    {
        #region Internal helper classes...

        #region internal class OnlineViewEJ1918 : TargetSystemConfigEL6910.OnlineViewEL6910

        private class OnlineViewEJ1918 : TargetSystemConfigEL6910.OnlineViewEL6910
        {

            #region ctor ...

            public OnlineViewEJ1918(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewEJ1918 : TargetSystemConfigEL6910.OnlineViewEL6910

        #endregion Internal helper classes...

        #region ctor...
        /// <summary>
        /// Target system config implementation for EJ1918 devices
        /// </summary>
        /// <param name="fileName">file name of the *.tsc file</param>
        /// <param name="xmlDoc">content of the *.tsc file</param>
        public TargetSystemConfigEJ1918(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // Runs after the base constructor, so the view is null while base construction is in
            // progress.
            mOnlineViewEJ1918 = new OnlineViewEJ1918(mSafetyProjectNode);
        }

        /// <summary>
        /// Target system config implementation for EJ1918 devices
        /// </summary> 
        /// <param name="spn">SafetyProjectNode object</param>
        public TargetSystemConfigEJ1918(SafetyProjectNode spn)
            : base(spn)
        {
            // Sets up the same view as the file-based constructor.
            mOnlineViewEJ1918 = new OnlineViewEJ1918(mSafetyProjectNode);
        }

        #endregion ctor...

        #region public interface...
        public override object Clone()
        {
            // Builds the copy through the file-based constructor with the same file path, XML
            // document and project node.
            TargetSystemConfigEJ1918 tSCEJ1918 = new TargetSystemConfigEJ1918(FilePath, XmlDocument, mSafetyProjectNode);
            // The online and offline CRC fields and ProjectCrc are transferred after the copy is
            // constructed.
            tSCEJ1918.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCEJ1918.ProjectCrc = ProjectCrc;
            tSCEJ1918.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // The view created by the copy's constructor is replaced by this instance's, so both
            // share one view.
            tSCEJ1918.mOnlineViewEJ1918 = mOnlineViewEJ1918;

            return tSCEJ1918;
        }
        #endregion public interface...

        #region internal helper property...
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Overrides the base viewer with the EJ1918 view.
            get { return mOnlineViewEJ1918; }
        }
        #endregion internal helper property...

        #region Member variables
        OnlineViewEJ1918 mOnlineViewEJ1918 = null;
        #endregion Member variables
    }
}
