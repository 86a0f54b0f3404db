using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Class representing serializer for FBLimitShape.
	/// </summary>
	public class FBLimitShapeSerializer : FBLimitShapeSerializerBase
	{
		
			/// <summary>
			/// Default constructor.
			/// </summary>
			public FBLimitShapeSerializer()
			    : base()
			{
			}
		}
}
