// Stand-in for the DSL Tools modeling framework (not served by any registry): live views of the
// elements at the opposite end of a role; the writable one adds and removes links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public class ReadOnlyLinkedElementCollection<T> : IList<T>, IList where T : ModelElement
	{
		private readonly ModelElement sourceElement;
		private readonly DomainRoleInfo sourceRole;

		public ReadOnlyLinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			this.sourceElement = sourceElement;
			this.sourceRole = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
		}

		public ModelElement SourceElement { get { return this.sourceElement; } }
		public DomainRoleInfo SourceDomainRole { get { return this.sourceRole; } }
		public DomainRoleInfo TargetDomainRole { get { return this.sourceRole.OppositeDomainRole; } }

		internal List<ElementLink> Links() { return DomainRoleInfo.LinksOf(this.sourceElement, this.sourceRole).ToList(); }

		internal ModelElement Opposite(ElementLink link)
		{
			return link.PlayerOf(link.GetDomainRelationship().RoleFor(this.sourceRole.Id).OppositeDomainRole);
		}

		private List<T> Items() { return this.Links().Select(l => this.Opposite(l)).OfType<T>().ToList(); }

		public int Count { get { return this.Items().Count; } }
		public bool IsReadOnly { get { return !(this is LinkedElementCollection<T>); } }
		public T this[int index]
		{
			get { return this.Items()[index]; }
			set { throw new NotSupportedException(); }
		}
		public bool Contains(T item) { return this.Items().Contains(item); }
		public int IndexOf(T item) { return this.Items().IndexOf(item); }
		public void CopyTo(T[] array, int arrayIndex) { this.Items().CopyTo(array, arrayIndex); }
		public IEnumerator<T> GetEnumerator() { return this.Items().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
		public T[] ToArray() { return this.Items().ToArray(); }
		public void ForEach(Action<T> action) { this.Items().ForEach(action); }
		public T Find(Predicate<T> match) { return this.Items().Find(match); }
		public int FindIndex(Predicate<T> match) { return this.Items().FindIndex(match); }
		public List<T> FindAll(Predicate<T> match) { return this.Items().FindAll(match); }
		public bool Exists(Predicate<T> match) { return this.Items().Exists(match); }

		public virtual void Add(T item) { throw new NotSupportedException(); }
		public virtual void Insert(int index, T item) { throw new NotSupportedException(); }
		public virtual bool Remove(T item) { throw new NotSupportedException(); }
		public virtual void RemoveAt(int index) { throw new NotSupportedException(); }
		public virtual void Clear() { throw new NotSupportedException(); }

		bool IList.IsFixedSize { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
		int IList.Add(object value) { this.Add((T)value); return this.Count - 1; }
		bool IList.Contains(object value) { return value is T && this.Contains((T)value); }
		int IList.IndexOf(object value) { return value is T ? this.IndexOf((T)value) : -1; }
		void IList.Insert(int index, object value) { this.Insert(index, (T)value); }
		void IList.Remove(object value) { this.Remove((T)value); }
		void ICollection.CopyTo(Array array, int index) { ((ICollection)this.Items()).CopyTo(array, index); }
	}

	public class LinkedElementCollection<T> : ReadOnlyLinkedElementCollection<T> where T : ModelElement
	{
		public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId) : base(sourceElement, sourceDomainRoleId) { }

		/// <summary>Links <paramref name="item"/> to the source element through the role's relationship.</summary>
		public override void Add(T item)
		{
			if (item == null) throw new ArgumentNullException("item");
			DomainRoleInfo role = this.SourceDomainRole;
			this.SourceElement.Store.ElementFactory.CreateElementLink(role.DomainRelationship,
				new RoleAssignment(role.Id, this.SourceElement), new RoleAssignment(role.OppositeDomainRole.Id, item));
		}

		/// <summary>Creates an element of the role's player class in the source's partition and links it.</summary>
		public T AddNew()
		{
			T item = (T)this.SourceElement.Partition.ElementFactory.CreateElement(this.TargetDomainRole.RolePlayer);
			this.Add(item);
			return item;
		}

		/// <summary>The count inside the running transaction.</summary>
		public int IntermediateCount { get { return this.Count; } }

		/// <summary>The count as of the last committed transaction: links added in the running one are not counted.</summary>
		public int CommittedCount
		{
			get
			{
				HashSet<ModelElement> added = new HashSet<ModelElement>();
				for (Transaction t = this.SourceElement.Store.TransactionManager.CurrentTransaction; t != null; t = t.Parent)
				{
					foreach (ChangeRecord r in t.Log) if (r.AddedElement != null) added.Add(r.AddedElement);
				}
				return this.Links().Count(l => !added.Contains(l));
			}
		}

		public void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items.ToList()) this.Add(item);
		}

		public override void Insert(int index, T item)
		{
			this.Add(item);
			this.Move(this.Count - 1, index);
		}

		public override bool Remove(T item)
		{
			ElementLink link = this.Links().FirstOrDefault(l => this.Opposite(l) == item);
			if (link == null) return false;
			link.Delete(this.SourceDomainRole.Id, this.TargetDomainRole.Id);
			return true;
		}

		public override void RemoveAt(int index) { this.Remove(this[index]); }

		public void RemoveRange(int index, int count)
		{
			foreach (T item in this.ToArray().Skip(index).Take(count).ToList()) this.Remove(item);
		}

		public override void Clear()
		{
			foreach (ElementLink link in this.Links()) link.Delete(this.SourceDomainRole.Id, this.TargetDomainRole.Id);
		}

		/// <summary>Moves the link of the item at <paramref name="oldIndex"/> to <paramref name="newIndex"/> in the source's order.</summary>
		public void Move(int oldIndex, int newIndex)
		{
			List<ElementLink> links = this.Links();
			if (oldIndex == newIndex) return;
			ElementLink moving = links[oldIndex];
			ElementLink anchor = links[newIndex];
			this.SourceElement.Store.TransactionManager.MoveLink(this.SourceElement, moving, anchor, newIndex > oldIndex);
		}

		public void Move(T element, int newIndex) { this.Move(this.IndexOf(element), newIndex); }

		/// <summary>Puts the source's links in the order <paramref name="comparison"/> gives their elements (equal ones keep their order).</summary>
		public void Sort(Comparison<T> comparison)
		{
			List<T> sorted = this.ToArray().OrderBy(e => e, Comparer<T>.Create(comparison)).ToList();
			for (int i = 0; i < sorted.Count; i++)
			{
				int index = this.IndexOf(sorted[i]);
				if (index != i) this.Move(index, i);
			}
		}
	}
}
