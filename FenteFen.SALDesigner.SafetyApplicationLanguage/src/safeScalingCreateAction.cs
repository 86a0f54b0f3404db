#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeScalingCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeScaling element.
	/// </summary>
	internal class safeScalingCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeScalingCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeScalingCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeScalingCreateAction CreateAction class
}
