/*
 * Gives FBOrShape its port placement and its constructors, passing in-ports and out-ports
 * unchanged to the inherited helpers and placing parameter ports with this shape's constants.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBOrShape : FBOrShapeBase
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
            // FBOrShape uses the common 1.65 width, 0.5 height and 0.4 spacing for parameter
            // ports, the same values as FBRsShape, FBSrShape and the timer-named shapes.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// A null store yields a null partition; otherwise the store's default partition for
        /// FBOrShape's class id is used before chaining to the partition constructor.
        /// </summary>
        public FBOrShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBOrShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBOrShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
