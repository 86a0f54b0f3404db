/*
 * Menu command that passes its status handler, invoke handler and a predicate to its base; the
 * predicate decides which command IDs the command answers to.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class UsedByMenuCommand : DynamicItemMatchingOleMenuCommand
    {
        public UsedByMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id, Predicate<int> matchesIdDynamically) : base(statusHandler, invokeHandler, id, matchesIdDynamically)
        {

        }
    }
}
