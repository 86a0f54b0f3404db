#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region NetworkCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the Network element.
	/// </summary>
	internal class NetworkCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new NetworkCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public NetworkCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // NetworkCreateAction CreateAction class
}
