/*
 * Print-side wrapper for one input port shape: it keeps the shape, reaches the model port through
 * the shape's model element, and stores the shape's absolute bounding box as a PDF rectangle when
 * constructed. PdfDrawLayout reads the rectangle and the port to place the port name, channel
 * marks and assigned variable.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfInPort : PdfShapePortElement
    {
        #region Fields

        private InPort mInPort;
        private PdfSharp.Drawing.XRect mInPortShapeXRect;

        #endregion Fields

        #region Constructors

        public PdfInPort(PdfInPorts parent, InPortShape inpShape)
            : base(parent)
        {
            this.InPortShape = inpShape;
            // Each coordinate goes through PdfPrintHelper.ConvertToXRectSize once, here; later
            // changes to the shape do not move this rectangle unless it is set again.
            this.mInPortShapeXRect = new PdfSharp.Drawing.XRect(
                PdfPrintHelper.ConvertToXRectSize(this.InPortShape.AbsoluteBoundingBox.X),
                PdfPrintHelper.ConvertToXRectSize(this.InPortShape.AbsoluteBoundingBox.Y),
                PdfPrintHelper.ConvertToXRectSize(this.InPortShape.AbsoluteBoundingBox.Width),
                PdfPrintHelper.ConvertToXRectSize(this.InPortShape.AbsoluteBoundingBox.Height));
        }

        #endregion Constructors

        #region Properties

        public PdfInPorts InPorts
        {
            get { return this.Parent as PdfInPorts; }
        }

        public InPortShape InPortShape
        {
            get;
            set;
        }

        public InPort InPort
        {
            get
            {
                // Read from the shape on each access; the cast throws if the model element is not
                // an InPort.
                return (InPort)this.InPortShape.ModelElement;
            }
            set
            {
                mInPort = value;
            }
        }

        public PdfSharp.Drawing.XRect InPortShapeXRect
        {
            get
            {
                return this.mInPortShapeXRect;
            }
            set
            {
                this.mInPortShapeXRect = value;
            }
        }

        #endregion Properties
    }
}
