// Stand-in for the DSL Tools modeling framework (not served by any registry): domain reflection
// built from the generated metadata of the loaded domain models, looked up by Guid or type.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Modeling.Design;

namespace Microsoft.VisualStudio.Modeling
{
	public abstract class DomainObjectInfo
	{
		internal DomainObjectInfo(DomainModelInfo model, Guid id, string name)
		{
			this.DomainModel = model;
			this.Id = id;
			this.Name = name;
		}
		public Guid Id { get; private set; }
		public string Name { get; private set; }
		public DomainModelInfo DomainModel { get; private set; }
		public virtual string DisplayName { get { return this.Name; } }
		public virtual string Description { get { return string.Empty; } }
		public override string ToString() { return this.Name; }

		internal static string ResourceText<T>(MemberInfo member, string fallback) where T : ResourceAttributeBase
		{
			if (member == null) return fallback;
			T a = (T)Attribute.GetCustomAttribute(member, typeof(T), false);
			// A double-derived class (X over XBase) is described by its generated base.
			Type type = member as Type;
			for (Type t = type != null ? type.BaseType : null; a == null && t != null && IdOf(t) == IdOf(type); t = t.BaseType)
			{
				a = (T)Attribute.GetCustomAttribute(t, typeof(T), false);
			}
			return a != null ? a.GetText() : fallback;
		}

		/// <summary>The id a member declares itself; for a type without one, the nearest base type's.</summary>
		internal static Guid IdOf(MemberInfo member)
		{
			Type type = member as Type;
			if (type == null) return OwnIdOf(member);
			for (Type t = type; t != null; t = t.BaseType)
			{
				Guid id = OwnIdOf(t);
				if (id != Guid.Empty) return id;
			}
			return Guid.Empty;
		}

		internal static Guid OwnIdOf(MemberInfo member)
		{
			DomainObjectIdAttribute a = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(member, typeof(DomainObjectIdAttribute), false);
			if (a != null) return a.Id;
			Type t = member as Type;
			if (t != null)
			{
				FieldInfo f = t.GetField("DomainClassId", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if (f != null) return (Guid)f.GetValue(null);
				// A class that declares no id of its own is the domain class its generated base
				// declares (the double-derived pattern: X over XBase).
				f = t.GetField("DomainClassId", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
				if (f != null && f.DeclaringType != typeof(ModelElement) && f.DeclaringType != typeof(ElementLink)) return (Guid)f.GetValue(null);
			}
			return Guid.Empty;
		}
	}

	public sealed class DomainModelInfo : DomainObjectInfo
	{
		internal readonly List<DomainClassInfo> ClassList = new List<DomainClassInfo>();
		internal DomainModelInfo(DomainModel model)
			: base(null, model.DomainModelId, model.GetType().Name)
		{
			this.ImplementationType = model.GetType();
			this.Instance = model;
		}
		public Type ImplementationType { get; private set; }
		internal DomainModel Instance { get; private set; }
		public ReadOnlyCollection<DomainClassInfo> DomainClasses { get { return this.ClassList.AsReadOnly(); } }
		public ReadOnlyCollection<DomainRelationshipInfo> DomainRelationships { get { return this.ClassList.OfType<DomainRelationshipInfo>().ToList().AsReadOnly(); } }
	}

	public class DomainClassInfo : DomainObjectInfo
	{
		internal readonly List<DomainClassInfo> Children = new List<DomainClassInfo>();
		internal readonly List<DomainPropertyInfo> Properties = new List<DomainPropertyInfo>();
		internal readonly List<DomainRoleInfo> RolesPlayed = new List<DomainRoleInfo>();

		internal DomainClassInfo(DomainModelInfo model, Type implementationClass, Guid id)
			: base(model, id, implementationClass.Name)
		{
			this.ImplementationClass = implementationClass;
		}

		public Type ImplementationClass { get; private set; }
		public DomainClassInfo BaseDomainClass { get; internal set; }
		public override string DisplayName { get { return ResourceText<DisplayNameResourceAttribute>(this.ImplementationClass, this.Name); } }
		public override string Description { get { return ResourceText<DescriptionResourceAttribute>(this.ImplementationClass, string.Empty); } }


		public ReadOnlyCollection<DomainClassInfo> AllDescendants
		{
			get
			{
				List<DomainClassInfo> all = new List<DomainClassInfo>();
				Stack<DomainClassInfo> todo = new Stack<DomainClassInfo>(this.Children.AsEnumerable().Reverse());
				while (todo.Count > 0)
				{
					DomainClassInfo c = todo.Pop();
					all.Add(c);
					for (int i = c.Children.Count - 1; i >= 0; i--) todo.Push(c.Children[i]);
				}
				return all.AsReadOnly();
			}
		}

		/// <summary>True for the class itself and for classes derived from it.</summary>
		public bool IsDerivedFrom(DomainClassInfo domainClass)
		{
			for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass)
			{
				if (c == domainClass) return true;
			}
			return false;
		}

		public bool IsDerivedFrom(Guid domainClassId)
		{
			for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass)
			{
				if (c.Id == domainClassId) return true;
			}
			return false;
		}


