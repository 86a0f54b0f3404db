using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>DomainClassXmlSerializer <see cref="FBTwohandSerializer"/> for domain class FBTwohand.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DslPackage", "1.7.0.0")]
	[CLSCompliant(false)]
	public class FBTwohandSerializer : FBTwohandSerializerBase
	{
		#region Constructor
		/// <summary>
		/// FBTwohandSerializer Constructor.
		/// </summary>
		public FBTwohandSerializer()
			: base()
		{
		}
		#endregion
	}
}
