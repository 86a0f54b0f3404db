namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// FBEstopSerializer provides serialization and deserialization services for instances of FBEstop.
	/// </summary>
	public class FBEstopSerializer : FBEstopSerializerBase
	{
	}
}
