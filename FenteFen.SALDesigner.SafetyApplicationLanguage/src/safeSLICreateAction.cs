#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSLICreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSLI element.
	/// </summary>
	internal class safeSLICreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSLICreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSLICreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSLICreateAction CreateAction class
}
