using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the Decouple block. Its input ports use row 0, as on the AND shape.
    /// </summary>
    [CLSCompliant(true)]
    public class FBDecoupleShape : FBDecoupleShapeBase
    {
        #region Non-generated code
        public override PointD GetTerminalLocation(InPort terminal)
        {
            return CalculateInPortLocation(terminal, 0);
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
        /// FBDecoupleShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBDecoupleShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBDecoupleShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBDecoupleShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
