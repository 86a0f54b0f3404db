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

		/// <summary>The resource text, or the last part of the id where the resources have no entry.</summary>
		public string GetText()
		{
			try
			{
				if (this.ResourceAssemblyType != null && this.ResourceBaseName != null)
				{
					string s = new ResourceManager(this.ResourceBaseName, this.ResourceAssemblyType.Assembly).GetString(this.ResourceId);
					if (s != null) return s;
				}
			}
			catch (MissingManifestResourceException) { }
			string id = this.ResourceId ?? string.Empty;
			int dot = id.LastIndexOf('.');
			string head = dot > 0 ? id.Substring(0, dot) : id;
			int sep = Math.Max(head.LastIndexOf('.'), head.LastIndexOf('/'));
			return sep >= 0 ? head.Substring(sep + 1) : head;
		}
	}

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
