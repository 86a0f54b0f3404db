// Stand-in for the automation host's system manager: implements part 002's ITcSysManager
// interfaces over an in-memory tree (I/O devices with terminals and their variables, tasks, the
// nested safety projects), with lookups by path and by id, variable links, queries, module
// selection and a small data-type system holding the host's base types. The target's AMS net id is a setting
// (HOST_TARGET_NETID, default: this machine's local route "127.0.0.1.1.1").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;

namespace Host
{
    public partial class SystemManager : ITcSysManager14
    {
        private uint lastId;
        private readonly List<TreeItem> roots = new List<TreeItem>();
        private readonly TypeSystem typeSystem = new TypeSystem();

        public SystemManager()
        {
            TargetNetId = Environment.GetEnvironmentVariable("HOST_TARGET_NETID") ?? "127.0.0.1.1.1";
            AddRoot("TIRC", "SYSTEM", TREEITEMTYPES.TREEITEMTYPE_UNKNOWN);
            AddRoot("TIRT", "Tasks", TREEITEMTYPES.TREEITEMTYPE_ADDTASKS);
            AddRoot("TIPC", "PLC", TREEITEMTYPES.TREEITEMTYPE_PLCPROJECTDEF);
            AddRoot("TINC", "MOTION", TREEITEMTYPES.TREEITEMTYPE_NCDEF);
            AddRoot("TISC", "SAFETY", TREEITEMTYPES.TREEITEMTYPE_PROJECTDEF);
            AddRoot("TICC", "C++", TREEITEMTYPES.TREEITEMTYPE_CPP_PROJECTDEF);
            AddRoot("TIAC", "ANALYTICS", TREEITEMTYPES.TREEITEMTYPE_UNKNOWN);
            AddRoot("TIID", "I/O Devices", TREEITEMTYPES.TREEITEMTYPE_DEVICEGRP);
        }

        /// <summary>The AMS net id of the target system (setting HOST_TARGET_NETID).</summary>
        public string TargetNetId { get; set; }

        public IList<TreeItem> Roots { get { return roots; } }

        private void AddRoot(string shortName, string name, TREEITEMTYPES type)
        {
            roots.Add(new TreeItem(this, null, name, type) { ShortName = shortName });
        }

        internal uint NextId() { return ++lastId; }

        /// <summary>Removes the links of an item that is being deleted.</summary>
        internal void Forget(ITcSmTreeItem item)
        {
            foreach (TreeItem own in All().OfType<TreeItem>())
                own.RemoveLink(item as TreeItem);
        }

        /// <summary>Every item of the host's tree, depth first (not the items of nested projects).</summary>
        public IEnumerable<ITcSmTreeItem> All()
        {
            var stack = new Stack<ITcSmTreeItem>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                ITcSmTreeItem item = stack.Pop();
                yield return item;
                foreach (ITcSmTreeItem child in ((item as TreeItem)?.ChildrenAndVariables() ?? item.OfType<ITcSmTreeItem>()).Reverse())
                    stack.Push(child);
            }
        }

        public ITcSmTreeItem LookupTreeItem(string bstrItemName)
        {
            string[] segments = bstrItemName.Split(new[] { '^' }, 2);
            TreeItem root = roots.FirstOrDefault(r => r.ShortName == segments[0] || r.Name == segments[0]);
            if (root == null)
                throw new ArgumentException(string.Format("Tree item '{0}' not found", bstrItemName));
            return segments.Length == 1 ? root : root.LookupChild(segments[1]);
        }

        /// <summary>
        /// The item of the given id; ItemType 0 takes any type, and so does TREEITEMTYPE_HIERARCHYNODE
        /// (the id is then a hierarchy item id, which here is the tree item id).
        /// </summary>
        public ITcSmTreeItem LookupTreeItemById(int ItemType, int itemId)
        {
            bool anyType = ItemType == 0 || ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_HIERARCHYNODE;
            ITcSmTreeItem item = All().FirstOrDefault(i => IdOf(i) == (uint)itemId && (anyType || i.ItemType == ItemType));
            if (item == null)
                throw new ArgumentException(string.Format("No tree item with id {0}", itemId));
            return item;
        }

        private static uint IdOf(ITcSmTreeItem item)
        {
            return item is ITcSmTreeItem4 four ? four.TreeItemId : 0;
        }

        public void LinkVariables(string bstrV1, string bstrV2, int offs1 = 0, int offs2 = 0, int size = 0)
        {
            var v1 = LookupTreeItem(bstrV1) as TreeItem;
            var v2 = LookupTreeItem(bstrV2) as TreeItem;
            if (v1 == null || v2 == null || v1.ItemType != (int)TREEITEMTYPES.TREEITEMTYPE_VAR || v2.ItemType != (int)TREEITEMTYPES.TREEITEMTYPE_VAR)
                throw new ArgumentException(string.Format("Cannot link '{0}' with '{1}': both must be variables", bstrV1, bstrV2));
            v1.AddLink(v2, offs1, offs2, size);
            v2.AddLink(v1, offs2, offs1, size);
        }

