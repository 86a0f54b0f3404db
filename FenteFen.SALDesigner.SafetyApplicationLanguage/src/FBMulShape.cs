/*
 * Draws the FBMul block shape. Its input and output port positions come from the inherited
 * calculations. Parameter ports are placed from a fixed block size of 1.65 by 0.5 and a 0.4
 * overflow indicator width.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBMulShape : FBMulShapeBase
    {
        public FBMulShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBMulShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBMulShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public override PointD GetTerminalLocation(InPort terminal)
        {
            // The second argument 0 is passed to the inherited calculator for every in-port of
            // this block.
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

            // The same three sizes are used for every parameter port of this block, whatever its
            // name.
            return CalculateParameterPortLocation(terminal, fbW, fbH, oifW);
        }
    }
}
