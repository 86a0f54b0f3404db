using Microsoft.VisualStudio.Modeling;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	///<summary>
	///Serializes FBTonShape instances to Xml format.
	///</summary>
	public class FBTonShapeSerializer : FBTonShapeSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of the FBTonShapeSerializer class.
		/// </summary>
		public FBTonShapeSerializer()
			: base()
		{
		}
	}
}
