/*
 * Gives FBTonShape its port placement and its constructors: in-ports and out-ports use the
 * inherited helpers with no adjustment, and parameter ports use fixed constants.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBTonShape : FBTonShapeBase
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
            // Same 1.65, 0.5 and 0.4 as the other common shapes; FBTon2Shape differs from this
            // shape only in its in-port offset, not in these values.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// A null store gives a null partition; otherwise FBTonShape's default partition in the
        /// store is used before chaining to the partition constructor.
        /// </summary>
        public FBTonShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBTonShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBTonShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
