using Microsoft.VisualStudio.Modeling;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBCompareShapeSerializer for FBCompareShape. This is the custom serializer non-abstract class to handle all Xml serialization requests for instances of FBCompareShapeBase.
	///</summary>
	public class FBCompareShapeSerializer
		: FBCompareShapeSerializerBase
	{
		/// <summary>
		/// Constructor for FBCompareShapeSerializer.
		///</summary>
		public FBCompareShapeSerializer()
			: base()
		{
		}
	}
}
