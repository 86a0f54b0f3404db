// Stand-in for the DSL Tools modeling framework (not served by any registry): rules, the rule
// manager that registers them from the domain models' types, and the event arguments they get.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public enum TimeToFire { TopLevelCommit = 0, LocalCommit = 1, Inline = 2 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class RuleOnAttribute : Attribute
	{
		public RuleOnAttribute(Type typeApplyTo)
		{
			this.TypeApplyTo = typeApplyTo;
			this.FireTime = TimeToFire.TopLevelCommit;
		}
		public Type TypeApplyTo { get; private set; }
		public TimeToFire FireTime { get; set; }
		public int Priority { get; set; }
		public bool InitiallyDisabled { get; set; }
	}

	public abstract class Rule
	{
		private bool isEnabled = true;
		protected Rule() { }
		public virtual bool IsEnabled { get { return this.isEnabled; } set { this.isEnabled = value; } }
		public virtual TimeToFire FireTime { get; set; }
		public virtual int Priority { get; set; }
		internal Type TypeApplyTo { get; set; }
	}

	public abstract class AddRule : Rule
	{
		public virtual void ElementAdded(ElementAddedEventArgs e) { }
	}

	public abstract class ChangeRule : Rule
	{
		public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e) { }
	}

	public abstract class DeleteRule : Rule
	{
		public virtual void ElementDeleted(ElementDeletedEventArgs e) { }
	}

	public abstract class RolePlayerChangeRule : Rule
	{
		public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e) { }
	}

	/// <summary>Holds one instance of each rule type per store (and per RuleOn target); enables and disables them.</summary>
	public class RuleManager
	{
		private readonly Store store;
		private readonly List<Rule> rules = new List<Rule>();
		private readonly HashSet<Type> registered = new HashSet<Type>();

		internal RuleManager(Store store) { this.store = store; }

		internal void RegisterRule(Type ruleType)
		{
			if (ruleType.IsAbstract || !this.registered.Add(ruleType)) return;
			foreach (RuleOnAttribute on in ruleType.GetCustomAttributes(typeof(RuleOnAttribute), false))
			{
				Rule rule = (Rule)Activator.CreateInstance(ruleType, true);
				rule.TypeApplyTo = on.TypeApplyTo;
				rule.FireTime = on.FireTime;
				rule.Priority = on.Priority;
				rule.IsEnabled = !on.InitiallyDisabled;
				this.rules.Add(rule);
			}
		}

		internal IEnumerable<T> RulesFor<T>(Type elementType) where T : Rule
		{
			return this.rules.OfType<T>().Where(r => r.IsEnabled && r.TypeApplyTo != null && r.TypeApplyTo.IsAssignableFrom(elementType));
		}

		public void EnableRule(Type ruleType)
		{
			foreach (Rule r in this.rules.Where(r => r.GetType() == ruleType)) r.IsEnabled = true;
		}

		public void DisableRule(Type ruleType)
		{
			foreach (Rule r in this.rules.Where(r => r.GetType() == ruleType)) r.IsEnabled = false;
		}
	}

	public class ElementEventArgs : EventArgs
	{
		public ElementEventArgs(ModelElement element) { this.ModelElement = element; }
		public ModelElement ModelElement { get; private set; }
		public Guid DomainClassId { get { return this.ModelElement.GetDomainClass().Id; } }
		public DomainClassInfo DomainClass { get { return this.ModelElement.GetDomainClass(); } }
		public Guid ElementId { get { return this.ModelElement.Id; } }
		/// <summary>The context of the transaction that made the change (for events raised after commit, undo or redo).</summary>
		public TransactionContext TransactionContext { get; internal set; }
	}

	public class ElementAddedEventArgs : ElementEventArgs
	{
		public ElementAddedEventArgs(ModelElement element) : base(element) { }
	}

	public class ElementDeletedEventArgs : ElementEventArgs
	{
		public ElementDeletedEventArgs(ModelElement element) : base(element) { }
	}

	public class ElementPropertyChangedEventArgs : ElementEventArgs
	{
		public ElementPropertyChangedEventArgs(ModelElement element, DomainPropertyInfo domainProperty, object oldValue, object newValue)
			: base(element)
		{
			this.DomainProperty = domainProperty;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
		public DomainPropertyInfo DomainProperty { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	public class RolePlayerChangedEventArgs : ElementEventArgs
	{
		public RolePlayerChangedEventArgs(ElementLink link, DomainRoleInfo domainRole, ModelElement oldRolePlayer, ModelElement newRolePlayer)
			: base(link)
		{
			this.ElementLink = link;
			this.DomainRole = domainRole;
			this.OldRolePlayer = oldRolePlayer;
			this.NewRolePlayer = newRolePlayer;
		}
		public ElementLink ElementLink { get; private set; }
		public DomainRoleInfo DomainRole { get; private set; }
		public Guid DomainRoleId { get { return this.DomainRole.Id; } }
		public DomainRelationshipInfo DomainRelationship { get { return this.DomainRole.DomainRelationship; } }
		public ModelElement OldRolePlayer { get; private set; }
		public ModelElement NewRolePlayer { get; private set; }
	}

	public class TransactionEventArgs : EventArgs
	{
		public TransactionEventArgs(Transaction transaction) { this.Transaction = transaction; }
		public Transaction Transaction { get; private set; }
		public bool IsSerializing { get { return this.Transaction.IsSerializing; } }
		public TransactionContext TransactionContext { get { return this.Transaction.Context; } }
	}

	public class TransactionBeginningEventArgs : TransactionEventArgs
	{
		public TransactionBeginningEventArgs(Transaction transaction) : base(transaction) { }
	}

	public class TransactionRollbackEventArgs : TransactionEventArgs
	{
		public TransactionRollbackEventArgs(Transaction transaction) : base(transaction) { }
	}

	public class TransactionCommitEventArgs : TransactionEventArgs
	{
		public TransactionCommitEventArgs(Transaction transaction) : base(transaction) { }
	}
}
