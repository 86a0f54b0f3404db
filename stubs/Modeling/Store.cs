// Stand-in for the DSL Tools modeling framework (not served by any registry): the store, its
// partitions and element directory, model elements and links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Immutability;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Holds the loaded domain models, the elements and the transaction machinery.</summary>
	public class Store : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly Dictionary<Guid, Partition> partitions = new Dictionary<Guid, Partition>();
		private readonly List<DomainModel> domainModels = new List<DomainModel>();
		private readonly Dictionary<object, object> propertyBag = new Dictionary<object, object>();
		internal long NextSequence;

		public Store() : this((IServiceProvider)null) { }

		public Store(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			this.Id = Guid.NewGuid();
			this.DomainDataDirectory = new DomainDataDirectory(this);
			this.ElementDirectory = new ElementDirectory(this, null);
			this.TransactionManager = new TransactionManager(this);
			this.UndoManager = new UndoManager(this);
			this.RuleManager = new RuleManager(this);
			this.EventManagerDirectory = new EventManagerDirectory(this);
			this.ElementFactory = new ElementFactory(this);
			this.DefaultPartition = new Partition(this, Guid.NewGuid());
		}

		public Store(params Type[] domainModelTypes) : this((IServiceProvider)null, domainModelTypes) { }

		public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes) : this(serviceProvider)
		{
			this.LoadDomainModels(domainModelTypes);
		}

		public Guid Id { get; private set; }
		public string Name { get; set; }
		public Partition DefaultPartition { get; private set; }
		public IDictionary<Guid, Partition> Partitions { get { return this.partitions; } }
		public ElementDirectory ElementDirectory { get; private set; }
		public DomainDataDirectory DomainDataDirectory { get; private set; }
		public TransactionManager TransactionManager { get; private set; }
		public UndoManager UndoManager { get; private set; }
		public RuleManager RuleManager { get; private set; }
		public EventManagerDirectory EventManagerDirectory { get; private set; }
		public ElementFactory ElementFactory { get; private set; }
		public Dictionary<object, object> PropertyBag { get { return this.propertyBag; } }
		public bool Disposed { get; private set; }
		public Locks Locks { get; private set; }

		public ICollection<DomainModel> DomainModels { get { return this.domainModels.AsReadOnly(); } }

		public bool InUndo { get { return this.UndoManager.InUndo; } }
		public bool InRedo { get { return this.UndoManager.InRedo; } }
		public bool InUndoRedoOrRollback { get { return this.UndoManager.InUndo || this.UndoManager.InRedo || this.TransactionManager.InRollback; } }
		public bool TransactionActive { get { return this.TransactionManager.InTransaction; } }

		/// <summary>True while the current transaction or one of its parents was begun as a serializing transaction.</summary>
		public bool InSerializationTransaction
		{
			get
			{
				for (Transaction t = this.TransactionManager.CurrentTransaction; t != null; t = t.Parent)
				{
					if (t.IsSerializing) return true;
				}
				return false;
			}
		}

		public void SetLocks(Locks locks) { this.Locks = locks; }
		public Locks GetLocks() { return this.Locks; }

		private readonly Dictionary<Guid, IMonikerResolver> monikerResolvers = new Dictionary<Guid, IMonikerResolver>();
		internal readonly List<Moniker> PendingMonikers = new List<Moniker>();

		/// <summary>Registers the resolver for the monikers of a domain model's classes.</summary>
		public void AddMonikerResolver(Guid domainModelId, IMonikerResolver resolver) { this.monikerResolvers[domainModelId] = resolver; }

		public IMonikerResolver FindMonikerResolver(Guid domainModelId)
		{
			IMonikerResolver r;
			return this.monikerResolvers.TryGetValue(domainModelId, out r) ? r : null;
		}

		/// <summary>Makes the elements the pending monikers name the role players of their links; returns the monikers left unresolved.</summary>
		public IList<Moniker> ResolveMonikers()
		{
			List<Moniker> unresolved = new List<Moniker>();
			foreach (Moniker m in this.PendingMonikers.ToList())
			{
				this.PendingMonikers.Remove(m);
				if (m.Link == null || m.Link.IsDeleted) continue;
				DomainClassInfo cls = this.DomainDataDirectory.FindDomainClass(m.Key.DomainClassId);
				IMonikerResolver resolver = cls != null ? this.FindMonikerResolver(cls.DomainModel.Id) : null;
				if (resolver == null) resolver = this.monikerResolvers.Values.FirstOrDefault();
				ModelElement target = resolver != null ? resolver.ResolveMoniker(m) : null;
				if (target == null)
				{
					unresolved.Add(m);
					continue;
				}
				m.ResolvedElement = target;
				DomainRoleInfo.SetRolePlayer(m.Link, m.Role.Id, target);
			}
			return unresolved;
		}

		/// <summary>Loads the given domain models and those they depend on, then reflects over their types.</summary>
		public void LoadDomainModels(params Type[] domainModelTypes)
		{
			List<Type> order = new List<Type>();
			AddWithDependencies(typeof(CoreDomainModel), order);
			if (domainModelTypes != null)
			{
				foreach (Type t in domainModelTypes) AddWithDependencies(t, order);
			}
			List<DomainModel> added = new List<DomainModel>();
			foreach (Type t in order)
			{
				if (this.domainModels.Any(m => m.GetType() == t)) continue;
				DomainModel model = (DomainModel)Activator.CreateInstance(t, new object[] { this });
				this.domainModels.Add(model);
				added.Add(model);
			}
			this.DomainDataDirectory.Load(added);
			foreach (DomainModel model in added)
			{
				foreach (Type t in model.GeneratedTypes().Concat(model.CustomTypes()))
				{
					if (typeof(Rule).IsAssignableFrom(t)) this.RuleManager.RegisterRule(t);
				}
			}
		}

		private static void AddWithDependencies(Type modelType, List<Type> order)
		{
			if (modelType == null || order.Contains(modelType)) return;
			foreach (DependsOnDomainModelAttribute dep in modelType.GetCustomAttributes(typeof(DependsOnDomainModelAttribute), false))
			{
				AddWithDependencies(dep.ExtendedDomainModelType, order);
			}
			if (!order.Contains(modelType)) order.Add(modelType);
		}

		public T GetDomainModel<T>() where T : DomainModel
		{
			return this.domainModels.OfType<T>().FirstOrDefault();
		}

		public DomainModel GetDomainModel(Guid domainModelId)
		{
			return this.domainModels.FirstOrDefault(m => m.DomainModelId == domainModelId);
		}

		public Partition DefaultPartitionForClass(Guid domainClassId)
		{
			return this.DefaultPartition;
		}

		public virtual object GetService(Type serviceType)
		{
			if (serviceType == typeof(Store)) return this;
			return this.serviceProvider != null ? this.serviceProvider.GetService(serviceType) : null;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (this.Disposed) return;
			this.Disposed = true;
			this.UndoManager.Flush();
		}

		internal void Register(Partition partition)
		{
			this.partitions[partition.Id] = partition;
		}
	}

	/// <summary>A named part of a store; every element lives in one partition.</summary>
	public class Partition
	{
		public Partition(Store store) : this(store, Guid.NewGuid()) { }

		internal Partition(Store store, Guid id)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.Store = store;
			this.Id = id;
			this.ElementDirectory = new ElementDirectory(store, this);
			store.Register(this);
		}

		public Guid Id { get; private set; }
		public Store Store { get; private set; }
		public ElementDirectory ElementDirectory { get; private set; }
		public DomainDataDirectory DomainDataDirectory { get { return this.Store.DomainDataDirectory; } }
		public ElementFactory ElementFactory { get { return this.Store.ElementFactory; } }
		public Locks Locks { get; private set; }
		public void SetLocks(Locks locks) { this.Locks = locks; }
		public Locks GetLocks() { return this.Locks; }
	}

	/// <summary>Finds elements of a store (or of one partition) by id or by class.</summary>
	public class ElementDirectory
	{
		private readonly Store store;
		private readonly Partition partition;
		private readonly Dictionary<Guid, ModelElement> elements;

		internal ElementDirectory(Store store, Partition partition)
		{
			this.store = store;
			this.partition = partition;
			this.elements = partition == null ? new Dictionary<Guid, ModelElement>() : null;
		}

		private Dictionary<Guid, ModelElement> Table { get { return this.store.ElementDirectory.elements; } }

		private IEnumerable<ModelElement> Ordered()
		{
			IEnumerable<ModelElement> all = this.Table.Values;
			if (this.partition != null) all = all.Where(e => e.Partition == this.partition);
			return all.OrderBy(e => e.Sequence);
		}

		internal void Add(ModelElement element)
		{
			if (this.Table.ContainsKey(element.Id))
			{
				throw new InvalidOperationException("An element with id " + element.Id + " is already in the store.");
			}
			this.Table.Add(element.Id, element);
		}

		internal void Remove(ModelElement element) { this.Table.Remove(element.Id); }

		public ReadOnlyCollection<ModelElement> AllElements { get { return this.Ordered().ToList().AsReadOnly(); } }

		public int Count { get { return this.partition == null ? this.Table.Count : this.Ordered().Count(); } }

		public ModelElement FindElement(Guid id)
		{
			ModelElement e;
			if (this.Table.TryGetValue(id, out e) && (this.partition == null || e.Partition == this.partition)) return e;
			return null;
		}

		public ModelElement GetElement(Guid id)
		{
			ModelElement e = this.FindElement(id);
			if (e == null) throw new ArgumentException("No element with id " + id + " in the store.", "id");
			return e;
		}


		public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement
		{
			return this.Ordered().OfType<T>().ToList().AsReadOnly();
		}

		public ReadOnlyCollection<T> FindElements<T>(bool includeDerivedClasses) where T : ModelElement
		{
			return this.Ordered().OfType<T>().Where(e => includeDerivedClasses || e.GetType() == typeof(T)).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId)
		{
			return this.FindElements(this.store.DomainDataDirectory.GetDomainClass(domainClassId), true);
		}

		public ReadOnlyCollection<ModelElement> FindElements(DomainClassInfo domainClass)
		{
			return this.FindElements(domainClass, true);
		}

		public ReadOnlyCollection<ModelElement> FindElements(DomainClassInfo domainClass, bool includeDerivedClasses)
		{
			return this.Ordered().Where(e =>
			{
				DomainClassInfo c = e.GetDomainClass();
				return c == domainClass || (includeDerivedClasses && c.IsDerivedFrom(domainClass));
			}).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ElementLink> GetElementLinks(DomainRelationshipInfo relationship)
		{
			return this.FindElements(relationship, true).Cast<ElementLink>().ToList().AsReadOnly();
		}
	}

	/// <summary>A domain property value handed to an element's constructor.</summary>
	public sealed class PropertyAssignment
	{
		public PropertyAssignment(Guid propertyId, object value)
		{
			this.PropertyId = propertyId;
			this.Value = value;
		}
		public Guid PropertyId { get; private set; }
		public object Value { get; private set; }
	}

	/// <summary>A role player handed to a link's constructor.</summary>
	public sealed class RoleAssignment
	{
		public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
		{
			this.DomainRoleId = domainRoleId;
			this.RolePlayer = rolePlayer;
		}
		public Guid DomainRoleId { get; private set; }
		public ModelElement RolePlayer { get; private set; }

		/// <summary>An assignment that leaves the role open, to be filled in later (by a moniker or SetRolePlayer).</summary>
		public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId)
		{
			return new RoleAssignment(domainRoleId, null);
		}
	}
}
