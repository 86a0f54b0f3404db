/*
 * Gives FBTon2Shape its port placement and its constructors; unlike most shapes here, it raises
 * one specific in-port by passing a larger height offset to the in-port helper.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBTon2Shape : FBTon2ShapeBase
    {
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            int heightOffset = 0;
            // Only the in-port whose VarId is 2 gets a heightOffset of 30; every other VarId uses
            // 0, and both branches call the same helper, so the offset is the only difference.
            if (terminal.VarId == 2)
            {
                heightOffset = 30;
                return this.CalculateInPortLocation(terminal, heightOffset);
            }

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
            // Parameter ports use the common 1.65 width, 0.5 height and 0.4 spacing.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// Resolves the store's default partition for this class id, or null when the store is
        /// null, then chains to the partition constructor.
        /// </summary>
        public FBTon2Shape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBTon2ShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBTon2Shape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
