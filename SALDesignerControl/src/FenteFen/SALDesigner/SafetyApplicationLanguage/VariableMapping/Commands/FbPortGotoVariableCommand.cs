/*
 * Implements a command that jumps from a function block port to the port's shape on a diagram. A
 * caller first calls Init with the port and an alias device directory, and the package is reached
 * through that directory's safety project node. CanExecute requires a live port in an idle store,
 * a package with a locator, and an existing port shape. Execute hands that shape to the package
 * locator for the primary logical view.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    class FbPortGotoVariableCommand : CommandBase<FunctionBlockPort>
    {
        #region Public Properties

        /// <summary>
        /// Gets the function block port.
        /// </summary>
        /// <value>The function block port.</value>
        public FunctionBlockPort FunctionBlockPort
        {
            get { return this.Object; }
        }
        private SafetyApplicationLanguagePackage Package
        {
            get
            {                
                // Stays null when Init supplied no directory, when the directory has no project
                // node, or when the node's package is not a SafetyApplicationLanguagePackage;
                // CanExecute treats that null as not executable.
                SafetyApplicationLanguagePackage package = null;
                if ((this.AliasDeviceDirectory != null) &&
                    (this.AliasDeviceDirectory.SafetyProjectNode != null))
                {
                    package = this.AliasDeviceDirectory.SafetyProjectNode.Package as SafetyApplicationLanguagePackage;
                }
                return package;
            }
        }

        public override string HeaderName
        {
            get
            {
                string cmdText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Goto;
                    if (this.FunctionBlockPort != null)
                    {
                        cmdText = string.Format("{0} {1}", cmdText, this.FunctionBlockPort.LocalReferenceLinkPath);
                    }

                // Doubles every underscore, so a path A_B becomes A__B. In WPF access-key text a
                // single underscore marks the access key, while a doubled one displays as a
                // literal underscore.
                cmdText = cmdText.Replace("_", "__");
                return cmdText;
            }
        }
        #endregion

        #region ICommand members

        /// <summary>
        /// Determines whether the specified parameter can be executed.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute(object parameter)
        {
            // The store must not be serializing, undoing, redoing, rolling back or inside an open
            // transaction, so navigation is not offered while the model is changing.
            return this.FunctionBlockPort != null &&
                this.FunctionBlockPort.Store != null &&
                !this.FunctionBlockPort.IsDeleted &&
                !this.FunctionBlockPort.IsDeleting &&
                this.FunctionBlockPort.Store != null &&
                !this.FunctionBlockPort.Store.InSerializationTransaction &&
                !this.FunctionBlockPort.Store.InUndoRedoOrRollback &&
                !this.FunctionBlockPort.Store.TransactionActive &&
                Package != null &&
                Package.Locator != null &&
                this.GetGotoShape(this.FunctionBlockPort) != null;
                
        }

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void Execute(object parameter)
        {
            Guid logicalView = Microsoft.VisualStudio.VSConstants.LOGVIEWID_Primary;
            FunctionBlockPortShape shape = this.GetGotoShape(this.FunctionBlockPort);
            Package.Locator.NavigateTo(logicalView, shape);
        }

        #endregion

        private FunctionBlockPortShape GetGotoShape(FunctionBlockPort port)
        {
            FunctionBlockPortShape fbShape = null;
            if (port != null)
            {
                // Takes the first FunctionBlockPortShape among the port's presentation elements
                // and ignores other shape types; a port with no such shape yields null, which also
                // disables the command.
                fbShape = PresentationViewsSubject.GetPresentation(port).OfType<FunctionBlockPortShape>().FirstOrDefault();
            }
            return fbShape;
        }
    }
}
