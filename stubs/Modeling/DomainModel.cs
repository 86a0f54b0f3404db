// Stand-in for the DSL Tools modeling framework (not served by any registry): domain models and
// the metadata entries their generated code hands to the store.
using System;
using System.Collections.Generic;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>A property entry of a generated domain model: class, name, id and value handler type.</summary>
	public sealed class DomainMemberInfo
	{
		public DomainMemberInfo(Type implementationClass, string propertyName, Guid domainPropertyId, Type propertyHandlerType)
		{
			this.ImplementationClass = implementationClass;
			this.PropertyName = propertyName;
			this.DomainPropertyId = domainPropertyId;
			this.PropertyHandlerType = propertyHandlerType;
		}
		public Type ImplementationClass { get; private set; }
		public string PropertyName { get; private set; }
		public Guid DomainPropertyId { get; private set; }
		public Type PropertyHandlerType { get; private set; }
	}

	/// <summary>A role entry of a generated domain model: relationship, role property name and role id.</summary>
	public sealed class DomainRolePlayerInfo
	{
		public DomainRolePlayerInfo(Type implementationClass, string propertyName, Guid domainRoleId)
		{
			this.ImplementationClass = implementationClass;
			this.PropertyName = propertyName;
			this.DomainRoleId = domainRoleId;
		}
		public Type ImplementationClass { get; private set; }
		public string PropertyName { get; private set; }
		public Guid DomainRoleId { get; private set; }
	}

	public enum ClosureType { CopyClosure = 0, DeleteClosure = 1 }

	/// <summary>Base of every domain model; the store asks it for its types, properties and roles.</summary>
	public abstract class DomainModel
	{
		private readonly Guid domainModelId;
		private readonly Store modelStore;

		protected DomainModel(Store store, Guid id)
		{
			this.modelStore = store;
			this.domainModelId = id;
		}

		public Guid DomainModelId { get { return this.domainModelId; } }
		public Store Store { get { return this.modelStore; } }
		public DomainModelInfo DomainModelInfo { get { return this.modelStore.DomainDataDirectory.GetDomainModel(this.domainModelId); } }

		protected virtual Type[] GetGeneratedDomainModelTypes() { return Type.EmptyTypes; }
		protected virtual Type[] GetCustomDomainModelTypes() { return Type.EmptyTypes; }
		protected virtual DomainMemberInfo[] GetGeneratedDomainProperties() { return new DomainMemberInfo[0]; }
		protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles() { return new DomainRolePlayerInfo[0]; }

		internal Type[] GeneratedTypes() { return this.GetGeneratedDomainModelTypes() ?? Type.EmptyTypes; }
		internal Type[] CustomTypes() { return this.GetCustomDomainModelTypes() ?? Type.EmptyTypes; }
		internal DomainMemberInfo[] GeneratedProperties() { return this.GetGeneratedDomainProperties() ?? new DomainMemberInfo[0]; }
		internal DomainRolePlayerInfo[] GeneratedRoles() { return this.GetGeneratedDomainRoles() ?? new DomainRolePlayerInfo[0]; }

		public virtual ResourceManager ResourceManager { get { return null; } }

		/// <summary>Creates an element of the given type through its (Partition, PropertyAssignment[]) constructor.</summary>
		public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			return (ModelElement)Activator.CreateInstance(elementType, new object[] { partition, propertyAssignments });
		}

		/// <summary>Creates a link of the given type through its (Partition, RoleAssignment[], PropertyAssignment[]) constructor.</summary>
		public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			return (ElementLink)Activator.CreateInstance(elementLinkType, new object[] { partition, roleAssignments, propertyAssignments });
		}

		public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			switch (type)
			{
				case ClosureType.CopyClosure: return new CoreCopyClosure();
				case ClosureType.DeleteClosure: return new CoreDeleteClosure();
				default: throw new ArgumentException("type");
			}
		}
	}

	/// <summary>The framework's own domain model: ModelElement and ElementLink.</summary>
	[DomainObjectId("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0001")]
	public sealed class CoreDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("6c5e3e2f-9e3c-4a0f-9d6d-1f1e8e0c0001");
		public CoreDomainModel(Store store) : base(store, DomainModelId) { }
		protected override Type[] GetGeneratedDomainModelTypes() { return new Type[] { typeof(ModelElement), typeof(ElementLink) }; }
	}
}
