namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBSLP

    /// <summary>
    /// GUI shape for the FBSLP class, used in order to find hot-spot locations based on the size and position 
    /// on the screen of the shapes that represent brick types and where the connection is drawn.
    /// </summary>
    [CLSCompliant(true)]
    public class FBSLPShape : FBSLPShapeBase
    {
        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBSLPShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of inport.</returns>
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // id shapes parameters
            double width = 0d;
            // In-ports sit on the left edge, so x is 0. The rows start at y 0.5 and are 0.27
            // apart.
            double yLocation = 0.5;
            double delta = 0.27;

            // calcu id
            int numOfInports = 12;
            // With leftRight at 0, the direction term in the return value is always zero, so every
            // port sits exactly on its row.
            int leftRight = 0;  //  full visibility
            int iPortNum = terminal.PortNum;
            // Ports 8 and 9 are swapped with ports 12 and 13, so the drawn row order differs from
            // the port numbering. For example, PortNum 8 is drawn on row 12 at y 0.5 + 11 × 0.27 =
            // 3.47.
            if (iPortNum == 8)
            {
                iPortNum = 12;
            }
            else if (iPortNum == 9)
            {
                iPortNum = 13;
            }
            else if (iPortNum == 12)
            {
                iPortNum = 8;
            }
            else if (iPortNum == 13)
            {
                iPortNum = 9;
            }
            // The direction is taken from the original port number, not from the swapped row
            // index.
            double dir = (terminal.PortNum % 2 == 0) ? -1 : 1;
            double drotation = delta / (numOfInports);
            // Rows are one-based: port 1 sits at y 0.5 and each following row adds 0.27.
            return new PointD(width, yLocation + (iPortNum - 1) * delta + dir * leftRight * drotation);
        }

        /// <summary>
        /// Return the exact location of outport corresponding to the size and position of shapes in FBSLPShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            // Out-ports are placed entirely by the shared helper.
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBSLPShape.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double xLocation = 1.2;
            double yLocation = 0.5;
            double delta = 0.27;
            // Ports 14 to 19 are placed by hand as three pairs, with the left port at x 2.0 and
            // the right port at x 3.3. The offset of 0.135 is half a row. For example, ports 14
            // and 15 sit at y 0.5 + 8 × 0.27 − 0.135 = 2.525.
            if (terminal.PortNum == 14)
            {
                return new PointD(xLocation + 0.8, yLocation + 8 * delta - 0.135);
            }
            if (terminal.PortNum == 15)
            {
                return new PointD(xLocation + 2.1, yLocation + 8 * delta - 0.135);
            }
            if (terminal.PortNum == 16)
            {
                // Ports 16 and 17 sit half a row below row 9, at y 0.5 + 2.43 + 0.135 = 3.065.
                return new PointD(xLocation + 0.8, yLocation + 9 * delta + 0.135);
            }
            if (terminal.PortNum == 17)
            {
                return new PointD(xLocation + 2.1, yLocation + 9 * delta + 0.135);
            }
            if (terminal.PortNum == 18)
            {
                // Ports 18 and 19 sit half a row below row 11, at y 3.605. Row 10 is left empty.
                return new PointD(xLocation + 0.8, yLocation + 11 * delta + 0.135);
            }
            if (terminal.PortNum == 19)
            {
                return new PointD(xLocation + 2.1, yLocation + 11 * delta + 0.135);
            }
            else
            {
                // All other parameter ports fall back to the shared column at x 1.2, with a step
                // of 0.27.
                return this.CalculateParameterPortLocation(terminal, xLocation, yLocation, delta);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSLPShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBSLPShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSLPShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
