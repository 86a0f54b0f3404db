namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// XML element "TxPdo" of the process image information
    /// </summary>
    public class TargetSystemProcessImageTxPdo : TargetSystemProcessImagePdo
    {
        #region Enumerations, constants

        /// <summary>
        /// Element name used for this input-side variant of the process data object.
        /// </summary>
        public const string XML_NAME = "TxPdo";

        #endregion Enumerations, constants

        #region Base class overrides

        protected override string XmlName { get { return XML_NAME; } }

        #endregion Base class overrides

        #region Class constructor

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        public TargetSystemProcessImageTxPdo(TargetSystemProcessImage parent)
            : base(parent)
        {
        }

        #endregion Class constructor
    }
}
