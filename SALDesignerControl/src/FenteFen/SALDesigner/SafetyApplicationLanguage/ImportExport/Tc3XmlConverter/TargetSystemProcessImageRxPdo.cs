namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// XML element "RxPdo" of the process image information
    /// </summary>
    public class TargetSystemProcessImageRxPdo : TargetSystemProcessImagePdo
    {
        #region Enumerations, constants

        /// <summary>
        /// Element name used for this output-side variant of the process data object.
        /// </summary>
        public const string XML_NAME = "RxPdo";

        #endregion Enumerations, constants

        #region Base class overrides

        protected override string XmlName { get { return XML_NAME; } }

        #endregion Base class overrides

        #region Class constructor

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        public TargetSystemProcessImageRxPdo(TargetSystemProcessImage parent)
            : base(parent)
        {
        }

        #endregion Class constructor
    }
}
