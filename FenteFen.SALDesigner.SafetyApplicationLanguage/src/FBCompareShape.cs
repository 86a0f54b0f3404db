namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    #region FBCompare

    /// <summary>
    /// GUI shape for the FBCompare class
    /// </summary>
    [CLSCompliant(true)]
    public class FBCompareShape : FBCompareShapeBase
    {
        /// <summary>
        /// Function to intialize the shape. Includes initializing the actions to generate for automatic toggling of lamp images on the compare mode.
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
            // Each comparison mode has two images, Activated and Deactivated, and both are bound
            // to that mode's boolean property. Clicking either image toggles the same mode.
            foreach (var fieldToModify in new[]
            {
                Tuple.Create("FBCompareMode_1oo2_Activated", FBCompareBase.CompareMode_1oo2DomainPropertyId),
                Tuple.Create("FBCompareMode_1oo2_Deactivated", FBCompareBase.CompareMode_1oo2DomainPropertyId),
                Tuple.Create("FBCompareMode_2oo3_Activated", FBCompareBase.CompareMode_2oo3DomainPropertyId),
                Tuple.Create("FBCompareMode_2oo3_Deactivated", FBCompareBase.CompareMode_2oo3DomainPropertyId),
                Tuple.Create("FBCompareMode_3oo5_Activated", FBCompareBase.CompareMode_3oo5DomainPropertyId),
                Tuple.Create("FBCompareMode_3oo5_Deactivated", FBCompareBase.CompareMode_3oo5DomainPropertyId)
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
        /// Return the exact location of inport corresponding to the size and position of shapes in FBCompareShape.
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
        /// Return the exact location of outport corresponding to the size and position of shapes in FBCompareShape.
        /// </summary>
        /// <param name="terminal">Terminal to compute the location for.</param>
        /// <returns>Exact location of outport.</returns>
        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Returns the exact location of the parameter corresponding to the size
        /// and position of shapes in FBCompare.
        /// </summary>
        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // location of all variable terminals to compare
            double xLocation = 2;
            // This block uses its own layout: x 2 and a start y of 0.55, where most blocks use
            // 1.65 and 0.5. The step is still 0.4.
            double yLocation = 0.55;
            double delta = 0.4;

            return this.CalculateParameterPortLocation(terminal, xLocation, yLocation, delta);

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCompareShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBCompareShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public FBCompareShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    #endregion
}
