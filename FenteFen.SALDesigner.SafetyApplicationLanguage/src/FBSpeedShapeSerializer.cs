/*
 * Concrete serializer for FBSpeedShape elements, inheriting all XML reading and writing from
 * FBSpeedShapeSerializerBase.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public class FBSpeedShapeSerializer : FBSpeedShapeSerializerBase
	{
		public FBSpeedShapeSerializer()
		{
		}
	}
}
