#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSpeedCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSpeed element.
	/// </summary>
	internal class safeSpeedCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSpeedCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSpeedCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSpeedCreateAction CreateAction class
}
