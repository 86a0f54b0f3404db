/*
 * Adds the EJ1957 variant of the EK1960-based logic and I/O configuration, changing only the
 * online viewer and cloning. A private online view, forwarding its constructor to the EL6910 one,
 * is created per constructor and returned by OnlineViewer. Clone carries the CRC values over and
 * shares the view with the copy.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system config implementation for EJ1957 devices
    /// </summary>
    public class TargetSystemConfigEJ1957 : TargetSystemConfigLogicAndIOEK1960Based
    {
        #region Internal helper classes...

        #region internal class OnlineViewEJ1957 : TargetSystemConfigEL6910.OnlineViewEL6910

        private class OnlineViewEJ1957 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            #region ctor ...

            public OnlineViewEJ1957(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewEJ1957 : TargetSystemConfigEL6910.OnlineViewEL6910

        #endregion Internal helper classes...

        #region ctor...
        /// <summary>
        /// Target system config implementation for EJ1957 devices
        /// </summary>
        /// <param name="fileName">file name of the *.tsc file</param>
        /// <param name="xmlDoc">content of the *.tsc file</param>
        public TargetSystemConfigEJ1957(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // Assigned after the base constructor completes, so the view is null while the base
            // constructor runs.
            mOnlineViewEJ1957 = new OnlineViewEJ1957(mSafetyProjectNode);
        }

        /// <summary>
        /// Target system config implementation for EJ1957 devices
        /// </summary>
        /// <param name="spn">SafetyProjectNode object</param>
        public TargetSystemConfigEJ1957(SafetyProjectNode spn)
            : base(spn)
        {
            // Mirrors the file-based constructor, so the view is set on both paths.
            mOnlineViewEJ1957 = new OnlineViewEJ1957(mSafetyProjectNode);
        }

        #endregion ctor...

        #region public interface...
        public override object Clone()
        {
            // The copy is constructed from the same file path, XML document and project node.
            TargetSystemConfigEJ1957 tSCEJ1957 = new TargetSystemConfigEJ1957(FilePath, XmlDocument, mSafetyProjectNode);
            // The CRC fields and ProjectCrc are copied once construction is done.
            tSCEJ1957.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCEJ1957.ProjectCrc = ProjectCrc;
            tSCEJ1957.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // The copy drops its own new view and shares this instance's view.
            tSCEJ1957.mOnlineViewEJ1957 = mOnlineViewEJ1957;

            return tSCEJ1957;
        }
        #endregion public interface...
        #region internal helper property...
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Returns the EJ1957 view instead of the base viewer.
            get { return mOnlineViewEJ1957; }
        }
        #endregion internal helper property...

        #region Member variables
        OnlineViewEJ1957 mOnlineViewEJ1957 = null;
        #endregion Member variables
    }
}
