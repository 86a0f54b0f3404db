/*
 * Print-side wrapper for one output port shape: it keeps the shape, reaches the model port through
 * the shape's model element, and stores the shape's absolute bounding box as a PDF rectangle when
 * constructed. PdfDrawLayout uses that rectangle to place the port name and assigned variable
 * relative to the printed region.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfOutPort : PdfShapePortElement
    {
        #region Fields

        private OutPort mOutPort;
        private PdfSharp.Drawing.XRect mOutPortShapeXRect;

        #endregion Fields

        #region Constructors

        public PdfOutPort(PdfOutPorts parent, OutPortShape outpShape)
            : base(parent)
        {
            this.OutPortShape = outpShape;
            // Each coordinate goes through PdfPrintHelper.ConvertToXRectSize once, here; later
            // changes to the shape do not move this rectangle unless it is set again.
            this.mOutPortShapeXRect = new PdfSharp.Drawing.XRect(
                PdfPrintHelper.ConvertToXRectSize(this.OutPortShape.AbsoluteBoundingBox.X),
                PdfPrintHelper.ConvertToXRectSize(this.OutPortShape.AbsoluteBoundingBox.Y),
                PdfPrintHelper.ConvertToXRectSize(this.OutPortShape.AbsoluteBoundingBox.Width),
                PdfPrintHelper.ConvertToXRectSize(this.OutPortShape.AbsoluteBoundingBox.Height));
        }

        #endregion Constructors

        #region Properties

        public PdfOutPorts OutPorts
        {
            get { return this.Parent as PdfOutPorts; }
        }

        public OutPortShape OutPortShape
        {
            get;
            set;
        }

        public OutPort OutPort
        {
            get
            {
                // Read from the shape on each access; the cast throws if the model element is not
                // an OutPort.
                return (OutPort)this.OutPortShape.ModelElement;
            }
            set
            {
                mOutPort = value;
            }
        }

        public PdfSharp.Drawing.XRect OutPortShapeXRect
        {
            get
            {
                return this.mOutPortShapeXRect;
            }
            set
            {
                this.mOutPortShapeXRect = value;
            }
        }

        #endregion Properties

    }
}
