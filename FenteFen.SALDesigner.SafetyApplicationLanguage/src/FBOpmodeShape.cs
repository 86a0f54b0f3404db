/*
 * Gives FBOpmodeShape its port placement and its constructors: in-ports and out-ports go unchanged
 * to the inherited helpers, while parameter ports use this shape's own width, height and spacing
 * constants.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBOpmodeShape : FBOpmodeShapeBase
    {
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            int heightOffset = 0;
            return this.CalculateInPortLocation(terminal, heightOffset);
        }

 
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            ParameterPort terminal)
        {
            // WidthPercentage 1.1 lies between FBTwohandShape's 0.75 and the 1.65 that most shapes
            // here use; height 0.5 and spacing 0.4 match theirs.
            const double WidthPercentage = 1.1;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// Resolves the store's default partition for this class id, or passes null when the store
        /// is null, then defers to the partition constructor.
        /// </summary>
        public FBOpmodeShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBOpmodeShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBOpmodeShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
