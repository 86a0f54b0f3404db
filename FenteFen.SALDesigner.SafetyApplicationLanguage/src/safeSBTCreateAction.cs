#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSBTCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSBT element.
	/// </summary>
	internal class safeSBTCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSBTCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSBTCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSBTCreateAction CreateAction class
}
