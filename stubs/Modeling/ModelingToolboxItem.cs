// Stand-in for the DSL Tools modeling framework (not served by any registry): a toolbox item
// that carries the element group prototype it creates.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace Microsoft.VisualStudio.Modeling.Design
{
	[Serializable]
	public class ModelingToolboxItem : ToolboxItem
	{
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName,
			string contextSensitiveHelpKeyword, string description, ElementGroupPrototype prototype, ICollection filters)
			: base()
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
			this.Filter = filters;
		}

		/// <summary>An item read back from the toolbox's store: the toolbox item's own values.</summary>
		public ModelingToolboxItem(SerializationInfo info, StreamingContext context)
		{
			this.Deserialize(info, context);
		}

		public string Id { get; private set; }
		public int Position { get; private set; }
		public string TabNameId { get; private set; }
		public string TabName { get; private set; }
		public string ContextSensitiveHelpKeyword { get; private set; }
		public ElementGroupPrototype Prototype { get; private set; }
	}
}
