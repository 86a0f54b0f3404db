using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBSrShapeSerializer for shape FBSrShape.
	/// </summary>
	/// <remarks>
	/// This class makes it easy to regenerate the domain model and generated code
	/// with minimal impact to the developer.  This class will not be regenerated 
	/// and any custom serialization code should be added to this class.
	/// </remarks>
	[CLSCompliant(false)]
	public class FBSrShapeSerializer : FBSrShapeSerializerBase
	{
		/// <summary>
		/// FBSrShapeSerializer Constructor
		/// </summary>
		public FBSrShapeSerializer()
			: base()
		{
		}
	}
}
