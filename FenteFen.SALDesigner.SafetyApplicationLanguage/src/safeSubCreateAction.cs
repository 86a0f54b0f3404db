#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeSubCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSub element.
	/// </summary>
	internal class safeSubCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeSubCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSubCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeSubCreateAction CreateAction class
}
