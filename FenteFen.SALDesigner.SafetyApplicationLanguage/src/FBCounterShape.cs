namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBCounter

    /// <summary>
    /// GUI shape for the FBCounter class
    /// </summary>
    [CLSCompliant(true)]
    public class FBCounterShape : FBCounterShapeBase
    {

        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBCounterShape.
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
        /// Return the exact location of outport corresponding to the size and position of shapes in FBCounterShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }
    
        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBCounterShape.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double xLocation = 1.65;
            // The parameter column sits at x 1.65, starts at y 0.5 and steps 0.4 per parameter.
            // These values must match the block image.
            double yLocation = 0.5;
            double delta = 0.4;

            return this.CalculateParameterPortLocation(terminal, xLocation, yLocation, delta);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCounterShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBCounterShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCounterShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
