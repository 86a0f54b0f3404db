/*
 * Gives the muting function block shape its terminal placement and turns six of its image fields
 * into clickable switches bound to boolean domain properties. When the shape's fields are
 * initialized, the base fields are built first and then the matching image fields are swapped out.
 * The terminal location overrides pass each port kind to a shared base calculation: in-ports get a
 * row chosen from their VarId, and parameter ports get fixed sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class FBMutingShape : FBMutingShapeBase
    {
        #region Non-Generated code
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The base call must run first, because it fills shapeFields with the fields that the
            // loop below searches by name; without it there would be nothing to replace.
            base.InitializeShapeFields(shapeFields);

            // Each entry pairs a field name with the domain property its switch is bound to; the
            // two names in each pair share one property, so both "activate" and "deactivate" are
            // bound to SequentialInputs.
            List<Tuple<string, Guid>> fieldsToReplace = new List<Tuple<string, Guid>>()
            {
                Tuple.Create<string, Guid>("activate", FBMutingBase.SequentialInputsDomainPropertyId),
                Tuple.Create<string, Guid>("deactivate", FBMutingBase.SequentialInputsDomainPropertyId),
                Tuple.Create<string, Guid>("BackwardsAct", FBMutingBase.BackwardsModeDomainPropertyId),
                Tuple.Create<string, Guid>("BackwardsDeact", FBMutingBase.BackwardsModeDomainPropertyId),
                Tuple.Create<string, Guid>("OSSDCheckOptionalAct", FBMutingBase.OSSDCheckOptionalDomainPropertyId),
                Tuple.Create<string, Guid>("OSSDCheckOptionalDeact", FBMutingBase.OSSDCheckOptionalDomainPropertyId),
            };

            foreach (Tuple<string, Guid> tuple in fieldsToReplace)
            {
                string fieldName = tuple.Item1;
                Guid fieldPropertyId = tuple.Item2;

                // Only the first field with the name is taken; a name with no field, or a field
                // that is not an ImageField, is left untouched.
                ShapeField shapeField = shapeFields.FirstOrDefault((field) => field.Name == fieldName);
                if (shapeField != null && shapeField is ImageField)
                {
                    // The original field is removed, and the replacement, built from the looked-up
                    // domain property and the old ImageField, is appended to the end of the list
                    // rather than put back at the old position.
                    shapeFields.Remove(shapeField);
                    ShapeField switchShapeField = new ClickToToggleBooleanImageField(Store.DomainDataDirectory.FindDomainProperty(fieldPropertyId), (ImageField)shapeField);
                    shapeFields.Add(switchShapeField);
                }
            }
        }

        public override PointD GetTerminalLocation(InPort terminal)
        {
            // Row 0 is the default; VarId 4, 5, 8 and 9 give -1 and VarId 2, 3, 6 and 7 give 1, so
            // VarId 6 passes row 1 and VarId 10 passes row 0 to the base calculation.
            int parameterPortRow = 0;
            if (terminal.VarId == 4 || terminal.VarId == 5 || terminal.VarId == 8 || terminal.VarId == 9)
            {
                parameterPortRow = -1;
            }
            else if (terminal.VarId == 2 || terminal.VarId == 3 || terminal.VarId == 6 || terminal.VarId == 7)
            {
                parameterPortRow = 1;
            }

            return CalculateInPortLocation(terminal, parameterPortRow);
        }

        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return CalculateOutPortLocation(terminal);
        }

        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // The parameter port width of 1.75 is wider than the 1.65 used by most of the other
            // function block shapes; height and delta are the same.
            double portWidth = 1.75;
            double height = 0.5;
            double delta = 0.4;
            return CalculateParameterPortLocation(terminal, portWidth, height, delta);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// FBMutingShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBMutingShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBMutingShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBMutingShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
