using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Represents a serializer of <see cref="FBSBTShapeBase"/>.
    /// </summary>
    public class FBSBTShapeSerializer : FBSBTShapeSerializerBase
    {
        /// <summary>
        /// Constructor of the serializer.
        /// </summary>
        public FBSBTShapeSerializer()
            : base()
        {
        }     
    }
}
