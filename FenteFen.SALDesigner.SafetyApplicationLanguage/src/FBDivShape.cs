namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBDiv

    /// <summary>
    /// GUI shape for the FBDiv class
    /// </summary>
    [CLSCompliant(true)]
    public class FBDivShape : FBDivShapeBase
    {
        /// <summary>
        /// Function to intialize the shape. Includes initializing the actions to generate for automatic toggling of lamp images on rounding of division result for example.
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
            // Each field name is paired with the rounding property it toggles. The Activated and
            // Deactivated images of one option share a property, so clicking either image flips
            // the same boolean.
            foreach (var fieldToModify in new[]
            {
                Tuple.Create("Floor_Activated",   FBDivBase.DivisionRounding_FloorDomainPropertyId),
                Tuple.Create("Floor_Deactivated", FBDivBase.DivisionRounding_FloorDomainPropertyId),
                Tuple.Create("Ceil_Activated",    FBDivBase.DivisionRounding_CeilDomainPropertyId),
                Tuple.Create("Ceil_Deactivated",  FBDivBase.DivisionRounding_CeilDomainPropertyId),
                Tuple.Create("Round_Activated",   FBDivBase.DivisionRounding_RoundDomainPropertyId),
                Tuple.Create("Round_Deactivated", FBDivBase.DivisionRounding_RoundDomainPropertyId)
            })
            {
                var fieldName = fieldToModify.Item1;
                var guid = fieldToModify.Item2;

                // Only the first field with a matching name is taken. If no field matches, or the
                // match is not an ImageField, that entry is skipped and the shape keeps its plain
                // field.
                currShapeField = shapeFields.FirstOrDefault(field => field.Name == fieldName);
                if (currShapeField != null && currShapeField is ImageField)
                {
                    // The old field is removed before the wrapper is added, so the list never
                    // holds two fields with the same name. The replacement is appended, so it
                    // moves to the end of the list.
                    shapeFields.Remove(currShapeField);
                    // The wrapper wraps the existing ImageField. The property is resolved through
                    // this shape's store, so the click is bound to the rounding property of the
                    // element shown by this shape.
                    newShapeField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(guid), (ImageField)currShapeField);
                    shapeFields.Add(newShapeField);
                }
            }
        }

        /// <summary>
        /// Return the exact location of inport corresponding to the size and position of shapes in FBDivShape.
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
        /// Return the exact location of outport corresponding to the size and position of shapes in FBDivShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }
    
        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBDivShape.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double xLocation = 1.65;
            // These spacing values are shared by FBCounter, FBAdd, FBSpeed, FBLoadSensing, FBSLI
            // and FBSLI2. If this block's image is redrawn, update the values here as well.
            double yLocation = 0.5;
            double delta = 0.4;

            return this.CalculateParameterPortLocation(terminal, xLocation, yLocation, delta);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBDivShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBDivShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBDivShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
