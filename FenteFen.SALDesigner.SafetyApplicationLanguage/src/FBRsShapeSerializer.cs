using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBRsShapeSerializer for shape FBRsShape.
	/// </summary>
	public class FBRsShapeSerializer : FBRsShapeSerializerBase
	{
		/// <summary>
		/// FBRsShapeSerializer Constructor
		/// </summary>
		public FBRsShapeSerializer()
			: base()
		{
		}
	}
}
