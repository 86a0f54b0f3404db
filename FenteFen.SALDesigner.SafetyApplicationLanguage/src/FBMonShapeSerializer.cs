using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// XML serializer for FBMonShape. Use this class to customize XML loading and suppress specific properties.
    /// Add this class to CustomSerializerDirectives.cs.
    /// See http://www.microsoft.com/downloads/details.aspx?FamilyId=86B3D32B-AD26-4BB8-9D8F-5AB4576DE1C3&displaylang=en for more information.
    /// </summary>
    public class FBMonShapeSerializer : FBMonShapeSerializerBase
    {
    }
}
