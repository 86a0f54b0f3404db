using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// FixUpDiagram handles fixup of all types of diagram based on FenteFen.SALDesigner.SafetyApplicationLanguage.
	/// </summary>
	internal class FixUpDiagramBase : Microsoft.VisualStudio.Modeling.AddRule
	{ 
		
#region Skip Fixup Code
		/// <summary>
		/// Skip fixup for those elements that are deleted.
		/// </summary>
		/// <param name="childElement">ModelElement being constructed.</param>
		/// <returns>true if ChildElement is deleted.</returns>
		protected virtual bool SkipFixup(ModelElement childElement)
		{
			// A deleted element keeps its ModelElement object but IsDeleted is true; returning
			// true tells derived fixup rules not to create shapes for it. Overrides may add
			// further skip conditions.
			return childElement.IsDeleted;
		}
#endregion      
    }
}
