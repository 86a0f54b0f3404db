// Stand-in for the DSL Tools modeling framework (not served by any registry): element creation
// by domain class, closures (copy/delete filters) and the element walker.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public class ElementFactory
	{
		/// <summary>The property id under which an element's own Id is handed to its constructor.</summary>
		public static readonly Guid IdPropertyAssignment = new Guid("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c00ff");

		private readonly Store store;
		private readonly Partition partition;

		internal ElementFactory(Store store) { this.store = store; }

		public ElementFactory(Partition partition)
		{
			this.store = partition.Store;
			this.partition = partition;
		}

		private Partition Target { get { return this.partition ?? this.store.DefaultPartition; } }

		private static DomainModel OwnerOf(Store store, DomainClassInfo cls)
		{
			return cls.DomainModel != null ? cls.DomainModel.Instance : null;
		}

		public ModelElement CreateElement(DomainClassInfo domainClass, params PropertyAssignment[] propertyAssignments)
		{
			DomainModel model = OwnerOf(this.store, domainClass);
			if (model != null) return model.CreateElement(this.Target, domainClass.ImplementationClass, propertyAssignments);
			return (ModelElement)Activator.CreateInstance(domainClass.ImplementationClass, new object[] { this.Target, propertyAssignments });
		}

		public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
		{
			return this.CreateElement(this.store.DomainDataDirectory.GetDomainClass(domainClassId), propertyAssignments);
		}

		public ElementLink CreateElementLink(DomainRelationshipInfo domainRelationship, params RoleAssignment[] roleAssignments)
		{
			return this.CreateElementLink(domainRelationship, null, roleAssignments);
		}

		public ElementLink CreateElementLink(DomainRelationshipInfo domainRelationship, PropertyAssignment[] propertyAssignments, params RoleAssignment[] roleAssignments)
		{
			if (domainRelationship.ImplementationClass.IsAbstract)
			{
				domainRelationship = ConcreteRelationship(domainRelationship, roleAssignments);
			}
			DomainModel model = OwnerOf(this.store, domainRelationship);
			if (model != null) return model.CreateElementLink(this.Target, domainRelationship.ImplementationClass, roleAssignments, propertyAssignments);
			return (ElementLink)Activator.CreateInstance(domainRelationship.ImplementationClass, new object[] { this.Target, roleAssignments, propertyAssignments });
		}

		/// <summary>The non-abstract relationship derived from <paramref name="relationship"/> whose roles the given players can play.</summary>
		private static DomainRelationshipInfo ConcreteRelationship(DomainRelationshipInfo relationship, RoleAssignment[] roleAssignments)
		{
			foreach (DomainRelationshipInfo candidate in relationship.AllDescendants.OfType<DomainRelationshipInfo>())
			{
				if (candidate.ImplementationClass.IsAbstract) continue;
				bool fits = true;
				foreach (RoleAssignment ra in roleAssignments)
				{
					if (ra == null || ra.RolePlayer == null) continue;
					DomainRoleInfo role;
					try { role = candidate.RoleFor(ra.DomainRoleId); }
					catch (ArgumentException) { fits = false; break; }
					if (!ra.RolePlayer.GetDomainClass().IsDerivedFrom(role.RolePlayer)) { fits = false; break; }
				}
				if (fits) return candidate;
			}
			throw new InvalidOperationException("The relationship " + relationship.Name + " is abstract and none derived from it links these elements.");
		}

		public ElementLink CreateElementLink(Guid domainRelationshipId, params RoleAssignment[] roleAssignments)
		{
			return this.CreateElementLink(this.store.DomainDataDirectory.GetDomainRelationship(domainRelationshipId), roleAssignments);
		}
	}

	public enum VisitorFilterResult { DoNotCare = 0, Yes = 1, Never = 2 }

	public interface IElementVisitorFilter
	{
		VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
		VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
	}

	public interface IElementVisitor
	{
		void StartTraverse(ElementWalker walker);
		bool Visit(ElementWalker walker, ModelElement element);
		void EndTraverse(ElementWalker walker);
	}

	/// <summary>Asks its filters in order; the first answer other than DoNotCare counts.</summary>
	public class ChainingElementVisitorFilter : IElementVisitorFilter
	{
		private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

		public void AddFilter(IElementVisitorFilter filter) { this.filters.Add(filter); }
		public void AddFilter(IElementVisitorFilter filter, bool first) { if (first) this.filters.Insert(0, filter); else this.filters.Add(filter); }
		public IList<IElementVisitorFilter> Filters { get { return this.filters; } }

		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			foreach (IElementVisitorFilter f in this.filters)
			{
				VisitorFilterResult r = f.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship);
				if (r != VisitorFilterResult.DoNotCare) return r;
			}
			return VisitorFilterResult.DoNotCare;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			foreach (IElementVisitorFilter f in this.filters)
			{
				VisitorFilterResult r = f.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer);
				if (r != VisitorFilterResult.DoNotCare) return r;
			}
			return VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>Delete closure of the core model: follows roles marked PropagatesDelete.</summary>
	public class CoreDeleteClosure : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return VisitorFilterResult.Yes;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return targetDomainRole.PropagatesDelete ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>Copy closure by the roles' PropagatesCopy setting: embedded children and their links.</summary>
	public class CopyClosureFilter : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return sourceRoleInfo != null && sourceRoleInfo.PropagatesCopy != PropagatesCopyOption.DoNotPropagateCopy ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			DomainRoleInfo sourceRole = targetDomainRole.OppositeDomainRole;
			return sourceRole.PropagatesCopy == PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	public class CoreCopyClosure : CopyClosureFilter
	{
	}

	/// <summary>Walks, depth first, from root elements along the links and role players its filter accepts.</summary>
	public class ElementWalker
	{
		private readonly IElementVisitor visitor;
		private readonly IElementVisitorFilter filter;
		private readonly HashSet<ModelElement> visited = new HashSet<ModelElement>();

		public ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
		{
			this.visitor = visitor;
			this.filter = filter;
			this.IncludeLinks = includeLinks;
		}

		public ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter) : this(visitor, filter, true) { }

		public bool IncludeLinks { get; private set; }

		public void DoTraverse(ModelElement element) { this.DoTraverse(new ModelElement[] { element }); }

		public void DoTraverse(IEnumerable<ModelElement> elements)
		{
			if (this.visitor != null) this.visitor.StartTraverse(this);
			foreach (ModelElement e in elements) this.Walk(e);
			if (this.visitor != null) this.visitor.EndTraverse(this);
		}

		private void Walk(ModelElement e)
		{
			if (e == null || e.IsDeleted || !this.visited.Add(e)) return;
			if (this.visitor != null && !this.visitor.Visit(this, e)) return;
			foreach (ElementLink link in e.PlayedLinks.ToList())
			{
				DomainRelationshipInfo rel = link.GetDomainRelationship();
				foreach (DomainRoleInfo role in rel.DomainRoles)
				{
					if (link.PlayerOf(role) != e) continue;
					if (this.filter.ShouldVisitRelationship(this, e, role, rel, link) != VisitorFilterResult.Yes) continue;
					if (this.IncludeLinks) this.Walk(link);
					DomainRoleInfo target = role.OppositeDomainRole;
					ModelElement other = link.PlayerOf(target);
					if (other != null && this.filter.ShouldVisitRolePlayer(this, e, link, target, other) == VisitorFilterResult.Yes) this.Walk(other);
				}
			}
		}
	}

	public class DepthFirstElementWalker : ElementWalker
	{
		public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks) : base(visitor, filter, includeLinks) { }
	}

	/// <summary>Follows embedding links from parents to the children they embed.</summary>
	public class EmbeddingVisitorFilter : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return domainRelationshipInfo.IsEmbedding && sourceRoleInfo.IsSource ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return targetDomainRole.IsEmbedded ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>Gathers every element the walk reaches.</summary>
	public class ElementGatherer : IElementVisitor
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		public IList<ModelElement> Elements { get { return this.elements; } }
		public void StartTraverse(ElementWalker walker) { }
		public bool Visit(ElementWalker walker, ModelElement element) { this.elements.Add(element); return true; }
		public void EndTraverse(ElementWalker walker) { }
	}
}
