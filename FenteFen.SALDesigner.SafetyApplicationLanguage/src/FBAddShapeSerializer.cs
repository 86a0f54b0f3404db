using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// <para>Serializer for:</para>
	/// <para>FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape</para>
	/// </summary>
	public class FBAddShapeSerializer : FBAddShapeSerializerBase
	{
		#region Constructor
		/// <summary>
		/// Constructs a FBAddShapeSerializer
		/// </summary>
		public FBAddShapeSerializer() : base()
		{
		}
		#endregion
	}
}
