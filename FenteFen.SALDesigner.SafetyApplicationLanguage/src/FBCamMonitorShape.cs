namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBCamMonitor

    /// <summary>
    /// GUI shape for the FBCamMonitor class
    /// </summary>
    [CLSCompliant(true)]
    public class FBCamMonitorShape : FBCamMonitorShapeBase
    {
        /// <summary>
        /// Function to intialize the shape. Includes initializing the actions to generate for automatic toggling of lamp images on the excentric and pendulum modes.
        /// </summary>
        /// <param name="shapeFields">
        /// Shape field list to initialize.
        /// </param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The base call has to run first, because it creates the named image fields that the
            // loop below looks up and replaces.
            base.InitializeShapeFields(shapeFields);

            ShapeField currShapeField = null;
            ShapeField newShapeField = null;
            // The Act and Deact images of each mode share one boolean property, so clicking either
            // image flips that mode.
            foreach (var fieldToModify in new[]
            {
                Tuple.Create("ExcentricModeAct",    FBCamMonitorBase.ExcentricModeDomainPropertyId),
                Tuple.Create("ExcentricModeDeact",  FBCamMonitorBase.ExcentricModeDomainPropertyId),
                Tuple.Create("PendulumModeAct",     FBCamMonitorBase.PendulumModeDomainPropertyId),
                Tuple.Create("PendulumModeDeact",   FBCamMonitorBase.PendulumModeDomainPropertyId),
            })
            {
                var fieldName = fieldToModify.Item1;
                var guid = fieldToModify.Item2;

                // Only the first field with a matching name is taken. A missing field, or one that
                // is not an ImageField, is left unchanged.
                currShapeField = shapeFields.FirstOrDefault(field => field.Name == fieldName);
                if (currShapeField != null && currShapeField is ImageField)
                {
                    // The old field is removed before the wrapper is added, so the name appears
                    // only once in the list. The wrapper goes to the end of the list.
                    shapeFields.Remove(currShapeField);
                    newShapeField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(guid), (ImageField)currShapeField);
                    shapeFields.Add(newShapeField);
                }
            }
        }

        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBCamMonitorShape.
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
        /// Return the exact location of outport corresponding to the size and position of shapes in FBCamMonitorShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBCamMonitorShape.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double xLocation = 1.4;
            // This block uses a narrower layout: x 1.4 and a step of 0.27, where most blocks use
            // 1.65 and 0.4. The step must match the row height of the block image.
            double yLocation = 0.5;
            double delta = 0.27;

            return this.CalculateParameterPortLocation(terminal, xLocation, yLocation, delta);

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCamMonitorShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBCamMonitorShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCamMonitorShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
