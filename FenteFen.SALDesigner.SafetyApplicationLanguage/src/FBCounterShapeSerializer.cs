using Microsoft.VisualStudio.Modeling;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBCounterShapeSerializer for FBCounterShape. This is the custom serializer non-abstract class to handle all Xml serialization requests for instances of FBCounterShapeBase.
	///</summary>
	public class FBCounterShapeSerializer
		: FBCounterShapeSerializerBase
	{
		/// <summary>
		/// Constructor for FBCounterShapeSerializer.
		///</summary>
		public FBCounterShapeSerializer()
			: base()
		{
		}
	}
}
