namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The serializer for UserFunctionBlockSerializer, which is a serializer for a concrete class.
	/// </summary>
	public class UserFunctionBlockSerializer : UserFunctionBlockSerializerBase
	{
	/// <summary>
	/// Public constructor for the serializer.
	/// </summary>
	public UserFunctionBlockSerializer()
	{
	}

	}//UserFunctionBlockSerializer
}//namespace
