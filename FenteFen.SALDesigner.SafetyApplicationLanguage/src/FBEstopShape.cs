using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the Estop block.
    /// </summary>
    [CLSCompliant(true)]
    public class FBEstopShape : FBEstopShapeBase
    {
        #region Non-generated code
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // Inputs are placed in a row chosen by VarId. VarIds 3 to 10 go to row -1, 12 and 13
            // go to row 1, and every other VarId, including 11, stays in row 0.
            int parameterPortRow = 0;
            if (terminal.VarId >= 3 && terminal.VarId <= 10)
            {
                parameterPortRow = -1;
            }
            else if (terminal.VarId == 12 || terminal.VarId == 13)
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
            // The parameter port geometry is the same as on the AND shape.
            double portWidth = 1.65;
            double height = 0.5;
            double delta = 0.4;

            return CalculateParameterPortLocation(terminal, portWidth, height, delta);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// FBEstopShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBEstopShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBEstopShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBEstopShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
