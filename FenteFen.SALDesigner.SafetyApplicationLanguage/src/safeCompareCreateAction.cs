#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeCompareCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeCompare element.
	/// </summary>
	internal class safeCompareCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeCompareCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeCompareCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeCompareCreateAction CreateAction class
}
