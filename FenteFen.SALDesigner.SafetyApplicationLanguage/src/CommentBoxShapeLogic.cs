/*
 * Places comment boxes on the diagram and links each comment to a network swimlane. When a shape
 * is created while views are restored, OnBoundsFixup moves it to the first grid slot that overlaps
 * no visible sibling comment box. The inherited text field is swapped for a multi-line aligning
 * field, anchored to all four edges with a margin. Two store rules run at local commit: the add
 * rule sets ShouldUpdateCurrentPosition and assigns a swimlane, and the change rule reacts to
 * bounds changes by applying a pending stored position and, while the flag is set, reassigning the
 * swimlane. HideCommentBoxShapeRelateSwimlane hides comments whose current network belongs to a
 * collapsed lane.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	[CLSCompliant(true)]
	public class CommentBoxShape : CommentBoxShapeBase
	{
        /// <summary>
        /// Grid used by GetNextPossibleGridPosition: the row index cycles modulo GridBlocksPerRow
        /// and the column index is the candidate count divided by GridBlocksPerColumn.
        /// </summary>
        private const int mGridBlocksPerRow = 3;
        private const int mGridBlocksPerColumn = 5;

        private const float mGridMinX = 0;
        /// <summary>
        /// Evaluates to 0.6, so no grid slot starts above y = 0.6.
        /// </summary>
        private const float mGridMinY = 300/500.0f;
        private const float mGridDeltaX = 7;
        private const float mGridDeltaY = 1;

		/// <summary>
		/// Specify whether nested elements should be placed in a specific cell
		/// of the automatic layout grid, or whether they should just be placed
		/// in the next open free cell.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			get
			{
				return (false);
			}
		}

        /// <summary>
        /// 编辑模式下：粘贴，移动的时候，需要更新ShouldUpdateCurrentPosition为true，用于在移动结束后查看，是否影响swimlane的归属变化
        /// 其他情况下：打开SAL时，注释展开和SwimLane展开和注释的移动都是OnBoundsFixup处理的，不需要使用这个逻辑
        /// </summary>
        public bool ShouldUpdateCurrentPosition { get; set; } = false;

        /// <summary>
        /// Public read-only views of the placement grid constants above.
        /// </summary>
        public static int GridBlocksPerRow
        {
            get { return mGridBlocksPerRow; }
        }

        public static int GridBlocksPerColumn
        {
            get { return mGridBlocksPerColumn; }
        }

        public static float GridMinX
        {
            get { return mGridMinX; }
        }

        public static float GridMinY
        {
            get { return mGridMinY; }
        }

        public static float GridDeltaX
        {
            get { return mGridDeltaX; }
        }

        public static float GridDeltaY
        {
            get { return mGridDeltaY; }
        }

        /// <summary>
        /// Resolves the default partition for the CommentBoxShape domain class; a null store passes
        /// a null partition on to the base constructor.
        /// </summary>
        public CommentBoxShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(CommentBoxShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public CommentBoxShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// 当解析格式化SAL文件的时候，该函数被调用
        /// </summary>
        /// <param name="fixupState"></param>
        /// <param name="iteration"></param>
        /// <param name="createdDuringViewFixup"></param>
        public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup) {
            // Only shapes created while views are restored get grid placement; undo, redo and
            // rollback must restore their saved bounds unchanged.
            if (createdDuringViewFixup && !Store.InUndoRedoOrRollback) {
                RectangleD proposedBounds = this.BoundingBox;
                // A shape left of or above the grid origin, or one covering a sibling comment box,
                // is moved; any other restored position is kept.
                if ((proposedBounds.Location.X < GridMinX) || (proposedBounds.Location.Y < GridMinY) || IsIntersectingSiblingCommentBox(proposedBounds)) {
                    Bounds = GetNextPossibleGridPosition();
                }
                // Scrolls the active view so the placed comment is on screen; with no active view
                // nothing scrolls.
                var diagramView = Diagram.ActiveDiagramView;
                if (diagramView != null) {
                    diagramView.DiagramClientView.EnsureVisible(AbsoluteBounds);
                }

            }
            else {
                // Only this branch runs the base fixup, which repositions host decorators on the
                // first iteration.
                base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
            }
        }

        /// <summary>
        /// 判断当前CommentBoxShape是否与兄弟CommentBoxShape重合
        /// </summary>
        /// <param name="proposedBounds"></param>
        /// <returns></returns>
        private bool IsIntersectingSiblingCommentBox(RectangleD proposedBounds)
        {
            // Only other comment boxes under the same parent count; a shape with no parent never
            // overlaps anything.
            if (this.ParentShape != null)
            {
                foreach (var s in this.ParentShape.NestedChildShapes)
                {
                    // Hidden siblings are ignored, so a hidden box may share its area with a new
                    // one.
                    if (s is CommentBoxShape && s != this)
                    {
                        //NOTE:这里需要判断bounds是否可见，因为DLL库里面可能存在泄露CommentBoxShape的情况，比如在大综合里面使用复制功能，会导致CommentBoxShape重复存在
                        if (s.BoundingBox.IntersectsWith(proposedBounds) && s.IsVisible)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the current size and tries grid locations in order, returning the first one that
        /// no visible sibling overlaps.
        /// </summary>
        private RectangleD GetNextPossibleGridPosition()
        {
            RectangleD nextPosition = Bounds;

            // The loop has no count limit; it ends only when a candidate location is free.
            bool isExistingOverlapCommentBoxShape = true;
            int gridPositionCount = 0;
            while (isExistingOverlapCommentBoxShape)
            {
                // Example: count 0 gives column 0, row 0, location (0, 0.6); count 1 gives (0,
                // 1.6); count 5 gives column 1, row 2, location (7, 2.6).
                int column = gridPositionCount / GridBlocksPerColumn;
                int row = gridPositionCount % GridBlocksPerRow;

                nextPosition.Location = new PointD(GridMinX + column * GridDeltaX, GridMinY + row * GridDeltaY);

                isExistingOverlapCommentBoxShape = IsIntersectingSiblingCommentBox(nextPosition);

                gridPositionCount++;
            }
            return nextPosition;
        }

        #region Decorators

        /// <summary>
        /// Runs after the base class has added the centred Comment decorator, then re-anchors that
        /// field.
        /// </summary>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);

            // Finds the field by the name Comment; InitializeShapeFields keeps that name when it
            // replaces the field, so the lookup still succeeds.
            TextField TextShapeField = ShapeElement.FindShapeField(shapeFields, "Comment") as TextField;
            if (TextShapeField != null)
            {
                var margin = mCommentTextFieldMargin;
                // Clearing first drops the anchoring copied from the base field, so only the four
                // edge anchors at mCommentTextFieldMargin remain and the text stretches with the
                // box.
                TextShapeField.AnchoringBehavior.Clear();
                TextShapeField.AnchoringBehavior.SetLeftAnchor(AnchoringBehavior.Edge.Left, margin);
                TextShapeField.AnchoringBehavior.SetRightAnchor(AnchoringBehavior.Edge.Right, margin);
                TextShapeField.AnchoringBehavior.SetTopAnchor(AnchoringBehavior.Edge.Top, margin);
                TextShapeField.AnchoringBehavior.SetBottomAnchor(AnchoringBehavior.Edge.Bottom, margin);
            }
        }

        /// <summary>
        /// Shape fields are cached statically by the base class, so this runs once per type, using
        /// the store of the first instance.
        /// </summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            base.InitializeShapeFields(shapeFields);

            TextField ExisitngTextShapeField = ShapeElement.FindShapeField(shapeFields, "Comment") as TextField;
            if (ExisitngTextShapeField != null)
            {
                // Removes the plain TextField built by the base class before adding its
                // replacement, so the shape ends up with one Comment field.
                shapeFields.Remove(ExisitngTextShapeField);

                // Construct a MultiLineTextField with the same characteristics
                DomainPropertyInfo alignmentProperty = Store.DomainDataDirectory.FindDomainProperty(CommentBoxShapeBase.AlignmentDomainPropertyId);
                // The aligning field is bound to the Alignment domain property, whose value change
                // raises a property-changed notification for the comment text.
                TextField TextShapeField = new AligningTextField(ExisitngTextShapeField.Name, alignmentProperty);
                TextShapeField.DefaultText = ExisitngTextShapeField.DefaultText;
                TextShapeField.DefaultFocusable = ExisitngTextShapeField.DefaultFocusable;
                TextShapeField.AnchoringBehavior.MinimumHeightInLines = ExisitngTextShapeField.AnchoringBehavior.MinimumHeightInLines;
                TextShapeField.AnchoringBehavior.MinimumWidthInCharacters = ExisitngTextShapeField.AnchoringBehavior.MinimumHeightInLines;
                TextShapeField.DefaultAccessibleState = ExisitngTextShapeField.DefaultAccessibleState;
                TextShapeField.DefaultFontId = ExisitngTextShapeField.DefaultFontId;
                // Multi-line text without auto-size keeps the box at the size the user gives it,
                // wrapping the text inside.
                TextShapeField.DefaultMultipleLine = true;
                TextShapeField.DefaultAutoSize = false;
                TextShapeField.DefaultCommitOnEscape = true;
                TextShapeField.DefaultFontId = DiagramFonts.CommentText;

                // Add the new TextField (with appropriate anchoring behavior) to the shape
                shapeFields.Add(TextShapeField);
            }
        }

        #endregion

        /// <summary>
        /// Walks the swimlanes in ascending NetworkOrderId and links the comment to the first
        /// expanded lane its bounding box touches.
        /// </summary>
        public void UpdateNetworkSwimlane(CommentBoxShape commentShape) {
            // Becomes true once a collapsed lane has been passed, which blocks replacing an
            // existing link with a later lane.
            bool isPreTheNetworkSwimlaneCollapsed = false;
            List<Tuple<Network, NetworkSwimLane>> networkList = GetNetworkList();
            foreach (var networkInfo in networkList) {
                var network = networkInfo.Item1;
                var swimlane = networkInfo.Item2;
                // Collapsed lanes are never chosen.
                if (swimlane.IsExpanded) {
                    var swimlineBound = swimlane.AbsoluteBounds;
                    // Infinite width lets any comment at or right of the lane's left edge match on
                    // vertical overlap alone.
                    swimlineBound.Width = double.PositiveInfinity;
                    var commentBound = commentShape.AbsoluteBoundingBox;
                    var isContains = commentBound.IntersectsWith(swimlineBound);
                    if (isContains) {
                        var comment = commentShape.ModelElement as Comment;
                        if (comment != null && commentShape.IsVisible) {
                            // A comment with no network gets the lane outright; an existing link
                            // is replaced only if it differs and no earlier lane was collapsed.
                            if (comment.Networks.Count == 0) {
                                comment.Networks.Add(network);
                                comment.CurrentNetworkOrderId = network.NetworkOrderId;
                            }
                            else if (comment.Networks[0].NetworkOrderId != network.NetworkOrderId && !isPreTheNetworkSwimlaneCollapsed) {
                                comment.Networks[0] = network;
                                comment.CurrentNetworkOrderId = network.NetworkOrderId;
                            }
                            // Stops at the first matching lane even when nothing changed; a null
                            // or hidden comment lets the loop continue.
                            return;
                        }
                    }
                }
                else {
                    isPreTheNetworkSwimlaneCollapsed = true;
                }
            }
        }

        /// <summary>
        /// Pairs every NetworkSwimLane in the store with its Network; lanes for other element types
        /// are skipped.
        /// </summary>
        private List<Tuple<Network, NetworkSwimLane>> GetNetworkList() {
            var networkList = new List<Tuple<Network, NetworkSwimLane>>();
            foreach (var swimlane in Store.ElementDirectory.FindElements<NetworkSwimLane>()) {
                if (swimlane.ModelElement is Network network) {
                    networkList.Add(new Tuple<Network, NetworkSwimLane>(network, swimlane));
                }
            }
            // Sorting by NetworkOrderId sets the lane order UpdateNetworkSwimlane relies on.
            return networkList.OrderBy(x => x.Item1.NetworkOrderId).ToList();
        }

        /// <summary>
        /// Searches the whole store of the given application, not only its diagram.
        /// </summary>
        public static void HideCommentBoxShapeRelateSwimlane(SafetyApplication safetyApplication)
        {
            foreach (var networkSwimlane in safetyApplication.Store.ElementDirectory.FindElements<NetworkSwimLane>())
            {
                if (networkSwimlane.ModelElement is Network network)
                {
                    // For each collapsed lane every comment shape is scanned, so cost grows with
                    // lanes times comments.
                    if (!networkSwimlane.IsExpanded)
                    {
                        foreach (var commentBoxShape in networkSwimlane.Store.ElementDirectory.FindElements<CommentBoxShape>())
                        {
                            if (commentBoxShape.ModelElement is Comment comment)
                            {
                                // Matching is by CurrentNetworkOrderId, the value
                                // UpdateNetworkSwimlane writes, not by the Networks collection.
                                if (network.NetworkOrderId == comment.CurrentNetworkOrderId)
                                {
                                    commentBoxShape.Hide();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set in OnInitialize; OnKeyDown depends on it being non-null.
        /// </summary>
        private IShapeNavigator Navigator { get; set; }

        public override void OnInitialize() {
            base.OnInitialize();
            this.Navigator = new CommentBoxNavigator(this);
        }

        /// <summary>
        /// Moves focus with the navigator only for navigation keys when the diagram belongs to a
        /// SafetyApplication whose keyboard-navigation callback returns true; every other key goes
        /// to the base handler.
        /// </summary>
        public override void OnKeyDown(DiagramKeyEventArgs e) {
            var CurrentSafetyApplication = e.DiagramClientView.Diagram.ModelElement as SafetyApplication;
            if (CurrentSafetyApplication != null && CurrentSafetyApplication.ActivateKeyboardNavigationCallback() && ShapeNavigatorBase.IsNavigationKey(e.KeyCode)) {
                this.Navigator.MoveFocus(this, e);
            }
            else {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Returns the topmost top-level shape of exact type NetworkSwimLane that touches this box,
        /// or null when none does.
        /// </summary>
        internal NetworkSwimLane GetNetwork() {
            return Diagram.NestedChildShapes
              .FindAll((child) => child.GetType() == typeof(NetworkSwimLane) && child.AbsoluteBoundingBox.IntersectsWith(this.AbsoluteBoundingBox))
              .OrderBy((nw) => nw.AbsoluteBoundingBox.Top)
              .FirstOrDefault() as NetworkSwimLane;
        }

        /// <summary>
        /// Inset from each edge of the box used by the text field anchors.
        /// </summary>
        private static double mCommentTextFieldMargin = 0.05;
    }

    /// <summary>
    /// Runs at local commit of the transaction that added the shape, such as a paste.
    /// </summary>
    [RuleOn(typeof(CommentBoxShape), FireTime = TimeToFire.LocalCommit)]
    public sealed class CommentBoxShapeAddRule : AddRule {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);

            var commentShape = e.ModelElement as CommentBoxShape;
            // Setting the flag here makes later bounds changes, handled by the change rule, keep
            // the swimlane link current.
            commentShape.ShouldUpdateCurrentPosition = true;
            commentShape.UpdateNetworkSwimlane(commentShape);
        }
    }

    /// <summary>
    /// Fires for every property change but acts only on AbsoluteBounds changes outside
    /// serialization, so loading a file does not trigger it.
    /// </summary>
    [RuleOn(typeof(CommentBoxShape), FireTime = TimeToFire.LocalCommit)]
    public sealed class CommentBoxShapePositionChangeRule : ChangeRule {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e) {
            base.ElementPropertyChanged(e);

            var commentShape = e.ModelElement as CommentBoxShape;
            if (commentShape != null && e.DomainProperty.Id == CommentBoxShape.AbsoluteBoundsDomainPropertyId && !commentShape.Store.InSerializationTransaction) {
                // A pending position stored for this comment is applied once and then removed, so
                // it cannot reapply on a later move.
                if (commentShape.ModelElement is Comment comment && comment.SafetyApplication != null && comment.SafetyApplication.UfbCommentToPositionInfo.ContainsKey(comment)) {
                    commentShape.Location = comment.SafetyApplication.UfbCommentToPositionInfo[comment];
                    comment.SafetyApplication.UfbCommentToPositionInfo.Remove(comment);
                }
                // Only shapes added through the add rule update their swimlane on move; shapes
                // restored from file skip this.
                if (commentShape.ShouldUpdateCurrentPosition) {
                    commentShape.UpdateNetworkSwimlane(commentShape);
                }
            }
        }
    }

	/// <summary>
	/// Lists both rule types above so they can be registered with the store.
	/// </summary>
	public static class CommentBoxShapeRulesHelper
	{
		/// <summary>
		/// Provide custom shape rules to automatically register by the
		/// GetMatchingShapeRule helper function
		/// </summary>
		public static Type[] GetCustomCommentBoxShapeRules()
		{
			return new Type[] {
			    typeof(CommentBoxShapeAddRule),
                typeof(CommentBoxShapePositionChangeRule) };
		}
	}
}