		public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
		{
			get
			{
				List<DomainClassInfo> chain = new List<DomainClassInfo>();
				for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass) chain.Insert(0, c);
				return chain.SelectMany(c => c.Properties).ToList().AsReadOnly();
			}
		}


		public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
		{
			get
			{
				List<DomainRoleInfo> all = new List<DomainRoleInfo>();
				for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass) all.AddRange(c.RolesPlayed);
				return all.AsReadOnly();
			}
		}

		public DomainPropertyInfo FindDomainProperty(string propertyName, bool includeBaseClasses)
		{
			for (DomainClassInfo c = this; c != null; c = includeBaseClasses ? c.BaseDomainClass : null)
			{
				DomainPropertyInfo p = c.Properties.FirstOrDefault(x => x.Name == propertyName);
				if (p != null) return p;
			}
			return null;
		}

		/// <summary>The property marked as the element's name, if any.</summary>
		public DomainPropertyInfo NameDomainProperty
		{
			get { return this.AllDomainProperties.FirstOrDefault(p => p.IsElementName); }
		}

		public static bool HasNameProperty(ModelElement element) { return element.GetDomainClass().NameDomainProperty != null; }

		/// <summary>Gives the element a name not used by the other elements its embedding parent holds in the same role.</summary>
		public static void SetUniqueName(ModelElement element)
		{
			DomainPropertyInfo p = element.GetDomainClass().NameDomainProperty;
			if (p == null) return;
			ElementLink embedding = FindEmbeddingElementLink(element);
			HashSet<string> used = new HashSet<string>();
			if (embedding != null)
			{
				DomainRoleInfo parentRole = embedding.GetDomainRelationship().Roles[0];
				foreach (ModelElement sibling in DomainRoleInfo.GetLinkedElements(embedding.Players[0], parentRole.Id))
				{
					if (sibling != element && sibling.GetDomainClass().NameDomainProperty != null) used.Add(sibling.GetDomainClass().NameDomainProperty.GetValue(sibling) as string);
				}
			}
			string current = p.GetValue(element) as string;
			if (!string.IsNullOrEmpty(current) && !used.Contains(current)) return;
			string stem = element.GetDomainClass().Name;
			int i = 1;
			while (used.Contains(stem + i)) i++;
			p.SetValue(element, stem + i);
		}

		/// <summary>The element that embeds <paramref name="element"/>, if any.</summary>
		public static ModelElement FindEmbeddingElement(ModelElement element)
		{
			ElementLink link = FindEmbeddingElementLink(element);
			return link != null ? link.Players[0] : null;
		}

		public static ElementLink FindEmbeddingElementLink(ModelElement element)
		{
			if (element == null) return null;
			foreach (ElementLink link in element.PlayedLinks)
			{
				DomainRelationshipInfo rel = link.GetDomainRelationship();
				if (rel.IsEmbedding && link.Players[1] == element && !link.IsDeleting) return link;
			}
			return null;
		}

		/// <summary>Reads the element's name property, or null where the class has none.</summary>
		public static string GetName(ModelElement element)
		{
			DomainPropertyInfo p = element.GetDomainClass().NameDomainProperty;
			return p != null ? p.GetValue(element) as string : null;
		}

		public static bool TryGetName(ModelElement element, out string name)
		{
			DomainPropertyInfo p = element.GetDomainClass().NameDomainProperty;
			name = p != null ? p.GetValue(element) as string : null;
			return p != null;
		}

	}

	public sealed class DomainRelationshipInfo : DomainClassInfo
	{
		internal readonly DomainRoleInfo[] Roles = new DomainRoleInfo[2];

		internal DomainRelationshipInfo(DomainModelInfo model, Type implementationClass, Guid id, bool isEmbedding, bool allowsDuplicates)
			: base(model, implementationClass, id)
		{
			this.IsEmbedding = isEmbedding;
			this.AllowsDuplicates = allowsDuplicates;
		}

		public bool IsEmbedding { get; private set; }
		public bool AllowsDuplicates { get; private set; }
		public ReadOnlyCollection<DomainRoleInfo> DomainRoles { get { return new ReadOnlyCollection<DomainRoleInfo>(this.Roles.Where(r => r != null).ToList()); } }

		/// <summary>The role of this relationship that is, or derives from, the role with the given id.</summary>
		internal DomainRoleInfo RoleFor(Guid roleId)
		{
			foreach (DomainRoleInfo r in this.Roles)
			{
				for (DomainRoleInfo x = r; x != null; x = x.BaseDomainRole)
				{
					if (x.Id == roleId) return r;
				}
			}
			throw new ArgumentException("The role " + roleId + " is not a role of " + this.Name + ".", "roleId");
		}
	}

	public sealed class DomainPropertyInfo : DomainObjectInfo
	{
		internal DomainPropertyInfo(DomainClassInfo domainClass, string name, Guid id, DomainPropertyValueHandler handler, PropertyInfo clrProperty)
			: base(domainClass.DomainModel, id, name)
		{
			this.DomainClass = domainClass;
			this.PropertyValueHandler = handler;
			this.PropertyInfo = clrProperty;
			DomainPropertyAttribute a = clrProperty != null ? (DomainPropertyAttribute)Attribute.GetCustomAttribute(clrProperty, typeof(DomainPropertyAttribute)) : null;
			this.Kind = a != null ? a.Kind : IsCalculated(handler) ? DomainPropertyKind.Calculated : DomainPropertyKind.Normal;
			this.IsElementName = clrProperty != null && Attribute.IsDefined(clrProperty, typeof(ElementNameAttribute));
		}

		/// <summary>A property without a kind attribute is calculated when its handler is a calculated one.</summary>
		private static bool IsCalculated(DomainPropertyValueHandler handler)
		{
			for (Type t = handler != null ? handler.GetType() : null; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(CalculatedPropertyValueHandler<,>)) return true;
			}
			return false;
		}

		public DomainClassInfo DomainClass { get; private set; }
		public DomainPropertyValueHandler PropertyValueHandler { get; private set; }
		public PropertyInfo PropertyInfo { get; private set; }
		public Type PropertyType { get { return this.PropertyValueHandler.ValueType; } }
		public DomainPropertyKind Kind { get; private set; }
		public bool IsElementName { get; private set; }
		public override string DisplayName { get { return ResourceText<DisplayNameResourceAttribute>(this.PropertyInfo, this.Name); } }
		public override string Description { get { return ResourceText<DescriptionResourceAttribute>(this.PropertyInfo, string.Empty); } }
		public string Category { get { return ResourceText<CategoryResourceAttribute>(this.PropertyInfo, string.Empty); } }

		public bool IsBrowsable
		{
			get
			{
				BrowsableAttribute a = this.PropertyInfo != null ? (BrowsableAttribute)Attribute.GetCustomAttribute(this.PropertyInfo, typeof(BrowsableAttribute)) : null;
				return a == null || a.Browsable;
			}
		}

		public object DefaultValue
		{
			get
			{
				DefaultValueAttribute a = this.PropertyInfo != null ? (DefaultValueAttribute)Attribute.GetCustomAttribute(this.PropertyInfo, typeof(DefaultValueAttribute)) : null;
				if (a != null) return a.Value;
				return this.PropertyType.IsValueType ? Activator.CreateInstance(this.PropertyType) : null;
			}
		}

		public object GetValue(ModelElement element) { return this.PropertyValueHandler.GetValueAsObject(element); }

		/// <summary>Tells rules and event handlers that the (calculated or custom stored) value of the property changed.</summary>
		public void NotifyValueChange(ModelElement element)
		{
			object value = this.GetValue(element);
			element.Store.TransactionManager.RecordNotify(element, this, value);
		}
		public void SetValue(ModelElement element, object value) { this.PropertyValueHandler.SetValueAsObject(element, value); }
	}

	/// <summary>Reads the domain model metadata and answers lookups by id or type.</summary>
	public sealed class DomainDataDirectory
	{
		private readonly Store store;
		private readonly Dictionary<Guid, DomainModelInfo> models = new Dictionary<Guid, DomainModelInfo>();
		private readonly Dictionary<Guid, DomainClassInfo> classes = new Dictionary<Guid, DomainClassInfo>();
		private readonly Dictionary<Type, DomainClassInfo> classesByType = new Dictionary<Type, DomainClassInfo>();
		private readonly Dictionary<Guid, DomainPropertyInfo> properties = new Dictionary<Guid, DomainPropertyInfo>();
		private readonly Dictionary<Guid, DomainRoleInfo> roles = new Dictionary<Guid, DomainRoleInfo>();

		internal DomainDataDirectory(Store store) { this.store = store; }

		public ReadOnlyCollection<DomainModelInfo> DomainModels { get { return this.models.Values.ToList().AsReadOnly(); } }
		public ReadOnlyCollection<DomainClassInfo> DomainClasses { get { return this.classes.Values.ToList().AsReadOnly(); } }
		public ReadOnlyCollection<DomainRelationshipInfo> DomainRelationships { get { return this.classes.Values.OfType<DomainRelationshipInfo>().ToList().AsReadOnly(); } }
		public ReadOnlyCollection<DomainRoleInfo> DomainRoles { get { return this.roles.Values.ToList().AsReadOnly(); } }

		internal void Load(List<DomainModel> added)
		{
			List<DomainModelInfo> infos = new List<DomainModelInfo>();
			foreach (DomainModel m in added)
			{
				DomainModelInfo info = new DomainModelInfo(m);
				this.models[info.Id] = info;
				infos.Add(info);
				foreach (Type t in m.GeneratedTypes())
				{
					if (!typeof(ModelElement).IsAssignableFrom(t) || this.classesByType.ContainsKey(t)) continue;
					Guid id = IdOf(t);
					DomainClassInfo c;
					if (typeof(ElementLink).IsAssignableFrom(t) && t != typeof(ElementLink))
					{
						DomainRelationshipAttribute ra = (DomainRelationshipAttribute)Attribute.GetCustomAttribute(t, typeof(DomainRelationshipAttribute), false);
						c = new DomainRelationshipInfo(info, t, id, ra != null && ra.IsEmbedding, ra != null && ra.AllowsDuplicates);
					}
					else
					{
						c = new DomainClassInfo(info, t, id);
					}
					this.classes[id] = c;
					this.classesByType[t] = c;
					info.ClassList.Add(c);
					// a class generated as "XBase" (the id's holder) and "X" (the listed type) is one domain class
					for (Type b = t.BaseType; b != null && b != typeof(object) && OwnIdOf(t) == Guid.Empty; b = b.BaseType)
					{
						if (!this.classesByType.ContainsKey(b)) this.classesByType[b] = c;
						if (OwnIdOf(b) != Guid.Empty) break;
					}
				}
			}
			// base classes, in declaration order of the model lists
			foreach (DomainModelInfo info in infos)
			{
				foreach (DomainClassInfo c in info.ClassList)
				{
					for (Type b = c.ImplementationClass.BaseType; b != null; b = b.BaseType)
					{
						DomainClassInfo bc;
						if (this.classesByType.TryGetValue(b, out bc) && bc != c)
						{
							c.BaseDomainClass = bc;
							bc.Children.Add(c);
							break;
						}
					}
				}
			}
			foreach (DomainModelInfo info in infos)
			{
				foreach (DomainMemberInfo p in info.Instance.GeneratedProperties())
				{
					DomainClassInfo c = this.GetDomainClass(p.ImplementationClass);
					DomainPropertyValueHandler handler = CreateHandler(p.PropertyHandlerType);
					PropertyInfo clr = FindProperty(p.ImplementationClass, p.PropertyName);
					DomainPropertyInfo pi = new DomainPropertyInfo(c, p.PropertyName, p.DomainPropertyId, handler, clr);
					c.Properties.Add(pi);
					this.properties[pi.Id] = pi;
				}
				foreach (DomainRolePlayerInfo r in info.Instance.GeneratedRoles())
				{
					DomainRelationshipInfo rel = (DomainRelationshipInfo)this.GetDomainClass(r.ImplementationClass);
					PropertyInfo clr = FindProperty(r.ImplementationClass, r.PropertyName);
					DomainRoleAttribute ra = clr != null ? (DomainRoleAttribute)Attribute.GetCustomAttribute(clr, typeof(DomainRoleAttribute), true) : null;
					if (ra == null) throw new InvalidOperationException("The role property " + r.PropertyName + " of " + rel.Name + " carries no DomainRole attribute.");
					DomainRoleInfo role = new DomainRoleInfo(rel, r.PropertyName, r.DomainRoleId, ra, clr.PropertyType, clr);
					rel.Roles[ra.Order == DomainRoleOrder.Source ? 0 : 1] = role;
					this.roles[role.Id] = role;
				}
			}
			foreach (DomainModelInfo info in infos)
			{
				foreach (DomainRelationshipInfo rel in info.ClassList.OfType<DomainRelationshipInfo>())
				{
					DomainRelationshipInfo baseRel = rel.BaseDomainClass as DomainRelationshipInfo;
					for (int i = 0; i < 2; i++)
					{
						DomainRoleInfo role = rel.Roles[i];
						if (role == null) continue;
						role.RolePlayer = this.GetDomainClass(role.PlayerType);
						role.RolePlayer.RolesPlayed.Add(role);
						if (baseRel != null && baseRel.Roles[i] != null && baseRel.Roles[i] != role) role.BaseDomainRole = baseRel.Roles[i];
					}
				}
			}
		}

		/// <summary>The property a handler serves; one no domain model lists is registered on first use under the element's class.</summary>
		internal DomainPropertyInfo PropertyFor(DomainPropertyValueHandler handler, ModelElement element)
		{
			DomainPropertyInfo p = this.FindDomainProperty(handler.DomainPropertyId);
			if (p != null) return p;
			DomainClassInfo c = element.GetDomainClass();
			string name = handler.GetType().Name;
			if (name.EndsWith("PropertyHandler", StringComparison.Ordinal)) name = name.Substring(0, name.Length - "PropertyHandler".Length);
			p = new DomainPropertyInfo(c, name, handler.DomainPropertyId, handler, FindProperty(c.ImplementationClass, name));
			c.Properties.Add(p);
			this.properties[p.Id] = p;
			return p;
		}

		/// <summary>The property as declared nearest to <paramref name="type"/> in its base chain.</summary>
		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null) return p;
			}
			return null;
		}

		private static DomainPropertyValueHandler CreateHandler(Type handlerType)
		{
			FieldInfo f = handlerType.GetField("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (f != null && typeof(DomainPropertyValueHandler).IsAssignableFrom(f.FieldType)) return (DomainPropertyValueHandler)f.GetValue(null);
			return (DomainPropertyValueHandler)Activator.CreateInstance(handlerType, true);
		}

		private static Guid IdOf(Type t) { return DomainObjectInfo.IdOf(t); }
		private static Guid OwnIdOf(Type t) { return DomainObjectInfo.OwnIdOf(t); }

		public DomainModelInfo GetDomainModel(Guid id)
		{
			DomainModelInfo m = this.FindDomainModel(id);
			if (m == null) throw new DomainDataNotFoundException(id);
			return m;
		}

		public DomainModelInfo FindDomainModel(Guid id)
		{
			DomainModelInfo m;
			return this.models.TryGetValue(id, out m) ? m : null;
		}

		public DomainClassInfo FindDomainClass(Guid id)
		{
			DomainClassInfo c;
			return this.classes.TryGetValue(id, out c) ? c : null;
		}

		/// <summary>The class info of a type, or of its nearest registered base type.</summary>
		public DomainClassInfo FindDomainClass(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				DomainClassInfo c;
				if (this.classesByType.TryGetValue(t, out c)) return c;
			}
			return null;
		}

		public DomainClassInfo FindDomainClass(string name)
		{
			return this.classes.Values.FirstOrDefault(c => c.Name == name || c.ImplementationClass.FullName == name);
		}

		public DomainClassInfo GetDomainClass(Guid id)
		{
			DomainClassInfo c = this.FindDomainClass(id);
			if (c == null) throw new DomainDataNotFoundException(id);
			return c;
		}

		public DomainClassInfo GetDomainClass(Type type)
		{
			DomainClassInfo c = this.FindDomainClass(type);
			if (c == null) throw new DomainDataNotFoundException(type.FullName);
			return c;
		}

		public DomainRelationshipInfo FindDomainRelationship(Guid id) { return this.FindDomainClass(id) as DomainRelationshipInfo; }

		public DomainRelationshipInfo GetDomainRelationship(Guid id)
		{
			DomainRelationshipInfo r = this.FindDomainRelationship(id);
			if (r == null) throw new DomainDataNotFoundException(id);
			return r;
		}

		public DomainPropertyInfo FindDomainProperty(Guid id)
		{
			DomainPropertyInfo p;
			return this.properties.TryGetValue(id, out p) ? p : null;
		}

		public DomainPropertyInfo GetDomainProperty(Guid id)
		{
			DomainPropertyInfo p = this.FindDomainProperty(id);
			if (p == null) throw new DomainDataNotFoundException(id);
			return p;
		}

		public DomainRoleInfo FindDomainRole(Guid id)
		{
			DomainRoleInfo r;
			return this.roles.TryGetValue(id, out r) ? r : null;
		}

		public DomainRoleInfo GetDomainRole(Guid id)
		{
			DomainRoleInfo r = this.FindDomainRole(id);
			if (r == null) throw new DomainDataNotFoundException(id);
			return r;
		}
	}

	public class DomainDataNotFoundException : Exception
	{
		public DomainDataNotFoundException(Guid id) : base("No domain data with id " + id + " is loaded.") { }
		public DomainDataNotFoundException(string name) : base("No domain data named " + name + " is loaded.") { }
	}
}
