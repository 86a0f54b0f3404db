// Stand-in for the DSL Tools modeling framework (not served by any registry): a toolbox item
// that creates model elements from its prototype.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.VisualStudio.Modeling.Design
{
	public class ModelingToolboxItem
	{
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName, string contextSensitiveHelpKeyword, string description, ElementGroupPrototype prototype, ICollection<ToolboxItemFilterAttribute> filter)
		{
			this.Id = id;
			this.Position = position;
			this.DisplayName = displayName;
			this.Bitmap = bitmap;
			this.TabNameId = tabNameId;
			this.TabName = tabName;
			this.ContextSensitiveHelpKeyword = contextSensitiveHelpKeyword;
			this.Description = description;
			this.Prototype = prototype;
			this.Filter = filter;
		}

		public string Id { get; private set; }
		public int Position { get; private set; }
		public string DisplayName { get; private set; }
		public Bitmap Bitmap { get; private set; }
		public string TabNameId { get; private set; }
		public string TabName { get; private set; }
		public string ContextSensitiveHelpKeyword { get; private set; }
		public string Description { get; private set; }
		public ElementGroupPrototype Prototype { get; private set; }
		public ICollection<ToolboxItemFilterAttribute> Filter { get; private set; }
	}
}
