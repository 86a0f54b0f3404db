/*
 * Gives FBTwohandShape its port placement and its constructors, with a uniform in-port offset of
 * -1 and the narrowest parameter-port width among the shapes in this document.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBTwohandShape : FBTwohandShapeBase
    {
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            // -1 applies to every in-port of this shape, while most shapes here pass 0.
            int heightOffset = -1;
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
            // WidthPercentage 0.75 is the smallest width passed to the parameter-port helper by
            // any shape here; height and spacing match the common 0.5 and 0.4.
            const double WidthPercentage = 0.75;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// Resolves the store's default partition for this class id, or null when no store is
        /// given, then chains on.
        /// </summary>
        public FBTwohandShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBTwohandShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBTwohandShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
