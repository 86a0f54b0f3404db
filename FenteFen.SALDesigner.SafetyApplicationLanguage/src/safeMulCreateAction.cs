#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeMulCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeMul element.
	/// </summary>
	internal class safeMulCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeMulCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeMulCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeMulCreateAction CreateAction class
}
