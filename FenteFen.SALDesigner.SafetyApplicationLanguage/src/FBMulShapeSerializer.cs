using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Class representing serializer for FBMulShape.
	/// </summary>
	public class FBMulShapeSerializer : FBMulShapeSerializerBase
	{
		
			/// <summary>
			/// Default constructor.
			/// </summary>
			public FBMulShapeSerializer()
			    : base()
			{
			}
		}
}
