// Stand-in for the DSL Tools modeling framework (not served by any registry): the diagram, the
// root shape of a drawing. It makes shapes for new model elements (view fixup), connects link
// shapes, completes a diagram read from a file, and answers hit tests by geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Design;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>
	/// Shapes come from FixUpDiagram, which passes a new element to the parent when the parent is
	/// itself a shape, or else to every live shape of the parent element. PostDeserialization
	/// reuses it while walking the embeddings, visiting each element once. It then runs FixUpLinks,
	/// which needs those node shapes in place because it links only elements that are already
	/// shown. Each link goes under the nearest shape holding both ends, or under the diagram.
	/// AllShapes walks every shape below the diagram and serves both steps. Attach and Detach keep
	/// the list of client views; when the active view is detached, the last remaining one becomes
	/// active, or none.
	/// </summary>
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("0d1da907-9881-4367-b45d-c979d1dcc64f")]
	public abstract class Diagram : NodeShape, IDisposable
	{
		public static new readonly Guid DomainClassId = new Guid("0d1da907-9881-4367-b45d-c979d1dcc64f");
		public static readonly Guid NameDomainPropertyId = new Guid("2c056a6f-2514-48de-9691-5c82926bcfba");

		private string namePropertyStorage = string.Empty;
		private readonly List<DiagramClientView> clientViews = new List<DiagramClientView>();

		protected Diagram(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public bool ShowGrid { get; set; }
		public System.Drawing.Color GridColor { get; set; } = System.Drawing.Color.LightGray;

		[DomainObjectId("2c056a6f-2514-48de-9691-5c82926bcfba")]
		public string Name
		{
			get { return this.namePropertyStorage; }
			set { NamePropertyHandler.Instance.SetValue(this, value); }
		}

		public override SizeD DefaultSize
		{
			get { return new SizeD(8.5, 11); }
		}

		#region Views

		/// <summary>The view showing this diagram last (set by the view when it shows it).</summary>
		public DiagramView ActiveDiagramView { get; internal set; }

		/// <summary>The drawing areas showing this diagram (each inside its diagram view).</summary>
		public IList<DiagramClientView> ClientViews
		{
			get { return this.clientViews; }
		}

		internal void Attach(DiagramView view)
		{
			if (!this.clientViews.Contains(view.DiagramClientView))
			{
				this.clientViews.Add(view.DiagramClientView);
			}
			this.ActiveDiagramView = view;
		}

		internal void Detach(DiagramView view)
		{
			this.clientViews.Remove(view.DiagramClientView);
			if (this.ActiveDiagramView == view)
			{
				DiagramClientView last = this.clientViews.LastOrDefault();
				this.ActiveDiagramView = last != null ? last.DiagramView : null;
			}
		}

		#endregion

		#region Overridable behaviour of generated diagrams

		private DesignSurfaceElementOperations elementOperations;

		/// <summary>Copy, paste and merge on this diagram.</summary>
		public virtual DesignSurfaceElementOperations ElementOperations
		{
			get { return this.elementOperations ?? (this.elementOperations = new DesignSurfaceElementOperations(this.Store, this)); }
		}

		public virtual bool ShouldExcludeFromInvalidationTracking(ShapeElement shape)
		{
			return false;
		}

		public virtual void OnToolboxSelectionChanged(ModelingToolboxItem toolboxItem)
		{
		}

		public virtual bool OnToolboxItemSelected(ModelingToolboxItem toolboxItem)
		{
			return false;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (DiagramClientView view in this.clientViews.ToList())
				{
					view.DiagramView.Diagram = null;
				}
			}
		}

		public virtual bool IsConnectorMappedToLink(BinaryLinkShape connector)
		{
			return connector != null;
		}

		public virtual bool HasSwimlanes
		{
			get { return false; }
		}

		public virtual IEnumerable<DomainClassInfo> CreatableSwimLaneSubjects
		{
			get { yield break; }
		}

		public virtual bool SupportsPorts
		{
			get { return false; }
		}

		public virtual ICollection TargetToolboxItemFilterAttributes
		{
			get { return new object[0]; }
		}

		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			return null;
		}

		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
		}

		public override bool ShouldAutoPlaceChildShapes
		{
			get { return !this.HasSwimlanes; }
		}

		#endregion

		#region View fixup

		/// <summary>Makes the shape of <paramref name="newChild"/> under each shape of <paramref name="existingParent"/>
		/// (or under <paramref name="existingParent"/> itself when it is a shape, as for link shapes).</summary>
		public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
		{
			if (existingParent == null || newChild == null || newChild.IsDeleted)
			{
				return;
			}
			ShapeElement parentShape = existingParent as ShapeElement;
			if (parentShape != null)
			{
				parentShape.FixUpChildShapes(newChild);
				return;
			}
			foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(existingParent).ToList())
			{
				ShapeElement shape = presentation as ShapeElement;
				if (shape != null && !shape.IsDeleted)
				{
					shape.FixUpChildShapes(newChild);
				}
			}
		}

		/// <summary>Completes the diagram after it is read: makes the shapes missing for elements of the
		/// model (walking the embeddings down from the diagram's subject), connects link shapes without
		/// ends, and routes links without a route.</summary>
		public void PostDeserialization(bool succeeded)
		{
			if (!succeeded || this.ModelElement == null || this.Store == null)
			{
				return;
			}
			this.FixUpEmbeddedChildren(this.ModelElement, new HashSet<ModelElement>());
			this.FixUpLinks();
			foreach (LinkShape link in this.AllShapes().OfType<LinkShape>().ToList())
			{
				BinaryLinkShape binary = link as BinaryLinkShape;
				if (binary != null && (binary.FromShape == null || binary.ToShape == null))
				{
					ShapeElement parent = binary.ParentShape ?? this;
					parent.CallOnChildConfiguring(binary, false);
				}
				else if (link.EdgePoints.Count == 0)
				{
					link.RecalculateRoute();
				}
			}
		}

		private void FixUpEmbeddedChildren(ModelElement parent, HashSet<ModelElement> visited)
		{
			if (!visited.Add(parent))
			{
				return;
			}
			foreach (DomainRoleInfo role in parent.GetDomainClass().AllDomainRolesPlayed)
			{
				if (!role.IsSource || !role.DomainRelationship.IsEmbedding)
				{
					continue;
				}
				foreach (ElementLink link in role.GetElementLinks(parent))
				{
					ModelElement child = role.OppositeDomainRole.GetRolePlayer(link);
					if (child == null || child is PresentationElement)
					{
						continue;
					}
					if (!PresentationViewsSubject.GetPresentation(child).OfType<ShapeElement>().Any(s => s.Diagram == this))
					{
						FixUpDiagram(parent, child);
					}
					this.FixUpEmbeddedChildren(child, visited);
				}
			}
		}

		/// <summary>Makes link shapes for the model links between elements shown here, under the lowest shape holding both ends.</summary>
		private void FixUpLinks()
		{
			Dictionary<ModelElement, ShapeElement> shapes = new Dictionary<ModelElement, ShapeElement>();
			foreach (ShapeElement shape in this.AllShapes())
			{
				ModelElement subject = shape.ModelElement;
				if (subject != null && !(shape is LinkShape) && !shapes.ContainsKey(subject))
				{
					shapes.Add(subject, shape);
				}
			}
			HashSet<ModelElement> shown = new HashSet<ModelElement>(this.AllShapes().OfType<LinkShape>().Select(l => l.ModelElement).Where(e => e != null));
			foreach (ModelElement subject in shapes.Keys.ToList())
			{
				foreach (ElementLink link in DomainRoleInfo.GetAllElementLinks(subject))
				{
					if (shown.Contains(link) || link.GetDomainRelationship().IsEmbedding || !(link.LinkedElements[0] == subject))
					{
						continue;
					}
					ShapeElement from;
					ShapeElement to;
					if (!shapes.TryGetValue(link.LinkedElements[0], out from) || !shapes.TryGetValue(link.LinkedElements[1], out to))
					{
						continue;
					}
					ShapeElement common = CommonParent(from, to) ?? this;
					if (common.FixUpChildShapes(link) != null)
					{
						shown.Add(link);
					}
				}
			}
		}

		private static ShapeElement CommonParent(ShapeElement a, ShapeElement b)
		{
			HashSet<ShapeElement> ancestors = new HashSet<ShapeElement>();
			for (ShapeElement s = a.ParentShape; s != null; s = s.ParentShape)
			{
				ancestors.Add(s);
			}
			for (ShapeElement s = b.ParentShape; s != null; s = s.ParentShape)
			{
				if (ancestors.Contains(s))
				{
					return s;
				}
			}
			return null;
		}

		/// <summary>Every shape under this diagram, depth first.</summary>
		internal IEnumerable<ShapeElement> AllShapes()
		{
			Stack<ShapeElement> pending = new Stack<ShapeElement>();
			pending.Push(this);
			while (pending.Count > 0)
			{
				ShapeElement shape = pending.Pop();
				foreach (ShapeElement child in shape.NestedChildShapes.Concat(shape.RelativeChildShapes))
				{
					yield return child;
					pending.Push(child);
				}
			}
		}

		#endregion

		#region Hit testing

		/// <summary>Finds the top-most, deepest shape under <paramref name="point"/> (diagram coordinates).</summary>
		public bool DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
		{
			ShapeElement hit = HitShape(this, point) ?? this;
			hitTestInfo.HitDiagramItem = new DiagramItem(hit);
			return hit != this;
		}

		private static ShapeElement HitShape(ShapeElement parent, PointD point)
		{
			foreach (ShapeElement child in parent.RelativeChildShapes.Concat(parent.NestedChildShapes).Reverse())
			{
				// Link shapes are passed over, so a point on a connector finds the node shape
				// under it or the diagram itself. In the DSL Tools framework, connectors are hit
				// and can be selected by clicking.
				if (child is LinkShape || !child.AbsoluteBounds.Contains(point))
				{
					continue;
				}
				return HitShape(child, point) ?? child;
			}
			return null;
		}

		#endregion

		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<Diagram, string>
		{
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			private NamePropertyHandler()
			{
			}

			public override Guid DomainPropertyId
			{
				get { return NameDomainPropertyId; }
			}

			public override string GetValue(Diagram element)
			{
				return element.namePropertyStorage;
			}

			public override void SetValue(Diagram element, string newValue)
			{
				string oldValue = element.namePropertyStorage;
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
}
