namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBLoadSensing

    /// <summary>
    /// GUI shape for the FBLoadSensing class
    /// </summary>
    [CLSCompliant(true)]
    public class FBLoadSensingShape : FBLoadSensingShapeBase
    {
        /// <summary>
        /// Function to intialize the shape. Includes initializing the actions to generate for automatic toggling of lamp images and for showing the table.
        /// </summary>
        /// <param name="shapeFields">
        /// Shape field list to initialize.
        /// </param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The base call has to run first, because it creates the named image fields that each
            // lookup below replaces.
            base.InitializeShapeFields(shapeFields);

            ShapeField currShapeField = null;
            ShapeField newShapeField = null;

            // trigger
            currShapeField = shapeFields.FirstOrDefault(field => field.Name == "activate");
            // If the field is absent or is not an ImageField, it is left as it is and no click
            // behaviour is attached.
            if (currShapeField != null && currShapeField is ImageField)
            {
                shapeFields.Remove(currShapeField);
                // Both the "activate" and "deactivate" images are bound to the Outside property,
                // so clicking either one toggles that single boolean.
                newShapeField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(FBLoadSensingBase.OutsideDomainPropertyId), (ImageField)currShapeField);
                shapeFields.Add(newShapeField);
            }

            // reset
            currShapeField = shapeFields.FirstOrDefault(field => field.Name == "deactivate");
            if (currShapeField != null && currShapeField is ImageField)
            {
                shapeFields.Remove(currShapeField);
                // This binds to the same Outside property as the "activate" field above. The two
                // images are the two visual states of one flag.
                newShapeField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(FBLoadSensingBase.OutsideDomainPropertyId), (ImageField)currShapeField);
                shapeFields.Add(newShapeField);
            }

            // table icon
            currShapeField = shapeFields.FirstOrDefault(field => field.Name == "TableIcon");
            // The table icon gets a click action that shows a table instead of toggling a
            // property, so no domain property is passed to it.
            if (currShapeField != null && currShapeField is ImageField)
            {
                shapeFields.Remove(currShapeField);
                newShapeField = new ClickToShowTableImageField((ImageField)currShapeField);
                shapeFields.Add(newShapeField);
            }
        }

        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBLoadSensingShape.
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
        /// Return the exact location of outport corresponding to the size and position of shapes in FBLoadSensingShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBLoadSensingShape.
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
        public FBLoadSensingShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBLoadSensingShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBLoadSensingShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
