/*
 * Parent "Used by" entry of the user FB file context menu; it has no action of its own and only
 * sets its caption.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class UserFbFileNodeMenuUsedByCommand : TcSelectionDependingOleMenuCommand
    {
        public UserFbFileNodeMenuUsedByCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.UserFbFileNodeMenuUsedByCmdId)
        {
        }

        #region QueryStatus
        /// <summary>
        /// The caption is set only while the entry is already visible; this method does not change
        /// visibility.
        /// </summary>
        protected override void QueryStatus()
        {
            if (Visible)
            {
                Text = Resources.Command_Text_UsedBy;
            }
        }
        #endregion

        #region Invoke

        protected override void Invoke(EventArgs e)
        {
        }
        #endregion
    }
}
