using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for FBTon2Shape.
	/// </summary>
	public class FBTon2ShapeSerializer : FBTon2ShapeSerializerBase
	{

		/// <summary>
		/// FBTon2ShapeSerializer Constructor
		/// </summary>
		public FBTon2ShapeSerializer()
		{
		}
	} // End public class FBTon2ShapeSerializer
} // End namespace FenteFen.SALDesigner.SafetyApplicationLanguage
