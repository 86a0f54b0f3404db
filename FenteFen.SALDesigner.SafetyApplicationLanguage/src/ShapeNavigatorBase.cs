using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using System.ComponentModel.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public abstract class ShapeNavigatorBase : IShapeNavigator
    {
        /// <summary>
        /// Declares possible directions to navigate through the diagram.
        /// </summary>
        public enum NavigationDirection
        {
            /// <summary>
            /// This value is only present to differentiate between not moving at all and moving up/down.
            /// </summary>
            None,
            /// <summary>
            /// Focus moves up, i.e. end at the top of the diagram.
            /// </summary>
            Up,
            /// <summary>
            /// Focus moves down, i.e. end at the bottom of the diagram.
            /// </summary>
            Down,
            /// <summary>
            /// Focus moves left, i.e. end at the left side of the diagram.
            /// </summary>
            Left,
            /// <summary>
            /// Focus moves right, i.e. end at the right side of the diagram.
            /// </summary>
            Right,
        }

		/// <summary>
		/// This value will only be different from the current <see cref="Parent" /> shape snapping behavior requires moving focus to another shape.
		/// </summary>
		protected ShapeElement FocusedPrimaryShape { get; set; }

		/// <summary>
		/// The shape with the focus at the moment.
		/// </summary>
		protected ShapeElement Parent { get; set; }


		/// <summary>
		/// Calls needed methods according to the key events.
		/// </summary>
		/// <param name="parent">Element which gets <see cref="DiagramEventArgs.DiagramClientView"/> from e.</param>
		/// <param name="e">Event arguments containing other needed requests.</param>
		public void MoveFocus(ShapeElement parent, DiagramKeyEventArgs e)
        {
            // Navigation runs only while the document's callback allows it. On a refusal the key
            // event is left unhandled.
            SafetyApplication document = parent.Diagram.ModelElement as SafetyApplication;
            if (document != null && !document.ActivateKeyboardNavigationCallback())
            {
                return;
            }

			if (e.DiagramClientView.Selection.FocusedItem != null)
			{
				NavigationTextField.DefaultIsReadOnly(parent, e.DiagramClientView.Selection.FocusedItem.Field);
			}

			// The key counts as handled from here on. Every early return below still consumes the
			// key, except the function block case that sets it back to false.
			e.Handled = true;
			DiagramClientView view = e.DiagramClientView;
			Keys key = e.KeyCode;

			FocusedPrimaryShape = view.Selection.PrimaryItem.Shape;

            // Let WinForms focus navigation work...
            if (view.Selection.FocusedItem != null && view.Selection.FocusedItem.Shape is FunctionBlockBaseShape && view.Selection.FocusedItem.Field == null)
            {
                e.Handled = false;
                return;
            }

            NavigationDirection direction = TranslateKey(key);
			// if no navigation key has been pressed, do nothing
			if (direction == NavigationDirection.None)
			{
				return;
			}

			if (view.Selection.FocusedItem == null)
			{
				return;
			}

			// get next item for focus
			DiagramItem requestedItem = GetNextDiagramItem(direction, view);
			if (requestedItem == null)
			{
				return;
			}

			// The selection is anchored on a port, block, comment or network. Any other item, such
			// as a nested label, is resolved to the nearest enclosing port by walking up its
			// parents.
			DiagramItem portDiagramItem = requestedItem;
			if (!(requestedItem.Shape is FunctionBlockPortShape || requestedItem.Shape is FunctionBlockBaseShape || requestedItem.Shape is CommentBoxShape || requestedItem.Shape is NetworkSwimLane))
			{
				portDiagramItem = GetPortDiagramItem(requestedItem);
			}

			// This collapses the selection to the single target shape. It also runs when the
			// primary item already matches but other elements are still selected.
			if (!object.ReferenceEquals(view.Selection.PrimaryItem, portDiagramItem) || view.Selection.RepresentedElements.Count > 1)
			{
				if (!object.ReferenceEquals(view.Selection.PrimaryItem, portDiagramItem))
				{
					view.Selection.PrimaryItem = new DiagramItem(portDiagramItem.Shape);
				}

				// The represented elements are copied to an array first, because removing items
				// while enumerating the live selection collection would modify it during
				// iteration.
				ShapeElement[] elemsToResetSelection = new ShapeElement[view.Selection.RepresentedElements.Count];
				view.Selection.RepresentedElements.CopyTo(elemsToResetSelection, 0);
				foreach(ShapeElement shape in elemsToResetSelection)
				{
					if (shape!= null && shape != portDiagramItem.Shape)
					{
						var ritem = view.Selection.GetDiagramItemsContainingShape(shape);
						view.Selection.Remove(ritem);
					}
				}

				view.Selection.AnchorItem = new DiagramItem(portDiagramItem.Shape);
			}

			// The focused item can be a field inside the port while the primary and anchor items
			// are the port shape itself. Setting focus last keeps the selection changes above from
			// overriding it.
			view.Selection.FocusedItem = requestedItem;
			view.EnsureVisible(requestedItem.AbsoluteBoundingBox);
		}

		private static NavigationDirection TranslateKey(Keys key)
		{
			switch (key)
			{
				case Keys.Up:
					return NavigationDirection.Up;
				case Keys.Down:
					return NavigationDirection.Down;
				case Keys.Left:
					return NavigationDirection.Left;
				case Keys.Right:
					return NavigationDirection.Right;
			}
			return NavigationDirection.None;
		}

		/// <summary>
		/// A key is treated as a navigation key exactly when it maps to a direction other than
		/// None.
		/// </summary>
		internal static bool IsNavigationKey(Keys key)
		{
			return TranslateKey(key) != NavigationDirection.None;
		}

		/// <summary>
		/// Get nearest <see cref="ShapeElement"/> above a given position.
		/// </summary>
		/// <param name="x">X value of the position.</param>
		/// <param name="y">Y value of the position.</param>
		/// <param name="shapes">List of shape elements to choose from.</param>
		/// <returns>Nearest <see cref="ShapeElement"/> above a given position.</returns>
		protected ShapeElement TryToGetItemAbove(double x, double y, List<ShapeElement> shapes)
		{
			ShapeElement itemToReturn = null;
			// Both Y values are cast to float, so shapes whose centers differ only below float
			// precision count as the same row and are excluded. The ordering matters only for
			// ties: with the strict less-than, the first shape in Y order wins at equal distance.
			IOrderedEnumerable<ShapeElement> orderedShapes = shapes.FindAll(s => (float)s.AbsoluteBoundingBox.Center.Y < (float)y).OrderBy(s => s.AbsoluteBoundingBox.Center.Y);
			double minDistance = Double.MaxValue;

			foreach (ShapeElement shape in orderedShapes)
			{
				// Squared distances are enough for comparison, so no square root is taken. For
				// example, offsets of 3 and 4 give 25.
				double tmp = Math.Pow(shape.AbsoluteBoundingBox.Center.X - x, 2) + Math.Pow(shape.AbsoluteBoundingBox.Center.Y - y, 2);
				if (tmp < minDistance)
				{
					minDistance = tmp;
					itemToReturn = shape;
				}
			}
			return itemToReturn;
		}

		/// <summary>
		/// Get nearest <see cref="ShapeElement"/> below a given position.
		/// </summary>
		/// <param name="x">X value of the position.</param>
		/// <param name="y">Y value of the position.</param>
		/// <param name="shapes">List of shape elements to choose from.</param>
		/// <returns>Nearest <see cref="ShapeElement"/> below a given position.</returns>
		protected ShapeElement TryToGetItemBelow(double x, double y, List<ShapeElement> shapes)
		{
			ShapeElement itemToReturn = null;
			// This uses the same float-precision filter as the upward search, with the comparison
			// reversed.
			IOrderedEnumerable<ShapeElement> orderedShapes = shapes.FindAll(s => (float)s.AbsoluteBoundingBox.Center.Y > (float)y).OrderBy(s => s.AbsoluteBoundingBox.Center.Y);
			double minDistance = Double.MaxValue;

			foreach (ShapeElement shape in orderedShapes)
			{
				double tmp = Math.Pow(shape.AbsoluteBoundingBox.Center.X - x, 2) + Math.Pow(shape.AbsoluteBoundingBox.Center.Y - y, 2);
				if (tmp < minDistance)
				{
					minDistance = tmp;
					itemToReturn = shape;
				}
			}
			return itemToReturn;
		}

		/// <summary>
		/// Get nearest <see cref="ShapeElement"/> to a given position. 
		/// </summary>
		/// <param name="x">X value of the position.</param>
		/// <param name="y">Y value of the position.</param>
		/// <param name="shapes">List of shape elements to choose from.</param>
		/// <returns>the nearest distance to a shapeelement. </returns>
		protected ShapeElement GetNearestShape(double x, double y, List<ShapeElement> shapes)
		{
			ShapeElement itemToReturn = null;
			double minDistance = Double.MaxValue;

			foreach (ShapeElement shape in shapes)
			{
				// The whole list is searched with no direction filter. An empty list returns null.
				double tmp = Math.Pow(shape.AbsoluteBoundingBox.Center.X - x, 2) + Math.Pow(shape.AbsoluteBoundingBox.Center.Y - y, 2);

				if (tmp < minDistance)
				{
					minDistance = tmp;
					itemToReturn = shape;
				}
			}
			return itemToReturn;
		}

		/// <summary>
		/// Get nearest <see cref="ShapeElement"/> to the right of a given position.
		/// </summary>
		/// <param name="x">X value of the position.</param>
		/// <param name="shapes">List of shape elements to choose from.</param>
		/// <returns>Nearest <see cref="ShapeElement"/> to the right of a given position.</returns>
		protected ShapeElement TryToGetItemRightHandSide(double x, List<ShapeElement> shapes)
		{
			ShapeElement itemToReturn = null;
			double minDistance = Double.MaxValue;

			foreach (ShapeElement shape in shapes)
			{
				// Only the horizontal offset counts here, and the vertical position is ignored. A
				// shape at x+2 beats one at x+5 even if the first is far lower. Shapes with
				// exactly the same center X are never chosen.
				double tmp = shape.AbsoluteBoundingBox.Center.X - x;
				if (0 < tmp && tmp < minDistance)
				{
					minDistance = tmp;
					itemToReturn = shape;
				}
			}
			return itemToReturn;
		}

		/// <summary>
		/// Get nearest <see cref="ShapeElement"/> to the left of a given position.
		/// </summary>
		/// <param name="x">X value of the position.</param>
		/// <param name="shapes">List of shape elements to choose from.</param>
		/// <returns>Nearest <see cref="ShapeElement"/> to the left of a given position.</returns>
		protected ShapeElement TryToGetItemLeftHandSide(double x, List<ShapeElement> shapes)
		{
			ShapeElement itemToReturn = null;
			double minDistance = Double.MaxValue;

			foreach (ShapeElement shape in shapes)
			{
				// The left search casts to float before subtracting, so centers equal at float
				// precision give 0 and are excluded.
				double tmp = (float)x - (float)shape.AbsoluteBoundingBox.Center.X;
				if (0 < tmp && tmp < minDistance)
				{
					minDistance = tmp;
					itemToReturn = shape;
				}
			}
			return itemToReturn;
		}

		/// <summary>
		/// Gets the diagram item by name of a specific shapefield.
		/// </summary>
		/// <param name="element">Shape of the desired diagram item.</param>
		/// <param name="fieldName">Name of a specific diagram field.</param>
		/// <returns>Diagram item of a specific shape has assigned a focusable diagramfield.</returns>
		public DiagramItem GetDiagramItemByName(ShapeElement element, string fieldName)
		{
			if (element == null)
				return null;
			// The named field is used only when it is focusable on this shape. Otherwise the item
			// falls back to the shape as a whole.
			ShapeField field = element.ShapeFields.FirstOrDefault(p => p.Name == fieldName);
			if (field != null && field.GetFocusable(element))
				return new DiagramItem(element, field);
			return new DiagramItem(element);
		}

		/// <summary>
		/// Gets the next diagram item according to <see cref="NavigationDirection" />.
		/// </summary>
		/// <param name="direction">Direction to move the focus.</param>
		/// <returns>Returns possible next diagram item according to <see cref="NavigationDirection" />.</returns>
		protected virtual DiagramItem GetNextDiagramItem(NavigationDirection direction, DiagramClientView view)
		{
			// The search order is fixed. First comes the current network, then the adjacent
			// network above or below, and finally comments outside every network. The first
			// non-null result wins.
			DiagramItem requestedItem = null;
			// requestedItem in the same network like my parent
			requestedItem = GetDiagramItemInSameNetwork(direction, view);
			if (requestedItem != null)
			{
				return requestedItem;
			}

			requestedItem = GetDiagramItemInNextNetwork(direction, view);
			if (requestedItem != null)
			{
				return requestedItem;
			}

			// requestedItem outside of all networks in the same direction
			requestedItem = GetDiagramItemOutsideAllNetworks(direction, view);
			return requestedItem;
		}

		/// <summary>
		/// Gets the diagram item outside of all networks.
		/// </summary>
		/// <param name="direction">Direction to move the focus.</param>
		/// <returns>Returns possible next diagram item outside of all networks.</returns>
		protected DiagramItem GetDiagramItemOutsideAllNetworks(NavigationDirection direction, DiagramClientView view)
		{
			SelectedShapesCollection selectedShapes = view.Selection;
			List<ShapeElement> comments = Parent.Diagram.NestedChildShapes.FindAll(child => child is CommentBoxShape);
			List<ShapeElement> networks = Parent.Diagram.NestedChildShapes.FindAll(child => child is NetworkSwimLane);

			double x = selectedShapes.FocusedItem.AbsoluteBoundingBox.Center.X;
			double y = selectedShapes.FocusedItem.AbsoluteBoundingBox.Center.Y;

			// Outside of networks, only vertical moves are possible, so left and right stop here.
			switch (direction)
			{
				case NavigationDirection.Up:
					comments = comments.FindAll(child => (float)child.AbsoluteBoundingBox.Center.Y < (float)y);
					break;
				case NavigationDirection.Down:
					comments = comments.FindAll(child => (float)child.AbsoluteBoundingBox.Center.Y > (float)y);
					break;
				case NavigationDirection.Left:
				case NavigationDirection.Right:
				default:
					return null;
			}

			// Only comments that belong to no network are candidates at this level.
			comments = comments.FindAll(com => GetNetwork(com) == null);
			ShapeElement nearestComment = GetNearestComment(Parent, direction, selectedShapes.FocusedItem.AbsoluteBoundingBox, (List<ShapeElement>)comments, out double distanceToComment);

			if (nearestComment == null)
			{
				return null;
			}
			return GetDiagramItemByName(nearestComment, string.Empty);
		}

		/// <summary>
		/// This walks up the parent chain until it reaches a port shape. It returns null when no
		/// ancestor is a port.
		/// </summary>
		private DiagramItem GetPortDiagramItem(DiagramItem portItem)
		{
			if (portItem == null)
			{
				return null;
			}
			if (portItem.Shape is FunctionBlockPortShape)
			{
				return portItem;
			}
			return GetPortDiagramItem(portItem.Parent);
		}

		/// <summary>
		/// Gets network of a specific shape (<see cref="ShapeElement"/>).
		/// </summary>
		/// <param name="shape">Shape which parents networkshapes should be calculated.</param>
		/// <returns>Returns network of a specific shape (<see cref="ShapeElement"/>).</returns>
		protected NetworkSwimLane GetNetwork(ShapeElement shape)
		{
			if (shape == null)
				return null;
			// A comment resolves its network through its own method rather than through the shape
			// parent chain.
			if (shape is CommentBoxShape)
			{
				return ((CommentBoxShape)shape).GetNetwork();
			}
			if (shape is NetworkSwimLane networkSwimlane)
			{
				return networkSwimlane;
			}
			return GetNetwork(shape.ParentShape);
		}

		/// <summary>
		/// Gets a diagram item on a specific function block.
		/// </summary>
		/// <param name="functionBlock">Shapeelement to get diagram items on</param>
		/// <param name="direction">Direction to move the focus.</param>
		/// <returns>Returns DiagramItem of a <see cref="ShapeElement"/> with the the given direction.</returns>
		protected DiagramItem GetDiagramItemOnFunctionBlock(ShapeElement functionBlock, NavigationDirection direction, DiagramClientView view)
		{
			SelectedShapesCollection selectedShapes = view.Selection;

			double distancePort;
			double distanceField;
			double distanceComment;

			double minDistance = double.MaxValue;
			ShapeElement shapeToReturn = null;
            string fieldName = string.Empty;


			ShapeElement nearestPort = GetNearestPort(selectedShapes.FocusedItem.AbsoluteBoundingBox, direction, view, functionBlock as FunctionBlockBaseShape, out distancePort);

			List<ShapeField> fields = GetNextFocusableFieldsInDirection(functionBlock as FunctionBlockBaseShape, direction, selectedShapes);
			ShapeField nearestField = GetNearestField(functionBlock as FunctionBlockBaseShape, selectedShapes.FocusedItem.AbsoluteBoundingBox, fields, out distanceField);

            List<ShapeElement> commentShapes = GetIntersectingComments();

            ShapeElement nearestComment = GetNearestComment(functionBlock, direction, selectedShapes.FocusedItem.AbsoluteBoundingBox, commentShapes, out distanceComment);

			// On equal distances the field is kept, because a port or comment replaces it only
			// when strictly closer. A field counts only if its value can be edited in this view.
			if (distanceField < minDistance && nearestField != null && nearestField.CanEditValue(functionBlock, view))
			{
				minDistance = distanceField;
				shapeToReturn = functionBlock;
				fieldName = nearestField != null ? nearestField.Name : string.Empty;
			}
			if (distancePort < minDistance && nearestPort != null)
			{
				shapeToReturn = nearestPort;
				minDistance = distancePort;
				// A port is focused on its first shape field when it has one, otherwise as a whole
				// shape.
				if(nearestPort.ShapeFields.FirstOrDefault() != null)
				{
					fieldName = nearestPort.ShapeFields.FirstOrDefault().Name;
				}
				else
				{
					fieldName = string.Empty;
				}
			}
			if (distanceComment < minDistance && nearestComment != null)
			{
				shapeToReturn = nearestComment;
				minDistance = distanceComment;
                fieldName = string.Empty;
			}
			return GetDiagramItemByName(shapeToReturn, fieldName);
		}

		/// <summary>
		/// Gets the diagram item of the next shape in the same network.
		/// </summary>
		/// <param name="direction">Direction to move the focus.</param>
		/// <returns>Returns possible diagram item of the next shape in the same network.</returns>
		protected DiagramItem GetDiagramItemInSameNetwork(NavigationDirection direction, DiagramClientView view)
		{
			// When Parent lies in no network, the search set is empty and null is returned.
			NetworkSwimLane network = GetNetwork(Parent);
			return GetDiagramItemInNetwork(network, direction, view);
		}

		private DiagramItem GetDiagramItemInNetwork(NetworkSwimLane networkShape, NavigationDirection direction, DiagramClientView view)
		{
			SelectedShapesCollection selectedShapes = view.Selection;
			ShapeElement nearestPort = null;
			double distancePort, distanceField;


			IEnumerable<ShapeElement> shapes = GetNextShapeInNetwork(networkShape, direction, view);


			// An empty candidate list means nothing in this network lies in the requested
			// direction.
			if (shapes.Count() == 0)
			{
				return null;
			}

			double minDistanceField = double.MaxValue;
			double minDistancePort = double.MaxValue;
			distancePort = double.MaxValue;
			ShapeField nearestField = null;
			ShapeElement nearestFieldShape = null;
			CommentBoxShape nearestCommentshape = null;

			double minDistance = double.MaxValue;

			double minDistanceCommentShape = double.MaxValue;

			string fieldName = string.Empty;

			foreach (ShapeElement shape in shapes)
			{

				// field is in a function block
				if (shape is FunctionBlockBaseShape)
				{
					FunctionBlockBaseShape functionBlock = shape as FunctionBlockBaseShape;
					var model = shape.ModelElement;
					List<ShapeField> fieldsInDirection = GetNextFocusableFieldsInDirection(functionBlock, direction, selectedShapes);
					ShapeField field = GetNearestField(functionBlock, selectedShapes.FocusedItem.AbsoluteBoundingBox, fieldsInDirection, out distanceField);
					if (distanceField < minDistanceField && field != null)
					{
						nearestField = field;
						minDistanceField = distanceField;
						nearestFieldShape = functionBlock;
					}
					ShapeElement port = GetNearestPort(selectedShapes.FocusedItem.AbsoluteBoundingBox, direction, view, functionBlock, out distancePort);
					if (distancePort < minDistancePort && port != null)
					{
						nearestPort = port;
						minDistancePort = distancePort;
					}
				}
				// field is network box with fields
				else if (shape is NetworkSwimLane)
				{
					List<ShapeField> fieldsInDirection = GetNextFocusableFieldsInDirection(shape, direction, selectedShapes);
					ShapeField field = GetNearestField(shape, selectedShapes.FocusedItem.AbsoluteBoundingBox, fieldsInDirection, out distanceField);
					// Unlike the function block case, there is no null check here. A network with
					// no field in the direction reports the maximum distance and so does not
					// replace a closer field.
					if (distanceField < minDistanceField)
					{
						nearestField = field;
						minDistanceField = distanceField;
						nearestFieldShape = shape;
					}
				}
				else if (shape.GetType() == typeof(CommentBoxShape))
				{
					// This is a true Euclidean distance, so it compares directly with the
					// square-rooted field and port distances. For example, offsets of 3 and 4 give
					// 5.
					double distanceNestedComment = Math.Sqrt(Math.Pow(shape.AbsoluteBoundingBox.Center.Y - selectedShapes.FocusedItem.AbsoluteBoundingBox.Center.Y, 2) + Math.Pow(shape.AbsoluteBoundingBox.Center.X - selectedShapes.FocusedItem.AbsoluteBoundingBox.Center.X, 2));
					if (distanceNestedComment < minDistanceCommentShape)
					{
						nearestCommentshape = shape as CommentBoxShape;
						minDistanceCommentShape = distanceNestedComment;
					}
				}
			}


			// Fields are preferred at equal distance, then ports, then comments. A later candidate
			// wins only when strictly closer.
			minDistance = minDistanceField;
			ShapeElement shapeToReturn = nearestFieldShape;
			fieldName = nearestField != null ? nearestField.Name : string.Empty;

			if (minDistancePort < minDistance)
			{
				shapeToReturn = nearestPort;
				minDistance = minDistancePort;
				if (nearestPort.ShapeFields.FirstOrDefault() != null)
				{
					fieldName = nearestPort.ShapeFields.FirstOrDefault().Name;
				}
				else
				{
					fieldName = string.Empty;
				}
			}
			if (minDistanceCommentShape < minDistance)
			{
				shapeToReturn = nearestCommentshape;
				minDistance = minDistanceCommentShape;
				fieldName = string.Empty;
			}
			return GetDiagramItemByName(shapeToReturn, fieldName);
		}

		/// <summary>
		/// Gets the diagram item of the next shape in the next network.
		/// </summary>
		/// <param name="direction">Direction to move the focus.</param>
		/// <returns>Returns possible diagram item of the next shape in the next network.</returns>
		protected DiagramItem GetDiagramItemInNextNetwork(NavigationDirection direction, DiagramClientView view)
		{
			NetworkSwimLane nextNetwork = (NetworkSwimLane)GetNextNetwork(direction, view);
			return GetDiagramItemInNetwork(nextNetwork, direction, view);
		}

		/// <summary>
		/// Gets the nearest editable port shape of a function block in the given direction.
		/// </summary>
		/// <param name="rectangle">Bounds of the currently focused item.</param>
		/// <param name="direction">Direction to move the focus.</param>
		/// <param name="view">The diagram view.</param>
		/// <param name="functionBlockShape">Function block whose ports are searched.</param>
		/// <param name="distance">Distance to the nearest port.</param>
		/// <returns>Returns the nearest port shape, or null if there is none.</returns>
		protected ShapeElement GetNearestPort(RectangleD rectangle, NavigationDirection direction, DiagramClientView view, FunctionBlockBaseShape functionBlockShape, out double distance)
		{
			SelectedShapesCollection selection = view.Selection;
			List<ModelElement> parameterPorts;
			ShapeElement nextShapeDownstream = null;
			double x = rectangle.Center.X;
			double y = rectangle.Center.Y;
			double x2, y2;
			double minDistance = Double.MaxValue;
			double tempDistance = 0;
			// The candidate ports are the model elements behind the block's relative child shapes.
			parameterPorts = functionBlockShape.RelativeChildShapes.ToList().ConvertAll(child => child.ModelElement);

			if (parameterPorts == null)
			{
				distance = double.MaxValue;
				return null;
			}
			foreach (ModelElement port in parameterPorts)
			{
				// Read-only parameter ports are never candidates. Other model elements pass this
				// test.
				if(!(port is ParameterPort && (port as ParameterPort).IsReadOnly))
				{
					ShapeElement nextShape = PresentationViewsSubject.GetPresentation(port).FirstOrDefault() as ShapeElement;
					List<ShapeElement> portChildShapes = new List<ShapeElement>();
					// A visible child shape is added once for each non-read-only field it has, so
					// it can appear in the list more than once. This does not change which shape
					// is nearest.
					foreach (ShapeElement shape in nextShape.RelativeChildShapes)
					{
						if (shape.IsVisible)
						{
							foreach (ShapeField field in shape.ShapeFields)
							{
								if (!NavigationTextField.DefaultIsReadOnly(nextShape, field))
								{
									portChildShapes.Add(shape);
								}
							}
						}
					}
					if (nextShape.ShapeFields.Any(field => !NavigationTextField.DefaultIsReadOnly(nextShape, field)))
					{
						portChildShapes.Add(nextShape);
					}

					switch (direction)
					{
						case NavigationDirection.Up:
							portChildShapes = portChildShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y < (float)y);
							break;
						case NavigationDirection.Down:
							portChildShapes = portChildShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y > (float)y);
							break;
						case NavigationDirection.Left:
							// For a sideways move inside the focused block, ports of the same
							// shape type as the focused primary shape are skipped. This lets left
							// and right leave a column of like ports instead of stepping along it.
							if (Parent == functionBlockShape && nextShape.GetType() == FocusedPrimaryShape.GetType()) continue;
							// A port on the wrong side loses all its children, even children that
							// alone would pass the X filter.
							if (nextShape.AbsoluteBoundingBox.Center.X > x)
							{
								portChildShapes.Clear();
							}

							portChildShapes = portChildShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X < (float)x);
							break;
						case NavigationDirection.Right:
							if (Parent == functionBlockShape && nextShape.GetType() == FocusedPrimaryShape.GetType()) continue;
							if (nextShape.AbsoluteBoundingBox.Center.X < x)
							{
								portChildShapes.Clear();
							}

							portChildShapes = portChildShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X > (float)x);
							break;
					}

					foreach (ShapeElement child in portChildShapes)
					{
						y2 = child.AbsoluteBoundingBox.Center.Y;
						x2 = child.AbsoluteBoundingBox.Center.X;

						tempDistance = Math.Pow(y2 - y, 2) + Math.Pow(x2 - x, 2);

						if (tempDistance < minDistance)
						{
							minDistance = tempDistance;
							nextShapeDownstream = child;
						}
					}
				}
			}

			// When nothing qualifies, this returns the square root of the maximum value with a
			// null shape. Callers therefore check the shape as well as the distance.
			distance = Math.Sqrt(minDistance);
			return nextShapeDownstream;
		}

		private List<ShapeElement> GetNextShapeInNetwork(NetworkSwimLane networkShape, NavigationDirection direction, DiagramClientView view)
		{
			double x = view.Selection.FocusedItem.AbsoluteBoundingBox.Center.X;
			double y = view.Selection.FocusedItem.AbsoluteBoundingBox.Center.Y;
			if (networkShape == null)
			{
				return new List<ShapeElement>();
			}

			List<ShapeElement> nestedCommentShapes = networkShape.GetCommentsInNetwork();
			List<ShapeElement> shapes = new List<ShapeElement>();

			// only add nested shapes if the network is extended
			if (networkShape.IsExpanded)
			{
				switch (direction)
				{
					case NavigationDirection.Up:
						shapes.AddRange(networkShape.NestedChildShapes.FindAll(fb => (float)fb.AbsoluteBoundingBox.Center.Y < (float)y));
						shapes.AddRange(nestedCommentShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y < (float)y));
						break;
					case NavigationDirection.Down:
						shapes.AddRange(networkShape.NestedChildShapes.FindAll(fb => (float)fb.AbsoluteBoundingBox.Center.Y > (float)y));
						shapes.AddRange(nestedCommentShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y > (float)y));
						break;

					case NavigationDirection.Left:
						shapes.AddRange(networkShape.NestedChildShapes.FindAll(fb => (float)fb.AbsoluteBoundingBox.Center.X < (float)x));
						shapes.AddRange(nestedCommentShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X < (float)x));
						break;
					case NavigationDirection.Right:
						shapes.AddRange(networkShape.NestedChildShapes.FindAll(fb => (float)fb.AbsoluteBoundingBox.Center.X > (float)x));
						shapes.AddRange(nestedCommentShapes.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X > (float)x));
						break;
				}
			}

			// add networkshape itself
			if (GetNextFocusableFieldsInDirection(networkShape, direction, view.Selection).Count > 0)
			{
				shapes.Add(networkShape);
			}
			return shapes;
		}

		private NetworkSwimLane GetNextNetwork(NavigationDirection direction, DiagramClientView view)
		{
			double y;

			NetworkSwimLane currentNetwork = GetNetwork(Parent);
			if (currentNetwork == null)
			{
				// The reference is the top edge of the current network. When Parent is in no
				// network, the top edge of the focused item is used.
				y = view.Selection.FocusedItem.AbsoluteBoundingBox.Y;
			}
			else
			{
				y = currentNetwork.AbsoluteBoundingBox.Y;
			}

			// get all Networks of diagram
			IOrderedEnumerable<ShapeElement> tempNestedChildShape = Parent.Diagram?.NestedChildShapes.FindAll(child => child.GetType() == typeof(NetworkSwimLane)).OrderBy(child => child.AbsoluteBoundingBox.Y);

			switch (direction)
			{
				case NavigationDirection.Up:
					return (NetworkSwimLane)tempNestedChildShape.Where(child => child.AbsoluteBoundingBox.Y < y).LastOrDefault();
				case NavigationDirection.Down:
					return (NetworkSwimLane)tempNestedChildShape.Where(child => child.AbsoluteBoundingBox.Y > y).FirstOrDefault();
				case NavigationDirection.Left:
				case NavigationDirection.Right:
				default:
					return null;
			}
		}

		internal List<ShapeField> GetNextFocusableFieldsInDirection(ShapeElement shape, NavigationDirection direction, SelectedShapesCollection selection)
		{
			List<ShapeField> ret = new List<ShapeField>();
			IEnumerable<ShapeField> fieldsInDirection = new List<ShapeField>();
			double y = selection.FocusedItem.AbsoluteBoundingBox.Center.Y;
			double x = selection.FocusedItem.AbsoluteBoundingBox.Center.X;

			switch (direction)
			{
				case NavigationDirection.Up:
					// Field bounds are relative to the shape, so the shape's absolute top or left
					// is added before comparing with the focus center.
					fieldsInDirection = shape.ShapeFields.Where(field => field.GetBounds(shape).Center.Y + shape.AbsoluteBoundingBox.Top < y);
					break;
				case NavigationDirection.Down:
					fieldsInDirection = shape.ShapeFields.Where(field => field.GetBounds(shape).Center.Y + shape.AbsoluteBoundingBox.Top > y);
					break;
				case NavigationDirection.Left:
					fieldsInDirection = shape.ShapeFields.Where(field => field.GetBounds(shape).Center.X + shape.AbsoluteBoundingBox.Left < x);
					break;
				case NavigationDirection.Right:
					fieldsInDirection = shape.ShapeFields.Where(field => field.GetBounds(shape).Center.X + shape.AbsoluteBoundingBox.Left > x);
					break;
			}

			if (fieldsInDirection.Count() == 0)
			{
				return ret;
			}
			foreach (ShapeField field in fieldsInDirection)
			{
				// The currently focused field of the currently focused shape is never returned.
				if (field != selection.FocusedItem.Field || shape != selection.FocusedItem.Shape)
				{
					if (field.GetFocusable(shape))
					{
						if (!NavigationTextField.DefaultIsReadOnly(shape, field))
						{
							// Read-only fields still qualify if they are a visible toggle image or
							// an expand/collapse button.
							ret.Add(field);
						}
						else if (field.GetVisible(shape) && field.GetType() == typeof(ClickToToggleBooleanImageField))
						{
							ret.Add(field);
						}
						else if (field.GetType() == typeof(ExpandCollapseButtonField))
						{
							ret.Add(field);
						}
					}
				}
			}
			return ret;
		}

		internal ShapeField GetNearestField(ShapeElement shape, RectangleD absoluteBounds, List<ShapeField> fields, out double distance)
		{
			double minDistance = double.MaxValue;
			ShapeField nearestField = null;
			foreach (ShapeField field in fields)
			{
				RectangleD fieldBounds = field.GetBounds(shape);
				// Field centers are converted to absolute coordinates with the shape's top-left
				// corner.
				distance = Math.Pow(shape.AbsoluteBoundingBox.Left + fieldBounds.Center.X - absoluteBounds.Center.X, 2) + Math.Pow(shape.AbsoluteBoundingBox.Top + fieldBounds.Center.Y - absoluteBounds.Y, 2);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearestField = field;
				}
			}

			distance = Math.Sqrt(minDistance);
			return nearestField;
		}

		/// <summary>
		/// Gets nearest comment depending on direction from the position.
		/// </summary>
		/// <param name="parent">Parent of the comment.</param>
		/// <param name="direction">Direction to move the focus.</param>
		/// <param name="absoluteBoundingBox">Rectangle to jump to.</param>
		/// <param name="commentShapes">All Comments.</param>
		/// <param name="distanceComment">Distance to the nearest commentbox.</param>
		/// <returns>Returns nearest visible comment(<see cref="ShapeElement" /> depending on direction from a specific <see cref="RectangleD" />.</returns>
		protected ShapeElement GetNearestComment(ShapeElement parent, NavigationDirection direction, RectangleD absoluteBoundingBox, List<ShapeElement> commentShapes, out double distanceComment)
		{
			double minDistance = Double.MaxValue;
			ShapeElement shapeToReturn = null;

			double x2, y2;
			double x = absoluteBoundingBox.Center.X;
			double y = absoluteBoundingBox.Center.Y;

			// Hidden comments are dropped before any direction or distance test.
			List<ShapeElement> commentsInDirection = commentShapes.FindAll(s => s.IsVisible);
			switch (direction)
			{
				case NavigationDirection.Up:
					commentsInDirection = commentsInDirection.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y < (float)y);
					break;
				case NavigationDirection.Down:
					commentsInDirection = commentsInDirection.FindAll(c => (float)c.AbsoluteBoundingBox.Center.Y > (float)y);
					break;
				case NavigationDirection.Left:
					commentsInDirection = commentsInDirection.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X < (float)x);
					break;
				case NavigationDirection.Right:
					commentsInDirection = commentsInDirection.FindAll(c => (float)c.AbsoluteBoundingBox.Center.X > (float)x);
					break;
			}

			foreach (ShapeElement comment in commentsInDirection)
			{
				RectangleD rec = comment.AbsoluteBoundingBox;
				y2 = rec.Center.Y;
				x2 = rec.Center.X;

				double tempDistance = Math.Pow(x2 - absoluteBoundingBox.Center.X, 2) + Math.Pow(y2 - absoluteBoundingBox.Y, 2);
				if (tempDistance < minDistance)
				{
					minDistance = tempDistance;
					shapeToReturn = comment;
				}
			}

			distanceComment = Math.Sqrt(minDistance);

			return shapeToReturn;
		}

		internal List<ShapeElement> GetIntersectingComments()
		{
			// Only comments directly on the diagram whose bounds overlap the current Parent shape
			// are returned.
			return Parent.Diagram.NestedChildShapes.FindAll(child => child.GetType() == typeof(CommentBoxShape) && Parent.AbsoluteBoundingBox.IntersectsWith(child.AbsoluteBoundingBox));
		}
    }
}
