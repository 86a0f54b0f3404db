// Stand-in for the DSL Tools modeling framework (not served by any registry): element groups,
// their prototypes (a detached copy of elements, links and property values) and the operations
// that copy them to the clipboard and merge them into a target element.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>A set of elements and links of one store, some of them marked as roots.</summary>
	public class ElementGroup
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly List<ModelElement> roots = new List<ModelElement>();

		public ElementGroup(Store store) : this(store.DefaultPartition) { }

		public ElementGroup(Partition partition)
		{
			this.Partition = partition;
		}

		public Partition Partition { get; private set; }
		public Store Store { get { return this.Partition.Store; } }
		public IList<ModelElement> RootElements { get { return this.roots.AsReadOnly(); } }
		public ReadOnlyCollection<ModelElement> ModelElements { get { return this.elements.Where(e => !(e is ElementLink)).ToList().AsReadOnly(); } }
		public ReadOnlyCollection<ElementLink> ElementLinks { get { return this.elements.OfType<ElementLink>().ToList().AsReadOnly(); } }
		public int Count { get { return this.elements.Count; } }
		public bool Contains(ModelElement element) { return this.elements.Contains(element); }

		public void Add(ModelElement element) { this.Add(element, false); }

		public void Add(ModelElement element, bool isRoot)
		{
			if (element == null) return;
			if (!this.elements.Contains(element)) this.elements.Add(element);
			if (isRoot) this.MarkAsRoot(element);
		}

		public void AddRange(IEnumerable<ModelElement> elements) { this.AddRange(elements, false); }

		public void AddRange(IEnumerable<ModelElement> elements, bool areRoots)
		{
			foreach (ModelElement e in elements.ToList()) this.Add(e, areRoots);
		}

		public void MarkAsRoot(ModelElement element)
		{
			if (!this.roots.Contains(element)) this.roots.Add(element);
		}

		/// <summary>Adds the element and what its copy closure reaches (embedded children, their links).</summary>
		public void AddGraph(ModelElement element) { this.AddGraph(element, false); }

		public void AddGraph(ModelElement element, bool isRoot)
		{
			if (element == null) return;
			List<IElementVisitorFilter> filters = element.Store.DomainModels
				.Select(m => m.GetClosureFilter(ClosureType.CopyClosure, new ModelElement[] { element })).Where(f => f != null).ToList();
			ChainingElementVisitorFilter chain = new ChainingElementVisitorFilter();
			foreach (IElementVisitorFilter f in filters) chain.AddFilter(f);
			ElementGatherer gatherer = new ElementGatherer();
			new ElementWalker(gatherer, chain, true).DoTraverse(element);
			foreach (ModelElement e in gatherer.Elements) this.Add(e, false);
			if (isRoot) this.MarkAsRoot(element);
		}

		public void AddGraph(IEnumerable<ModelElement> elements, bool areRoots)
		{
			foreach (ModelElement e in elements.ToList()) this.AddGraph(e, areRoots);
		}

		/// <summary>A prototype of the group; links between two members of the group are taken along.</summary>
		public ElementGroupPrototype CreatePrototype()
		{
			HashSet<ModelElement> members = new HashSet<ModelElement>(this.elements);
			foreach (ModelElement e in this.elements.ToList())
			{
				foreach (ElementLink link in e.PlayedLinks)
				{
					if (!link.IsDeleted && !members.Contains(link) && link.Players.All(p => p != null && members.Contains(p)))
					{
						members.Add(link);
						this.elements.Add(link);
					}
				}
			}
			return new ElementGroupPrototype(this.Partition, this.roots, this.elements);
		}

		public ElementGroupPrototype CreatePrototype(ModelElement rootElement)
		{
			this.MarkAsRoot(rootElement);
			return this.CreatePrototype();
		}
	}

	/// <summary>The stored form of one element or link of a prototype.</summary>
	[Serializable]
	public abstract class ProtoElementBase
	{
		internal ProtoElementBase(ModelElement element)
		{
			this.ElementId = element.Id;
			this.DomainClassId = element.GetDomainClass().Id;
			foreach (DomainPropertyInfo p in element.GetDomainClass().AllDomainProperties)
			{
				if (p.Kind == DomainPropertyKind.Calculated) continue;
				this.Properties[p.Id] = p.GetValue(element);
			}
		}

		public Guid ElementId { get; private set; }
		public Guid DomainClassId { get; private set; }
		public Dictionary<Guid, object> Properties { get; } = new Dictionary<Guid, object>();
	}

	[Serializable]
	public class ProtoElement : ProtoElementBase
	{
		internal ProtoElement(ModelElement element) : base(element) { }
	}

	[Serializable]
	public class ProtoLink : ProtoElementBase
	{
		internal ProtoLink(ElementLink link) : base(link)
		{
			DomainRelationshipInfo rel = link.GetDomainRelationship();
			this.SourceRoleId = rel.Roles[0].Id;
			this.TargetRoleId = rel.Roles[1].Id;
			this.SourceId = link.Players[0] != null ? link.Players[0].Id : Guid.Empty;
			this.TargetId = link.Players[1] != null ? link.Players[1].Id : Guid.Empty;
		}
		public Guid SourceRoleId { get; private set; }
		public Guid TargetRoleId { get; private set; }
		public Guid SourceId { get; private set; }
		public Guid TargetId { get; private set; }
	}

	/// <summary>A detached copy of an element group, merged into a store by ElementOperations.</summary>
	[Serializable]
	public class ElementGroupPrototype
	{
		private readonly List<ProtoElementBase> rootProtoElements = new List<ProtoElementBase>();
		private readonly List<ProtoElement> protoElements = new List<ProtoElement>();
		private readonly List<ProtoLink> protoLinks = new List<ProtoLink>();

		public ElementGroupPrototype(Partition partition, ICollection<ModelElement> rootElements, ICollection<ModelElement> elements)
		{
			this.Id = Guid.NewGuid();
			foreach (ModelElement e in elements.Concat(rootElements).Distinct())
			{
				ElementLink link = e as ElementLink;
				if (link != null) this.protoLinks.Add(new ProtoLink(link));
				else this.protoElements.Add(new ProtoElement(e));
			}
			foreach (ModelElement r in rootElements)
			{
				this.rootProtoElements.Add((ProtoElementBase)this.protoElements.FirstOrDefault(p => p.ElementId == r.Id) ?? this.protoLinks.First(p => p.ElementId == r.Id));
			}
		}

		public Guid Id { get; private set; }
		public ReadOnlyCollection<ProtoElementBase> RootProtoElements { get { return this.rootProtoElements.AsReadOnly(); } }
		public ReadOnlyCollection<ProtoElement> ProtoElements { get { return this.protoElements.AsReadOnly(); } }
		public ReadOnlyCollection<ProtoLink> ProtoLinks { get { return this.protoLinks.AsReadOnly(); } }

		/// <summary>Creates copies of the prototype's elements and links in the partition; the group's roots are the copies of the roots.</summary>
		public ElementGroup CreateElementGroup(Partition partition)
		{
			Store store = partition.Store;
			if (store.TransactionManager.InTransaction) return this.Instantiate(partition, new Dictionary<Guid, ModelElement>());
			using (Transaction t = store.TransactionManager.BeginTransaction("Create element group"))
			{
				ElementGroup g = this.Instantiate(partition, new Dictionary<Guid, ModelElement>());
				t.Commit();
				return g;
			}
		}

		/// <summary>Creates the elements and links in <paramref name="partition"/> with new ids; old ids map to the copies.</summary>
		internal ElementGroup Instantiate(Partition partition, Dictionary<Guid, ModelElement> map)
		{
			Store store = partition.Store;
			ElementFactory factory = new ElementFactory(partition);
			ElementGroup group = new ElementGroup(partition);
			foreach (ProtoElement p in this.protoElements)
			{
				DomainClassInfo cls = store.DomainDataDirectory.GetDomainClass(p.DomainClassId);
				ModelElement e = factory.CreateElement(cls);
				Assign(store, e, p);
				map[p.ElementId] = e;
				group.Add(e, this.rootProtoElements.Contains(p));
			}
			foreach (ProtoLink p in this.protoLinks)
			{
				ModelElement source, target;
				if (!map.TryGetValue(p.SourceId, out source)) source = store.ElementDirectory.FindElement(p.SourceId);
				if (!map.TryGetValue(p.TargetId, out target)) target = store.ElementDirectory.FindElement(p.TargetId);
				if (source == null || target == null || source.IsDeleted || target.IsDeleted) continue;
				DomainRelationshipInfo rel = store.DomainDataDirectory.GetDomainRelationship(p.DomainClassId);
				ElementLink link = factory.CreateElementLink(rel, new RoleAssignment(p.SourceRoleId, source), new RoleAssignment(p.TargetRoleId, target));
				Assign(store, link, p);
				map[p.ElementId] = link;
				group.Add(link, this.rootProtoElements.Contains(p));
			}
			return group;
		}

		private static void Assign(Store store, ModelElement e, ProtoElementBase p)
		{
			foreach (KeyValuePair<Guid, object> v in p.Properties)
			{
				DomainPropertyInfo info = store.DomainDataDirectory.FindDomainProperty(v.Key);
				if (info == null) continue;
				object current = info.GetValue(e);
				if (!Equals(current, v.Value)) info.SetValue(e, v.Value);
			}
		}
	}

	public class MergeElementGroupEventArgs : EventArgs
	{
		public MergeElementGroupEventArgs(ElementGroup elementGroup, ElementGroupPrototype prototype, ModelElement targetElement)
		{
			this.ElementGroup = elementGroup;
			this.ElementGroupPrototype = prototype;
			this.TargetElement = targetElement;
			Transaction current = targetElement != null ? targetElement.Store.TransactionManager.CurrentTransaction : null;
			this.TopLevelTransaction = current != null ? current.TopLevelTransaction : null;
		}
		public Transaction TopLevelTransaction { get; private set; }
		public ElementGroup ElementGroup { get; private set; }
		public ElementGroupPrototype ElementGroupPrototype { get; private set; }
		public ModelElement TargetElement { get; private set; }
	}

	/// <summary>Copy to and merge from data objects and prototypes.</summary>
	public class ElementOperations
	{
		/// <summary>The data format a prototype is stored under in a data object.</summary>
		public static readonly string ElementGroupPrototypeFormat = typeof(ElementGroupPrototype).FullName;

		public ElementOperations(IServiceProvider serviceProvider, Partition partition)
		{
			this.ServiceProvider = serviceProvider;
			this.Partition = partition;
		}

		public ElementOperations(IServiceProvider serviceProvider, Store store) : this(serviceProvider, store.DefaultPartition) { }

		public IServiceProvider ServiceProvider { get; private set; }
		public Partition Partition { get; private set; }
		public Store Store { get { return this.Partition.Store; } }

		protected virtual ElementGroupPrototype CreateElementGroupPrototype(ElementGroup elementGroup, ICollection<ModelElement> elements, ClosureType closureType)
		{
			foreach (ModelElement e in elements.ToList()) elementGroup.AddGraph(e, true);
			return elementGroup.CreatePrototype();
		}

		public ElementGroupPrototype Copy(ICollection<ModelElement> elements, ClosureType closureType)
		{
			return this.CreateElementGroupPrototype(new ElementGroup(this.Partition), elements, closureType);
		}

		public virtual void Copy(IDataObject data, ICollection<ModelElement> elements, ClosureType closureType, PointF sourcePosition)
		{
			data.SetData(ElementGroupPrototypeFormat, this.Copy(elements, closureType));
		}

		public virtual void Copy(IDataObject data, ICollection<ModelElement> elements, ClosureType closureType)
		{
			this.Copy(data, elements, closureType, PointF.Empty);
		}

		protected static ElementGroupPrototype PrototypeOf(IDataObject data)
		{
			return data != null && data.GetDataPresent(ElementGroupPrototypeFormat) ? data.GetData(ElementGroupPrototypeFormat) as ElementGroupPrototype : null;
		}

		public virtual bool CanMerge(ModelElement targetElement, IDataObject data)
		{
			ElementGroupPrototype p = PrototypeOf(data);
			return p != null && this.CanMerge(targetElement, p);
		}

		public bool CanMerge(ModelElement targetElement, ElementGroupPrototype prototype)
		{
			ModelElement target = targetElement == null ? null : this.MergeTarget(targetElement);
			if (target == null || prototype == null) return false;
			return prototype.RootProtoElements.All(r => target.CallCanMerge(r, prototype));
		}

		public virtual void Merge(ModelElement targetElement, IDataObject data)
		{
			ElementGroupPrototype p = PrototypeOf(data);
			if (p != null) this.MergeElementGroupPrototype(targetElement, p);
		}

		public virtual void Merge(ModelElement targetElement, IDataObject data, PointF position)
		{
			this.Merge(targetElement, data);
		}

		/// <summary>Creates the prototype's elements, relates its roots to the target and tells OnMerged.</summary>
		public virtual void MergeElementGroupPrototype(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
		{
			ModelElement target = this.MergeTarget(targetElement);
			using (Transaction t = target.Store.TransactionManager.BeginTransaction("Merge"))
			{
				ElementGroup group = elementGroupPrototype.Instantiate(target.Partition, new Dictionary<Guid, ModelElement>());
				foreach (ModelElement root in group.RootElements) target.CallMergeRelate(root, group);
				NameMerged(group);
				this.OnMerged(new MergeElementGroupEventArgs(group, elementGroupPrototype, target));
				t.Commit();
			}
		}

		/// <summary>Relates the group's roots (already in the store) to the target.</summary>
		public virtual void MergeElementGroup(ModelElement targetElement, ElementGroup elementGroup)
		{
			using (Transaction t = targetElement.Store.TransactionManager.BeginTransaction("Merge"))
			{
				foreach (ModelElement root in elementGroup.RootElements) targetElement.CallMergeRelate(root, elementGroup);
				NameMerged(elementGroup);
				this.OnMerged(new MergeElementGroupEventArgs(elementGroup, null, targetElement));
				t.Commit();
			}
		}

		/// <summary>
		/// Merged elements with a name property and no name, or a name a sibling already has, get a
		/// unique one: the serializers build the monikers of references from these names.
		/// </summary>
		private static void NameMerged(ElementGroup group)
		{
			foreach (ModelElement e in group.ModelElements)
			{
				if (!e.IsDeleted && DomainClassInfo.HasNameProperty(e)) DomainClassInfo.SetUniqueName(e);
			}
		}

		protected virtual void OnMerged(MergeElementGroupEventArgs e) { }

		/// <summary>The element a merge onto <paramref name="targetElement"/> relates the merged roots to.</summary>
		protected virtual ModelElement MergeTarget(ModelElement targetElement) { return targetElement; }
	}
}
