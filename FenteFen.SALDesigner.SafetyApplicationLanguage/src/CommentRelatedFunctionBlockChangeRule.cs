/*
 * Keeps comment boxes following their function block. When a function block shape's absolute
 * bounds change outside deserialization, the rule collects the comment box shapes of comments
 * attached to that block alone. It moves each one that is not selected in the active diagram view.
 * A comment is either shifted by the block's offset, with each coordinate clamped at zero, or
 * placed two block widths to the right at the block's new top. The second placement is used when
 * the block touches the swim lane's restricted area and the comment lay left of or above the
 * block.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Runs at local commit of each transaction that changes a function block shape, so the comment
    /// moves happen inside the same transaction as the block move.
    /// </summary>
    [RuleOn(typeof(FunctionBlockBaseShape),FireTime = TimeToFire.LocalCommit)]
    public sealed class CommentRelatedFunctionBlockChangeRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);

            FunctionBlockBaseShape updateBoundsFunctionBlockShape = e.ModelElement as FunctionBlockBaseShape;
            if (updateBoundsFunctionBlockShape == null) { return; }

            // Only absolute bounds changes count, and none during deserialization; otherwise
            // loading a diagram would shift comments already saved at their own positions.
            if (e.DomainProperty.Id == NodeShape.AbsoluteBoundsDomainPropertyId && !updateBoundsFunctionBlockShape.Store.InSerializationTransaction)
            {
                RectangleD oldBounds = (RectangleD)e.OldValue;
                RectangleD newBounds = (RectangleD)e.NewValue;

                // Never null; an empty list means the block has no single-owner comment with a
                // shape.
                List<CommentBoxShape> fbShapes = IsFuncitonBlockHasCommentShape(updateBoundsFunctionBlockShape);

                if (fbShapes != null && fbShapes.Count > 0)
                {
                    foreach (var fbshape in fbShapes)
                    {
                        MoveCommentRelatedFunctionBlock(updateBoundsFunctionBlockShape, oldBounds, newBounds, fbshape);
                    }
                }
            }
        }

        /// <summary>
        /// Collects comment box shapes for comments linked to this block and to no other block, so
        /// a comment shared by several blocks stays put. Every CommentBoxShape presentation of such
        /// a comment is included, so a comment shown on more than one diagram gives several
        /// entries.
        /// </summary>
        private List<CommentBoxShape> IsFuncitonBlockHasCommentShape(FunctionBlockBaseShape fbShape)
        {
            List<CommentBoxShape> commentsShape = new List<CommentBoxShape>();
            FunctionBlockBase fb = fbShape.ModelElement as FunctionBlockBase; 

            if(fb != null && fb.Comments.Count > 0)
            {
                // pick the single FB comment, (Since we are not supporting one-to-many relation of FB and Comment)
                var commentFull = fb.Comments.Where(
                     x => x.FunctionBlockBases.Count == 1).ToList();

                foreach(var cm in commentFull)
                {
                    var commentPresentation = PresentationViewsSubject.GetPresentation(cm);
                    CommentBoxShape comment = null;
                    foreach (var pe in commentPresentation)
                    {
                        comment = pe as CommentBoxShape;
                        if (comment != null)
                        {
                            commentsShape.Add(comment);
                        }
                    }
                }
            }

            return commentsShape;
        }

        private void MoveCommentRelatedFunctionBlock(FunctionBlockBaseShape fbShape, RectangleD oldBounds, RectangleD newBounds, CommentBoxShape commentShape)
        {
            //get diagram view

            if (fbShape.Diagram == null) { return; }

            // Only the active view's selection is checked; with no active view, no comment is
            // moved.
            DiagramView diagramView = fbShape.Diagram.ActiveDiagramView;

            if (commentShape != null && diagramView != null)
            {
                DiagramClientView diagramClientView = diagramView.DiagramClientView;
                DiagramItem diagramItem = new DiagramItem(commentShape);

                //the comment shape also stays still if it is selected with the function block
                if (diagramClientView != null && !diagramView.Selection.Contains(diagramItem))
                {
                    // The jump to the right is used only when both checks hold; otherwise the
                    // comment keeps its position relative to the block.
                    if (IsOverlapSwimLaneRestrictArea(fbShape) && IsCommentShapeLeadFunctionBlockShape(commentShape, oldBounds))
                    {
                        MoveCommentRelatedFunctionBlock(fbShape, newBounds, commentShape);
                    }
                    else
                    {
                        MoveCommentRelatedFunctionBlock(oldBounds, newBounds, commentShape);
                    }
                }
            }
        }

        /// <summary>
        /// Places the comment two block widths right of the block's left edge, level with the
        /// block's new top, and keeps its size. Example: a block at X 1.0 with width 1.65 and new Y
        /// 3.0 puts the comment at (4.3, 3.0).
        /// </summary>
        private void MoveCommentRelatedFunctionBlock(FunctionBlockBaseShape fbShape, RectangleD newBounds, CommentBoxShape commentShape)
        {
            RectangleD commentBound = new RectangleD(new PointD(fbShape.AbsoluteBoundingBox.X + fbShape.AbsoluteBoundingBox.Width * 2, newBounds.Y), commentShape.Bounds.Size);
            commentShape.Bounds = commentBound;
        }

        /// <summary>
        /// Shifts the comment by the block's move and clamps each coordinate at 0. Example: a block
        /// moved from (1, 1) to (2, 0.5) takes a comment at (3, 0.2) to (4, -0.3), which is clamped
        /// to (4, 0).
        /// </summary>
        private void MoveCommentRelatedFunctionBlock(RectangleD oldBounds, RectangleD newBounds, CommentBoxShape commentShape)
        {
            double offsetX = newBounds.X - oldBounds.X;
            double offsetY = newBounds.Y - oldBounds.Y;
            double targetX = System.Math.Max(0, commentShape.Bounds.X + offsetX);
            double targetY = System.Math.Max(0, commentShape.Bounds.Y + offsetY);
            
            RectangleD commentBound = new RectangleD(new PointD(targetX, targetY), commentShape.Bounds.Size);
            commentShape.Bounds = commentBound;
        }

        /// <summary>
        /// Check the function block is out of swim lane.
        /// Because in any case the comment related function block will keep in the left-upper position of related function block.
        /// </summary>
        /// <param name="fbShape"></param>
        /// <returns></returns>
        private bool IsOverlapSwimLaneRestrictArea(FunctionBlockBaseShape fbShape)
        {
            // Treats each presentation of the block's network as a swim lane. Returns true at the
            // first lane where the block is not more than 0.5 right of the lane's left edge, or
            // not below its top. Returns false when every lane passes or there are none. Example:
            // a lane at (0, 0) and a block at X 0.4 give true.
            var networkPresentation = PresentationViewsSubject.GetPresentation(((fbShape.ModelElement as FunctionBlockBase).Network));

            foreach (var presentation in networkPresentation)
            {
                var swimLane = presentation as NetworkSwimLane;
                if ((fbShape.AbsoluteBoundingBox.X > swimLane.AbsoluteBoundingBox.X+ 0.5) &&
                    (fbShape.AbsoluteBoundingBox.Y > swimLane.AbsoluteBoundingBox.Y))
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// <remarks>The comment shape moved with function block shape together </remarks>
        /// </summary>
        /// <returns></returns>
        private bool IsCommentShapeLeadFunctionBlockShape(CommentBoxShape commentShape, RectangleD oldBounds)
        {
            // True when the comment's left edge lies left of the block's old left edge, or its top
            // lies above the block's old top. Example: with old bounds at (2, 2), a comment at (3,
            // 1) gives true and one at (3, 3) gives false.
            if (commentShape.AbsoluteBoundingBox.X < oldBounds.X)
                return true;

            if (commentShape.AbsoluteBoundingBox.Y < oldBounds.Y)
            {
                if (commentShape.AbsoluteBoundingBox.X >= oldBounds.X)
                    return true;

                return false;
            }
            return false;
        }
    }
}
