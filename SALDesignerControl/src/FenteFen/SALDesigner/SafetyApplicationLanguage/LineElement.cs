using System;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Represents a single element in the Text Buffer
    /// </summary>
    public class LineElement : LineElementBase
    {
        /// <summary>
        /// Element or function block which contains the text attribute
        /// </summary>
        private ModelElement mModel;
        /// <summary>
        /// Shape or field which shows the text attribute
        /// </summary>
        private DiagramItem mItem;
        /// <summary>
        /// Index of element; only used for comment element, when multiple elements belong to one comment
        /// </summary>
        private int mLineIndex;
        /// <summary>
        /// Main shape; shape which might be dragged, moved, etc.
        /// </summary>
        private ShapeElement mPrimaryShape;

        /// <summary>
        /// Element or function block which contains the text attribute
        /// </summary>
        public ModelElement Model
        {
            get { return mModel; }
            set { mModel = value; }
        }

        /// <summary>
        /// Shape or field which shows the text attribute
        /// </summary>
        public DiagramItem Item
        {
            get { return mItem; }
            set { mItem = value; }
        }
        /// <summary>
        /// Index of element; only used for comment element, when multiple elements belong to one comment
        /// </summary>
        public int LineIndex
        {
            get { return mLineIndex; }
            set { mLineIndex = value; }
        }
        
        /// <summary>
        /// Main shape; shape which might be dragged, moved, etc.
        /// </summary>
        public ShapeElement PrimaryShape
        {
            get { return mPrimaryShape; }
            set { mPrimaryShape = value; }
        }

        /// <summary>
        /// Item is the diagram item the text belongs to, and PrimaryShape is the shape that
        /// contains it. GetLineElementsByPrimaryShape matches lines by PrimaryShape, so passing the
        /// wrong shape hides the line from that lookup.
        /// </summary>
        public LineElement(DiagramItem item, ModelElement model, string text, ShapeElement primaryShape)
            : base(text)
        {
            Model = model;
            Item = item;
            PrimaryShape = primaryShape;
        }

        /// <summary>
        /// For comment lines, lineIdx is the character offset of this line within the whole comment
        /// text, counting the "\r\n" separators. For example, the lines "ab" and "cde" get offsets
        /// 0 and 4.
        /// </summary>
        public LineElement(DiagramItem item, ModelElement model, string text, ShapeElement primaryShape, int lineIdx)
            : this(item, model, text, primaryShape)
        {
            // If this constructor is not used, LineIndex stays 0, which is the offset of the first
            // line.
            LineIndex = lineIdx;
        }
    }
}
