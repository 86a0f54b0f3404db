/*
 * Customizes the designer surface for a safety application model. When the pointer enters the view
 * with a toolbox item selected, OnViewMouseEnter asks the model's user function block resolver for
 * a filter string. If the selected item supports that string, it installs one reused
 * SafeUserFbCreateAction as the active mouse action, and sticky mode lasts only while the recorded
 * sticky item stays selected. Painting clears the background, draws the shapes and then overlays
 * dashed page-break lines when the model asks for a preview by diagram. During undo, redo or
 * rollback, some shape kinds can be left out of invalidation tracking. The create action is
 * disposed with the diagram, and element operations are built once on demand.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Adds no behavior to CreateAction; the diagram keeps a single instance and reuses it for
    /// every user function block placement.
    /// </summary>
    internal class SafeUserFbCreateAction : CreateAction
    {
        public SafeUserFbCreateAction(Diagram diagram)
            : base(diagram)
        {
        }
    }

#pragma warning disable CS3008
    [CLSCompliant(true)]
    public class SafetyApplicationLanguageDiagram :
        SafetyApplicationLanguageDiagramBase
#pragma warning restore CS3008
    {
        /// <summary>
        /// Replaced on every paint while the preview is on, so it holds only the page areas from
        /// the latest paint.
        /// </summary>
        private PageBreakPreviewCollection mPageBreakPreviewCollection;

        /// <summary>
        /// Created on first need in OnViewMouseEnter and subscribed to deactivation there, then
        /// released in Dispose.
        /// </summary>
        private SafeUserFbCreateAction mSafeUserFbCreateAction;

        /// <summary>
        /// Filled on first read of ElementOperations and reused afterwards.
        /// </summary>
        private SalElementOperations elementOperations;

        #region Constructor

        /// <summary>
        /// A null store passes a null partition to the partition constructor instead of throwing
        /// here.
        /// </summary>
        public SafetyApplicationLanguageDiagram(
            Store store,
            params PropertyAssignment[] propertyAssignments)
            : this(
            (store != null) ? store.DefaultPartitionForClass(DomainClassId) : null,
            propertyAssignments)
        {
        }

        public SafetyApplicationLanguageDiagram(
            global::Microsoft.VisualStudio.Modeling.Partition partition,
            params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion

        public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
        {
            if (pointArgs == null)
            {
                throw new ArgumentNullException("pointArgs");
            }

            // Until the toolbox is initialized, neither the replacement action nor the base
            // handling runs.
            if (!KnownUIContexts.ToolboxInitializedContext.IsActive)
            {
                return;
            }

            DiagramView view = this.ActiveDiagramView;
            if (view != null)
            {
                bool stickyModeFlag = false;
                ModelingToolboxItem tbi = view.Toolbox.GetSelectedToolboxItem() as ModelingToolboxItem;
                // Sticky mode holds only while the selected item is the one recorded as sticky;
                // any other item, or none, clears the record so later entries start non-sticky.
                if (tbi != null && tbi.Id == StickyToolboxItemId)
                {
                    stickyModeFlag = true;
                }
                else
                {
                    stickyModeFlag = false;
                    StickyToolboxItemId = null;
                }

                MouseAction replaceAction = null;
                SafetyApplication safetyApplication = this.ModelElement as SafetyApplication;
                if (tbi != null && safetyApplication != null &&
                    safetyApplication.UserFunctionBlockResolver != null)
                {
                    // An empty or null filter string leaves replaceAction null, so the base
                    // handler runs as for any ordinary toolbox item.
                    string filterString = safetyApplication.UserFunctionBlockResolver
                        .ToToolboxFilterString(tbi.Id);
                    if (!string.IsNullOrEmpty(filterString) &&
                        SelectedToolboxItemSupportsFilterString(view, filterString))
                    {
                        // The handler is attached only at creation, so repeated mouse entries
                        // never subscribe it twice.
                        if (mSafeUserFbCreateAction == null)
                        {
                            mSafeUserFbCreateAction = new SafeUserFbCreateAction(this);
                            mSafeUserFbCreateAction.MouseActionDeactivated +=
                                OnToolboxActionDeactivated;
                        }

                        mSafeUserFbCreateAction.StickyMode = stickyModeFlag;
                        replaceAction = mSafeUserFbCreateAction;
                    }
                }

                if (replaceAction != null)
                {
                    // ChangingMouseAction is raised around the swap and lowered in finally even if
                    // the assignment throws; the return below skips the base handler whether or
                    // not a swap happened.
                    if (pointArgs.DiagramClientView.ActiveMouseAction != replaceAction)
                    {
                        try
                        {
                            this.ChangingMouseAction = true;
                            pointArgs.DiagramClientView.ActiveMouseAction = replaceAction;
                        }
                        finally
                        {
                            this.ChangingMouseAction = false;
                        }
                    }

                    return;
                }
            }

            base.OnViewMouseEnter(pointArgs);
        }

        private void OnToolboxActionDeactivated(object sender, DiagramEventArgs e)
        {
            // Routes the end of the custom create action into the diagram's normal deactivation
            // handling.
            OnMouseActionDeactivated();
        }

        public override bool ShouldExcludeFromInvalidationTracking(ShapeElement shape)
        {
            bool shouldExcludeFromInvalidationTracking =
                base.ShouldExcludeFromInvalidationTracking(shape);
            // The base result is widened only during undo, redo or rollback in a live store
            // outside serialization.
            if (!shouldExcludeFromInvalidationTracking &&
                shape != null &&
                shape.Store != null &&
                !shape.Store.Disposed &&
                !shape.Store.InSerializationTransaction &&
                shape.Store.InUndoRedoOrRollback)
            {
                SafetyApplication appInstance = this.ModelElement as SafetyApplication;
                // When the model does not request visibility handling, decorator hosts, function
                // blocks, ports and comment boxes are excluded; every other shape keeps the base
                // result of false.
                if (appInstance != null && !appInstance.EnsureVisibleInUndoRedoCallback())
                {
                    shouldExcludeFromInvalidationTracking = shape is DecoratorHostShape ||
                                                            shape is FunctionBlockBaseShape ||
                                                            shape is FunctionBlockPortShape ||
                                                            shape is CommentBoxShapeBase;
                }
            }

            return shouldExcludeFromInvalidationTracking;
        }

        /// <summary>
        /// Clear screen before painting shapes
        /// </summary>
        public override void OnPaintShape(DiagramPaintEventArgs e)
        {
            // Clearing first, and drawing page breaks after the base paint, puts the break lines
            // on top of the shapes.
            if (this.ActiveDiagramView != null)
            {
                e.Graphics.Clear(this.ActiveDiagramView.BackColor);
            }

            base.OnPaintShape(e);

            //show page break preview
            ShowPageBreakPreviewByDiagram(e);
        }

        /// <summary>
        /// Show page break preview by diagram
        /// </summary>
        private void ShowPageBreakPreviewByDiagram(DiagramPaintEventArgs e)
        {
            // For each page area, three dashed green lines are drawn along the top, bottom and
            // right edges but not the left; a bound of X=0, Y=0, Width=8, Height=11 gives
            // (0,0)-(8,0), (0,11)-(8,11) and (8,0)-(8,11).
            if ((this.ModelElement as SafetyApplication).IsPageBreakPreviewByDiagram && e != null)
            {
                mPageBreakPreviewCollection = new PageBreakPreviewCollection(this.AbsoluteBounds);
                foreach (PageBreakPreview previewItem in mPageBreakPreviewCollection.PageBreakPreviewList)
                {
                    Pen reportInnerBreakPen = new Pen(Color.ForestGreen, (float)0.05);
                    reportInnerBreakPen.DashStyle = DashStyle.Dash;
                    e.Graphics.DrawLine(reportInnerBreakPen, new PointF((float)(previewItem.Bound.X), (float)(previewItem.Bound.Y)), new PointF((float)(previewItem.Bound.X + previewItem.Bound.Width), (float)(previewItem.Bound.Y)));
                    e.Graphics.DrawLine(reportInnerBreakPen, new PointF((float)(previewItem.Bound.X), (float)(previewItem.Bound.Y + previewItem.Bound.Height)), new PointF((float)(previewItem.Bound.X + previewItem.Bound.Width), (float)(previewItem.Bound.Y + previewItem.Bound.Height)));
                    e.Graphics.DrawLine(reportInnerBreakPen, new PointF((float)(previewItem.Bound.X + previewItem.Bound.Width), (float)(previewItem.Bound.Y)), new PointF((float)(previewItem.Bound.X + previewItem.Bound.Width), (float)(previewItem.Bound.Y + previewItem.Bound.Height)));
                }
            }
        }

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The create action is released only on explicit disposal, and base disposal runs in
            // finally even if releasing it throws.
            try
            {
                if (disposing)
                {
                    if (mSafeUserFbCreateAction != null)
                    {
                        mSafeUserFbCreateAction.Dispose();
                        mSafeUserFbCreateAction = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        public override DesignSurfaceElementOperations ElementOperations
        {
            get
            {
                // Built on first access from this store and diagram, then cached so every caller
                // gets the same instance.
                if (elementOperations == null)
                    elementOperations = new SalElementOperations(Store, this);

                return elementOperations;
            }
        }
    }
}
