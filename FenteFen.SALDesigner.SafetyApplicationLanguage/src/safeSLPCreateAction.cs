#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSLPCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSLP element.
	/// </summary>
	internal class safeSLPCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSLPCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSLPCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSLPCreateAction CreateAction class
}
