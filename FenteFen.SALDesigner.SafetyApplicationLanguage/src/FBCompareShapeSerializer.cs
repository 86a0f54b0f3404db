using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// <para>Serializer for:</para>
	/// <para>FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape</para>
	/// </summary>
	public class FBCompareShapeSerializer : FBCompareShapeSerializerBase
	{
		#region Constructor
		/// <summary>
		/// Constructs a FBCompareShapeSerializer
		/// </summary>
		public FBCompareShapeSerializer() : base()
		{
		}
		#endregion
	}
}
