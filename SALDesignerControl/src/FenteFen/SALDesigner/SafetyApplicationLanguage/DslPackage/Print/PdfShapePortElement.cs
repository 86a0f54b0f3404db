/*
 * Base for a leaf port layout node with no children. Its Children returns a new empty list on each
 * read.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfShapePortElement : PdfCoordinateDiagram
    {
        #region Constructor
        protected PdfShapePortElement(PdfCoordinateDiagram parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion

        /// <summary>
        /// A new empty list on each read, so port nodes end the tree walk.
        /// </summary>
        public override IEnumerable<PdfCoordinateDiagram> Children
        {
            get { return new List<PdfCoordinateDiagram>(); }
        }
    }
}
