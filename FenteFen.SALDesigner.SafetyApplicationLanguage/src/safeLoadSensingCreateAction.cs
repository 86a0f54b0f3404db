#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeLoadSensingCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeLoadSensing element.
	/// </summary>
	internal class safeLoadSensingCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeLoadSensingCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeLoadSensingCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeLoadSensingCreateAction CreateAction class
}
