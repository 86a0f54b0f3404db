/*
 * Shows and enables a menu command only while the active document window holds an editor made by
 * one of a given set of editor factories. Before each status query the shell calls the static
 * handler, which asks the selection monitor for the current document frame, reads that frame's
 * editor type and looks it up in the stored ids. A missing service, a failed call or a result that
 * is not a window frame counts as out of context, and the command is then hidden and disabled.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    using System;
    using System.ComponentModel.Design;
    using System.Linq;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// A menu command that is shown and enabled only while the active document window is an
    /// editor made by one of the given editor factories.
    /// </summary>
    internal class CommandContextBoundMenuCommand : OleMenuCommand
    {
        private readonly IServiceProvider mServiceProvider;
        private readonly Guid[] mEditorFactoryIds;

        /// <summary>
        /// The null change handler leaves only the invoke and before-query-status callbacks wired;
        /// a null id array becomes empty, so every lookup misses and the command stays hidden.
        /// </summary>
        public CommandContextBoundMenuCommand(IServiceProvider serviceProvider, EventHandler invokeHandler, CommandID id, Guid[] editorFactoryIds)
            : base(invokeHandler, null, OnBeforeQueryStatus, id)
        {
            mServiceProvider = serviceProvider;
            mEditorFactoryIds = editorFactoryIds ?? new Guid[0];
        }

        /// <summary>
        /// Static so it can be handed to the base constructor; the sender is the command itself, so
        /// this one handler serves every instance.
        /// </summary>
        private static void OnBeforeQueryStatus(object sender, EventArgs e)
        {
            CommandContextBoundMenuCommand command = (CommandContextBoundMenuCommand)sender;
            bool isInContext = command.IsActiveEditorInContext();
            command.Visible = isInContext;
            command.Enabled = isInContext;
        }

        /// <summary>
        /// True when the active document frame's editor type is one of the editor factories.
        /// </summary>
        private bool IsActiveEditorInContext()
        {
            IVsMonitorSelection monitorSelection = mServiceProvider == null ? null : mServiceProvider.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
            if (monitorSelection == null)
            {
                return false;
            }

            object frameObject;
            if (ErrorHandler.Failed(monitorSelection.GetCurrentElementValue((uint)VSConstants.VSSELELEMID.SEID_DocumentFrame, out frameObject)))
            {
                return false;
            }

            IVsWindowFrame frame = frameObject as IVsWindowFrame;
            Guid editorType;
            if (frame == null || ErrorHandler.Failed(frame.GetGuidProperty((int)__VSFPROPID.VSFPROPID_guidEditorType, out editorType)))
            {
                return false;
            }

            return mEditorFactoryIds.Contains(editorType);
        }
    }
}
