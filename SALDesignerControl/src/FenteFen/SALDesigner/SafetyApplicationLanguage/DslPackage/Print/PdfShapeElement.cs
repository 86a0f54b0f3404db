/*
 * Base for a leaf layout node with no children. Its Children returns a new empty list on each
 * read.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfShapeElement : PdfCoordinateDiagram
    {
        #region Constructor
        protected PdfShapeElement(PdfCoordinateDiagram parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion

        /// <summary>
        /// Derived types can override this to list sub-nodes, as PdfFunctionBlock does with its
        /// ports.
        /// </summary>
        public override IEnumerable<PdfCoordinateDiagram> Children
        {
            get { return new List<PdfCoordinateDiagram>(); }
        }
    }
}
