namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Using directives

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

	#endregion // Using directives

	#region FBOrShapeSerializer class

	/// <summary>
	/// Serializer for domain class FBOrShape.
	/// </summary>
	public class FBOrShapeSerializer : FBOrShapeSerializerBase
	{
		#region Constructor: FBOrShapeSerializer()
		/// <summary>
		/// Initializes a new FBOrShapeSerializer instance.
		/// </summary>
		public FBOrShapeSerializer()
		{
		}
		#endregion // Constructor: FBOrShapeSerializer()

	}
	#endregion // FBOrShapeSerializer class
}
