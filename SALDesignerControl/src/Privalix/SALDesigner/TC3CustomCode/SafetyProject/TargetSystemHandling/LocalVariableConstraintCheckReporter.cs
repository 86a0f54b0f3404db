using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Introduces <see cref="IVariableConstraintCheckReporter"/> for checking the locally used variables.
  /// </summary>
  internal class LocalVariableConstraintCheckReporter : IVariableConstraintCheckReporter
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
    /// <param name="variableContainerFileNode">The file node of the project that contains the variable list or variable lists.</param>
    public LocalVariableConstraintCheckReporter(ErrorListHandler errorListHandler, string errorSubCategory, SafetyFileNode variableContainerFileNode)
    {
      // All three arguments are required. An empty sub-category string is still accepted; only
      // null is rejected.
      if (errorListHandler == null)
        throw new ArgumentNullException("errorListHandler");
      if (variableContainerFileNode == null)
        throw new ArgumentNullException("variableContainerFileNode");
      if (errorSubCategory == null)
        throw new ArgumentNullException("errorSubCategory");

      // These values are set once here and shared by every task this reporter creates.
      ErrorListHandler = errorListHandler;
      VariableContainerFileNode = variableContainerFileNode;
      ErrorSubCategory = errorSubCategory;
    }

    #endregion Public methods.

    #region IVariableReporter Members

    /// <summary>
    /// Type of the variable.
    /// </summary>
    public Type ReportsVariableType
    {
      // Checks dispatch on this type, so this reporter handles only local SAL variables, never
      // global ones.
      get { return typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.Variable); }
    }

    /// <summary>
    /// Adds a problem report to the TwinCAT Errors window.
    /// </summary>
    /// <param name="category">Category like error, warning or message.</param>
    /// <param name="message">An error message.</param>
    /// <param name="objects">The variable which causes the error. Navigation behaviour may be increased by passing related/affected objects, e.g. a list of FB ports, function blocks, or any other object).</param>
    public void Report(TaskErrorCategory category, string message, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable variable, params object[] objects)
    {
      if (message == null)
        throw new ArgumentNullException("message");
      if (variable == null)
        throw new ArgumentNullException("variable");

      // The reported variable goes first, followed by the related objects in the order they were
      // passed.
      List<ModelElement> navigateObjects = new List<ModelElement>();

      // Always true after the null check above. A variable that is not a ModelElement is added as
      // a null entry, not skipped.
      if (variable != null)
        navigateObjects.Add(variable as ModelElement);

      // Entries of objects that are not ModelElement, and null entries, are dropped silently, so
      // only model elements become navigation targets.
      if (objects != null)
        foreach (var o in objects)
          if (o is ModelElement)
            navigateObjects.Add(o as ModelElement);

      // The message always gets the "Variable Verification: " prefix, so "name invalid" is shown
      // as "Variable Verification: name invalid". Only ModelElement entries are kept as navigation
      // targets.
      var task = new SALErrorListTask(string.Format("Variable Verification: {0}", message), category, ErrorSubCategory, VariableContainerFileNode, navigateObjects.ToArray());
      ErrorListHandler.AddErrorTask(task);
    }

    #endregion IVariableReporter Members
  }
}
