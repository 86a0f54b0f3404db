namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Using statements
    using Microsoft.VisualStudio.Modeling;
    #endregion

    /// <summary>
    /// ElementSerializer for an concrete class FBScaling
    /// </summary>
    public class FBScalingSerializer : FBScalingSerializerBase
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public FBScalingSerializer()
        {
        }
    }
}
