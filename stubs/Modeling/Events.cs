// Stand-in for the DSL Tools modeling framework (not served by any registry): store events,
// raised after the outermost commit and after undo/redo.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Handlers of one kind of element event, for all elements or per class (and property).</summary>
	public class ElementEventManager<TArgs> where TArgs : ElementEventArgs
	{
		private readonly List<KeyValuePair<object, EventHandler<TArgs>>> handlers = new List<KeyValuePair<object, EventHandler<TArgs>>>();
		private readonly Store store;

		internal ElementEventManager(Store store) { this.store = store; }

		public void Add(EventHandler<TArgs> handler) { this.handlers.Add(new KeyValuePair<object, EventHandler<TArgs>>(null, handler)); }
		public void Add(DomainClassInfo domainClass, EventHandler<TArgs> handler) { this.handlers.Add(new KeyValuePair<object, EventHandler<TArgs>>(domainClass, handler)); }
		public void Add(DomainPropertyInfo domainProperty, EventHandler<TArgs> handler) { this.handlers.Add(new KeyValuePair<object, EventHandler<TArgs>>(domainProperty, handler)); }
		/// <summary>
		/// The domainClass argument is ignored in this stub: the handler is keyed on the property
		/// alone, so it runs for a change of that property on an element of any class. The
		/// framework's overload also filters by the class it is given. Remove with both arguments
		/// below does the same.
		/// </summary>
		public void Add(DomainClassInfo domainClass, DomainPropertyInfo domainProperty, EventHandler<TArgs> handler) { this.Add(domainProperty, handler); }
		public void Add(ModelElement element, EventHandler<TArgs> handler) { this.handlers.Add(new KeyValuePair<object, EventHandler<TArgs>>(element, handler)); }

		public void Remove(EventHandler<TArgs> handler) { this.RemoveFor(null, handler); }
		public void Remove(DomainClassInfo domainClass, EventHandler<TArgs> handler) { this.RemoveFor(domainClass, handler); }
		public void Remove(DomainPropertyInfo domainProperty, EventHandler<TArgs> handler) { this.RemoveFor(domainProperty, handler); }
		public void Remove(DomainClassInfo domainClass, DomainPropertyInfo domainProperty, EventHandler<TArgs> handler) { this.RemoveFor(domainProperty, handler); }
		public void Remove(ModelElement element, EventHandler<TArgs> handler) { this.RemoveFor(element, handler); }

		private void RemoveFor(object key, EventHandler<TArgs> handler)
		{
			int i = this.handlers.FindIndex(p => p.Key == key && p.Value == handler);
			if (i >= 0) this.handlers.RemoveAt(i);
		}

		internal void Raise(TArgs args)
		{
			DomainClassInfo cls = args.ModelElement.GetDomainClass();
			ElementPropertyChangedEventArgs pc = args as ElementPropertyChangedEventArgs;
			foreach (KeyValuePair<object, EventHandler<TArgs>> p in this.handlers.ToList())
			{
				bool match = p.Key == null
					|| p.Key == args.ModelElement
					|| (p.Key is DomainClassInfo && (cls == p.Key || cls.IsDerivedFrom((DomainClassInfo)p.Key)))
					|| (pc != null && p.Key == pc.DomainProperty);
				if (match) p.Value(this.store, args);
			}
		}
	}

	public class TransactionEventManager<TArgs> where TArgs : TransactionEventArgs
	{
		private readonly List<EventHandler<TArgs>> handlers = new List<EventHandler<TArgs>>();
		private readonly Store store;
		internal TransactionEventManager(Store store) { this.store = store; }
		public void Add(EventHandler<TArgs> handler) { this.handlers.Add(handler); }
		public void Remove(EventHandler<TArgs> handler) { this.handlers.Remove(handler); }
		internal void Raise(TArgs args) { foreach (EventHandler<TArgs> h in this.handlers.ToList()) h(this.store, args); }
	}

	public class EventManagerDirectory
	{
		internal EventManagerDirectory(Store store)
		{
			this.ElementAdded = new ElementEventManager<ElementAddedEventArgs>(store);
			this.ElementDeleted = new ElementEventManager<ElementDeletedEventArgs>(store);
			this.ElementPropertyChanged = new ElementEventManager<ElementPropertyChangedEventArgs>(store);
			this.RolePlayerChanged = new ElementEventManager<RolePlayerChangedEventArgs>(store);
			this.TransactionBeginning = new TransactionEventManager<TransactionBeginningEventArgs>(store);
			this.TransactionCommitted = new TransactionEventManager<TransactionCommitEventArgs>(store);
			this.TransactionRolledBack = new TransactionEventManager<TransactionRollbackEventArgs>(store);
		}

		public ElementEventManager<ElementAddedEventArgs> ElementAdded { get; private set; }
		public ElementEventManager<ElementDeletedEventArgs> ElementDeleted { get; private set; }
		public ElementEventManager<ElementPropertyChangedEventArgs> ElementPropertyChanged { get; private set; }
		public ElementEventManager<RolePlayerChangedEventArgs> RolePlayerChanged { get; private set; }
		public TransactionEventManager<TransactionBeginningEventArgs> TransactionBeginning { get; private set; }
		public TransactionEventManager<TransactionCommitEventArgs> TransactionCommitted { get; private set; }
		public TransactionEventManager<TransactionRollbackEventArgs> TransactionRolledBack { get; private set; }

		/// <summary>The context of the transaction whose changes are being raised.</summary>
		internal TransactionContext RaisingContext;

		internal void RaiseAdded(ElementAddedEventArgs e) { e.TransactionContext = this.RaisingContext; this.ElementAdded.Raise(e); }
		internal void RaiseDeleted(ElementDeletedEventArgs e) { e.TransactionContext = this.RaisingContext; this.ElementDeleted.Raise(e); }
		internal void RaisePropertyChanged(ElementPropertyChangedEventArgs e) { e.TransactionContext = this.RaisingContext; this.ElementPropertyChanged.Raise(e); }
		internal void RaiseRolePlayerChanged(RolePlayerChangedEventArgs e) { e.TransactionContext = this.RaisingContext; this.RolePlayerChanged.Raise(e); }
		internal void RaiseTransactionBeginning(TransactionBeginningEventArgs e) { this.TransactionBeginning.Raise(e); }
		internal void RaiseTransactionCommitted(TransactionCommitEventArgs e) { this.TransactionCommitted.Raise(e); }
		internal void RaiseTransactionRolledBack(TransactionRollbackEventArgs e) { this.TransactionRolledBack.Raise(e); }
	}
}
