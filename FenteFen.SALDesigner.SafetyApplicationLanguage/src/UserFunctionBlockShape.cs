/*
 * Customizes the look and layout of a user function block shape: it swaps in its own icon field,
 * anchors the name next to the execution-order number, places port terminals, and sizes the shape
 * from the measured widths of its port names. GetTextWidthSizeByFunctionBlockPort measures each
 * port's name once and stores the width in a per-shape dictionary. The parameter terminal location
 * and CalculateGroupMinimumSize read only what is already stored there, so their results depend on
 * which ports have been measured beforehand. With nothing stored, every width counts as zero and
 * the minimum size is 2.15 by 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(true)]
    public class UserFunctionBlockShape : UserFunctionBlockShapeBase
    {

        /// <summary>
        /// Inherited.
        /// </summary>
        /// <param name="shapeFields"></param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The base call builds the fields first, so the "fbIcon" field can be found and
            // replaced here.
            base.InitializeShapeFields(shapeFields);

            string fieldName = "fbIcon";
            ShapeField fbIconField = ShapeElement.FindShapeField(shapeFields, fieldName);
            ImageField fbIconFieldExt = fbIconField as ImageField;

            if (fbIconFieldExt != null)
            {
                // The old field is removed before the replacement with the same name is added, so
                // the list holds one field under that name, and the new field keeps the image the
                // old one displays for this shape; nothing changes if the field is missing or is
                // not an ImageField.
                shapeFields.Remove(fbIconField);

                ImageField fbIconFieldExtClone = new IconBackgroundColorImageField(fieldName, fbIconFieldExt.GetDisplayImage(this));
                shapeFields.Add(fbIconFieldExtClone);
            }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        /// <param name="shapeFields"></param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);

            ShapeField userOrderNumberField = ShapeElement.FindShapeField(shapeFields, "UserOrderOfExecutionNumber");
            ShapeField functionBlockNameField = ShapeElement.FindShapeField(shapeFields, "FunctionName");

            // The name field's right edge is anchored 0.0625 to the left of the order number's
            // left edge, keeping the name from running under the number; if either field is
            // missing, or the name field has no anchoring behavior, no anchor is set.
            if (userOrderNumberField != null && functionBlockNameField != null && functionBlockNameField.AnchoringBehavior != null)
            {
                double margin = 0.0625;
                functionBlockNameField.AnchoringBehavior.SetRightAnchor(userOrderNumberField, AnchoringBehavior.Edge.Left, margin);
            }
        }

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
            //// We do arrange parameter port terminal horizontal locations in a way, that would
            //// allow for deep connection routing children to be elegant as possible;
            ////
            //// Parameter port terminals are following
            ////  - Textbox;
            ////  - With consideration for IN port names to left edge;
            //// +Clear space for textbox+
            //// +   With consideration for OUT port names to right edge +

            double textBoxMargin = 0.15; ;
            // Widest stored IN port name, or 0 when no IN port width is stored yet; the Count
            // check keeps Max from throwing on an empty sequence.
            double inPortMaxTextFieldWidth = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is InPortShape).Count() > 0 ? mFunctionBlockPortTextFieldWidthInfo
                                                                                .Where(a => a.Key is InPortShape)
                                                                                .Max(a => a.Value)
                                                                            : 0;
            double paramPortMaxTextFieldWidth = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is ParamPortShape).Count() > 0 ? mFunctionBlockPortTextFieldWidthInfo
                                                                                .Where(a => a.Key is ParamPortShape)
                                                                                .Max(a => a.Value)
                                                                            : 0;
            double spacingBefore = inPortMaxTextFieldWidth;
            // The parameter column starts after the widest IN port name plus a 0.15 margin, and
            // its centre lies half the widest parameter name further on; for example, an IN
            // maximum of 1.0 and a parameter maximum of 0.5 give 1.0 + 0.15 + 0.25 = 1.4.
            double textBoxX = spacingBefore + textBoxMargin + paramPortMaxTextFieldWidth / 2;


            /// u_Parameter port terminal vertical location is also depending on whether
            /// parameter port is table or single value type;
            double textBoxCenterY = 0.7;
            double textBoxMarginBetweenMemberPorts = 0.4;
            // Table ports use a 0.5 gap between member ports instead of 0.4, while the vertical
            // centre stays at 0.7 either way.
            if (terminal.Table)
            {
                textBoxMarginBetweenMemberPorts = 0.5;
            }

            return CalculateParameterPortLocation(terminal, textBoxX, textBoxCenterY, textBoxMarginBetweenMemberPorts); ;
        }

        /// <summary>
        /// Cache of measured port name widths keyed by port shape, filled only through
        /// GetTextWidthSizeByFunctionBlockPort and read by the terminal location and minimum size
        /// code.
        /// </summary>
        private Dictionary<FunctionBlockPortShape, double> mFunctionBlockPortTextFieldWidthInfo = new Dictionary<FunctionBlockPortShape, double>();
        public double GetTextWidthSizeByFunctionBlockPort(FunctionBlockPortShape portShape)
        {
            double size = 0;

            // A null port returns 0 without touching the cache; a port already stored returns its
            // width without measuring again, and an unseen port is measured once and added.
            if (portShape != null && !mFunctionBlockPortTextFieldWidthInfo.TryGetValue(portShape, out size))
            {
                size = GetPortTextFieldWidth(portShape);
                mFunctionBlockPortTextFieldWidthInfo.Add(portShape, size);
            }

            return size;
        }

        private double GetPortTextFieldWidth(FunctionBlockPortShape portShape)
        {
            /// Port input and output text field width in GUI units;
            SizeF textFieldSize = SizeF.Empty;

            // With no "PortName" decorator, or one whose field is not a TextField, the width stays
            // at that of SizeF.Empty, which is 0.
            Decorator portNameDecorator = portShape.FindDecorator("PortName");
            if (portNameDecorator != null)
            {
                /// DETERMINE TEXT FIELD SIZE BASED ON DECORATOR FOR PORT NAMES;
                TextField textField = portNameDecorator.Field as TextField;
                if (textField != null)
                {
                    string text = textField.GetDisplayText(portShape);

                    // The 1 by 1 bitmap only supplies a Graphics object to measure with, and both
                    // are disposed after measuring.
                    using (Bitmap textBitmap = new Bitmap(1, 1))
                    {
                        using (Graphics g = Graphics.FromImage(textBitmap))
                        {
                            Font font = textField.GetFont(portShape);
                            {
                                StringFormat sf = textField.GetStringFormat(portShape);

                                int charactersFitted = 0; int linesFilled = 0;
                                // A layout size of float.MaxValue in both directions leaves the
                                // text unconstrained, so the width is that of the text laid out
                                // with the field's own font and format; the fitted character and
                                // line counts are not used.
                                textFieldSize = g.MeasureString(text, font, new SizeF(float.MaxValue, float.MaxValue), sf, out charactersFitted, out linesFilled);
                            }
                        }
                    }
                }

            }
            return textFieldSize.Width;
        }

        #region TWINCAT

        public override SizeD MinimumSize
        {
            get
            {
                // Recomputed on every read, so it follows the widths cached at that moment.
                return CalculateGroupMinimumSize();
            }
        }

        protected virtual SizeD MinimumUserFunctionBlockShapeSize
        {
            // Returned unchanged when the model element is not a UserFunctionBlock.
            get { return new SizeD(2.15, 1); }
        }

        public SizeD CalculateGroupMinimumSize()
        {
            SizeD minSize = MinimumUserFunctionBlockShapeSize;
            UserFunctionBlock element = this.ModelElement as UserFunctionBlock;
            if (element != null)
            {
                double inPortMaxTextFieldWidth = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is InPortShape).Count() > 0 ? mFunctionBlockPortTextFieldWidthInfo
                                                                                .Where(a => a.Key is InPortShape)
                                                                                .Max(a => a.Value)
                                                                            : 0;
                double paramPortMaxTextFieldWidth = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is ParamPortShape).Count() > 0 ? mFunctionBlockPortTextFieldWidthInfo
                                                                                .Where(a => a.Key is ParamPortShape)
                                                                                .Max(a => a.Value)
                                                                            : 0;
                double outPortMaxTextFieldWidth = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is OutPortShape).Count() > 0 ? mFunctionBlockPortTextFieldWidthInfo
                                                                                 .Where(a => a.Key is OutPortShape)
                                                                                 .Max(a => a.Value)
                                                                             : 0;


                // Example: IN widths 0.8 and 1.0, one OUT width 0.6 and one parameter width 0.5
                // give 1.0 + 0.3 + 0.5 + 0.3 + 0.6 = 2.7, and the added parameter spacing below
                // makes 3.0.
                double portSpacing = 0.3;

                /// ======================
                /// TOTAL WIDTH CALCULATION:
                /// ======================
                double totalWidth = inPortMaxTextFieldWidth + portSpacing + paramPortMaxTextFieldWidth + portSpacing + outPortMaxTextFieldWidth;
                // A further 0.3 is added only when the widest parameter name is wider than 0.
                if (paramPortMaxTextFieldWidth > 0)
                {
                    totalWidth += portSpacing;
                }


                /// ======================
                /// TOTAL HEIGHT CALCULATION:
                /// ======================
                double maxInPortShapes = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is InPortShape).Count() * 0.27;
                // Each IN port takes a 0.27 row and one extra row is added, so two IN ports need
                // 0.81; the OUT column is computed the same way.
                maxInPortShapes += 0.27;

                double maxOutPortShapes = mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is OutPortShape).Count() * 0.27;
                maxOutPortShapes += 0.27;

                double maxParamPortShapesHeight = 0;
                if (mFunctionBlockPortTextFieldWidthInfo.Any<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is ParamPortShape))
                {
                    foreach (KeyValuePair<FunctionBlockPortShape, double> fbShape in mFunctionBlockPortTextFieldWidthInfo.Where<KeyValuePair<FunctionBlockPortShape, double>>(a => a.Key is ParamPortShape))
                    {
                        // A parameter port whose model element is not a MetaParameterPort adds no
                        // height; a table port adds 0.75 and a single-value port adds 0.5.
                        MetaParameterPort parameterPort = (fbShape.Key as ParamPortShape).ModelElement as MetaParameterPort;
                        // List port;
                        if (parameterPort != null)
                        {
                            if (parameterPort.Table)
                            {
                                maxParamPortShapesHeight += 0.75;
                            }
                            // Variable port;
                            else
                            {
                                maxParamPortShapesHeight += 0.5;
                            }
                        }
                    }
                    // One 0.27 row is added once for the whole parameter column, and only when a
                    // parameter port is cached.
                    maxParamPortShapesHeight += 0.27;

                }

                // The tallest column sits between 0.27 bands at top and bottom, and the result is
                // floored at 2.15 by 1; continuing the example with the parameter port a table
                // gives IN 0.81, OUT 0.54 and parameter 1.02, so the height is 0.27 + 1.02 + 0.27
                // = 1.56 and the minimum size is 3.0 by 1.56.
                double totalHeight = 0.27 + Math.Max(maxInPortShapes, Math.Max(maxOutPortShapes, maxParamPortShapesHeight)) + 0.27;

                // DIMENSION COMPARISON RESULT;
                minSize = new SizeD(Math.Max(2.15, totalWidth),
                                    Math.Max(1, totalHeight));
            }
    
            return minSize;
        }

        #endregion

        #region GENERATED

        /// <summary>
        /// Constructor called only by Partition when subclass has been automatically loaded.
        /// </summary>
        /// <param name="store">Store where instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once instance is created.</param>
        public UserFunctionBlockShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartitionForClass(UserFunctionBlockShapeBase.DomainClassId) : null), propertyAssignments)
        {
        }

        /// <summary>
        /// Constructor called only by Partition when subclass has been automatically loaded.
        /// </summary>
        /// <param name="partition">Partition where instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once instance is created.</param>
        public UserFunctionBlockShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
