/*
 * Gives FBRsShape its port placement and its constructors: in-ports and out-ports go straight to
 * the inherited helpers, and parameter ports use fixed width, height and spacing constants.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBRsShape : FBRsShapeBase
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
            // Parameter ports here use 1.65, 0.5 and 0.4, the same values as FBOrShape and
            // FBSrShape, so changing one shape does not change the others.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// Looks up the store's default partition for FBRsShape's class id, passes null when no
        /// store is given, then chains to the partition constructor.
        /// </summary>
        public FBRsShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBRsShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBRsShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
