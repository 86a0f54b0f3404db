#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeCamMonitorCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeCamMonitor element.
	/// </summary>
	internal class safeCamMonitorCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeCamMonitorCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeCamMonitorCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeCamMonitorCreateAction CreateAction class
}
