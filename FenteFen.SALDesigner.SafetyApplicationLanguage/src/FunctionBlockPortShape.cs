/*
 * Defines the diagram shape for a function block port: it cannot be moved, exposes its named
 * decorators, builds a tooltip and handles mouse and keyboard input. A left mouse-down on a port
 * is kept in a static field shared by all port shapes. If the pointer then leaves the port before
 * the button is released, that buffered press is replayed into a new wired-link connect action, so
 * dragging from a port starts a link. Double click opens the application's port assignment editor
 * and, while debugging, asks the debugger to force a value. Arrow keys are passed to the parent
 * function block shape's navigator.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base shape for function block ports
    /// </summary>
    [System.CLSCompliant(true)]
    public class FunctionBlockPortShape : FunctionBlockPortShapeBase
    {
        #region "Constructors/Destructor"

        /// <summary>
        /// A null store is passed on as a null partition rather than throwing here; otherwise the
        /// default partition for the port shape's domain class is used.
        /// </summary>
        public FunctionBlockPortShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null) ? store.DefaultPartitionForClass(FunctionBlockPortShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FunctionBlockPortShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {

        }
        #endregion
        #region Behaviour
        /// <summary>
        /// Always false, so a port stays where its parent function block places it.
        /// </summary>
        public override bool CanMove
        {
            get
            {
                return false; // Port cannot be moved
            }
        }

        public Decorator AssignedVariableDecorator
        {
            get
            {
                return this.FindDecorator("AssignedVariable");
            }
        }

        public Decorator PortDecorator
        {
            get
            {
                return this.FindDecorator("Image0");
            }
        }

        public Decorator PortNameDecorator
        {
            get
            {
                return this.FindDecorator("PortName");
            }
        }

        public Decorator TwoChannelDecorator
        {
            get 
            { 
                return this.FindDecorator("TwoChannel"); 
            }
        }
        public Decorator DiscrepancyTimeDecorator
        {
            get
            {
                return this.FindDecorator("DiscrepancyTime");
            }
        }

        protected const float MaxWidthAssignedVariableTextField = 1.75f; // Z1_En_000192
        #endregion Behaviour

        #region Tooltip

        /// <summary>
        /// True for every FunctionBlockPort except a ParameterPort or a subclass of it; shapes
        /// whose element is not a port get no tooltip.
        /// </summary>
        public override bool HasToolTip
        {
            get
            {
                var result = false;
                FunctionBlockPort port = this.ModelElement as FunctionBlockPort;
                if (port != null)
                {
                    if(!(port is ParameterPort))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sections appear in this order: errors, warnings, port name, notes, a separator, the
        /// online value, then assignment lines. Null is returned when the element is not a port,
        /// when the hovered item has no field, or when the pointer is over the two-channel or
        /// discrepancy-time decorator.
        /// </summary>
        public override string GetToolTipText(DiagramItem item)
        {
            string result = null;
            var port = this.ModelElement as FunctionBlockPort;
            if (port == null)
            {
                return null;
            }

            // Ignore tooltip over the twochannel and the discrepancy time decorator
            if (item.Field != null)
            {
                // Either decorator may be null if the shape lacks it; null entries are skipped in
                // the loop below, so they never match.
                Decorator[] ignoredDecorators =
                {
                    TwoChannelDecorator,
                    DiscrepancyTimeDecorator
                };

                foreach (Decorator ignoredDecorator in ignoredDecorators)
                {
                    if (ignoredDecorator != null && item.Field == ignoredDecorator.Field)
                    {
                        return null;
                    }
                }
            }
            else
            {
                // Hovering the shape body outside any field gives no tooltip at all.
                return null;
            }

            var message = new System.Text.StringBuilder();
            // Error text
            if (port.HasErrorText)
            {
                message.AppendLine(string.Format(Resources.Diagram_Tooltip_FunctionBlockPort_Fmt_Errors, port.ErrorText.Trim()));
                message.AppendLine();
            }
            // Warning Text
            if (port.HasWarningText)
            {
                message.AppendLine(string.Format(Resources.Diagram_Tooltip_FunctionBlockPort_Fmt_Warnings, port.WarningText.Trim()));
                message.AppendLine();
            }

            // Port Name
            message.AppendLine(string.Format(Resources.Diagram_Tooltip_FunctionBlockPort_Fmt_PortName, port.PortName));

            // Notes
            if (!string.IsNullOrWhiteSpace(port.Notes))
            {
                message.AppendLine(string.Format(Resources.Diagram_Tooltip_FunctionBlockPort_Fmt_Comment, port.Notes));
            }

            message.AppendLine(); // Trenner

            // Online value
            if (port.FbBase != null && port.FbBase.IsOnline)
            {
                // The online value is shown only if the owning block is online, the port is
                // connected and a value exists.
                if (port.IsConnected)
                {
                    if (null != ((FunctionBlockPort)port).OnlineValue)
                    {

                        // Ports that are not InPorts count as activated, so an OutPort's value is
                        // shown whenever the checks above pass.
                        bool isActivated = true;
                        InPort inPort = port as InPort;
                        if (inPort != null)
                        {
                            isActivated = inPort.IsActivated;
                        }

                        if (isActivated)
                        {
                            string onlineValueHint = string.Format(Resources.Diagram_Tooltip_FunctionBlockPort_Fmt_OnlineValue, ((FunctionBlockPort)port).OnlineValue.ToString());
                            if (!string.IsNullOrWhiteSpace(onlineValueHint))
                            {
                                message.AppendLine(onlineValueHint);
                                message.AppendLine();
                            }
                        }
                    }
                }
            }



            // Assigned variables
            string [] assignementLines = port.GetAssignmentDisplayNames();
            foreach (var line in assignementLines)
            {
                message.AppendLine(line);
            }

            // The final Trim drops the blank separator lines at the ends. For example, with no
            // online value and no assignments, the text ends at the port name or comment line and
            // has no trailing blank line.
            if (message.Length > 0)
            {
                result = message.ToString().Trim();
            }
            return result;
        }
        #endregion GetToolTipText

        #region MouseEvents

        /// <summary>
        /// Shared by all port shapes, not kept per shape. It holds at most one pending left-button
        /// press and is cleared on mouse up, enter and leave, so a press is replayed only during
        /// the leave that directly follows it.
        /// </summary>
        private static DiagramMouseEventArgs diagramMouseEventArgs;

        /// <summary>
        /// Buffers only left-button presses whose hit item belongs to this shape, so a press on a
        /// child or sibling is not replayed later by this port.
        /// </summary>
        public override void OnMouseDown(DiagramMouseEventArgs e)
        {
            // Buffering event data for wired link connecting 
            if (e != null && MouseButtons.Left == e.Button && e.HitDiagramItem != null && this == e.HitDiagramItem.Shape)
            {
                diagramMouseEventArgs = e;
            }

            base.OnMouseDown(e);
        }

        public override void OnMouseUp(DiagramMouseEventArgs e)
        {
            // Buffering event data for wired link connecting 
            diagramMouseEventArgs = null;
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Replaying the buffered mouse-down into the new action makes the link start from the
        /// press point on this port, not from where the pointer left. Shapes derived from
        /// ParamPortShapeBase do not start a link this way.
        /// </summary>
        public override void OnMouseLeave(DiagramPointEventArgs e)
        {
            // Fix for build in Connect wire action
            // In the base implementation no connecting action were started, if there is only one port shape.
            if (diagramMouseEventArgs != null && MouseButtons.Left == diagramMouseEventArgs.Button && diagramMouseEventArgs.HitDiagramItem != null && this == diagramMouseEventArgs.HitDiagramItem.Shape)
            {
                if (!this.GetDomainClass().IsDerivedFrom(ParamPortShapeBase.DomainClassId))
                {
                    diagramMouseEventArgs.DiagramClientView.ActiveMouseAction = new WiredLinkConnectAction(this.Diagram);
                    diagramMouseEventArgs.DiagramClientView.ActiveMouseAction.MouseDown(diagramMouseEventArgs);
                }
            }
            // Cleared on every leave, whether or not a link was started, so a later leave cannot
            // replay a stale press.
            diagramMouseEventArgs = null;

            base.OnMouseLeave(e);
        }
        public override void OnMouseEnter(DiagramPointEventArgs e)
        {
            // Clearing on enter keeps a press buffered over another port from starting a link when
            // the pointer later leaves this one.
            diagramMouseEventArgs = null;
            base.OnMouseEnter(e);
        }

        public override void OnDoubleClick(DiagramPointEventArgs e)
        {
            base.OnDoubleClick(e);
            // The chain port, block, network, safety application stops at the first null link;
            // both actions below then do nothing.
            FunctionBlockPort port = this.ModelElement as FunctionBlockPort;
            FunctionBlockBase fbb = port != null ? port.FbBase : null;
            Network network = fbb != null ? fbb.Network : null;
            SafetyApplication saf = network != null ? network.SafetyApplication : null;
            var assignmentEditor = saf != null ? saf.FbPortAssignmentEditor : null;
            // The assignment editor opens only when it reports that this port can be edited.
            if (port != null && assignmentEditor != null && assignmentEditor.CanEdit(port))
            {
                assignmentEditor.Edit(port);
            }
            
            // The force attempt is made after any editing, and only while the safety application's
            // debugger reports it is debugging.
            if (port != null && saf != null && saf.DebuggerResolver != null && saf.DebuggerResolver.IsDebugging())
            {
                var dataType = port.PortDataType; // Just for debug...
                saf.DebuggerResolver.TryForceValue(port); // Only executes if port is InPort
            }
        }

        /// <summary>
        /// Swaps each field whose exact type is ImageField for an UnscaledImageField built from its
        /// name and default image. Subclasses of ImageField fail the exact type check and are left
        /// as they are.
        /// </summary>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);
            // The loop reads a copy because the original list is changed inside it.
            List<ShapeField> shapeFieldsCopy = new List<ShapeField>(shapeFields);  // work on a copy to be able to remove and add to original
            foreach (ShapeField field in shapeFieldsCopy)
            {
                if (null != field && typeof(ImageField) == field.GetType())
                {
                    ImageField imageField = ShapeElement.FindShapeField(shapeFields, field.Name) as ImageField; // The field properties are private
                    UnscaledImageField unscaledImageField = new UnscaledImageField(field.Name, imageField.DefaultImage);
                    int index = shapeFields.IndexOf(imageField);
                    shapeFields.Remove(imageField);
                    // Place this field on the same position if possible
                    if (index == -1 || (index > shapeFields.Count - 1)) // Its one of the default fields
                    {
                        shapeFields.Add(unscaledImageField);
                    }
                    else
                    {
                        shapeFields.Insert(index, unscaledImageField);
                    }
                    // Replace decorator to same position
                    Decorator decorator = ShapeElement.FindDecorator(decorators, field.Name);
                    if (null != decorator)
                    {
                        int posInDecorators = decorators.IndexOf(decorator);
                        if (null != imageField)
                        {
                            decorators.Remove(decorator);
                            // The new decorator keeps the old decorator's position and a copy of
                            // its offset; the cast assumes every image decorator here is a
                            // ShapeDecorator.
                            Decorator newDecorator = new ShapeDecorator(unscaledImageField, ((ShapeDecorator)decorator).Position, new PointD(decorator.Offset.X, decorator.Offset.Y));
                            if (posInDecorators == -1 || (posInDecorators > decorators.Count - 1)) // Its one of the default decorators
                            {
                                decorators.Add(newDecorator);
                            }
                            else
                            {
                                decorators.Insert(posInDecorators, newDecorator);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region StructureNavigation
        /// <summary>
        /// The cast assumes the parent shape is a FunctionBlockBaseShape whose Navigator was set
        /// when that shape was initialized. Base handling still runs for every key, arrow keys
        /// included.
        /// </summary>
        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Down ||
                e.KeyCode == System.Windows.Forms.Keys.Up ||
                e.KeyCode == System.Windows.Forms.Keys.Left ||
                e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                ((FunctionBlockBaseShape)this.ParentShape).Navigator.MoveFocus(this, e);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The default gives no candidate ports for any direction; subclasses can override it to
        /// supply ports for navigation.
        /// </summary>
        virtual public List<ModelElement> GetNextPorts(ShapeNavigatorBase.NavigationDirection direction)
        {
            return new List<ModelElement>();
        }

        #endregion

    }
}
