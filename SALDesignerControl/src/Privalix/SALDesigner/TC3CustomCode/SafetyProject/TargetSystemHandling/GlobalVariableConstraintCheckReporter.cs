using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Introduces <see cref="IVariableConstraintCheckReporter"/> for checking the usage and assignment of global variables.
  /// </summary>
  internal class GlobalVariableConstraintCheckReporter : IVariableConstraintCheckReporter
  {
    #region Properties.

    /// <summary>
    /// Refers to the variable container that contains the resolved variable.
    /// </summary>
    public SafetyFileNode VariableContainerFileNode { get; private set; }

    /// <summary>
    /// Manages error tasks in the TwinCAT Errors window.
    /// </summary>
    public ErrorListHandler ErrorListHandler { get; private set; }

    /// <summary>
    /// The category of the error task that displays the problem.
    /// </summary>
    public string ErrorSubCategory { get; private set; }

    #endregion Properties.

    #region Public methods.

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="errorListHandler">The error handler that manages error tasks in the TwinCAT Errors window.</param>
    /// <param name="errorSubCategory">The category of the error task.</param>
    /// <param name="variableContainerFileNode">The file node of the project that contains the resolved variable.</param>
    public GlobalVariableConstraintCheckReporter(ErrorListHandler errorListHandler, string errorSubCategory, SafetyFileNode variableContainerFileNode)
    {
      // All three arguments are required; only null is rejected, so an empty sub-category is
      // allowed.
      if (errorListHandler == null)
        throw new ArgumentNullException("errorListHandler");
      if (variableContainerFileNode == null)
        throw new ArgumentNullException("variableContainerFileNode");
      if (errorSubCategory == null)
        throw new ArgumentNullException("errorSubCategory");

      ErrorListHandler = errorListHandler;
      VariableContainerFileNode = variableContainerFileNode;
      ErrorSubCategory = errorSubCategory;
    }

    #endregion Public methods.

    #region IVariableReporter Member.

    /// <summary>
    /// The type of the variable being reported.
    /// </summary>
    public Type ReportsVariableType
    {
      // The checker pairs this reporter with GlobalVariable instances through this type.
      get { return typeof(GlobalVariable); }
    }

    /// <summary>
    /// Adds a problem report to the TwinCAT Errors window.
    /// </summary>
    /// <param name="category">Category like error, warning or message.</param>
    /// <param name="message">An error message.</param>
    /// <param name="variable">A variable that causes the error.</param>
    /// <param name="objects">Optional related/affected object that may reference the problem.</param>
    public void Report(TaskErrorCategory category, string message, IVariable variable, params object[] objects)
    {
      if (message == null)
        throw new ArgumentNullException("message");
      if (variable == null)
        throw new ArgumentNullException("variable");

      // This reporter accepts only global variables. Any other IVariable throws instead of being
      // reported.
      GlobalVariable globalVariable = variable as GlobalVariable;

      // The arguments are passed as (message, paramName), so "variable" ends up as the exception
      // message and the formatted text as the parameter name.
      if (globalVariable == null)
        throw new ArgumentException("variable", string.Format("'variable' is not of type '{0}'", ReportsVariableType.Name));

      // The related objects go to the task unfiltered. Unlike the local reporter, non-model
      // objects are not removed here.
      var task = new GlobalVariableErrorTask(string.Format("Variable Verification: {0}", message), category, ErrorSubCategory, VariableContainerFileNode, globalVariable, objects);
      ErrorListHandler.AddErrorTask(task);
    }

    #endregion IVariableReporter Member.
  }
}
