/*
 * An OleMenuCommand whose dynamic item matching is decided by a predicate supplied by the caller,
 * plus a subclass for goto-link entries. The shell calls DynamicItemMatch for candidate IDs, and
 * the result is stored in MatchedCommandId.
 */
using System;
using System.ComponentModel.Design;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class DynamicItemMatchingOleMenuCommand : OleMenuCommand
    {
        private Predicate<int> mMatchesIdDynamically;

        /// <summary>
        /// The status handler becomes the BeforeQueryStatus handler and no change handler is
        /// passed.
        /// </summary>
        public DynamicItemMatchingOleMenuCommand(
            EventHandler statusHandler,
            EventHandler invokeHandler,
            CommandID id,
            Predicate<int> matchesIdDynamically)
            : base(invokeHandler, null, statusHandler, id)
        {
            // A null predicate is rejected here so DynamicItemMatch never invokes null.
            if (matchesIdDynamically == null)
                throw new ArgumentNullException("matchesIdDynamically");

            mMatchesIdDynamically = matchesIdDynamically;
        }

        /// <summary>
        /// A match records cmdId in MatchedCommandId; a miss resets it to 0.
        /// </summary>
        public override bool DynamicItemMatch(int cmdId)
        {
            if (mMatchesIdDynamically(cmdId))
            {
                this.MatchedCommandId = cmdId;
                return true;
            }
            else
            {
                this.MatchedCommandId = 0;
                return false;
            }
        }
    }

    /// <summary>
    /// Adds no behavior: matching and handlers come entirely from the constructor arguments.
    /// </summary>
    internal class GotoLinkMenuCommand : DynamicItemMatchingOleMenuCommand
    {
        public GotoLinkMenuCommand(EventHandler statusHandler,
            EventHandler invokeHandler,
            CommandID id,
            Predicate<int> matchesIdDynamically)
            : base(statusHandler, invokeHandler, id,
            matchesIdDynamically)
        {
        }
    }
}
