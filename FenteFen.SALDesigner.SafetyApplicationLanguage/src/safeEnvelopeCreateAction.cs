#region Using Directives


using System.Collections.ObjectModel; // For readonly collection
using System.Drawing; // For pen

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeEnvelopeCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeEnvelope element.
	/// </summary>
	internal class safeEnvelopeCreateAction : CreateAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new safeEnvelopeCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeEnvelopeCreateAction(Diagram diagram)
			: base(diagram)
		{

		}
		#endregion // Constructor
	}
	#endregion // safeEnvelopeCreateAction CreateAction class
}
