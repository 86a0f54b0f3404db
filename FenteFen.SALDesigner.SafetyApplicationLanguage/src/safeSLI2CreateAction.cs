#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSLI2CreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSLI2 element.
	/// </summary>
	internal class safeSLI2CreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSLI2CreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSLI2CreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSLI2CreateAction CreateAction class
}
