// Stand-in for the DSL Tools modeling framework (not served by any registry): the metadata
// attributes and enums the generated domain model code carries.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class DomainObjectIdAttribute : Attribute
	{
		public DomainObjectIdAttribute(string id) { this.Id = new Guid(id); }
		public Guid Id { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DomainModelOwnerAttribute : Attribute
	{
		public DomainModelOwnerAttribute(Type domainModelType) { this.DomainModelType = domainModelType; }
		public Type DomainModelType { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class DependsOnDomainModelAttribute : Attribute
	{
		public DependsOnDomainModelAttribute(Type extendedDomainModelType) { this.ExtendedDomainModelType = extendedDomainModelType; }
		public Type ExtendedDomainModelType { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DomainRelationshipAttribute : Attribute
	{
		public bool IsEmbedding { get; set; }
		public bool AllowsDuplicates { get; set; }
	}

	public enum DomainRoleOrder { Source = 0, Target = 1 }

	public enum Multiplicity { ZeroMany = 0, ZeroOne = 1, One = 2, OneMany = 3 }

	public enum PropagatesCopyOption { DoNotPropagateCopy = 0, PropagatesCopyToLinkOnly = 1, PropagatesCopyToLinkAndOppositeRolePlayer = 2, PropagateCopyToLinkAndOppositeRolePlayer = 2 }

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class DomainRoleAttribute : Attribute
	{
		public DomainRoleAttribute(DomainRoleOrder order) { this.Order = order; }
		public DomainRoleOrder Order { get; private set; }
		public string PropertyName { get; set; }
		public string PropertyDisplayNameKey { get; set; }
		public bool PropagatesDelete { get; set; }
		public PropagatesCopyOption PropagatesCopy { get; set; }
		public Multiplicity Multiplicity { get; set; }
	}

	public enum DomainPropertyKind { Normal = 0, Calculated = 1, CustomStorage = 2 }

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class DomainPropertyAttribute : Attribute
	{
		public DomainPropertyKind Kind { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class ElementNameAttribute : Attribute
	{
	}
}
