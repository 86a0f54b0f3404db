using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the EDM block.
    /// </summary>
    [CLSCompliant(true)]
    public class FBEdmShape : FBEdmShapeBase
    {
        #region Non-generated code
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // Every input port is placed in row 1.
            const int parameterPortRow = 1;
            return CalculateInPortLocation(terminal, parameterPortRow);
        }

        public override PointD GetTerminalLocation(OutPort terminal)
        {
            return CalculateOutPortLocation(terminal);
        }

        public override PointD GetTerminalLocation(ParameterPort terminal)
        {
            // The width is 2, wider than the 1.65 used by most of the other shapes.
            double portWidth = 2;
            double height = 0.5;
            double delta = 0.4;

            return CalculateParameterPortLocation(terminal, portWidth, height, delta);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// FBEdmShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBEdmShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBEdmShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBEdmShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
