#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeViolationCNTCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeViolationCNT element.
	/// </summary>
	internal class safeViolationCNTCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeViolationCNTCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeViolationCNTCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeViolationCNTCreateAction CreateAction class
}
