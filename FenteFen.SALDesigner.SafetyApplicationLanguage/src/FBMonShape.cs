using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the Mon block.
    /// </summary>
    [CLSCompliant(true)]
    public class FBMonShape : FBMonShapeBase
    {
        #region Non-generated code
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // VarIds 4 to 7 go to row -1. VarIds 9, 10, 13 and 14 go to row 1. All others, such as
            // 8, 11 and 12, stay in row 0.
            int parameterPortRow = 0;
            if (terminal.VarId >= 4 && terminal.VarId <= 7)
            {
                parameterPortRow = -1;
            }
            else if (terminal.VarId == 9 || terminal.VarId == 10 || terminal.VarId == 13 || terminal.VarId == 14)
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
            double portWidth = 1.65;
            // The height is 0.55, taller than the 0.5 used on the other shapes.
            double height = 0.55;
            double delta = 0.4;

            return CalculateParameterPortLocation(terminal, portWidth, height, delta);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// FBMonShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBMonShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBMonShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBMonShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
