/*
 * Handles command-line text of the form "type instanceName" by selecting the matching function
 * block shapes on the diagram that presents Safety. The private CanExecute finds that diagram,
 * parses the text and collects the matching shapes. The public CanExecute discards those results,
 * and Execute runs the same search again before changing the selection.
 */
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
  internal class SearchFunctionBlockCommandLine : CommandLineBase
  {
    private const string REGEX_GRP_FBTYPE = "fbType";
    private const string REGEX_GRP_FBNAME = "fbName";

  /// <summary>
  /// The pattern is anchored: an alphanumeric type, whitespace, then an identifier. "Abc myBlock_1"
  /// yields fbType "Abc" and fbName "myBlock_1", while extra words make the match fail.
  /// </summary>
  private static Regex IsMatchCommand;

    static SearchFunctionBlockCommandLine()
    {
      IsMatchCommand = new Regex(@"^(?<" + REGEX_GRP_FBTYPE + @">[a-zA-Z0-9]+)\s+(?<" + REGEX_GRP_FBNAME + @">[a-zA-Z_][a-zA-Z0-9_]*)$");
    }

    public SearchFunctionBlockCommandLine(CommandLineHandler commandLineHandler) : base(commandLineHandler) { }

    public override bool CanExecute(string commandLineText)
    {
      IEnumerable<FunctionBlockBaseShape> shapes;
      SafetyApplicationLanguageDiagram diagram;
      return CanExecute(commandLineText, out shapes, out diagram);
    }

    private bool CanExecute(string commandLineText, out IEnumerable<FunctionBlockBaseShape> shapes, out SafetyApplicationLanguageDiagram diagram)
    {
      string fbInstanceName;

      shapes = null;
      diagram = null;

      // The check fails early when Safety is missing, being deleted, or has no store to search.
      if (Safety == null || Safety.IsDeleted || Safety.IsDeleting || Safety.Store == null || Safety.Store.ElementDirectory == null)
        return false;

    // The first presentation of Safety that is a SafetyApplicationLanguageDiagram is used.
    foreach (Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentationElement in Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(Safety))
      {

        diagram = presentationElement as SafetyApplicationLanguageDiagram;
        if (diagram != null)
        {
          break;
        }
      }

      // The active view, its selection and its client view are required because Execute uses all
      // three.
      if (diagram == null || diagram.ActiveDiagramView == null || diagram.ActiveDiagramView.Selection == null || diagram.ActiveDiagramView.DiagramClientView == null)
        return false;

      if (string.IsNullOrWhiteSpace(commandLineText))
        return false;

      Match m = IsMatchCommand.Match(commandLineText);
      if (!m.Success)
        return false;

      fbInstanceName = m.Groups[REGEX_GRP_FBNAME].Value;
      if (string.IsNullOrWhiteSpace(fbInstanceName))
        return false;
      string fbType = m.Groups[REGEX_GRP_FBTYPE].Value;
      if (string.IsNullOrWhiteSpace(fbType))
        return false;

      List<FunctionBlockBaseShape> SelectedShapes = new List<FunctionBlockBaseShape>();
      // Subtypes are included, and every block with the given instance name is examined.
      foreach (var fb in Safety.Store.ElementDirectory.FindElements<FunctionBlockBase>(true).Where(i => i.InstanceName == fbInstanceName))
      {
        // For user function blocks the type is compared with the user function name; other blocks
        // match on FunctionName only when they have no linked UserFunctionBlock.
        if (fb is UserFunctionBlock)
        {
          if (((UserFunctionBlockBase)fb.UserFunctionBlock).UserFunctionName == fbType)
          {
            var s = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(fb);
            SelectedShapes.AddRange(s.OfType<FunctionBlockBaseShape>());
          }
        }
        else if (fb.FunctionBlock.FunctionName == fbType && fb.FunctionBlock.UserFunctionBlock == null)
        {
          var s = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(fb);
          SelectedShapes.AddRange(s.OfType<FunctionBlockBaseShape>());
        }
      }
      shapes = SelectedShapes;
      // This is true only when at least one shape matched, and all matches are returned.
      return SelectedShapes.Count > 0;
    }

    public override void Execute(string commandLineText)
    {
      IEnumerable<FunctionBlockBaseShape> shapes;
      SafetyApplicationLanguageDiagram diagram;

      // The search is repeated so that the selection reflects the current model rather than an
      // earlier check.
      if (!CanExecute(commandLineText, out shapes, out diagram))
        return;

      var shapeList = new List<ShapeElement>();
      var diagramItems = new DiagramItemCollection();
      foreach (var shape in shapes)
      {
        diagramItems.Add(new DiagramItem(shape));
        shapeList.Add(shape);
      }
      // The selection is replaced with the matches, and the diagram scrolls them into view.
      diagram.ActiveDiagramView.Selection.Set(diagramItems);
      diagram.ActiveDiagramView.DiagramClientView.EnsureVisible(shapeList);
    }
  }
}
