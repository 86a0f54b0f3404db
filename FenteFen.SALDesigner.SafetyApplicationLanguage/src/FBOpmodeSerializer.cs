using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainModel serializer class for DomainClass FBOpmode.
	/// </summary>
	public class FBOpmodeSerializer : FBOpmodeSerializerBase
	{
	}
}
