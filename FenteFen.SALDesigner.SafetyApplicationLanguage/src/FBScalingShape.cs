/*
 * Draws the scaling block shape and turns its rounding image fields into click-to-toggle fields
 * bound to the floor, ceil and round properties. It also places parameter port labels according to
 * the port's name. Input and output port positions come from the inherited calculations. Parameter
 * port positions use a 1.65 by 0.5 block size, with the height raised to 0.70 for parameter ports
 * other than the two scaling-factor ports.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBScalingShape : FBScalingShapeBase
    {
        public FBScalingShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBScalingShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBScalingShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Runs after the base fields are built, so the named image fields already exist to be
        /// replaced. Each activated and deactivated pair is bound to the same domain property. A
        /// name with no field, or whose field is not an ImageField, is skipped. Each replacement
        /// wraps the old image field and is appended, so replaced fields end up at the end of the
        /// list.
        /// </summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            base.InitializeShapeFields(shapeFields);

            ShapeField oldImageField = null;
            ShapeField newField = null;
            var roundingImageFields = new [] {
                    Tuple.Create("Floor_Activated", FBScalingBase.DivisionRounding_FloorDomainPropertyId),
                    Tuple.Create("Floor_Deactivated", FBScalingBase.DivisionRounding_FloorDomainPropertyId),
                    Tuple.Create("Ceil_Activated",FBScalingBase.DivisionRounding_CeilDomainPropertyId),
                    Tuple.Create("Ceil_Deactivated",FBScalingBase.DivisionRounding_CeilDomainPropertyId),
                    Tuple.Create("Round_Activated",FBScalingBase.DivisionRounding_RoundDomainPropertyId),
                    Tuple.Create("Round_Deactivated",FBScalingBase.DivisionRounding_RoundDomainPropertyId)
                };

            foreach(var roundingImageField in roundingImageFields)
            {
                var fieldName = roundingImageField.Item1;
                var domainPropertyId = roundingImageField.Item2;

                oldImageField = shapeFields.FirstOrDefault(field => field.Name == fieldName);

                if (oldImageField != null && oldImageField is ImageField)
                {
                    shapeFields.Remove(oldImageField);
                    newField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(domainPropertyId), (ImageField)oldImageField);
                    shapeFields.Add(newField);
                }
            }
        }

        public override PointD GetTerminalLocation(InPort terminal)
        {
            return CalculateInPortLocation(terminal, 0);
        }

        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return CalculateOutPortLocation(terminal);
        }

        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            //function block shape width
            double fbW = 1.65;

            //function block shape height
            double fbH = 0.500;

            //OverflowIndicatorOut shape width
            double oifW = 0.400;

            ParamPortShape paramPortShape = null;
            
            // Only the first ParamPortShape of the port is used. If there is no such shape, or it
            // has no PortName decorator, the label is untouched and the 0.5 height is kept.
            foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(terminal))
            {
                paramPortShape = pe as ParamPortShape;
                if (paramPortShape != null)
                {
                    Decorator decorator = paramPortShape.FindDecorator("PortName");
                    if (decorator == null) { break; }
                    // The two scaling-factor ports get their label centred under the port. Any
                    // other port gets its label under the left edge, and 0.70 instead of 0.5 is
                    // passed as the height.
                    if (terminal.Name.CompareTo("Scaling Factor Multiplier") == 0 ||
                            terminal.Name.CompareTo("Scaling Factor Divisor") == 0)
                    {
                        (decorator as ShapeDecorator).Position = ShapeDecoratorPosition.OuterBottomCenter;
                    }
                    else
                    {
                        (decorator as ShapeDecorator).Position = ShapeDecoratorPosition.OuterBottomLeft;
                        fbH = 0.70;
                    }
                    break;
                }
            }
            return CalculateParameterPortLocation(terminal, fbW, fbH, oifW);
        }
    }
}
