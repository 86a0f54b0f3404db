/*
 * Moves a user function block shape to a position stored on its safety application. At local
 * commit, when AbsoluteBounds changes outside serialization, the rule looks up the block in
 * UfbToPositionInfo. It builds a rectangle from the stored location and the group's minimum size.
 * It applies that location only if the rectangle overlaps no visible sibling block shape. The
 * entry is removed whether or not the shape was moved.
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(UserFunctionBlockShape), FireTime = TimeToFire.LocalCommit)]
    public sealed class UserFunctionBlockPositionChangeRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            var elementShape = e.ModelElement as UserFunctionBlockShape;
            if (elementShape != null && e.DomainProperty.Id == NodeShape.AbsoluteBoundsDomainPropertyId && !elementShape.Store.InSerializationTransaction)
            {
                var presentationElement = elementShape.ModelElement as UserFunctionBlock;
                var safetyApp = presentationElement.Network.SafetyApplication;
                // Only blocks still listed are moved. Removing the entry below stops later bounds
                // changes, including the one caused by setting Location, from moving the shape
                // again.
                if (safetyApp.UfbToPositionInfo.Keys.ToList().Contains(presentationElement))
                {
                    RectangleD r = new RectangleD(safetyApp.UfbToPositionInfo[presentationElement], elementShape.CalculateGroupMinimumSize());
                    if (IsIntersectingSiblingFunctionBlock(elementShape, r) == false)
                        elementShape.Location = r.Location;
                    // Remove the item, since the group has been deserialized (i.e. we have created the shape and set it's desired position)
                    safetyApp.UfbToPositionInfo.Remove(presentationElement);
                }
            }
        }
        
        /// <summary>
        /// Returns true when proposedBounds meets the box of any other visible function block shape
        /// under the same parent. A user function block sibling is measured by its location and
        /// group minimum size instead of its bounding box. A shape with no parent never intersects.
        /// </summary>
        private bool IsIntersectingSiblingFunctionBlock(UserFunctionBlockShape ufbShape, RectangleD proposedBounds)
        {
			if (ufbShape.ParentShape != null)
			{
				foreach (ShapeElement item in ufbShape.ParentShape.NestedChildShapes)
				{
					if (item is FunctionBlockBaseShape && item != ufbShape)
					{
						if (item.IsVisible && ufbShape.IsVisible)
						{
                            RectangleD bb = item.BoundingBox;
                            if (item is UserFunctionBlockShape)
                            {
                                bb = new RectangleD(
                                    new PointD(((UserFunctionBlockShape)item).Location.X, ((UserFunctionBlockShape)item).Location.Y),
                                    ((UserFunctionBlockShape)item).CalculateGroupMinimumSize()
                                    );
                            }
							if (bb.IntersectsWith(proposedBounds) && item.IsVisible)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
    }
}
