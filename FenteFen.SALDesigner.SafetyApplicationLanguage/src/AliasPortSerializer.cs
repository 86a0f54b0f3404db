/*
 * Makes the abstract AliasPort serializer concrete, reusing its XML reading, writing and moniker
 * handling unchanged.
 */
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class AliasPortSerializer : AliasPortSerializerBase
    {
    }
}
