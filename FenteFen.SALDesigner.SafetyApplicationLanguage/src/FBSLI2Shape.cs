namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBSLI2

    /// <summary>
    /// GUI shape for the FBSLI2 class, used in order to find hot-spot locations based on the size and position 
    /// on the screen of the shapes that represent brick types and where the connection is drawn.
    /// </summary>
    [CLSCompliant(true)]
    public class FBSLI2Shape : FBSLI2ShapeBase
    {
        /// <summary>
        /// Return the exact location of the inport on FBSLI2.
        /// </summary>
        /// <param name="terminal">InPort to compute the location for.</param>
        /// <returns>The exact location of the inport.</returns>
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // With no vertical offset, in-ports are placed where the shared helper places them.
            return CalculateInPortLocation(terminal, 0);
        }

        /// <summary>
        /// Returns the exact location of the outport on FBSLI2.
        /// </summary>
        /// <param name="terminal">OutPort to compute the location for.</param>
        /// <returns>Exact location of the outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            // Out-ports are placed entirely by the shared helper.
            return CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter on FBSLI2.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double x = 1.65;
            double y = 0.5;
            double delta = 0.4;
            // The parameter column sits at x 1.65, starts at y 0.5 and steps 0.4 per parameter.
            // These values must match the block image.
            return CalculateParameterPortLocation(terminal, x, y, delta);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSLI2Shape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBSLI2ShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSLI2Shape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
