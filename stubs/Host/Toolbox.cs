// Stand-in for Visual Studio's toolbox service (IToolboxService) that packages fill with their
// items: it keeps the items added under each tab and hands them out; nothing is shown. Written from
// the callers (the modeling package's toolbox set-up, the user function block items); the members
// they do not call are not part of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

namespace Host
{
    public class Toolbox : IToolboxService
    {
        private readonly List<KeyValuePair<string, ToolboxItem>> items = new List<KeyValuePair<string, ToolboxItem>>();

        public void AddToolboxItem(ToolboxItem toolboxItem, string category) { items.Add(new KeyValuePair<string, ToolboxItem>(category ?? string.Empty, toolboxItem)); }
        public void AddToolboxItem(ToolboxItem toolboxItem) { AddToolboxItem(toolboxItem, SelectedCategory); }
        public ToolboxItemCollection GetToolboxItems() { return new ToolboxItemCollection(items.Select(i => i.Value).ToArray()); }
        public ToolboxItemCollection GetToolboxItems(string category) { return new ToolboxItemCollection(items.Where(i => i.Key == category).Select(i => i.Value).ToArray()); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem) { items.RemoveAll(i => i.Value == toolboxItem); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) { items.RemoveAll(i => i.Value == toolboxItem && i.Key == category); }
        public CategoryNameCollection CategoryNames { get { return new CategoryNameCollection(items.Select(i => i.Key).Distinct().ToArray()); } }
        public string SelectedCategory { get; set; }

        /// <summary>
        /// Every member from here on throws NotSupportedException, except Refresh, whose body is
        /// empty, so it refreshes nothing. Visual Studio's toolbox service carries these members
        /// out instead.
        /// </summary>
        private static Exception NotPartOfTheHost() { return new NotSupportedException("not part of the host's toolbox"); }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format) { throw NotPartOfTheHost(); }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { throw NotPartOfTheHost(); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { throw NotPartOfTheHost(); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { throw NotPartOfTheHost(); }
        public ToolboxItem DeserializeToolboxItem(object serializedObject) { throw NotPartOfTheHost(); }
        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) { throw NotPartOfTheHost(); }
        public ToolboxItem GetSelectedToolboxItem() { throw NotPartOfTheHost(); }
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) { throw NotPartOfTheHost(); }
        public ToolboxItemCollection GetToolboxItems(IDesignerHost host) { throw NotPartOfTheHost(); }
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) { throw NotPartOfTheHost(); }
        public bool IsSupported(object serializedObject, IDesignerHost host) { throw NotPartOfTheHost(); }
        public bool IsSupported(object serializedObject, ICollection filterAttributes) { throw NotPartOfTheHost(); }
        public bool IsToolboxItem(object serializedObject) { throw NotPartOfTheHost(); }
        public bool IsToolboxItem(object serializedObject, IDesignerHost host) { throw NotPartOfTheHost(); }
        public void Refresh() { }
        public void RemoveCreator(string format) { throw NotPartOfTheHost(); }
        public void RemoveCreator(string format, IDesignerHost host) { throw NotPartOfTheHost(); }
        public void SelectedToolboxItemUsed() { throw NotPartOfTheHost(); }
        public object SerializeToolboxItem(ToolboxItem toolboxItem) { throw NotPartOfTheHost(); }
        public bool SetCursor() { throw NotPartOfTheHost(); }
        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) { throw NotPartOfTheHost(); }
    }
}
