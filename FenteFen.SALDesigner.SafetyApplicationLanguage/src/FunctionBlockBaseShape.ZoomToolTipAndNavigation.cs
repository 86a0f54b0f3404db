using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base class for function block base handling
    /// </summary>
    public abstract partial class FunctionBlockBaseShape
    {
        /// <summary>
        /// On double click event
        /// </summary>
        /// <param name="e"></param>
        public override void OnDoubleClick(DiagramPointEventArgs e)
        {
            base.OnDoubleClick(e);
            // Ensure visible current object
            if (null != this.Diagram && null != this.Diagram.ActiveDiagramView)
            {
                DiagramView view = this.Diagram.ActiveDiagramView;
                DiagramClientView clientView = view.DiagramClientView;
                if (null != view && null != clientView)
                {
                    // The shape's own box to keep visible is used.
                    var boundingBoxToEnsureVisible = this.AbsoluteBoundingBoxToEnsureVisible;

                    // Ensure if the shape is visible
                    RectangleD visibleArea = clientView.ViewBounds;
                    RectangleD boundingBoxMinimum = boundingBoxToEnsureVisible;
                    bool contained = visibleArea.Contains(boundingBoxMinimum);
                    bool intersecting = visibleArea.IntersectsWith(boundingBoxMinimum);
                    // At zoom 1 or less, or when the block is only partly on screen, the view fits
                    // the block and then zooms out one step to leave a margin around it.
                    if ((view.ZoomFactor <= 1f) || (intersecting && !contained))
                    {
                        clientView.ZoomToFit(boundingBoxMinimum);
                        clientView.ZoomOut();
                    }
                    else
                    {
                        // zooming into the function block would change the position to the origin, as currently no function is provided which 
                        // also considers the panning/scrolled position during the zooming (e.g. ZoomAtViewCenter method)
                        // thus we can't zoom into the function block using the mouse position as a reference, because the dblclick event only allows access to the diagram point (which is identical to the element origin)
                        // we rather simply zoom by mouse wheel offset, which zooms into the view center 
                        view.ZoomAtViewCenter(1.0f);
                    }
                }
            }
            ((DiagramEventArgs)e).Handled = true;  // dont hook any double click action like adding text
        }

        #region GetToolTipText
        public override bool HasToolTip
        {
            get
            {
                var result = false;
                // no tooltip for e.g. ForceVariables, UserConstants, OnlineWatches and so on...
                if (this.ModelElement is FunctionBlockBase)
                {
                    result = true;
                }
                return result;
            }
        }
        public override string GetToolTipText(DiagramItem item)
        {
            string result = null;
            var fb = this.ModelElement as FunctionBlockBase;
            if (fb == null)
            {
                return null;
            }
            var tipParts = new System.Collections.Generic.List<string>();

            if (fb is UserFunctionBlock)
            {
                var ufb = fb as UserFunctionBlock;
                // The library line is added only for library blocks that have a company set. It
                // comes first, ahead of the function name.
                if (ufb.IsFromLibrary && !string.IsNullOrEmpty(ufb.LibraryCompany))
                {
                    tipParts.Add(string.Format("{0}: {1}.{2}.{3}", Resources.Library, ufb.LibraryCompany, ufb.LibraryName, ufb.LibraryVersion));
                }
                tipParts.Add(ufb.UserFunctionName);
            }
            else
            {
                // Anything that is not a user function block is cast straight to FunctionBlock;
                // any other FunctionBlockBase type throws here.
                tipParts.Add(((FunctionBlock)fb).FunctionName);
            }

            tipParts.Add(fb.InstanceName);

            // notes
            if (!string.IsNullOrEmpty(fb.Notes))
            {
                tipParts.Add(string.Format("{0}: {1}", Resources.GeneralStrings_Comment, fb.Notes));
            }

            var sb = new System.Text.StringBuilder();
            foreach (var part in tipParts)
            {
                sb.AppendLine(part);
            }
            // The type name and instance name are always added, so in practice the result is never
            // null here.
            if (sb.Length > 0)
            {
                result = sb.ToString();
            }
            return result;
        }
        #endregion

        #region Navigation

        internal IShapeNavigator Navigator { get; set; }
        /// <summary>
        /// Navigate to next port on arrow button press
        /// </summary>
        /// <param name="e"></param>
        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Down ||
                e.KeyCode == System.Windows.Forms.Keys.Up ||
                e.KeyCode == System.Windows.Forms.Keys.Left ||
                e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                // Navigator is set in OnInitialize. A key press before that would throw here.
                Navigator.MoveFocus(this, e);
            }
            // The base handler still runs after navigation, so the arrow keys keep their default
            // behaviour as well.
            base.OnKeyDown(e);
        }
        #endregion

        #region OnInitialize()

        public override void OnInitialize()
        {
            base.OnInitialize();

            // The navigator is created here and not in the constructor because it needs the
            // initialized shape.
            this.Navigator = new FunctionBlockNavigator(this);
            var instanceNameField = ShapeElement.FindShapeField(ShapeFields, "InstanceName") as TextField;        // find base field.

            if (instanceNameField != null)
            {
                // remove original instance field
                ShapeFields.Remove(instanceNameField);

                // create new instance field
                TextField newInstanceNameField = new NavigationTextField(instanceNameField, false);
                AssociatedPropertyInfo associatedPropertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
                // The new field is bound to InstanceName so that it shows and edits the model
                // property, as the replaced field did.
                newInstanceNameField.AssociateValueWith(Store, associatedPropertyInfo);

                // add in new instance field
                ShapeFields.Add(newInstanceNameField);

                var instanceDecorator = ShapeElement.FindDecorator(this.Decorators, "InstanceName");
                if (instanceDecorator != null && instanceNameField != null)
                {
                    this.Decorators.Remove(instanceDecorator);
                    // The new decorator uses a fixed top-left position and offset rather than the
                    // position of the replaced decorator.
                    var newInstanceDecorator = new ShapeDecorator(newInstanceNameField, ShapeDecoratorPosition.InsideTopLeft, new PointD(0.3, 0.15));
                    this.Decorators.Add(newInstanceDecorator);
                }
            }

        }
        #endregion

    }
}
