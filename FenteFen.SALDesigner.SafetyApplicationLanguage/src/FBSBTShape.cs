namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBSBT

    /// <summary>
    /// GUI shape for the FBSBT class, used in order to find hot-spot locations based on the size and position 
    /// on the screen of the shapes that represent brick types and where the connection is drawn.
    /// </summary>
    [CLSCompliant(true)]
    public class FBSBTShape : FBSBTShapeBase
    {
        /// <summary>
        /// Return the exact location of the inport on FBSBT.
        /// </summary>
        /// <param name="terminal">InPort to compute the location for.</param>
        /// <returns>The exact location of the inport.</returns>
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // With no vertical offset, in-ports are placed where the shared helper places them.
            return CalculateInPortLocation(terminal, 0);
        }

        /// <summary>
        /// Returns the exact location of the outport on FBSBT.
        /// </summary>
        /// <param name="terminal">OutPort to compute the location for.</param>
        /// <returns>Exact location of the outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            // Out-ports are placed entirely by the shared helper.
            return CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter on FBSBT.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double x = 1.2;
            double y = 0.5;
            double delta = 0.27;
            // This block uses a narrower layout: x 1.2 and a step of 0.27, where most blocks use
            // 1.65 and 0.4. The values must match the block image.
            return CalculateParameterPortLocation(terminal, x, y, delta);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSBTShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBSBTShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBSBTShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
