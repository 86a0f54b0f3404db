/*
 * Wires the standard Cut, Copy and Paste commands into the designer and hands their work to the
 * clipboard logic inherited from ClipboardCommandSet. For each command, a DynamicStatusMenuCommand
 * pairs a status callback, which hands the command on so the base can set its state, with an
 * invoke callback that calls the matching base operation.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Shell;
    using Microsoft.VisualStudio.Project;
    using DslModeling = global::Microsoft.VisualStudio.Modeling;
    using DslDiagrams = global::Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Base class for the SafetyApplicationLanguage's <see cref="CommandSet"/> implementation that forwards clipboard commands.
    /// </summary>
    internal abstract class SafetyApplicationLanguageClipboardCommandSetBase : ClipboardCommandSet {
        #region Constructor
        #region Base overrides
        /// <summary>
        /// Constructor for the SafetyApplicationLanguage <see cref="CommandSet"/>.
        /// </summary>
        /// <param name="serviceProvider">Value for <see cref="CommandSet.ServiceProvider"/> property.</param>
        protected SafetyApplicationLanguageClipboardCommandSetBase(IServiceProvider serviceProvider)
            : base(serviceProvider) {
        }
        #endregion
        #endregion

        /// <summary>
        /// Registers the command set menu items.
        /// </summary>
        protected override IList<MenuCommand> GetMenuCommands() {
            // The list starts empty with room for exactly the three commands below, so this method
            // registers only cut, copy and paste.
            List<MenuCommand> commands = new List<MenuCommand>(3);

            MenuCommand command =
                new DynamicStatusMenuCommand(this.OnStatusCut, this.OnMenuCut, StandardCommands.Cut);
            commands.Add(command);

            command =
                new DynamicStatusMenuCommand(this.OnStatusCopy, this.OnMenuCopy, StandardCommands.Copy);
            commands.Add(command);

            command =
                new DynamicStatusMenuCommand(this.OnStatusPaste, this.OnMenuPaste, StandardCommands.Paste);
            commands.Add(command);

            return commands;
        }

        /// <summary>
        /// The shell passes the command itself as sender when it asks for status, so forwarding it
        /// lets the base set Enabled and Visible on that same object.
        /// </summary>
        private void OnStatusCut(object sender, EventArgs args) {
            MenuCommand command = sender as MenuCommand;
            this.ProcessOnStatusCutCommand(command);
        }

        private void OnStatusCopy(object sender, EventArgs args) {
            MenuCommand command = sender as MenuCommand;
            this.ProcessOnStatusCopyCommand(command);
        }

        private void OnStatusPaste(object sender, EventArgs args) {
            MenuCommand command = sender as MenuCommand;
            this.ProcessOnStatusPasteCommand(command);
        }

        /// <summary>
        /// Invoke callbacks ignore sender and args, because the base cut, copy and paste operations
        /// take no arguments.
        /// </summary>
        private void OnMenuCut(object sender, EventArgs args) {
            this.ProcessOnMenuCutCommand();
        }

        private void OnMenuCopy(object sender, EventArgs args) {
            this.ProcessOnMenuCopyCommand();
        }

        private void OnMenuPaste(object sender, EventArgs args) {
            this.ProcessOnMenuPasteCommand();
        }
    }
}
