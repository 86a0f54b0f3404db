// Stand-in for the DSL Tools modeling framework (not served by any registry): nested
// transactions with a change log (rolled back in reverse, kept for undo/redo), rule queues per
// firing time, and the element events raised after the outermost commit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Extra information a caller attaches to a transaction.</summary>
	public class TransactionContext
	{
		private readonly Dictionary<object, object> contextInfo = new Dictionary<object, object>();
		public Dictionary<object, object> ContextInfo { get { return this.contextInfo; } }
		/// <summary>The id of the transaction this context belongs to.</summary>
		public Guid TransactionId { get; internal set; }
		public void Add(object key, object value) { this.contextInfo.Add(key, value); }
		public bool ContainsKey(object key) { return this.contextInfo.ContainsKey(key); }
		public bool TryGetValue(object key, out object value) { return this.contextInfo.TryGetValue(key, out value); }

		public bool TryGetValue<T>(object key, out T value)
		{
			object o;
			if (this.contextInfo.TryGetValue(key, out o) && o is T)
			{
				value = (T)o;
				return true;
			}
			value = default(T);
			return false;
		}
		public object this[object key] { get { return this.contextInfo[key]; } set { this.contextInfo[key] = value; } }
	}

	/// <summary>One change in a transaction's log.</summary>
	internal abstract class ChangeRecord
	{
		internal abstract void Undo();
		internal abstract void Redo();
		/// <summary>The event this change raises after commit (forward) or after undo (backward).</summary>
		internal abstract void Raise(EventManagerDirectory events, bool forward);
		/// <summary>The element this change added, if it is an add.</summary>
		internal virtual ModelElement AddedElement { get { return null; } }
	}

	public class Transaction : IDisposable
	{
		internal readonly List<ChangeRecord> Log = new List<ChangeRecord>();
		internal readonly List<PendingRule> LocalRules = new List<PendingRule>();
		internal readonly List<PendingRule> TopLevelRules = new List<PendingRule>();
		private TransactionContext context;

		internal Transaction(Store store, Transaction parent, string name, bool isSerializing, TransactionContext context)
		{
			this.Store = store;
			this.Parent = parent;
			this.Name = name ?? string.Empty;
			this.IsSerializing = isSerializing;
			this.context = context;
			this.Id = Guid.NewGuid();
			this.IsActive = true;
		}

		public Guid Id { get; private set; }
		public Store Store { get; private set; }
		public string Name { get; private set; }
		public Transaction Parent { get; private set; }
		public bool IsSerializing { get; private set; }
		public bool IsActive { get; private set; }
		/// <summary>Whether the transaction changed the store.</summary>
		public bool HasPendingChanges { get { return this.Log.Count > 0; } }
		public TransactionContext Context
		{
			get
			{
				if (this.context == null) this.context = new TransactionContext();
				if (this.context.TransactionId == Guid.Empty) this.context.TransactionId = this.Id;
				return this.context;
			}
		}

		public Transaction TopLevelTransaction
		{
			get
			{
				Transaction t = this;
				while (t.Parent != null) t = t.Parent;
				return t;
			}
		}

		/// <summary>Fires the rules due at this commit, then hands the changes to the parent or, at the top, to undo and the events.</summary>
		public void Commit()
		{
			TransactionManager manager = this.Store.TransactionManager;
			if (!this.IsActive) throw new InvalidOperationException("The transaction is not active.");
			if (manager.CurrentTransaction != this) throw new InvalidOperationException("Only the innermost transaction can be committed.");
			if ((this.Parent == null || this.IsSerializing) && this.Store.PendingMonikers.Count > 0) this.ResolveMonikers();
			manager.RunPending(this.LocalRules);
			if (this.Parent == null)
			{
				while (this.LocalRules.Count > 0 || this.TopLevelRules.Count > 0)
				{
					manager.RunPending(this.LocalRules);
					manager.RunPending(this.TopLevelRules);
				}
			}
			manager.Pop(this);
			this.IsActive = false;
			if (this.Parent != null)
			{
				this.Parent.Log.AddRange(this.Log);
				this.Parent.TopLevelRules.AddRange(this.TopLevelRules);
				return;
			}
			if (this.Log.Count > 0)
			{
				this.Store.UndoManager.Push(this);
			}
			EventManagerDirectory events = this.Store.EventManagerDirectory;
			events.RaisingContext = this.Context;
			try
			{
				foreach (ChangeRecord record in this.Log) record.Raise(events, true);
			}
			finally
			{
				events.RaisingContext = null;
			}
			events.RaiseTransactionCommitted(new TransactionCommitEventArgs(this));
		}

		/// <summary>Resolves the monikers read in this transaction; a link whose target is not found is dropped with a warning.</summary>
		private void ResolveMonikers()
		{
			object o = null;
			SerializationContext sc = this.context != null && this.context.TryGetValue(SerializationContext.TransactionContextKey, out o) ? o as SerializationContext : null;
			if (sc != null)
			{
				foreach (DomainModel m in this.Store.DomainModels)
				{
					if (this.Store.FindMonikerResolver(m.DomainModelId) == null) this.Store.AddMonikerResolver(m.DomainModelId, new SimpleMonikerResolver(this.Store, sc.Directory));
				}
			}
			foreach (Moniker m in this.Store.ResolveMonikers())
			{
				if (sc != null)
				{
					sc.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Warning,
						string.Format(System.Globalization.CultureInfo.CurrentCulture, "The moniker '{0}' could not be resolved.", m.Key.MonikerString),
						m.Location ?? sc.Location, m.Line, m.Column));
				}
				if (!m.Link.IsDeleted) m.Link.Delete();
			}
		}

		/// <summary>Undoes this transaction's changes in reverse order.</summary>
		public void Rollback()
		{
			TransactionManager manager = this.Store.TransactionManager;
			if (!this.IsActive) return;
			// inner transactions go first
			while (manager.CurrentTransaction != null && manager.CurrentTransaction != this) manager.CurrentTransaction.Rollback();
			manager.InRollback = true;
			try
			{
				using (manager.Replaying())
				{
					for (int i = this.Log.Count - 1; i >= 0; i--) this.Log[i].Undo();
				}
			}
			finally
			{
				manager.InRollback = false;
			}
			this.Log.Clear();
			this.LocalRules.Clear();
			this.TopLevelRules.Clear();
			manager.Pop(this);
			this.IsActive = false;
			if (this.Parent == null) this.Store.EventManagerDirectory.RaiseTransactionRolledBack(new TransactionRollbackEventArgs(this));
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (this.IsActive) this.Rollback();
		}
	}

	internal sealed class PendingRule
	{
		internal Rule Rule;
		internal Func<bool> StillValid;
		internal Action Fire;
	}

	public class TransactionManager
	{
		private readonly Store store;
		private readonly Stack<Transaction> open = new Stack<Transaction>();
		private int replaying;

		internal TransactionManager(Store store) { this.store = store; }

		public Store Store { get { return this.store; } }
		public Transaction CurrentTransaction { get { return this.open.Count > 0 ? this.open.Peek() : null; } }
		public bool InTransaction { get { return this.open.Count > 0; } }
		public bool InRollback { get; internal set; }
		internal bool IsReplaying { get { return this.replaying > 0; } }

		public Transaction BeginTransaction() { return this.BeginTransaction(string.Empty, false, null); }
		public Transaction BeginTransaction(string transactionName) { return this.BeginTransaction(transactionName, false, null); }
		public Transaction BeginTransaction(string transactionName, bool isSerializing) { return this.BeginTransaction(transactionName, isSerializing, null); }

		public Transaction BeginTransaction(string transactionName, bool isSerializing, TransactionContext context)
		{
			if (this.store.Disposed) throw new ObjectDisposedException("Store");
			Transaction t = new Transaction(this.store, this.CurrentTransaction, transactionName, isSerializing || (this.CurrentTransaction != null && this.CurrentTransaction.IsSerializing), context);
			this.open.Push(t);
			if (t.Parent == null) this.store.EventManagerDirectory.RaiseTransactionBeginning(new TransactionBeginningEventArgs(t));
			return t;
		}

		internal void Pop(Transaction t)
		{
			if (this.open.Count == 0 || this.open.Peek() != t) throw new InvalidOperationException("Transactions must end innermost first.");
			this.open.Pop();
		}

		internal void CheckActive()
		{
			if (this.open.Count == 0 && this.replaying == 0)
			{
				throw new InvalidOperationException("The store can be changed only inside a transaction.");
			}
		}

		internal IDisposable Replaying() { return new ReplayScope(this); }

		private sealed class ReplayScope : IDisposable
		{
			private TransactionManager owner;
			internal ReplayScope(TransactionManager owner) { this.owner = owner; owner.replaying++; }
			public void Dispose() { if (this.owner != null) { this.owner.replaying--; this.owner = null; } }
		}

		private void Log(ChangeRecord record)
		{
			if (this.replaying > 0 || this.open.Count == 0) return;
			this.open.Peek().Log.Add(record);
		}

		#region rules
		private void Queue(Rule rule, Func<bool> stillValid, Action fire)
		{
			if (rule.FireTime == TimeToFire.Inline || this.open.Count == 0)
			{
				fire();
				return;
			}
			PendingRule p = new PendingRule { Rule = rule, StillValid = stillValid, Fire = fire };
			if (rule.FireTime == TimeToFire.LocalCommit) this.open.Peek().LocalRules.Add(p);
			else this.open.Peek().TopLevelRules.Add(p);
		}

		internal void RunPending(List<PendingRule> queue)
		{
			while (queue.Count > 0)
			{
				List<PendingRule> batch = queue.OrderBy(p => p.Rule.Priority).ToList();
				queue.Clear();
				foreach (PendingRule p in batch)
				{
					if (p.Rule.IsEnabled && p.StillValid()) p.Fire();
				}
			}
		}

		private IEnumerable<T> Rules<T>(ModelElement element) where T : Rule
		{
			if (this.replaying > 0) return Enumerable.Empty<T>();
			return this.store.RuleManager.RulesFor<T>(element.GetType());
		}
		#endregion

		#region changes
		internal void RecordAdded(ModelElement element)
		{
			this.Log(new AddRecord(element));
		}

		internal void FireAdded(ModelElement element)
		{
			if (this.replaying > 0) return;
			ElementAddedEventArgs args = new ElementAddedEventArgs(element);
			foreach (AddRule rule in this.Rules<AddRule>(element).ToList())
			{
				AddRule r = rule;
				this.Queue(r, () => !element.IsDeleted, () => r.ElementAdded(args));
			}
		}

		internal void RemoveElement(ModelElement element)
		{
			ElementLink link = element as ElementLink;
			int[] positions = new int[2];
			if (link != null)
			{
				for (int i = 0; i < 2; i++)
				{
					ModelElement p = link.Players[i];
					positions[i] = p != null ? p.PlayedLinks.IndexOf(link) : -1;
					if (p != null) p.PlayedLinks.Remove(link);
				}
			}
			this.store.ElementDirectory.Remove(element);
			element.IsDeleted = true;
			element.IsDeleting = false;
			this.Log(new DeleteRecord(element, positions));
			if (this.replaying > 0) return;
			ElementDeletedEventArgs args = new ElementDeletedEventArgs(element);
			foreach (DeleteRule rule in this.Rules<DeleteRule>(element).ToList())
			{
				DeleteRule r = rule;
				this.Queue(r, () => true, () => r.ElementDeleted(args));
			}
		}

		internal void RecordPropertyChanged(ModelElement element, DomainPropertyInfo property, object oldValue, object newValue)
		{
			this.Log(new PropertyRecord(element, property, oldValue, newValue));
			if (this.replaying > 0) return;
			ElementPropertyChangedEventArgs args = new ElementPropertyChangedEventArgs(element, property, oldValue, newValue);
			foreach (ChangeRule rule in this.Rules<ChangeRule>(element).ToList())
			{
				ChangeRule r = rule;
				this.Queue(r, () => !element.IsDeleted, () => r.ElementPropertyChanged(args));
			}
		}

		internal void RecordNotify(ModelElement element, DomainPropertyInfo property, object value)
		{
			this.CheckActive();
			this.Log(new NotifyRecord(element, property, value));
			if (this.replaying > 0) return;
			ElementPropertyChangedEventArgs args = new ElementPropertyChangedEventArgs(element, property, value, value);
			foreach (ChangeRule rule in this.Rules<ChangeRule>(element).ToList())
			{
				ChangeRule r = rule;
				this.Queue(r, () => !element.IsDeleted, () => r.ElementPropertyChanged(args));
			}
		}

		/// <summary>Makes <paramref name="player"/> play <paramref name="role"/> in <paramref name="link"/>.</summary>
		internal void SetPlayer(ElementLink link, DomainRoleInfo role, ModelElement player, bool notify)
		{
			this.CheckActive();
			int i = role.IsSource ? 0 : 1;
			ModelElement old = link.Players[i];
			if (old == player) return;
			int oldPosition = old != null ? old.PlayedLinks.IndexOf(link) : -1;
			if (old != null && link.Players[1 - i] != old) old.PlayedLinks.Remove(link);
			link.Players[i] = player;
			if (player != null && !link.IsDeleted && !player.PlayedLinks.Contains(link)) player.PlayedLinks.Add(link);
			this.Log(new RolePlayerRecord(link, role, old, player, oldPosition));
			if (!notify || old == null || this.replaying > 0) return;
			RolePlayerChangedEventArgs args = new RolePlayerChangedEventArgs(link, role, old, player);
			foreach (RolePlayerChangeRule rule in this.Rules<RolePlayerChangeRule>(link).ToList())
			{
				RolePlayerChangeRule r = rule;
				this.Queue(r, () => !link.IsDeleted, () => r.RolePlayerChanged(args));
			}
		}

		/// <summary>
		/// Moving a link here logs the move for undo and redo but queues no rule and raises no
		/// event, unlike the framework, where reordering a role player's links fires
		/// RolePlayerPositionChangeRule rules.
		/// </summary>
		internal void MoveLink(ModelElement source, ElementLink moving, ElementLink anchor, bool after)
		{
			this.CheckActive();
			int from = source.PlayedLinks.IndexOf(moving);
			source.PlayedLinks.RemoveAt(from);
			int to = source.PlayedLinks.IndexOf(anchor) + (after ? 1 : 0);
			source.PlayedLinks.Insert(to, moving);
			this.Log(new MoveRecord(source, moving, from, to));
		}
		#endregion

		#region records
		private sealed class AddRecord : ChangeRecord
		{
			private readonly ModelElement element;
			internal AddRecord(ModelElement element) { this.element = element; }
			internal override ModelElement AddedElement { get { return this.element; } }
			internal override void Undo()
			{
				this.element.Store.ElementDirectory.Remove(this.element);
				this.element.IsDeleted = true;
			}
			internal override void Redo()
			{
				this.element.Store.ElementDirectory.Add(this.element);
				this.element.IsDeleted = false;
			}
			internal override void Raise(EventManagerDirectory events, bool forward)
			{
				if (forward) events.RaiseAdded(new ElementAddedEventArgs(this.element));
				else events.RaiseDeleted(new ElementDeletedEventArgs(this.element));
			}
		}

		private sealed class DeleteRecord : ChangeRecord
		{
			private readonly ModelElement element;
			private readonly int[] positions;
			internal DeleteRecord(ModelElement element, int[] positions) { this.element = element; this.positions = positions; }
			internal override void Undo()
			{
				this.element.Store.ElementDirectory.Add(this.element);
				this.element.IsDeleted = false;
				ElementLink link = this.element as ElementLink;
				if (link != null)
				{
					for (int i = 0; i < 2; i++)
					{
						ModelElement p = link.Players[i];
						if (p == null || p.PlayedLinks.Contains(link)) continue;
						int at = this.positions[i];
						if (at < 0 || at > p.PlayedLinks.Count) at = p.PlayedLinks.Count;
						p.PlayedLinks.Insert(at, link);
					}
				}
			}
			internal override void Redo()
			{
				ElementLink link = this.element as ElementLink;
				if (link != null)
				{
					foreach (ModelElement p in link.Players) if (p != null) p.PlayedLinks.Remove(link);
				}
				this.element.Store.ElementDirectory.Remove(this.element);
				this.element.IsDeleted = true;
			}
			internal override void Raise(EventManagerDirectory events, bool forward)
			{
				if (forward) events.RaiseDeleted(new ElementDeletedEventArgs(this.element));
				else events.RaiseAdded(new ElementAddedEventArgs(this.element));
			}
		}

		private sealed class PropertyRecord : ChangeRecord
		{
			private readonly ModelElement element;
			private readonly DomainPropertyInfo property;
			private readonly object oldValue;
			private readonly object newValue;
			internal PropertyRecord(ModelElement element, DomainPropertyInfo property, object oldValue, object newValue)
			{
				this.element = element;
				this.property = property;
				this.oldValue = oldValue;
				this.newValue = newValue;
			}
			internal override void Undo() { this.property.SetValue(this.element, this.oldValue); }
			internal override void Redo() { this.property.SetValue(this.element, this.newValue); }
			internal override void Raise(EventManagerDirectory events, bool forward)
			{
				events.RaisePropertyChanged(new ElementPropertyChangedEventArgs(this.element, this.property, forward ? this.oldValue : this.newValue, forward ? this.newValue : this.oldValue));
			}
		}

		private sealed class NotifyRecord : ChangeRecord
		{
			private readonly ModelElement element;
			private readonly DomainPropertyInfo property;
			private readonly object value;
			internal NotifyRecord(ModelElement element, DomainPropertyInfo property, object value) { this.element = element; this.property = property; this.value = value; }
			internal override void Undo() { }
			internal override void Redo() { }
			internal override void Raise(EventManagerDirectory events, bool forward)
			{
				events.RaisePropertyChanged(new ElementPropertyChangedEventArgs(this.element, this.property, this.value, this.value));
			}
		}

		private sealed class RolePlayerRecord : ChangeRecord
		{
			private readonly ElementLink link;
			private readonly DomainRoleInfo role;
			private readonly ModelElement oldPlayer;
			private readonly ModelElement newPlayer;
			private readonly int oldPosition;
			internal RolePlayerRecord(ElementLink link, DomainRoleInfo role, ModelElement oldPlayer, ModelElement newPlayer, int oldPosition)
			{
				this.link = link;
				this.role = role;
				this.oldPlayer = oldPlayer;
				this.newPlayer = newPlayer;
				this.oldPosition = oldPosition;
			}
			internal override void Undo()
			{
				int i = this.role.IsSource ? 0 : 1;
				if (this.newPlayer != null && this.link.Players[1 - i] != this.newPlayer) this.newPlayer.PlayedLinks.Remove(this.link);
				this.link.Players[i] = this.oldPlayer;
				if (this.oldPlayer != null && !this.oldPlayer.PlayedLinks.Contains(this.link))
				{
					int at = this.oldPosition < 0 || this.oldPosition > this.oldPlayer.PlayedLinks.Count ? this.oldPlayer.PlayedLinks.Count : this.oldPosition;
					this.oldPlayer.PlayedLinks.Insert(at, this.link);
				}
			}
			internal override void Redo()
			{
				int i = this.role.IsSource ? 0 : 1;
				if (this.oldPlayer != null && this.link.Players[1 - i] != this.oldPlayer) this.oldPlayer.PlayedLinks.Remove(this.link);
				this.link.Players[i] = this.newPlayer;
				if (this.newPlayer != null && !this.newPlayer.PlayedLinks.Contains(this.link)) this.newPlayer.PlayedLinks.Add(this.link);
			}
			internal override void Raise(EventManagerDirectory events, bool forward)
			{
				if (this.oldPlayer == null || this.newPlayer == null) return;
				events.RaiseRolePlayerChanged(new RolePlayerChangedEventArgs(this.link, this.role, forward ? this.oldPlayer : this.newPlayer, forward ? this.newPlayer : this.oldPlayer));
			}
		}

		private sealed class MoveRecord : ChangeRecord
		{
			private readonly ModelElement source;
			private readonly ElementLink link;
			private readonly int from;
			private readonly int to;
			internal MoveRecord(ModelElement source, ElementLink link, int from, int to) { this.source = source; this.link = link; this.from = from; this.to = to; }
			internal override void Undo() { this.source.PlayedLinks.Remove(this.link); this.source.PlayedLinks.Insert(this.from, this.link); }
			internal override void Redo() { this.source.PlayedLinks.Remove(this.link); this.source.PlayedLinks.Insert(this.to, this.link); }
			internal override void Raise(EventManagerDirectory events, bool forward) { }
		}
		#endregion
	}

	public enum UndoState { Enabled = 0, Disabled = 1, DisabledNoFlush = 2 }

	/// <summary>A committed top-level transaction as kept for undo and redo.</summary>
	public class TransactionItem
	{
		internal TransactionItem(Transaction transaction)
		{
			this.Transaction = transaction;
		}
		internal Transaction Transaction { get; private set; }
		public Guid Id { get { return this.Transaction.Id; } }
		public string Name { get { return this.Transaction.Name; } }
		public TransactionContext Context { get { return this.Transaction.Context; } }
	}

	public delegate bool CanUndoRedoCallback(bool isUndo, TransactionItem transactionItem);

	/// <summary>Keeps committed top-level transactions for undo and redo.</summary>
	public class UndoManager
	{
		private readonly Store store;
		private readonly List<TransactionItem> undoStack = new List<TransactionItem>();
		private readonly List<TransactionItem> redoStack = new List<TransactionItem>();
		private readonly List<CanUndoRedoCallback> canUndoRedoCallbacks = new List<CanUndoRedoCallback>();
		private UndoState undoState;

		internal UndoManager(Store store) { this.store = store; }

		public bool InUndo { get; private set; }
		public bool InRedo { get; private set; }

		/// <summary>Disabled stops recording and drops the history; DisabledNoFlush stops recording and keeps it.</summary>
		public UndoState UndoState
		{
			get { return this.undoState; }
			set
			{
				this.undoState = value;
				if (value == UndoState.Disabled) this.Flush();
			}
		}

		public TransactionItem TopmostUndoableTransaction { get { return this.undoStack.Count > 0 ? this.undoStack[this.undoStack.Count - 1] : null; } }
		public TransactionItem TopmostRedoableTransaction { get { return this.redoStack.Count > 0 ? this.redoStack[this.redoStack.Count - 1] : null; } }

		public void AddCanUndoRedoCallback(CanUndoRedoCallback callback) { this.canUndoRedoCallbacks.Add(callback); }
		public void RemoveCanUndoRedoCallback(CanUndoRedoCallback callback) { this.canUndoRedoCallbacks.Remove(callback); }

		internal void Push(Transaction t)
		{
			if (this.undoState != UndoState.Enabled) return;
			this.undoStack.Add(new TransactionItem(t));
			this.redoStack.Clear();
		}

		public void Flush()
		{
			this.undoStack.Clear();
			this.redoStack.Clear();
		}

		/// <summary>Undoes the newest transaction, if every callback allows it.</summary>
		public void Undo()
		{
			TransactionItem item = this.TopmostUndoableTransaction;
			if (item == null || this.canUndoRedoCallbacks.Any(c => !c(true, item))) return;
			this.undoStack.RemoveAt(this.undoStack.Count - 1);
			List<ChangeRecord> log = item.Transaction.Log;
			this.InUndo = true;
			try
			{
				using (this.store.TransactionManager.Replaying())
				{
					for (int i = log.Count - 1; i >= 0; i--) log[i].Undo();
				}
				this.store.EventManagerDirectory.RaisingContext = item.Context;
				for (int i = log.Count - 1; i >= 0; i--) log[i].Raise(this.store.EventManagerDirectory, false);
			}
			finally
			{
				this.store.EventManagerDirectory.RaisingContext = null;
				this.InUndo = false;
			}
			this.redoStack.Add(item);
		}

		/// <summary>Redoes the newest undone transaction, if every callback allows it.</summary>
		public void Redo()
		{
			TransactionItem item = this.TopmostRedoableTransaction;
			if (item == null || this.canUndoRedoCallbacks.Any(c => !c(false, item))) return;
			this.redoStack.RemoveAt(this.redoStack.Count - 1);
			List<ChangeRecord> log = item.Transaction.Log;
			this.InRedo = true;
			try
			{
				using (this.store.TransactionManager.Replaying())
				{
					foreach (ChangeRecord r in log) r.Redo();
				}
				this.store.EventManagerDirectory.RaisingContext = item.Context;
				foreach (ChangeRecord r in log) r.Raise(this.store.EventManagerDirectory, true);
			}
			finally
			{
				this.store.EventManagerDirectory.RaisingContext = null;
				this.InRedo = false;
			}
			this.undoStack.Add(item);
		}
	}
}
