using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{  
	/// <summary>
	/// Serializer For FBEnvelope.
	/// </summary>
	public class FBEnvelopeSerializer : FBEnvelopeSerializerBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FBEnvelopeSerializer() : base()
		{
		}
	}
}
