using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;

using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainModel serialization class: Contains behavior methods to perform deserialization, resolution (TryCreateInstance),
	/// TryCreateMonikerInstance, Write, and WriteMoniker for instances of FBViolationCNT
	/// </summary>
	public class FBViolationCNTSerializer : FBViolationCNTSerializerBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public FBViolationCNTSerializer()
			: base()
		{
		}
	}
}
