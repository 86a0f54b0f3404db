/*
 * Gives FBXorShape its port placement and its constructors. In-port and out-port positions are
 * computed directly with one shared stacking formula instead of through the inherited helpers,
 * while parameter ports still use the helper with width 1.65, height 0.5 and spacing 0.4.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBXorShape : FBXorShapeBase
    {
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            const double Xpos = 0; //make it a constant, no need to calculate it again
            const double HeightPercentage = 0.5;
            const double SPACING = 0.27;
            const int PosOffset = -1;

            // Ports are stacked 0.27 apart and nudged by one twelfth of that, 0.0225, with odd
            // PortNum values made smaller and even ones made larger: port 1 gives 0.5 + 0 - 0.0225
            // - 0.27 = 0.2075, and port 2 gives 0.5 + 0.27 + 0.0225 - 0.27 = 0.5225.
            double side = terminal.PortNum % 2 == 0 ? -1 : 1;
            double step = SPACING / 12;

            return new Microsoft.VisualStudio.Modeling.Diagrams.PointD(
                Xpos,
                (HeightPercentage + ((terminal.PortNum - 1) * SPACING)) + (side * PosOffset * step) -
                SPACING);
        }

        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            OutPort terminal)
        {
            // The x position is read from the current bounding box, so out-ports stay 0.1 inside
            // the right edge when the shape is resized; the y position uses the same formula as
            // the in-ports.
            double xpos = this.AbsoluteBoundingBox.Width - 0.1;
            const double HeightPercentage = 0.5;
            const double SPACING = 0.27;
            const int PosOffset = -1;

            double side = terminal.PortNum % 2 == 0 ? -1 : 1;
            double step = SPACING / 12;

            return new Microsoft.VisualStudio.Modeling.Diagrams.PointD(
                xpos,
                (HeightPercentage + ((terminal.PortNum - 1) * SPACING)) + (side * PosOffset * step) -
                SPACING);
        }

        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            ParameterPort terminal)
        {
            // Parameter ports use the common helper values, so only the in-ports and out-ports of
            // this shape are positioned by hand.
            const double WidthPercentage = 1.65;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.4;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        /// <summary>
        /// A null store gives a null partition; otherwise FBXorShape's default partition in the
        /// store is used before chaining to the partition constructor.
        /// </summary>
        public FBXorShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBXorShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBXorShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
