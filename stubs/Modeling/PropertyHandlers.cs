// Stand-in for the DSL Tools modeling framework (not served by any registry): the value handlers
// through which generated properties are read and written; a change is recorded in the current
// transaction, where it can be undone and fires change rules and events.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	public abstract class DomainPropertyValueHandler
	{
		public abstract Guid DomainPropertyId { get; }
		public abstract Type ValueType { get; }
		public abstract object GetValueAsObject(ModelElement element);
		public abstract void SetValueAsObject(ModelElement element, object value);
	}

	public abstract class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler where TElement : ModelElement
	{
		public override Type ValueType { get { return typeof(TValue); } }

		public abstract TValue GetValue(TElement element);
		public abstract void SetValue(TElement element, TValue newValue);

		public override object GetValueAsObject(ModelElement element) { return this.GetValue((TElement)element); }

		public override void SetValueAsObject(ModelElement element, object value)
		{
			if (value != null && !(value is TValue))
			{
				value = typeof(TValue).IsEnum ? Enum.ToObject(typeof(TValue), value) : Convert.ChangeType(value, typeof(TValue), System.Globalization.CultureInfo.InvariantCulture);
			}
			this.SetValue((TElement)element, value == null ? default(TValue) : (TValue)value);
		}

		protected virtual void OnValueChanging(TElement element, TValue oldValue, TValue newValue) { }
		protected virtual void OnValueChanged(TElement element, TValue oldValue, TValue newValue) { }

		/// <summary>Called by SetValue before the new value is stored; needs a transaction.</summary>
		protected void ValueChanging(TElement element, TValue oldValue, TValue newValue)
		{
			element.Store.TransactionManager.CheckActive();
			element.CheckUnlocked(Immutability.Locks.Property);
			this.OnValueChanging(element, oldValue, newValue);
		}

		/// <summary>Called by SetValue after the new value is stored: records the change for undo, rules and events.</summary>
		protected void ValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
			this.OnValueChanged(element, oldValue, newValue);
			DomainPropertyInfo info = element.Store.DomainDataDirectory.PropertyFor(this, element);
			element.Store.TransactionManager.RecordPropertyChanged(element, info, oldValue, newValue);
		}
	}

	/// <summary>Handler of a calculated property: read only.</summary>
	public abstract class CalculatedPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler<TElement, TValue> where TElement : ModelElement
	{
		public override void SetValue(TElement element, TValue newValue)
		{
			throw new InvalidOperationException("The calculated property " + this.DomainPropertyId + " cannot be set.");
		}
	}
}