        public void UnlinkVariables(string bstrV1, string bstrV2 = "")
        {
            var v1 = (TreeItem)LookupTreeItem(bstrV1);
            var v2 = string.IsNullOrEmpty(bstrV2) ? null : (TreeItem)LookupTreeItem(bstrV2);
            for (int i = v1.LinkCount - 1; i >= 0; i--)
            {
                var partner = (TreeItem)v1.GetLinkedVariable(i);
                if (v2 == null || partner == v2)
                    partner.RemoveLink(v1);
            }
            v1.RemoveLink(v2);
        }

        public ITcSmEnumTreeItem QueryTreeItems(string bstrQuery)
        {
            return new EnumTreeItem(All().Where(i => i.ItemSubTypeName == bstrQuery || (i is TreeItem own && own.Categories.Contains(bstrQuery))));
        }

        /// <summary>
        /// The host asks the user to pick a module; here nobody is asked: the item of objectId when it
        /// is of the sub type, else the first box of the sub type, else null (the user cancelled).
        /// </summary>
        public ITcSmTreeItem SelectECatModuleByIdent(uint subType, string title, uint objectId)
        {
            return Select(i => i.ItemSubType == (int)subType, objectId);
        }

        public ITcSmTreeItem SelectSafetyModuleByIdent(uint deviceType, uint productCode, uint subType, string title, uint objectId)
        {
            return Select(i => i.ItemSubType == (int)subType || ProductCodeOf(i) == productCode, objectId);
        }

        private ITcSmTreeItem Select(Func<ITcSmTreeItem, bool> match, uint objectId)
        {
            var boxes = All().Where(i => i.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX && match(i)).ToList();
            return boxes.FirstOrDefault(b => IdOf(b) == objectId) ?? boxes.FirstOrDefault();
        }

        private static uint ProductCodeOf(ITcSmTreeItem item)
        {
            var doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml(false));
            XmlNode code = doc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode");
            uint value;
            return code != null && uint.TryParse(code.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.HexNumber, null, out value) ? value : 0;
        }

        public string GetTargetNetId() { return TargetNetId; }

        public ITcTypeSystem GetTypeSystem() { return typeSystem; }
    }

    /// <summary>The host's data types: created from their XML (DataType/Name with a GUID attribute).</summary>
    public partial class TypeSystem : ITcTypeSystem
    {
        private readonly List<TypeInstance> types = new List<TypeInstance>();

        /// <summary>
        /// The host's base data types the safety project asks for by GUID (the data type and
        /// lookup table files' principal types), with their bit sizes.
        /// </summary>
        public TypeSystem()
        {
            foreach (var type in new[] { Tuple.Create("10", "BOOL", 8), Tuple.Create("02", "USINT", 8), Tuple.Create("03", "SINT", 8),
                Tuple.Create("05", "UINT", 16), Tuple.Create("06", "INT", 16), Tuple.Create("08", "UDINT", 32), Tuple.Create("09", "DINT", 32), Tuple.Create("0d", "REAL", 32) })
                CreateType(string.Format("<DataType><Name GUID=\"{{18071995-0000-0000-0000-0000000000{0}}}\">{1}</Name><BitSize>{2}</BitSize></DataType>", type.Item1, type.Item2, type.Item3));
        }

        public int TypeCount { get { return types.Count; } }
        public ITcTypeInstance this[int n] { get { return types[n - 1]; } }
        public IEnumerator GetEnumerator() { return types.GetEnumerator(); }
        public ITcTypeInstance LookupType(Guid Guid) { return types.FirstOrDefault(t => t.Guid == Guid); }

        public ITcTypeInstance CreateType(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement name = (XmlElement)doc.SelectSingleNode("//Name");
            var type = new TypeInstance(name.InnerText, name.HasAttribute("GUID") ? new Guid(name.GetAttribute("GUID")) : Guid.NewGuid(), xml);
            types.RemoveAll(t => t.Guid == type.Guid);
            types.Add(type);
            return type;
        }

        public void DeleteType(Guid Guid) { types.RemoveAll(t => t.Guid == Guid); }
    }

    public partial class TypeInstance : ITcTypeInstance
    {
        public TypeInstance(string name, Guid guid, string xml) { Name = name; Guid = guid; Xml = xml; }

        public string Name { get; }
        public Guid Guid { get; }
        public string Xml { get; }
    }
}
