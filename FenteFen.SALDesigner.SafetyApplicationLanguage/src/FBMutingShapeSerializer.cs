using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The Xml serializer for FBMutingShape instances.
    /// </summary>
    [CLSCompliant(false)]
    public class FBMutingShapeSerializer : FBMutingShapeSerializerBase
    {
        // This class exists to enable custom implementations, e.g. aliasing the element, 
        // requiring different serialization error handling, etc.
    }
}
