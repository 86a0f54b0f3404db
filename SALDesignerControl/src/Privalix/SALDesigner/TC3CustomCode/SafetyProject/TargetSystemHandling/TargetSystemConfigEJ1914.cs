/*
 * Adds the EJ1914 variant of the EK1960-based logic and I/O configuration, replacing only the
 * online viewer. A private online view that only forwards its constructor is created in each
 * constructor body and returned by OnlineViewer. Clone shares that view with the copy and carries
 * over the CRC values.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system config implementation for EJ1914 devices
    /// </summary>
    public class TargetSystemConfigEJ1914 : TargetSystemConfigLogicAndIOEK1960Based
    {
        #region Internal helper classes...

        #region internal class OnlineViewEJ1914 : TargetSystemConfigEL6910.OnlineViewEL6910

        private class OnlineViewEJ1914 : TargetSystemConfigEL6910.OnlineViewEL6910
        {

            #region ctor ...

            public OnlineViewEJ1914(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewEJ1914 : TargetSystemConfigEL6910.OnlineViewEL6910

        #endregion Internal helper classes...

        #region ctor...
        /// <summary>
        /// Target system config implementation for EJ1914 devices
        /// </summary>
        /// <param name="fileName">file name of the *.tsc file</param>
        /// <param name="xmlDoc">content of the *.tsc file</param>
        public TargetSystemConfigEJ1914(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // Created after the base constructor, so OnlineViewer returns null if it is read
            // during base construction.
            mOnlineViewEJ1914 = new OnlineViewEJ1914(mSafetyProjectNode);
        }

        /// <summary>
        /// Target system config implementation for EJ1914 devices
        /// </summary>
        /// <param name="spn">SafetyProjectNode object</param>
        public TargetSystemConfigEJ1914(SafetyProjectNode spn)
            : base(spn)
        {
            // Matches the file-based constructor, so both paths leave the online view set.
            mOnlineViewEJ1914 = new OnlineViewEJ1914(mSafetyProjectNode);
        }

        #endregion ctor...

        #region public interface...
        public override object Clone()
        {
            // The copy is built from the same file path, XML document and project node through the
            // file-based constructor.
            TargetSystemConfigEJ1914 tSCEJ1914 = new TargetSystemConfigEJ1914(FilePath, XmlDocument, mSafetyProjectNode);
            // The CRC fields and ProjectCrc are copied after construction, so the copy starts with
            // this instance's CRC state.
            tSCEJ1914.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCEJ1914.ProjectCrc = ProjectCrc;
            tSCEJ1914.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // Replaces the copy's own online view with this one, so both instances share it.
            tSCEJ1914.mOnlineViewEJ1914= mOnlineViewEJ1914;


            return tSCEJ1914;
        }
        #endregion public interface...

        #region internal helper property...
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Returns the EJ1914 view in place of the base viewer.
            get { return mOnlineViewEJ1914; }
        }
        #endregion internal helper property...

        #region Member variables
        OnlineViewEJ1914 mOnlineViewEJ1914 = null;
        #endregion Member variables
    }
}
