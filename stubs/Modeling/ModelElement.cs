// Stand-in for the DSL Tools modeling framework (not served by any registry): model elements and
// element links, with their life cycle (creation, deletion, role players) recorded in the
// current transaction.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Immutability;

namespace Microsoft.VisualStudio.Modeling
{
	[DomainObjectId("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0002")]
	public abstract class ModelElement
	{
		public static readonly Guid DomainClassId = new Guid("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0002");

		private Partition partition;
		internal readonly List<ElementLink> PlayedLinks = new List<ElementLink>();
		internal long Sequence;

		protected ModelElement(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		protected ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			this.partition = partition;
			Store store = partition.Store;
			store.TransactionManager.CheckActive();
			if (((partition.Locks | store.Locks) & Locks.Add) != 0) throw new InvalidOperationException("The partition is locked against adding elements.");
			this.Id = Guid.NewGuid();
			if (propertyAssignments != null)
			{
				foreach (PropertyAssignment pa in propertyAssignments)
				{
					if (pa != null && pa.PropertyId == ElementFactory.IdPropertyAssignment) this.Id = (Guid)pa.Value;
				}
			}
			this.Sequence = ++store.NextSequence;
			store.ElementDirectory.Add(this);
			store.TransactionManager.RecordAdded(this);
			if (propertyAssignments != null)
			{
				foreach (PropertyAssignment pa in propertyAssignments)
				{
					if (pa == null || pa.PropertyId == ElementFactory.IdPropertyAssignment) continue;
					store.DomainDataDirectory.GetDomainProperty(pa.PropertyId).SetValue(this, pa.Value);
				}
			}
			if (!(this is ElementLink)) store.TransactionManager.FireAdded(this);
		}

		public Guid Id { get; private set; }
		public Store Store { get { return this.partition != null ? this.partition.Store : null; } }
		public Partition Partition { get { return this.partition; } }
		public bool IsDeleted { get; internal set; }
		public bool IsDeleting { get; internal set; }
		public bool IsActive { get { return !this.IsDeleted && !this.IsDeleting; } }
		public Locks Locks { get; private set; }

		public virtual DomainClassInfo GetDomainClass()
		{
			return this.Store.DomainDataDirectory.GetDomainClass(this.GetType());
		}

		public void SetLocks(Locks locks) { this.Locks = locks; }
		public Locks GetLocks() { return this.Locks; }
		/// <summary>Whether any of the locks is set on the element, its partition or its store.</summary>
		public bool IsLocked(Locks locks)
		{
			return (this.Locks & locks) != 0 || (this.partition != null && ((this.partition.Locks & locks) != 0 || (this.partition.Store.Locks & locks) != 0));
		}

		internal void CheckUnlocked(Locks locks)
		{
			if (this.IsLocked(locks) && !this.Store.TransactionManager.IsReplaying)
			{
				throw new InvalidOperationException("The element " + this.Id + " is locked against this change (" + locks + ").");
			}
		}

		/// <summary>Deletes this element, its links and what the delete closure propagates to.</summary>
		public void Delete()
		{
			this.Delete(new Guid[0]);
		}

		public void Delete(params Guid[] domainRolesToNotPropagate)
		{
			if (this.IsDeleted || this.IsDeleting) return;
			Store store = this.Store;
			store.TransactionManager.CheckActive();
			this.CheckUnlocked(Locks.Delete);
			List<ModelElement> closure = DeletePropagation.Closure(this, domainRolesToNotPropagate ?? new Guid[0]);
			foreach (ModelElement e in closure) e.IsDeleting = true;
			// links first, so role players stay intact until their links are gone
			foreach (ModelElement e in closure.OfType<ElementLink>().Concat(closure.Where(c => !(c is ElementLink))))
			{
				store.TransactionManager.RemoveElement(e);
			}
		}

		public static TCollection GetRoleCollection<TCollection, TElement>(ModelElement element, Guid sourceRoleId)
			where TCollection : ReadOnlyLinkedElementCollection<TElement>
			where TElement : ModelElement
		{
			return (TCollection)Activator.CreateInstance(typeof(TCollection), new object[] { element, sourceRoleId });
		}

		protected TCollection GetRoleCollection<TCollection, TElement>(Guid sourceRoleId)
			where TCollection : ReadOnlyLinkedElementCollection<TElement>
			where TElement : ModelElement
		{
			return GetRoleCollection<TCollection, TElement>(this, sourceRoleId);
		}

		#region Merge
		/// <summary>Whether the prototype's root element can be merged into this element.</summary>
		protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (rootElement == null) return false;
			DomainClassInfo rootClass = this.Store.DomainDataDirectory.FindDomainClass(rootElement.DomainClassId);
			return rootClass != null && EmbeddingRoleFor(this.GetDomainClass(), rootClass) != null;
		}

