#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeDivCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeDiv element.
	/// </summary>
	internal class safeDivCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeDivCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeDivCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeDivCreateAction CreateAction class
}
