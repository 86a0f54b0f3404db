namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Serializer class for the element <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown"/>.
	/// This is intended to be edited with a partial class. DO NOT EDIT the non public methods. The file may be regenerated and any changes to those
	/// methods will be lost.
	/// </summary>
	/// <remarks>
	/// If you need to add additional serialization logic, the calls to be overridden are available in the asociated base serializer class.
	/// </remarks>
	public partial class FBConnShutdownSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownSerializerBase
	{
	}
}
