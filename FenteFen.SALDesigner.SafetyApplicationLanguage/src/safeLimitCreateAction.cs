#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeLimitCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeLimit element.
	/// </summary>
	internal class safeLimitCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeLimitCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeLimitCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeLimitCreateAction CreateAction class
}
