using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    /// <summary>
    /// Class: GlobalVariableErrorTask
    /// </summary>
    public class GlobalVariableErrorTask : GlobalVariableListErrorTask
    {
        #region Properties public

        /// <summary>
        /// Property GlobalVariableIds
        /// </summary>
        public IEnumerable<Guid> GlobalVariableIds
        {
            get { return this.mGlobalVariableIds; }
        }

        #endregion //Properties

        #region Fields private

        /// <summary>
        /// Field mGlobalVariableIds
        /// </summary>
        private List<Guid> mGlobalVariableIds;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Constructor: GlobalVariableErrorTask
        /// </summary>
        /// <param name="text">Error List Text: Short (describes the error)</param>
        /// <param name="category">Error List Category: Error vs Warning</param>
        /// <param name="subCategory">Error List Sub Category: Wee Attention or Blocking</param>
        /// <param name="safetyFileNode">The file to which the GlobalVariable belongs.</param>
        /// <param name="variable">The variable which caused the error</param>
        /// <param name="additionalObjects">additional objects which will be used to evaluate the GVL variables. Supported Types are: GlobalVariable, GlobalVariableUsages, GlobalVariableUsage </param>
        public GlobalVariableErrorTask(
            string text,
            TaskErrorCategory category,
            string subCategory,
            SafetyFileNode safetyFileNode,
            GlobalVariable variable,
            params object[] additionalObjects)
            : base(text, category, subCategory, safetyFileNode)
        {
            // The variable is required because its Id becomes the first navigation target.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Ids are computed once at construction; later changes to the variable or the extra
            // objects do not update them.
            this.mGlobalVariableIds = this.GetIds(variable, additionalObjects);
        }

        #endregion //Constructors

        #region Methods public

        /// <summary>
        /// <see cref="Utilities.VSVersionSpecific.ErrorListHandling.GeneralErrorTask.NavigateToElement"/>
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            try
            {
                // Some checks
                if (this.SafetyFileNode == null)
                {
                    return;
                }

                if (this.SafetyProjectNode == null)
                {
                    return;
                }

                if (this.SafetyProjectNode.GlobalVariablesDirectory == null)
                {
                    return;
                }

                // A null or empty id list means there is nothing to select, so the editor is not
                // even opened.
                if (this.mGlobalVariableIds == null)
                {
                    return;
                }

                if (!this.mGlobalVariableIds.Any())
                {
                    return;
                }

                // Open the GVL as DocData-Editor
                GlobalVariableListDocData docData = this.OpenDocDataEditor();

                if (docData == null)
                {
                    // Do not proceed here as this is a severe issue the user can not fix by himself
                    return;
                }

                // Get the DocView to jump to the variable.
                GlobalVariableListDocView docView = docData.DocViews.OfType<GlobalVariableListDocView>().FirstOrDefault();

                // When the editor has no view of the expected type, the file stays open without a
                // jump.
                if (docView != null)
                {
                    // Get list of GlobalVariables
                    var variables = this.GetVariables(this.mGlobalVariableIds);

                    //This will jump to the right variable in the XML Text Editor
                    docView.NavigateTo(variables);
                }
             }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine("Could not navigate to GlobalVariable(s)");
                if (exception != null)
                {
                    System.Diagnostics.Trace.WriteLineIf(!String.IsNullOrWhiteSpace(exception.Message), exception.Message);
                    System.Diagnostics.Trace.WriteLineIf(!String.IsNullOrWhiteSpace(exception.StackTrace), exception.StackTrace);
                }
            }
        }

        /// <summary>
        /// <see cref="ErrorTask.IsSameAs"/>
        /// </summary>
        public override bool IsSameAs(ErrorTask other)
        {
            // Base equality is checked first; the id comparison only refines tasks that already
            // match there.
            if (!base.IsSameAs(other))
            {
                return false;
            }

            GlobalVariableErrorTask otherGVErrorTask = other as GlobalVariableErrorTask;

            // A task of another type never matches, even when text and file are equal.
            if (otherGVErrorTask == null)
            {
                // The other task must be a GlobalVariableErrorTask, otherwise this error cannot be checked properly
                return false;
            }

            if (this.GlobalVariableIds == null && otherGVErrorTask.GlobalVariableIds == null)
            {
                // Both lists are NULL
                return true;
            }

            // Exactly one null list means different targets.
            if (this.GlobalVariableIds == null && otherGVErrorTask.GlobalVariableIds != null ||
                this.GlobalVariableIds != null && otherGVErrorTask.GlobalVariableIds == null)
            {
                // One list is NULL
                return false;
            }

            // Comparing counts first avoids sorting when the lists cannot match.
            if (this.GlobalVariableIds.Count() != otherGVErrorTask.GlobalVariableIds.Count())
            {
                return false;
            }

            // Both lists are sorted before comparison, so order does not matter here, although
            // GetIds keeps order for navigation. For example {B, A} equals {A, B}.
            List<Guid> otherList = otherGVErrorTask.GlobalVariableIds.OrderBy(g => g).ToList();

            return this.GlobalVariableIds.OrderBy(g => g).ToList().SequenceEqual(otherList);
        }

        #endregion //Methods

        #region Methods private

        /// <summary>
        /// Method: GetIds
        /// </summary>
        private List<Guid> GetIds(GlobalVariable variable, params object[] additionalObjects)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // The order of the ids is important:
            // The first id is the one we will try to navigate to
            // All other ids are only used to see where we can find the declaration of the first id.
            // Without additional objects, we will only navigate to the variable declaration

            List<Guid> ids = new List<Guid>();

            // Add the variable itself to the list
            ids.Add(variable.Id);

            // if we have additional objects: 
            // Strip the variables from the additional objects and add their id to the list.
            // These GVL-variables can be used to find missing declarations or check for the right variable at least in case there are duplicates
            if ((additionalObjects != null) && (variable.VariableContainer != null))
            {
                // Objects of unsupported types are skipped without error.
                foreach (object additionalObject in additionalObjects)
                {
                    GlobalVariable extractedVariable = null;

                    // Extract GVL-Variable from additional objects
                    if (additionalObject is GlobalVariable)
                    {
                        // GVLVariable
                        extractedVariable = additionalObject as GlobalVariable;
                    }
                    else if (additionalObject is GlobalVariableUsages)
                    {
                        // GVLVariableUsages
                        extractedVariable = (additionalObject as GlobalVariableUsages).Variable;
                    }
                    else if (additionalObject is GlobalVariableUsage)
                    {
                        // GVLVariableUsage
                        GlobalVariableUsages gvlVariableUsages = (additionalObject as GlobalVariableUsage).VariableUsages;
                        // A usage detached from its usages collection yields no variable.
                        extractedVariable = gvlVariableUsages != null ? gvlVariableUsages.Variable : null;
                    }

                    // Two conditions to add the variable id to the list:
                    // 1) The variable was extracted from the additional object
                    // 2) Both variable are in the same GVL or rather have same VariableContainer
                    if ((extractedVariable != null) && (extractedVariable.VariableContainer != null) && (extractedVariable.VariableContainer.Id == variable.VariableContainer.Id))
                    {
                        // Add Id if it is not already in list
                        if (!ids.Contains(extractedVariable.Id))
                        {
                            ids.Add(extractedVariable.Id);
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Method: GetVariables
        /// </summary>
        private List<GlobalVariable> GetVariables(List<Guid> guids)
        {
            List<GlobalVariable> variables = new List<GlobalVariable>();
            GlobalVariableList gvl = null;
            // Only the first id is resolved through the project; the following ids are looked up
            // in the list that owns the first variable found.
            IGlobalVariableReferenceResolver gvlResolver = new GlobalVariableReferenceResolver(this.SafetyProjectNode);

            foreach (Guid guid in guids)
            {
                GlobalVariable variable = null;
                
                // Until a variable is found, each id is resolved through the project, so an
                // unresolvable first id does not stop the rest.
                if (gvl == null)
                {
                    variable = gvlResolver.Open<GlobalVariable>(guid);
                }
                else
                {
                    variable = gvl.FirstOrDefault(v => v.Id == guid);
                }

                // Ids that resolve to nothing are dropped, so the result can be shorter than the
                // input or empty.
                if (variable != null)
                {
                    variables.Add(variable);
                }

                if ((variable != null) && (gvl == null))
                {
                    // From here on, lookups are limited to this list, which matches the
                    // same-container filter in GetIds.
                    gvl = variable.GlobalVariableList;
                }
            }

            return variables;
        }

        #endregion //Methods
    }
}
