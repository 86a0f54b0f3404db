#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeCounterCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeCounter element.
	/// </summary>
	internal class safeCounterCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeCounterCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeCounterCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeCounterCreateAction CreateAction class
}
