/*
 * Concrete serializer for function block base shapes. It adds nothing and takes all behaviour from
 * FunctionBlockBaseShapeSerializerBase.
 */
using System.Resources;
using System.Xml.Serialization;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public class FunctionBlockBaseShapeSerializer : FunctionBlockBaseShapeSerializerBase
	{
	}
}
