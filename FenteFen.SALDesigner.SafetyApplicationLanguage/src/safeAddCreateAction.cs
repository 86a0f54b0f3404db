#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeAddCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeAdd element.
	/// </summary>
	internal class safeAddCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeAddCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeAddCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeAddCreateAction CreateAction class
}
