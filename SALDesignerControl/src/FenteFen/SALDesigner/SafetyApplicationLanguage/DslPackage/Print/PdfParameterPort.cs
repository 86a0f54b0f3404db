/*
 * Print-side wrapper for one parameter port shape: it keeps the shape, reaches the model port
 * through the shape's model element, and stores the shape's absolute bounding box as a PDF
 * rectangle when constructed. PdfDrawLayout starts from that rectangle and then shifts the name
 * and timing text by block-specific offsets.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfParameterPort : PdfShapePortElement
    {
        #region Fields

        private ParameterPort mParameterPort;
        private PdfSharp.Drawing.XRect mParamPortShapeXRect;
       
        #endregion Fields

        #region Constructors

        public PdfParameterPort(PdfParameterPorts parent, ParamPortShape parampShape)
            : base(parent)
        {
            this.ParamPortShape = parampShape;
            // Each coordinate goes through PdfPrintHelper.ConvertToXRectSize once, here; later
            // changes to the shape do not move this rectangle unless it is set again.
            this.mParamPortShapeXRect = new PdfSharp.Drawing.XRect(
                PdfPrintHelper.ConvertToXRectSize(this.ParamPortShape.AbsoluteBoundingBox.X),
                PdfPrintHelper.ConvertToXRectSize(this.ParamPortShape.AbsoluteBoundingBox.Y),
                PdfPrintHelper.ConvertToXRectSize(this.ParamPortShape.AbsoluteBoundingBox.Width),
                PdfPrintHelper.ConvertToXRectSize(this.ParamPortShape.AbsoluteBoundingBox.Height));
        }

        #endregion Constructors

        #region Properties

        public PdfParameterPorts ParameterPorts
        {
            get { return this.Parent as PdfParameterPorts; }
        }

        public ParamPortShape ParamPortShape
        {
            get;
            set;
        }

        public ParameterPort ParameterPort
        {
            get
            {
                // Read from the shape on each access; the cast throws if the model element is not
                // a ParameterPort.
                return (ParameterPort)this.ParamPortShape.ModelElement;
            }
            set
            {
                mParameterPort = value;
            }
        }

        public PdfSharp.Drawing.XRect ParamPortShapeXRect
        {
            get
            {
                return this.mParamPortShapeXRect;
            }
            set
            {
                this.mParamPortShapeXRect = value;
            }
        }

        #endregion Properties
    }
}
