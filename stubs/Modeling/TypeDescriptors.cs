// Stand-in for the DSL Tools modeling framework (not served by any registry): the type
// descriptors that show an element's domain properties in a property grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling.Design
{
	/// <summary>Describes a model element type; per element it hands out an ElementTypeDescriptor.</summary>
	public class ElementTypeDescriptionProvider : TypeDescriptionProvider
	{
		public ElementTypeDescriptionProvider() { }

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
			ModelElement element = instance as ModelElement;
			if (element == null) return parent;
			return this.CreateTypeDescriptor(parent, element);
		}

		protected virtual ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
		{
			return new ElementTypeDescriptor(parent, element);
		}
	}

	/// <summary>The properties of one element: a descriptor per browsable domain property.</summary>
	public class ElementTypeDescriptor : CustomTypeDescriptor
	{
		public ElementTypeDescriptor(ModelElement selectedElement) : this(null, selectedElement) { }

		public ElementTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement)
			: base(parent)
		{
			this.ModelElement = selectedElement;
		}

		public ElementTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
			: base(parent)
		{
			this.ModelElementType = modelElementType;
		}

		public ModelElement ModelElement { get; private set; }
		public Type ModelElementType { get; private set; }
		protected Store Store { get { return this.ModelElement != null ? this.ModelElement.Store : null; } }

		public override string GetClassName() { return this.ModelElement != null ? this.ModelElement.GetDomainClass().DisplayName : base.GetClassName(); }

		public override string GetComponentName()
		{
			if (this.ModelElement == null) return base.GetComponentName();
			string name;
			return DomainClassInfo.TryGetName(this.ModelElement, out name) ? name : null;
		}

		public override PropertyDescriptorCollection GetProperties() { return this.GetProperties(null); }

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> result = new List<PropertyDescriptor>();
			if (this.ModelElement != null)
			{
				foreach (DomainPropertyInfo p in this.ModelElement.GetDomainClass().AllDomainProperties)
				{
					if (!p.IsBrowsable) continue;
					ElementPropertyDescriptor d = new ElementPropertyDescriptor(this.ModelElement, p, attributes ?? new Attribute[0]);
					if (attributes == null || attributes.Length == 0 || d.Attributes.Contains(attributes)) result.Add(d);
				}
			}
			return new PropertyDescriptorCollection(result.ToArray());
		}

		public override object GetPropertyOwner(PropertyDescriptor pd) { return (object)this.ModelElement ?? base.GetPropertyOwner(pd); }
	}

	/// <summary>A domain property of an element, read and written in a transaction.</summary>
	public class ElementPropertyDescriptor : PropertyDescriptor
	{
		public ElementPropertyDescriptor(ModelElement modelElement, DomainPropertyInfo domainProperty, Attribute[] attributes)
			: base(domainProperty.Name, Merge(domainProperty, attributes))
		{
			this.ModelElement = modelElement;
			this.DomainPropertyInfo = domainProperty;
		}

		public ElementPropertyDescriptor(ElementTypeDescriptor owner, ModelElement modelElement, DomainPropertyInfo domainProperty, Attribute[] attributes)
			: this(modelElement, domainProperty, attributes) { }

		private static Attribute[] Merge(DomainPropertyInfo p, Attribute[] attributes)
		{
			List<Attribute> all = new List<Attribute>();
			if (p.PropertyInfo != null) all.AddRange(Attribute.GetCustomAttributes(p.PropertyInfo, true));
			if (attributes != null) all.AddRange(attributes);
			return all.ToArray();
		}

		public ModelElement ModelElement { get; private set; }
		public DomainPropertyInfo DomainPropertyInfo { get; private set; }

		public override string DisplayName { get { return this.DomainPropertyInfo.DisplayName; } }
		public override string Description { get { return this.DomainPropertyInfo.Description; } }
		public override string Category { get { string c = this.DomainPropertyInfo.Category; return string.IsNullOrEmpty(c) ? base.Category : c; } }
		public override Type ComponentType { get { return this.DomainPropertyInfo.DomainClass.ImplementationClass; } }
		public override Type PropertyType { get { return this.DomainPropertyInfo.PropertyType; } }

		public override bool IsReadOnly
		{
			get
			{
				ReadOnlyAttribute ro = (ReadOnlyAttribute)this.Attributes[typeof(ReadOnlyAttribute)];
				return (ro != null && ro.IsReadOnly) || this.DomainPropertyInfo.Kind == DomainPropertyKind.Calculated;
			}
		}

		public override object GetValue(object component)
		{
			ModelElement e = component as ModelElement ?? this.ModelElement;
			return this.DomainPropertyInfo.GetValue(e);
		}

		public override void SetValue(object component, object value)
		{
			ModelElement e = component as ModelElement ?? this.ModelElement;
			Store store = e.Store;
			if (store.TransactionManager.InTransaction)
			{
				this.DomainPropertyInfo.SetValue(e, value);
				return;
			}
			using (Transaction t = store.TransactionManager.BeginTransaction("Set " + this.DisplayName))
			{
				this.DomainPropertyInfo.SetValue(e, value);
				t.Commit();
			}
		}

		public override bool CanResetValue(object component)
		{
			return !this.IsReadOnly && !Equals(this.GetValue(component), this.DomainPropertyInfo.DefaultValue);
		}

		public override void ResetValue(object component) { this.SetValue(component, this.DomainPropertyInfo.DefaultValue); }

		public override bool ShouldSerializeValue(object component) { return false; }

		/// <summary>The descriptor of the given property of the element as its type descriptor lists it, or null.</summary>
		public static ElementPropertyDescriptor GetElementPropertyDescriptor(ModelElement element, DomainPropertyInfo domainProperty)
		{
			foreach (PropertyDescriptor d in TypeDescriptor.GetProperties(element))
			{
				ElementPropertyDescriptor e = d as ElementPropertyDescriptor;
				if (e != null && e.DomainPropertyInfo == domainProperty) return e;
			}
			return new ElementPropertyDescriptor(element, domainProperty, null);
		}

		/// <summary>Whether the property may be changed on the element: not calculated and the element not locked.</summary>
		public static bool CanSetProperty(ModelElement element, DomainPropertyInfo domainProperty)
		{
			return domainProperty.Kind != DomainPropertyKind.Calculated && !element.IsDeleted
				&& !element.IsLocked(Immutability.Locks.Property);
		}
	}
}
