using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// provides functionality to
    /// add<br>
    /// new variable as port assignment
    /// </summary>
    internal sealed class AddNewVariableFbPortEditor : FbPortAssignmentEditorBase
    {
        #region construction

        /// <summary>
        /// initializes a new instance of class <see cref="AddNewVariableFbPortEditor"/>
        /// </summary>
        /// <param name="projectNode">project node instance</param>
        public AddNewVariableFbPortEditor(SafetyProjectNode projectNode)
        {
            // The editor needs both the project node and its site, because the site becomes the
            // service provider used for dialogs and the linked undo manager.
            if (null == projectNode)
            {
                throw new ArgumentNullException("projectNode");
            }

            if (null == projectNode.Site)
            {
                throw new ArgumentException(ErrorLists.FbPortAssignmentEditorBase_AddNewVariableFbPortEditor, "projectNode");
            }

            ProjectNode = projectNode;

            // Stored once here, so the undo manager and message boxes always use the site present
            // at construction time.
            ServiceProvider = projectNode.Site;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the project node refeference
        /// </summary>
        public SafetyProjectNode ProjectNode { get; private set; }

        /// <summary>
        /// Gets or sets the service provider for this program
        /// </summary>
        public System.IServiceProvider ServiceProvider { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// determines whether editing of the port assignment <paramref name="port"/> is possible
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        /// <returns>
        /// true in case editing the port assignment is possible
        /// false otherwise
        /// </returns>
        public override bool CanEdit(FunctionBlockPort port)
        {
            if (!IsTransactionPossible(port))
            {
                return false;
            }

            // Only input and output ports can take a variable; any other port kind is rejected
            // even when a transaction is possible.
            if (!(port is InPort) && !(port is OutPort))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// performs editing of the port assignment <paramref name="port"/>
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        public override void Edit(FunctionBlockPort port)
        {
            // create a dialog for entering the name of the new variable
            if (CanEdit(port))
            {
                SafetyApplication portSafetyApplication = port.SafetyApplication;

                // The proposed auto name seeds the dialog and is replaced by whatever the user
                // last typed, so a rejected entry is shown again for correction.
                string autoVarName = portSafetyApplication.CreateAutoVarName();
                DialogResult dialogResult = DialogResult.OK;

                // loop until the user cancels entering information or information is valid
                IVariableContainer targetedVariableContainer = null;
                string newVariableName = null;
                // Keeps reopening the dialog after each rejected entry; the loop ends only on
                // cancel or on a name that passes every check.
                while (DialogResult.OK == dialogResult)
                {
                    dialogResult = NewVariableNameDialog.ShowModal(ref autoVarName);

                    // if user didn't cancel the dialog check whether information is valid
                    if (DialogResult.OK == dialogResult)
                    {
                        // trim white space characters
                        autoVarName = (null != autoVarName) ? autoVarName.Trim() : string.Empty;

                        // Reset before each check so an earlier rejected attempt can never leave a
                        // stale container or name behind.
                        targetedVariableContainer = null;
                        newVariableName = null;

                        // check entered name
                        bool isValid;
                        // On every failure this shows its own error box, so the loop only needs
                        // the isValid flag.
                        CheckEnteredVariableName(port, autoVarName, out targetedVariableContainer, out newVariableName, out isValid);

                        // break when valid
                        if (isValid)
                        {
                            break;
                        }
                    }
                }

                // in case the user has selected to create the variable, create it and apply the assignment
                if ((DialogResult.OK == dialogResult) && (null != targetedVariableContainer) && !string.IsNullOrWhiteSpace(newVariableName))
                {
                    string transactionName = Resources.TransactionName_AddedNewVariable;

                    // A global variable list may have to be opened in an editor before it can be
                    // changed; a null result means it couldn't be opened and nothing is created.
                    targetedVariableContainer = OpenVariableContainer(autoVarName, targetedVariableContainer);
                    if (null == targetedVariableContainer)
                    {
                        return;
                    }

                    // get interface to linked undo manager
                    IVsLinkedUndoTransactionManager undoManager = ServiceProvider.GetService(typeof(SVsLinkedUndoTransactionManager)) as IVsLinkedUndoTransactionManager;
                    if (null != undoManager)
                    {
                        // The linked undo groups the model change with changes in other open
                        // documents, such as a global variable list, so one undo reverts both.
                        undoManager.OpenLinkedUndo((uint)LinkedTransactionFlags.mdtStrict, transactionName);
                    }

                    // Any exception aborts the linked undo and is swallowed, so a failed creation
                    // leaves no half-recorded undo unit and shows no error.
                    try
                    {
                        // start transaction
                        using (Transaction tx = (portSafetyApplication as ModelElement).Store.TransactionManager.BeginTransaction(transactionName))
                        {
                            // Creating the variable and adding the port usage share one
                            // transaction; if either throws, the transaction is disposed without
                            // commit and both roll back.
                            IVariable createdVariable = targetedVariableContainer.AddNewVariable();
                            createdVariable.Name = newVariableName;

                            VarUsagesHelper.Add(UsageTargetSpecifierHelper.GetTargetedUsages(createdVariable, port), port, ProjectNode);

                            tx.Commit();
                        }

                        // commit linked undo
                        if (null != undoManager)
                        {
                            // Closed only after the model transaction commits, so the undo unit
                            // holds only completed changes.
                            undoManager.CloseLinkedUndo();
                        }
                    }
                    catch (Exception)
                    {
                        // rollback linked undo
                        if (null != undoManager)
                        {
                            undoManager.AbortLinkedUndo();
                        }
                    }

                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// check the entered variable name <paramref name="enteredNewVariableName"/>
        /// </summary>
        /// <param name="port">port</param>
        /// <param name="enteredNewVariableName">entered variable name<br>may be null or empty</param>
        /// <param name="isValid">outputs the status whether entered name was valid or not; out</param>
        /// <param name="newVariableName">new variable name; out</param>
        /// <param name="targetedVariableContainer">container of the newly created variable (SafetyApplication or GlobalVariableList); out</param>
        private void CheckEnteredVariableName(FunctionBlockPort port, string enteredNewVariableName, out IVariableContainer targetedVariableContainer, out string newVariableName, out bool isValid)
        {
            // All outputs start as failure values, so every early return reports invalid with no
            // target.
            newVariableName = null;
            targetedVariableContainer = null;
            isValid = false;

            // check entered name
            if (string.IsNullOrWhiteSpace(enteredNewVariableName))
            {
                string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameEmpty;
                ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                return;
            }
            else if (enteredNewVariableName.Contains(';'))
            {
                string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameContainsVariableSeparator;
                ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                return;
            }

            // The name is split on dots and reversed so index 0 is always the variable name and
            // index 1 the list name; for example "Gvl1.Var" becomes ["Var", "Gvl1"].
            string[] enteredNewVariableNameSplits = enteredNewVariableName.Split(new[] { '.' });
            enteredNewVariableNameSplits = enteredNewVariableNameSplits.AsEnumerable().Reverse().ToArray();

            IVariableContainer resolvedVariableContainer = null;
            switch (enteredNewVariableNameSplits.Length)
            {
                // A plain name with no dot creates a local variable in the port's own safety
                // application.
                case 1:
                    resolvedVariableContainer = port.SafetyApplication;
                    break;
                case 2:
                    string targetedGlobalVariableListName = enteredNewVariableNameSplits[1];
                    // Qualified names with a list prefix are accepted only in files with the SAL
                    // extension; other files get an error.
                    if (!port.SafetyApplication.IsFileExtensionSalCallback())
                    {
                        string errorMessage = Resources.AddNewVariableFbPortEditor_Error_UseOfGlobalVariableInUserFBDefinition;
                        ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                        return;
                    }

                    // Rejects input such as ".Var", where the list part before the dot is empty.
                    if (string.IsNullOrWhiteSpace(targetedGlobalVariableListName))
                    {
                        string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameSpecifiesUnnamedGvl;
                        ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                        return;
                    }

                    // Without a global variables directory no list can resolve, so the lookup
                    // falls through to the not-existing error below.
                    if (null != ProjectNode.GlobalVariablesDirectory)
                    {
                        IGlobalVariableReferenceResolver globalVariableReferenceResolver = new GlobalVariableReferenceResolver(ProjectNode);
                        IEnumerable<IVariableContainer> targetedVariableContainers = globalVariableReferenceResolver.Resolve<IVariableContainer>(targetedGlobalVariableListName);
                        int numberOfTargetedVariableContainers = targetedVariableContainers.Count();
                        // The list name has to match exactly one list; zero matches gives the
                        // not-existing error and several give an ambiguity error.
                        if (1 == numberOfTargetedVariableContainers)
                        {
                            resolvedVariableContainer = targetedVariableContainers.First();
                        }
                        else if (1 < numberOfTargetedVariableContainers)
                        {
                            string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameSpecifiesMultipleGvls;
                            ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                            return;
                        }
                    }
                    if (null == resolvedVariableContainer)
                    {
                        string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameSpecifiesNotExistingGvl;
                        ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                        return;
                    }
                    break;
                // Two or more dots, such as "A.B.C", are rejected.
                default:
                    {
                        string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameContainsMultipleGvlSeparators;
                        ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                        return;
                    }
            }
            string resolvedVariableName = enteredNewVariableNameSplits[0];

            // Catches a trailing dot such as "Gvl1.", which leaves the variable part empty.
            if (string.IsNullOrWhiteSpace(resolvedVariableName))
            {
                string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameEmpty;
                ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                return;

            }
            else if (resolvedVariableContainer.Variables.Any(v => v.Name == enteredNewVariableNameSplits[0]))
            {
                string errorMessage = Resources.AddNewVariableFbPortEditor_Error_EnteredNameAlreadyExists;
                ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                return;
            }

            // a valid name has been entered
            newVariableName = resolvedVariableName;
            targetedVariableContainer = resolvedVariableContainer;
            isValid = (null != targetedVariableContainer) && !string.IsNullOrWhiteSpace(newVariableName);
        }

        /// <summary>
        /// opens a given variable container for editing
        /// </summary>
        /// <param name="enteredNewVariableName">entered variable name<br>may be null or empty</param>
        /// <param name="targetedVariableContainer">target variable container</param>
        /// <returns>variable container after opening in case of success, null otherwise</returns>
        private IVariableContainer OpenVariableContainer(string enteredNewVariableName, IVariableContainer targetedVariableContainer)
        {
            // A safety application is returned unchanged because it is already the model the port
            // belongs to; a null container is passed straight through.
            if (null != targetedVariableContainer)
            {
                if (targetedVariableContainer is SafetyApplication)
                {
                    return targetedVariableContainer as SafetyApplication;
                }
                else if (targetedVariableContainer is GlobalVariableList)
                {
                    IGlobalVariableReferenceResolver globalVariableReferenceResolver = new GlobalVariableReferenceResolver(ProjectNode);
                    // Open may return a different instance from the one resolved, so the caller
                    // must use the returned container.
                    targetedVariableContainer = globalVariableReferenceResolver.Open<IVariableContainer>(targetedVariableContainer);
                    if (null == targetedVariableContainer)
                    {
                        string errorMessage = Resources.AddNewVariableFbPortEditor_Error_OpenGvlFailed;
                        ShowErrorMessageBox(enteredNewVariableName, errorMessage);
                    }
                    return targetedVariableContainer;
                }
                else
                {
                    // unknown type
                    return null;
                }
            }

            return targetedVariableContainer;
        }	// private IVariableContainer OpenVariableContainer(...)

        /// <summary>
        /// shows a message box
        /// </summary>
        /// <param name="enteredNewVariableName">entered variable name<br>may be null or empty</param>
        /// <param name="message">message string</param>
        private void ShowErrorMessageBox(string enteredNewVariableName, string message)
        {
            // show modal (hand) message box that is scrollable and offers OK button only
            bool isScrollable = true;
            // The entered name is passed as the caption, so the user sees which input was
            // rejected.
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;
            ScrollableMessageDialog.ShowModal(ServiceProvider, message, enteredNewVariableName, isScrollable, buttons, icon);
        }   // private void ShowErrorMessageBox(...)

        #endregion
    }   // internal sealed class AddNewVariableFbPortEditor : FbPortAssignmentEditorBase
}
