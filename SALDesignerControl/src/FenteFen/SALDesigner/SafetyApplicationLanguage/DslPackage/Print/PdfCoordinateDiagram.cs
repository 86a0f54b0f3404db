/*
 * Abstract base for the tree of PDF print-layout nodes: each node keeps its parent, which is set
 * at construction and changeable only inside the assembly, and reports its own children.
 */
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public abstract class PdfCoordinateDiagram
    {
        protected PdfCoordinateDiagram(PdfCoordinateDiagram parent)
        {
            Parent = parent;
        }

        public abstract IEnumerable<PdfCoordinateDiagram> Children
        {
            get;
        }

        public PdfCoordinateDiagram Parent
        {
            get;
            internal set;
        }
    }
}
