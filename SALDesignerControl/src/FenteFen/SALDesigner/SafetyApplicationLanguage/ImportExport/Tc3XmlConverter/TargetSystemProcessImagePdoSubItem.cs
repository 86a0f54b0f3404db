/*
 * Provides the concrete item for "SubElement" children. It supplies the XML name used by Write and
 * a parent accessor typed to the shared base, because its parent may be an Element item or another
 * SubElement. Loading and writing, including deeper nesting, come from
 * TargetSystemProcessImagePdoItemBase.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TargetSystemProcessImagePdoSubItem : TargetSystemProcessImagePdoItemBase
    {
        #region Enumerations, constants

        public const string XML_NAME = "SubElement";

        #endregion Enumerations, constants

        #region Base class overrides

        protected override string XmlName { get { return XML_NAME; } }

        #endregion Base class overrides

        #region Class properties

        /// <summary>
        /// XML parent object
        /// </summary>
        public TargetSystemProcessImagePdoItemBase TargetSystemProcessImagePdoItemBase
        {
            // Yields null if Parent is not a TargetSystemProcessImagePdoItemBase; otherwise it is
            // the Element or SubElement that created this item during load.
            get { return Parent as TargetSystemProcessImagePdoItemBase; }
        }

        #endregion Class properties

        #region Class constructor

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        public TargetSystemProcessImagePdoSubItem(TargetSystemProcessImagePdoItemBase parent)
            : base(parent)
        {
        }

        #endregion Class constructor
    }
}
