/*
 * Exposes OutPortShapeSerializer as a subclass that inherits all its serialization behavior from
 * OutPortShapeSerializerBase unchanged, adding only a parameterless constructor.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region CustomCode Serializer CustomCode

	public class OutPortShapeSerializer : OutPortShapeSerializerBase
	{
		public OutPortShapeSerializer() : base() { }
	}

	#endregion
}
