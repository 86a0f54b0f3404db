/*
 * Concrete serializer for FBAdvPosMon elements that adds nothing of its own and takes all reading,
 * writing and moniker handling from FBAdvPosMonSerializerBase.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Namespaces


    using Microsoft.VisualStudio.Modeling;
    #endregion Namespaces
    /// <summary>
    /// Serializer class for FBAdvPosMon
    /// </summary>
    public class FBAdvPosMonSerializer : FBAdvPosMonSerializerBase
    {
        public FBAdvPosMonSerializer()
        {
        }
    }
}
