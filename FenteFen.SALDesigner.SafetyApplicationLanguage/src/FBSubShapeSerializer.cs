/*
 * Concrete serializer deriving entirely from FBSubShapeSerializerBase, adding no behavior of its
 * own.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public class FBSubShapeSerializer : FBSubShapeSerializerBase
	{
		public FBSubShapeSerializer()
		{
		}
	}
}
