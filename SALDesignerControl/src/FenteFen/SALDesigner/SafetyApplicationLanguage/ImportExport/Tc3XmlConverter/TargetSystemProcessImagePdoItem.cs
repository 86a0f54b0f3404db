/*
 * Provides the concrete item for the "Element" children of a PDO: it supplies the XML name used by
 * Write and a typed accessor for the parent PDO. All parsing, nesting of SubElements and writing
 * come from TargetSystemProcessImagePdoItemBase.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TargetSystemProcessImagePdoItem : TargetSystemProcessImagePdoItemBase
    {
        #region Enumerations, constants

        public const string XML_NAME = "Element";

        #endregion Enumerations, constants

        #region Base class overrides

        protected override string XmlName { get { return XML_NAME; } }

        #endregion Base class overrides

        #region Class properties

        /// <summary>
        /// XML parent object
        /// </summary>
        public TargetSystemProcessImagePdo TargetSystemProcessImagePdo
        {
            // Yields null if Parent is not a TargetSystemProcessImagePdo.
            get { return Parent as TargetSystemProcessImagePdo; }
        }

        #endregion Class properties

        #region Class constructor

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        public TargetSystemProcessImagePdoItem(TargetSystemProcessImagePdo parent)
            : base(parent)
        {
        }

        #endregion Class constructor
    }
}
