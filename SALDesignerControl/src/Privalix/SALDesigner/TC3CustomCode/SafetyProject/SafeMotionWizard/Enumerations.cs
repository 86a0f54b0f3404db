namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Kinds of naming conflict found when the wizard validates names.
    /// </summary>
    public enum ErrorClass
    {
        /// <summary>Identical names of same type</summary>
        uniqueNameSameType,
        /// <summary>Same names but different types</summary>
        uniqueNameDifType,
        /// <summary>Empty name</summary>
        Empty,
        /// <summary>Name is no valid IEC identifier</summary>
        NotValid,
        /// <summary>Name already exist</summary>
        Exist,
    };
    /// <summary>
    /// The type of the currently used MC2 encoder
    /// </summary>
    public enum SafeEncoderType
    {
        /// <summary>
        /// no MC2 encoder
        /// </summary>
        None, 
        /// <summary>
        /// single turn MC2 encoder
        /// </summary>
        Singleturn, 
        /// <summary>
        /// multi turn MC2 encoder
        /// </summary>
        Multiturn
    };

    /// <summary>
    /// None means no project model is selected.
    /// </summary>
    public enum ProjectModelType
    {
        None,
        MasterProject,
        SafeMotionProject
    }
}
