using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape for the ConnShutdown block.
    /// </summary>
    [CLSCompliant(true)]
    public class FBConnShutdownShape : FBConnShutdownShapeBase
    {
        #region Non-generated code
        public override PointD GetTerminalLocation(InPort terminal)
        {
            // Every input port is placed in row -1, not in the main row 0 that the AND and
            // Decouple shapes use.
            const int parameterPortRow = -1;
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
        /// FBConnShutdownShape domain class constructor.
        /// </summary>
        /// <param name="store"><see cref="Store"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBConnShutdownShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                this((store == null ? null : store.DefaultPartitionForClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape.DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBConnShutdownShape domain class constructor.
        /// </summary>
        /// <param name="partition"><see cref="Partition"/> where the element is to be created.</param>
        /// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> values for the element being created.</param>
        public FBConnShutdownShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