		/// <summary>Links a merged root element to this element through the embedding that fits it.</summary>
		protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			DomainRoleInfo role = EmbeddingRoleFor(this.GetDomainClass(), sourceElement.GetDomainClass());
			if (role != null && DomainRoleInfo.GetElementLinks<ElementLink>(sourceElement, role.OppositeDomainRole.Id).Count == 0)
			{
				this.Store.ElementFactory.CreateElementLink(role.DomainRelationship,
					new RoleAssignment(role.Id, this), new RoleAssignment(role.OppositeDomainRole.Id, sourceElement));
			}
		}

		/// <summary>Removes the embedding link between this element and <paramref name="sourceElement"/>.</summary>
		protected virtual void MergeDisconnect(ModelElement sourceElement)
		{
			foreach (ElementLink link in sourceElement.PlayedLinks.ToList())
			{
				DomainRelationshipInfo rel = link.GetDomainRelationship();
				if (rel.IsEmbedding && link.LinkedElements[0] == this) link.Delete();
			}
		}

		internal bool CallCanMerge(ProtoElementBase root, ElementGroupPrototype p) { return this.CanMerge(root, p); }
		internal void CallMergeRelate(ModelElement source, ElementGroup g) { this.MergeRelate(source, g); }
		internal void CallMergeDisconnect(ModelElement source) { this.MergeDisconnect(source); }

		internal static DomainRoleInfo EmbeddingRoleFor(DomainClassInfo parent, DomainClassInfo child)
		{
			foreach (DomainRoleInfo role in parent.AllDomainRolesPlayed)
			{
				if (!role.IsSource || !role.DomainRelationship.IsEmbedding || role.DomainRelationship.ImplementationClass.IsAbstract) continue;
				if (child == role.OppositeDomainRole.RolePlayer || child.IsDerivedFrom(role.OppositeDomainRole.RolePlayer)) return role;
			}
			return null;
		}
		#endregion
	}

	/// <summary>An instance of a domain relationship: a model element with two role players.</summary>
	[DomainObjectId("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0003")]
	public abstract class ElementLink : ModelElement
	{
		public new static readonly Guid DomainClassId = new Guid("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0003");

		internal readonly ModelElement[] Players = new ModelElement[2];

		protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			if (roleAssignments != null)
			{
				foreach (RoleAssignment ra in roleAssignments)
				{
					if (ra == null) continue;
					DomainRoleInfo role = this.GetDomainRelationship().RoleFor(ra.DomainRoleId);
					this.Store.TransactionManager.SetPlayer(this, role, ra.RolePlayer, false);
				}
			}
			this.Store.TransactionManager.FireAdded(this);
		}

		protected ElementLink(Store store, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}

		public DomainRelationshipInfo GetDomainRelationship() { return (DomainRelationshipInfo)this.GetDomainClass(); }

		/// <summary>The role players, source first.</summary>
		public ReadOnlyCollection<ModelElement> LinkedElements { get { return new ReadOnlyCollection<ModelElement>(this.Players.ToList()); } }

		internal ModelElement PlayerOf(DomainRoleInfo role) { return this.Players[role.IsSource ? 0 : 1]; }
	}

	/// <summary>An element that extends another element with the data of an extension.</summary>
	public abstract class ExtensionElement : ModelElement
	{
		protected ExtensionElement(Partition partition, params PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
	}

	/// <summary>Works out the set of elements a delete takes with it.</summary>
	internal static class DeletePropagation
	{
		internal static List<ModelElement> Closure(ModelElement root, Guid[] rolesToKeep)
		{
			Store store = root.Store;
			List<IElementVisitorFilter> filters = store.DomainModels
				.Select(m => m.GetClosureFilter(ClosureType.DeleteClosure, new ModelElement[] { root })).Where(f => f != null).ToList();
			List<ModelElement> result = new List<ModelElement>();
			HashSet<ModelElement> seen = new HashSet<ModelElement>();
			Stack<ModelElement> todo = new Stack<ModelElement>();
			todo.Push(root);
			while (todo.Count > 0)
			{
				ModelElement e = todo.Pop();
				if (e.IsDeleted || !seen.Add(e)) continue;
				result.Add(e);
				foreach (ElementLink link in e.PlayedLinks.ToList()) todo.Push(link);
				ElementLink asLink = e as ElementLink;
				if (asLink == null) continue;
				foreach (DomainRoleInfo role in asLink.GetDomainRelationship().DomainRoles)
				{
					ModelElement other = asLink.PlayerOf(role);
					if (other == null || seen.Contains(other)) continue;
					if (rolesToKeep.Contains(role.Id) || rolesToKeep.Contains(role.OppositeDomainRole.Id)) continue;
					if (Propagates(filters, asLink.PlayerOf(role.OppositeDomainRole), asLink, role, other)) todo.Push(other);
				}
			}
			return result;
		}

		private static bool Propagates(List<IElementVisitorFilter> filters, ModelElement source, ElementLink link, DomainRoleInfo role, ModelElement other)
		{
			for (DomainRoleInfo r = role; r != null; r = r.BaseDomainRole)
			{
				foreach (IElementVisitorFilter f in filters)
				{
					VisitorFilterResult res = f.ShouldVisitRolePlayer(null, source, link, r, other);
					if (res == VisitorFilterResult.Yes) return true;
					if (res == VisitorFilterResult.Never) return false;
				}
			}
			return false;
		}
	}
}
