// Stand-in for the DSL Tools modeling framework (not served by any registry): the
// Microsoft.VisualStudio.Modeling.Design attributes that name resources.
using System;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling.Design
{
	public abstract class ResourceAttributeBase : Attribute
	{
		protected ResourceAttributeBase(string resourceId, Type resourceAssemblyType, string resourceBaseName)
		{
			this.ResourceId = resourceId;
			this.ResourceAssemblyType = resourceAssemblyType;
			this.ResourceBaseName = resourceBaseName;
		}
		public string ResourceId { get; private set; }
		public Type ResourceAssemblyType { get; private set; }
		public string ResourceBaseName { get; private set; }

		/// <summary>The text the resources of <see cref="ResourceAssemblyType"/>'s assembly hold under the id.</summary>
		public string GetText()
		{
			return new ResourceManager(this.ResourceBaseName, this.ResourceAssemblyType.Assembly).GetString(this.ResourceId);
		}
	}

	/// <summary>
	/// Unlike the modeling framework's, this attribute is no DisplayNameAttribute, so
	/// component-model lookups such as property grids do not read it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class DisplayNameResourceAttribute : ResourceAttributeBase
	{
		public DisplayNameResourceAttribute(string resourceId, Type resourceAssemblyType, string resourceBaseName) : base(resourceId, resourceAssemblyType, resourceBaseName) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class DescriptionResourceAttribute : ResourceAttributeBase
	{
		public DescriptionResourceAttribute(string resourceId, Type resourceAssemblyType, string resourceBaseName) : base(resourceId, resourceAssemblyType, resourceBaseName) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class CategoryResourceAttribute : ResourceAttributeBase
	{
		public CategoryResourceAttribute(string resourceId, Type resourceAssemblyType, string resourceBaseName) : base(resourceId, resourceAssemblyType, resourceBaseName) { }
	}
}
