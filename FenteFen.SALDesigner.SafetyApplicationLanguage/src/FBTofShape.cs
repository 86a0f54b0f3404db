using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the off-delay timer block. Its inputs and outputs use the shared helpers without
    /// changes; its parameter ports use the same layout values as the other timers.
    /// </summary>
    [CLSCompliant(true)]
    public class FBTofShape : FBTofShapeBase
    {
        /// <summary>
        /// Return the location of an input parameter on TOF
        /// </summary>
        /// <param name="terminal">The input terminal</param>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            // Zero means no extra vertical shift, so inputs get the helper's default spacing.
            int heightOffset = 0;
            return this.CalculateInPortLocation(terminal, heightOffset);
        }

        /// <summary>Returns the location of an output parameter on a TOF</summary>
        /// <param name="terminal">The output terminal</param>
        /// <returns>PointD containing the output port</returns>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>Returns the location of an abstract parameter on a TOF Shape</summary>
        /// <param name="terminal">The parameter terminal</param>
        /// <returns>PointD containing the parameter port</returns>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            ParameterPort terminal)
        {
            // The same values as FBTonShape and FBTon2Shape. Keep them equal so the timer blocks
            // place their parameter ports the same way.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// A null store gives a null partition, which goes on to the base constructor.
        /// </summary>
        public FBTofShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBTofShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBTofShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
