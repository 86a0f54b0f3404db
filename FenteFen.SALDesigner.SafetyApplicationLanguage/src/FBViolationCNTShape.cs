namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBViolationCNT

    /// <summary>
    /// GUI shape for the FBViolationCNT class
    /// </summary>
    [CLSCompliant(true)]
    public class FBViolationCNTShape : FBViolationCNTShapeBase
    {

        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBViolationCNTShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of inport.</returns>
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // With no extra vertical offset, in-ports start at the position the shared helper
            // computes on its own.
            int deltaY = 0; // offset for the first parameter
            return this.CalculateInPortLocation(terminal, deltaY);
        }

        /// <summary>
        /// Return the exact location of outport corresponding to the size and position of shapes in FBViolationCNTShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBViolationCNTShape.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double yLocation = 0.5;
            double delta = 0.4;

            // Parameter port numbers start at 6, so subtracting 6 gives a zero-based index into a
            // two-column grid.
            int iPortNum = terminal.PortNum - 6;
            // Even indices go in the left column at x 0.7 and odd indices in the right column at x
            // 1.85. Integer division puts each pair on one row, and the first row is row 5. For
            // example, PortNum 6 gives (0.7, 2.5), 7 gives (1.85, 2.5) and 8 gives (0.7, 2.9).
            return new PointD((iPortNum % 2 == 0) ? 0.7 : 1.85, yLocation + (5 + iPortNum / 2) * delta);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBViolationCNTShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBViolationCNTShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBViolationCNTShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
