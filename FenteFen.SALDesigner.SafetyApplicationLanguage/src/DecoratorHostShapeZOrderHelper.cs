using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Raises decorator host shapes, whose decorator shows one of the given domain properties,
    /// above the wired link connectors of their network swim lane.
    /// </summary>
    internal class DecoratorHostShapeZOrderHelper
    {
        private IEnumerable<Guid> mDomainPropertyIds;
        public DecoratorHostShapeZOrderHelper(params DomainPropertyInfo[] domainPropertyInfo)
        {
            // The query is lazy. It runs again on each Contains call and reads the array passed
            // in, so later changes to that array are seen.
            mDomainPropertyIds = domainPropertyInfo.Select<DomainPropertyInfo, Guid>(propInfo => propInfo.Id);
        }

        public DecoratorHostShapeZOrderHelper(params Guid[] domainPropertyIds)
        {
            mDomainPropertyIds = domainPropertyIds.Select<Guid, Guid>(id => id);
        }

        public void ShiftAboveWiredLinks(ShapeElement parentShape)
        {
            /// *IMPORTANT*: We don't want container shapes, cause we want to bring forward only
            /// element shape, that belongs to the container to the foreground;
            /// _if_ all shapes within container started to bring it self forward, we would rendered ourselves in a situation, where
            /// all the shapes prety much are located above the containers and thats NOT we want (not at all actually);
            DecoratorHostShape decoratedElement = parentShape as DecoratorHostShape;
            // Only decorator host shapes are moved. Moving container shapes would lift all their
            // children above everything else.
            if (decoratedElement != null)
            {
        
                DomainPropertyInfo decoratorDomainProperty = null;
                if (decoratedElement != null && decoratedElement.Decorator != null &&
                    decoratedElement.Decorator.Field != null)
                {

                    /// For text fields and image fields the decorator domain property id is defined;
                    decoratorDomainProperty = decoratedElement.Decorator.Field.GetValueDomainPropertyInfo(decoratedElement);

                }

                if (decoratorDomainProperty != null && mDomainPropertyIds.Contains(decoratorDomainProperty.Id))
                {
                    double z = parentShape.ZOrder;

                    //FIND FIRST PARENT SHAPE OF ELEMENT SHAPE;
                    NetworkSwimLane swimlane = null;
                    ShapeElement shapeElement = parentShape;
                    // Walks up from the shape itself to the nearest NetworkSwimLane. When there is
                    // none, the z order is left unchanged.
                    while (shapeElement != null && swimlane == null)
                    {
                        swimlane = shapeElement as NetworkSwimLane;
                        shapeElement = shapeElement.ParentShape;
                    }

                    // GET MAX Z ORDER SHAPE FOR CURRENT NETWORK SWIMLANE;
                    if (swimlane != null)
                    {
                        // Only connectors directly parented by that swim lane count. Connectors in
                        // nested shapes are ignored.
                        var filteredWiredLinks = parentShape.Store.ElementDirectory.FindElements<WiredLinkConnector>()
                                                .Where(w => w.ParentShape == swimlane);
                        if (filteredWiredLinks.Count() > 0)
                        {
                            double wiredLinkConnectorMaxZOrder = filteredWiredLinks.Max(w => w.ZOrder);

                            // SHIFT SHAPE Z ORDER TO FLOW CONNECTOR SHAPES MAX Z ORDER;
                            if (wiredLinkConnectorMaxZOrder > z)
                            {
                                var avalZOrders = from shape in parentShape.Store.ElementDirectory.FindElements<ShapeElement>() 
                                                  let shapeZ = shape.ZOrder 
                                                  where shapeZ > wiredLinkConnectorMaxZOrder orderby shapeZ select shapeZ;

                                z = wiredLinkConnectorMaxZOrder + 1;
                                // Searches for the first free slot above the connectors. Starting
                                // at max + 1, each z order in the store that is not greater than
                                // the candidate pushes the candidate to that value + 1. For
                                // example, with max 5 and existing orders 6 and 7, the result is
                                // 8. This scan covers every shape in the store, not only the ones
                                // in the lane.
                                foreach (double ordering in avalZOrders)
                                {

                                    if (z < ordering)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        z = ordering + 1;
                                    }
                                }

                                parentShape.ZOrder = z;
                            }
                        }

                    }
                }
            }
        }
    }
}
